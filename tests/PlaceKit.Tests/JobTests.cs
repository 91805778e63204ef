using System;
using System.Linq;
using System.Threading;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Word;
using PlaceKit.Models;
using PlaceKit.Services;
using PlaceKit.ViewModels;
using Xunit;

namespace PlaceKit.Tests
{
    /// <summary>Each job of the ribbon, through PlaceKit's own classes on the stand-in Word.</summary>
    public class JobTests
    {
        [Fact]
        public void Start_ShowsThePlaceKitTabAndHireOpensTheWebsite()
        {
            using var word = new Word("x");
            // Factory is set before the ribbon is built, and the check below expects the new
            // ribbon to be reachable through Globals.Ribbons.
            Globals.Factory = new ApplicationFactory();

            var ribbon = new PlaceKitRibbon(word.Ribbon);
            var tab = Assert.Single(ribbon.Tabs);
            var buttons = tab.Groups.SelectMany(group => group.Items).ToList();
            // The last button is the hire button, and clicking it opens the website with
            // utm_content=ribbon.
            buttons.Last().PerformClick();

            Assert.Equal("PlaceKit", tab.Label);
            Assert.Equal(new[] { "Create", "Fill", "Finalize", "Guide", "Settings", "About", "Need a .NET Developer?" }, buttons.Select(button => button.Label));
            // Each button needs either its own image or a built-in Office image id.
            Assert.All(buttons, button => Assert.True(button.Image != null || button.OfficeImageId != null));
            Assert.Same(ribbon, Globals.Ribbons.PlaceKitRibbon);
            Assert.Equal("https://bralano.example/?utm_source=placekit&utm_medium=add-in&utm_content=ribbon",
                Assert.Single(word.Urls.Opened).AbsoluteUri);
        }

        [Fact]
        public void Create_TurnsEveryMarkerIntoATaggedControlInOneUndoStep()
        {
            using var word = new Word("Dear {{Name}}, order {{Order}} of {{Name}}.");
            // Only the create summary is answered true, which accepts it, and that acceptance
            // leads to the "Open Document1" editor call checked below.
            word.Dialogs.Answer = dialog => dialog is CreateSummaryViewModel;

            word.Ribbon.CreateCommand.Execute(null);

            // Name occurs twice, so two controls share the tag PlaceKit-Name, and each control
            // shows its name as placeholder text.
            Assert.Equal("Dear [PlaceKit-Name, placeholder: Name], order [PlaceKit-Order, placeholder: Order] of [PlaceKit-Name, placeholder: Name].\n",
                word.Document.Render());
            // All three conversions form a single undo entry.
            Assert.Equal(new[] { "PlaceKit: Create placeholders" }, word.App.UndoRecord.Entries);
            Assert.Equal("3 placeholders created", Assert.IsType<CreateSummaryViewModel>(Assert.Single(word.Dialogs.Shown)).Headline);
            Assert.Equal(new[] { "Open Document1" }, word.Editors.Calls);
            Assert.Empty(word.Dialogs.Messages);
        }

        [Fact]
        public void Create_RemembersTheSummarysChoice()
        {
            using var word = new Word("{{A}} {{B}}");
            // Ticks RememberChoice and declines. The second Create should then show no summary,
            // and the stored settings should say not to open the editor.
            word.Dialogs.Answer = dialog =>
            {
                ((CreateSummaryViewModel)dialog).RememberChoice = true;
                return false;
            };

            word.Ribbon.CreateCommand.Execute(null);
            // Replacing the whole content gives the second run a new marker to convert.
            word.Document.Content.Text = "{{C}}";
            word.Ribbon.CreateCommand.Execute(null);

            var settings = word.Settings.Load();
            Assert.False(settings.ShowCreateSummary);
            Assert.False(settings.OpenEditorAfterCreate);
            Assert.Single(word.Dialogs.Shown);
            // Both runs only refresh the editor, because each one followed the declined choice,
            // the first from the dialog and the second from the stored settings.
            Assert.Equal(new[] { "Refresh Document1", "Refresh Document1" }, word.Editors.Calls);
        }

        [Fact]
        public void Create_SaysWhyNothingWasCreated()
        {
            // Runs Create and expects exactly one message, which it returns.
            string Message(Word word)
            {
                word.Ribbon.CreateCommand.Execute(null);
                return Assert.Single(word.Dialogs.Messages);
            }

            using var plain = new Word("No markers here.");
            Assert.Equal("Information: No text matching {{text}} was found in the document.", Message(plain));

            // Four markers fail: an empty name, a 129-character name (the limit is 128), a name
            // split by a paragraph mark, and {{c}}, which is wrapped in a content control on the
            // next lines.
            using var skipped = new Word("{{}} {{" + new string('a', 129) + "}} {{a\rb}} {{c}}");
            // Range takes its positions as ref object, so both are boxed. An end of start + 5
            // covers exactly "{{c}}".
            object start = skipped.Document.Content.Text.IndexOf("{{c}}"), end = (int)start + 5;
            var inside = skipped.Document.Range(ref start, ref end);
            inside.ContentControls.Add(WdContentControlType.wdContentControlRichText, inside);
            Assert.Equal("Information: No placeholders were created: 4 markers could not be converted.", Message(skipped));

            // A harness with no text has no open document.
            using var none = new Word();
            Assert.Equal("Information: Open a document first.", Message(none));

            using var locked = new Word("{{Name}}");
            // With read-only protection, Create warns and the check below confirms that no control
            // was added.
            locked.Document.ProtectionType = WdProtectionType.wdAllowOnlyReading;
            Assert.Equal("Warning: The document is protected. Remove the protection and try again.", Message(locked));
            Assert.Empty(Word.Controls(locked.Document));
        }

        [Theory]
        [InlineData("{{a {{b}}", null, "{{a [PlaceKit-b, placeholder: b]\n", 1, 1)]
        [InlineData("{{a}}{{b}}", null, "[PlaceKit-a, placeholder: a][PlaceKit-b, placeholder: b]\n", 2, 0)]
        [InlineData("Body", "Page {{Page}}", "Body\n-- footer --\nPage [PlaceKit-Page, placeholder: Page]\n", 1, 0)]
        public void Create_FindsEveryWholeMarkerInEveryStory(string body, string footer, string expected, int created, int skipped)
        {
            using var word = new Word(body);
            if (footer != null)
            {
                // Word's Sections collection is 1-based, so 1 is the first section.
                word.Document.Sections[1].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = footer;
            }

            var result = word.Create(word.Document);

            Assert.Equal(expected, word.Document.Render());
            Assert.Equal((created, skipped), (result.Processed, result.Skipped));
        }

        [Fact]
        public void Fill_LoadsOneEntryPerNameAndSavesEveryOccurrence()
        {
            using var word = new Word("{{Name}} and {{Name}}, {{Date}}");
            word.Create(word.Document);
            var controls = Word.Controls(word.Document);
            // Writing "Bob" into the second Name control makes the two Name occurrences differ.
            // Locking the first shows below that a locked-content occurrence is still written.
            controls[1].Range.Text = "Bob";
            controls[0].LockContents = true;
            var document = new PlaceholderDocument(word.Document, word.Placeholders, word.Progress);

            var loaded = document.LoadPlaceholders();
            // Name loads once with 2 occurrences, an empty value and the mixed flag set, because
            // one occurrence is empty and the other holds "Bob".
            Assert.Equal(new[] { "Name 2 '' mixed", "Date 1 '' " },
                loaded.Select(item => $"{item.Name} {item.Occurrences} '{item.Value}' {(item.HasMixedValues ? "mixed" : "")}"));

            // Only Name is saved, so Date is neither changed nor counted. Both Name controls are
            // written, 2 processed and 0 skipped, and the line break renders as ↵.
            var result = document.SavePlaceholders(new System.Collections.Generic.Dictionary<string, string> { ["Name"] = "Ann" + Environment.NewLine + "Lee" });
            Assert.Equal((2, 0), (result.Processed, result.Skipped));
            Assert.Equal("[PlaceKit-Name: Ann↵Lee] and [PlaceKit-Name: Ann↵Lee], [PlaceKit-Date, placeholder: Date]\n", word.Document.Render());
            Assert.Equal("PlaceKit: Fill placeholders", word.App.UndoRecord.Entries.Last());
            // Reloading gives back the same value with Environment.NewLine, and it is no longer
            // mixed.
            var name = document.LoadPlaceholders()[0];
            Assert.Equal("Ann" + Environment.NewLine + "Lee", name.Value);
            Assert.False(name.HasMixedValues);
        }

        [Fact]
        public void Fill_LocateStepsThroughTheOccurrences()
        {
            using var word = new Word("{{Name}} and {{Name}}");
            word.Create(word.Document);
            var starts = Word.Controls(word.Document).Select(control => control.Range.Start).ToList();
            var document = new PlaceholderDocument(word.Document, word.Placeholders, word.Progress);
            // TakeNextOccurrence steps through the occurrence indexes and wraps around. Three
            // steps select the first, second and first control again.
            var item = new PlaceholderItemViewModel(document.LoadPlaceholders().Single());

            var selected = Enumerable.Range(0, 3).Select(_ =>
            {
                Assert.True(document.SelectPlaceholder(item.Name, item.TakeNextOccurrence()));
                return word.Document.Selection.Start;
            });

            Assert.Equal(new[] { starts[0], starts[1], starts[0] }, selected.ToList());
            // An unknown name selects nothing and returns false.
            Assert.False(document.SelectPlaceholder("Gone", 0));
        }

        [Fact]
        public void Finalize_TurnsValuesIntoTextAndEmptyOnesIntoMarkers()
        {
            using var word = new Word("{{Name}} and {{Date}}");
            word.Create(word.Document);
            // Ann fills the first control. The second stays empty and is locked against deletion,
            // yet Finalize still turns it into a [[Date]] marker. Both TrackRevisions and
            // ScreenUpdating must be on after the run.
            Word.Controls(word.Document)[0].Range.Text = "Ann";
            Word.Controls(word.Document)[1].LockContentControl = true;
            word.Document.TrackRevisions = true;

            // Only controls without a value are listed, so the result is just Date.
            var empty = word.Placeholders.GetEmptyPlaceholders(word.Document, word.Progress, CancellationToken.None);
            var result = word.Placeholders.FinalizePlaceholders(word.Document, new PlaceholderPattern("[[", "]]"),
                EmptyPlaceholderAction.KeepMarkers, word.Progress, CancellationToken.None);

            Assert.Equal(new[] { "Date" }, empty);
            Assert.Equal((2, 0), (result.Processed, result.Skipped));
            Assert.Equal("Ann and [[Date]]\n", word.Document.Render());
            Assert.Equal("PlaceKit: Finalize placeholders", word.App.UndoRecord.Entries.Last());
            Assert.True(word.Document.TrackRevisions);
            Assert.True(word.App.ScreenUpdating);
        }

        [Theory]
        [InlineData("Dear {{Name}}, hi", "Dear, hi\n")]
        [InlineData("{{Name}} starts", "starts\n")]
        [InlineData("a {{Name}} b", "a b\n")]
        public void Finalize_DeletesEmptyOnesWithTheSpaceTheyLeave(string text, string expected)
        {
            using var word = new Word(text);
            word.Create(word.Document);

            word.Placeholders.FinalizePlaceholders(word.Document, PlaceholderPattern.Default,
                EmptyPlaceholderAction.Delete, word.Progress, CancellationToken.None);

            Assert.Equal(expected, word.Document.Render());
        }

        [Fact]
        public void Guide_WritesTheClaimInTheCurrentMarkersAndCreateConvertsThemAll()
        {
            using var word = new Word("x");
            // The markers are stored as [[ ]] before the guide is written, so the guide uses them.
            word.Settings.Save(new PlaceKitSettings { OpeningMarker = "[[", ClosingMarker = "]]" });

            word.Ribbon.GuideCommand.Execute(null);
            // Guide opens a new document, which becomes the active one and is named Document2.
            var guide = (StandInWord.StandInDocument)word.App.ActiveDocument;
            // The text is rendered before Create runs, because Create converts the markers.
            string text = guide.Render();
            word.Ribbon.CreateCommand.Execute(null);

            Assert.Equal("Document2", guide.Name);
            Assert.StartsWith("Try PlaceKit\n", text);
            Assert.Contains("\nCreate. Click Create on the PlaceKit tab.", text);
            Assert.Contains("\nWarranty claim [[Claim number]]\nDear [[Supplier contact]],\n", text);
            Assert.EndsWith("\n-- footer --\nWarranty claim [[Claim number]] · [[Customer]]\n", text);
            // Every guide marker converts, with none skipped, and none is left afterwards.
            Assert.Equal(0, Assert.IsType<CreateSummaryViewModel>(Assert.Single(word.Dialogs.Shown)).SkippedCount);
            Assert.DoesNotContain("[[", guide.Render());
        }

        [Fact]
        public void Commands_ReportFailuresAsMessages()
        {
            using var word = new Word("{{Name}}");
            // Failure makes the next editor call throw. Fill's InvalidOperationException becomes
            // one error message, while Finalize's OperationCanceledException shows nothing.
            // Settings and About still open their dialogs after that.
            word.Editors.Failure = new InvalidOperationException("The editor is gone.");

            word.Ribbon.FillCommand.Execute(null);
            word.Editors.Failure = new OperationCanceledException();
            word.Ribbon.FinalizeCommand.Execute(null);
            word.Ribbon.SettingsCommand.Execute(null);
            word.Ribbon.AboutCommand.Execute(null);

            Assert.Equal(new[] { "Error: Something went wrong: The editor is gone." }, word.Dialogs.Messages);
            Assert.Equal(new[] { "Open Document1", "Finalize Document1" }, word.Editors.Calls);
            Assert.Equal(new object[] { typeof(SettingsViewModel), typeof(AboutViewModel) }, word.Dialogs.Shown);
        }
    }
}
