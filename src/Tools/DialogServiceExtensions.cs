using System;
using System.Diagnostics;
using PlaceKit.Interfaces;
using PlaceKit.Models;

namespace PlaceKit.Tools;

public static class DialogServiceExtensions
{
    /// <summary>
    /// Runs <paramref name="action"/> on the user's behalf - from a ribbon or menu command - and turns anything
    /// going wrong into a message box instead of letting it escape: an unhandled exception inside a ribbon
    /// handler can otherwise crash Word.
    /// </summary>
    public static void RunAndReportErrors(this IDialogService dialogs, Action action)
    {
        try
        {
            action();
        }
        catch (OperationCanceledException)
        {
            // The user cancelled the work on purpose; there is nothing to report.
        }
        catch (Exception ex)
        {
            // The full exception, with its stack trace, goes to the trace log; the dialog shows
            // only the message.
            Trace.TraceError("PlaceKit: {0}", ex);
            dialogs.ShowMessage("PlaceKit", $"Something went wrong: {ex.Message}", MessageKind.Error);
        }
    }
}
