/*
 * Keys for eight menu entries, numbered zero (Home) through seven (Setting).
 */
#region using

#endregion using

namespace Velrirex.Robot.Monitor.ViewModels;

public enum MenuItemKey
{
    Home,
    Package,
    Marketplace,
    JobRecord,
    GlobalTaskScheduler,
    JobRunningDetail,
    Scheduler,
    Setting
}
