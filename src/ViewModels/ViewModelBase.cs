/*
 * Base for view-models that raise PropertyChanged; called with no argument, CallerMemberName fills
 * in the calling property's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PlaceKit.ViewModels;

public abstract class ViewModelBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
