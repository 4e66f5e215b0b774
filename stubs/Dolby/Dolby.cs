// Stand-in for the Dolby Audio plugin: the device has no Dolby audio.
using UnityEngine;

public static class DolbyBinding
{
	public static void initialize() { Debug.Log("DolbyBinding.initialize: no Dolby audio on this device"); }
	public static bool isAvailable() { return false; }
}

public class DolbyManager : MonoBehaviour {}
