// Stand-in for the ad and analytics service that MainStep calls. It shows no ad, so no fullscreen
// ad is ever showing, and it logs each custom event with its values.
using System.Collections.Generic;
using UnityEngine;

public static class AdCtrl
{
	public enum ADtype { AUTO }

	public static void show_fullscreen(ADtype type)
	{
	}

	public static bool is_fullscreen_showing()
	{
		return false;
	}

	public static void SendCustomEvent(string name, Dictionary<string, string> values)
	{
		string s = "event " + name + ":";
		foreach (KeyValuePair<string, string> kv in values)
			s += " " + kv.Key + "=" + kv.Value;
		Debug.Log(s);
	}
}
