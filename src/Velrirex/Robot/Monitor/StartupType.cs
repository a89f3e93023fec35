/*
 * Two startup kinds, Windows and Command; Windows is the zero default.
 */
#region using

#endregion using

namespace Velrirex.Robot.Monitor;

internal enum StartupType
{
    Windows,
    Command,
}
