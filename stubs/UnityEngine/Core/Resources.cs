// Stand-in for the Unity engine: Resources, AssetBundle and TextAsset over the files in 001_Assets/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true).ReadToEnd(); } }
		public override string ToString() { return text; }
	}

	/// <summary>Resources.Load gives, in this order: an asset registered in <c>Resources.Assets</c> under its path; a TextAsset
	/// of the file Root/path.* when one exists and the asked type allows it; else a blank placeholder of the asked type
	/// named after the asset (a GameObject for Object/GameObject), or null for a missing TextAsset.</summary>
	public sealed class Resources
	{
		static string s_root;
		/// <summary>Objects the player or tests register as assets (a prefab made with Engine.NewPrefab, ...), by path.</summary>
		public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		/// <summary>The folder holding the resources: 001_Assets/Resources of the repo found above the current or the program's folder.</summary>
		public static string Root
		{
			get { return s_root ?? (s_root = Path.Combine(FindRepo(Directory.GetCurrentDirectory()) ?? FindRepo(AppContext.BaseDirectory) ?? ".", "001_Assets", "Resources")); }
			set { s_root = value; }
		}
		static string FindRepo(string dir)
		{
			for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "001_Assets"))) return d.FullName;
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type) { return Find(Root, path, type); }
		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			string p = assetPath.StartsWith("Assets/") ? assetPath.Substring(7) : assetPath;
			return Find(Path.GetDirectoryName(Root), Path.ChangeExtension(p, null), type);
		}
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		internal static Object Find(string dir, string path, Type type)
		{
			if (Assets.TryGetValue(path, out Object a) && type.IsInstanceOfType(a)) return a;
			string file = Path.Combine(dir, path);
			if (!File.Exists(file))
			{
				string d = Path.GetDirectoryName(file), n = Path.GetFileName(file);
				file = Directory.Exists(d) ? Directory.GetFiles(d, n + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault() : null;
			}
			string name = Path.GetFileName(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file)) { name = name };
			return type == typeof(TextAsset) ? null : Placeholder(type, name);
		}
		internal static Object[] All(string dir, string path, Type type)
		{
			string d = Path.Combine(dir, path);
			var r = Assets.Where(kv => (path.Length == 0 || kv.Key.StartsWith(path + "/")) && type.IsInstanceOfType(kv.Value)).Select(kv => kv.Value).ToList();
			if (Directory.Exists(d) && type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string f in Directory.GetFiles(d).Where(f => !f.EndsWith(".meta")).OrderBy(f => f))
					r.Add(new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(f) });
			return r.ToArray();
		}

		/// <summary>A blank instance of the asked type named after the asset (missing art).</summary>
		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(Object) || type == typeof(GameObject)) return Engine.NewPrefab(name);
			if (typeof(Component).IsAssignableFrom(type)) return type.IsAbstract ? null : Engine.NewPrefab(name).AddComponent(type);
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			ConstructorInfo c = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.OrderBy(x => x.GetParameters().Any(p => p.ParameterType != typeof(int)) ? 1 : 0).ThenBy(x => x.GetParameters().Length).FirstOrDefault();
			if (c == null) return null;
			var o = (Object)c.Invoke(c.GetParameters().Select(p => p.ParameterType == typeof(int) ? (object)2 : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
			o.name = name;
			return o;
		}
	}

	/// <summary>An asset bundle named after its file: assets come from Resources.Assets ("bundle/name" or "name"), then the
	/// folder Root/bundle, then Root, else a placeholder (see Resources).</summary>
	public sealed class AssetBundle : Object
	{
		public static AssetBundle CreateFromFile(string path) { return new AssetBundle { name = Path.GetFileNameWithoutExtension(path) }; }
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			if (Resources.Assets.TryGetValue(this.name + "/" + name, out Object a) && type.IsInstanceOfType(a)) return a;
			string dir = Path.Combine(Resources.Root, this.name);
			return Resources.Find(Directory.Exists(dir) && Directory.GetFiles(dir, name + ".*").Length > 0 ? dir : Resources.Root, name, type);
		}
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type), isDone = true }; }
		public Object[] LoadAll() { return LoadAll(typeof(Object)); }
		public Object[] LoadAll(Type type) { return Resources.All(Resources.Root, name, type); }
		public bool Contains(string name) { return Resources.Assets.ContainsKey(this.name + "/" + name) || Directory.Exists(Path.Combine(Resources.Root, this.name)) && Directory.GetFiles(Path.Combine(Resources.Root, this.name), name + ".*").Length > 0; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }
}
