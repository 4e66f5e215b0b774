/*
 * Serializable base device definition: GetDeviceClass throws unless a subclass overrides it, and
 * both capability checks default to false.
 */
using System;
using UnityEngine;

namespace DorbeBex {
	[Serializable]
	public class RRDeviceDefinition  {
		public RRDeviceDefinition() {}
		public virtual eDeviceClass GetDeviceClass() { throw new System.Exception("Undefined device definition!"); }
		public virtual bool HasOverscan() { return false; }
		public virtual bool CanExitApplication() { return false; }
	}
}
