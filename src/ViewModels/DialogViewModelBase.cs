/*
 * Base for dialog view models. It holds a fixed title and a CanClose check that allows closing
 * unless overridden. Its Close helper raises CloseRequested with the dialog result for any
 * listener.
 */
using System;

namespace PlaceKit.ViewModels
{
    public abstract class DialogViewModelBase : ViewModelBase
    {
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        protected DialogViewModelBase(string title)
        {
            Title = title;
        }

        public string Title { get; }

        public virtual bool CanClose()
        {
            return true;
        }

        protected void Close(bool? dialogResult)
        {
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(dialogResult));
        }
    }
}
