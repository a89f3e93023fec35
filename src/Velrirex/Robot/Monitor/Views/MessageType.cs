/*
 * Message kinds: Info, the zero default, or Error with value one.
 */
namespace Velrirex.Robot.Monitor.Views;

public enum MessageType
{
    Info,
    Error
}
