/*
 * Holds the user's placeholder markers, editor display choices and empty-placeholder handling.
 * CreatePattern turns the two stored markers into a PlaceholderPattern, which throws
 * ArgumentException if either marker is invalid.
 */
namespace PlaceKit.Models;

public sealed class PlaceKitSettings
{
    public string OpeningMarker { get; set; } = PlaceholderPattern.Default.Opening;

    public string ClosingMarker { get; set; } = PlaceholderPattern.Default.Closing;

    public bool OpenEditorAfterCreate { get; set; }

    public bool ShowCreateSummary { get; set; } = true;

    public EditorPlacement EditorPlacement { get; set; }

    public bool AskAboutEmptyPlaceholders { get; set; } = true;

    public EmptyPlaceholderAction EmptyPlaceholderAction { get; set; }

    public PlaceholderPattern CreatePattern()
    {
        return new PlaceholderPattern(OpeningMarker, ClosingMarker);
    }
}
