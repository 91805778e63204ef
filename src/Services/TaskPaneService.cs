/*
 * Creates and tracks one Word custom task pane per editor view model, docked on the right and
 * sized for the window's DPI. Show reuses an existing pane by making it visible, and Hide only
 * hides it. Remove drops the pane from the map and takes it out of Office's pane collection,
 * deferred through the pane control's message loop when possible.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using PlaceKit.Interfaces;
using PlaceKit.Tools;
using PlaceKit.ViewModels;
using PlaceKit.Views;

namespace PlaceKit.Services;

public sealed partial class TaskPaneService : ITaskPaneService
{
    /// <summary>
    /// Pane width in pixels at 96 DPI, scaled by GetDpi in Show.
    /// </summary>
    private const int PaneWidth = 380;
    private const double DefaultDpi = 96;
    private readonly Func<CustomTaskPaneCollection> _taskPanes;
    /// <summary>
    /// Maps each editor to its pane so that Show, Hide and Remove all reach the same instance.
    /// </summary>
    private readonly Dictionary<EditorViewModel, CustomTaskPane> _panes;

    public TaskPaneService(Func<CustomTaskPaneCollection> taskPanes)
    {
        _taskPanes = taskPanes ?? throw new ArgumentNullException(nameof(taskPanes));
        _panes = new Dictionary<EditorViewModel, CustomTaskPane>();
    }

    public void Show(EditorViewModel editor, Microsoft.Office.Interop.Word.Window window)
    {
        if (_panes.TryGetValue(editor, out CustomTaskPane pane))
        {
            pane.Visible = true;
            return;
        }

        pane = _taskPanes().Add(new EditorPaneControl(editor), editor.Title, window);
        pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
        pane.DockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoHorizontal;
        pane.Visible = true;
        // At 144 DPI the width becomes 380 × 144 / 96 = 570.
        pane.Width = (int)Math.Round((PaneWidth * GetDpi(window)) / DefaultDpi);
        _panes.Add(editor, pane);
    }

    public void Hide(EditorViewModel editor)
    {
        if (_panes.TryGetValue(editor, out CustomTaskPane pane))
        {
            pane.Visible = false;
        }
    }

    public void Remove(EditorViewModel editor)
    {
        if (!_panes.TryGetValue(editor, out CustomTaskPane pane))
        {
            return;
        }

        // The entry is removed first, so a later Show creates a fresh pane even if the removal
        // below fails.
        _panes.Remove(editor);
        try
        {
            pane.Visible = false;
            // Removal is posted to the control's message loop. If the control is disposed or has
            // no handle, the catch below removes the pane at once instead.
            pane.Control.BeginInvoke(new Action(() => RemovePane(pane)));
        }
        catch (Exception exception) when (exception is System.Runtime.InteropServices.COMException or ObjectDisposedException or InvalidOperationException)
        {
            RemovePane(pane);
        }
    }

    private void RemovePane(CustomTaskPane pane)
    {
        try
        {
            // COM and disposal errors are swallowed, so removal does not throw in those cases.
            _taskPanes().Remove(pane);
        }
        catch (Exception exception) when (exception is System.Runtime.InteropServices.COMException or ObjectDisposedException)
        {
        }
    }

    private static double GetDpi(Microsoft.Office.Interop.Word.Window window)
    {
        try
        {
            // Where the system lacks GetDpiForWindow, an EntryPointNotFoundException falls back to
            // 96, and a zero result does too.
            uint dpi = NativeMethods.GetDpiForWindow(new IntPtr(window.Hwnd));
            return dpi > 0 ? dpi : DefaultDpi;
        }
        catch (EntryPointNotFoundException)
        {
            return DefaultDpi;
        }
    }
}
