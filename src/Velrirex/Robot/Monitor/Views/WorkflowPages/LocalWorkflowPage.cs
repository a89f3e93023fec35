/*
 * A ListPage of the local packages, with a name column and a versions column. The converter joins
 * the version strings, so versions 1.0 and 1.2 show as "1.0, 1.2".
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using Velrirex.Robot.Monitor.Models;
using Velrirex.Robot.Monitor.Views.RobotPages;

namespace Velrirex.Robot.Monitor.Views.WorkflowPages;

/// <summary>
/// The local packages, each with its versions.
/// </summary>
public class LocalWorkflowPage : ListPage
{
    public LocalWorkflowPage() : base(
        () => MonitorContactorWrapper.Instance.GetLocalPackages(null).Select(p => new WorkflowLocalPackageModel(p)),
        new Binding(nameof(WorkflowLocalPackageModel.Name)),
        new Binding(nameof(WorkflowLocalPackageModel.Versions))
        {
            Converter = new FuncValueConverter<List<WorkflowPackageVersionModel>, string>(v => string.Join(", ", v.Select(p => p.Version)))
        })
    {
    }
}
