// Stand-in for the PreviewLabs PlayerPrefs plug-in: saved preferences (bools and ints by key).
// Values are kept in memory; Flush writes them all to PlayerPrefs.txt in
// Application.persistentDataPath, and the first use after a start reads that file back if it
// exists. The file has one entry a line, "int<TAB>key<TAB>value" or "bool<TAB>key<TAB>true|false",
// with backslash, tab, line feed and carriage return in keys written as \\, \t, \n and \r.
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
                if (v is bool) text.Append("bool\t").Append(Escape(key)).Append('\t').Append((bool)v ? "true" : "false");
                else text.Append("int\t").Append(Escape(key)).Append('\t').Append(((int)v).ToString(CultureInfo.InvariantCulture));
                text.Append('\n');
            }
            string path = FilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + ".tmp";
            File.WriteAllText(temp, text.ToString(), new UTF8Encoding(false));
            File.Move(temp, path, true);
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
            string text;
            try { text = File.ReadAllText(path, Encoding.UTF8); }
            catch (IOException e)
            {
                Debug.LogError("PlayerPrefs: could not read " + path + ": " + e.Message);
                return;
            }
            foreach (string line in text.Split('\n'))
            {
                if (line.Length == 0) continue;
                string[] parts = line.Split('\t');
                string key = parts.Length == 3 ? Unescape(parts[1]) : null;
                int i;
                if (key != null && parts[0] == "bool" && (parts[2] == "true" || parts[2] == "false"))
                    values[key] = parts[2] == "true";
                else if (key != null && parts[0] == "int" && int.TryParse(parts[2], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i))
                    values[key] = i;
                else
                    Debug.LogWarning("PlayerPrefs: skipping unreadable line in " + path + ": " + line);
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        /// <summary>Null for a bad escape.</summary>
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\') { b.Append(c); continue; }
                if (++i == s.Length) return null;
                switch (s[i])
                {
                    case '\\': b.Append('\\'); break;
                    case 't': b.Append('\t'); break;
                    case 'n': b.Append('\n'); break;
                    case 'r': b.Append('\r'); break;
                    default: return null;
                }
            }
            return b.ToString();
        }
    }
}
