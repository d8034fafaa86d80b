// Plain stand-ins: PlayerPrefs keeps its values in memory only; Social stands in for the platform's
// sign-in service, with no player signed in, so every report fails.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static float GetFloat(string key, float defaultValue) { object v; return _values.TryGetValue(key, out v) ? (float)v : defaultValue; }
		public static void SetFloat(string key, float value) { _values[key] = value; }
		public static int GetInt(string key, int defaultValue) { object v; return _values.TryGetValue(key, out v) ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { _values[key] = value; }
	}

	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback(false);
		}
	}
}
