/*
 * Builds telemetry objects from the current DataStore state.
 */
using Velrirex.Robot.Monitor.State;

namespace Velrirex.Robot.Monitor.Libs
{
    public class TelemetryHelper
    {
        /// <summary>
        /// Every get creates a new Telemetry, so later changes to the machine code, console user or
        /// edition show up on the next access. Without a DataStore all values stay null. Any
        /// exception makes the getter return null, which callers must handle.
        /// </summary>
        public static Telemetry Instance
        {
            get
            {
                try
                {
                    string machineId = null;
                    string userId = null;
                    string userName = null;
                    Common.Sku? edition = default;
                    if (DataStore.GetInstance() != null)
                    {
                        machineId = DataStore.GetInstance().MachineCode;
                        var user = DataStore.GetInstance().ConsoleUser;
                        userId = user?.UserId;
                        userName = user?.UserName;
                        edition= DataStore.GetInstance().Sku;
                    }
                    return new Telemetry(userId, userName, machineId,edition);
                }
                catch
                {
                    return null;
                }
            }
        }
    }
}
