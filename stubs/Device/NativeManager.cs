// Stands in for the game's native Android plugin (HDNative.NativeManager): the country comes from this
// machine's culture (empty when it names none, as Android's Locale.getCountry), the push token is made once
// per run. Like the plugin, it answers on the next frame.
using System;
using System.Globalization;
using UnityEngine;

namespace HDNative
{
	public class NativeManager : MonoBehaviour
	{
		static NativeManager s_instance;
		static readonly string s_pushToken = Guid.NewGuid().ToString("N");
		public bool mCountryCodeFlag;
		public bool mGCMInitFlag;
		Action m_answers;

		public static NativeManager instance
		{
			get
			{
				if (s_instance == null)
				{
					GameObject go = new GameObject("NativeManager");
					DontDestroyOnLoad(go);
					s_instance = go.AddComponent<NativeManager>();
				}
				return s_instance;
			}
		}

		public static void GetCountry(Action<string> callback)
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			string country = culture.Name.Length == 0 || culture.IsNeutralCulture ? string.Empty : new RegionInfo(culture.Name).TwoLetterISORegionName;
			instance.m_answers += () => callback(country);
		}

		public static void GetPushToken(Action<string> callback)
		{
			instance.m_answers += () => callback(s_pushToken);
		}

		void Update()
		{
			Action answers = m_answers;
			m_answers = null;
			if (answers != null) answers();
		}
	}
}
