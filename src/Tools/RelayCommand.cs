/*
 * Adapts delegates to WPF's ICommand, with an optional enablement check that means enabled when it
 * is absent.
 */
using System;
using System.Windows.Input;

namespace PlaceKit.Tools;

public sealed class RelayCommand : ICommand
{
    private readonly Action _execute;
    private readonly Func<bool> _canExecute;

    public RelayCommand(Action execute, Func<bool> canExecute = null)
    {
        // A null execute action fails at construction rather than on the first click.
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public event EventHandler CanExecuteChanged
    {
        // Forwarding to CommandManager.RequerySuggested lets WPF re-query CanExecute on its own
        // input and focus changes, so this class has no method to raise the event.
        add => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }

    public bool CanExecute(object parameter)
    {
        return _canExecute?.Invoke() ?? true;
    }

    public void Execute(object parameter)
    {
        _execute();
    }
}

public sealed class RelayCommand<T> : ICommand
{
    private readonly Action<T> _execute;
    private readonly Func<T, bool> _canExecute;

    public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public event EventHandler CanExecuteChanged
    {
        add => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }

    public bool CanExecute(object parameter)
    {
        return _canExecute?.Invoke(Cast(parameter)) ?? true;
    }

    public void Execute(object parameter)
    {
        _execute(Cast(parameter));
    }

    private static T Cast(object parameter)
    {
        // A parameter that is not a T becomes default(T): passing a string or null to
        // RelayCommand<int> yields 0.
        return parameter is T value ? value : default;
    }
}
