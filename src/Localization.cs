/*
 * Fills a key=value table once, in Awake, from a Resources text asset. Lines without "=" or
 * starting with it are skipped, and a repeated key keeps its last value.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads key=value lines from a strings file in Resources.
/// </summary>
public class Localization : MonoBehaviour
{
	public static Localization inst;

	public string fileName = "strings";
	Dictionary<string, string> strings = new Dictionary<string, string>();

	private void Awake()
	{
		inst = this;
		foreach (string line in Resources.Load<TextAsset>(fileName).text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split > 0)
			{
				strings[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
			}
		}
	}

	public string GetString(string key)
	{
		// An unknown key throws KeyNotFoundException.
		return strings[key];
	}
}
