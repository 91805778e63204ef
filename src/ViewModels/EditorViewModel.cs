/*
 * Runs the placeholder editor, which can be hosted either in a side panel or in a window. It loads
 * the document's placeholders as item view models, filters them with the search box, counts edits,
 * and writes the edits back to the document or finalizes it. SetItems is the single place where
 * the list is replaced: it rewires the item change handlers, builds a filtered collection view and
 * recomputes the visible and modified counts. Reload keeps unsaved edits across a fresh load by
 * matching names. Moving and finalizing only set RequestedPlacement or FinalizeRequested and then
 * close, and AttachTo clears both flags when the editor is hosted again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using PlaceKit.Interfaces;
using PlaceKit.Models;
using PlaceKit.Tools;

namespace PlaceKit.ViewModels
{
    public sealed class EditorViewModel : DialogViewModelBase
    {
        private const string Caption = "PlaceKit";
        private const string ValuesFileFilter = "PlaceKit values (*.json)|*.json|All files (*.*)|*.*";

        private readonly IPlaceholderDocument _document;
        private readonly IDialogService _dialogs;
        private readonly IPlaceholderValuesFile _valuesFile;
        private EditorPlacement placement;
        /// <summary>
        /// Null means no move has been requested; Move sets it to the opposite of the current
        /// placement.
        /// </summary>
        private EditorPlacement? requestedPlacement;
        private bool finalizeRequested;
        private IReadOnlyList<PlaceholderItemViewModel> items;
        private ICollectionView itemsView;
        private string searchText = string.Empty;
        private int visibleCount;
        private int modifiedCount;

        public EditorViewModel(IPlaceholderDocument document, IDialogService dialogs, IPlaceholderValuesFile valuesFile) : base("Fill placeholders")
        {
            _document = document;
            _dialogs = dialogs;
            _valuesFile = valuesFile;

            // Starting with an empty list means Items and ItemsView are never null, so command
            // checks such as IsEmpty and Items.Any work before the first Reload.
            SetItems(Enumerable.Empty<PlaceholderItemViewModel>());

            // The parameter is the clicked row; a null row keeps the command disabled.
            LocateCommand = new RelayCommand<PlaceholderItemViewModel>(
                item => _dialogs.RunAndReportErrors(() => Locate(item)),
                item => item != null);
            ClearSearchCommand = new RelayCommand(() => SearchText = string.Empty, () => HasSearchText);
            SaveCommand = new RelayCommand(() => _dialogs.RunAndReportErrors(Save), () => HasChanges);
            // This command is enabled whenever any placeholder exists, even with no edits;
            // SaveAndFinalize then skips the save step and only finalizes.
            SaveAndFinalizeCommand = new RelayCommand(() => _dialogs.RunAndReportErrors(SaveAndFinalize), () => !IsEmpty);
            CloseCommand = new RelayCommand(CloseEditor);
            RefreshCommand = new RelayCommand(() => _dialogs.RunAndReportErrors(Reload));
            MoveCommand = new RelayCommand(() => _dialogs.RunAndReportErrors(Move));
            ImportCommand = new RelayCommand(() => _dialogs.RunAndReportErrors(Import), () => !IsEmpty);
            // The command is enabled only when some item has a non-empty value, which is the same
            // test Export uses to choose what it writes.
            ExportCommand = new RelayCommand(() => _dialogs.RunAndReportErrors(Export), () => Items.Any(HasValue));
        }

        public EditorPlacement Placement
        {
            get => placement;
            private set
            {
                // IsInSidePanel and IsInWindow are derived from Placement, so they are notified
                // alongside it.
                if (placement == value) return;
                placement = value;
                OnPropertyChanged(nameof(IsInSidePanel));
                OnPropertyChanged(nameof(IsInWindow));
                OnPropertyChanged(nameof(Placement));
            }
        }

        public bool IsInSidePanel => Placement == EditorPlacement.SidePanel;
        public bool IsInWindow => Placement == EditorPlacement.Window;

        public EditorPlacement? RequestedPlacement
        {
            get => requestedPlacement;
            private set
            {
                // Nullable.Equals treats two nulls as equal, so clearing an already empty request
                // raises nothing.
                if (Nullable.Equals(requestedPlacement, value)) return;
                requestedPlacement = value;
                OnPropertyChanged(nameof(RequestedPlacement));
            }
        }

        public bool FinalizeRequested
        {
            get => finalizeRequested;
            private set
            {
                if (finalizeRequested == value) return;
                finalizeRequested = value;
                OnPropertyChanged(nameof(FinalizeRequested));
            }
        }

        public IReadOnlyList<PlaceholderItemViewModel> Items
        {
            get => items;
            private set
            {
                // Lists are compared by reference; SetItems always builds a new list, so each call
                // raises all four notifications.
                if (Equals(items, value)) return;
                items = value;
                OnPropertyChanged(nameof(IsEmpty));
                OnPropertyChanged(nameof(HasNoMatches));
                OnPropertyChanged(nameof(Summary));
                OnPropertyChanged(nameof(Items));
            }
        }

        public ICollectionView ItemsView
        {
            get => itemsView;
            private set
            {
                if (Equals(itemsView, value)) return;
                itemsView = value;
                OnPropertyChanged(nameof(ItemsView));
            }
        }

        public string SearchText
        {
            get => searchText;
            set
            {
                // The comparison is ordinal and exact, so assigning the same text again does not
                // refresh the view.
                if (string.Equals(searchText, value, StringComparison.Ordinal)) return;
                searchText = value;
                OnPropertyChanged(nameof(HasSearchText));
                // The field is assigned before the refresh because the view's filter reads
                // SearchText when it runs.
                OnSearchTextChanged();
                OnPropertyChanged(nameof(SearchText));
            }
        }

        public bool HasSearchText => !string.IsNullOrEmpty(SearchText);

        public int VisibleCount
        {
            get => visibleCount;
            private set
            {
                if (visibleCount == value) return;
                visibleCount = value;
                OnPropertyChanged(nameof(HasNoMatches));
                OnPropertyChanged(nameof(Summary));
                OnPropertyChanged(nameof(VisibleCount));
            }
        }

        public int ModifiedCount
        {
            get => modifiedCount;
            private set
            {
                if (modifiedCount == value) return;
                modifiedCount = value;
                OnPropertyChanged(nameof(HasChanges));
                OnPropertyChanged(nameof(Summary));
                OnPropertyChanged(nameof(ModifiedCount));
            }
        }

        public bool IsEmpty => Items.Count == 0;
        public bool HasNoMatches => !IsEmpty && VisibleCount == 0;
        public bool HasChanges => ModifiedCount > 0;

        /// <summary>
        /// For example, with 12 items of which 3 pass the filter and 2 are modified, the Quantity
        /// text is followed by ", 3 shown, 2 modified". When no filter hides anything, VisibleCount
        /// equals the count and the "shown" part is left out.
        /// </summary>
        public string Summary
        {
            get
            {
                var summary = TextFormat.Quantity(Items.Count, "placeholder");
                if (VisibleCount != Items.Count) summary += string.Format(", {0} shown", VisibleCount);
                if (ModifiedCount > 0) summary += string.Format(", {0} modified", ModifiedCount);
                return summary;
            }
        }

        public ICommand LocateCommand { get; }
        public ICommand ClearSearchCommand { get; }
        public ICommand SaveCommand { get; }
        public ICommand SaveAndFinalizeCommand { get; }
        public ICommand CloseCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand MoveCommand { get; }
        public ICommand ImportCommand { get; }
        public ICommand ExportCommand { get; }

        /// <summary>
        /// Clearing the pending move and finalize requests stops a new host from acting on flags
        /// left over from the previous close.
        /// </summary>
        public void AttachTo(EditorPlacement placement)
        {
            Placement = placement;
            RequestedPlacement = null;
            FinalizeRequested = false;
        }

        public void Reload()
        {
            // Modified values are keyed by name with ordinal matching, which assumes names are
            // unique, because ToDictionary throws on a duplicate key. An edit to a placeholder
            // that is no longer loaded is dropped.
            var edits = Items.Where(item => item.IsModified).ToDictionary(item => item.Name, item => item.Value, StringComparer.Ordinal);
            SetItems(_document.LoadPlaceholders().Select(placeholder =>
            {
                var item = new PlaceholderItemViewModel(placeholder);
                // The edited value is set before SetItems subscribes to the item, so this raises
                // nothing; SetItems counts the modified items afterwards.
                if (edits.TryGetValue(item.Name, out var edited)) item.Value = edited;
                return item;
            }));
        }

        public IReadOnlyDictionary<string, string> GetChanges()
        {
            // A null value is sent as an empty string, matching how IsModified treats null.
            return Items.Where(item => item.IsModified).ToDictionary(item => item.Name, item => item.Value ?? string.Empty, StringComparer.Ordinal);
        }

        /// <summary>
        /// The discard prompt appears only when there are unsaved edits.
        /// </summary>
        public override bool CanClose() => !HasChanges || ConfirmDiscardChanges();

        private void SetItems(IEnumerable<PlaceholderItemViewModel> source)
        {
            // Items is null only during the constructor's first call.
            if (Items != null)
            {
                // Unsubscribing the old items stops discarded rows from still changing
                // ModifiedCount.
                foreach (var item in Items) item.PropertyChanged -= HandleItemPropertyChanged;
            }

            // The source is materialized once because Reload's Select creates new view models on
            // every enumeration. Without this, the subscribed items, the view and Items would be
            // different objects.
            var all = source.ToList();
            foreach (var item in all) item.PropertyChanged += HandleItemPropertyChanged;

            // The filter closure reads SearchText each time the view refreshes, so one filter
            // serves every later search.
            var view = CollectionViewSource.GetDefaultView(all);
            view.Filter = item => ((PlaceholderItemViewModel)item).Matches(SearchText);

            Items = all;
            ItemsView = view;
            // Enumerating the view applies the filter, so this counts only the rows that are
            // shown.
            VisibleCount = view.Cast<object>().Count();
            ModifiedCount = all.Count(item => item.IsModified);
        }

        private void OnSearchTextChanged()
        {
            ItemsView.Refresh();
            // Refresh reapplies the filter to every row before the shown rows are counted again.
            VisibleCount = ItemsView.Cast<object>().Count();
        }

        private void HandleItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each IsModified notification triggers a recount of the whole list. The ModifiedCount
            // setter ignores unchanged totals, so HasChanges and Summary are raised only when the
            // count moves.
            if (e.PropertyName == nameof(PlaceholderItemViewModel.IsModified)) ModifiedCount = Items.Count(item => item.IsModified);
        }

        private void Locate(PlaceholderItemViewModel item)
        {
            // TakeNextOccurrence cycles the index, so repeated clicks step through every
            // occurrence. A false result means the placeholder is gone, and the list is reloaded.
            if (!_document.SelectPlaceholder(item.Name, item.TakeNextOccurrence()))
            {
                _dialogs.ShowMessage(Caption, string.Format("\"{0}\" is no longer in the document. The list will be reloaded.", item.Name), MessageKind.Information);
                Reload();
            }
        }

        /// <summary>
        /// This returns false only when the save is canceled. Skipped content controls produce a
        /// warning but still count as saved.
        /// </summary>
        public bool SaveChanges()
        {
            var result = _document.SavePlaceholders(GetChanges());
            if (result.WasCanceled) { _dialogs.ShowMessage(Caption, TextFormat.Canceled(result.Processed, "updated"), MessageKind.Information); return false; }
            if (result.Skipped > 0) _dialogs.ShowMessage(Caption, string.Format("{0} could not be updated. They may be locked.", TextFormat.Quantity(result.Skipped, "content control")), MessageKind.Warning);
            return true;
        }

        private void Save()
        {
            var saved = SaveChanges();
            // The side panel stays open and reloads so the saved values become the new originals;
            // a window closes, unless the save was canceled.
            if (IsInSidePanel) Reload(); else if (saved) Close(true);
        }

        private void SaveAndFinalize()
        {
            // Saving happens only when there are edits; a canceled save stops the finalize. A save
            // with skipped controls still goes on to finalize.
            if (HasChanges && !SaveChanges()) return;
            FinalizeRequested = true;
            Close(true);
        }

        private void Import()
        {
            var path = _dialogs.ShowOpenFileDialog("Import values", ValuesFileFilter);
            // A null path means the file dialog was dismissed.
            if (path == null) return;

            IReadOnlyDictionary<string, string> values;
            // Only file errors are shown here; any other exception goes on to RunAndReportErrors.
            try { values = _valuesFile.Read(path); }
            catch (Exception ex) when (IsFileError(ex)) { _dialogs.ShowMessage(Caption, string.Format("Could not import {0}. {1}", Path.GetFileName(path), ex.Message), MessageKind.Warning); return; }

            var matched = 0;
            foreach (var item in Items)
            {
                // Matching values replace the item's value, which updates ModifiedCount through
                // the item handler. Nothing is written to the document until Save runs.
                if (!values.TryGetValue(item.Name, out var value)) continue;
                item.Value = value;
                matched++;
            }

            if (matched == 0) { _dialogs.ShowMessage(Caption, string.Format("None of the names in {0} match a placeholder in this document.", Path.GetFileName(path)), MessageKind.Information); return; }

            var result = string.Format("Filled in {0} from {1}. Check the values and click Save to write them to the document.", TextFormat.Quantity(matched, "placeholder"), Path.GetFileName(path));
            // For example, a file with 5 names of which 3 match fills 3 placeholders and reports 2
            // unmatched names.
            var unmatched = values.Count - matched;
            if (unmatched > 0) result += string.Format(" {0} in the file did not match a placeholder.", TextFormat.Quantity(unmatched, "name"));
            _dialogs.ShowMessage(Caption, result, MessageKind.Information);
        }

        private void Export()
        {
            // The suggested file name is the document name followed by ".json".
            var path = _dialogs.ShowSaveFileDialog("Export values", ValuesFileFilter, _document.Name + ".json");
            if (path == null) return;
            // Only items with a non-empty value are exported, so blank placeholders are left out
            // of the file.
            try { _valuesFile.Write(path, Items.Where(HasValue).Select(item => new KeyValuePair<string, string>(item.Name, item.Value))); }
            catch (Exception ex) when (IsFileError(ex)) { _dialogs.ShowMessage(Caption, string.Format("Could not save {0}. {1}", Path.GetFileName(path), ex.Message), MessageKind.Warning); }
        }

        private static bool HasValue(PlaceholderItemViewModel item) => !string.IsNullOrEmpty(item.Value);

        /// <summary>File import and export can fail for I/O and permission reasons; show those instead of crashing.</summary>
        private static bool IsFileError(Exception ex) => ex is IOException || ex is UnauthorizedAccessException || ex is InvalidDataException;

        private void CloseEditor()
        {
            // Closing with false is what happens after any discard confirmation has passed; a
            // refused confirmation keeps the editor open.
            if (CanClose()) Close(false);
        }

        private void Move()
        {
            RequestedPlacement = IsInSidePanel ? EditorPlacement.Window : EditorPlacement.SidePanel;
            // Closing with null is neither accept nor reject; the host reads RequestedPlacement to
            // decide where the editor is shown next.
            Close(null);
        }

        private bool ConfirmDiscardChanges()
        {
            return _dialogs.Confirm(
                "Discard changes?",
                string.Format("You have {0}. Close the editor without saving them?", TextFormat.Quantity(ModifiedCount, "unsaved change")));
        }
    }
}
