// Stands in for the game engine's scripting API: attributes, enums, math types, Sprite/Texture2D, Random, Resources, Social, Analytics.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public enum RuntimePlatform
	{
		WindowsPlayer = 2, IPhonePlayer = 8, Android = 11
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}

	public enum KeyCode { C = 99, D = 100 }

	[Serializable]
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
	}

	[Serializable]
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Texture2D : Object
	{
		readonly int m_width, m_height;
		public Texture2D(int width, int height) { m_width = width; m_height = height; }
		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	public sealed class Sprite : Object
	{
		Texture2D m_texture;
		Rect m_rect;
		Vector2 m_pivot;
		public Rect rect { get { return m_rect; } }
		/// In pixels, as the engine gives it.
		public Vector2 pivot { get { return m_pivot; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { m_texture = texture, m_rect = rect, m_pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y), name = texture.name };
		}
	}

	public sealed class Random
	{
		static readonly System.Random s_rng = new System.Random();
		/// Max exclusive, as the engine's integer Range.
		public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
	}

	public class TextAsset : Object
	{
		readonly string m_text;
		internal TextAsset(string text) { m_text = text; }
		public string text { get { return m_text; } }
	}

	public static class Resources
	{
		/// Reads <folder of UnityEngine.dll>/Resources/<path>.json or .txt (path without extension).
		public static T Load<T>(string path) where T : Object
		{
			string root = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources");
			foreach (string ext in new[] { ".json", ".txt" })
			{
				string file = Path.Combine(root, path + ext);
				// Only a TextAsset read from disk is ever made. Any other T throws
				// InvalidCastException here, while Unity's Resources.Load gives null for an asset
				// of the wrong type.
				if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	public static class Social
	{
		static ISocialPlatform s_active;
		/// The active social platform; none active = the desktop player's, where sign-in fails.
		public static ISocialPlatform Active { get { return s_active ??= new NoSocialPlatform(); } set { s_active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }

		sealed class NoSocialPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social: no social platform is active on this player; authentication failed.");
				callback?.Invoke(false);
			}
			public void ShowLeaderboardUI() { Debug.Log("ShowLeaderboardUI not implemented"); }
			public void ShowAchievementsUI() { Debug.Log("ShowAchievementsUI not implemented"); }
			public void LoadAchievements(Action<IAchievement[]> callback)
			{
				Debug.Log("LoadAchievements: the user is not authenticated");
				callback?.Invoke(new IAchievement[0]);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ShowLeaderboardUI();
		void ShowAchievementsUI();
		void LoadAchievements(Action<IAchievement[]> callback);
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		bool completed { get; }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		readonly string m_oldName;
		public FormerlySerializedAsAttribute(string oldName) { m_oldName = oldName; }
		public string oldName { get { return m_oldName; } }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok = 0, InvalidData = 6 }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, null); }
		/// <summary>
		/// This only logs the event and always gives Ok. Nothing is sent, unlike Unity, which
		/// passes the event to its analytics service.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			if (string.IsNullOrEmpty(customEventName)) return AnalyticsResult.InvalidData;
			var parts = new List<string>();
			if (eventData != null) foreach (var kv in eventData) parts.Add(kv.Key + "=" + kv.Value);
			Debug.Log("Analytics.CustomEvent: " + customEventName + (parts.Count > 0 ? " {" + string.Join(", ", parts) + "}" : ""));
			return AnalyticsResult.Ok;
		}
	}
}
