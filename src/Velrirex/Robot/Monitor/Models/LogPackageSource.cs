/*
 * Two log package sources: Local with value zero, Console with one.
 */
namespace Velrirex.Robot.Monitor.Models;

internal enum LogPackageSource
{
    Local,
    Console
}
