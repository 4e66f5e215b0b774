/*
 * Android Dolby backend whose availability comes straight from DolbyBinding. Start initializes the
 * binding only when Dolby is available, and then creates a "_Dolby" GameObject that carries a
 * DolbyManager component.
 */
using UnityEngine;

namespace DorbeBex
{
	public class RRDolbyAndroid : RRDolby
	{
		public RRDolbyAndroid() {}

		protected override void Start() 
		{
			Debug.Log ( "Dolby sound: " + DolbyBinding.isAvailable() );
			if ( IsAvailable() )
			{
				DolbyBinding.initialize();
				GameObject dolbyGameObject = new GameObject("_Dolby");
				dolbyGameObject.AddComponent(typeof(DolbyManager));
			}
			Debug.Log("<color=green>" + this.GetType().Name + " Module Initialized!</color>");
		}

		public override bool IsImplemented() { return true; }

		public override bool IsAvailable() { return DolbyBinding.isAvailable(); }
    }
}
