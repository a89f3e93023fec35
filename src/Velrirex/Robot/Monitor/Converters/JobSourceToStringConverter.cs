/*
 * Turns a job source enum into its localized display text from the shared resource class, for
 * one-way bindings; ConvertBack throws NotSupportedException.
 */
using System;
using Avalonia.Data.Converters;
using BotTime.DataContract.Robot.Enums;

namespace Velrirex.Robot.Monitor.Converters
{
    internal class JobSourceToStringConverter : IValueConverter
    {
        /// <summary>
        /// The culture argument supplied by the binding is not used; the text is whatever the
        /// resource property returns.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The nullable cast lets a null binding value through as "no value", which skips the
            // switch and ends at the empty string below.
            var jobSource = (JobSource?)value;
            if (jobSource.HasValue)
            {
                switch (jobSource.Value)
                {
                    case JobSource.LocalPackage:
                        return Localization.Properties.Resource.JobRecord_JobSource_LocalDgs;

                    case JobSource.ConsolePackage:
                        return Localization.Properties.Resource.JobRecord_JobSource_ConsoleDgs;

                    case JobSource.Console:
                        return Localization.Properties.Resource.JobRecord_JobSource_Console;

                    case JobSource.LocalProject:
                        return Localization.Properties.Resource.JobRecord_JobSource_LocalProject;

                    case JobSource.Marketplace:
                        return Localization.Properties.Resource.JobRecord_JobSource_Marketplace;

                    case JobSource.LocalFile:
                        return Localization.Properties.Resource.JobRecord_JobSource_DgsFile;

                    // A source with no case here also shows as empty text rather than as the enum
                    // name.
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
