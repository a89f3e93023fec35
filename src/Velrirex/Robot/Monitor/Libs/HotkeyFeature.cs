/*
 * Two hotkey features, Pause and Cancel, with values zero and one.
 */
namespace Velrirex.Robot.Monitor.Libs;

internal enum HotkeyFeature
{
    Pause,
    Cancel
}
