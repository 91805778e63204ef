/*
 * Counts processed and skipped items against an expected total and reports each change to an
 * IProgress sink. Construction reports 0 of the total at once, and ToResult turns the counts into
 * an operation result.
 */
using System;
using PlaceKit.Models;

namespace PlaceKit.Services
{
    /// <summary>
    /// Counts processed and skipped items and reports them as progress.
    /// </summary>
    internal sealed class ProgressTracker
    {
        private readonly int _total;
        private readonly IProgress<ProgressInfo> _progress;

        public ProgressTracker(int total, IProgress<ProgressInfo> progress)
        {
            _total = total;
            _progress = progress;
            // Reporting at construction shows the scope before the first item finishes.
            _progress.Report(new ProgressInfo(0, total));
        }

        public int Processed { get; private set; }

        public int Skipped { get; private set; }

        public void Add(bool succeeded)
        {
            if (succeeded)
            {
                Processed++;
            }
            else
            {
                Skipped++;
            }

            var completed = Processed + Skipped;
            // The total grows with the work: 12 completed against an estimate of 10 reports 12 of
            // 12, never more than complete.
            _progress.Report(new ProgressInfo(completed, Math.Max(completed, _total)));
        }

        /// <summary>
        /// The caller passes the cancellation state; the tracker does not read a token.
        /// </summary>
        public PlaceholderOperationResult ToResult(bool wasCanceled)
        {
            return new PlaceholderOperationResult(Processed, Skipped, wasCanceled);
        }
    }
}
