// Stands in for UnityEngine.Resources, TextAsset, PlayerPrefs and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
		/// <summary>
		/// Encodes the text as UTF-8, so a .bytes file, which this stub reads as text at load, need
		/// not give back its raw bytes as Unity's TextAsset.bytes does.
		/// </summary>
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object asset;
			if (cache.TryGetValue(key, out asset) && asset) return asset;
			// Where no text file matches, this stub returns a placeholder (a prefab or a new
			// instance of the type), unlike Unity, which returns null for a missing asset.
			asset = LoadText(path, type) ?? Placeholder(path, type);
			if (asset != null) cache[key] = asset;
			return asset;
		}

		static Object LoadText(string path, Type type)
		{
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			string full = Path.Combine(Engine.ResourcesPath, path), dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			var file = new[] { ".json", ".txt", ".bytes" }.Select(e => full + e).FirstOrDefault(File.Exists)
				?? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}

		static Object Placeholder(string path, Type type)
		{
			string last = path.Split('/').Last();
			if (type == typeof(TextAsset)) return null;
			if (type == typeof(Object) || type == typeof(GameObject)) return Engine.Prefab(last);
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
			var o = (Object)Activator.CreateInstance(type);
			o.name = last;
			return o;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var key in cache.Where(p => p.Value == assetToUnload).Select(p => p.Key).ToList()) cache.Remove(key);
		}
		/// <summary>
		/// Returns an operation that is already done, unlike Unity, which unloads asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		internal static void Forget() { prefs = null; }
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(Engine.PrefsFile))
					foreach (var p in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(Engine.PrefsFile)))
						prefs[p.Key] = p.Value is long l ? (object)(int)l : p.Value is double d ? (object)(float)d : p.Value;
				return prefs;
			}
		}
		static T Get<T>(string key, T defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		/// <summary>
		/// Writes the whole file on every set, unlike Unity, which keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void Save() { File.WriteAllText(Engine.PrefsFile, JsonConvert.SerializeObject(Prefs)); }
	}

	public static class JsonUtility
	{
		/// Reads and writes the fields the engine serializes: public ones and [SerializeField] ones, no properties.
		class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
					.Cast<MemberInfo>().ToList();
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}
		}
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
	}
}
