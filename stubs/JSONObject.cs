// Stand-in for the JSONObject library: only what CtrlTitle calls; the parsing is System.Text.Json's.
using System.Text.Json;

public class JSONObject
{
    readonly JsonElement element;

    public JSONObject(string text) : this(JsonDocument.Parse(text).RootElement) { }

    JSONObject(JsonElement element) { this.element = element; }

    public JSONObject this[int index] => new JSONObject(element[index]);

    public JSONObject GetField(string name) => element.TryGetProperty(name, out var field) ? new JSONObject(field) : null;

    public string str => element.ValueKind == JsonValueKind.String ? element.GetString() : element.ToString();
}
