/*
 * Fifteen page identifiers; values follow declaration order, so MarketplaceWorkflow is 14.
 */
#region using

#endregion using

namespace Velrirex.Robot.Monitor.Views;

public enum RobotPage
{
    /// <summary>
    /// Value zero, so unset RobotPage fields hold None.
    /// </summary>
    None,
    PackageLocal,
    PackageConsole,
    PackageLog,
    SettingActivate,
    SettingActivateStatus,
    SettingUser,
    SettingBase,
    SettingPlugin,
    JobRecord,
    GlobalScheduler,
    Running,
    About,
    Scheduler,
    MarketplaceWorkflow,
}
