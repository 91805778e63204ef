/*
 * Code-behind that only loads the window's XAML layout on construction.
 */
using System.Windows;

namespace PlaceKit.Views
{
    public partial class SettingsWindow : Window
    {
        public SettingsWindow()
        {
            InitializeComponent();
        }
    }
}
