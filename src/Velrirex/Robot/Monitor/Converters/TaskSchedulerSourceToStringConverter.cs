/*
 * Turns a scheduled task's source, local or console, into localized display text for one-way
 * bindings. Null or any other value shows as empty text, and ConvertBack throws
 * NotSupportedException.
 */
using System;
using Avalonia.Data.Converters;
using BotTime.DataContract.Robot.Enums;
using Velrirex.Robot.Monitor.Models;

namespace Velrirex.Robot.Monitor.Converters
{
    /// <summary>
    /// 计划任务的来源
    /// </summary>
    internal class TaskSchedulerSourceToStringConverter : IValueConverter
    {
        /// <summary>
        /// The culture argument is not used; the text is whatever the resource property yields.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var source = (TaskSchedulerSource?)value;
            if (source.HasValue)
            {
                switch (source.Value)
                {
                    case TaskSchedulerSource.Local:
                        return Localization.Properties.Resource.GlobalSchedulerPage_Source_Local;

                    case TaskSchedulerSource.Console:
                        return Localization.Properties.Resource.GlobalSchedulerPage_Source_Console;

                    default:
                        break;
                }
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
