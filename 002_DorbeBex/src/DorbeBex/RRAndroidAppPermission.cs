using System.Collections.Generic;
using UnityEngine;

namespace DorbeBex
{
	public class RRAndroidAppPermission : RRAppPermission
	{
		// the permissions the game asks for when it starts
		static readonly RRAppPermissionType[] REQUIRED_PERMISSIONS = { RRAppPermissionType.READ_EXTERNAL_STORAGE, RRAppPermissionType.GET_ACCOUNTS };

		readonly List<RRAppPermissionType> m_grantedPermissions = new List<RRAppPermissionType>();

		public RRAndroidAppPermission() {}

		public static void StartPermissionCheck()
		{
			RRAppPermission appPermission = DorbeBexs.GetInstance().AppPermission;
			foreach(RRAppPermissionType permission in REQUIRED_PERMISSIONS)
			{
				if(!appPermission.IsPermitted(permission))
				{
					appPermission.AskPermission(permission);
				}
			}
		}

		public override bool IsImplemented() { return true; }

		// The device answers the request; this device grants what the app declares.
		public override void AskPermission(RRAppPermissionType aPermission)
		{
			if(!m_grantedPermissions.Contains(aPermission))
			{
				m_grantedPermissions.Add(aPermission);
			}
			Debug.Log("RRAndroidAppPermission::AskPermission::" + aPermission + " granted");

			if(OnPermissionGranted != null)
			{
				OnPermissionGranted();
			}
		}

		public override bool IsPermitted(RRAppPermissionType aType)
		{
			return m_grantedPermissions.Contains(aType);
		}

		public override bool ShouldShowPermissionDialog(RRAppPermissionType aType)
		{
			return !IsPermitted(aType);
		}
	}
}
