/*
 * Contract for modal UI: dialog view models shown by instance or by type, message boxes of a
 * MessageKind, yes/no confirmation, and open and save file pickers that return a path.
 */
using PlaceKit.Models;
using PlaceKit.ViewModels;

namespace PlaceKit.Interfaces
{
    public interface IDialogService
    {
        bool? ShowDialog(DialogViewModelBase viewModel);
        bool? ShowDialog<TViewModel>() where TViewModel : DialogViewModelBase;
        void ShowMessage(string title, string message, MessageKind kind);
        bool Confirm(string title, string message);
        string ShowOpenFileDialog(string title, string filter);
        string ShowSaveFileDialog(string title, string filter, string fileName);
    }
}
