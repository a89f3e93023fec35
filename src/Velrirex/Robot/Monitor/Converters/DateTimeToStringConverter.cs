/*
 * Formats a DateTime binding value as year/month/day with 24-hour time in invariant culture, so
 * the text looks the same on every locale. Any other value, null included, shows as empty text,
 * and ConvertBack throws.
 */
using System;
using Avalonia.Data.Converters;

namespace Velrirex.Robot.Monitor.Converters
{
    internal class DateTimeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DateTime dateTime)
            {
                return dateTime.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }

}
