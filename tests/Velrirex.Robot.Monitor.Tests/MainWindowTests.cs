/*
 * Checks the first screen the monitor shows over eight records, one for each status on days 1 to
 * 8, and the fixture's fixed packages and schedulers. It asserts the menu texts and which entries
 * are visible, that Setting is docked at the bottom, the figures on the home page, and the order
 * and row texts of its record list.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using Velrirex.Robot.Monitor.ViewModels;
using Velrirex.Robot.Monitor.Views;
using static Velrirex.Robot.Monitor.Tests.MonitorFixture;

namespace Velrirex.Robot.Monitor.Tests;

public class MainWindowTests
{
    [AvaloniaFact]
    public void StartShowsTheMenuAndHomeFigures()
    {
        // The day becomes the start date, so a higher day means a newer record. Record 7 comes
        // from Console and the others from a local package.
        var window = Start(Data(
            Record("1", "Oldest", "Success", 1), Record("2", "Cancelled one", "Cancelled", 2),
            Record("3", "Failing", "Failed", 3), Record("4", "Aborted one", "Aborted", 4),
            Record("5", "Queued", "Start", 5), Record("6", "Held", "Paused", 6),
            Record("7", "Newest", "Success", 7, "Console"), Record("8", "Queued too", "Waiting", 8)));
        var menu = window.FindControl<ListBox>("MenuList");
        var viewModel = (MainWindowViewModel)window.DataContext;

        Assert.Equal(new[] { "Home", "Package", "Job records", "Running", "Setting" },
            viewModel.NavigationBarViewModel.Menu.Select(m => m.Text));
        // Running is hidden because none of the eight records has the Running status.
        Assert.Equal(new[] { true, true, true, false, true }, viewModel.NavigationBarViewModel.Menu.Select(m => m.IsVisible));
        // The fifth container, Setting, is docked at the bottom of the menu panel.
        Assert.Equal(Avalonia.Controls.Dock.Bottom, DockPanel.GetDock(menu.ContainerFromIndex(4)));
        Assert.IsType<HomePage>(viewModel.CurrentPage);

        var texts = Texts(viewModel.CurrentPage).ToList();
        Assert.Contains(Environment.MachineName, texts);
        Assert.Contains("Disconnected", texts);
        Assert.Contains("Invalid", texts);
        Assert.Contains("Community edition", texts);
        // The data holds two packages, which gives Home.LocalPackageCount the value 2, as
        // NavigationTests also checks.
        Assert.Contains("2", texts);
        // These match scheduler 3, which is marked fromConsole and runs Payroll. Its start in 2030
        // is the earliest one still ahead, since the others fall in 2020 and 2031.
        Assert.Contains("Next run", texts);
        Assert.Contains("Console", texts);
        Assert.Contains("Payroll", texts);
        var records = viewModel.CurrentPage.FindControl<ItemsControl>("RecordList");
        // The list runs newest first by start day: 8, 7, 6, 5, then 3. The Aborted record on day 4
        // is left out, so the fifth entry reaches back to day 3.
        Assert.Equal(new[] { "Queued too", "Newest", "Held", "Queued", "Failing" }, records.Items.Cast<Models.JobRecordModel>().Select(r => r.Name));
        // Each record row is a Grid with four columns, flattened into its texts joined by "|".
        var rows = records.GetVisualDescendants().OfType<Grid>().Where(g => g.ColumnDefinitions.Count == 4)
            .Select(g => string.Join("|", g.Children.OfType<TextBlock>().Select(t => t.Text))).ToList();
        // The second row is record 7. Its source is Console and its version is "1.7", taken from
        // Record's "1.{id}".
        Assert.Equal("Console|Newest|1.7|Success", rows[1]);
        // The fourth row is "Queued". Its status Start is shown as "Waiting" and its LocalPackage
        // source as "Local package".
        Assert.Equal("Local package|Queued|1.5|Waiting", rows[3]);
    }
}
