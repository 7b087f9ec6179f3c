using System.Collections.Generic;
using System.Text.Json;

/// <summary>The player's fields as the server last sent them, for the lobby to read.</summary>
public class Player
{
    public static Dictionary<string,JsonElement> fields=new Dictionary<string,JsonElement>();

    public static void UpdatePlayer(JSON json)
    {
        foreach(KeyValuePair<string,JsonElement> f in json.fields)
            fields[f.Key]=f.Value;
    }
}
