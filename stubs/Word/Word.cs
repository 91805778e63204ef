// Stand-in for the parts of Word's object model that PlaceKit uses and that
// src/Microsoft/Office/Interop/Word does not declare: plain interfaces with only the members
// PlaceKit calls, compiled into PlaceKit. stubs/WordHost implements them over an in-memory document.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Word's interop assembly is not here, and nothing else carries Word's types: in this build the
    /// attribute that marks src's Word types as embedded copies of that assembly's is a plain one,
    /// so that the stand-in Word and the tests can implement and name them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Enum)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute()
        {
        }

        public TypeIdentifierAttribute(string scope, string identifier)
        {
        }
    }

    /// <summary>
    /// A COM interface with Word's document Guid, as in Word's own interop, so that calls to
    /// _Document's by-ref members may pass plain values.
    /// </summary>
    [ComImport]
    [Guid("00020906-0000-0000-C000-000000000046")]
    public interface Document : _Document
    {
    }

    public interface Application
    {
        Documents Documents { get; }
        Document ActiveDocument { get; }
        Window ActiveWindow { get; }
        bool ScreenUpdating { get; set; }
        UndoRecord UndoRecord { get; }
    }

    public interface Documents : IEnumerable
    {
        int Count { get; }
        Document Add(object Template, object NewTemplate, object DocumentType, object Visible);
    }

    public interface Range
    {
        string Text { get; set; }
        int Start { get; }
        int End { get; }
        Range Duplicate { get; }
        Find Find { get; }
        ContentControls ContentControls { get; }
        WdStoryType StoryType { get; }
        Range NextStoryRange { get; }
        Revisions Revisions { get; }
        Font Font { get; }
        ParagraphFormat ParagraphFormat { get; }
        int NoProofing { get; set; }
        void SetRange(int Start, int End);
        void Collapse(WdCollapseDirection Direction);
        void Select();
        void set_Style(object Style);
        Table ConvertToTable(WdTableFieldSeparator Separator, int NumRows);
    }

    public interface Find
    {
        string Text { get; set; }
        bool MatchWildcards { get; set; }
        bool Forward { get; set; }
        bool Format { get; set; }
        WdFindWrap Wrap { get; set; }
        void ClearFormatting();
        bool Execute();
    }

    public interface ContentControls : IEnumerable
    {
        ContentControl Add(WdContentControlType Type, object Range);
    }

    public interface ContentControl
    {
        string ID { get; }
        WdContentControlType Type { get; }
        Range Range { get; }
        string Tag { get; set; }
        string Title { get; set; }
        bool MultiLine { get; set; }
        bool LockContents { get; set; }
        bool LockContentControl { get; set; }
        bool ShowingPlaceholderText { get; }
        void SetPlaceholderText(string Text);
        void Delete(bool DeleteContents);
    }

    public interface Revisions : IEnumerable
    {
    }

    public interface Revision
    {
        WdRevisionType Type { get; }
        Range Range { get; }
    }

    public interface StoryRanges : IEnumerable
    {
    }

    public interface Sections
    {
        Section this[int Index] { get; }
    }

    public interface Section
    {
        HeadersFooters Footers { get; }
    }

    public interface HeadersFooters
    {
        HeaderFooter this[WdHeaderFooterIndex Index] { get; }
    }

    public interface HeaderFooter
    {
        Range Range { get; }
    }

    public interface Paragraphs : IEnumerable
    {
    }

    public interface Paragraph
    {
        Range Range { get; }
        float SpaceAfter { get; set; }
        Borders Borders { get; }
    }

    public interface Borders
    {
        int Enable { get; set; }
        Border this[WdBorderType Index] { get; }
    }

    public interface Border
    {
        WdLineStyle LineStyle { get; set; }
    }

    public interface Font
    {
        int Bold { get; set; }
    }

    public interface ParagraphFormat
    {
        float SpaceBefore { get; set; }
    }

    public interface Table
    {
        Range Range { get; }
        Borders Borders { get; }
        Rows Rows { get; }
    }

    public interface Rows
    {
        Row this[int Index] { get; }
    }

    public interface Row
    {
        Range Range { get; }
        int HeadingFormat { get; set; }
    }

    // Word's own numbers.
    public enum WdBuiltinStyle
    {
        wdStyleNormal = -1,
        wdStyleHeading1 = -2,
        wdStyleListNumber = -50,
        wdStyleTitle = -63,
    }

    public enum WdBorderType
    {
        wdBorderBottom = -3,
    }

    public enum WdLineStyle
    {
        wdLineStyleSingle = 1,
    }
}
