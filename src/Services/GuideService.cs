/*
 * Builds a sample document: an introduction to the add-in's steps, followed by a warranty claim
 * letter written with markers in the given pattern. Content lists the paragraphs as kind and text
 * pairs. Write joins their texts into the document with paragraph marks, then walks the document's
 * paragraphs in step with that list to apply styles, bold step names, a bottom border, and a table
 * built from the tab-separated rows. CreateGuide then adds a footer with the same markers and
 * leaves the document with no undo history and no unsaved state.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using PlaceKit.Interfaces;
using PlaceKit.Models;

namespace PlaceKit.Services
{
    /// <summary>
    /// Writes the guide document. The text goes in whole, in one go; headings, lists, the
    /// divider and the table get their formatting afterwards.
    /// </summary>
    public sealed class GuideService : IGuideService
    {
        private readonly IWordHost _wordHost;

        public GuideService(IWordHost wordHost)
        {
            _wordHost = wordHost;
        }

        public Document CreateGuide(PlaceholderPattern pattern)
        {
            Document document = _wordHost.NewDocument();
            Write(document, Content(pattern));

            // The footer repeats Claim number and Customer, so these markers appear outside the
            // body as well.
            document.Sections[1].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text =
                "Warranty claim " + pattern.Format("Claim number") + " · " + pattern.Format("Customer");

            // The guide opens unchanged, with nothing to undo.
            document.UndoClear();
            // Marking the new document as saved means closing it unchanged does not prompt to
            // save.
            document.Saved = true;
            return document;
        }

        /// <summary>
        /// The entry order is the paragraph order. Write pairs entries with paragraphs by index,
        /// one to one.
        /// </summary>
        private static List<(Kind kind, string text)> Content(PlaceholderPattern pattern)
        {
            // P wraps a name in the configured marker format, so the letter follows the user's
            // settings.
            string P(string name) { return pattern.Format(name); }

            return new List<(Kind, string)>
            {
                (Kind.Title, "Try PlaceKit"),
                (Kind.Text,
                    "PlaceKit is for documents you write again and again with different details, " +
                    "like claims, offers, contracts and letters. Mark the parts that change once, " +
                    "then fill them all in from one place instead of searching through the document."),
                (Kind.Text,
                    "The warranty claim below is ready to try. Each marked name in it is a " +
                    "placeholder, and Customer and Claim number are used three times, the footer " +
                    "included."),

                (Kind.Step, "Create. Click Create on the PlaceKit tab. Every marker becomes a field that keeps its name."),
                (Kind.Step,
                    "Fill. Click Fill, type the values and click Save. The editor lists each " +
                    "placeholder once and fills in every place where it is used. Export saves the " +
                    "values to a file, so you can import them into the next claim."),
                (Kind.Step,
                    "Finalize. When the letter is ready, click Finalize. The fields turn back into " +
                    "plain text, ready to send. For placeholders left empty, you choose: turn them " +
                    "back into markers or delete them."),
                (Kind.Text,
                    "Each step is a single undo, so Ctrl+Z takes you back. When you are done, close " +
                    "this document without saving."),

                (Kind.Divider, ""),

                (Kind.Line, P("Customer")),
                (Kind.Text, P("Customer address")),
                (Kind.Text, P("Date")),
                (Kind.Line, P("Supplier")),
                (Kind.Text, "Attention " + P("Supplier contact")),

                (Kind.Heading, "Warranty claim " + P("Claim number")),
                (Kind.Text, "Dear " + P("Supplier contact") + ","),
                (Kind.Text,
                    "On " + P("Delivery date") + " we received order " + P("Order number") +
                    ". The item below does not work as described, and we claim a replacement under the warranty."),

                (Kind.Row, "Item\tQuantity\tProblem"),
                (Kind.Row, P("Item") + "\t" + P("Quantity") + "\t" + P("Problem")),

                (Kind.Text,
                    "Please send the replacement within 14 days and quote claim " + P("Claim number") +
                    " in all correspondence."),
                (Kind.Text, "Kind regards,"),
                (Kind.Line, P("Customer contact")),
                (Kind.Text, P("Customer"))
            };
        }

        private static void Write(Document document, List<(Kind kind, string text)> content)
        {
            // One paragraph per entry, the divider included.
            document.Content.Text = string.Join("\r", content.Select(paragraph => paragraph.text));

            // index moves through content alongside Paragraphs. This holds only while no entry
            // text contains a paragraph mark, since that would split one entry into two
            // paragraphs.
            int index = 0;
            Range table = null;

            foreach (Paragraph element in document.Paragraphs)
            {
                var current = content[index++];
                // Each paragraph gets its style first, so the formatting per kind below is applied
                // on top of it.
                element.Range.set_Style(StyleOf(current.kind));

                switch (current.kind)
                {
                    case Kind.Step:
                        // Bold the step's name, up to its first full stop.
                        document.Range(element.Range.Start, element.Range.Start + current.text.IndexOf('.') + 1).Font.Bold = 1;
                        break;

                    case Kind.Line:
                        // Consecutive Line paragraphs stack tightly, like an address block, while
                        // Text paragraphs keep the style's spacing.
                        element.SpaceAfter = 0;
                        break;

                    case Kind.Divider:
                        element.Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
                        element.SpaceAfter = 24;
                        // Everything from the start of the document through the divider is
                        // excluded from proofing; the letter below it is still proofed.
                        document.Range(0, element.Range.End).NoProofing = -1;
                        break;

                    case Kind.Row:
                        // Row entries are adjacent in Content, so one range stretched from the
                        // first row's start to the latest row's end covers them all.
                        table = table == null ? element.Range : document.Range(table.Start, element.Range.End);
                        break;
                }
            }

            if (table != null)
            {
                // NumRows counts the Row entries, 2 here: a header and a row of markers. The two
                // tabs in each row give three columns.
                Table grid = table.ConvertToTable(WdTableFieldSeparator.wdSeparateByTabs,
                    NumRows: content.Count(paragraph => paragraph.kind == Kind.Row));

                grid.Borders.Enable = 1;
                grid.Rows[1].Range.Font.Bold = 1;
                // HeadingFormat set to -1 makes the first row repeat as a header if the table
                // breaks across pages.
                grid.Rows[1].HeadingFormat = -1;

                // Collapsing the table range to its end gives the position right after the table,
                // so the paragraph that follows gets 12 points of space before it.
                Range after = grid.Range;
                after.Collapse(WdCollapseDirection.wdCollapseEnd);
                after.ParagraphFormat.SpaceBefore = 12;
            }
        }

        /// <summary>
        /// A paragraph's kind selects its style in StyleOf and any extra formatting in Write.
        /// </summary>
        private enum Kind
        {
            Title,
            Text,
            Step,
            /// <summary>A line with no space after it.</summary>
            Line,
            /// <summary>The rule drawn across the page under a line.</summary>
            Divider,
            Heading,
            Row
        }

        /// <summary>
        /// The built-in style for each kind of paragraph.
        /// </summary>
        private static WdBuiltinStyle StyleOf(Kind kind)
        {
            switch (kind)
            {
                case Kind.Title: return WdBuiltinStyle.wdStyleTitle;
                case Kind.Step: return WdBuiltinStyle.wdStyleListNumber;
                case Kind.Heading: return WdBuiltinStyle.wdStyleHeading1;
                // Text, Line, Divider and Row all use the Normal style; they differ only through
                // Write.
                default: return WdBuiltinStyle.wdStyleNormal;
            }
        }
    }
}
