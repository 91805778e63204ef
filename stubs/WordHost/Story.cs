// Stand-in Word (stubs/WordHost): one story of an in-memory document. Positions are character
// offsets; each content control takes one position for its start mark and one for its end mark.
// Every edit moves the live ranges and controls after it and grows or shrinks those around it.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Interop.Word;

namespace StandInWord
{
    public sealed class Story
    {
        internal const char StartMark = '\uFDD0';
        internal const char EndMark = '\uFDD1';

        private readonly StringBuilder _text = new StringBuilder();
        private readonly List<StandInRange> _ranges = new List<StandInRange>();
        private readonly List<StandInContentControl> _controls = new List<StandInContentControl>();

        internal Story(StandInDocument document, WdStoryType type)
        {
            Document = document;
            Type = type;
        }

        internal StandInDocument Document { get; }

        internal WdStoryType Type { get; }

        internal int Length => _text.Length;

        internal string Raw => _text.ToString();

        /// <summary>The controls in document order.</summary>
        internal IEnumerable<StandInContentControl> Controls => _controls.OrderBy(control => control.Start).ToList();

        internal void Track(StandInRange range) => _ranges.Add(range);

        internal int Clamp(int position) => System.Math.Max(0, System.Math.Min(position, Length));

        /// <summary>The text between two positions, without the controls' marks.</summary>
        internal string Slice(int start, int end)
        {
            return end <= start ? string.Empty : _text.ToString(start, end - start).Replace(StartMark.ToString(), "").Replace(EndMark.ToString(), "");
        }

        /// <summary>Writes text over a span, as setting Range.Text does.</summary>
        internal void Replace(int start, int end, string text)
        {
            // Writing into a control that shows its placeholder text replaces that text whole.
            var holder = _controls.Where(control => control.Start < start && end <= control.End)
                .OrderByDescending(control => control.Start).FirstOrDefault();
            if (holder != null && holder.ShowingPlaceholderText)
            {
                start = holder.Start + 1;
                end = holder.End;
            }

            if (_controls.Any(control => control.Start < start && end <= control.End && control.LockContents))
            {
                throw Refused("The contents of the content control are locked.");
            }

            var covered = _controls.Where(control => start <= control.Start && control.End < end).ToList();
            if (_controls.Except(covered).Any(control => (start <= control.Start && control.Start < end) || (start <= control.End && control.End < end)))
            {
                throw Refused("The range covers only part of a content control.");
            }

            if (covered.Any(control => control.LockContentControl))
            {
                throw Refused("The content control cannot be deleted.");
            }

            covered.ForEach(control => _controls.Remove(control));
            if (holder != null)
            {
                holder.ShowingPlaceholderText = false;
            }

            Splice(start, end, text ?? string.Empty);
            if (Type == WdStoryType.wdMainTextStory && (Length == 0 || _text[Length - 1] != '\r'))
            {
                // The main story always ends with its last paragraph mark.
                Splice(Length, Length, "\r");
            }

            ShowPlaceholders();
            Document.Saved = false;
        }

        internal StandInContentControl AddControl(WdContentControlType type, int start, int end)
        {
            if (_controls.Any(control => start < end
                    ? start <= control.End && control.Start < end
                    : control.Start < start && start <= control.End))
            {
                throw Refused("A content control cannot overlap or lie inside another one.");
            }

            Splice(end, end, EndMark.ToString());
            Splice(start, start, StartMark.ToString());
            var added = new StandInContentControl(this, type, start, end + 1);
            _controls.Add(added);
            Document.Saved = false;
            return added;
        }

        internal void RemoveControl(StandInContentControl control, bool withContent)
        {
            _controls.Remove(control);
            if (withContent)
            {
                _controls.RemoveAll(inner => control.Start < inner.Start && inner.End < control.End);
                Splice(control.Start, control.End + 1, string.Empty);
            }
            else
            {
                Splice(control.End, control.End + 1, string.Empty);
                Splice(control.Start, control.Start + 1, string.Empty);
            }

            Document.Saved = false;
        }

        /// <summary>An empty control with a placeholder text shows that text.</summary>
        internal void ShowPlaceholders()
        {
            foreach (var control in _controls.Where(control => control.End == control.Start + 1 && control.PlaceholderText != null).ToList())
            {
                Splice(control.End, control.End, control.PlaceholderText);
                control.ShowingPlaceholderText = true;
            }
        }

        internal static COMException Refused(string message) => new COMException(message, unchecked((int)0x800A1066));

        private void Splice(int start, int end, string text)
        {
            _text.Remove(start, end - start).Insert(start, text);
            int delta = text.Length - (end - start);

            // A mark is a character: it moves when the edit lies before it.
            foreach (var control in _controls)
            {
                control.Start = control.Start >= end ? control.Start + delta : control.Start;
                control.End = control.End >= end ? control.End + delta : control.End;
            }

            int Move(int position, bool isEnd)
            {
                if (position < start) return position;
                if (position > end) return position + delta;
                if (start == end) return isEnd ? position + text.Length : position;
                if (position == start) return position;
                if (position == end) return position + delta;
                return isEnd ? start + text.Length : start;
            }

            foreach (var range in _ranges)
            {
                range.MoveTo(Move(range.Start, false), Move(range.End, true));
            }
        }
    }
}
