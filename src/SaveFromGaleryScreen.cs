using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class SaveFromGaleryScreen
{
	/// <summary>
	/// Writes the picture as PNG into the album's folder of the user's Pictures folder and
	/// returns the file's path.
	/// </summary>
	public static string SaveImageToGallery(Texture2D texture, string title, string album)
	{
		string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures, Environment.SpecialFolderOption.DoNotVerify), album);
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, Regex.Replace(title, @"[^\w\- ]", "_") + ".png");
		File.WriteAllBytes(path, texture.EncodeToPNG());
		return path;
	}
}
