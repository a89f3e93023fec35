/*
 * Pairs the old and new ConsoleUser values describing one change.
 */
namespace Velrirex.Robot.Monitor.Models;

internal class ConsoleUserUpdateModel
{
    public ConsoleUser OldValue { get; set; }

    public ConsoleUser NewValue { get; set; }

    public ConsoleUserUpdateModel()
    {
    }
}
