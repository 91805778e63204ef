using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PlaceKit.Models;
using PlaceKit.Tools;

namespace PlaceKit.ViewModels
{
    /// <summary>
    /// Shown before finalizing when some placeholders have no value. The author decides whether the
    /// blanks should stay as markers to fill in later or be removed from the text.
    /// </summary>
    public sealed class EmptyPlaceholdersViewModel : DialogViewModelBase
    {
        private const int ShownNames = 5;

        private EmptyPlaceholderAction choice;
        private bool rememberChoice;

        public EmptyPlaceholdersViewModel(IReadOnlyList<string> emptyPlaceholders, PlaceholderPattern pattern) : base("Finalize document")
        {
            // Duplicates are removed so the headline counts each name once. The list must hold at
            // least one name, since the question text uses the first.
            var unique = emptyPlaceholders.Distinct(StringComparer.Ordinal).ToList();

            Headline = unique.Count == 1
                ? "1 placeholder is not filled in"
                : string.Format("{0} placeholders are not filled in", unique.Count);

            // Only a few names are worth listing; a long list helps nobody choose the right action.
            NamesText = unique.Count <= ShownNames
                ? string.Join(", ", unique)
                : string.Join(", ", unique.Take(ShownNames - 1)) + string.Format(" and {0}\u00A0more", unique.Count - ShownNames + 1);

            QuestionText = "Keep them as markers, such as " + pattern.Format(unique[0]) + ", to fill in later, or delete them from the text?";

            KeepMarkersCommand = new RelayCommand(() => Choose(EmptyPlaceholderAction.KeepMarkers));
            DeleteCommand = new RelayCommand(() => Choose(EmptyPlaceholderAction.Delete));
            CancelCommand = new RelayCommand(() => Close(false));
        }

        /// <summary>Announces how many placeholders lack a value.</summary>
        public string Headline { get; }

        /// <summary>The names themselves, for when the author wants to know which ones.</summary>
        public string NamesText { get; }

        public string QuestionText { get; }

        public EmptyPlaceholderAction Choice
        {
            get => choice;
            private set
            {
                if (choice == value) return;
                choice = value;
                OnPropertyChanged(nameof(Choice));
            }
        }

        public bool RememberChoice
        {
            get => rememberChoice;
            set
            {
                if (rememberChoice == value) return;
                rememberChoice = value;
                OnPropertyChanged(nameof(RememberChoice));
            }
        }

        public ICommand KeepMarkersCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Closing with true tells the caller a choice was made; Cancel closes with false and
        /// leaves Choice unchanged.
        /// </summary>
        private void Choose(EmptyPlaceholderAction action)
        {
            Choice = action;
            Close(true);
        }
    }
}
