using System.Collections.Generic;
using System.Text;

/// <summary>
///     A JSON array of saved data: values of plain types, JsonObject or JsonArray.
/// </summary>
public class JsonArray : List<object>
{
    public JsonArray()
    {
    }

    public JsonArray(int _capacity) : base(_capacity)
    {
    }

    /// <summary>JSON text of the array, written as JsonObject writes its values.</summary>
    public override string ToString()
    {
        var builder = new StringBuilder();
        JsonObject.WriteValue(builder, this);
        return builder.ToString();
    }
}
