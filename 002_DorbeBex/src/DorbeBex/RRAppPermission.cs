/*
 * Overridable permission calls whose base bodies only call EmptyMethod, so both queries report
 * false here.
 */
using System;

namespace DorbeBex
{
	public class RRAppPermission : DorbeBexBase
	{
		/// <summary>
		/// Static, so one pair of callbacks is shared by every instance and subclass.
		/// </summary>
		public static Action OnPermissionGranted;
		public static Action OnPermissionDenied;

		public virtual void AskPermission(RRAppPermissionType permission) { EmptyMethod(); }
		public virtual bool IsPermitted(RRAppPermissionType aType) { EmptyMethod(); return false; }
		public virtual bool ShouldShowPermissionDialog(RRAppPermissionType aType) { EmptyMethod(); return false; }
    }
}
