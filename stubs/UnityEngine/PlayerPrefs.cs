// Stand-in for Unity's PlayerPrefs (UnityEngine), written for this project: not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    // Kept in a text file, one `key=value` line each: the file named by the environment variable
    // PLAYERPREFS_PATH, else RotatePuzzle/PlayerPrefs.txt in the user's local application data.
    // Read on first use (again if the variable has changed since), written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedPath;

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Write();
        }

        static string FilePath()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "RotatePuzzle", "PlayerPrefs.txt");
            }
            return path;
        }

        static Dictionary<string, int> Values()
        {
            string path = FilePath();
            if (values != null && path == loadedPath)
            {
                return values;
            }
            values = new Dictionary<string, int>();
            loadedPath = path;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int separator = line.LastIndexOf('=');
                    int value;
                    if (separator > 0 && int.TryParse(line.Substring(separator + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                    {
                        values[line.Substring(0, separator)] = value;
                    }
                }
            }
            return values;
        }

        static void Write()
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(loadedPath));
            Directory.CreateDirectory(folder);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> entry in values)
            {
                lines.Add(entry.Key + "=" + entry.Value.ToString(CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(loadedPath, lines);
        }
    }
}
