/*
 * Checks the static helpers used by the add-in and its views. These cover converting between
 * Word's line-break characters and display newlines, count pluralisation and the cancel message,
 * picking and cutting ribbon icon strips by display scale, and deciding whether the Office theme
 * is dark.
 */
using System;
using System.Linq;
using PlaceKit.Tools;
using PlaceKit.Views;
using Xunit;

namespace PlaceKit.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void WordText_TurnsWordBreaksIntoNewLinesAndBack()
        {
            var nl = Environment.NewLine;

            // On display, both "\r" and "\v" become Environment.NewLine, and null becomes an empty
            // string rather than an exception.
            Assert.Equal("a" + nl + "b" + nl + "c", WordText.ToDisplay("a\rb\vc"));
            Assert.Equal(string.Empty, WordText.ToDisplay(null));
            // Going back to Word, "\r\n" counts as a single break, a lone "\r" or "\n" counts as
            // one each, and every break becomes "\v".
            Assert.Equal("a\vb\vc\vd", WordText.ToWord("a\r\nb\rc\nd"));
            Assert.Equal(string.Empty, WordText.ToWord(null));
        }

        [Fact]
        public void TextFormat_PluralizesAllButOne()
        {
            // Only a count of exactly 1 takes the singular, so 0 is plural too.
            Assert.Equal("0 markers", TextFormat.Quantity(0, "marker"));
            Assert.Equal("1 marker", TextFormat.Quantity(1, "marker"));
            Assert.Equal("2 markers", TextFormat.Quantity(2, "marker"));
            Assert.Equal("The operation was canceled. Placeholders created so far: 3. Press Ctrl+Z in Word to undo them.",
                TextFormat.Canceled(3, "created"));
        }

        /// <summary>
        /// Scale 1.1 and 1.25 both map to 40, and 4.0 maps to 96, the largest size these cases
        /// expect.
        /// </summary>
        [Theory]
        [InlineData(1.0, 32)]
        [InlineData(1.1, 40)]
        [InlineData(1.25, 40)]
        [InlineData(1.5, 48)]
        [InlineData(4.0, 96)]
        public void RibbonImages_PickTheSmallestStripLargeEnough(double scale, int size)
        {
            Assert.Equal(size, RibbonImages.SizeFor(scale));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RibbonImages_CutOneSquarePerIconFromTheEmbeddedStrip(bool dark)
        {
            // At scale 1.5 every icon is a 48-pixel square; the keys are sorted so that dictionary
            // order does not affect the comparison.
            var images = RibbonImages.Load(1.5, dark);

            Assert.Equal("Create Fill Finalize Guide Settings About Hire", string.Join(" ", images.Keys.OrderBy(icon => icon)));
            Assert.All(images.Values, image => Assert.Equal(new System.Drawing.Size(48, 48), image.Size));
        }

        [Fact]
        public void OfficeTheme_IsDarkForDarkOfficeOrForSystemWithDarkWindows()
        {
            // When both values are null the result is not dark.
            Assert.True(OfficeTheme.IsDark(3, null));
            Assert.True(OfficeTheme.IsDark(4, 1));
            Assert.True(OfficeTheme.IsDark(6, 0));
            Assert.False(OfficeTheme.IsDark(6, 1));
            Assert.False(OfficeTheme.IsDark(0, 0));
            Assert.False(OfficeTheme.IsDark(null, null));
        }
    }
}
