/*
 * Monitor telemetry sink. The constructor passes the console user id, user name, machine code and
 * edition straight to BaseMonitorTelemetry, and ReportEvent is overridden to hand its work to
 * Task.Run, so it returns to the caller immediately.
 */
using System.Collections.Generic;
using Velrirex.Robot.Common.Telemetry;
using Velrirex.Robot.Common;
using System.Threading.Tasks;
using BotTime.Telemetry;

namespace Velrirex.Robot.Monitor.Libs
{
    public class Telemetry : BaseMonitorTelemetry
    {
        private static readonly VelrirexLogger _logger;

        static Telemetry()
        {
            // The logger is created once, in the static constructor, and is shared by all
            // instances.
            _logger = VelrirexLogger.GetLogger<Telemetry>();
        }

        public Telemetry(string consoleUserId, string consoleUserName, string userMachineCode,Sku? edition) :
            base(consoleUserId, consoleUserName, userMachineCode,edition)
        {
        }

        protected override void ReportEvent(string eventName, Dictionary<string, string> infos)
        {
            Task.Run(() =>
            {
            });
        }
    }
}
