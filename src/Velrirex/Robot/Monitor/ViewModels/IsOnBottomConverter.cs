/*
 * Maps a nullable bool to a dock side for bindings: true docks at the bottom, while false or null
 * docks at the top, and converting back is not supported.
 */
using System;
using System.Globalization;
using Avalonia.Controls;
using Avalonia.Data.Converters;

namespace Velrirex.Robot.Monitor.ViewModels
{
    internal class IsOnBottomConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool?)value ?? false) ? Dock.Bottom : Dock.Top;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
