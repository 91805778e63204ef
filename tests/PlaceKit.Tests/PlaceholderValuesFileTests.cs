/*
 * Tests reading and writing the values file as JSON on a temporary file. Each test instance gets
 * its own path from GetTempFileName and deletes it in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PlaceKit.Services;
using Xunit;

namespace PlaceKit.Tests
{
    public class PlaceholderValuesFileTests : IDisposable
    {
        private readonly string _path = Path.GetTempFileName();
        private readonly PlaceholderValuesFile _file = new PlaceholderValuesFile();

        public void Dispose() => File.Delete(_path);

        [Fact]
        public void WriteThenRead_KeepsNamesValuesAndLineBreaks()
        {
            _file.Write(_path, new Dictionary<string, string> { ["Name"] = "Ann", ["Address"] = "1 Road\r\nTown", ["Date"] = "2026-01-02" });

            // The CRLF is stored as a single \n escape in the JSON text.
            Assert.Contains("\"1 Road\\nTown\"", File.ReadAllText(_path));
            var values = _file.Read(_path);
            Assert.Equal(3, values.Count);
            // Looking up "name" finds "Name", so keys match without regard to case. The line break
            // reads back as Environment.NewLine.
            Assert.Equal("Ann", values["name"]);
            Assert.Equal("1 Road" + Environment.NewLine + "Town", values["Address"]);
            Assert.Equal("2026-01-02", values["Date"]);
        }

        [Fact]
        public void Read_TakesNumbersInvariantlyAndSkipsNulls()
        {
            File.WriteAllText(_path, "{\"Quantity\": 2, \"Price\": 1.5, \"Empty\": null}");

            var values = _file.Read(_path);

            // Numbers become invariant text, so 1.5 keeps its dot. Null entries are left out of
            // the result.
            Assert.Equal("2", values["Quantity"]);
            Assert.Equal("1.5", values["Price"]);
            Assert.False(values.ContainsKey("Empty"));
        }

        [Theory]
        [InlineData("not json")]
        [InlineData("[1, 2]")]
        [InlineData("{\"Name\": {\"a\": 1}}")]
        [InlineData("{\"Name\": true}")]
        public void Read_RefusesWhatIsNotAFlatObjectOfText(string content)
        {
            File.WriteAllText(_path, content);

            Assert.Throws<InvalidDataException>(() => _file.Read(_path));
        }
    }
}
