/*
 * Scheduler source is Local (zero, the default) or Console (one).
 */
#region using

#endregion using

namespace Velrirex.Robot.Monitor.Models;

public enum TaskSchedulerSource
{
    Local,
    Console
}
