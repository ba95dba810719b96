/*
 * The player's saved values, by key. They are held in memory as the objects that Set stored, read
 * once from one file under Application.persistentDataPath and written back on Flush, the whole
 * text encrypted with StringEncryption. A loaded value is decoded at its first Get, as the type
 * asked for, and held from then on. Each value is written as text with a type tag
 * (b bool, i int, f float, s string, d DateTime, p PlayerInfo, a array or list of tagged items),
 * so arrays come back with the same item types; the file holds one "key=value" line a key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class PlayerGameStatusSys
{
    /// <summary>
    /// The one save file under Application.persistentDataPath; Load and Flush build its path from
    /// this same name, so both read and write the same file.
    /// </summary>
    private const string fileName = "PlayerGameStatus.dat";
    /// <summary>
    /// Holds each key's value, either as Set stored it or as a Loaded that keeps the tagged text
    /// from the file until a Get decodes it. It stays null until Values first calls Load.
    /// </summary>
    private static Dictionary<string, object> values;

    /// <summary>
    /// Marks a value read from the file but not decoded yet, because only Get knows the type to
    /// decode to. Encode writes its text back unchanged, so a value never read still survives a
    /// Flush.
    /// </summary>
    private class Loaded
    {
        public string text;
    }

    /// <summary>
    /// Every public member goes through this property, so the file is read lazily at the first
    /// access. Load assigns values before it reads anything, so it runs at most once.
    /// </summary>
    private static Dictionary<string, object> Values
    {
        get
        {
            if (values == null)
                Load();
            return values;
        }
    }

    private static void Load()
    {
        values = new Dictionary<string, object>();
        string path = Path.Combine(Application.persistentDataPath, fileName);
        // A missing file, or a Decrypt that returns null, leaves the store empty, so every Get
        // returns its default.
        if (!File.Exists(path))
            return;
        string text = StringEncryption.Decrypt(File.ReadAllText(path));
        if (text == null)
            return;
        // Flush escapes both key and value with Uri.EscapeDataString, so neither can hold a raw
        // '=' or newline and the first '=' splits the line. The empty piece after the last newline
        // has no '=' and is skipped; i > 0 also skips an empty key. A repeated key keeps its last
        // line.
        foreach (string line in text.Split('\n'))
        {
            int i = line.IndexOf('=');
            if (i > 0)
                values[Uri.UnescapeDataString(line.Substring(0, i))] = new Loaded { text = Uri.UnescapeDataString(line.Substring(i + 1)) };
        }
    }

    /// <summary>
    /// Writes every key, decoded or not, replacing the whole file; Set alone changes only memory.
    /// For example, SetInt("Gold", 5) followed by Flush writes the line "Gold=i5".
    /// </summary>
    public static void Flush()
    {
        StringBuilder text = new StringBuilder();
        foreach (KeyValuePair<string, object> pair in Values)
            text.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(Encode(pair.Value))).Append('\n');
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), StringEncryption.Encrypt(text.ToString()));
    }

    public static bool HasKey(string key)
    {
        return Values.ContainsKey(key);
    }

    public static void DeleteKey(string key)
    {
        // The key leaves memory only; the file still has it until the next Flush.
        Values.Remove(key);
    }

    /// <summary>
    /// def is returned only when the key is absent. The first Get of a loaded value decodes it to T
    /// and stores the result, which fixes its type. For example, file text "i7" read by GetFloat
    /// parses 7, converts it to 7f and stores 7f.
    /// </summary>
    public static T Get<T>(string key, T def = default(T))
    {
        object value;
        if (!Values.TryGetValue(key, out value))
            return def;
        if (value is Loaded)
            Values[key] = value = Decode(((Loaded)value).text, typeof(T));
        // A value of another type is converted with the invariant culture; for example, an int 1
        // stored by Set and read with GetBool gives true.
        return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }

    public static void Set<T>(string key, T value)
    {
        Values[key] = value;
    }

    public static int GetInt(string key, int def = 0) { return Get(key, def); }
    public static void SetInt(string key, int value) { Set(key, value); }
    public static float GetFloat(string key, float def = 0f) { return Get(key, def); }
    public static void SetFloat(string key, float value) { Set(key, value); }
    public static bool GetBool(string key, bool def = false) { return Get(key, def); }
    public static void SetBool(string key, bool value) { Set(key, value); }
    public static string GetString(string key, string def = null) { return Get(key, def); }
    public static void SetString(string key, string value) { Set(key, value); }
    public static object[] GetArray(string key, object[] def = null) { return Get(key, def); }
    public static void SetArray(string key, object[] value) { Set(key, value); }

    /// <summary>
    /// The order of tests matters. Loaded comes first, so undecoded text passes through unchanged.
    /// IEnumerable excludes string, because a string would otherwise be written as a list of
    /// characters. Anything else falls to "s" with its ToString; a null value gives "s", which
    /// reads back as an empty string.
    /// </summary>
    private static string Encode(object value)
    {
        CultureInfo c = CultureInfo.InvariantCulture;
        if (value is Loaded) return ((Loaded)value).text;
        if (value is bool) return "b" + ((bool)value ? "1" : "0");
        if (value is int) return "i" + ((int)value).ToString(c);
        // "R" writes a float that parses back to the same value, and ToBinary keeps the DateTime's
        // Kind.
        if (value is float) return "f" + ((float)value).ToString("R", c);
        if (value is DateTime) return "d" + ((DateTime)value).ToBinary().ToString(c);
        if (value is PlayerInfo)
        {
            PlayerInfo p = (PlayerInfo)value;
            // Writes four comma-separated fields: the escaped raw name (not the Name property),
            // the score, 1 or 0 for IsMyself, and the image index. For example: "pAnn,12.5,1,3".
            return "p" + Uri.EscapeDataString(p.name ?? "") + "," + p.Score.ToString("R", c) + ","
                + (p.IsMyself ? "1" : "0") + "," + p.imageIndex.ToString(c);
        }
        if (value is IEnumerable && !(value is string))
        {
            List<string> items = new List<string>();
            // Each item keeps its own tag and is escaped, so commas inside an item cannot split
            // the list. For example, an int array {1, 2} gives "ai1,i2", and an empty one gives
            // "a".
            foreach (object item in (IEnumerable)value)
                items.Add(Uri.EscapeDataString(Encode(item)));
            return "a" + string.Join(",", items.ToArray());
        }
        return "s" + value;
    }

    /// <summary>
    /// type is the T of the Get, or the element type when decoding the items of an array.
    /// </summary>
    private static object Decode(string text, Type type)
    {
        CultureInfo c = CultureInfo.InvariantCulture;
        string body = text.Substring(1);
        object value;
        switch (text[0])
        {
            case 'b': value = body == "1"; break;
            case 'i': value = int.Parse(body, c); break;
            case 'f': value = float.Parse(body, c); break;
            case 'd': value = DateTime.FromBinary(long.Parse(body, c)); break;
            case 'p':
                string[] f = body.Split(',');
                PlayerInfo p = new PlayerInfo(Uri.UnescapeDataString(f[0]));
                p.Score = float.Parse(f[1], c);
                p.IsMyself = f[2] == "1";
                p.imageIndex = int.Parse(f[3], c);
                return p;
            case 'a':
                // An array asks for its element type and anything else for its first generic
                // argument; for example, List<int> decodes its items as int. A non-array type must
                // have a parameterless constructor. GetArray asks for object[], so its items come
                // back as the types their own tags name.
                Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                // A bare "a" gives zero items, not one empty item.
                string[] items = body.Length == 0 ? new string[0] : body.Split(',');
                IList list = type.IsArray ? Array.CreateInstance(itemType, items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; i++)
                {
                    object item = Decode(Uri.UnescapeDataString(items[i]), itemType);
                    if (type.IsArray) list[i] = item; else list.Add(item);
                }
                return list;
            default: value = body; break;
        }
        // When asked as object, the value keeps the type its tag names; otherwise it is converted,
        // so "s12" read as an int gives 12.
        if (type == typeof(object) || type.IsInstanceOfType(value))
            return value;
        return Convert.ChangeType(value, type, c);
    }
}
