using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using PlaceKit.Interfaces;
using PlaceKit.Models;

namespace PlaceKit.Services
{
    /// <summary>
    /// A Word document, reduced to what the editor needs. The editor reads and writes
    /// placeholders and finds out when the user clicks one; it knows nothing about the window
    /// it is shown in or the service that holds the document.
    /// </summary>
    public sealed class PlaceholderDocument : IPlaceholderDocument
    {
        private readonly Document _document;
        private readonly IPlaceholderService _placeholders;
        private readonly IProgressService _progress;

        public PlaceholderDocument(Document document, IPlaceholderService placeholders, IProgressService progress)
        {
            _document = document;
            _placeholders = placeholders;
            _progress = progress;
        }

        public string Name
        {
            // The file name without its extension; a document never saved gives its default name.
            get { return System.IO.Path.GetFileNameWithoutExtension(_document.Name); }
        }

        public IReadOnlyList<PlaceholderInfo> LoadPlaceholders()
        {
            // The progress service runs the load and passes in the progress reporter and
            // cancellation token.
            return _progress.Run("Loading placeholders",
                (progress, token) => _placeholders.GetPlaceholders(_document, progress, token));
        }

        public PlaceholderOperationResult SavePlaceholders(IReadOnlyDictionary<string, string> values)
        {
            return _progress.Run("Saving placeholders",
                (progress, token) => _placeholders.UpdatePlaceholders(_document, values, progress, token));
        }

        public bool SelectPlaceholder(string name, int occurrence)
        {
            // Runs without the progress service, as it selects a single occurrence.
            return _placeholders.SelectPlaceholder(_document, name, occurrence);
        }
    }
}
