// Stand-in for the robot service's error codes (the service can't be had here): the codes that the
// monitor shows.
namespace BotTime.CommonLib;

public enum ErrorCodes
{
    None = 0,
    ConsoleNotConnect = 1001
}
