/*
 * Keeps one shared snapshot of the robot's state for the monitor's views, read through
 * MonitorContactorWrapper. Create builds the single instance. That instance reads the machine code
 * once, loads everything with Reload, and then hooks the wrapper's change event so that later
 * reloads are posted to the UI thread. Reload fetches each value in turn and compares it with the
 * one held. Only when they differ does it store the value and raise that value's event. Views
 * attach after construction, so they read the properties for the first state and use the events
 * for later changes.
 */
using Avalonia.Threading;
using BotTime.DataContract.Robot;
using BotTime.DataContract.Robot.Enums;
using Velrirex.Robot.Common;
using Velrirex.Robot.Monitor.Models;

namespace Velrirex.Robot.Monitor.State;

/// <summary>
/// What the monitor knows of the robot, read from the robot service. It is read again on the UI
/// thread whenever the service reports a change, and each event is raised there when its value
/// has changed.
/// </summary>
public class DataStore
{
    /// <summary>
    /// Each call to Create replaces it.
    /// </summary>
    private static DataStore _instance;

    private readonly MonitorContactorWrapper _wrapper;

    private ActivateInfo _activateInfo;

    /// <summary>
    /// Starts at -1 so that any count of zero or more differs on the first Reload.
    /// </summary>
    private int _localPackageCount = -1;

    public event EventHandler<string> RobotNameUpdated;

    public event EventHandler OnLocalPackageRefreshed;

    public event EventHandler ActivationUpdated;

    public event EventHandler<RobotConnectionStatus> RobotConnectionStatusUpdated;

    public event EventHandler<RobotBindConfigModel> RobotBindConfigUpdated;

    public event EventHandler<TaskSchedulerModel> NextTaskSchedulerUpdated;

    public event EventHandler<bool> RunningJobChanged;

    private DataStore(MonitorContactorWrapper wrapper)
    {
        _wrapper = wrapper;
        MachineCode = wrapper.GetMachineCode();
        // Runs before the subscription below and before any caller can attach handlers, so the
        // events this first load raises reach nobody.
        Reload();
        // The wrapper raises its event off the UI thread. Posting moves Reload, and with it every
        // event the store raises, onto the UI thread, where reloads run one after another.
        wrapper.JobRecordUpdateReceivedHandler += () => Dispatcher.UIThread.Post(Reload);
    }

    /// <summary>
    /// Null until Create has run; App.CreateMainWindow calls Create before building the window.
    /// </summary>
    public static DataStore GetInstance()
    {
        return _instance;
    }

    public static DataStore Create(MonitorContactorWrapper wrapper)
    {
        return _instance = new DataStore(wrapper);
    }

    public string RobotName { get; private set; }

    public string MachineCode { get; }

    /// <summary>
    /// False at start, so a first report of false raises no RobotConnectionStatusUpdated.
    /// </summary>
    public bool IsConnectingToConsole { get; private set; }

    public RobotBindConfigModel BindConfig { get; private set; }

    public TaskSchedulerModel NextTaskScheduler { get; private set; }

    public JobRecordModel RunningJob { get; private set; }

    public bool HasRunningJob => RunningJob != null;

    /// <summary>
    /// The activation the robot service reports; setting it raises ActivationUpdated.
    /// </summary>
    public ActivateInfo ActivateInfo
    {
        get => _activateInfo;
        set
        {
            _activateInfo = value;
            ActivationUpdated?.Invoke(this, EventArgs.Empty);
        }
    }

    public bool IsActivated => IsLocalActivated || IsConsoleActivated;

    public bool IsLocalActivated => ActivateInfo?.Type == Models.ActivateType.Local;

    public bool IsConsoleActivated => ActivateInfo?.Type == Models.ActivateType.Console;

    public LicenseModel LicenseInfo => ActivateInfo?.License;

    /// <summary>
    /// Community while no activation info is held.
    /// </summary>
    public Sku Sku => ActivateInfo?.Sku ?? Sku.Community;

    public void Reload()
    {
        var robotName = _wrapper.GetRobotName();
        // RobotName starts null, so the first non-null name is always stored.
        if (robotName != RobotName)
        {
            RobotName = robotName;
            RobotNameUpdated?.Invoke(this, robotName);
        }

        var activateInfo = new ActivateInfo(_wrapper.GetActivateInfo());
        if (!activateInfo.Equals(ActivateInfo))
        {
            ActivateInfo = activateInfo;
        }

        var isConnected = _wrapper.IsConnectedToConsole();
        if (isConnected != IsConnectingToConsole)
        {
            IsConnectingToConsole = isConnected;
            // Only the two end states are sent from here, never Connecting.
            RobotConnectionStatusUpdated?.Invoke(this, isConnected ? RobotConnectionStatus.Connected : RobotConnectionStatus.Disconnected);
        }

        var bindConfig = new RobotBindConfigModel(_wrapper.GetBindConfig());
        // Records compare by value, so a rebuilt config with the same name and address counts as
        // unchanged; the null held at start counts as a change.
        if (bindConfig != BindConfig)
        {
            BindConfig = bindConfig;
            RobotBindConfigUpdated?.Invoke(this, bindConfig);
        }

        var localPackageCount = _wrapper.GetLocalPackageCount(null);
        if (localPackageCount != _localPackageCount)
        {
            _localPackageCount = localPackageCount;
            OnLocalPackageRefreshed?.Invoke(this, EventArgs.Empty);
        }

        // The next task is the earliest one still to come.
        var nextTaskScheduler = _wrapper.GetTaskSchedulers()
            .Where(t => t.NextStartTime >= DateTime.Now)
            .OrderBy(t => t.NextStartTime)
            .Select(t => new TaskSchedulerModel(t))
            .FirstOrDefault();
        // Record equality compares all five properties. With tasks due at 09:00, 11:00 and 14:00
        // and the clock at 10:00, the 11:00 task is picked. When none lies ahead the value becomes
        // null and the event carries null.
        if (nextTaskScheduler != NextTaskScheduler)
        {
            NextTaskScheduler = nextTaskScheduler;
            NextTaskSchedulerUpdated?.Invoke(this, nextTaskScheduler);
        }

        // Asks for at most one Running record, newest start first, so with two running jobs the
        // later one is held.
        var running = _wrapper.GetJobRecords(new GetJobRecordsRequest
        {
            Count = 1,
            Status = new List<JobStatus> { JobStatus.Running },
            OrderByField = "JobRecordStartTime",
            OrderByDescending = true
        });
        // When the request fails the held job is kept, so no RunningJobChanged is raised.
        var runningJob = running.Success ? running.Data.Select(r => new JobRecordModel(r)).FirstOrDefault() : RunningJob;
        // The static Equals treats two nulls as equal, so nothing is raised while no job runs.
        if (!Equals(runningJob, RunningJob))
        {
            RunningJob = runningJob;
            RunningJobChanged?.Invoke(this, HasRunningJob);
        }
    }
}
