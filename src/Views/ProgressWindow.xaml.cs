/*
 * Progress window that refuses any close it did not start itself. Such an attempt is cancelled and
 * runs the view model's cancel command when it can execute. CloseFromHost sets a flag so the
 * host's own close goes through.
 */
using System.ComponentModel;
using System.Windows;
using PlaceKit.ViewModels;

namespace PlaceKit.Views
{
    public partial class ProgressWindow : Window
    {
        private bool _closingFromHost;

        public ProgressWindow()
        {
            InitializeComponent();
        }

        internal void CloseFromHost()
        {
            _closingFromHost = true;
            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!_closingFromHost)
            {
                e.Cancel = true;
                if (DataContext is ProgressViewModel vm && vm.CancelCommand.CanExecute(null))
                {
                    vm.CancelCommand.Execute(null);
                }
            }

            base.OnClosing(e);
        }
    }
}
