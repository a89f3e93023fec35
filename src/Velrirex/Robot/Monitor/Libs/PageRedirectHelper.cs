/*
 * Forwards a page change to the current main window view model, and does nothing when no view
 * model is set.
 */
using Velrirex.Robot.Monitor.ViewModels;
using Velrirex.Robot.Monitor.Views;

namespace Velrirex.Robot.Monitor.Libs
{
    internal class PageRedirectHelper
    {
        public static void RedirectTo(RobotPage page)
        {
            MainWindowViewModel.Current?.RedirectTo(page);
        }
    }
}
