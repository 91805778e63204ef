/*
 * Holds the state of a progress dialog. Update stores the reported counts, and StatusText and
 * IsIndeterminate are derived from them. Cancel sets IsCanceling, which disables the cancel
 * command and switches the text, and then calls the cancel callback supplied by the caller.
 */
using System;
using System.Windows.Input;
using PlaceKit.Models;
using PlaceKit.Tools;

namespace PlaceKit.ViewModels
{
    public sealed class ProgressViewModel : ViewModelBase
    {
        private readonly Action _cancel;
        private int current;
        private int total;
        private bool isCanceling;

        public ProgressViewModel(string title, Action cancel)
        {
            Title = title;
            _cancel = cancel;
            // The command is disabled once canceling starts, so a second click cannot call the
            // callback again.
            CancelCommand = new RelayCommand(Cancel, () => !IsCanceling);
        }

        public string Title { get; }

        public int Current
        {
            get => current;
            private set
            {
                if (current == value) return;
                current = value;
                OnPropertyChanged(nameof(StatusText));
                OnPropertyChanged(nameof(Current));
            }
        }

        public int Total
        {
            get => total;
            private set
            {
                if (total == value) return;
                total = value;
                OnPropertyChanged(nameof(IsIndeterminate));
                OnPropertyChanged(nameof(StatusText));
                OnPropertyChanged(nameof(Total));
            }
        }

        public bool IsCanceling
        {
            get => isCanceling;
            private set
            {
                if (isCanceling == value) return;
                isCanceling = value;
                OnPropertyChanged(nameof(StatusText));
                OnPropertyChanged(nameof(IsCanceling));
            }
        }

        /// <summary>
        /// A total of zero or less is an unknown total and shows an indeterminate bar.
        /// </summary>
        public bool IsIndeterminate => Total <= 0;

        public string StatusText
        {
            get
            {
                // The canceling text wins over any counts still being reported.
                if (IsCanceling) return "Canceling...";
                return Total <= 0 ? "Please wait..." : string.Format("{0} of {1}", Current, Total);
            }
        }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// For example, a report of total 5 and current 7 shows "7 of 7", and a report of total 0
        /// shows "Please wait...".
        /// </summary>
        public void Update(ProgressInfo progress)
        {
            // Total is raised to Current so the text never reads like "7 of 5" when the reported
            // total lags behind; an unknown total of zero or less stays unknown.
            Total = progress.Total <= 0 ? progress.Total : Math.Max(progress.Total, progress.Current);
            Current = progress.Current;
        }

        private void Cancel()
        {
            // The flag is set before the callback runs, so the dialog already reads "Canceling..."
            // and the command is disabled while the callback works.
            IsCanceling = true;
            _cancel();
        }
    }
}
