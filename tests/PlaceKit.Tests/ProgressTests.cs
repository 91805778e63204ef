/*
 * Tests ProgressTracker's counting and reports, and ProgressViewModel's status text and cancel
 * command. RecordingProgress writes each report as "current/total" so the whole sequence can be
 * compared.
 */
using System.Collections.Generic;
using PlaceKit.Models;
using PlaceKit.Services;
using PlaceKit.ViewModels;
using Xunit;

namespace PlaceKit.Tests
{
    public class ProgressTests
    {
        private sealed class RecordingProgress : System.IProgress<ProgressInfo>
        {
            public List<string> Reports { get; } = new List<string>();

            public void Report(ProgressInfo value) => Reports.Add(value.Current + "/" + value.Total);
        }

        [Fact]
        public void Tracker_CountsAndNeverReportsPastTheTotal()
        {
            var progress = new RecordingProgress();
            var tracker = new ProgressTracker(2, progress);

            tracker.Add(true);
            tracker.Add(false);
            tracker.Add(true);
            var result = tracker.ToResult(true);

            // Creating the tracker reports 0/2, and each Add reports again. The third Add would
            // pass the total, so the total grows to 3. True counts as processed and false as
            // skipped, and ToResult(true) marks the result canceled.
            Assert.Equal(new[] { "0/2", "1/2", "2/2", "3/3" }, progress.Reports);
            Assert.Equal(2, result.Processed);
            Assert.Equal(1, result.Skipped);
            Assert.True(result.WasCanceled);
        }

        [Fact]
        public void ViewModel_ShowsCountsOrWaitsWithoutATotal()
        {
            var viewModel = new ProgressViewModel("Creating placeholders", () => { });

            Assert.True(viewModel.IsIndeterminate);
            Assert.Equal("Please wait...", viewModel.StatusText);
            // Given 7 and 5, the view shows Total 7 and "7 of 7", so it never shows a count beyond
            // its total.
            viewModel.Update(new ProgressInfo(7, 5));

            Assert.False(viewModel.IsIndeterminate);
            Assert.Equal(7, viewModel.Total);
            Assert.Equal("7 of 7", viewModel.StatusText);
        }

        [Fact]
        public void ViewModel_CancelsOnce()
        {
            var canceled = 0;
            var viewModel = new ProgressViewModel("Creating placeholders", () => canceled++);

            // After one cancel the command is disabled, so the callback cannot run a second time.
            viewModel.CancelCommand.Execute(null);

            Assert.Equal(1, canceled);
            Assert.True(viewModel.IsCanceling);
            Assert.Equal("Canceling...", viewModel.StatusText);
            Assert.False(viewModel.CancelCommand.CanExecute(null));
        }
    }
}
