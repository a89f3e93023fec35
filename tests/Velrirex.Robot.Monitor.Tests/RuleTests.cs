/*
 * Pins rules that need no window interaction: which action buttons each job status offers, from
 * how many days left the licence expiry notice appears, and what texts and colours the converters
 * produce. The button test is a plain Fact. The other tests run under the Avalonia test
 * application, one of them after starting the monitor so that its store is available.
 */
using System.Globalization;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using BotTime.DataContract.Robot;
using BotTime.DataContract.Robot.Enums;
using Velrirex.Robot.Monitor.Converters;
using Velrirex.Robot.Monitor.Models;
using Velrirex.Robot.Monitor.State;
using Velrirex.Robot.Monitor.ViewModels;
using static Velrirex.Robot.Monitor.Tests.MonitorFixture;

namespace Velrirex.Robot.Monitor.Tests;

public class RuleTests
{
    [Fact]
    public void EachJobStatusOffersItsButtons()
    {
        // Each visible button adds one letter in a fixed order: R run, L open log, C cancel, A
        // abort, P pause, U resume, E progress. For example, "LAPE" means log, abort, pause and
        // progress.
        string Buttons(JobStatus status)
        {
            var record = new JobRecordModel { Status = status };
            return string.Concat(record.BtnRunVisibility ? "R" : "", record.BtnOpenLogVisibility ? "L" : "", record.BtnCancelVisibility ? "C" : "",
                record.BtnAbortVisibility ? "A" : "", record.BtnPauseVisibility ? "P" : "", record.BtnResumeVisibility ? "U" : "",
                record.BtnExecProgressVisibility ? "E" : "");
        }

        Assert.Equal("C", Buttons(JobStatus.Waiting));
        Assert.Equal("LAPE", Buttons(JobStatus.Running));
        Assert.Equal("LAU", Buttons(JobStatus.Paused));
        Assert.Equal("R", Buttons(JobStatus.Aborted));
        Assert.Equal("RL", Buttons(JobStatus.Success));
        Assert.Equal("RL", Buttons(JobStatus.Failed));
        Assert.Equal("RL", Buttons(JobStatus.Cancelled));
        // Start offers no buttons, even though its text is shown as "Waiting".
        Assert.Equal("", Buttons(JobStatus.Start));
    }

    [AvaloniaFact]
    public void TheLicenceExpiryNoticeShowsFromThirtyDaysLeft()
    {
        // Each NoticeWith call replaces the store's activation info and then builds a new
        // HomeViewModel, so the notice reflects the info just set.
        Start(Data());
        bool NoticeWith(int leftDays)
        {
            DataStore.GetInstance().ActivateInfo = new ActivateInfo(new ActivateInfoDto
            {
                Type = BotTime.DataContract.Robot.ActivateType.Local,
                License = new LicenseDto { ActivateDate = DateTime.Today, ExpireDate = DateTime.Today.AddDays(leftDays) }
            });
            return new HomeViewModel().IsShowLicenseExpireInfo;
        }

        // The limit is inclusive: 30 days left shows the notice and 31 does not.
        Assert.True(NoticeWith(30));
        Assert.False(NoticeWith(31));
    }

    [AvaloniaFact]
    public void ConvertersGiveTheTextsAndColoursOfJobs()
    {
        // Converts with the invariant culture and no parameter, asking for a result of type
        // object.
        object Convert(Avalonia.Data.Converters.IValueConverter converter, object value) =>
            converter.Convert(value, typeof(object), null, CultureInfo.InvariantCulture);

        Assert.Equal("Waiting", Convert(new JobStatusToStringConverter(), JobStatus.Start));
        Assert.Equal("Cancelled", Convert(new JobStatusToStringConverter(), JobStatus.Cancelled));
        // Both null and None give an empty string.
        Assert.Equal("", Convert(new JobStatusToStringConverter(), null));
        Assert.Equal("", Convert(new JobStatusToStringConverter(), JobStatus.None));
        Assert.Equal(Color.Parse("#FF9F2B"), ((ISolidColorBrush)Convert(new JobStatusToColorConverter(), JobStatus.Start)).Color);
        Assert.Equal(Color.Parse("#F04134"), ((ISolidColorBrush)Convert(new JobStatusToColorConverter(), JobStatus.Failed)).Color);
        // A status with no colour of its own falls back to black.
        Assert.Equal(Brushes.Black, Convert(new JobStatusToColorConverter(), JobStatus.None));
        Assert.Equal("Package file", Convert(new JobSourceToStringConverter(), JobSource.LocalFile));
        Assert.Equal("Console", Convert(new TaskSchedulerSourceToStringConverter(), TaskSchedulerSource.Console));
        // The format is "yyyy/MM/dd HH:mm:ss" on a 24-hour clock, so 14:05:09 keeps its hour.
        Assert.Equal("2024/03/02 14:05:09", Convert(new DateTimeToStringConverter(), new DateTime(2024, 3, 2, 14, 5, 9)));
    }
}
