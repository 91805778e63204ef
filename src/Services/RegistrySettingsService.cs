/*
 * Stores per-user preferences as values under a registry key in the current user hive. Load starts
 * from PlaceKitSettings defaults and replaces each value only when the stored one has the expected
 * kind and is valid, so a missing key or any bad value falls back individually. Save writes
 * markers and enum names as strings and flags as DWORD 1 or 0.
 */
using Microsoft.Win32;
using PlaceKit.Interfaces;
using PlaceKit.Models;

namespace PlaceKit.Services
{
    /// <summary>
    /// Per-user preferences are values under "HKEY_CURRENT_USER\Software\BralaNo\PlaceKit".
    /// A marker is read only when it is valid for the wildcard pattern; otherwise the default pattern is
    /// used, so corrupt or future-version values cannot disable placeholder conversion.
    /// </summary>
    public sealed class RegistrySettingsService : ISettingsService
    {
        // The entity in "HKEY_CURRENT_USER\Software" is the developing organization, as for Windows's own keys.
        private const string DefaultKeyPath = @"Software\BralaNo\PlaceKit";

        /// <summary>
        /// Registry value names; renaming one makes existing saved values unreadable.
        /// </summary>
        private const string OpeningMarkerValue = "OpeningMarker";
        private const string ClosingMarkerValue = "ClosingMarker";
        private const string ShowCreateSummaryValue = "ShowCreateSummary";
        private const string OpenEditorAfterCreateValue = "OpenEditorAfterCreate";
        private const string EditorPlacementValue = "EditorPlacement";
        private const string AskAboutEmptyPlaceholdersValue = "AskAboutEmptyPlaceholders";
        private const string EmptyPlaceholderActionValue = "EmptyPlaceholderAction";

        private readonly string _keyPath;

        public RegistrySettingsService()
            : this(DefaultKeyPath)
        {
        }

        internal RegistrySettingsService(string keyPath)
        {
            _keyPath = keyPath;
        }

        /// <summary>
        /// Full key path for display, built from the hive name and the key path.
        /// </summary>
        public string Location
        {
            get { return "HKEY_CURRENT_USER\\" + _keyPath; }
        }

        public PlaceKitSettings Load()
        {
            var settings = new PlaceKitSettings();
            using (var key = Registry.CurrentUser.OpenSubKey(_keyPath))
            {
                // With no key at all, every setting keeps its default.
                if (key == null)
                {
                    return settings;
                }

                settings.OpeningMarker = ReadMarker(key, OpeningMarkerValue, settings.OpeningMarker);
                settings.ClosingMarker = ReadMarker(key, ClosingMarkerValue, settings.ClosingMarker);
                settings.ShowCreateSummary = ReadFlag(key, ShowCreateSummaryValue, settings.ShowCreateSummary);
                settings.OpenEditorAfterCreate = ReadFlag(key, OpenEditorAfterCreateValue, settings.OpenEditorAfterCreate);
                settings.EditorPlacement = ReadEnum(key, EditorPlacementValue, settings.EditorPlacement);
                settings.AskAboutEmptyPlaceholders = ReadFlag(key, AskAboutEmptyPlaceholdersValue, settings.AskAboutEmptyPlaceholders);
                settings.EmptyPlaceholderAction = ReadEnum(key, EmptyPlaceholderActionValue, settings.EmptyPlaceholderAction);
            }

            return settings;
        }

        public void Save(PlaceKitSettings settings)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(_keyPath))
            {
                key.SetValue(OpeningMarkerValue, settings.OpeningMarker, RegistryValueKind.String);
                key.SetValue(ClosingMarkerValue, settings.ClosingMarker, RegistryValueKind.String);
                // Flags are saved as DWORD 1 or 0, the kind ReadFlag accepts.
                key.SetValue(ShowCreateSummaryValue, settings.ShowCreateSummary ? 1 : 0, RegistryValueKind.DWord);
                key.SetValue(OpenEditorAfterCreateValue, settings.OpenEditorAfterCreate ? 1 : 0, RegistryValueKind.DWord);
                key.SetValue(EditorPlacementValue, settings.EditorPlacement.ToString(), RegistryValueKind.String);
                key.SetValue(AskAboutEmptyPlaceholdersValue, settings.AskAboutEmptyPlaceholders ? 1 : 0, RegistryValueKind.DWord);
                key.SetValue(EmptyPlaceholderActionValue, settings.EmptyPlaceholderAction.ToString(), RegistryValueKind.String);
            }
        }

        /// <summary>
        /// A null result from ValidateMarker is taken as valid; any other result, or a value that
        /// is not a string, gives the fallback.
        /// </summary>
        private static string ReadMarker(RegistryKey key, string name, string fallback)
        {
            return key.GetValue(name) is string value
                && PlaceholderPattern.ValidateMarker(value) == null
                ? value
                : fallback;
        }

        /// <summary>
        /// Only a DWORD reads back as an int; any nonzero value means true, and a string such as
        /// "1" falls back.
        /// </summary>
        private static bool ReadFlag(RegistryKey key, string name, bool fallback)
        {
            return key.GetValue(name) is int value ? value != 0 : fallback;
        }

        /// <summary>
        /// Enum.TryParse here matches names with case and also accepts numeric strings; IsDefined
        /// then rejects numbers that are not members, so "7" falls back unless 7 is defined.
        /// </summary>
        private static TEnum ReadEnum<TEnum>(RegistryKey key, string name, TEnum fallback)
            where TEnum : struct
        {
            return key.GetValue(name) is string value
                && System.Enum.TryParse(value, out TEnum parsed)
                && System.Enum.IsDefined(typeof(TEnum), parsed)
                ? parsed
                : fallback;
        }
    }
}
