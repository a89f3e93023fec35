/*
 * Contract for pages: one parameterless Selected method returning nothing.
 */
namespace Velrirex.Robot.Monitor.Controls;

public interface INavigablePage
{
    void Selected();
}
