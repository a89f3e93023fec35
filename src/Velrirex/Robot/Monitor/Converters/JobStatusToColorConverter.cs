/*
 * Picks the brush for a job status from application-wide resources, so each status colour can be
 * restyled by resource key. Each listed status has its own key, with Waiting and Start sharing
 * one. When a lookup misses, or the status is null or has no case, the result is the black brush.
 * ConvertBack throws, so bindings must be one-way.
 */
using System;
using Avalonia.Data.Converters;
using BotTime.DataContract.Robot.Enums;

namespace Velrirex.Robot.Monitor.Converters
{
    internal class JobStatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var status = (JobStatus?)value;

            // Black is kept in its own variable because TryGetResource always assigns its out
            // argument, so color cannot serve as the fallback after a failed lookup.
            var black= Avalonia.Media.Brushes.Black;
            object color = black;
            
            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case JobStatus.Waiting:
                    case JobStatus.Start:
                        // The lookup reads only Application.Current.Resources. A key defined only
                        // in a control's own resources is not found here and gives the black
                        // fallback.
                        if (Avalonia.Application.Current.Resources.TryGetResource("JobWaitingColor", null, out color))
                        {
                            return color;
                        }
                        return black;

                    case JobStatus.Running:
                        if (Avalonia.Application.Current.Resources.TryGetResource("JobRunningColor", null, out color))
                        {
                            return color;
                        }
                        return black;

                    case JobStatus.Paused:
                        if (Avalonia.Application.Current.Resources.TryGetResource("JobPausedColor", null, out color))
                        {
                            return color;
                        }
                        return black;

                    case JobStatus.Failed:
                        if (Avalonia.Application.Current.Resources.TryGetResource("JobFailedColor", null, out color))
                        {
                            return color;
                        }
                        return black;

                    case JobStatus.Success:
                        if (Avalonia.Application.Current.Resources.TryGetResource("JobSuccessColor", null, out color))
                        {
                            return color;
                        }
                        return black;

                    case JobStatus.Aborted:
                        if (Avalonia.Application.Current.Resources.TryGetResource("JobAbortedColor", null, out color))
                        {
                            return color;
                        }
                        return black;
                    case JobStatus.Cancelled:
                        if (Avalonia.Application.Current.Resources.TryGetResource("JobCancelledColor", null, out color))
                        {
                            return color;
                        }
                        return black;

                    default:
                        break;
                }
            }
            // Null and unlisted statuses both reach this return with the black brush.
            return black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }

}
