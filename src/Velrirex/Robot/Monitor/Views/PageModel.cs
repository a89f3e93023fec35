using Avalonia.Controls;
using ReactiveUI;
using Velrirex.Robot.Monitor.Controls;
using Velrirex.Robot.Monitor.ViewModels;

namespace Velrirex.Robot.Monitor.Views;

/// <summary>
/// One sub-page of a menu entry. The page is built when first shown; PageSelected tells a page that
/// implements INavigablePage that it is shown again.
/// </summary>
public class PageModel : ViewModelBase
{
    private bool _isSelected;

    public RobotPage Key { get; set; }

    public string Name { get; set; }

    public Lazy<UserControl> Page { get; set; }

    public UserControl Content
    {
        get => Page?.Value;
        set => Page = new Lazy<UserControl>(() => value);
    }

    public bool IsSelected
    {
        get => _isSelected;
        set => this.RaiseAndSetIfChanged(ref _isSelected, value);
    }

    public EventHandler PageSelected;

    public PageModel()
    {
        PageSelected = (sender, e) => (Page?.Value as INavigablePage)?.Selected();
    }
}

/// <summary>
/// The sub-pages of a menu entry, in the order shown.
/// </summary>
public class Pages : List<PageModel>
{
    /// <summary>
    /// The selected sub-page, or the first when none is selected.
    /// </summary>
    public PageModel GetSelected()
    {
        return Find(p => p.IsSelected) ?? this.FirstOrDefault();
    }
}
