/*
 * Edits the placeholder markers and editor options of the settings dialog on a working copy loaded
 * at construction. Each setter ignores an unchanged value and raises change notifications for
 * itself and for the properties derived from it, so the preview, validation and radio-button pairs
 * stay in step. Pairs of booleans are views onto one enum each, for binding to radio buttons.
 * Saving writes a new settings object and closes with true; Cancel closes with false, and Reset
 * only loads defaults into the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using PlaceKit.Interfaces;
using PlaceKit.Models;
using PlaceKit.Tools;

namespace PlaceKit.ViewModels;

public sealed class SettingsViewModel : DialogViewModelBase, IDataErrorInfo
{
    /// <summary>
    /// Sample name shown between the markers in Preview, so "[[" and "]]" give "[[Client name]]".
    /// </summary>
    private const string PreviewName = "Client name";

    private readonly ISettingsService _settingsService;
    private string openingMarker;
    private string closingMarker;
    private bool showCreateSummary;
    private bool openEditorAfterCreate;
    private EditorPlacement editorPlacement;
    private bool askAboutEmptyPlaceholders;
    private EmptyPlaceholderAction emptyPlaceholderAction;

    public SettingsViewModel(ISettingsService settingsService)
        : base("PlaceKit settings")
    {
        _settingsService = settingsService;
        StorageLocation = settingsService.Location;

        // Goes through the setters rather than the fields, so bindings and dependent properties
        // are notified on Reset too.
        Apply(settingsService.Load());

        // Save is enabled only while both markers validate; WPF re-checks this on
        // RequerySuggested, not on the IsValid notification.
        SaveCommand = new RelayCommand(Save, () => IsValid);
        CancelCommand = new RelayCommand(() => Close(false));
        // Reset only fills the form with the defaults of a new PlaceKitSettings; nothing is stored
        // until Save.
        ResetCommand = new RelayCommand(() => Apply(new PlaceKitSettings()));
    }

    /// <summary>
    /// What gets inserted before the name; together with <see cref="ClosingMarker"/> it forms the
    /// placeholder pattern.
    /// </summary>
    public string OpeningMarker
    {
        get => openingMarker;
        set
        {
            // Ordinal comparison, so a change of letter case counts as a change and is notified.
            if (string.Equals(openingMarker, value, StringComparison.Ordinal))
            {
                return;
            }

            openingMarker = value;
            // IsValid and Preview are computed from both markers, so they are raised as well or
            // the validation state and preview text would go stale.
            OnPropertyChanged(nameof(IsValid));
            OnPropertyChanged(nameof(Preview));
            OnPropertyChanged(nameof(OpeningMarker));
        }
    }

    /// <summary>
    /// What gets inserted after the name; together with <see cref="OpeningMarker"/> it forms the
    /// placeholder pattern.
    /// </summary>
    public string ClosingMarker
    {
        get => closingMarker;
        set
        {
            if (string.Equals(closingMarker, value, StringComparison.Ordinal))
            {
                return;
            }

            closingMarker = value;
            OnPropertyChanged(nameof(IsValid));
            OnPropertyChanged(nameof(Preview));
            OnPropertyChanged(nameof(ClosingMarker));
        }
    }

    public bool ShowCreateSummary
    {
        get => showCreateSummary;
        set
        {
            if (showCreateSummary == value)
            {
                return;
            }

            showCreateSummary = value;
            // CanChooseAutoOpen is the inverse: the stored auto-open choice is only used when no
            // summary is shown after creating placeholders.
            OnPropertyChanged(nameof(CanChooseAutoOpen));
            OnPropertyChanged(nameof(ShowCreateSummary));
        }
    }

    public bool OpenEditorAfterCreate
    {
        get => openEditorAfterCreate;
        set
        {
            if (openEditorAfterCreate == value)
            {
                return;
            }

            openEditorAfterCreate = value;
            OnPropertyChanged(nameof(OpenEditorAfterCreate));
        }
    }

    public bool CanChooseAutoOpen => !ShowCreateSummary;

    public EditorPlacement EditorPlacement
    {
        get => editorPlacement;
        set
        {
            if (editorPlacement == value)
            {
                return;
            }

            editorPlacement = value;
            // Both radio booleans are derived from this enum, so both are notified when it
            // changes.
            OnPropertyChanged(nameof(OpenInSidePanel));
            OnPropertyChanged(nameof(OpenInWindow));
            OnPropertyChanged(nameof(EditorPlacement));
        }
    }

    public bool OpenInSidePanel
    {
        get => EditorPlacement == EditorPlacement.SidePanel;
        set
        {
            // Compares against the derived value, so re-checking the selected option does nothing.
            if (OpenInSidePanel == value)
            {
                return;
            }

            // Unchecking is ignored; the placement changes only when the other option is checked,
            // and that change reports this one as false through the EditorPlacement setter.
            SetPlacement(value, EditorPlacement.SidePanel);
            OnPropertyChanged(nameof(OpenInSidePanel));
        }
    }

    public bool OpenInWindow
    {
        get => EditorPlacement == EditorPlacement.Window;
        set
        {
            if (OpenInWindow == value)
            {
                return;
            }

            SetPlacement(value, EditorPlacement.Window);
            OnPropertyChanged(nameof(OpenInWindow));
        }
    }

    public bool AskAboutEmptyPlaceholders
    {
        get => askAboutEmptyPlaceholders;
        set
        {
            if (askAboutEmptyPlaceholders == value)
            {
                return;
            }

            askAboutEmptyPlaceholders = value;
            // The fixed empty-placeholder action is only editable when the user is not asked each
            // time.
            OnPropertyChanged(nameof(CanChooseEmptyPlaceholderAction));
            OnPropertyChanged(nameof(AskAboutEmptyPlaceholders));
        }
    }

    public bool CanChooseEmptyPlaceholderAction => !AskAboutEmptyPlaceholders;

    public EmptyPlaceholderAction EmptyPlaceholderAction
    {
        get => emptyPlaceholderAction;
        set
        {
            if (emptyPlaceholderAction == value)
            {
                return;
            }

            emptyPlaceholderAction = value;
            // Same pairing as EditorPlacement: both derived booleans are notified when the action
            // changes.
            OnPropertyChanged(nameof(KeepEmptyPlaceholdersAsMarkers));
            OnPropertyChanged(nameof(DeleteEmptyPlaceholders));
            OnPropertyChanged(nameof(EmptyPlaceholderAction));
        }
    }

    public bool KeepEmptyPlaceholdersAsMarkers
    {
        get => EmptyPlaceholderAction == EmptyPlaceholderAction.KeepMarkers;
        set
        {
            if (KeepEmptyPlaceholdersAsMarkers == value)
            {
                return;
            }

            SetEmptyPlaceholderAction(value, EmptyPlaceholderAction.KeepMarkers);
            OnPropertyChanged(nameof(KeepEmptyPlaceholdersAsMarkers));
        }
    }

    public bool DeleteEmptyPlaceholders
    {
        get => EmptyPlaceholderAction == EmptyPlaceholderAction.Delete;
        set
        {
            if (DeleteEmptyPlaceholders == value)
            {
                return;
            }

            // As with the placement pair, false is ignored, so unchecking an option alone never
            // changes the action.
            SetEmptyPlaceholderAction(value, EmptyPlaceholderAction.Delete);
            OnPropertyChanged(nameof(DeleteEmptyPlaceholders));
        }
    }

    /// <summary>
    /// ValidateMarker returns null for a valid marker and an error message otherwise.
    /// </summary>
    public bool IsValid =>
        PlaceholderPattern.ValidateMarker(OpeningMarker) is null
        && PlaceholderPattern.ValidateMarker(ClosingMarker) is null;

    /// <summary>
    /// A dash is shown instead of the preview while either marker is invalid.
    /// </summary>
    public string Preview => IsValid ? OpeningMarker + PreviewName + ClosingMarker : "-";

    public string StorageLocation { get; }

    public ICommand SaveCommand { get; }
    public ICommand CancelCommand { get; }
    public ICommand ResetCommand { get; }

    string IDataErrorInfo.Error => null;

    /// <summary>
    /// Supplies per-field error text to WPF validation for the two marker boxes; any other property
    /// reports no error.
    /// </summary>
    string IDataErrorInfo.this[string propertyName] => propertyName switch
    {
        nameof(OpeningMarker) => PlaceholderPattern.ValidateMarker(OpeningMarker),
        nameof(ClosingMarker) => PlaceholderPattern.ValidateMarker(ClosingMarker),
        _ => null,
    };

    private void Apply(PlaceKitSettings settings)
    {
        // Each marker assignment re-raises IsValid and Preview, so Reset refreshes the validation
        // state of both boxes.
        OpeningMarker = settings.OpeningMarker;
        ClosingMarker = settings.ClosingMarker;
        ShowCreateSummary = settings.ShowCreateSummary;
        OpenEditorAfterCreate = settings.OpenEditorAfterCreate;
        EditorPlacement = settings.EditorPlacement;
        AskAboutEmptyPlaceholders = settings.AskAboutEmptyPlaceholders;
        EmptyPlaceholderAction = settings.EmptyPlaceholderAction;
    }

    private void SetPlacement(bool isChecked, EditorPlacement placement)
    {
        if (isChecked)
        {
            EditorPlacement = placement;
        }
    }

    private void SetEmptyPlaceholderAction(bool isChecked, EmptyPlaceholderAction action)
    {
        if (isChecked)
        {
            EmptyPlaceholderAction = action;
        }
    }

    private void Save()
    {
        // A fresh settings object is built from the form values rather than changing the one that
        // was loaded.
        _settingsService.Save(new PlaceKitSettings
        {
            OpeningMarker = OpeningMarker,
            ClosingMarker = ClosingMarker,
            ShowCreateSummary = ShowCreateSummary,
            OpenEditorAfterCreate = OpenEditorAfterCreate,
            EditorPlacement = EditorPlacement,
            AskAboutEmptyPlaceholders = AskAboutEmptyPlaceholders,
            EmptyPlaceholderAction = EmptyPlaceholderAction,
        });

        Close(true);
    }
}
