using BotTime.DataContract.Robot;

namespace Velrirex.Robot.Monitor.Models;

/// <summary>
/// How the robot is bound to a management console; a record, so a reload sees a real change.
/// </summary>
public record RobotBindConfigModel(string RobotName, string ConsoleAddress)
{
    public RobotBindConfigModel(RobotBindConfigDto dto) : this(dto.RobotName, dto.ConsoleAddress)
    {
    }
}
