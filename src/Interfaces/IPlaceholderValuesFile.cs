/*
 * Contract to read a string map from a file path and to write key/value pairs to one.
 */
using System.Collections.Generic;

namespace PlaceKit.Interfaces
{
    public interface IPlaceholderValuesFile
    {
        IReadOnlyDictionary<string, string> Read(string path);
        void Write(string path, IEnumerable<KeyValuePair<string, string>> values);
    }
}
