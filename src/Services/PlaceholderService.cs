/*
 * Turns text markers in every text story of a Word document into tagged plain-text content
 * controls, then reads, fills, lists as empty, selects and finally converts those controls back
 * into text. Each read or edit after creation starts from FindPlaceholders, which treats a content
 * control as a placeholder only when its tag parses to a name, and lists each control ID once.
 * Edits run inside one WordEditScope named for the undo entry. Creation converts markers one by
 * one; ModifyEach applies a change to each control and counts a COMException as a skip instead of
 * an abort. Edit methods stop early and report cancellation in their result, while read methods
 * throw on cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using PlaceKit.Interfaces;
using PlaceKit.Models;
using PlaceKit.Tools;

namespace PlaceKit.Services
{
    /// <summary>
    /// Turns text markers into tagged content controls that show the placeholder name, for example "First name",
    /// fills them with values and turns them back into plain text.
    /// </summary>
    public sealed class PlaceholderService : IPlaceholderService
    {
        /// <summary>
        /// Pairs a control with the name already parsed from its tag, so later steps never parse
        /// the tag again.
        /// </summary>
        private sealed class PlaceholderControl
        {
            public PlaceholderControl(ContentControl control, string name)
            {
                Control = control;
                Name = name;
            }

            public ContentControl Control { get; }

            public string Name { get; }
        }

        public PlaceholderOperationResult CreatePlaceholders(
            Document document,
            PlaceholderPattern pattern,
            IProgress<ProgressInfo> progress,
            System.Threading.CancellationToken token)
        {
            // The stories are listed once so that the candidate count and the conversion loop walk
            // the same ranges.
            var stories = WordStories.GetTextStories(document).ToList();

            // The scan is the only deterministic estimate of the work; progress compares marker candidates to that.
            var tracker = new ProgressTracker(stories.Sum(story => pattern.CountCandidates(story.Text)), progress);
            // All stories are converted inside one edit scope, which the undo entry name suggests
            // is a single undo step.
            using (WordEditScope.Begin(document, "PlaceKit: Create placeholders", true))
            {
                // TakeWhile stops before the next story once cancellation is requested;
                // ConvertMarkers checks the token itself inside a story.
                foreach (var story in stories.TakeWhile(story => !token.IsCancellationRequested))
                {
                    ConvertMarkers(story, pattern, tracker, token);
                }
            }

            // A canceled run still returns the counts for the markers converted so far.
            return tracker.ToResult(token.IsCancellationRequested);
        }

        public IReadOnlyList<PlaceholderInfo> GetPlaceholders(
            Document document,
            IProgress<ProgressInfo> progress,
            System.Threading.CancellationToken token)
        {
            var placeholders = FindPlaceholders(document);

            // Values are read before the result set is known, so occurrences are counted only after aggregation.
            var tracker = new ProgressTracker(placeholders.Count, progress);
            // Items keep document order, so group.First() is the first occurrence's value; City
            // read as "Paris" then "" gives value "Paris", count 2 and the differing flag true.
            var items = new List<KeyValuePair<string, string>>(placeholders.Count);
            foreach (var placeholder in placeholders)
            {
                // Unlike the edit methods, reading throws OperationCanceledException rather than
                // returning a partial list.
                token.ThrowIfCancellationRequested();
                items.Add(new KeyValuePair<string, string>(placeholder.Name, ReadValue(placeholder.Control)));
                tracker.Add(true);
            }

            // A name can appear more than once; it is one field value and one aggregate inquiry.
            return items
                .GroupBy(value => value.Key, value => value.Value, StringComparer.Ordinal)
                .Select(group => new PlaceholderInfo(
                    group.Key,
                    group.First(),
                    group.Count(),
                    group.Distinct().Skip(1).Any()))
                .ToList();
        }

        public PlaceholderOperationResult UpdatePlaceholders(
            Document document,
            IReadOnlyDictionary<string, string> values,
            IProgress<ProgressInfo> progress,
            System.Threading.CancellationToken token)
        {
            // Only controls whose name is a key in values are touched; ContainsKey uses the
            // dictionary's own comparer, so a case-insensitive dictionary also matches names that
            // differ in case.
            var placeholders = FindPlaceholders(document).Where(placeholder => values.ContainsKey(placeholder.Name)).ToList();
            // Unlike creation and finalization, filling passes false for the untracked argument.
            return ModifyEach(
                document,
                "PlaceKit: Fill placeholders",
                false,
                placeholders,
                progress,
                token,
                placeholder => WriteValue(placeholder.Control, values[placeholder.Name]));
        }

        public IReadOnlyList<string> GetEmptyPlaceholders(
            Document document,
            IProgress<ProgressInfo> progress,
            System.Threading.CancellationToken token)
        {
            var placeholders = FindPlaceholders(document);
            var tracker = new ProgressTracker(placeholders.Count, progress);
            var names = new List<string>();
            // A name is added once per empty occurrence, so the list is in document order and can
            // repeat a name.
            foreach (var placeholder in placeholders)
            {
                token.ThrowIfCancellationRequested();
                if (IsEmpty(placeholder.Control))
                {
                    names.Add(placeholder.Name);
                }

                tracker.Add(true);
            }

            return names;
        }

        public PlaceholderOperationResult FinalizePlaceholders(
            Document document,
            PlaceholderPattern pattern,
            EmptyPlaceholderAction emptyPlaceholders,
            IProgress<ProgressInfo> progress,
            System.Threading.CancellationToken token)
        {
            // With KeepMarkers an empty control becomes the formatted marker again, e.g.
            // pattern.Format("City"); otherwise null asks ConvertToText to delete it.
            return ModifyEach(
                document,
                "PlaceKit: Finalize placeholders",
                true,
                FindPlaceholders(document),
                progress,
                token,
                placeholder => ConvertToText(
                    placeholder.Control,
                    emptyPlaceholders == EmptyPlaceholderAction.KeepMarkers ? pattern.Format(placeholder.Name) : null));
        }

        public bool SelectPlaceholder(Document document, string name, int occurrence)
        {
            // Names are compared ordinally, so the case must match the tag exactly.
            var occurrences = FindPlaceholders(document).Where(placeholder => placeholder.Name == name).ToList();
            if (occurrences.Count == 0)
            {
                return false;
            }

            try
            {
                // The occurrence index wraps around: with 3 occurrences, occurrence 4 selects
                // index 1.
                occurrences[occurrence % occurrences.Count].Control.Range.Select();
                return true;
            }
            catch (System.Runtime.InteropServices.COMException exception)
            {
                System.Diagnostics.Trace.TraceWarning(
                    "PlaceKit: cannot select placeholder '{0}': {1}", name, exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Steps Word's wildcard Find through one story; each hit becomes a control when its text
        /// yields a name and Word accepts the control, otherwise it is counted as skipped.
        /// </summary>
        private static void ConvertMarkers(
            Range story,
            PlaceholderPattern pattern,
            ProgressTracker tracker,
            System.Threading.CancellationToken token)
        {
            // Find moves the range it belongs to, so a duplicate keeps story itself unchanged as
            // the search limit.
            var range = story.Duplicate;
            var find = range.Find;
            find.ClearFormatting();
            find.Text = pattern.ToWordWildcards();
            find.MatchWildcards = true;
            find.Forward = true;
            find.Format = false;
            // wdFindStop keeps Execute from wrapping back to the story start, which would find
            // converted text again and never end.
            find.Wrap = WdFindWrap.wdFindStop;

            while (!token.IsCancellationRequested && find.Execute())
            {
                // The start is kept before control creation changes the range, for the fallback
                // step.
                var markerStart = range.Start;
                int nextSearchStart;
                if (pattern.TryGetName(range.Text, out var name) && TryCreateControl(range, name, out var control))
                {
                    tracker.Add(true);

                    // The visible name is the existing, searchable placeholder text.
                    nextSearchStart = control.Range.End + 1;
                }
                else
                {
                    tracker.Add(false);
                    // A rejected hit is searched again just past its opening, e.g. opening "{{" at
                    // 50 resumes at 52, so a marker starting inside the rejected text can still be
                    // found.
                    nextSearchStart = markerStart + pattern.Opening.Length;
                }

                // Clamping to the story end keeps the next search range inside the story.
                range.SetRange(Math.Min(nextSearchStart, story.End), story.End);
            }
        }

        private static bool TryCreateControl(Range marker, string name, out ContentControl control)
        {
            try
            {
                // The control wraps the marker range, marker text included.
                control = marker.ContentControls.Add(WdContentControlType.wdContentControlText, marker);
            }
            catch (System.Runtime.InteropServices.COMException exception)
            {
                System.Diagnostics.Trace.TraceWarning(
                    "PlaceKit: cannot create placeholder '{0}': {1}", name, exception.Message);
                control = null;
                return false;
            }

            // The tag is what FindPlaceholders later parses; the title only labels the control.
            control.Tag = PlaceholderTag.Create(name);
            control.Title = name;
            control.MultiLine = true;
            // Setting the placeholder text before clearing the range makes the emptied control
            // show the name instead of blank text.
            control.SetPlaceholderText(Text: name);
            control.Range.Text = string.Empty;
            return true;
        }

        private static string ReadValue(ContentControl control)
        {
            // A control showing its placeholder text reads as empty, so the displayed name never
            // counts as a value.
            return control.ShowingPlaceholderText ? string.Empty : WordText.ToDisplay(TextWithoutDeletions(control.Range));
        }

        private static bool IsEmpty(ContentControl control)
        {
            // A control holding only tracked deletions also counts as empty.
            return control.ShowingPlaceholderText || TextWithoutDeletions(control.Range).Length == 0;
        }

        private static string TextWithoutDeletions(Range range)
        {
            // Text of the range with characters in tracked-deletion revisions removed, so pending
            // deletions are not counted as content.
            var text = range.Text ?? string.Empty;

            // Removing ranges from the end keeps earlier offsets valid.
            var deletedRanges = range.Revisions.Cast<Revision>()
                .Where(revision => revision.Type == WdRevisionType.wdRevisionDelete)
                .Select(revision => revision.Range)
                .OrderByDescending(deleted => deleted.Start)
                .ToList();

            var result = new System.Text.StringBuilder(text);
            foreach (var deleted in deletedRanges)
            {
                // Offsets are relative to the range and clipped to it: range 100–110 with a
                // deletion 103–106 gives start 3 and length 3.
                var start = Math.Max(deleted.Start, range.Start) - range.Start;
                var length = Math.Min(Math.Min(deleted.End, range.End) - range.Start, result.Length) - start;
                if (length > 0)
                {
                    result.Remove(start, length);
                }
            }

            return result.ToString();
        }

        private static void WriteValue(ContentControl control, string value)
        {
            // Unlocking contents first lets the range text be replaced.
            control.LockContents = false;
            // Only plain text controls get MultiLine set before the write.
            if (control.Type == WdContentControlType.wdContentControlText)
            {
                control.MultiLine = true;
            }

            control.Range.Text = WordText.ToWord(value);
        }

        /// <summary>
        /// Converts one control to text: a filled control keeps its contents, an empty one either
        /// gets emptyMarker as text or is deleted along with a space it leaves behind.
        /// </summary>
        private static void ConvertToText(ContentControl control, string emptyMarker)
        {
            // Both locks are cleared so that Delete and text writes are allowed.
            control.LockContentControl = false;
            control.LockContents = false;
            if (!IsEmpty(control))
            {
                // Valuable data stays as visible, editable text wherever the field sits.
                control.Delete(false);
                return;
            }

            if (emptyMarker != null)
            {
                // The marker becomes the contents and then stays as plain text when the control is
                // removed.
                control.Range.Text = emptyMarker;
                control.Delete(false);
                return;
            }

            // The position just before the control is remembered before the deletion starts.
            var gap = control.Range.Duplicate;
            // The collapsed range is taken while the control still exists, because its range
            // cannot be used after Delete(true).
            gap.SetRange(control.Range.Start - 1, control.Range.Start - 1);
            control.Delete(true);

            // A failure while tidying is only logged; without this catch TryModify would count the
            // placeholder as skipped although the control was already deleted.
            try
            {
                RemoveSpaceLeftBehind(gap);
            }
            catch (System.Runtime.InteropServices.COMException exception)
            {
                System.Diagnostics.Trace.TraceWarning(
                    "PlaceKit: cannot remove the space next to a deleted placeholder: {0}", exception.Message);
            }
        }

        /// <summary>
        /// Removes a space left over by a deleted empty placeholder: a space before another space, punctuation,
        /// a paragraph, cell or line end is removed, as is a space right after a paragraph, cell or line start.
        /// </summary>
        private static void RemoveSpaceLeftBehind(Range gap)
        {
            var before = gap.Duplicate;
            // At the document start Math.Max gives a collapsed range, which CharacterOf reports as
            // a paragraph mark.
            before.SetRange(Math.Max(0, gap.Start - 1), gap.Start);

            var after = gap.Duplicate;
            after.SetRange(gap.Start, gap.Start + 1);

            var charBefore = CharacterOf(before);
            var charAfter = CharacterOf(after);

            // E.g. "Dear , friend" after deleting a name between the space and comma: the space
            // before the comma goes, giving "Dear, friend".
            if (charBefore == ' ' && " ,.;:!?)\r\u0007\u000B".IndexOf(charAfter) >= 0)
            {
                before.Text = string.Empty;
            }
            else if (charAfter == ' ' && "\r\u0007\u000B".IndexOf(charBefore) >= 0)
            {
                after.Text = string.Empty;
            }
        }

        private static char CharacterOf(Range range)
        {
            if (range.Start == range.End)
            {
                return '\r'; // before the document start
            }

            // '\0' matches neither list in RemoveSpaceLeftBehind, so nothing is removed.
            return string.IsNullOrEmpty(range.Text) ? '\0' : range.Text[0];
        }

        /// <summary>
        /// Applies modify to each placeholder in one edit scope and counts successes and COM
        /// failures; controls changed before a cancellation stay changed.
        /// </summary>
        private static PlaceholderOperationResult ModifyEach(
            Document document,
            string undoEntryName,
            bool untracked,
            IReadOnlyCollection<PlaceholderControl> placeholders,
            IProgress<ProgressInfo> progress,
            System.Threading.CancellationToken token,
            Action<PlaceholderControl> modify)
        {
            var tracker = new ProgressTracker(placeholders.Count, progress);

            using (WordEditScope.Begin(document, undoEntryName, untracked))
            {
                foreach (var placeholder in placeholders)
                {
                    // The loop stops at the next placeholder, and ToResult records the
                    // cancellation with the counts so far.
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    tracker.Add(TryModify(placeholder, modify));
                }
            }

            return tracker.ToResult(token.IsCancellationRequested);
        }

        /// <summary>
        /// Only COMException is caught; other exceptions from modify leave ModifyEach.
        /// </summary>
        private static bool TryModify(PlaceholderControl placeholder, Action<PlaceholderControl> modify)
        {
            try
            {
                modify(placeholder);
                return true;
            }
            catch (System.Runtime.InteropServices.COMException exception)
            {
                System.Diagnostics.Trace.TraceWarning(
                    "PlaceKit: cannot modify placeholder '{0}': {1}", placeholder.Name, exception.Message);
                return false;
            }
        }

        /// <summary>
        /// All placeholder controls with a parseable tag in every text story of the document, each control once.
        /// </summary>
        private static List<PlaceholderControl> FindPlaceholders(Document document)
        {
            // IDs are recorded even for controls whose tag does not parse, so ordinary content
            // controls are ignored without being listed.
            var seen = new HashSet<string>(StringComparer.Ordinal);
            var placeholders = new List<PlaceholderControl>();

            foreach (var story in WordStories.GetTextStories(document))
            {
                foreach (ContentControl control in story.ContentControls)
                {
                    // A control met again in another story is skipped by its ID.
                    if (seen.Add(control.ID) && PlaceholderTag.TryGetName(control.Tag, out var name))
                    {
                        placeholders.Add(new PlaceholderControl(control, name));
                    }
                }
            }

            return placeholders;
        }
    }
}
