using BotTime.DataContract.Robot;

namespace Velrirex.Robot.Monitor.Models;

/// <summary>
/// A scheduled task; a record, so the data store sees whether the next task really changed.
/// </summary>
public record TaskSchedulerModel
{
    public string Name { get; set; }

    public TaskSchedulerSource Source { get; set; }

    public string ConsoleWorkflowName { get; set; }

    public string PackageName { get; set; }

    public DateTime StartTime { get; set; }

    public TaskSchedulerModel()
    {
    }

    public TaskSchedulerModel(TaskSchedulerDto dto)
    {
        Name = dto.Name;
        Source = dto.FromConsole ? TaskSchedulerSource.Console : TaskSchedulerSource.Local;
        ConsoleWorkflowName = dto.ConsoleWorkflowName;
        PackageName = dto.PackageName;
        StartTime = dto.NextStartTime;
    }
}
