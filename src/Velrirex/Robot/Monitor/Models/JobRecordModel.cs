/*
 * Represents one job execution in a scrolling list. It is built from a JobRecordDto or refreshed
 * from another record through Update. Setting Status works out which action buttons (run, cancel,
 * abort, pause, resume, open log, progress) are visible, and both the constructor and Update drive
 * button state through that one setter. Equality and hashing use only id, name, status and user
 * name. ToOption turns the stored run settings back into a RunJobOptionDto.
 */
using BotTime.DataContract.Robot;
using BotTime.DataContract.Robot.Enums;
using Velrirex.Robot.Monitor.ViewModels;

namespace Velrirex.Robot.Monitor.Models;

/// <summary>
/// 滚屏执行记录对象
/// </summary>
public class JobRecordModel : ViewModelBase
{
    private string _id;

    private string _name;

    private JobStatus _status;

    private string _userName;

    private bool _btnCancelVisibility;

    private bool _btnAbortVisibility;

    private bool _btnRunVisibility;

    private bool _btnOpenLogVisibility;

    private bool _btnPauseVisibility;

    private bool _btnResumeVisibility;

    private bool _btnExecProgressVisibility;

    private string? _logPath;

    public JobSource Source { get; set; }
    public string? Version { get; set; }

    /// <summary>
    /// 为Console产生的Robot需要，不具有通用性(例如无操作锁屏超时检查)
    /// </summary>
    public string? PackageVersionId { get; set; }

    public int? ExecutorExitCode { get; set; }

    /// <summary>
    /// 是否是从数据库读取的（还是服务器通知）
    /// 数据库读取时不会出现SetStatus为None
    /// </summary>
    public bool InitializedFromDBQuery { get; set; }

    public string Id
    {
        get => _id;
        set => _id = value;
    }

    public string Name
    {
        get => _name;
        set => _name = value;
    }

    /// <summary>
    /// Status is the only input to the seven Btn flags. Those flags have public setters but nothing
    /// else in this class recomputes them.
    /// </summary>
    public JobStatus Status
    {
        get => _status;
        set
        {
            // An unchanged value skips the recomputation, and this includes the initial default. A
            // fresh record whose first status equals default(JobStatus) therefore keeps every
            // button hidden.
            if (_status == value)
            {
                return;
            }

            _status = value;

            // Each flag starts false, so only the flags named by the matching case are shown.
            var btnRunVisibility = false;
            var btnOpenLogVisibility = false;
            var btnCancelVisibility = false;
            var btnAbortVisibility = false;
            var btnPauseVisibility = false;
            var btnResumeVisibility = false;
            var btnExecProgressVisibility = false;

            // For example, Paused shows Abort, Open Log and Resume while Pause and progress stay
            // hidden. Any status without a case leaves all seven flags false.
            switch (value)
            {
                // Waiting can only be cancelled; Running and Paused can be aborted.
                case JobStatus.Waiting:
                    btnCancelVisibility = true;
                    break;
                case JobStatus.Running:
                    btnAbortVisibility = true;
                    btnOpenLogVisibility = true;
                    btnPauseVisibility = true;
                    btnExecProgressVisibility = true;
                    break;
                case JobStatus.Paused:
                    btnAbortVisibility = true;
                    btnOpenLogVisibility = true;
                    btnResumeVisibility = true;
                    break;
                // Aborted offers Run but not Open Log, unlike the other finished states.
                case JobStatus.Aborted:
                    btnRunVisibility = true;
                    break;
                case JobStatus.Success:
                case JobStatus.Failed:
                case JobStatus.Cancelled:
                    btnRunVisibility = true;
                    btnOpenLogVisibility = true;
                    break;
            }

            // All seven flags are written on every change, so no flag from the previous status
            // survives.
            BtnRunVisibility = btnRunVisibility;
            BtnOpenLogVisibility = btnOpenLogVisibility;
            BtnCancelVisibility = btnCancelVisibility;
            BtnAbortVisibility = btnAbortVisibility;
            BtnPauseVisibility = btnPauseVisibility;
            BtnResumeVisibility = btnResumeVisibility;
            BtnExecProgressVisibility = btnExecProgressVisibility;
        }
    }

    public bool BtnCancelVisibility
    {
        get => _btnCancelVisibility;
        set => _btnCancelVisibility = value;
    }

    public bool BtnAbortVisibility
    {
        get => _btnAbortVisibility;
        set => _btnAbortVisibility = value;
    }

    public bool BtnRunVisibility
    {
        get => _btnRunVisibility;
        set => _btnRunVisibility = value;
    }

    public bool BtnOpenLogVisibility
    {
        get => _btnOpenLogVisibility;
        set => _btnOpenLogVisibility = value;
    }

    public bool BtnPauseVisibility
    {
        get => _btnPauseVisibility;
        set => _btnPauseVisibility = value;
    }

    public bool BtnResumeVisibility
    {
        get => _btnResumeVisibility;
        set => _btnResumeVisibility = value;
    }

    public bool BtnExecProgressVisibility
    {
        get => _btnExecProgressVisibility;
        set => _btnExecProgressVisibility = value;
    }

    public string UserName
    {
        get => _userName;
        set => _userName = value;
    }

    public string? LogPath
    {
        get => _logPath;
        set => _logPath = value;
    }

    public string? LogFileFullName { get; set; }

    public DateTime? StartTime { get; set; }

    public List<ArgumentItem>? Arguments { get; set; }

    public string? PackageId { get; set; }

    public string? PackageVersion { get; set; }

    public string? WorkflowPath { get; set; }

    public long RecordId { get; set; }

    public bool EnableRecord { get; set; }

    public JobVideoRecordType RecordType { get; set; }

    public bool IsNeedScreenshot { get; set; }

    public bool? RunAsAdmin { get; set; }
    public bool RunInLocalRdpSession { get; set; }

    public TimeoutSettingDto? Timeout { get; set; }

    public JobRecordModel()
    {
    }
    /// <summary>
    /// 此调度器ID
    /// </summary>
    public long TaskSchedulerId { get; set; }

    /// <summary>
    /// 此调度器的名字
    /// </summary>
    public string? TaskSchedulerName { get; set; }

    public bool HasLog { get; set; }

    public bool IsOriginLog { get; set; }

    /// <summary>
    /// initializedFromDBQuery defaults to true. Pass false for records that come from a server
    /// notification.
    /// </summary>
    public JobRecordModel(JobRecordDto dto, bool initializedFromDBQuery = true)
    {
        this.InitializedFromDBQuery = initializedFromDBQuery;
        Id = dto.Id;
        Name = dto.Name;
        // The value goes through the Status setter, so the button flags are set here as a side
        // effect.
        Status = dto.Status;
        UserName = dto.RunWinUserName;
        Source = dto.Source;
        Version = dto.PackageVersion;
        PackageVersionId = dto.PackageVersionId;
        ExecutorExitCode = dto.ExecutorExitCode;
        LogPath = dto.LogPath;
        LogFileFullName = dto.LogFileFullName;
        // DateTime.MinValue is treated as "not started" and stored as null.
        StartTime = dto.StartTime == DateTime.MinValue ? null : dto.StartTime;
        PackageId = dto.PackageId;
        PackageVersion = dto.PackageVersion;
        WorkflowPath = dto.WorkflowPath;
        RecordId = dto.RecordId;
        TaskSchedulerId = dto.TaskSchedulerId;
        TaskSchedulerName = dto.TaskSchedulerName;

        // Without RunOptions, Arguments, RunAsAdmin and Timeout stay null and the boolean options
        // stay false.
        if (dto.RunOptions != null)
        {
            Arguments = dto.RunOptions.Arguments;
            EnableRecord = dto.RunOptions.EnableRecordVideo;
            RecordType = dto.RunOptions.VideoRecordType;
            Timeout = dto.RunOptions.Timeout;
            RunAsAdmin = dto.RunOptions.IsRunAsAdmin;
            IsNeedScreenshot = dto.RunOptions.IsNeedScreenshot;
            RunInLocalRdpSession = dto.RunOptions.RunInLocalRdpSession;
        }
    }

    /// <summary>
    /// Copies fields from another record, keeping Id. TaskSchedulerId, TaskSchedulerName,
    /// RunInLocalRdpSession, HasLog, IsOriginLog and InitializedFromDBQuery are not copied.
    /// </summary>
    public void Update(JobRecordModel dto)
    {
        Name = dto.Name;
        // Assigning through the setter recomputes the button flags when the status differs.
        Status = dto.Status;
        UserName = dto.UserName;
        Source = dto.Source;
        Version = dto.Version;
        PackageVersionId = dto.PackageVersionId;
        ExecutorExitCode = dto.ExecutorExitCode;
        LogPath = dto.LogPath;
        LogFileFullName = dto.LogFileFullName;
        StartTime = dto.StartTime;
        Arguments = dto.Arguments;
        PackageId = dto.PackageId;
        PackageVersion = dto.PackageVersion;
        WorkflowPath = dto.WorkflowPath;
        RecordId = dto.RecordId;
        EnableRecord = dto.EnableRecord;
        RecordType = dto.RecordType;
        RunAsAdmin = dto.RunAsAdmin;
        IsNeedScreenshot = dto.IsNeedScreenshot;
        Timeout = dto.Timeout;
    }

    /// <summary>
    /// Only the four backing fields are compared. Two records with the same id, name, status and
    /// user name are equal even if their logs, start times or arguments differ.
    /// </summary>
    public override bool Equals(object obj)
    {
        var second = obj as JobRecordModel;
        if (second is null)
        {
            return false;
        }
        else
        {
            return this._id == second._id &&
                   this._name == second._name &&
                   this._status == second._status &&
                   this._userName == second._userName;
        }
    }

    public override int GetHashCode()
    {
        // Mixes the same four fields as Equals with the multiplier 397. Name and Status are
        // settable, so the hash changes when they do; mutating a record while it is a key in a
        // hashed collection breaks lookups.
        var hash = _id == null ? 0 : _id.GetHashCode();
        hash = (hash * 397) ^ (_name == null ? 0 : _name.GetHashCode());
        hash = (hash * 397) ^ (int) _status;
        hash = (hash * 397) ^ (_userName == null ? 0 : _userName.GetHashCode());
        return hash;
    }

    /// <summary>
    /// Mirrors the seven RunOptions fields read in the constructor, so those options round-trip.
    /// The Arguments list and Timeout object are passed by reference, not copied.
    /// </summary>
    public RunJobOptionDto ToOption()
    {
        return new RunJobOptionDto
        {
            EnableRecordVideo = EnableRecord,
            VideoRecordType = RecordType,
            IsRunAsAdmin = RunAsAdmin,
            Arguments = Arguments,
            IsNeedScreenshot = IsNeedScreenshot,
            Timeout = Timeout,
            RunInLocalRdpSession = RunInLocalRdpSession,
        };
    }
}
