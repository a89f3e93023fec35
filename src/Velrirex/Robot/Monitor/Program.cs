/*
 * Entry point: builds the Avalonia app around App with platform detection, trace logging and
 * ReactiveUI, then runs it until the desktop lifetime ends.
 */
using Avalonia;
using Avalonia.ReactiveUI;

namespace Velrirex.Robot.Monitor;

internal class Program
{
    [STAThread]
    public static void Main(string[] args)
    {
        BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
    }

    public static AppBuilder BuildAvaloniaApp()
    {
        return AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .LogToTrace()
            .UseReactiveUI();
    }
}
