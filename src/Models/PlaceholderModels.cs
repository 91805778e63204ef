/*
 * Reports placeholder scans and bulk operations, and sets the rules for finding placeholders in
 * text. PlaceholderPattern validates an opening and a closing marker, counts marked spans with a
 * lazy regex, and extracts a trimmed name from one marked span. It also renders the markers as a
 * Word wildcard search. PlaceholderTag maps names to and from prefixed tag strings.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PlaceKit.Models;

public sealed class PlaceholderInfo
{
    public PlaceholderInfo(string name, string value, int occurrences, bool hasMixedValues)
    {
        Name = name;
        Value = value;
        Occurrences = occurrences;
        HasMixedValues = hasMixedValues;
    }

    public string Name { get; }

    public string Value { get; }

    public int Occurrences { get; }

    public bool HasMixedValues { get; }
}

public sealed class PlaceholderOperationResult
{
    public PlaceholderOperationResult(int processed, int skipped, bool wasCanceled)
    {
        Processed = processed;
        Skipped = skipped;
        WasCanceled = wasCanceled;
    }

    public int Processed { get; }

    public int Skipped { get; }

    public bool WasCanceled { get; }
}

public sealed class PlaceholderPattern
{
    public const int MaxMarkerLength = 10;
    public const int MaxNameLength = 128;
    /// <summary>
    /// The lazy .*? stops at the first closing marker, so "{{a}} {{b}}" counts as two spans;
    /// Singleline lets a span cross line breaks.
    /// </summary>
    private readonly Regex _candidates;
    /// <summary>
    /// Characters that EscapeWildcards prefixes with a backslash for Word's wildcard search.
    /// </summary>
    private const string WordWildcardCharacters = @"[](){}<>?*!@\-";

    public PlaceholderPattern(string opening, string closing)
    {
        // The opening marker is checked first, so its error is the one reported when both markers
        // are invalid.
        string error = ValidateMarker(opening) ?? ValidateMarker(closing);
        if (error != null)
        {
            throw new ArgumentException(error);
        }

        Opening = opening;
        Closing = closing;
        _candidates = new Regex(
            Regex.Escape(opening) + ".*?" + Regex.Escape(closing),
            RegexOptions.Singleline | RegexOptions.CultureInvariant);
    }

    public static PlaceholderPattern Default { get; } = new("{{", "}}");

    public string Opening { get; }

    public string Closing { get; }

    public static string ValidateMarker(string marker)
    {
        if (string.IsNullOrEmpty(marker))
        {
            return "Enter a marker.";
        }

        if (marker.Length > MaxMarkerLength)
        {
            return $"Use at most {MaxMarkerLength} characters.";
        }

        if (marker.Any(c => char.IsWhiteSpace(c) || char.IsControl(c)))
        {
            return "Spaces are not allowed.";
        }

        return null;
    }

    public string Format(string name)
    {
        return Opening + name + Closing;
    }

    public bool TryGetName(string markedText, out string name)
    {
        name = null;
        // The length check keeps overlapping markers from giving Substring a negative length: with
        // markers "ab" and "ba", "aba" starts and ends correctly but is shorter than 4.
        if (markedText == null ||
            markedText.Length < Opening.Length + Closing.Length ||
            !markedText.StartsWith(Opening, StringComparison.Ordinal) ||
            !markedText.EndsWith(Closing, StringComparison.Ordinal))
        {
            return false;
        }

        string raw = markedText.Substring(
            Opening.Length,
            markedText.Length - Opening.Length - Closing.Length);
        // Surrounding spaces are dropped, so "{{ Name }}" gives "Name". Names that are blank,
        // longer than MaxNameLength, contain either marker or hold control characters are refused.
        string candidate = raw.Trim();
        if (candidate.Length == 0 ||
            candidate.Length > MaxNameLength ||
            candidate.Contains(Opening) ||
            candidate.Contains(Closing) ||
            candidate.Any(char.IsControl))
        {
            return false;
        }

        name = candidate;
        return true;
    }

    public int CountCandidates(string text)
    {
        return string.IsNullOrEmpty(text) ? 0 : _candidates.Matches(text).Count;
    }

    public string ToWordWildcards()
    {
        // With the default markers this yields "\{\{*\}\}".
        return EscapeWildcards(Opening) + "*" + EscapeWildcards(Closing);
    }

    private static string EscapeWildcards(string text)
    {
        var builder = new StringBuilder(text.Length * 2);
        foreach (char c in text)
        {
            // Word treats ^ as the prefix for its special characters, so a literal caret is
            // written as ^^.
            if (c == '^')
            {
                builder.Append("^^");
                continue;
            }

            if (WordWildcardCharacters.IndexOf(c) >= 0)
            {
                builder.Append('\\');
            }

            builder.Append(c);
        }
        return builder.ToString();
    }
}

public static class PlaceholderTag
{
    public const string Prefix = "PlaceKit-";

    public static string Create(string name)
    {
        return Prefix + name;
    }

    public static bool TryGetName(string tag, out string name)
    {
        // The strict length check refuses the bare prefix, so a returned name always has at least
        // one character.
        if (tag != null && tag.Length > Prefix.Length && tag.StartsWith(Prefix, StringComparison.Ordinal))
        {
            name = tag.Substring(Prefix.Length);
            return true;
        }

        name = null;
        return false;
    }
}
