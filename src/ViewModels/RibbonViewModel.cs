/*
 * Turns ribbon clicks into work on Word's active document. Every command goes through Run, which
 * hands the action to RunAndReportErrors so a failure ends in a message box instead of escaping
 * the ribbon handler. Creating placeholders checks that a document is open and unprotected, runs
 * creation under the progress service with cancellation, then reports a cancel or an empty result,
 * or opens or refreshes the editor as the settings or the summary dialog decide.
 */
using System;
using System.Windows.Input;
using PlaceKit.Interfaces;
using PlaceKit.Models;
using PlaceKit.Tools;

namespace PlaceKit.ViewModels;

/// <summary>
/// Backing model for the PlaceKit ribbon tab. Every command reports its own failures.
/// </summary>
public sealed class RibbonViewModel
{
    private const string Caption = "PlaceKit";

    private readonly IWordHost _wordHost;
    private readonly IPlaceholderService _placeholders;
    private readonly ISettingsService _settings;
    private readonly IDialogService _dialogs;
    private readonly IProgressService _progress;
    private readonly IEditorService _editors;
    private readonly IGuideService _guide;

    public RibbonViewModel(IWordHost wordHost, IPlaceholderService placeholders, ISettingsService settings, IDialogService dialogs,
        IProgressService progress, IEditorService editors, IGuideService guide, ProductInfo product, IUrlLauncher urlLauncher)
    {
        _wordHost = wordHost;
        _placeholders = placeholders;
        _settings = settings;
        _dialogs = dialogs;
        _progress = progress;
        _editors = editors;
        _guide = guide;

        // No canExecute is passed, so these commands are never disabled; the guarding happens
        // inside each action.
        CreateCommand = new RelayCommand(() => Run(CreatePlaceholders));
        FillCommand = new RelayCommand(() => Run(FillPlaceholders));
        FinalizeCommand = new RelayCommand(() => Run(FinalizePlaceholders));
        // Settings are loaded on each click, so the guide uses the most recently saved markers.
        GuideCommand = new RelayCommand(() => Run(() => _guide.CreateGuide(_settings.Load().CreatePattern())));
        SettingsCommand = new RelayCommand(() => Run(() => _dialogs.ShowDialog<SettingsViewModel>()));
        AboutCommand = new RelayCommand(() => Run(() => _dialogs.ShowDialog<AboutViewModel>()));
        HireCommand = new RelayCommand(() =>
            Run(() => urlLauncher.Open(product.Link(product.Website, "ribbon"))));
    }

    public ICommand CreateCommand { get; }
    public ICommand FillCommand { get; }
    public ICommand FinalizeCommand { get; }
    public ICommand GuideCommand { get; }
    public ICommand SettingsCommand { get; }
    public ICommand AboutCommand { get; }
    public ICommand HireCommand { get; }

    private void CreatePlaceholders()
    {
        if (!TryGetEditableDocument(out var document))
        {
            return;
        }

        var settings = _settings.Load();
        var pattern = settings.CreatePattern();
        // The lambda receives the progress reporter and cancellation token from the progress
        // service; the result carries the processed and skipped counts and whether the run was
        // cancelled.
        var result = _progress.Run("Creating placeholders",
            (progress, token) => _placeholders.CreatePlaceholders(document, pattern, progress, token));

        if (result.WasCanceled)
        {
            // Placeholders created before the cancel stay in the document, so the editor is
            // refreshed to list them.
            _editors.Refresh(document);
            ShowMessage(TextFormat.Canceled(result.Processed, "created"), MessageKind.Information);
            return;
        }

        if (result.Processed == 0)
        {
            // Skipped 0 means nothing matched; otherwise matches existed but none converted, so
            // Skipped 2 gives "2 markers could not be converted".
            ShowMessage(result.Skipped == 0
                ? $"No text matching {pattern.Format("text")} was found in the document."
                : $"No placeholders were created: {TextFormat.Quantity(result.Skipped, "marker")} could not be converted.",
                MessageKind.Information);
            return;
        }

        if (ShouldOpenEditor(result, settings))
        {
            _editors.Open(document);
        }
        else
        {
            _editors.Refresh(document);
        }
    }

    private bool ShouldOpenEditor(PlaceholderOperationResult result, PlaceKitSettings settings)
    {
        if (!settings.ShowCreateSummary)
        {
            return settings.OpenEditorAfterCreate;
        }

        var summary = new CreateSummaryViewModel(result);
        // Null means the summary closed without a choice: nothing is remembered and
        // GetValueOrDefault gives false, so the editor is not opened.
        var shouldOpen = _dialogs.ShowDialog(summary);
        if (shouldOpen.HasValue && summary.RememberChoice)
        {
            // Remembering switches the summary off, so later runs take the early return above with
            // the saved choice.
            settings.ShowCreateSummary = false;
            settings.OpenEditorAfterCreate = shouldOpen.Value;
            _settings.Save(settings);
        }

        return shouldOpen.GetValueOrDefault();
    }

    private void FillPlaceholders()
    {
        if (TryGetEditableDocument(out var document))
        {
            _editors.Open(document);
        }
    }

    private void FinalizePlaceholders()
    {
        if (TryGetEditableDocument(out var document))
        {
            _editors.FinalizeDocument(document);
        }
    }

    private bool TryGetEditableDocument(out Microsoft.Office.Interop.Word.Document? document)
    {
        document = _wordHost.ActiveDocument;
        if (document is null)
        {
            ShowMessage("Open a document first.", MessageKind.Information);
            return false;
        }

        if (document.ProtectionType != Microsoft.Office.Interop.Word.WdProtectionType.wdNoProtection)
        {
            ShowMessage("The document is protected. Remove the protection and try again.", MessageKind.Warning);
            // Cleared so a protected document is not handed back to the caller on failure.
            document = null;
            return false;
        }

        return true;
    }

    private void ShowMessage(string message, MessageKind kind)
    {
        _dialogs.ShowMessage(Caption, message, kind);
    }

    private void Run(Action action)
    {
        _dialogs.RunAndReportErrors(action);
    }
}
