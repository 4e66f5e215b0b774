using System;
using UnityEngine;

namespace DorbeBex {
	[Serializable]
	public class RRDeviceAndroidDefinition : RRDeviceDefinition {
		// screens from this diagonal up are tablets
		const float TABLET_MIN_DIAGONAL_INCHES = 7f;

		public RRDeviceAndroidDefinition() {}

		public override eDeviceClass GetDeviceClass() {
			if (RREtcetera.IsGoogleTV() || RREtcetera.IsAmazonTV()) {
				return eDeviceClass.TV;
			}
			if (Screen.dpi <= 0f) {
				return eDeviceClass.Phone;
			}
			float diagonalInches = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
			return diagonalInches >= TABLET_MIN_DIAGONAL_INCHES ? eDeviceClass.Tablet : eDeviceClass.Phone;
		}
	}
}
