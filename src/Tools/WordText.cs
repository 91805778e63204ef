using System;

namespace PlaceKit.Tools;

/// <summary>
/// Conversion between the line-break characters Word uses inside a line (vertical tab) and the platform's
/// ordinary line endings, so text typed into the editor's multiline boxes round-trips through a document.
/// </summary>
public static class WordText
{
    private const string LineBreak = "\v";

    public static string ToDisplay(string wordText)
    {
        // Word's paragraph mark "\r" and manual break "\v" both become NewLine. Example: "a\rb\vc"
        // becomes "a", "b" and "c" on separate lines. Because of this, paragraphs come back as
        // manual breaks through ToWord.
        return (wordText ?? string.Empty).Replace("\r", LineBreak).Replace(LineBreak, Environment.NewLine);
    }

    public static string ToWord(string displayText)
    {
        // CRLF, lone CR and LF are first normalised to LF, so each ending becomes exactly one
        // "\v".
        return (displayText ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", LineBreak);
    }
}
