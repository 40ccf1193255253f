// Stand-in for the PreviewLabs PlayerPrefs plug-in: saved preferences (bools and ints by key).
// Values are kept in memory; Flush writes them all to PlayerPrefs.txt in
// Application.persistentDataPath, and the first use after a start reads that file back if it
// exists. The file has one entry a line, "int<TAB>key<TAB>value" or "bool<TAB>key<TAB>true|false".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace PreviewLabs
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";

        // Both start empty, so a new play session (which puts static fields back to their
        // starting values) reads the file again on first use.
        static bool loaded;
        static Dictionary<string, object> values;

        /// <summary>False when the key is missing or holds an int.</summary>
        public static bool GetBool(string key)
        {
            Load();
            object v;
            return values.TryGetValue(key, out v) && v is bool && (bool)v;
        }

        public static void SetBool(string key, bool value)
        {
            Load();
            values[key] = value;
        }

        /// <summary>0 when the key is missing or holds a bool.</summary>
        public static int GetInt(string key)
        {
            Load();
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        public static void SetInt(string key, int value)
        {
            Load();
            values[key] = value;
        }

        /// <summary>Forgets every value in memory; the file changes at the next Flush.</summary>
        public static void DeleteAll()
        {
            loaded = true;
            values = new Dictionary<string, object>();
        }

        /// <summary>Writes every value to the file, replacing what it held.</summary>
        public static void Flush()
        {
            Load();
            List<string> keys = new List<string>(values.Keys);
            keys.Sort(StringComparer.Ordinal);
            StringBuilder text = new StringBuilder();
            foreach (string key in keys)
            {
                object v = values[key];
                text.Append(v is bool ? "bool" : "int").Append('\t').Append(key).Append('\t');
                text.Append(v is bool ? ((bool)v ? "true" : "false") : ((int)v).ToString(CultureInfo.InvariantCulture)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath(), text.ToString());
        }

        static string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, FileName);
        }

        static void Load()
        {
            if (loaded) return;
            loaded = true;
            values = new Dictionary<string, object>();
            string path = FilePath();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                if (parts[0] == "bool") values[parts[1]] = parts[2] == "true";
                else values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
            }
        }
    }
}
