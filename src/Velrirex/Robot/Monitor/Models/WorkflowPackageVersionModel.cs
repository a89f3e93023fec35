/*
 * Copies one package version's number, description and publish time from the service's version
 * record. It is a class, so equality is by reference.
 */
using BotTime.DataContract.Robot;

namespace Velrirex.Robot.Monitor.Models;

public class WorkflowPackageVersionModel
{
    public string Version { get; set; }

    public string Description { get; set; }

    public DateTime PublishTime { get; set; }

    public WorkflowPackageVersionModel(WorkflowPackageVersionDto dto)
    {
        Version = dto.Version;
        Description = dto.Description;
        PublishTime = dto.PublishTime;
    }
}
