// Stand-in for UnityEngine.Resources: text assets are read from the Resources folder beside the program; missing art is a blank placeholder.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static string Folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path);
			if (file != null && file.EndsWith(".prefab") && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
				return LoadPrefab(path, file);
			// A .mat file is a material's description, the name of its shader; the rest of it is missing art.
			if (file != null && file.EndsWith(".mat") && systemTypeInstance == typeof(Material))
				return new Material(Shader.Find(File.ReadAllText(file).Trim())) { name = Path.GetFileName(path) };
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			if (systemTypeInstance == typeof(TextAsset))
				return null;
			return Placeholder(path, systemTypeInstance);
		}

		// Frees the asset's loaded data; Resources.Load gives a fresh one each time here, so nothing stays held. As in
		// Unity, objects of a scene or prefab can't be unloaded this way.
		public static void UnloadAsset(Object assetToUnload)
		{
			if (assetToUnload is GameObject || assetToUnload is Component || assetToUnload is AssetBundle)
				Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components / AssetBundles or GameManagers");
		}

		// Frees the assets nothing references. Loaded assets aren't kept here, so the collector frees them; done at once.
		public static AsyncOperation UnloadUnusedAssets()
		{
			GC.Collect();
			return new AsyncOperation { isDone = true, progress = 1f };
		}

		static string FindFile(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			if (!Directory.Exists(dir))
				return null;
			string stem = Path.GetFileName(path);
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
		}

		// A .prefab file is the prefab's description (PrefabDescription); the rest of its content is missing, so
		// the prefab is a placeholder.
		static GameObject LoadPrefab(string path, string file)
		{
			GameObject prefab = (GameObject)Placeholder(path, typeof(GameObject));
			PrefabDescription.Apply(prefab, file);
			return prefab;
		}

		// A blank asset stands for missing art: a prefab, texture, clip or material.
		static Object Placeholder(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject prefab = new GameObject(name, true);
				prefab.m_Placeholder = EngineLoop.PlaceholderDepth;
				return prefab;
			}
			if (type.IsAbstract || typeof(Component).IsAssignableFrom(type))
				return null;
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}
}
