using System;
using System.Globalization;
using System.Windows.Data;

namespace PlaceKit.ViewModels
{
    /// <summary>
    /// Turns true into false and false into true, both ways, for views that need a flag inverted.
    /// </summary>
    public sealed class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is true);
        }
    }
}
