/*
 * Reads and writes placeholder values as one flat JSON object mapping names to text. Reading
 * accepts string and number values, drops nulls, rejects every other value type and turns
 * malformed JSON into InvalidDataException; line breaks become Environment.NewLine. Writing stores
 * line breaks as "\n" and uses UTF-8 without a byte order mark.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlaceKit.Interfaces;
using PlaceKit.Tools;

namespace PlaceKit.Services
{
    /// <summary>
    /// The values are stored as a flat JSON object of placeholder names and text values.
    /// </summary>
    public sealed class PlaceholderValuesFile : IPlaceholderValuesFile
    {
        /// <summary>
        /// Shown to the user when the file content cannot be loaded as a JSON object.
        /// </summary>
        private const string FormatError = "It is not a PlaceKit values file (a JSON object of placeholder names and values).";

        public IReadOnlyDictionary<string, string> Read(string path)
        {
            JObject document;
            try
            {
                // DateParseHandling.None keeps date-like strings as plain strings, so they come
                // back as written.
                using (var reader = new JsonTextReader(File.OpenText(path)) { DateParseHandling = DateParseHandling.None })
                {
                    document = JObject.Load(reader);
                }
            }
            catch (JsonReaderException exception)
            {
                throw new InvalidDataException(FormatError, exception);
            }

            // Names are case-insensitive here, so "City" and "city" share one entry and the later
            // property wins.
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var property in document.Properties())
            {
                switch (property.Value.Type)
                {
                    case JTokenType.String:
                    case JTokenType.Integer:
                    case JTokenType.Float:
                    {
                        // Numbers use the invariant culture, so 2.5 reads as "2.5" whatever the
                        // system locale.
                        var text = Convert.ToString(((JValue)property.Value).Value, CultureInfo.InvariantCulture);
                        // Converting "\r\n" to "\n" first keeps existing CRLF pairs from doubling
                        // when "\n" is expanded.
                        values[property.Name] = text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
                        break;
                    }

                    case JTokenType.Null:
                        break; // an empty field needs no line in the file
                    default:
                        // Booleans, arrays and objects are rejected, naming the offending
                        // property.
                        throw new InvalidDataException("The value of \"" + property.Name + "\" is not text.");
                }
            }

            return values;
        }

        public void Write(string path, IEnumerable<KeyValuePair<string, string>> values)
        {
            var document = new JObject();
            foreach (var value in values)
            {
                // Assigning through the indexer means a repeated key keeps its last value.
                document[value.Key] = value.Value.Replace("\r\n", "\n");
            }

            // UTF8Encoding(false) writes no byte order mark.
            File.WriteAllText(path, document.ToString(Formatting.Indented), new System.Text.UTF8Encoding(false));
        }
    }
}
