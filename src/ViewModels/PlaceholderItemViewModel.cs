/*
 * Models one editable placeholder row. It keeps the value loaded from the document as
 * OriginalValue and compares the edited Value against it to report IsModified. It also matches
 * search text against the name and value, and cycles through occurrence indexes so repeated
 * locating visits each use in turn.
 */
using System;
using PlaceKit.Models;

namespace PlaceKit.ViewModels
{
    public sealed class PlaceholderItemViewModel : ViewModelBase
    {
        private int _nextOccurrence;
        private string value;

        public PlaceholderItemViewModel(PlaceholderInfo placeholder)
        {
            Name = placeholder.Name;
            OriginalValue = placeholder.Value;
            Value = placeholder.Value;
            Occurrences = placeholder.Occurrences;
            HasMixedValues = placeholder.HasMixedValues;
        }

        public string Name { get; }
        public string OriginalValue { get; }

        public string Value
        {
            get => value;
            set
            {
                if (string.Equals(this.value, value, StringComparison.Ordinal)) return;
                this.value = value;
                // IsModified is raised on every real value change, and the editor listens to that
                // notification to keep its modified count current.
                OnPropertyChanged(nameof(IsModified));
                OnPropertyChanged(nameof(Value));
            }
        }

        public int Occurrences { get; }
        public bool HasMixedValues { get; }
        public bool IsUsedSeveralTimes => Occurrences > 1;

        public string UsageText => string.Format("Used {0} times in the document. Saving fills in all of them.", Occurrences);

        /// <summary>
        /// A null Value counts as empty. For example, an original of "" and a Value of null are not
        /// a modification.
        /// </summary>
        public bool IsModified => !string.Equals(Value ?? string.Empty, OriginalValue, StringComparison.Ordinal);

        public bool Matches(string searchText)
        {
            // The term is trimmed, so a search of only spaces matches every row.
            var term = searchText?.Trim();
            return string.IsNullOrEmpty(term) || Contains(Name, term) || Contains(Value, term);
        }

        public int TakeNextOccurrence()
        {
            var occurrence = _nextOccurrence;
            // The index wraps with modulo, so with 3 occurrences the calls return 0, 1, 2, 0 and
            // so on. Occurrences must be at least 1, because a modulo by zero throws.
            _nextOccurrence = (_nextOccurrence + 1) % Occurrences;
            return occurrence;
        }

        /// <summary>
        /// Matching uses the current culture and ignores case; a null name or value never matches.
        /// </summary>
        private static bool Contains(string text, string term) => text != null && text.IndexOf(term, StringComparison.CurrentCultureIgnoreCase) >= 0;
    }
}
