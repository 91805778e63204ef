/*
 * Hosts the WPF EditorView inside a Windows Forms control, filling it and binding the view to the
 * given view model.
 */
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace PlaceKit.Views
{
    public sealed class EditorPaneControl : UserControl
    {
        public EditorPaneControl(object viewModel)
        {
            Controls.Add(new ElementHost
            {
                Dock = DockStyle.Fill,
                Child = new EditorView { DataContext = viewModel }
            });
        }
    }
}
