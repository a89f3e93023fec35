/*
 * Log display choices: All, System or Business, with All as zero.
 */
namespace Velrirex.Robot.Monitor.ViewModels;

public enum LogDisplayType
{
    All,
    System,
    Business
}
