// Stands in for Unity's Resources and the asset types: text assets come from the game's resources folder,
// prefabs from the Player's PrefabLoader; missing art and sound are blank placeholders.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The folder that holds the game's Resources (set by the Host).</summary>
		public static string root;
		static readonly string[] s_textExtensions = { ".txt", ".bytes", ".json", ".csv", ".xml" };

		static string TextFile(string path)
		{
			if (root == null) return null;
			return s_textExtensions.Select(e => Path.Combine(root, path + e)).FirstOrDefault(File.Exists);
		}

		public static Object Load(string path)
		{
			string file = TextFile(path);
			if (file != null) return new TextAsset(file) { name = Path.GetFileNameWithoutExtension(file) };
			return Player.PrefabLoader?.Invoke(path);
		}
		public static Object Load(string path, Type type)
		{
			if (type == typeof(TextAsset)) { string file = TextFile(path); return file == null ? null : new TextAsset(file) { name = Path.GetFileNameWithoutExtension(file) }; }
			if (type == typeof(GameObject) || type == typeof(Object)) return Load(path);
			if (typeof(Component).IsAssignableFrom(type)) { GameObject go = Load(path) as GameObject; return go == null ? null : go.GetComponent(type); }
			// Any other type gives a fresh blank object named after the last part of the path,
			// even when no such asset exists; Unity returns null for a missing asset.
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = Path.GetFileName(path);
			return blank;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// Always empty here, where Unity returns every asset under the folder.
		/// </summary>
		public static Object[] LoadAll(string path) { return new Object[0]; }
		public static Object[] LoadAll(string path, Type type) { return (Object[])Array.CreateInstance(type, 0); }
		public static void UnloadAsset(Object asset) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_isDone = true }; }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() { m_bytes = new byte[0]; }
		internal TextAsset(string file) { m_bytes = File.ReadAllBytes(file); }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return m_bytes; } }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 1;
		public virtual int height { get; set; } = 1;
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Reports success for any non-null data without decoding it, so width and height keep
		/// their old values; Unity decodes PNG or JPG data into the texture and resizes it.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null; }
		public void Apply() { }
		public void SetPixel(int x, int y, Color c) { }
		public Color GetPixel(int x, int y) { return Color.clear; }
		public byte[] EncodeToPNG() { return new byte[0]; }
		public void ReadPixels(Rect source, int destX, int destY) { }
	}
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
		public bool Create() { return true; }
		public void Release() { }
	}
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	/// <summary>A downloaded bundle: holds no assets here, so each load is a blank placeholder by name.</summary>
	public class AssetBundle : Object
	{
		/// <summary>A bundle is named after its main asset, which loads through Resources.</summary>
		public Object mainAsset { get { return Resources.Load(name); } }
		public Object Load(string name) { return Resources.Load(name); }
		public Object Load(string name, Type type) { return Resources.Load(name, type); }
		public T LoadAsset<T>(string name) where T : Object { return Resources.Load<T>(name); }
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type), m_isDone = true }; }
		public bool Contains(string name) { return false; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
	public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }
}
