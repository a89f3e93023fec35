/*
 * Sets up the monitor for headless xUnit tests: the assembly attribute points Avalonia's test
 * runner at BuildAvaloniaApp. Tests build JSON from Record and Data and pass it to Start, which
 * writes it to one fixed temporary path, names that path in the environment and creates the main
 * window. Pump then advances the dispatcher and the renderer until a condition holds. Every test
 * shares the one path, so each Start overwrites the data of the test before it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Velrirex.Robot.Monitor;
using Velrirex.Robot.Monitor.Views;

[assembly: AvaloniaTestApplication(typeof(Velrirex.Robot.Monitor.Tests.MonitorFixture))]

namespace Velrirex.Robot.Monitor.Tests;

/// <summary>
/// Starts the monitor as Program does, on a headless platform, over a data file that each test
/// writes.
/// </summary>
public static class MonitorFixture
{
    /// <summary>
    /// One shared path for every test, which the tests also rewrite to simulate changes to the
    /// data.
    /// </summary>
    public static readonly string DataFile = Path.Combine(Path.GetTempPath(), "velrirex-monitor-tests", "robot-data.json");

    public static AppBuilder BuildAvaloniaApp()
    {
        // Program's own builder with the headless platform added, so the app is configured as in a
        // real start.
        return Program.BuildAvaloniaApp().UseHeadless(new AvaloniaHeadlessPlatformOptions());
    }

    /// <summary>
    /// For example, Record("7", "Newest", "Success", 7, "Console") gives packageVersion "1.7" and
    /// startTime "2026-12-07T09:00:00". Values are inserted without escaping, so they must not
    /// contain quotes, and day must be a December day from 1 to 31.
    /// </summary>
    public static string Record(string id, string name, string status, int day, string source = "LocalPackage")
    {
        return $$"""{ "id": "{{id}}", "name": "{{name}}", "status": "{{status}}", "source": "{{source}}", "packageVersion": "1.{{id}}", "startTime": "2026-12-{{day:00}}T09:00:00" }""";
    }

    /// <summary>
    /// Only the records vary: every data set has the same two packages and three schedulers, and
    /// with no arguments jobRecords is an empty array.
    /// </summary>
    public static string Data(params string[] records)
    {
        return $$"""
            { "jobRecords": [ {{string.Join(",", records)}} ],
              "packages": [ { "name": "Invoices", "versions": [ { "version": "1.0" }, { "version": "1.1" } ] },
                            { "name": "Payroll", "versions": [ { "version": "2.0" } ] } ],
              "taskSchedulers": [ { "id": 1, "name": "Past run", "packageName": "Invoices", "nextStartTime": "2020-01-01T00:00:00" },
                                  { "id": 2, "name": "Later run", "packageName": "Invoices", "nextStartTime": "2031-01-01T00:00:00" },
                                  { "id": 3, "name": "Next run", "fromConsole": true, "packageName": "Payroll", "nextStartTime": "2030-01-01T00:00:00" } ] }
            """;
    }

    /// <summary>
    /// Writes the data file, then starts the monitor on it and shows its main window.
    /// </summary>
    public static MainWindow Start(string data)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(DataFile));
        File.WriteAllText(DataFile, data);
        // The variable is set before CreateMainWindow, so the window is created with this test's
        // path in the process environment.
        Environment.SetEnvironmentVariable("VELRIREX_ROBOT_DATA", DataFile);
        var window = App.CreateMainWindow();
        window.Show();
        // Since the condition holds at once, this runs exactly one pass of jobs and rendering.
        Pump(() => true);
        return window;
    }

    /// <summary>
    /// Runs the UI thread's work until done() holds, for five seconds at the most.
    /// </summary>
    public static bool Pump(Func<bool> done)
    {
        // A wall-clock deadline. The do-while still makes one pass even if done is already true.
        var end = DateTime.Now.AddSeconds(5);
        do
        {
            Dispatcher.UIThread.RunJobs();
            // Forces a render tick so that layout and the visual tree catch up with the jobs just
            // run.
            AvaloniaHeadlessPlatform.ForceRenderTimerTick();
            if (done())
            {
                return true;
            }

            // The pause gives other threads time to post work for the next pass.
            Thread.Sleep(20);
        }
        while (DateTime.Now < end);
        return false;
    }

    public static IEnumerable<string> Texts(Visual root)
    {
        // Only blocks that are effectively visible count, so texts inside hidden parents are
        // skipped. Text may be null.
        return root.GetVisualDescendants().OfType<TextBlock>().Where(t => t.IsEffectivelyVisible).Select(t => t.Text);
    }
}
