// Stand-in for the robot service's data contracts (the service can't be had here): only the
// types and members that the monitor uses.
using BotTime.DataContract.Robot.Enums;
using Velrirex.Robot.Common;

namespace BotTime.DataContract.Robot.Enums
{
    public enum JobStatus
    {
        None = 0,
        Waiting,
        Start,
        Running,
        Paused,
        Failed,
        Success,
        Aborted,
        Cancelled
    }

    public enum JobSource
    {
        LocalPackage,
        ConsolePackage,
        Console,
        LocalProject,
        Marketplace,
        LocalFile
    }

    public enum JobVideoRecordType
    {
        None,
        Always,
        OnFailure
    }

    public enum RobotConnectionStatus
    {
        Disconnected,
        Connecting,
        Connected
    }
}

namespace BotTime.DataContract.Robot
{
    public enum ActivateType
    {
        None,
        Local,
        Console
    }

    public enum ActivateSku
    {
        Community,
        Enterprise
    }

    public enum ConsoleVersionV2
    {
        None,
        V1,
        V2
    }

    public class ServiceResponse
    {
        public bool Success { get; set; }

        public string Message { get; set; }
    }

    public class ServiceResponse<T> : ServiceResponse
    {
        public T Data { get; set; }
    }

    public class ArgumentItem
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    public class TimeoutSettingDto
    {
        public int Minutes { get; set; }
    }

    public class RunJobOptionDto
    {
        public List<ArgumentItem> Arguments { get; set; }

        public bool EnableRecordVideo { get; set; }

        public JobVideoRecordType VideoRecordType { get; set; }

        public TimeoutSettingDto Timeout { get; set; }

        public bool? IsRunAsAdmin { get; set; }

        public bool IsNeedScreenshot { get; set; }

        public bool RunInLocalRdpSession { get; set; }
    }

    public class JobRecordDto
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public JobStatus Status { get; set; }

        public JobSource Source { get; set; }

        public string RunWinUserName { get; set; }

        public string PackageId { get; set; }

        public string PackageVersion { get; set; }

        public string PackageVersionId { get; set; }

        public int? ExecutorExitCode { get; set; }

        public string LogPath { get; set; }

        public string LogFileFullName { get; set; }

        public DateTime StartTime { get; set; }

        public string WorkflowPath { get; set; }

        public long RecordId { get; set; }

        public long TaskSchedulerId { get; set; }

        public string TaskSchedulerName { get; set; }

        public RunJobOptionDto RunOptions { get; set; }
    }

    /// <summary>
    /// Asks for job records: those of the statuses in Status (all when empty) less those in
    /// StatusExcluded, ordered by OrderByField, at most Count of them (all when 0).
    /// </summary>
    public class GetJobRecordsRequest
    {
        public int Count { get; set; }

        public List<JobStatus> Status { get; set; }

        public List<JobStatus> StatusExcluded { get; set; }

        public string OrderByField { get; set; }

        public bool OrderByDescending { get; set; }
    }

    public class WorkflowPackageVersionDto
    {
        public string Version { get; set; }

        public string Description { get; set; }

        public DateTime PublishTime { get; set; }
    }

    public class WorkflowPackageDto
    {
        public string Name { get; set; }

        public List<WorkflowPackageVersionDto> Versions { get; set; }
    }

    public class TaskSchedulerDto
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public bool FromConsole { get; set; }

        public string ConsoleWorkflowName { get; set; }

        public string PackageName { get; set; }

        public DateTime NextStartTime { get; set; }
    }

    public class LicenseDto
    {
        public DateTime ActivateDate { get; set; }

        public DateTime ExpireDate { get; set; }

        public string Raw { get; set; }
    }

    public class ActivateInfoDto
    {
        public Sku Sku { get; set; }

        public ActivateType Type { get; set; }

        public ConsoleVersionV2 ConsoleVersionV2 { get; set; }

        public string ConnectionString { get; set; }

        public LicenseDto License { get; set; }
    }

    public class RobotBindConfigDto
    {
        public string RobotName { get; set; }

        public string ConsoleAddress { get; set; }
    }

    public class ActivateRequest
    {
        public string License { get; set; }

        public ActivateSku Sku { get; set; }

        public ActivateType Type { get; set; }
    }
}
