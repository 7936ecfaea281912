// Replacement for Easy Save 2 (ES2, ES2Writer): tagged values kept as JSON files under Application.persistentDataPath.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using UnityEngine;

// A file holds one JSON object: tag -> {"type": assembly-qualified name, "value": the value}. A path without
// "?tag=" addresses the whole file; Save/Load without a tag use the empty tag.
public static class ES2
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        IncludeFields = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
    };

    public static void Save<T>(T param, string path)
    {
        Split(path, out string file, out string tag);
        JsonObject data = Read(file) ?? new JsonObject();
        Type type = param == null ? typeof(T) : param.GetType();
        // Easy Save 2 writes its own binary format, while here each tag is a JSON entry naming the
        // value's runtime type, so files from either one do not read in the other.
        data[tag] = new JsonObject
        {
            ["type"] = type.AssemblyQualifiedName,
            ["value"] = JsonSerializer.SerializeToNode(param, type, options)
        };
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, data.ToJsonString());
    }

    public static T Load<T>(string path)
    {
        Split(path, out string file, out string tag);
        JsonObject data = Read(file) ?? throw new FileNotFoundException("ES2: no file at " + path);
        if (!(data[tag] is JsonObject entry)) throw new ArgumentException("ES2: no tag '" + tag + "' in " + path);
        Type type = Type.GetType((string)entry["type"] ?? "") ?? typeof(T);
        JsonNode value = entry["value"];
        return value == null ? default : (T)value.Deserialize(type, options);
    }

    public static bool Exists(string path)
    {
        Split(path, out string file, out string tag);
        if (!path.Contains("?tag=")) return File.Exists(file);
        JsonObject data = Read(file);
        return data != null && data.ContainsKey(tag);
    }

    public static void Delete(string path)
    {
        Split(path, out string file, out string tag);
        if (!path.Contains("?tag=")) { if (File.Exists(file)) File.Delete(file); return; }
        JsonObject data = Read(file);
        if (data != null && data.Remove(tag)) File.WriteAllText(file, data.ToJsonString());
    }

    // File names relative to the folder.
    public static string[] GetFiles(string folder)
    {
        string dir = Path.Combine(Application.persistentDataPath, folder);
        return Directory.Exists(dir) ? Directory.GetFiles(dir).Select(Path.GetFileName).ToArray() : new string[0];
    }

    internal static void Split(string path, out string file, out string tag)
    {
        int q = path.IndexOf("?tag=", StringComparison.Ordinal);
        tag = q < 0 ? "" : path.Substring(q + 5);
        file = Path.Combine(Application.persistentDataPath, q < 0 ? path : path.Substring(0, q));
    }

    static JsonObject Read(string file)
    {
        if (!File.Exists(file)) return null;
        string text = File.ReadAllText(file);
        return string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text).AsObject();
    }
}

public class ES2Writer : IDisposable
{
    // Creates the file (and its folder) when absent.
    public static ES2Writer Create(string path)
    {
        ES2.Split(path, out string file, out _);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        if (!File.Exists(file)) File.WriteAllText(file, "");
        return new ES2Writer();
    }

    /// <summary>
    /// Dispose does nothing and this writer has no write methods, so it only makes sure the file
    /// exists; the Easy Save 2 writer also writes tagged data.
    /// </summary>
    public void Dispose() { }
}
