// Stand-in for the community JSON reader script (one JSON object as a dictionary of fields); parsing handed on to System.Text.Json; not the script's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine;

public class JSON
{
    // Field values: string, bool, int, long, double, null, JSON (an object) or object[] (an array).
    public Dictionary<string, object> fields = new Dictionary<string, object>();

    // Setting it parses the text (a JSON object) into fields (none where the text is empty or not a
    // JSON object, with a warning); getting it writes fields as JSON text.
    public string serialized
    {
        get
        {
            return Text(this);
        }
        set
        {
            fields = new Dictionary<string, object>();
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(value))
                {
                    if (document.RootElement.ValueKind == JsonValueKind.Object)
                    {
                        Read(document.RootElement, this);
                    }
                    else
                    {
                        Debug.LogWarning("JSON: the text is not a JSON object");
                    }
                }
            }
            catch (JsonException e)
            {
                Debug.LogWarning("JSON: cannot read the text: " + e.Message);
            }
        }
    }

    // The object held by a field; an empty one where the field is missing or not an object.
    public JSON ToJSON(string fieldName)
    {
        object value;
        if (fields.TryGetValue(fieldName, out value) && value is JSON)
        {
            return (JSON)value;
        }
        return new JSON();
    }

    // The text of a field: a string as it is, any other value as JSON text; empty where the field
    // is missing or null.
    public string ToString(string fieldName)
    {
        object value;
        if (!fields.TryGetValue(fieldName, out value) || value == null)
        {
            return string.Empty;
        }
        if (value is string)
        {
            return (string)value;
        }
        return Text(value);
    }

    private static string Text(object value)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
            {
                Write(writer, value);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    private static void Read(JsonElement element, JSON into)
    {
        foreach (JsonProperty property in element.EnumerateObject())
        {
            into.fields[property.Name] = ToValue(property.Value);
        }
    }

    private static object ToValue(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                JSON json = new JSON();
                Read(element, json);
                return json;
            case JsonValueKind.Array:
                List<object> items = new List<object>();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    items.Add(ToValue(item));
                }
                return items.ToArray();
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                int i;
                long l;
                if (element.TryGetInt32(out i))
                {
                    return i;
                }
                if (element.TryGetInt64(out l))
                {
                    return l;
                }
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    private static void Write(Utf8JsonWriter writer, object value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
        }
        else if (value is JSON)
        {
            writer.WriteStartObject();
            foreach (KeyValuePair<string, object> field in ((JSON)value).fields)
            {
                writer.WritePropertyName(field.Key);
                Write(writer, field.Value);
            }
            writer.WriteEndObject();
        }
        else if (value is string)
        {
            writer.WriteStringValue((string)value);
        }
        else if (value is bool)
        {
            writer.WriteBooleanValue((bool)value);
        }
        else if (value is System.Collections.IEnumerable)
        {
            writer.WriteStartArray();
            foreach (object item in (System.Collections.IEnumerable)value)
            {
                Write(writer, item);
            }
            writer.WriteEndArray();
        }
        else if (value is int || value is long)
        {
            writer.WriteNumberValue(Convert.ToInt64(value));
        }
        else if (value is float || value is double)
        {
            writer.WriteNumberValue(Convert.ToDouble(value));
        }
        else
        {
            writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
