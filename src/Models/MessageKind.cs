/*
 * The kind of message passed to IDialogService.ShowMessage. Information is 0, the default.
 */
namespace PlaceKit.Models
{
    public enum MessageKind
    {
        Information = 0,
        Warning = 1,
        Error = 2,
        Question = 3
    }
}
