// Stand-in for Unity's Resources (UnityEngine), written for this project: not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Load(path) gives, in this order: the asset registered for the path (the start hands it the
    // prefabs); else a file in the Resources folder beside the build whose name without its
    // extension matches: text (.txt, .csv, .bytes) as a TextAsset, a picture (.png, .jpg) as a
    // blank Texture2D, a sound (.wav, .ogg, .mp3) as a blank AudioClip, a .mat as a Material;
    // else null. Assets read from files are kept by path until unloaded.
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            registered[path] = asset;
        }

        public static Object Load(string path)
        {
            Object asset;
            if (registered.TryGetValue(path, out asset) && asset != null)
            {
                return asset;
            }
            if (loaded.TryGetValue(path, out asset) && asset != null)
            {
                return asset;
            }
            asset = LoadFile(path);
            if (asset != null)
            {
                loaded[path] = asset;
            }
            return asset;
        }

        // The next Load of its path reads the file again.
        public static void UnloadAsset(Object assetToUnload)
        {
            List<string> paths = new List<string>();
            foreach (KeyValuePair<string, Object> entry in loaded)
            {
                if (ReferenceEquals(entry.Value, assetToUnload))
                {
                    paths.Add(entry.Key);
                }
            }
            foreach (string path in paths)
            {
                loaded.Remove(path);
            }
        }

        public static void UnloadUnusedAssets()
        {
            loaded.Clear();
        }

        internal static void Reset()
        {
            registered.Clear();
            loaded.Clear();
        }

        static Object LoadFile(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (name.Length == 0 || !Directory.Exists(folder))
            {
                return null;
            }
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) != name)
                {
                    continue;
                }
                Object asset;
                switch (Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".txt":
                    case ".csv":
                    case ".bytes":
                        asset = new TextAsset(File.ReadAllBytes(file));
                        break;
                    case ".png":
                    case ".jpg":
                        asset = new Texture2D();
                        break;
                    case ".wav":
                    case ".ogg":
                    case ".mp3":
                        asset = new AudioClip();
                        break;
                    case ".mat":
                        asset = new Material();
                        break;
                    default:
                        continue;
                }
                asset.name = name;
                return asset;
            }
            return null;
        }
    }
}
