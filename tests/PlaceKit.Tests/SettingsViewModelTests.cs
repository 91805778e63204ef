/*
 * Tests the settings dialog's view model against a real registry-backed settings service. Each
 * test gets its own random key under HKEY_CURRENT_USER, and Dispose deletes it afterwards. The
 * tests check that field validation blocks saving, that Save writes the form and closes the dialog
 * with true, that the radio-style properties cannot be unset, and that Reset and Cancel leave the
 * stored settings alone.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;
using PlaceKit.Models;
using PlaceKit.Services;
using PlaceKit.ViewModels;
using Xunit;

namespace PlaceKit.Tests
{
    public class SettingsViewModelTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh GUID key and never
        /// reads settings another test saved.
        /// </summary>
        private readonly string _keyPath = @"Software\PlaceKitTests\" + Guid.NewGuid().ToString("N");
        private readonly RegistrySettingsService _service;
        private readonly SettingsViewModel _viewModel;

        public SettingsViewModelTests()
        {
            _service = new RegistrySettingsService(_keyPath);
            _viewModel = new SettingsViewModel(_service);
        }

        /// <summary>
        /// Passing false lets the delete succeed even when a test never saved anything and the key
        /// was never created.
        /// </summary>
        public void Dispose() => Registry.CurrentUser.DeleteSubKeyTree(_keyPath, false);

        [Fact]
        public void InvalidMarker_ReportsItsErrorAndBlocksSave()
        {
            // The value contains a space, so the error appears under ClosingMarker only, and the
            // preview shows "-" in place of a sample.
            _viewModel.ClosingMarker = "] ]";

            Assert.Equal("Spaces are not allowed.", ((IDataErrorInfo)_viewModel)[nameof(SettingsViewModel.ClosingMarker)]);
            Assert.Null(((IDataErrorInfo)_viewModel)[nameof(SettingsViewModel.OpeningMarker)]);
            Assert.Equal("-", _viewModel.Preview);
            Assert.False(_viewModel.SaveCommand.CanExecute(null));
        }

        [Fact]
        public void Save_StoresTheFormAndClosesWithTrue()
        {
            bool? result = null;
            // result stays null unless CloseRequested is raised, so Assert.True(result) also
            // proves that the close event fired.
            _viewModel.CloseRequested += (_, e) => result = e.DialogResult;
            _viewModel.OpeningMarker = "<<";
            _viewModel.ClosingMarker = ">>";
            _viewModel.OpenInWindow = true;
            _viewModel.AskAboutEmptyPlaceholders = false;
            _viewModel.DeleteEmptyPlaceholders = true;

            Assert.Equal("<<Client name>>", _viewModel.Preview);
            // The test expects the empty-placeholder action to be selectable once asking about
            // empty placeholders is turned off.
            Assert.True(_viewModel.CanChooseEmptyPlaceholderAction);
            _viewModel.SaveCommand.Execute(null);

            var stored = _service.Load();
            Assert.True(result);
            Assert.Equal("<<", stored.OpeningMarker);
            Assert.Equal(">>", stored.ClosingMarker);
            Assert.Equal(EditorPlacement.Window, stored.EditorPlacement);
            Assert.False(stored.AskAboutEmptyPlaceholders);
            Assert.Equal(EmptyPlaceholderAction.Delete, stored.EmptyPlaceholderAction);
        }

        [Fact]
        public void RadioButtons_IgnoreUnchecking()
        {
            // Assigning false is ignored, and both properties remain true afterwards.
            _viewModel.OpenInSidePanel = false;
            _viewModel.KeepEmptyPlaceholdersAsMarkers = false;

            Assert.True(_viewModel.OpenInSidePanel);
            Assert.True(_viewModel.KeepEmptyPlaceholdersAsMarkers);
        }

        [Fact]
        public void ResetAndCancel_StoreNothing()
        {
            // Non-default values are stored first, so the test can tell that Reset changes only
            // the form: the store still holds "[[" after Cancel.
            _service.Save(new PlaceKitSettings { OpeningMarker = "[[", ShowCreateSummary = false });
            var viewModel = new SettingsViewModel(_service);
            bool? result = null;
            viewModel.CloseRequested += (_, e) => result = e.DialogResult;

            // The test expects CanChooseAutoOpen to turn false once Reset sets ShowCreateSummary
            // back to true.
            Assert.True(viewModel.CanChooseAutoOpen);
            viewModel.ResetCommand.Execute(null);
            Assert.Equal("{{", viewModel.OpeningMarker);
            Assert.True(viewModel.ShowCreateSummary);
            Assert.False(viewModel.CanChooseAutoOpen);
            viewModel.CancelCommand.Execute(null);

            // Cancel closes with false, and the stored opening marker proves that Reset did not
            // save.
            Assert.False(result);
            Assert.Equal("[[", _service.Load().OpeningMarker);
        }
    }
}
