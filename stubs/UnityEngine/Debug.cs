// Stand-in for Unity's Debug, LogType, Application and PlayerPrefs: only what the game, the host and the tests call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    /// <summary>Writes "Log: ...", "Warning: ...", "Error: ..." to the console and raises Application.logMessageReceived.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write("Log", Text(message), string.Empty, LogType.Log); }
        public static void LogWarning(object message) { Write("Warning", Text(message), string.Empty, LogType.Warning); }
        public static void LogError(object message) { Write("Error", Text(message), Environment.StackTrace, LogType.Error); }

        /// <summary>An exception thrown by a message, coroutine or event handler.</summary>
        internal static void LogException(Exception e)
        {
            // Unlike Unity's public Debug.LogException, this one is internal, so game code cannot
            // call it.
            Write("Exception", e.GetType().Name + ": " + e.Message, e.StackTrace ?? string.Empty, LogType.Exception);
        }

        static string Text(object message)
        {
            if (message == null) return "Null";
            return Convert.ToString(message, CultureInfo.InvariantCulture);
        }

        static void Write(string prefix, string text, string stack, LogType type)
        {
            Console.WriteLine(prefix + ": " + text);
            if (type == LogType.Exception) Console.WriteLine(stack);
            Application.Raise(text, stack, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            var handlers = logMessageReceived;
            if (handlers == null) return;
            try
            {
                handlers(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in a log handler: " + e);
            }
        }
    }

    /// <summary>Ints and strings kept in the file PlayerPrefs.prefs in the working directory, loaded at first use and written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file_path;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            var text = new StringBuilder();
            foreach (var pair in Values)
            {
                text.Append(pair.Value is int ? 'i' : 's').Append('\t').Append(Escape(pair.Key)).Append('\t');
                text.Append(Escape(Convert.ToString(pair.Value, CultureInfo.InvariantCulture))).Append('\n');
            }
            File.WriteAllText(file_path, text.ToString());
        }

        static void Set(string key, object value)
        {
            // The file is rewritten on every change. Unity keeps changes in memory until Save is
            // called or the application quits.
            Values[key] = value;
            Save();
        }

        static void Load()
        {
            values = new Dictionary<string, object>();
            // Unity keeps prefs in a per-platform store, such as the registry on Windows, rather
            // than a file in the working directory.
            file_path = Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.prefs");
            if (!File.Exists(file_path)) return;
            foreach (var line in File.ReadAllLines(file_path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                if (parts[0] == "i") values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else values[key] = value;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var text = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                text.Append(c);
            }
            return text.ToString();
        }
    }
}
