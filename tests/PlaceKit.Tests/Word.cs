using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using PlaceKit.Interfaces;
using PlaceKit.Models;
using PlaceKit.Services;
using PlaceKit.ViewModels;
using StandInWord;

namespace PlaceKit.Tests
{
    /// <summary>
    /// The stand-in Word with PlaceKit's ribbon view model over it, as the container joins them, with
    /// small fakes of the services that need WPF.
    /// </summary>
    internal sealed class Word : IDisposable
    {
        /// <summary>
        /// A fresh GUID for each harness keeps stored settings apart between tests.
        /// </summary>
        private readonly string _keyPath = @"Software\PlaceKitTests\" + Guid.NewGuid().ToString("N");

        public Word(string text = null)
        {
            Settings = new RegistrySettingsService(_keyPath);
            // The host reads App through a delegate whenever it needs the application.
            var host = new WordHost(() => App);
            // The ribbon receives the same fake instances that are exposed as properties, so tests
            // can read Shown, Messages, Calls and Opened after a ribbon action.
            Ribbon = new RibbonViewModel(host, Placeholders, Settings, Dialogs, Progress, Editors, new GuideService(host),
                ProductInfo.FromAssembly(typeof(ThisAddIn).Assembly), Urls);
            // With no text, Document stays null and tests open their own documents through Open.
            if (text != null)
            {
                Document = Open(text);
            }
        }

        public StandInApplication App { get; } = new StandInApplication();
        public StandInDocument Document { get; }
        public PlaceholderService Placeholders { get; } = new PlaceholderService();
        public RegistrySettingsService Settings { get; }
        public Dialogs Dialogs { get; } = new Dialogs();
        public Progress Progress { get; } = new Progress();
        public Editors Editors { get; } = new Editors();
        public Urls Urls { get; } = new Urls();
        public RibbonViewModel Ribbon { get; }

        public StandInDocument Open(string text)
        {
            // Adds an empty document with all arguments null, then replaces its whole content with
            // the given text.
            var document = (StandInDocument)App.Documents.Add(null, null, null, null);
            document.Content.Text = text;
            return document;
        }

        public PlaceholderOperationResult Create(Document document, string opening = "{{", string closing = "}}")
        {
            // Calls the placeholder service directly with the immediate progress fake and no
            // cancellation, using "{{" and "}}" unless other markers are passed.
            return Placeholders.CreatePlaceholders(document, new PlaceholderPattern(opening, closing), Progress, CancellationToken.None);
        }

        public static List<ContentControl> Controls(Document document)
        {
            // Returns the content controls in the document's main content as a list.
            return document.Content.ContentControls.Cast<ContentControl>().ToList();
        }

        public void Dispose() => Registry.CurrentUser.DeleteSubKeyTree(_keyPath, false);
    }

    internal sealed class Dialogs : IDialogService
    {
        /// <summary>
        /// By default every dialog returns null; tests replace Answer to choose a result per view
        /// model.
        /// </summary>
        public Func<DialogViewModelBase, bool?> Answer { get; set; } = _ => null;
        public List<object> Shown { get; } = new List<object>();
        public List<string> Messages { get; } = new List<string>();

        public bool? ShowDialog(DialogViewModelBase viewModel)
        {
            Shown.Add(viewModel);
            return Answer(viewModel);
        }

        public bool? ShowDialog<TViewModel>() where TViewModel : DialogViewModelBase
        {
            // The generic overload records the type, not an instance, and always returns null.
            Shown.Add(typeof(TViewModel));
            return null;
        }

        public void ShowMessage(string title, string message, MessageKind kind) => Messages.Add(kind + ": " + message);

        /// <summary>
        /// Confirm always answers false, and both file dialogs return null.
        /// </summary>
        public bool Confirm(string title, string message) => false;

        public string ShowOpenFileDialog(string title, string filter) => null;

        public string ShowSaveFileDialog(string title, string filter, string fileName) => null;
    }

    /// <summary>Runs the operation at once.</summary>
    internal sealed class Progress : IProgressService, IProgress<ProgressInfo>
    {
        /// <summary>
        /// Passes itself as the progress sink; Report discards every update.
        /// </summary>
        public T Run<T>(string title, Func<IProgress<ProgressInfo>, CancellationToken, T> operation) => operation(this, CancellationToken.None);

        public void Report(ProgressInfo value)
        {
        }
    }

    internal sealed class Editors : IEditorService
    {
        /// <summary>
        /// When Failure is set, each editor call is still recorded in Calls before the exception is
        /// thrown.
        /// </summary>
        public Exception Failure { get; set; }
        public List<string> Calls { get; } = new List<string>();

        public void Open(Document document) => Record("Open " + document.Name);

        public void Refresh(Document document) => Record("Refresh " + document.Name);

        public void FinalizeDocument(Document document) => Record("Finalize " + document.Name);

        private void Record(string call)
        {
            Calls.Add(call);
            if (Failure != null) throw Failure;
        }
    }

    internal sealed class Urls : IUrlLauncher
    {
        public List<Uri> Opened { get; } = new List<Uri>();

        /// <summary>
        /// URLs are recorded instead of launched.
        /// </summary>
        public void Open(Uri url) => Opened.Add(url);
    }
}
