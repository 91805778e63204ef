/*
 * Shows modal WPF dialogs by looking up a window factory for the view-model's exact runtime type,
 * binding the view-model as DataContext and running the window modally. A stack of open dialogs
 * lets nested dialogs and WinForms file pickers be owned by the innermost open dialog, falling
 * back to Word's main window handle and then to centring on the screen. Closing is a handshake:
 * the view-model raises CloseRequested, which sets the window's DialogResult or closes it, while
 * closes the user starts are first checked with the view-model's CanClose.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using PlaceKit.Interfaces;
using PlaceKit.Models;
using PlaceKit.ViewModels;
using PlaceKit.Views;
using WinForms = System.Windows.Forms;

namespace PlaceKit.Services;

public sealed class DialogService : IDialogService
{
    /// <summary>
    /// Keys are matched against GetType(), so a subclass of a registered view-model has no view and
    /// ShowDialog throws; each call builds a fresh window.
    /// </summary>
    private static readonly Dictionary<Type, Func<System.Windows.Window>> Views = new()
    {
        [typeof(MessageViewModel)] = static () => new MessageWindow(),
        [typeof(CreateSummaryViewModel)] = static () => new CreateSummaryWindow(),
        [typeof(EmptyPlaceholdersViewModel)] = static () => new EmptyPlaceholdersWindow(),
        [typeof(EditorViewModel)] = static () => new EditorWindow(),
        [typeof(SettingsViewModel)] = static () => new SettingsWindow(),
        [typeof(AboutViewModel)] = static () => new AboutWindow(),
    };

    private readonly IWordHost _wordHost;
    private readonly IServiceProvider _services;
    /// <summary>
    /// The top of the stack is the innermost modal dialog; each ShowDialog call pushes before
    /// showing and pops in its finally block, so the depth equals the nesting.
    /// </summary>
    private readonly Stack<System.Windows.Window> _openDialogs = new();

    public DialogService(IWordHost wordHost, IServiceProvider services)
    {
        _wordHost = wordHost;
        _services = services;
    }

    public bool? ShowDialog<TViewModel>() where TViewModel : DialogViewModelBase
    {
        return ShowDialog(_services.GetRequiredService<TViewModel>());
    }

    public bool? ShowDialog(DialogViewModelBase viewModel)
    {
        if (!Views.TryGetValue(viewModel.GetType(), out var createView))
        {
            throw new InvalidOperationException($"No view is registered for {viewModel.GetType().Name}.");
        }

        var window = createView();
        window.DataContext = viewModel;
        // Called before the push, so a nested dialog is owned by the dialog below it rather than
        // by itself.
        SetOwner(window);

        var closeRequested = false;
        void OnCloseRequested(object sender, DialogCloseRequestedEventArgs e)
        {
            closeRequested = true;
            if (e.DialogResult.HasValue)
            {
                // Setting DialogResult on a modally shown WPF window closes it; closeRequested is
                // already true, so OnClosing lets the close through without asking CanClose.
                window.DialogResult = e.DialogResult;
            }
            else
            {
                window.Close();
            }
        }

        void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // CanClose is only consulted for a close the view-model has not asked for itself.
            e.Cancel = !closeRequested && !viewModel.CanClose();
        }

        viewModel.CloseRequested += OnCloseRequested;
        window.Closing += OnClosing;
        _openDialogs.Push(window);

        try
        {
            return window.ShowDialog();
        }
        finally
        {
            // Runs even when ShowDialog throws, so the owner stack and the view-model's event
            // subscriptions do not outlive the window.
            _openDialogs.Pop();
            window.Closing -= OnClosing;
            viewModel.CloseRequested -= OnCloseRequested;
        }
    }

    public void ShowMessage(string title, string message, MessageKind kind)
    {
        ShowDialog(new MessageViewModel(title, message, kind));
    }

    public bool Confirm(string title, string message)
    {
        // Both false and null (closed without a result) count as not confirmed.
        return ShowDialog(new MessageViewModel(title, message, MessageKind.Question)) == true;
    }

    public string ShowOpenFileDialog(string title, string filter)
    {
        using var dialog = new WinForms.OpenFileDialog { Title = title, Filter = filter };
        return dialog.ShowDialog(FileDialogOwner()) == WinForms.DialogResult.OK ? dialog.FileName : null;
    }

    public string ShowSaveFileDialog(string title, string filter, string fileName)
    {
        using var dialog = new WinForms.SaveFileDialog { Title = title, Filter = filter, FileName = fileName };
        return dialog.ShowDialog(FileDialogOwner()) == WinForms.DialogResult.OK ? dialog.FileName : null;
    }

    private sealed class WindowHandle : WinForms.IWin32Window
    {
        public WindowHandle(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    private WinForms.IWin32Window FileDialogOwner()
    {
        // Mirrors SetOwner: the handle of the innermost WPF dialog, else Word's main window
        // handle.
        var handle = _openDialogs.Count > 0
            ? new System.Windows.Interop.WindowInteropHelper(_openDialogs.Peek()).Handle
            : _wordHost.MainWindowHandle;
        return new WindowHandle(handle);
    }

    private void SetOwner(System.Windows.Window window)
    {
        if (_openDialogs.Count > 0)
        {
            window.Owner = _openDialogs.Peek();
            return;
        }

        var mainWindow = _wordHost.MainWindowHandle;
        if (mainWindow != IntPtr.Zero)
        {
            // A WPF Owner must be a WPF Window, so the Win32 owner handle is set through the
            // interop helper instead.
            new System.Windows.Interop.WindowInteropHelper(window) { Owner = mainWindow };
            return;
        }

        window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
    }
}
