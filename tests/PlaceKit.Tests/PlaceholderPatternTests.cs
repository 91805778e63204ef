/*
 * Tests PlaceholderPattern's rules for markers and names, its translation into Word wildcard
 * search text and its formatting, and PlaceholderTag's tag format. The tests use the Default
 * pattern ({{ and }}) as well as custom markers.
 */
using System;
using PlaceKit.Models;
using Xunit;

namespace PlaceKit.Tests
{
    public class PlaceholderPatternTests
    {
        [Theory]
        [InlineData("{{", null)]
        [InlineData("", "Enter a marker.")]
        [InlineData(null, "Enter a marker.")]
        [InlineData("12345678901", "Use at most 10 characters.")]
        [InlineData("[ [", "Spaces are not allowed.")]
        [InlineData("<\t", "Spaces are not allowed.")]
        public void ValidateMarker_AcceptsShortMarkersWithoutSpaces(string marker, string error)
        {
            Assert.Equal(error, PlaceholderPattern.ValidateMarker(marker));
        }

        [Fact]
        public void Constructor_RefusesAnInvalidMarker()
        {
            // The constructor applies the same check, so a closing marker of one space throws.
            Assert.Throws<ArgumentException>(() => new PlaceholderPattern("{{", " "));
        }

        [Theory]
        [InlineData("{{Name}}", "Name")]
        [InlineData("{{ First name }}", "First name")]
        [InlineData("{{}}", null)]
        [InlineData("{{   }}", null)]
        [InlineData("{{a{{b}}", null)]
        [InlineData("{{a\rb}}", null)]
        [InlineData("{Name}}", null)]
        [InlineData("{{Name}", null)]
        [InlineData("{}", null)]
        [InlineData(null, null)]
        public void TryGetName_TrimsAndRejectsEmptyNestedOrSplitNames(string text, string expected)
        {
            Assert.Equal(expected != null, PlaceholderPattern.Default.TryGetName(text, out var name));
            Assert.Equal(expected, name);
        }

        [Fact]
        public void TryGetName_LimitsTheNameTo128Characters()
        {
            // 128 characters pass and 129 fail.
            Assert.True(PlaceholderPattern.Default.TryGetName("{{" + new string('a', 128) + "}}", out _));
            Assert.False(PlaceholderPattern.Default.TryGetName("{{" + new string('a', 129) + "}}", out _));
        }

        [Fact]
        public void CountCandidates_CountsEachShortestMatch()
        {
            Assert.Equal(2, PlaceholderPattern.Default.CountCandidates("{{a}} and {{b}}"));
            // "{{a\rb}}" counts as a candidate even though TryGetName refuses it, so the count
            // includes markers that will later be skipped.
            Assert.Equal(1, PlaceholderPattern.Default.CountCandidates("{{a\rb}}"));
            Assert.Equal(0, PlaceholderPattern.Default.CountCandidates(null));
        }

        [Theory]
        [InlineData("{{", "}}", @"\{\{*\}\}")]
        [InlineData("^", "^", "^^*^^")]
        [InlineData("<%", "%>", @"\<%*%\>")]
        [InlineData("[-", "@!", @"\[\-*\@\!")]
        public void ToWordWildcards_EscapesWordsSpecialCharacters(string opening, string closing, string expected)
        {
            Assert.Equal(expected, new PlaceholderPattern(opening, closing).ToWordWildcards());
        }

        [Fact]
        public void Format_AndTag_WrapTheName()
        {
            Assert.Equal("[[Client]]", new PlaceholderPattern("[[", "]]").Format("Client"));
            // Create and TryGetName round-trip a name. An empty name after the prefix and a
            // different prefix are both refused.
            Assert.True(PlaceholderTag.TryGetName(PlaceholderTag.Create("Client"), out var name));
            Assert.Equal("Client", name);
            Assert.False(PlaceholderTag.TryGetName("PlaceKit-", out _));
            Assert.False(PlaceholderTag.TryGetName("Other-Client", out _));
        }
    }
}
