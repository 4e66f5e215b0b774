using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using FenmeRen;

namespace DorbeBex
{
	// The plugins' settings. Keys and ids here are placeholders, not working credentials.
	public class PluginDatabase
	{
		const string PRODUCT_ID_PREFIX = "com.example.skate.";
		const string UNITY_CRASH_PUID_LITE = "UNITY-CRASH-PUID-PLACEHOLDER";

		static PluginDatabase s_instance;

		readonly Dictionary<IAPKeys.ProductKeys, IAPDefinition> m_products = new Dictionary<IAPKeys.ProductKeys, IAPDefinition>();
		readonly AnalyticsDefinition m_analytics;
		readonly TwitterDefinition m_twitter;
		readonly GooglePlayDefinition m_platform;

		public static PluginDatabase Instance
		{
			get
			{
				if(s_instance == null)
				{
					s_instance = new PluginDatabase();
				}
				return s_instance;
			}
		}

		PluginDatabase()
		{
			// one store product per key: com.example.skate.bundle_200_exp ...
			foreach(IAPKeys.ProductKeys key in Enum.GetValues(typeof(IAPKeys.ProductKeys)))
			{
				m_products.Add(key, Define<IAPDefinition>("androidKeyLite", PRODUCT_ID_PREFIX + key.ToString().ToLowerInvariant()));
			}

			m_analytics = Define<AnalyticsDefinition>("KeyLite", "FLURRY-KEY-PLACEHOLDER");

			m_twitter = Define<TwitterDefinition>(
				"ConsumerKeyLite", "TWITTER-CONSUMER-KEY-PLACEHOLDER",
				"ConsumerSecretLite", "TWITTER-CONSUMER-SECRET-PLACEHOLDER");

			m_platform = Define<GooglePlayDefinition>(
				"adMobID", "ADMOB-APP-ID-PLACEHOLDER",
				"adMobPlacementIDs", new List<AdMobDefinition> {
					Define<AdMobDefinition>("placementID", ePlacementId.Banner, "adID", "ADMOB-BANNER-PLACEHOLDER"),
					Define<AdMobDefinition>("placementID", ePlacementId.MediumRectangle, "adID", "ADMOB-MEDIUM-RECTANGLE-PLACEHOLDER"),
					Define<AdMobDefinition>("placementID", ePlacementId.Interstitial, "adID", "ADMOB-INTERSTITIAL-PLACEHOLDER") },
				"fyberLiteAppID", "FYBER-APP-ID-PLACEHOLDER",
				"fyberLiteToken", "FYBER-SECURITY-TOKEN-PLACEHOLDER",
				"mediationLiteURL", "https://mediation.example/skate",
				"moPubPlacementIDs", new List<AdMobDefinition> {
					Define<AdMobDefinition>("placementID", ePlacementId.Banner, "adID", "MOPUB-BANNER-PLACEHOLDER"),
					Define<AdMobDefinition>("placementID", ePlacementId.MediumRectangle, "adID", "MOPUB-MEDIUM-RECTANGLE-PLACEHOLDER"),
					Define<AdMobDefinition>("placementID", ePlacementId.Interstitial, "adID", "MOPUB-INTERSTITIAL-PLACEHOLDER") });
		}

		public IAPDefinition GetProductDefinition(IAPKeys.ProductKeys aProductKey)
		{
			return m_products[aProductKey];
		}

		public AnalyticsDefinition Analytics { get { return m_analytics; } }

		public TwitterDefinition Twitter { get { return m_twitter; } }

		public Hashtable AdMobDataHashtable { get { return m_platform.AdMobHashtable; } }

		public Hashtable FyberDataHashtable { get { return m_platform.FyberHashtable; } }

		public Hashtable MoPubDataHashtable { get { return m_platform.MoPubHashtable; } }

		public string MediationURL { get { return m_platform.MediationURL; } }

		public string UnityCrashPUID_Lite { get { return UNITY_CRASH_PUID_LITE; } }

		// A definition with its serialized fields set, as the engine fills them from an asset:
		// the arguments are field name, value, field name, value ...
		static T Define<T>(params object[] aFieldsAndValues) where T : new()
		{
			T definition = new T();
			for(int i = 0; i < aFieldsAndValues.Length; i += 2)
			{
				FieldInfo field = FindField(typeof(T), (string)aFieldsAndValues[i]);
				field.SetValue(definition, aFieldsAndValues[i + 1]);
			}
			return definition;
		}

		static FieldInfo FindField(Type aType, string aFieldName)
		{
			for(Type type = aType; type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(aFieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if(field != null)
				{
					return field;
				}
			}
			throw new ArgumentException(aType.Name + " has no field " + aFieldName);
		}
	}
}
