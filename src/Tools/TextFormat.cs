/*
 * Builds user-facing message text; Quantity adds a plain "s" for any count but 1, so 0 gives "0
 * markers".
 */
namespace PlaceKit.Tools;

public static class TextFormat
{
    public static string Quantity(int count, string noun)
    {
        return count == 1 ? $"1 {noun}" : $"{count} {noun}s";
    }

    public static string Canceled(int processed, string verb)
    {
        return $"The operation was canceled. Placeholders {verb} so far: {processed}. Press Ctrl+Z in Word to undo them.";
    }
}
