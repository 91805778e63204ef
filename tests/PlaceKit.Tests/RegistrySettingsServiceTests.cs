/*
 * Tests the registry settings service under a fresh HKCU subkey for each test instance, covering
 * the defaults, a full save and load, and the fallback for bad stored values. Dispose removes the
 * subkey afterwards.
 */
using System;
using Microsoft.Win32;
using PlaceKit.Models;
using PlaceKit.Services;
using Xunit;

namespace PlaceKit.Tests
{
    public class RegistrySettingsServiceTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form keeps each test instance's values apart from those of other tests and
        /// earlier runs.
        /// </summary>
        private readonly string _keyPath = @"Software\PlaceKitTests\" + Guid.NewGuid().ToString("N");
        private readonly RegistrySettingsService _service;

        public RegistrySettingsServiceTests()
        {
            _service = new RegistrySettingsService(_keyPath);
        }

        /// <summary>
        /// Passing false means no exception when the key was never created, as in the test that
        /// only loads.
        /// </summary>
        public void Dispose() => Registry.CurrentUser.DeleteSubKeyTree(_keyPath, false);

        [Fact]
        public void Load_WithNothingStored_GivesTheDefaults()
        {
            var settings = _service.Load();

            Assert.Equal("{{", settings.OpeningMarker);
            Assert.Equal("}}", settings.ClosingMarker);
            Assert.True(settings.ShowCreateSummary);
            Assert.False(settings.OpenEditorAfterCreate);
            Assert.Equal(EditorPlacement.SidePanel, settings.EditorPlacement);
            Assert.True(settings.AskAboutEmptyPlaceholders);
            Assert.Equal(EmptyPlaceholderAction.KeepMarkers, settings.EmptyPlaceholderAction);
            // Location reports the full path, hive name included.
            Assert.Equal(@"HKEY_CURRENT_USER\" + _keyPath, _service.Location);
        }

        [Fact]
        public void SaveThenLoad_KeepsEverySetting()
        {
            _service.Save(new PlaceKitSettings
            {
                OpeningMarker = "[[",
                ClosingMarker = "]]",
                ShowCreateSummary = false,
                OpenEditorAfterCreate = true,
                EditorPlacement = EditorPlacement.Window,
                AskAboutEmptyPlaceholders = false,
                EmptyPlaceholderAction = EmptyPlaceholderAction.Delete,
            });

            var settings = _service.Load();

            Assert.Equal("[[", settings.OpeningMarker);
            Assert.Equal("]]", settings.ClosingMarker);
            Assert.False(settings.ShowCreateSummary);
            Assert.True(settings.OpenEditorAfterCreate);
            Assert.Equal(EditorPlacement.Window, settings.EditorPlacement);
            Assert.False(settings.AskAboutEmptyPlaceholders);
            Assert.Equal(EmptyPlaceholderAction.Delete, settings.EmptyPlaceholderAction);
        }

        [Fact]
        public void Load_FallsBackForBadStoredValues()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(_keyPath))
            {
                // Each value is bad in a different way: a marker containing a space, a DWORD where
                // text is expected, "no" as a boolean, an undefined placement number and an
                // unknown action name. Each falls back to its default without failing the load.
                key.SetValue("OpeningMarker", "a b");
                key.SetValue("ClosingMarker", 5, RegistryValueKind.DWord);
                key.SetValue("ShowCreateSummary", "no");
                key.SetValue("EditorPlacement", "7");
                key.SetValue("EmptyPlaceholderAction", "Shred");
            }

            var settings = _service.Load();

            Assert.Equal("{{", settings.OpeningMarker);
            Assert.Equal("}}", settings.ClosingMarker);
            Assert.True(settings.ShowCreateSummary);
            Assert.Equal(EditorPlacement.SidePanel, settings.EditorPlacement);
            Assert.Equal(EmptyPlaceholderAction.KeepMarkers, settings.EmptyPlaceholderAction);
        }
    }
}
