/*
 * An exception with no message or data, told apart from other exceptions only by its type.
 */
namespace Velrirex.Robot.Monitor.State;

public class KillRequestedException : Exception
{
    public KillRequestedException()
    {
    }
}
