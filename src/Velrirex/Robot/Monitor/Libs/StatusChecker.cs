/*
 * Gates actions on the activation and console-connection state held in the DataStore.
 * CheckActivate returns false silently when the robot is not activated, and true when it is
 * activated without console activation. Otherwise it defers to CheckConnection, which shows a
 * ConsoleNotConnect error window before returning false.
 */
using System.Threading.Tasks;
using Velrirex.Robot.Monitor.State;
using BotTime.CommonLib;

namespace Velrirex.Robot.Monitor.Libs
{
    public class StatusChecker
    {
        public static async Task<bool> CheckConnection()
        {
            if (!DataStore.GetInstance().IsConnectingToConsole)
            {
                await ErrorHelper.ShowErrorCodeWindow(ErrorCodes.ConsoleNotConnect);
                return false;
            }

            return true;
        }

        public static async Task<bool> CheckActivate()
        {
            if (!DataStore.GetInstance().IsActivated) return false;
            return !DataStore.GetInstance().IsConsoleActivated || await CheckConnection();
        }
    }
}
