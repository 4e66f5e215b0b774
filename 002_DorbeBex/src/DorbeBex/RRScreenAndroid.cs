/*
 * Android screen settings, which report that the screen can be resized.
 */
using UnityEngine;

namespace DorbeBex
{
	public class RRScreenAndroid : RRScreen
	{
		public RRScreenAndroid() {}

		public override bool CanScreenResize { get { return true; } }
    }
}
