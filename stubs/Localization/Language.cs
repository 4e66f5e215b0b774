// Stand-in for the localisation package: English only. Each key is looked up in the plain
// key=value file Resources/Languages/English.txt.
using System.Collections.Generic;
using UnityEngine;

public enum LanguageCode { ENGLISH, FRENCH, ITALIAN, DUTCH, ESPANO, PORTUGUES, RUSSIAN, CHINESE, JAP, KOSO }

public static class Language
{
	static Dictionary<string, string> s_texts;

	public static LanguageCode CurrentLanguage() { return LanguageCode.ENGLISH; }

	public static string Get(string key)
	{
		if (s_texts == null)
		{
			s_texts = new Dictionary<string, string>();
			var file = Resources.Load("Languages/English", typeof(TextAsset)) as TextAsset;
			if (file != null)
				foreach (string line in file.text.Split('\n'))
				{
					int eq = line.IndexOf('=');
					if (eq > 0) s_texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
				}
		}
		string text;
		if (key != null && s_texts.TryGetValue(key, out text)) return text;
		Debug.LogWarning("Language: no text for key " + key);
		return key;
	}
}
