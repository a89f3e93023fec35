/*
 * Describes one job to run from the command line: either a project folder or a named, versioned
 * local package. FromJsonFile reads the description and rejects files that name both kinds or
 * neither. ToExecuteRequest turns it into a RunJobRequest for the current Windows user.
 * PackageName yields the package name or the project folder name.
 */
using BotTime.DataContract.Robot;
using BotTime.DataContract.Robot.Enums;
using Velrirex.Robot.Localization.Properties;
using Velrirex.Robot.Monitor.Models;
using Velrirex.Robot.Platform.Factory;
using Newtonsoft.Json;

namespace Velrirex.Robot.Monitor.Models;

/// <summary>
/// 执行指令对象
/// </summary>
public class CommandRunJobModel
{
    /// <summary>
    /// Computed on the first read of PackageName and cached afterwards, so later changes to
    /// ProjectPath or LocalPackageName do not affect it. With Lazy's default mode, a
    /// missing-project exception is also cached and rethrown on every read.
    /// </summary>
    private readonly Lazy<string?> _packageName;

    public bool IsRunningProject => !string.IsNullOrWhiteSpace(ProjectPath);

    public bool IsRunningLocalPackage => !string.IsNullOrWhiteSpace(LocalPackageName) && !string.IsNullOrWhiteSpace(LocalPackageVersion);
    public string? ProjectPath { get; set; }

    public string? LocalPackageName { get; set; }

    public string? LocalPackageVersion { get; set; }

    public Dictionary<string, object>? Arguments { get; set; }

    public bool? RunAsAdmin { get; set; }

    public string? PackageName => _packageName.Value;

    public CommandRunJobModel()
    {
        _packageName = new Lazy<string?>(() =>
        {
            // A local package takes precedence over a project here, even though FromJsonFile never
            // lets both be set.
            if (IsRunningLocalPackage)
            {
                return LocalPackageName;
            }
            if (IsRunningProject)
            {
                if (!Directory.Exists(ProjectPath))
                {
                    throw new Exception(Resource.CommandRobot_Job_ProjectNotExists);
                }
                return Path.GetFileName(ProjectPath);
            }
            return null;
        });
    }

    public static CommandRunJobModel FromJsonFile(string file)
    {
        if (!File.Exists(file))
        {
            throw new Exception($"{Resource.CommandRobot_Job_MissingJobJsonFile}\n{Options.Instance.WorkflowJsonPath}");
        }
        var job = JsonConvert.DeserializeObject<CommandRunJobModel>(File.ReadAllText(file));
        // A job must name exactly one source. Both set is rejected here, and neither set is
        // rejected just below.
        if (job.IsRunningLocalPackage && job.IsRunningProject)
        {
            throw new Exception(string.Format(Resource.CommandRobot_Job_OnlyOneJobSameTime, job.LocalPackageName, job.ProjectPath));
        }
        if (!job.IsRunningLocalPackage && !job.IsRunningProject)
        {
            throw new Exception(Resource.CommandRobot_Job_JobJsonIncomplete);
        }
        return job;
    }

    public RunJobRequest ToExecuteRequest()
    {
        var userName = PlatformFactory.UserManager.GetCurrentUserName();
        // Each argument becomes an ArgumentItem carrying the full name of the value's runtime
        // type. Strings pass through unchanged and other values are JSON-serialized, so the int 5
        // becomes "5" and a null value becomes "null" with a null Type.
        var req = new RunJobRequest
        {
            UserName = userName,
            Option = new RunJobOptionDto
            {
                Arguments = Arguments?.Select(p => new ArgumentItem { Name = p.Key, Type = p.Value?.GetType().FullName, Value = p.Value as string ?? JsonConvert.SerializeObject(p.Value) }).ToList(),
                IsRunAsAdmin = RunAsAdmin
            }
        };

        if (IsRunningLocalPackage)
        {
            req.PackageVersion = LocalPackageVersion!;
            req.PackageName = LocalPackageName;
            req.Source = JobSource.LocalPackage;
        }
        else if (IsRunningProject)
        {
            // The directory is checked again at request time because it can disappear after the
            // job file was read.
            if (!Directory.Exists(ProjectPath))
            {
                throw new Exception(Resource.CommandRobot_Job_ProjectNotExists);
            }
            req.ProjectPath = ProjectPath;
            req.Source = JobSource.InProject;
        }
        return req;
    }
}
