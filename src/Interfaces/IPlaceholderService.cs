/*
 * Placeholder operations on a Word document. Each member except SelectPlaceholder takes an
 * IProgress for ProgressInfo reports and a CancellationToken. That matches the operation delegate
 * of IProgressService.Run, so these calls can be passed through it directly.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PlaceKit.Models;
using Word = Microsoft.Office.Interop.Word;

namespace PlaceKit.Interfaces
{
    public interface IPlaceholderService
    {
        PlaceholderOperationResult CreatePlaceholders(Word.Document document, PlaceholderPattern pattern, IProgress<ProgressInfo> progress, CancellationToken token);
        IReadOnlyList<PlaceholderInfo> GetPlaceholders(Word.Document document, IProgress<ProgressInfo> progress, CancellationToken token);
        /// <summary>
        /// The values map has the same shape that IPlaceholderValuesFile.Read returns, so a file's
        /// contents can be passed straight in.
        /// </summary>
        PlaceholderOperationResult UpdatePlaceholders(Word.Document document, IReadOnlyDictionary<string, string> values, IProgress<ProgressInfo> progress, CancellationToken token);
        /// <summary>
        /// Returns plain name strings, unlike GetPlaceholders, which returns PlaceholderInfo items.
        /// </summary>
        IReadOnlyList<string> GetEmptyPlaceholders(Word.Document document, IProgress<ProgressInfo> progress, CancellationToken token);
        /// <summary>
        /// emptyPlaceholders chooses how empty placeholders are handled: KeepMarkers or Delete.
        /// </summary>
        PlaceholderOperationResult FinalizePlaceholders(Word.Document document, PlaceholderPattern pattern, EmptyPlaceholderAction emptyPlaceholders, IProgress<ProgressInfo> progress, CancellationToken token);
        /// <summary>
        /// This member is synchronous, with no progress or cancellation, unlike the others. Name
        /// and occurrence identify the target as in IPlaceholderDocument.SelectPlaceholder.
        /// </summary>
        bool SelectPlaceholder(Word.Document document, string name, int occurrence);
    }
}
