/*
 * Represents a locally stored package and its versions for a list view, with IsAbsent set only
 * through a constructor. The DTO constructor maps each version into a WorkflowPackageVersionModel.
 */
using BotTime.DataContract.Robot;
using Velrirex.Robot.Monitor.ViewModels;

namespace Velrirex.Robot.Monitor.Models;

/// <summary>
/// 本地包模型
/// </summary>
public class WorkflowLocalPackageModel : ViewModelBase
{
    public string Name { get; set; }

    public List<WorkflowPackageVersionModel> Versions { get; set; } = new List<WorkflowPackageVersionModel>();

    public bool? IsAbsent
    {
        get; private set;
    }

    /// <summary>
    /// Marked obsolete as an error, so code cannot call this constructor directly. Creation through
    /// reflection still can, and then IsAbsent stays null.
    /// </summary>
    [Obsolete("", true)]
    public WorkflowLocalPackageModel()
    {
    }

    public WorkflowLocalPackageModel(bool isAbsent)
    {
        IsAbsent = isAbsent;
    }

    public WorkflowLocalPackageModel(WorkflowPackageDto dto, bool isAbsent = false)
    {
        // A null DTO fails fast instead of producing a package without a name.
        if (dto == null)
        {
            throw new ArgumentNullException(nameof(dto));
        }

        Name = dto.Name;
        // A null version list becomes an empty list, so Versions is not null right after this
        // constructor.
        Versions = dto.Versions?.Select(
            v => new WorkflowPackageVersionModel(v)
        ).ToList() ?? new List<WorkflowPackageVersionModel>();

        IsAbsent = isAbsent;
    }

    private bool _isSelected;

    public bool IsSelected
    {
        get => _isSelected;
        set => _isSelected = value;
    }
}
