/*
 * Tests the dialog view models on their own, with no Word document behind them. The About tests
 * build the view model from the add-in's assembly and a recording link launcher, so the expected
 * texts depend on what that assembly carries, and links are captured instead of opened. The
 * empty-placeholders tests build the question from a list of names and a marker pattern, and
 * collect each close request's DialogResult to check the order in which choices close the dialog.
 */
using System;
using System.Collections.Generic;
using PlaceKit.Interfaces;
using PlaceKit.Models;
using PlaceKit.ViewModels;
using Xunit;

namespace PlaceKit.Tests
{
    public class DialogViewModelTests
    {
        /// <summary>
        /// Keeps every URL in call order, so the test can compare the exact links, tracking query
        /// included, after both commands have run.
        /// </summary>
        private sealed class RecordingUrlLauncher : IUrlLauncher
        {
            public List<Uri> Opened { get; } = new List<Uri>();

            public void Open(Uri url) => Opened.Add(url);
        }

        [Fact]
        public void About_ShowsTheAssemblysProductAndOpensTaggedLinks()
        {
            var launcher = new RecordingUrlLauncher();
            var about = new AboutViewModel(ProductInfo.FromAssembly(typeof(ThisAddIn).Assembly), launcher);

            about.OpenWebsiteCommand.Execute(null);
            about.ContactCommand.Execute(null);

            Assert.Equal("About PlaceKit", about.Title);
            Assert.Equal("Version 1.0.0", about.VersionText);
            Assert.Equal("bralano.example", about.WebsiteText);
            Assert.Contains("Jordan Ellery", about.Introduction);
            // The order follows the order the commands ran, website first and contact second, and
            // both links carry utm_content=about.
            Assert.Equal(new[]
            {
                "https://bralano.example/?utm_source=placekit&utm_medium=add-in&utm_content=about",
                "https://bralano.example/contact?utm_source=placekit&utm_medium=add-in&utm_content=about",
            }, launcher.Opened.ConvertAll(url => url.AbsoluteUri));
        }

        [Fact]
        public void EmptyPlaceholders_CountsEachNameOnceAndQuotesTheFirstAsAMarker()
        {
            // "Date" is given twice but the headline counts 2, so names are counted once each in
            // first-seen order. The question quotes the first name wrapped in this pattern's own
            // [[ ]] markers.
            var choice = new EmptyPlaceholdersViewModel(new[] { "Date", "Date", "Name" }, new PlaceholderPattern("[[", "]]"));

            Assert.Equal("2 placeholders are not filled in", choice.Headline);
            Assert.Equal("Date, Name", choice.NamesText);
            Assert.Equal("Keep them as markers, such as [[Date]], to fill in later, or delete them from the text?", choice.QuestionText);
            // One name takes the singular wording.
            Assert.Equal("1 placeholder is not filled in",
                new EmptyPlaceholdersViewModel(new[] { "Date" }, PlaceholderPattern.Default).Headline);
        }

        [Fact]
        public void EmptyPlaceholders_ListsFourNamesOfALongList()
        {
            var choice = new EmptyPlaceholdersViewModel(new[] { "A", "B", "C", "D", "E", "F" }, PlaceholderPattern.Default);

            // Six names show the first four and then "and 2 more", joined by a non-breaking space.
            // Five names are all listed, so the list is only cut above five.
            Assert.Equal("A, B, C, D and 2\u00A0more", choice.NamesText);
            Assert.Equal("A, B, C, D, E", new EmptyPlaceholdersViewModel(new[] { "A", "B", "C", "D", "E" }, PlaceholderPattern.Default).NamesText);
        }

        [Fact]
        public void EmptyPlaceholders_ClosesWithTheChoiceOrCancels()
        {
            var choice = new EmptyPlaceholdersViewModel(new[] { "Date" }, PlaceholderPattern.Default);
            var results = new List<bool?>();
            // Records each close request's DialogResult so the sequence can be checked at the end.
            choice.CloseRequested += (_, e) => results.Add(e.DialogResult);

            choice.DeleteCommand.Execute(null);
            Assert.Equal(EmptyPlaceholderAction.Delete, choice.Choice);
            // Cancel closes the dialog but leaves Choice at the last action chosen, Delete.
            choice.CancelCommand.Execute(null);
            Assert.Equal(EmptyPlaceholderAction.Delete, choice.Choice);
            choice.KeepMarkersCommand.Execute(null);

            Assert.Equal(EmptyPlaceholderAction.KeepMarkers, choice.Choice);
            // Delete and Keep markers close with true and Cancel closes with false, in the order
            // the commands ran.
            Assert.Equal(new bool?[] { true, false, true }, results);
        }
    }
}
