/*
 * Turns a job status into localized text from the shared resource class for display in one-way
 * bindings; ConvertBack throws NotSupportedException.
 */
using System;
using Avalonia.Data.Converters;
using BotTime.DataContract.Robot.Enums;

namespace Velrirex.Robot.Monitor.Converters
{
    internal class JobStatusToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Start shares the waiting text; any unlisted status and null have no text.
            var status = (JobStatus?)value;
            // The culture argument from the binding is ignored; the returned text comes from the
            // resource class's properties as they are.
            if (status.HasValue)
            {
                switch (status.Value)
                {
                    // The two cases fall through together, so a job that has just been started
                    // shows the same waiting-queue text until its status changes to Running.
                    case JobStatus.Waiting:
                    case JobStatus.Start:
                        return Localization.Properties.Resource.WorkflowLIbrary_Job_InWaitingQueue;

                    case JobStatus.Running:
                        return Localization.Properties.Resource.WorkflowLIbrary_Job_Running;

                    case JobStatus.Paused:
                        return Localization.Properties.Resource.WorkflowLibrary_Job_Paused;

                    case JobStatus.Failed:
                        return Localization.Properties.Resource.WorkflowLibrary_Job_Failed;

                    case JobStatus.Success:
                        return Localization.Properties.Resource.WorkflowLibrary_Job_Success;

                    case JobStatus.Aborted:
                        return Localization.Properties.Resource.WorkflowLibrary_Job_Aborted;
                    case JobStatus.Cancelled:
                        return Localization.Properties.Resource.WorkflowLibrary_Job_Cancelled;

                    default:
                        break;
                }
            }
            // Reached for null and for statuses without a case, giving an empty label rather than
            // the enum name.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }

}
