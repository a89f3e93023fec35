using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Velrirex.Robot.Monitor.State;
using Velrirex.Robot.Monitor.ViewModels;
using Velrirex.Robot.Monitor.Views;
using Velrirex.Robot.Platform.Factory.Contractor;

namespace Velrirex.Robot.Monitor;

public class App : Application
{
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            desktop.MainWindow = CreateMainWindow();
        }

        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>
    /// Links the monitor to the robot service whose data file the setting names, reads the robot's
    /// state and builds the main window on it.
    /// </summary>
    public static MainWindow CreateMainWindow()
    {
        MonitorContactorWrapper.Instance = new MonitorContactorWrapper(RobotContractor.DataFileFromSetting());
        DataStore.Create(MonitorContactorWrapper.Instance);
        return new MainWindow { DataContext = new MainWindowViewModel() };
    }
}
