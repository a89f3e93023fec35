/*
 * Five activation page identifiers, with Main as value zero and default.
 */
#region using

#endregion using

namespace Velrirex.Robot.Monitor.Views;

public enum ActivatePage
{
    Main,
    Console,
    LocalLicense,
    ConsoleRobotSelect,
    ThirdLogin
}
