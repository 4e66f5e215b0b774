/*
 * Lazily loads a ScriptableObject asset from Resources and caches it in a static field;
 * CurrentDefinition always returns the serialized Android definition, whatever the platform.
 */
using UnityEngine;

namespace DorbeBex {
	public class RRDeviceDatabase : ScriptableObject {

		public const string	SAVE_PATH = "Assets/Resources/";
		public const string SAVE_FILENAME = "RRDeviceDatabase";
	
		static RRDeviceDatabase instance;
		RRDeviceDefinition defaultDeviceDefinition = new RRDeviceDefinition();
		[SerializeField] RRDeviceAndroidDefinition deviceAndroidDefinition = new RRDeviceAndroidDefinition();

		//Singleton
		public static RRDeviceDatabase Instance {
			get{ 
				if (instance == null) {
					// Gives null if no asset with this name exists in a Resources folder; null is
					// not cached, so later calls retry.
					instance = Resources.Load<RRDeviceDatabase>(SAVE_FILENAME);
				}
				return instance; 
			}
		}

		//Current device definiton
		public RRDeviceDefinition CurrentDefinition {
			get{ return deviceAndroidDefinition;}
		}
	}
}
