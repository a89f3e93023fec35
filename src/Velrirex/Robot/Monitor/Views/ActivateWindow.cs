using Avalonia;
using Velrirex.Robot.Localization.Properties;
using Velrirex.Robot.Monitor.Views.ActivatePages;

namespace Velrirex.Robot.Monitor.Views;

/// <summary>
/// The activation window. This version holds one activation page, the local enterprise licence
/// page, which every ActivatePage shows; there is no earlier page, so going back closes the window.
/// </summary>
class ActivateWindow : DialogWindow
{
    public ActivateWindow() : base(Resource.ActivateWindow_Title, parentWindow: MainWindow.Instance)
    {
        Width = 520;
        Height = 440;
        Padding = new Thickness(20);
        Content = new EnterpriseLocalPage(this);
    }

    public static void Open(ActivatePage page = ActivatePage.Main)
    {
        new ActivateWindow().ShowDialog();
    }

    public void Back()
    {
        Close();
    }
}
