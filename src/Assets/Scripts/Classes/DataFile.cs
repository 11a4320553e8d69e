/*
 * Reads and writes objects as JSON files named after a key in the app's persistent data folder,
 * and loads textures from Resources; fields are serialized and getter-only properties left out.
 */
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class DataFile
{
    static JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

    public static Texture LoadResTexture(string path)
    {
        return Resources.Load<Texture>(path);
    }

    // a missing save throws (FileNotFoundException)
    public static T LoadClass<T>(string name)
    {
        return JsonSerializer.Deserialize<T>(File.ReadAllText(GetPath(name)), _options);
    }

    public static void SaveClass<T>(string name, T obj)
    {
        File.WriteAllText(GetPath(name), JsonSerializer.Serialize(obj, _options));
    }

    static string GetPath(string name)
    {
        // For example, the name "settings" gives settings.json inside
        // Application.persistentDataPath.
        return Path.Combine(Application.persistentDataPath, name + ".json");
    }
}
