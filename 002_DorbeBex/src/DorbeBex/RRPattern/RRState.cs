/*
 * Bundles three optional Action delegates for init, update and finalize, each left null when not
 * passed to the constructor.
 */
using System;

namespace DorbeBex.RRPattern
{
	public class RRState
	{
		public Action InitMethod;
		public Action UpdateMethod;
		public Action FinalizeMethod;

		public RRState(Action aInitMethod=null, Action aUpdateMethod=null, Action aFinalizeMethod=null)
		{
			this.InitMethod = aInitMethod;
			this.UpdateMethod = aUpdateMethod;
			this.FinalizeMethod = aFinalizeMethod;
		}
	}
}
