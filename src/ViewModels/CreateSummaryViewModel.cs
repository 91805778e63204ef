/*
 * Summarises a placeholder creation run for a dialog. The result's processed and skipped counts
 * become a headline and a skipped explanation. The two commands close the dialog with true to open
 * the editor, or with false to decline.
 */
using PlaceKit.Models;
using PlaceKit.Tools;

namespace PlaceKit.ViewModels
{
    public sealed class CreateSummaryViewModel : DialogViewModelBase
    {
        private bool rememberChoice;

        public CreateSummaryViewModel(PlaceholderOperationResult result) : base("Placeholders created")
        {
            // The result's Processed count is what is reported as created.
            CreatedCount = result.Processed;
            SkippedCount = result.Skipped;
            OpenEditorCommand = new RelayCommand(() => Close(true));
            NotNowCommand = new RelayCommand(() => Close(false));
        }

        public int CreatedCount { get; }
        public int SkippedCount { get; }
        public bool HasSkipped => SkippedCount > 0;
        public string Headline => TextFormat.Quantity(CreatedCount, "placeholder") + " created";
        public string SkippedText => TextFormat.Quantity(SkippedCount, "marker") + " skipped: empty, too long, split across lines or inside another control.";
        public bool RememberChoice
        {
            get => rememberChoice;
            set
            {
                // Notifies only on an actual change, so writing the same value again raises no
                // event.
                if (rememberChoice == value)
                {
                    return;
                }

                rememberChoice = value;
                OnPropertyChanged(nameof(RememberChoice));
            }
        }
        public System.Windows.Input.ICommand OpenEditorCommand { get; }
        public System.Windows.Input.ICommand NotNowCommand { get; }
    }
}
