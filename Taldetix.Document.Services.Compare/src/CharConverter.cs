/*
 * Json.NET converter for char that writes the null character as an empty string and reads it back
 * the same way, so a default char survives a round trip.
 */
using System;
using Newtonsoft.Json;

namespace Taldetix.Document.Services.Compare
{
    internal class CharConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var c = (char) value;
            // char.MinValue is written as "" rather than as a NUL character.
            if (c == 0)
            {
                writer.WriteValue("");
                return;
            }
            writer.WriteValue(c);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    return char.MinValue;
                case JsonToken.String:
                    var str = (string) reader.Value;
                    // Only the first character of a longer string is kept; e.g. "ab" reads as 'a'.
                    return String.IsNullOrEmpty(str) ? char.MinValue : str[0];
                case JsonToken.Integer:
                    // Integers are taken as a UTF-16 code unit, e.g. 65 becomes 'A'.
                    return (char) (long) reader.Value;
                default:
                    throw new JsonSerializationException(string.Format("Unexpected token {0} when parsing Color.", reader.TokenType));
            }
        }

        public override bool CanConvert(Type objectType)
        {
            // Matches only char, not char?.
            return objectType == typeof(char);
        }
    }
}
