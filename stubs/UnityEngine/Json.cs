// Stands in for the game engine's scripting API: JsonUtility (the engine's serialization rules, Newtonsoft.Json underneath).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Serialization;

namespace UnityEngine
{
	/// Public and [SerializeField] fields only (never properties, dictionaries or engine object references);
	/// enums as numbers; class-typed fields never null (written as a default object, created when missing on read).
	public static class JsonUtility
	{
		const int MaxDepth = 10;

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			Type t = obj.GetType();
			var sw = new StringWriter(CultureInfo.InvariantCulture);
			using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
				WriteValue(obj, t, 0).WriteTo(w);
			return sw.ToString();
		}

		public static T FromJson<T>(string json)
		{
			Type type = typeof(T);
			if (string.IsNullOrEmpty(json)) return default(T);
			// Only a single object at the root is accepted here, the same as Unity; a root array
			// or bare value throws.
			JToken root = JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double });
			if (!(root is JObject)) throw new ArgumentException("JSON must represent an object type.");
			return (T)ReadValue(root, type, null, 0);
		}

		static bool IsCollection(Type t, out Type element)
		{
			element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			return element != null;
		}

		static object Create(Type t)
		{
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsValueType) return Activator.CreateInstance(t);
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return RuntimeHelpers.GetUninitializedObject(t);
			return Activator.CreateInstance(t, true);
		}

		static JToken WriteValue(object v, Type t, int depth)
		{
			if (t == typeof(string)) return new JValue((string)v ?? "");
			if (t.IsEnum) return new JValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
			if (t.IsPrimitive) return new JValue(v);
			if (IsCollection(t, out Type el))
			{
				var a = new JArray();
				if (v != null) foreach (object e in (IEnumerable)v) a.Add(WriteValue(e, el, depth + 1));
				return a;
			}
			var o = new JObject();
			if (depth > MaxDepth) return o;
			v ??= Create(t);
			foreach (FieldInfo f in ObjectCloner.SerializedFields(t, false))
				o[f.Name] = WriteValue(f.GetValue(v), f.FieldType, depth + 1);
			return o;
		}

		static object ReadValue(JToken tok, Type t, object existing, int depth)
		{
			if (t == typeof(string))
				return tok is JValue sv && sv.Type != JTokenType.Null ? Convert.ToString(sv.Value, CultureInfo.InvariantCulture) : existing;
			if (t.IsEnum)
			{
				if (tok.Type == JTokenType.Integer) return Enum.ToObject(t, tok.Value<long>());
				// An enum may also be read from its name in a string here, while Unity's
				// JsonUtility reads enums only as numbers.
				return tok.Type == JTokenType.String && Enum.TryParse(t, (string)tok, out object parsed) ? parsed : existing ?? Create(t);
			}
			if (t.IsPrimitive)
			{
				try { return tok.ToObject(t); }
				catch (Exception) { return existing ?? Create(t); }
			}
			if (IsCollection(t, out Type el))
			{
				if (!(tok is JArray arr)) return existing ?? Create(t);
				var items = new List<object>();
				foreach (JToken item in arr) items.Add(ReadValue(item, el, null, depth + 1));
				if (t.IsArray)
				{
					Array a = Array.CreateInstance(el, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				}
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in items) list.Add(item);
				return list;
			}
			object obj = existing ?? Create(t);
			var jo = tok as JObject;
			foreach (FieldInfo f in ObjectCloner.SerializedFields(t, false))
			{
				JToken child = jo?[f.Name];
				if (child == null && jo != null)
					foreach (FormerlySerializedAsAttribute old in f.GetCustomAttributes<FormerlySerializedAsAttribute>())
						child ??= jo[old.oldName];
				object current = f.GetValue(obj);
				if (child != null) f.SetValue(obj, ReadValue(child, f.FieldType, current, depth + 1));
				else if (current == null && f.FieldType != typeof(string) && depth < MaxDepth) f.SetValue(obj, ReadValue(JValue.CreateNull(), f.FieldType, null, depth + 1));
			}
			return obj;
		}
	}
}
