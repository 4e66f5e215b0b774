using UnityEngine;

// RR add-on to the EZGUI buttons.
public class UIButtonGestureDetection : MonoBehaviour {}
