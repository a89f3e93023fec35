// Stand-in for the robot service (a host that can't be had here): it answers from one JSON data
// file whose path the environment variable VELRIREX_ROBOT_DATA gives, and reports each change of
// that file. It is linked to no management console, reports no activation and refuses every
// licence.
using System.Security.Cryptography;
using System.Text;
using BotTime.DataContract.Robot;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Velrirex.Robot.Common;

namespace Velrirex.Robot.Platform.Factory.Contractor;

public class RobotContractor
{
    public const string DataFileSetting = "VELRIREX_ROBOT_DATA";

    private readonly string _dataFile;
    private readonly FileSystemWatcher _watcher;
    private RobotData _data;

    /// <summary>
    /// Raised, off the UI thread, after the data file has changed and been read again.
    /// </summary>
    public event Action DataChanged;

    public RobotContractor(string dataFile)
    {
        _dataFile = Path.GetFullPath(dataFile);
        _data = Read() ?? new RobotData();
        _watcher = new FileSystemWatcher(Path.GetDirectoryName(_dataFile), Path.GetFileName(_dataFile));
        _watcher.Changed += (s, e) => Reload();
        _watcher.Created += (s, e) => Reload();
        _watcher.Renamed += (s, e) => Reload();
        _watcher.EnableRaisingEvents = true;
    }

    public static string DataFileFromSetting()
    {
        return Environment.GetEnvironmentVariable(DataFileSetting) ?? "robot-data.json";
    }

    public string GetRobotName()
    {
        return Environment.MachineName;
    }

    /// <summary>
    /// A code derived from this machine's id (its name where it has none), e.g. 3F2A-91C0-77DE-0B4C.
    /// </summary>
    public string GetMachineCode()
    {
        var id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
        var hex = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(id)));
        return string.Join("-", Enumerable.Range(0, 4).Select(i => hex.Substring(i * 4, 4)));
    }

    public ActivateInfoDto GetActivateInfo()
    {
        return new ActivateInfoDto { Sku = Sku.Community, Type = ActivateType.None };
    }

    public bool IsConnectedToConsole()
    {
        return false;
    }

    public RobotBindConfigDto GetBindConfig()
    {
        return new RobotBindConfigDto { RobotName = GetRobotName() };
    }

    public ServiceResponse Activate(ActivateRequest request)
    {
        return new ServiceResponse
        {
            Success = false,
            Message = "The licence was refused: this robot service cannot reach a licence server."
        };
    }

    public ServiceResponse<List<JobRecordDto>> GetJobRecords(GetJobRecordsRequest request)
    {
        var field = request.OrderByField ?? "JobRecordStartTime";
        var property = typeof(JobRecordDto).GetProperty(field.StartsWith("JobRecord") ? field.Substring("JobRecord".Length) : field);
        if (property == null)
        {
            return new ServiceResponse<List<JobRecordDto>> { Message = "Unknown order field " + field };
        }

        var records = _data.JobRecords
            .Where(r => request.Status == null || request.Status.Count == 0 || request.Status.Contains(r.Status))
            .Where(r => request.StatusExcluded == null || !request.StatusExcluded.Contains(r.Status));
        records = request.OrderByDescending ? records.OrderByDescending(property.GetValue) : records.OrderBy(property.GetValue);
        if (request.Count > 0)
        {
            records = records.Take(request.Count);
        }

        return new ServiceResponse<List<JobRecordDto>> { Success = true, Data = records.ToList() };
    }

    /// <summary>
    /// The local packages whose name holds nameFilter, all of them when it is null.
    /// </summary>
    public List<WorkflowPackageDto> GetLocalPackages(string nameFilter)
    {
        return _data.Packages.Where(p => nameFilter == null || p.Name.Contains(nameFilter, StringComparison.OrdinalIgnoreCase)).ToList();
    }

    public int GetLocalPackageCount(string nameFilter)
    {
        return GetLocalPackages(nameFilter).Count;
    }

    public List<TaskSchedulerDto> GetTaskSchedulers()
    {
        return _data.TaskSchedulers.ToList();
    }

    private void Reload()
    {
        var data = Read();
        if (data != null)
        {
            _data = data;
            DataChanged?.Invoke();
        }
    }

    /// <summary>
    /// Null while the file is missing, half written or not valid JSON: the last good data stays.
    /// </summary>
    private RobotData Read()
    {
        try
        {
            return JsonConvert.DeserializeObject<RobotData>(File.ReadAllText(_dataFile), new StringEnumConverter()) ?? new RobotData();
        }
        catch (Exception e) when (e is IOException || e is JsonException)
        {
            return null;
        }
    }

    private class RobotData
    {
        public List<JobRecordDto> JobRecords { get; set; } = new();

        public List<WorkflowPackageDto> Packages { get; set; } = new();

        public List<TaskSchedulerDto> TaskSchedulers { get; set; } = new();
    }
}
