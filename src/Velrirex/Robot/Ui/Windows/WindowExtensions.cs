using Avalonia.Controls;

namespace Velrirex.Robot.Ui.Windows;

public static class WindowExtensions
{
    /// <summary>
    /// Centres a window on its parent, or on the screen when it has none.
    /// </summary>
    public static void SetStartupLocation(this Window window, Window parent)
    {
        window.WindowStartupLocation = parent == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
    }
}
