using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace Taldetix.FCS.Base
{
    /// <summary>
    /// Colours are written as a known colour name where one matches, as an empty string for the
    /// default (opaque white, -1), or else as #RRGGBB.
    /// </summary>
    internal class ColorConverter : JsonConverter
    {
        // This is a bit nasty but work off each known colour, but sometimes having multiple known colours mean the same thing (e.g. gray and grey)
        // So we iterate the list and store the FIRST we find in a dictionary of RGB values to text. 
        static readonly Dictionary<int, string> _knownColors;

        // System colours are skipped so that the named colours are used for their RGB values.
        static ColorConverter()
        {
            // The keys are RGB only, with alpha masked off. The first name registered for an RGB
            // value wins, so enum order picks between equal colours.
            _knownColors = new Dictionary<int, string>();
            var systemColours = typeof(SystemColors).GetProperties().Select(x => x.Name).ToList();

            foreach (KnownColor color in Enum.GetValues(typeof(KnownColor)).OfType<KnownColor>())
            {
                if (color != KnownColor.Transparent && !systemColours.Contains(color.ToString()))
                {
                    // For example, Red gives 0xFFFF0000 & 0xFFFFFF = 0xFF0000.
                    var bgrColor = Color.FromKnownColor(color).ToArgb() & 0xFFFFFF;
                    if (!_knownColors.ContainsKey(bgrColor))
                        _knownColors.Add(bgrColor, color.ToString());
                }
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var color = (Color) value;

            // The full ARGB value is looked up here. Only colours with alpha 0, such as those
            // ReadJson returns from names or #hex, match a key. Red read from JSON has ARGB
            // 0x00FF0000 and so writes back as "Red".
            var argb = color.ToArgb();

            // Write out the known color 
            if (_knownColors.ContainsKey(argb))
            {
                writer.WriteValue(_knownColors[argb]);
                return;
            }

            // Show the default color as a fallback
            if (argb == -1)
            {
                writer.WriteValue("");
                return;
            }

            // Write out a #XXXXXX RGB format.
            var rgb = color.ToArgb() & 0xFFFFFF;
            // For example, an alpha-0 colour 0x0012AB34 that matches no name writes "#12AB34".
            writer.WriteValue(string.Format("#{0:X6}", rgb).ToUpper());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    // Fallback to default
                    return Color.FromArgb(-1);

                case JsonToken.String:
                    var s = (String) reader.Value;

                    if (String.IsNullOrEmpty(s))
                    {
                        return Color.FromArgb(-1);
                    }
                    else
                    {
                        KnownColor knownColor;
                        // Enum.TryParse is case-sensitive here, and it also accepts numeric
                        // strings.
                        if (Enum.TryParse(s, out knownColor))
                            return RemoveAlpha(Color.FromKnownColor(knownColor));

                        if (s.StartsWith("#"))
                        {
                            // Convert from HTML color
                            return RemoveAlpha(ColorTranslator.FromHtml(s));
                        }
                    }

                    throw new JsonSerializationException($"Color value {s} could not be parsed as a known colour or a #XXXXXX colour value");

                case JsonToken.Integer:
                    // An integer token is taken as a full ARGB value and its alpha is kept.
                    return Color.FromArgb((int) (long) reader.Value);

                default:
                    throw new JsonSerializationException(string.Format("Unexpected token {0} when parsing Color.", reader.TokenType));
            }
        }

        /// <summary>
        /// Alpha is zeroed so that colours read by name or #hex compare equal to the keys in
        /// _knownColors when written again.
        /// </summary>
        private static Color RemoveAlpha(Color color)
        {
            return Color.FromArgb(0, (int) color.R, (int) color.G, (int) color.B);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Color);
        }
    }
}
