/*
 * Wraps one named document behind calls with no Word types: load its placeholders, save a
 * name-to-value map with a result, and select a placeholder by name and occurrence.
 */
using System.Collections.Generic;
using PlaceKit.Models;

namespace PlaceKit.Interfaces
{
    public interface IPlaceholderDocument
    {
        string Name { get; }
        IReadOnlyList<PlaceholderInfo> LoadPlaceholders();
        PlaceholderOperationResult SavePlaceholders(IReadOnlyDictionary<string, string> values);
        bool SelectPlaceholder(string name, int occurrence);
    }
}
