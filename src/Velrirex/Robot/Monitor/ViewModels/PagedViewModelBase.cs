using Velrirex.Robot.Monitor.Libs;
using Velrirex.Robot.Monitor.Views;

namespace Velrirex.Robot.Monitor.ViewModels;

/// <summary>
/// The view model of a page that the menu shows: told when it is entered, and able to send the
/// user to another page.
/// </summary>
public class PagedViewModelBase : ViewModelBase
{
    public virtual void OnEntering()
    {
    }

    public void RedirectTo(RobotPage page)
    {
        PageRedirectHelper.RedirectTo(page);
    }
}
