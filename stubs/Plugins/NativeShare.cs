// Stands in for the NativeShare plug-in: it logs the screenshot share it would open.
using System.IO;
using UnityEngine;

public static class NativeShare
{
	public static void ShareScreenshotWithText(MonoBehaviour owner, string title, string text, string fileName)
	{
		string path = Path.Combine(Application.persistentDataPath, fileName);
		Debug.Log("NativeShare: would share screenshot " + path + " from " + owner.name + ", title \"" + title + "\", text \"" + text + "\"");
	}
}
