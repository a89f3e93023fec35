/*
 * Builds the sub-page sets that the menu entries show. Each property returns a new Pages whose
 * pages are wrapped in Lazy, so nothing is built or queried until a page is first shown. The job
 * record and scheduler pages are ListPages whose loaders call MonitorContactorWrapper.Instance
 * each time the page is selected.
 */
using Avalonia.Controls;
using Avalonia.Data;
using BotTime.DataContract.Robot;
using BotTime.DataContract.Robot.Enums;
using Velrirex.Robot.Localization.Properties;
using Velrirex.Robot.Monitor.Converters;
using Velrirex.Robot.Monitor.Models;
using Velrirex.Robot.Monitor.Views.WorkflowPages;

namespace Velrirex.Robot.Monitor.Views.RobotPages;

/// <summary>
/// The sub-pages of each menu entry; every read gives a new set, so a refresh rebuilds them.
/// </summary>
public static class RobotPages
{
    public static Pages PackagePages => new()
    {
        Page(RobotPage.PackageLocal, Resource.PackagePage_Title_Local, () => new LocalWorkflowPage())
    };

    /// <summary>
    /// JobRecordPage needs a lambda because its params parameter keeps the method group from
    /// converting to Func&lt;UserControl&gt;. SchedulerPage has no parameters and converts
    /// directly.
    /// </summary>
    public static Pages JobRecordPages => new()
    {
        Page(RobotPage.JobRecord, Resource.JobRecordPage_Title, () => JobRecordPage()),
        Page(RobotPage.Scheduler, Resource.SchedulerPage_Title, SchedulerPage)
    };

    /// <summary>
    /// The same list as the job record page, limited to Running records.
    /// </summary>
    public static Pages RunningPages => new()
    {
        Page(RobotPage.Running, Resource.RunningPage_Title, () => JobRecordPage(JobStatus.Running))
    };

    public static Pages SettingPages => new()
    {
        Page(RobotPage.SettingActivateStatus, Resource.SettingPage_Title_ActivateStatus, () => new ActivateStatusPage())
    };

    private static PageModel Page(RobotPage key, string name, Func<UserControl> create)
    {
        return new PageModel { Key = key, Name = name, Page = new Lazy<UserControl>(create) };
    }

    /// <summary>
    /// The job records of the given statuses, all of them when none is given, newest first.
    /// </summary>
    private static UserControl JobRecordPage(params JobStatus[] statuses)
    {
        // With no statuses the request carries an empty Status list. Only Data is checked, not
        // Success, so a response without data gives an empty list.
        return new ListPage(
            () => MonitorContactorWrapper.Instance.GetJobRecords(new GetJobRecordsRequest
            {
                Status = statuses.ToList(),
                OrderByField = "JobRecordStartTime",
                OrderByDescending = true
            }).Data?.Select(r => new JobRecordModel(r)) ?? Enumerable.Empty<JobRecordModel>(),
            new Binding(nameof(JobRecordModel.Source)) { Converter = new JobSourceToStringConverter() },
            new Binding(nameof(JobRecordModel.Name)),
            new Binding(nameof(JobRecordModel.Version)),
            new Binding(nameof(JobRecordModel.Status)) { Converter = new JobStatusToStringConverter() },
            new Binding(nameof(JobRecordModel.StartTime)) { Converter = new DateTimeToStringConverter() });
    }

    private static UserControl SchedulerPage()
    {
        // Unlike DataStore's next task, every scheduled task is listed, past ones included, in the
        // order the service returns them.
        return new ListPage(
            () => MonitorContactorWrapper.Instance.GetTaskSchedulers().Select(t => new TaskSchedulerModel(t)),
            new Binding(nameof(TaskSchedulerModel.Name)),
            new Binding(nameof(TaskSchedulerModel.Source)) { Converter = new TaskSchedulerSourceToStringConverter() },
            new Binding(nameof(TaskSchedulerModel.PackageName)),
            new Binding(nameof(TaskSchedulerModel.StartTime)) { Converter = new DateTimeToStringConverter() });
    }
}
