using Velrirex.Robot.Platform.Factory.Contractor;

namespace Velrirex.Robot.Monitor.ContactorWrappers;

/// <summary>
/// The monitor's link to the robot service; JobRecordUpdateReceviedHandler is raised, off the UI
/// thread, whenever the service reports a change of its data.
/// </summary>
public class MonitorContactorWrapper : RobotContractor
{
    public static MonitorContactorWrapper Instance { get; set; }

    public event Action JobRecordUpdateReceviedHandler;

    public MonitorContactorWrapper(string dataFile) : base(dataFile)
    {
        DataChanged += () => JobRecordUpdateReceviedHandler?.Invoke();
    }
}
