/*
 * Wraps a lazily fetched Word Application and turns COM failures into null or fallback results.
 * ActiveDocument checks the document count first and returns null when no document is open.
 * MainWindowHandle falls back to the process's main window when Word's active window cannot be
 * read.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using PlaceKit.Interfaces;

namespace PlaceKit.Services;

public sealed class WordHost : IWordHost
{
    private readonly Func<Application> _application;

    public WordHost(Func<Application> application)
    {
        _application = application ?? throw new ArgumentNullException(nameof(application));
    }

    public Document ActiveDocument
    {
        get
        {
            try
            {
                Application application = _application();
                return application.Documents.Count > 0 ? application.ActiveDocument : null;
            }
            catch (COMException)
            {
                return null;
            }
        }
    }

    public IntPtr MainWindowHandle
    {
        get
        {
            try
            {
                return new IntPtr(_application().ActiveWindow.Hwnd);
            }
            catch (COMException)
            {
                return Process.GetCurrentProcess().MainWindowHandle;
            }
        }
    }

    public Document NewDocument()
    {
        // Passing Type.Missing for all four arguments lets Word use its defaults: the Normal
        // template and a visible new document.
        return _application().Documents.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
    }
}
