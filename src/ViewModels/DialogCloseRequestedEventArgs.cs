/*
 * Carries the result, possibly null, that a dialog view model asks to close with.
 */
using System;

namespace PlaceKit.ViewModels
{
    public sealed class DialogCloseRequestedEventArgs : EventArgs
    {
        public DialogCloseRequestedEventArgs(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }

        public bool? DialogResult { get; }
    }
}
