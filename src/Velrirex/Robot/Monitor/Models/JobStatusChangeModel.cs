/*
 * Carries the id, name, status and log path of a job whose status changed, copied from a
 * ReportJobStatusDto.
 */
using BotTime.DataContract.Robot;
using BotTime.DataContract.Robot.Enums;

namespace Velrirex.Robot.Monitor.Models;

/// <summary>
/// 任务状态变更Dto，用于提供给客户端订阅
/// </summary>
public class JobStatusChangeModel
{
    public string Id { get; set; }

    public string Name { get; set; }

    public JobStatus Status { get; set; }

    public string? LogPath { get; set; }

    public JobStatusChangeModel()
    {
    }

    public JobStatusChangeModel(ReportJobStatusDto dto)
    {
        // A null DTO, or one without a JobRecord, yields an object with null strings and a default
        // Status instead of an exception.
        if (dto?.JobRecord == null)
        {
            return;
        }

        Id = dto.JobRecord.Id;
        Name = dto.JobRecord.Name;
        Status = dto.JobRecord.Status;
        LogPath = dto.JobRecord.LogPath;
    }
}
