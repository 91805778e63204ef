/*
 * Code-behind for the editor view; FocusSearch moves keyboard focus to its search box.
 */
using System.Windows.Controls;

namespace PlaceKit.Views
{
    public partial class EditorView : UserControl
    {
        public EditorView()
        {
            InitializeComponent();
        }

        public void FocusSearch()
        {
            SearchBox.Focus();
        }
    }
}
