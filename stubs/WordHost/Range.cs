// Stand-in Word (stubs/WordHost): ranges, finding, content controls and the formatting that a
// range keeps as set. Tracked changes are not modelled: a range has no revisions.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;

namespace StandInWord
{
    public sealed class StandInRange : Range
    {
        private Find _find;

        internal StandInRange(Story story, int start, int end)
        {
            Story = story;
            MoveTo(story.Clamp(start), story.Clamp(end));
            story.Track(this);
        }

        internal Story Story { get; }

        public int Start { get; private set; }

        public int End { get; private set; }

        public string Text
        {
            get => Story.Slice(Start, End);
            set => Story.Replace(Start, End, value);
        }

        public Range Duplicate => new StandInRange(Story, Start, End);

        public Find Find => _find ??= new StandInFind(this);

        public ContentControls ContentControls => new StandInContentControls(this);

        public WdStoryType StoryType => Story.Type;

        public Range NextStoryRange => null;

        public Revisions Revisions => new StandInRevisions();

        /// <summary>
        /// Each range holds its own font and paragraph format apart from the text, so bold set
        /// through one range shows on no other range over the same characters, unlike Word.
        /// </summary>
        public Font Font { get; } = new StandInFont();

        public ParagraphFormat ParagraphFormat { get; } = new StandInParagraphFormat();

        public int NoProofing { get; set; }

        public object AppliedStyle { get; private set; }

        public void SetRange(int Start, int End) => MoveTo(Story.Clamp(Start), Story.Clamp(End));

        public void Collapse(WdCollapseDirection Direction)
        {
            if (Direction == WdCollapseDirection.wdCollapseStart) MoveTo(Start, Start);
            else MoveTo(End, End);
        }

        public void Select() => Story.Document.Selection = Duplicate;

        public void set_Style(object Style) => AppliedStyle = Style;

        /// <summary>
        /// Separator and NumRows are ignored and rows follow the range's paragraphs, whereas Word
        /// splits cells at the separator and uses the row count it is given.
        /// </summary>
        public Table ConvertToTable(WdTableFieldSeparator Separator, int NumRows) => new StandInTable(this);

        internal void MoveTo(int start, int end)
        {
            Start = start;
            End = System.Math.Max(start, end);
        }

        /// <summary>The paragraphs of this range, each ending with its mark.</summary>
        internal List<StandInRange> ParagraphRanges()
        {
            var paragraphs = new List<StandInRange>();
            string raw = Story.Raw;
            int from = Start;
            for (int i = Start; i < End; i++)
            {
                if (raw[i] == '\r' || i == End - 1)
                {
                    paragraphs.Add(new StandInRange(Story, from, i + 1));
                    from = i + 1;
                }
            }

            return paragraphs;
        }
    }

    /// <summary>Finds plain text, or the part of Word's wildcards that PlaceKit writes.</summary>
    public sealed class StandInFind : Find
    {
        private readonly StandInRange _range;

        internal StandInFind(StandInRange range)
        {
            _range = range;
        }

        public string Text { get; set; }

        public bool MatchWildcards { get; set; }

        public bool Forward { get; set; } = true;

        public bool Format { get; set; }

        public WdFindWrap Wrap { get; set; }

        public void ClearFormatting()
        {
        }

        /// <summary>Searches from the range's start to its end; a hit moves the range onto it.</summary>
        public bool Execute()
        {
            // Forward, Wrap and Format go unread, so the search only runs forward within the range
            // and never wraps. It also matches case exactly, whereas Word ignores case by default
            // and honours the wrap setting.
            var match = new Regex(MatchWildcards ? FromWildcards(Text) : Regex.Escape(Text))
                .Match(_range.Story.Raw, _range.Start, _range.End - _range.Start);
            if (!match.Success)
            {
                return false;
            }

            _range.MoveTo(match.Index, match.Index + match.Length);
            return true;
        }

        /// <summary>
        /// Only * and escaped characters are translated here; Word's other wildcards, such as ? and
        /// [ ], are matched as literal characters.
        /// </summary>
        private static string FromWildcards(string wildcards)
        {
            var pattern = new StringBuilder();
            for (int i = 0; i < wildcards.Length; i++)
            {
                char c = wildcards[i];
                if (c == '*')
                {
                    // The shortest run of any characters, line and paragraph marks included.
                    pattern.Append(@"[\s\S]*?");
                    continue;
                }

                if ((c == '\\' || (c == '^' && i + 1 < wildcards.Length && wildcards[i + 1] == '^')) && i + 1 < wildcards.Length)
                {
                    c = wildcards[++i];
                }

                pattern.Append(Regex.Escape(c.ToString()));
            }

            return pattern.ToString();
        }
    }

    public sealed class StandInContentControls : ContentControls
    {
        private readonly StandInRange _range;

        internal StandInContentControls(StandInRange range)
        {
            _range = range;
        }

        public ContentControl Add(WdContentControlType Type, object Range)
        {
            var target = (StandInRange)Range;
            return target.Story.AddControl(Type, target.Start, target.End);
        }

        /// <summary>The controls inside the range, in document order.</summary>
        public IEnumerator GetEnumerator()
        {
            return _range.Story.Controls.Where(control => _range.Start <= control.Start && control.End < _range.End).GetEnumerator();
        }
    }

    public sealed class StandInContentControl : ContentControl
    {
        private static int _lastId;
        private readonly Story _story;

        internal StandInContentControl(Story story, WdContentControlType type, int start, int end)
        {
            _story = story;
            Type = type;
            Start = start;
            End = end;
            ID = (++_lastId).ToString();
        }

        /// <summary>The position of the start mark.</summary>
        internal int Start { get; set; }

        /// <summary>The position of the end mark.</summary>
        internal int End { get; set; }

        internal string PlaceholderText { get; private set; }

        public string ID { get; }

        public WdContentControlType Type { get; }

        public Range Range => new StandInRange(_story, Start + 1, End);

        public string Tag { get; set; }

        public string Title { get; set; }

        public bool MultiLine { get; set; }

        public bool LockContents { get; set; }

        public bool LockContentControl { get; set; }

        public bool ShowingPlaceholderText { get; internal set; }

        public void SetPlaceholderText(string Text)
        {
            PlaceholderText = Text;
            _story.ShowPlaceholders();
        }

        /// <summary>Removes the marks; the content goes too when asked, and a placeholder text always.</summary>
        public void Delete(bool DeleteContents)
        {
            if (LockContentControl)
            {
                throw Story.Refused("The content control cannot be deleted.");
            }

            _story.RemoveControl(this, DeleteContents || ShowingPlaceholderText);
        }
    }

    public sealed class StandInRevisions : Revisions
    {
        public IEnumerator GetEnumerator() => Enumerable.Empty<Revision>().GetEnumerator();
    }

    public sealed class StandInParagraphs : Paragraphs
    {
        private readonly StandInRange _range;

        internal StandInParagraphs(StandInRange range)
        {
            _range = range;
        }

        public IEnumerator GetEnumerator() => _range.ParagraphRanges().Select(range => new StandInParagraph(range)).GetEnumerator();
    }

    public sealed class StandInParagraph : Paragraph
    {
        internal StandInParagraph(Range range)
        {
            Range = range;
        }

        public Range Range { get; }

        public float SpaceAfter { get; set; }

        public Borders Borders { get; } = new StandInBorders();
    }

    public sealed class StandInBorders : Borders
    {
        private readonly Dictionary<WdBorderType, Border> _borders = new Dictionary<WdBorderType, Border>();

        public int Enable { get; set; }

        public Border this[WdBorderType Index] => _borders.TryGetValue(Index, out var border) ? border : _borders[Index] = new StandInBorder();
    }

    public sealed class StandInBorder : Border
    {
        public WdLineStyle LineStyle { get; set; }
    }

    public sealed class StandInFont : Font
    {
        public int Bold { get; set; }
    }

    public sealed class StandInParagraphFormat : ParagraphFormat
    {
        public float SpaceBefore { get; set; }
    }

    /// <summary>A table over a range of tab-separated rows; the text stays as it is.</summary>
    public sealed class StandInTable : Table, Rows
    {
        private readonly List<StandInRow> _rows;

        internal StandInTable(StandInRange range)
        {
            Range = range;
            _rows = range.ParagraphRanges().Select(row => new StandInRow(row)).ToList();
        }

        public Range Range { get; }

        public Borders Borders { get; } = new StandInBorders();

        public Rows Rows => this;

        public Row this[int Index] => _rows[Index - 1];
    }

    public sealed class StandInRow : Row
    {
        internal StandInRow(Range range)
        {
            Range = range;
        }

        public Range Range { get; }

        public int HeadingFormat { get; set; }
    }
}
