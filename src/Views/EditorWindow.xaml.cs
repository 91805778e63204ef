/*
 * Window hosting the editor; once loaded, focus moves to the search box.
 */
using System.Windows;

namespace PlaceKit.Views
{
    public partial class EditorWindow : Window
    {
        public EditorWindow()
        {
            InitializeComponent();
            Loaded += (sender, e) => Editor.FocusSearch();
        }
    }
}
