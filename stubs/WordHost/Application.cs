// Stand-in Word (stubs/WordHost): the application, its documents, windows and undo record, over
// in-memory stories. Own code, written from PlaceKit's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Interop.Word;
using WordRange = Microsoft.Office.Interop.Word.Range;

namespace StandInWord
{
    public sealed class StandInApplication : Application, Documents
    {
        private readonly List<StandInDocument> _documents = new List<StandInDocument>();
        private int _created;
        private StandInDocument _active;

        public Documents Documents => this;

        public Document ActiveDocument => _active ?? throw new COMException("No document is open.");

        public Window ActiveWindow => ((Document)ActiveDocument).ActiveWindow;

        public bool ScreenUpdating { get; set; } = true;

        public StandInUndoRecord UndoRecord { get; } = new StandInUndoRecord();

        UndoRecord Application.UndoRecord => UndoRecord;

        public int Count => _documents.Count;

        /// <summary>A new blank document, "Document1", "Document2"…, which becomes the active one.</summary>
        public Document Add(object Template, object NewTemplate, object DocumentType, object Visible)
        {
            // All four arguments are ignored and each new document starts blank, whereas Word
            // bases the document on the template given and honours Visible.
            _active = new StandInDocument(this, "Document" + ++_created);
            _documents.Add(_active);
            return _active;
        }

        public IEnumerator GetEnumerator() => _documents.GetEnumerator();
    }

    public sealed class StandInDocument : Document, Sections, Section, HeadersFooters, HeaderFooter, StoryRanges
    {
        private readonly StandInApplication _application;
        private readonly Story _main;
        private readonly Story _footer;

        internal StandInDocument(StandInApplication application, string name)
        {
            _application = application;
            Name = name;
            _main = new Story(this, WdStoryType.wdMainTextStory);
            _main.Replace(0, 0, string.Empty);
            _footer = new Story(this, WdStoryType.wdPrimaryFooterStory);
            ActiveWindow = new StandInWindow { Caption = name };
            Saved = true;
        }

        public string Name { get; }

        public string FullName => Name;

        public Application Application => _application;

        public bool Saved { get; set; }

        /// <summary>wdNoProtection unless the host protects the document.</summary>
        public WdProtectionType ProtectionType { get; set; } = WdProtectionType.wdNoProtection;

        public bool TrackRevisions { get; set; }

        public Window ActiveWindow { get; }

        /// <summary>The range last selected.</summary>
        public WordRange Selection { get; internal set; }

        public WordRange Content => new StandInRange(_main, 0, _main.Length);

        public Paragraphs Paragraphs => new StandInParagraphs((StandInRange)Content);

        public StoryRanges StoryRanges => this;

        public Sections Sections => this;

        /// <summary>
        /// Every index gives this document as its only section, unlike Word, which throws for an
        /// index past the last section.
        /// </summary>
        Section Sections.this[int Index] => this;

        HeadersFooters Section.Footers => this;

        /// <summary>
        /// Every index gives the primary footer, unlike Word, which keeps first-page and even-page
        /// footers apart.
        /// </summary>
        HeaderFooter HeadersFooters.this[WdHeaderFooterIndex Index] => this;

        WordRange HeaderFooter.Range => new StandInRange(_footer, 0, _footer.Length);

        public WordRange Range(ref object Start, ref object End)
        {
            return new StandInRange(_main, Start as int? ?? 0, End as int? ?? _main.Length);
        }

        public void UndoClear() => _application.UndoRecord.Clear();

        /// <summary>The main story, then the primary footer once it has text.</summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new[] { _main, _footer }.Where(story => story == _main || story.Length > 0)
                .Select(story => new StandInRange(story, 0, story.Length)).GetEnumerator();
        }

        /// <summary>
        /// The text of each story, with each content control shown as [tag: content], and as
        /// [tag, placeholder: text] while it shows its placeholder text; a line break shows as ↵.
        /// </summary>
        public string Render()
        {
            var text = new StringBuilder(Render(_main));
            if (_footer.Length > 0)
            {
                text.Append("-- footer --\n").Append(Render(_footer)).Append('\n');
            }

            return text.ToString();
        }

        private static string Render(Story story)
        {
            var controls = story.Controls.ToList();
            var text = new StringBuilder();
            string raw = story.Raw;
            for (int i = 0; i < raw.Length; i++)
            {
                var control = controls.FirstOrDefault(c => c.Start == i);
                if (control != null)
                {
                    text.Append('[').Append(control.Tag).Append(control.ShowingPlaceholderText ? ", placeholder: " : ": ");
                }
                else
                {
                    text.Append(raw[i] == Story.EndMark ? "]" : raw[i] == '\r' ? "\n" : raw[i] == '\v' ? "↵" : raw[i].ToString());
                }
            }

            return text.ToString();
        }
    }

    public sealed class StandInWindow : Window
    {
        public string Caption { get; set; }

        /// <summary>
        /// Always zero here, unlike Word, which gives the window's real handle.
        /// </summary>
        public int Hwnd => 0;
    }

    /// <summary>Groups edits into named undo entries and keeps the names of those it closed.</summary>
    public sealed class StandInUndoRecord : UndoRecord
    {
        private readonly List<string> _entries = new List<string>();
        private string _name;

        public IReadOnlyList<string> Entries => _entries;

        public bool IsRecordingCustomRecord { get; private set; }

        public void StartCustomRecord(string Name = "")
        {
            if (!IsRecordingCustomRecord)
            {
                IsRecordingCustomRecord = true;
                _name = Name;
            }
        }

        public void EndCustomRecord()
        {
            if (IsRecordingCustomRecord)
            {
                IsRecordingCustomRecord = false;
                _entries.Add(_name);
            }
        }

        internal void Clear() => _entries.Clear();
    }
}
