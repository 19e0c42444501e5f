// Stand-in for the engine (UnityEngine), not the engine itself: loads from the Resources/ folder
// beside the program.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>
		/// The file at path with any extension: a .prefab gives a new empty GameObject named after
		/// it, any other file a TextAsset; null when nothing is found.
		/// </summary>
		public static Object Load(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(full);
			string dir = Path.GetDirectoryName(full);
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*") : new string[0];
			if (files.Length == 0)
				return null;
			if (Path.GetExtension(files[0]) == ".prefab")
				return new GameObject(name);
			return new TextAsset(File.ReadAllText(files[0])) { name = name };
		}
	}
}
