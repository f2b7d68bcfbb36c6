/*
 * Json.NET converter for char that maps '\0' to an empty string on write. On read it accepts null,
 * a string or an integer.
 */
using System;
using Newtonsoft.Json;

namespace Taldetix.FCS.Base
{
    internal class CharConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var shortCode = (Char)value;
            // Writing '\0' as "" lets ReadJson turn it back into '\0', so the value survives a
            // round trip.
            if (shortCode == '\0')
            {
                writer.WriteValue("");
            }
            else
            {
                writer.WriteValue(shortCode);
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    return '\0';

                case JsonToken.String:
                    var s = (String)reader.Value;

                    if (String.IsNullOrEmpty(s))
                    {
                        return '\0';
                    }

                    // Only the first character is kept: "abc" reads back as 'a'.
                    return s[0];

                case JsonToken.Integer:
                    // Json.NET reads integers as long, and the cast keeps the low 16 bits: 65
                    // gives 'A', and 65601 also gives 'A'.
                    return (char)(long)reader.Value;

                default:
                    throw new JsonSerializationException(String.Format("Unexpected token {0} when parsing Color.", reader.TokenType));
            }
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(char);
        }
    }
}
