/*
 * Keeps player progress as typed values in an in-memory dictionary that is filled from the save
 * file the first time any accessor runs. Getters return the given default when a key is missing,
 * and setters change only memory until Flush rewrites the whole file from the dictionary. Every
 * entry is written as an escaped key, a type tag and escaped text separated by tabs, and Load
 * reverses this with Decode and Unescape. Only string, int, float, bool, DateTime and DateTime[]
 * values survive a save and reload.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// 玩家存档：键值保存在内存中，Flush() 时写入 persistentDataPath 下的一个文件，下次启动时读回。
/// 文件每行一个值：key \t 类型 \t 值。
/// </summary>
public static class PlayerGameStatusSys
{
    public const string FileName = "save.txt";

    /// <summary>
    /// This stays null until the first access, and the Values property loads it lazily.
    /// </summary>
    private static Dictionary<string, object> values = null;

    private static Dictionary<string, object> Values
    {
        get
        {
            // The dictionary is assigned before Load runs, because Load writes straight into this
            // field.
            if (values == null)
            {
                values = new Dictionary<string, object>();
                Load();
            }
            return values;
        }
    }

    private static string FilePath
    {
        // A null persistentDataPath falls back to an empty directory, which makes the path just
        // the file name.
        get { return Path.Combine(Application.persistentDataPath ?? string.Empty, FileName); }
    }

    public static bool HasKey(string key)
    {
        return Values.ContainsKey(key);
    }

    public static int GetInt(string key)
    {
        return GetInt(key, 0);
    }

    public static int GetInt(string key, int def)
    {
        object v;
        if (!Values.TryGetValue(key, out v))
            return def;
        // The cast throws if the key holds another type. For example, a value set with SetFloat
        // makes GetInt throw.
        return (int)v;
    }

    public static void SetInt(string key, int value)
    {
        Values[key] = value;
    }

    public static float GetFloat(string key)
    {
        return GetFloat(key, 0f);
    }

    public static float GetFloat(string key, float def)
    {
        object v;
        if (!Values.TryGetValue(key, out v))
            return def;
        return (float)v;
    }

    public static void SetFloat(string key, float value)
    {
        Values[key] = value;
    }

    public static bool GetBool(string key, bool def)
    {
        object v;
        if (!Values.TryGetValue(key, out v))
            return def;
        return (bool)v;
    }

    public static void SetBool(string key, bool value)
    {
        Values[key] = value;
    }

    /// <summary>没有这个键时返回 null</summary>
    public static string GetString(string key)
    {
        return GetString(key, null);
    }

    public static string GetString(string key, string def)
    {
        object v;
        if (!Values.TryGetValue(key, out v))
            return def;
        return (string)v;
    }

    public static void SetString(string key, string value)
    {
        // A null value deletes the key, so a later GetString returns the default.
        if (value == null)
            Values.Remove(key);
        else
            Values[key] = value;
    }

    public static T Get<T>(string key)
    {
        return Get<T>(key, default(T));
    }

    public static T Get<T>(string key, T def)
    {
        object v;
        if (!Values.TryGetValue(key, out v))
            return def;
        // DateTime arrays are cloned on the way in and on the way out, so a caller who changes its
        // array does not change the stored one.
        if (v is DateTime[])
            v = ((DateTime[])v).Clone();
        return (T)v;
    }

    public static void Set<T>(string key, T value)
    {
        object v = value;
        // A null value removes the key, the same as SetString(key, null).
        if (v == null)
        {
            Values.Remove(key);
            return;
        }
        if (v is DateTime[])
            v = ((DateTime[])v).Clone();
        Values[key] = v;
    }

    /// <summary>把内存中的值写入存档文件</summary>
    public static void Flush()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, object> kv in Values)
        {
            string type;
            string text;
            // Values of types Encode does not know stay in memory but are left out of the file, so
            // they are gone after a restart.
            if (!Encode(kv.Value, out type, out text))
                continue;
            // Escaping keeps tabs and line breaks inside keys and text from breaking the line
            // format of key, tab, type, tab, text.
            sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
        }
        try
        {
            string path = FilePath;
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            // The file is written as UTF-8 without a BOM, and each flush replaces the whole file.
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }
        catch (Exception e)
        {
            // A failed write is only logged, and the in-memory values are left unchanged.
            Debug.LogError("PlayerGameStatusSys.Flush: " + e.Message);
        }
    }

    private static void Load()
    {
        string path = FilePath;
        // When there is no file, the store starts empty and every getter returns its default.
        if (!File.Exists(path))
            return;
        string[] lines;
        try
        {
            lines = File.ReadAllLines(path, Encoding.UTF8);
        }
        catch (Exception e)
        {
            Debug.LogError("PlayerGameStatusSys.Load: " + e.Message);
            return;
        }
        foreach (string line in lines)
        {
            string[] parts = line.Split('\t');
            // Real tabs appear only as separators because escaping turns stored tabs into "\t", so
            // any line without exactly three parts is skipped.
            if (parts.Length != 3)
                continue;
            object v;
            // Entries that fail to decode are dropped, and a repeated key keeps the last value in
            // the file.
            if (Decode(parts[1], Unescape(parts[2]), out v))
                values[Unescape(parts[0])] = v;
        }
    }

    private static bool Encode(object v, out string type, out string text)
    {
        // The invariant culture keeps the decimal point as "." on every device, so files written
        // on one locale parse on another. Floats use the "R" format so they read back to the same
        // value.
        CultureInfo ci = CultureInfo.InvariantCulture;
        type = null;
        text = null;
        if (v is string) { type = "string"; text = (string)v; }
        else if (v is int) { type = "int"; text = ((int)v).ToString(ci); }
        else if (v is float) { type = "float"; text = ((float)v).ToString("R", ci); }
        else if (v is bool) { type = "bool"; text = (bool)v ? "true" : "false"; }
        else if (v is DateTime) { type = "DateTime"; text = EncodeDate((DateTime)v); }
        else if (v is DateTime[])
        {
            DateTime[] arr = (DateTime[])v;
            string[] items = new string[arr.Length];
            for (int i = 0; i < arr.Length; i++)
                items[i] = EncodeDate(arr[i]);
            type = "DateTime[]";
            text = string.Join(";", items);
        }
        else
        {
            return false;
        }
        return true;
    }

    private static bool Decode(string type, string text, out object v)
    {
        CultureInfo ci = CultureInfo.InvariantCulture;
        v = null;
        try
        {
            switch (type)
            {
                case "string": v = text; break;
                case "int": v = int.Parse(text, ci); break;
                case "float": v = float.Parse(text, ci); break;
                // Any text other than "true" decodes as false.
                case "bool": v = text == "true"; break;
                case "DateTime": v = DecodeDate(text); break;
                case "DateTime[]":
                    // An empty string means an empty array. Splitting it would give one empty
                    // item, and long.Parse would throw on that.
                    if (text.Length == 0)
                    {
                        v = new DateTime[0];
                    }
                    else
                    {
                        string[] items = text.Split(';');
                        DateTime[] arr = new DateTime[items.Length];
                        for (int i = 0; i < items.Length; i++)
                            arr[i] = DecodeDate(items[i]);
                        v = arr;
                    }
                    break;
                default: return false;
            }
        }
        catch (Exception)
        {
            // Parse errors, including bad ticks or kind values, make Decode return false, and the
            // caller then skips the entry.
            return false;
        }
        return true;
    }

    // 刻度数和 Kind，原样读回
    private static string EncodeDate(DateTime d)
    {
        // The result is the ticks, a colon and the numeric Kind. For example, a UTC time is
        // written as its ticks followed by ":1".
        return d.Ticks.ToString(CultureInfo.InvariantCulture) + ":" + (int)d.Kind;
    }

    private static DateTime DecodeDate(string s)
    {
        int p = s.IndexOf(':');
        long ticks = long.Parse(p < 0 ? s : s.Substring(0, p), CultureInfo.InvariantCulture);
        // Text with no colon is read as ticks only, with DateTimeKind.Unspecified.
        DateTimeKind kind = p < 0 ? DateTimeKind.Unspecified : (DateTimeKind)int.Parse(s.Substring(p + 1), CultureInfo.InvariantCulture);
        return new DateTime(ticks, kind);
    }

    private static string Escape(string s)
    {
        // Backslashes are doubled first, so the backslashes added for tabs and line breaks are not
        // doubled again.
        return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
    }

    private static string Unescape(string s)
    {
        if (s.IndexOf('\\') < 0)
            return s;
        StringBuilder sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (c == '\\' && i + 1 < s.Length)
            {
                // The character after a backslash is taken as an escape. t, n and r become control
                // characters, and any other character is kept as it is, so "\\" gives one
                // backslash. A backslash at the very end is kept unchanged.
                char n = s[++i];
                if (n == 't') sb.Append('\t');
                else if (n == 'n') sb.Append('\n');
                else if (n == 'r') sb.Append('\r');
                else sb.Append(n);
            }
            else
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }
}
