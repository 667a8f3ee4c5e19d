// Stand-ins for the phone's services: Unity Ads (the ad is logged and watched to its end), the
// Android storage permission (granted when asked, as a player tapping Allow) and the share sheet
// (writes the picture as PNG into Application.persistentDataPath and logs the text).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("ad: " + placementId);
			options.resultCallback(ShowResult.Finished);
		}
	}
}

namespace UnityEngine.Android
{
	public static class Permission
	{
		public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";
		static HashSet<string> granted = new HashSet<string>();

		public static bool HasUserAuthorizedPermission(string permission) => granted.Contains(permission);
		public static void RequestUserPermission(string permission)
		{
			Debug.Log("permission asked: " + permission);
			granted.Add(permission);
		}
	}
}

public class Share
{
	public static Share Instance = new Share();

	public void OnShareTextWithImage(string text, Texture2D image, string filename)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		string path = Path.Combine(Application.persistentDataPath, filename + ".png");
		File.WriteAllBytes(path, image.EncodeToPNG());
		Debug.Log("share: " + text + " " + path);
	}
}
