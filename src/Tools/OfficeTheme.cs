/*
 * Reads the Office UI theme and the Windows apps light-theme flag from the current user's registry
 * and decides whether Office is drawn dark.
 */
using Microsoft.Win32;

namespace PlaceKit.Tools;

/// <summary>
/// Work out whether the surrounding Office application is drawn with a dark theme.
/// </summary>
internal static class OfficeTheme
{
    private const string OfficeKey = @"HKEY_CURRENT_USER\Software\Microsoft\Office\16.0\Common";
    private const string WindowsKey = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";

    private const int DarkGray = 3;
    private const int Black = 4;
    private const int SystemSetting = 6;

    public static bool IsDark()
    {
        return IsDark(
            Registry.GetValue(OfficeKey, "UI Theme", null) as int?,
            Registry.GetValue(WindowsKey, "AppsUseLightTheme", null) as int?);
    }

    /// <summary>
    /// DarkGray and Black are dark outright; SystemSetting is dark only when the Windows flag is 0.
    /// Missing or non-integer values arrive as null and count as light.
    /// </summary>
    internal static bool IsDark(int? officeTheme, int? appsUseLightTheme)
    {
        return officeTheme is DarkGray or Black
               || (officeTheme == SystemSetting && appsUseLightTheme == 0);
    }
}
