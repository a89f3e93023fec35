/*
 * Maps a nullable bool binding to a dock side: true docks at the bottom, while false or null docks
 * at the top. ConvertBack throws, so bindings that use it must be one-way.
 */
using System;
using Avalonia.Data.Converters;
using Avalonia.Controls;

namespace Velrirex.Robot.Monitor.Converters
{
    internal class IsOnBottomConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (bool?)value == true ? Dock.Bottom : Dock.Top;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }

}
