using Velrirex.Robot.Platform.Factory.Contractor;

namespace Velrirex.Robot.Monitor.ContactorWrappers;

/// <summary>
/// The monitor's link to the robot service; JobRecordUpdateReceivedHandler is raised, off the UI
/// thread, whenever the service reports a change of its data.
/// </summary>
public class MonitorContactorWrapper : RobotContractor
{
    public static MonitorContactorWrapper Instance { get; set; }

    public event Action JobRecordUpdateReceivedHandler;

    public MonitorContactorWrapper(string dataFile) : base(dataFile)
    {
        DataChanged += () => JobRecordUpdateReceivedHandler?.Invoke();
    }
}
