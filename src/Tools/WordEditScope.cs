using System;
using Microsoft.Office.Interop.Word;

namespace PlaceKit.Tools;

/// <summary>
/// Wraps a batch of document edits so that Word's undo stack and track-changes setting are restored no matter
/// how the batch ended - including when it is cancelled or fails part way through.
/// </summary>
internal sealed class WordEditScope : IDisposable
{
    private readonly Document _document;
    private readonly Application _application;
    private readonly bool _screenUpdating;
    private readonly bool _resumeTracking;
    private readonly bool _ownsUndoRecord;

    /// <summary>
    /// The order matters: tracking is switched off first, then screen updating, then the undo
    /// record is opened. Dispose undoes them in reverse.
    /// </summary>
    private WordEditScope(Document document, string undoEntryName, bool untracked)
    {
        _document = document;
        _application = document.Application;

        // Tracking is switched back on only if this scope turned it off, so a document that was
        // untracked stays untracked.
        if (untracked && document.TrackRevisions)
        {
            document.TrackRevisions = false;
            _resumeTracking = true;
        }

        _screenUpdating = _application.ScreenUpdating;
        _application.ScreenUpdating = false;

        // When a custom undo entry is already being recorded, this scope must not close it when it ends.
        var undoRecord = _application.UndoRecord;
        // Scopes can nest; only the outermost one opens the undo entry and closes it, so nested
        // edits share one entry.
        if (!undoRecord.IsRecordingCustomRecord)
        {
            undoRecord.StartCustomRecord(undoEntryName);
            _ownsUndoRecord = true;
        }
    }

    /// <summary>
    /// Opens a scope that groups the enclosed edits into one undo entry named <paramref name="undoEntryName"/>.
    /// Pass <paramref name="untracked"/> to switch off track changes for the duration, restoring the
    /// document's own setting when the scope ends.
    /// Dispose the returned scope once the batch has finished - this is what closes the undo entry and turns
    /// tracking back on.
    /// </summary>
    public static WordEditScope Begin(Document document, string undoEntryName, bool untracked = false)
    {
        return new WordEditScope(document, undoEntryName, untracked);
    }

    /// <summary>
    /// The nested finally blocks make sure a failure while closing the undo entry still restores
    /// screen updating and tracking.
    /// </summary>
    public void Dispose()
    {
        try
        {
            if (_ownsUndoRecord)
            {
                _application.UndoRecord.EndCustomRecord();
            }
        }
        finally
        {
            try
            {
                _application.ScreenUpdating = _screenUpdating;
            }
            finally
            {
                if (_resumeTracking)
                {
                    _document.TrackRevisions = true;
                }
            }
        }
    }
}
