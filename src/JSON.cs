/*
 * Keeps a JSON object's top-level fields as elements. ToJSON wraps a nested object the same way
 * and ToArray deserializes an array; both throw KeyNotFoundException on a missing key.
 */
using System.Collections.Generic;
using System.Text.Json;

/// <summary>A JSON object: its fields by key, parsed with System.Text.Json.</summary>
public class JSON
{
    public Dictionary<string,JsonElement> fields=new Dictionary<string,JsonElement>();

    public JSON(string text):this(JsonDocument.Parse(text).RootElement)
    {
    }

    JSON(JsonElement element)
    {
        foreach(JsonProperty p in element.EnumerateObject())
            fields[p.Name]=p.Value.Clone();
    }

    public JSON ToJSON(string key)
    {
        return new JSON(fields[key]);
    }

    public T[] ToArray<T>(string key)
    {
        return fields[key].Deserialize<T[]>();
    }
}
