/*
 * Keeps one editor view model per open Word document, moves it between a side panel and a modal
 * window, and finalizes the document's placeholders. Open creates or reuses an editor and records
 * it in the document map. The pane's CloseRequested event and the return from a window dialog both
 * lead into HandleClosed, which re-hosts the editor, finalizes, or ends it. FinalizeDocument and
 * FinalizeFromEditor share TryFinalize, which scans for empty placeholders, picks an action, runs
 * the finalize under progress and reports the counts. Each public entry first drops editors whose
 * documents are no longer open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using PlaceKit.Interfaces;
using PlaceKit.Models;
using PlaceKit.Tools;
using PlaceKit.ViewModels;

namespace PlaceKit.Services
{
    /// <summary>
    /// Opens the placeholder editor and finalizes documents: <see cref="EditorViewModel"/> on
    /// the one side, Word and the UI services on the other. Which host was used is the
    /// view model's business, told to us through <see cref="EditorViewModel.CloseRequested"/>.
    /// </summary>
    public sealed class EditorService : IEditorService
    {
        private readonly IPlaceholderService _placeholders;
        private readonly IProgressService _progress;
        private readonly IDialogService _dialogs;
        private readonly ISettingsService _settings;
        private readonly ITaskPaneService _panes;
        private readonly IPlaceholderValuesFile _valuesFile;

        /// <summary>
        /// Which document belongs to which open editor. The editor does not know the document,
        /// so this is where <see cref="FinalizeDocument"/> finds it again.
        /// </summary>
        private readonly Dictionary<EditorViewModel, Document> _documents =
            new Dictionary<EditorViewModel, Document>();

        public EditorService(IPlaceholderService placeholders,
                             IProgressService progress,
                             IDialogService dialogs,
                             ISettingsService settings,
                             ITaskPaneService panes,
                             IPlaceholderValuesFile valuesFile)
        {
            _placeholders = placeholders;
            _progress = progress;
            _dialogs = dialogs;
            _settings = settings;
            _panes = panes;
            _valuesFile = valuesFile;
        }

        /// <summary>
        /// An editor already mapped to this document is reloaded and shown in the panel, even if it
        /// was last shown in a window; only an unmapped document gets a new editor.
        /// </summary>
        public void Open(Document document)
        {
            // Pruning before Find keeps entries for closed documents out of the lookup and out of
            // the pane service.
            RemoveClosedDocuments();

            EditorViewModel existing = Find(document);
            if (existing != null)
            {
                existing.Reload();
                ShowInPane(existing);
                return;
            }

            // Settings are loaded once here and used both for the marker in the message and for
            // the placement.
            PlaceKitSettings settings = _settings.Load();
            var editor = new EditorViewModel(
                new PlaceholderDocument(document, _placeholders, _progress), _dialogs, _valuesFile);
            // IsEmpty is read after Reload, so it reflects the placeholders just loaded from the
            // document.
            editor.Reload();

            // An empty editor is never mapped or subscribed, so returning here leaves nothing to
            // clean up.
            if (editor.IsEmpty)
            {
                // The example marker is the configured pattern applied to the word text, so the
                // message matches whatever marker format the settings use.
                string marker = settings.CreatePattern().Format("text");
                _dialogs.ShowMessage("PlaceKit",
                    "This document has no placeholders yet. Click Create to turn " + marker +
                    " markers into placeholders.",
                    MessageKind.Information);
                return;
            }

            // The mapping must exist before ShowInPane or ShowInWindow, because both look the
            // document up by editor.
            _documents.Add(editor, document);
            editor.CloseRequested += HandleCloseRequested;

            if (settings.EditorPlacement == EditorPlacement.Window) { ShowInWindow(editor); }
            else { ShowInPane(editor); }
        }

        /// <summary>
        /// When no editor is open for the document, this does nothing.
        /// </summary>
        public void Refresh(Document document)
        {
            RemoveClosedDocuments();
            Find(document)?.Reload();
        }

        /// <summary>
        /// Works with or without an open editor; without one, only the document is finalized.
        /// </summary>
        public void FinalizeDocument(Document document)
        {
            RemoveClosedDocuments();

            EditorViewModel editor = Find(document);
            if (editor != null && editor.HasChanges)
            {
                string text = "The editor has " + TextFormat.Quantity(editor.ModifiedCount, "unsaved change") +
                              ". Save them and finalize the document?";
                // Unsaved edits are saved before finalizing. Declining the prompt, or a
                // SaveChanges that returns false, stops here and leaves the document untouched.
                if (!_dialogs.Confirm("Unsaved changes", text) || !editor.SaveChanges()) { return; }
            }

            // On success the editor is ended. On cancel it is reloaded, so it shows what the
            // document now holds.
            if (TryFinalize(document)) { if (editor != null) { End(editor); } }
            else { editor?.Reload(); }
        }

        /// <summary>
        /// The host window is the mapped document's active window, so the editor must already be in
        /// the map.
        /// </summary>
        private void ShowInPane(EditorViewModel editor)
        {
            editor.AttachTo(EditorPlacement.SidePanel);
            _panes.Show(editor, _documents[editor].ActiveWindow);
        }

        /// <summary>
        /// Any pane for this editor is hidden first. ShowDialog blocks until the window closes, and
        /// HandleClosed then decides what follows, which can call ShowInWindow again.
        /// </summary>
        private void ShowInWindow(EditorViewModel editor)
        {
            _panes.Hide(editor);
            editor.AttachTo(EditorPlacement.Window);
            _dialogs.ShowDialog(editor);
            HandleClosed(editor);
        }

        private void HandleCloseRequested(object sender, DialogCloseRequestedEventArgs e)
        {
            var editor = (EditorViewModel)sender;
            // Window editors are skipped here so that a single close is not handled twice, once
            // here and once after ShowDialog returns.
            if (editor.Placement == EditorPlacement.SidePanel) { HandleClosed(editor); }
            // A window editor is handled once its dialog returns.
        }

        /// <summary>
        /// The host is being closed: move to what was asked for, finalize, or go away for good.
        /// </summary>
        private void HandleClosed(EditorViewModel editor)
        {
            // The order of these checks decides which request wins: a move of host comes before
            // finalizing, and finalizing comes before ending.
            if (editor.RequestedPlacement == EditorPlacement.Window) { ShowInWindow(editor); return; }
            if (editor.RequestedPlacement == EditorPlacement.SidePanel) { ShowInPane(editor); return; }
            if (editor.FinalizeRequested) { FinalizeFromEditor(editor); return; }
            End(editor);
        }

        private void FinalizeFromEditor(EditorViewModel editor)
        {
            bool finalized;
            // A cancel inside TryFinalize comes back as false; only exceptions take the catch
            // path.
            try { finalized = TryFinalize(_documents[editor]); }
            catch
            {
                // Finalizing failed: a window editor ends, a pane editor stays attached.
                if (editor.IsInWindow) { End(editor); }
                else { editor.AttachTo(EditorPlacement.SidePanel); }
                // The exception is rethrown only after the editor's hosting has been settled, so
                // the caller still sees the failure.
                throw;
            }

            if (finalized) { End(editor); return; }

            // Finalizing was canceled, so the editor comes back.
            editor.Reload();
            // The editor returns to the same kind of host it was closed from.
            if (editor.IsInWindow) { ShowInWindow(editor); }
            else { ShowInPane(editor); }
        }

        /// <summary>
        /// Returns false when the user cancels the empty-placeholder scan or the choice dialog.
        /// Returns true once finalizing has run, even if that run was canceled or skipped some
        /// placeholders, because a result message has been shown.
        /// </summary>
        private bool TryFinalize(Document document)
        {
            PlaceKitSettings settings = _settings.Load();

            IReadOnlyList<string> empty;
            try
            {
                // Canceling the scan surfaces as OperationCanceledException and counts as a
                // cancel, not as an error.
                empty = _progress.Run("Checking placeholders",
                    (progress, token) => _placeholders.GetEmptyPlaceholders(document, progress, token));
            }
            catch (OperationCanceledException) { return false; }

            // With no empty placeholders the user is not asked and the stored action is used. Only
            // ChooseForEmpty can yield null.
            EmptyPlaceholderAction? action = empty.Count == 0
                ? settings.EmptyPlaceholderAction
                : ChooseForEmpty(empty, settings);
            if (action == null) { return false; }

            PlaceholderPattern pattern = settings.CreatePattern();
            PlaceholderOperationResult result = _progress.Run("Finalizing placeholders",
                (progress, token) => _placeholders.FinalizePlaceholders(document, pattern, action.Value, progress, token));

            // The messages are chosen in this order of priority: canceled, nothing found, some
            // skipped, then full success.
            if (result.WasCanceled) { ShowMessage(TextFormat.Canceled(result.Processed, "finalized"), MessageKind.Information); }
            else if (result.Processed == 0 && result.Skipped == 0)
            {
                ShowMessage("This document has no placeholders to finalize.", MessageKind.Information);
            }
            else if (result.Skipped > 0)
            {
                ShowMessage(TextFormat.Quantity(result.Processed, "placeholder") + " finalized, " + result.Skipped + " could not be converted.", MessageKind.Warning);
            }
            else
            {
                string style = action.Value == EmptyPlaceholderAction.Delete ? "deleted" : "turned back into markers";
                // The converted count is Processed minus the empty placeholders found earlier. For
                // example, 7 processed with 2 empty reports 5 converted and 2 empty ones, followed
                // by the chosen style.
                ShowMessage(TextFormat.Quantity(result.Processed - empty.Count, "placeholder") + " converted to regular text" +
                            (empty.Count == 0 ? "." : ", " + TextFormat.Quantity(empty.Count, "empty one") + " " + style + "."),
                    MessageKind.Information);
            }

            return true;
        }

        /// <summary>
        /// Which fate the empty placeholders meet: <c>null</c> when the user cancels.
        /// </summary>
        private EmptyPlaceholderAction? ChooseForEmpty(IReadOnlyList<string> empty, PlaceKitSettings settings)
        {
            // When asking is turned off, the stored action is used without a dialog.
            if (!settings.AskAboutEmptyPlaceholders) { return settings.EmptyPlaceholderAction; }

            var choice = new EmptyPlaceholdersViewModel(empty, settings.CreatePattern());
            // Any result other than an explicit true, including null, counts as a cancel.
            if (_dialogs.ShowDialog(choice) != true) { return null; }

            // Remembering turns the question off and stores the choice, so later finalizes take
            // the early return above.
            if (choice.RememberChoice)
            {
                settings.AskAboutEmptyPlaceholders = false;
                settings.EmptyPlaceholderAction = choice.Choice;
                _settings.Save(settings);
            }

            return choice.Choice;
        }

        private void ShowMessage(string message, MessageKind kind)
        {
            _dialogs.ShowMessage("PlaceKit", message, kind);
        }

        /// <summary>
        /// Done with an editor for good: lift our hold on it and let it go.
        /// </summary>
        private void End(EditorViewModel editor)
        {
            // Dictionary.Remove on a missing key just returns false, so End still completes for an
            // editor that is already partly removed.
            editor.CloseRequested -= HandleCloseRequested;
            _panes.Remove(editor);
            _documents.Remove(editor);
        }

        private EditorViewModel Find(Document document)
        {
            // Searches the map linearly with ==. When nothing matches, FirstOrDefault yields a
            // default pair whose Key is null.
            return _documents.FirstOrDefault(entry => entry.Value == document).Key;
        }

        /// <summary>
        /// Drops editors whose document was closed outside of PlaceKit. Those close without
        /// calling us and leave us holding a dead COM object, out of which nothing useful can
        /// be read.
        /// </summary>
        private void RemoveClosedDocuments()
        {
            // ToList takes a snapshot before End removes entries, because changing a Dictionary
            // while enumerating it throws.
            foreach (EditorViewModel editor in _documents
                .Where(entry => !IsOpen(entry.Value))
                .Select(entry => entry.Key)
                .ToList())
            {
                End(editor);
            }
        }

        private static bool IsOpen(Document document)
        {
            // Reading a property of a closed document's COM object throws; either exception type
            // is taken to mean the document is gone.
            try { return document.FullName != null; }
            catch (System.Runtime.InteropServices.COMException) { return false; }
            catch (System.Runtime.InteropServices.InvalidComObjectException) { return false; }
        }
    }
}
