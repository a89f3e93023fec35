/*
 * Covers moving between pages: links on Home, menu selections, refusals by the activation check,
 * and changes to the data file being picked up while the monitor runs. State is read through
 * MainWindow.Instance and the first menu item's page rather than through Start's return value.
 * Shown waits for navigation to finish and hands back the sub-page a NavigationPage hosts, and
 * Items reads a list page's entries.
 */
using System.Windows.Input;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using BotTime.DataContract.Robot;
using Velrirex.Robot.Monitor.Models;
using Velrirex.Robot.Monitor.State;
using Velrirex.Robot.Monitor.ViewModels;
using Velrirex.Robot.Monitor.Views;
using Velrirex.Robot.Monitor.Views.RobotPages;
using Velrirex.Robot.Monitor.Views.WorkflowPages;
using static Velrirex.Robot.Monitor.Tests.MonitorFixture;

namespace Velrirex.Robot.Monitor.Tests;

public class NavigationTests
{
    private static MainWindowViewModel ViewModel => (MainWindowViewModel)MainWindow.Instance.DataContext;

    /// <summary>
    /// Goes through the first menu item's page instead of the current page, so Home stays reachable
    /// while another page is on show.
    /// </summary>
    private static HomeViewModel Home => (HomeViewModel)ViewModel.NavigationBarViewModel.Menu[0].Page.Value.DataContext;

    /// <summary>
    /// The sub-page on show once the page is the main window's current page.
    /// </summary>
    private static UserControl Shown(string menuKey)
    {
        // All three conditions must hold, because the current page, the selected key and the
        // hosted content can change on different passes.
        Assert.True(Pump(() => ViewModel.CurrentPage is NavigationPage page && ViewModel.NavigationBarViewModel.SelectedItem.Key == menuKey
            && page.PageContent.Content != null));
        return (UserControl)((NavigationPage)ViewModel.CurrentPage).PageContent.Content;
    }

    private static IEnumerable<object> Items(UserControl page)
    {
        // Expects the sub-page to be a ListPage; any other page makes the cast throw.
        return ((ListPage)page).List.Items.Cast<object>();
    }

    [AvaloniaFact]
    public void HomeLinksAndMenusLandOnTheirPagesOrAreRefusedByTheActivationCheck()
    {
        var window = Start(Data(Record("1", "First", "Success", 1), Record("2", "Second", "Cancelled", 2)));
        var menu = window.FindControl<ListBox>("MenuList");

        ((ICommand)Home.ToRecordPage).Execute(null);
        // Records are listed newest first: Second on day 2, then First on day 1.
        Assert.Equal(new[] { "Second", "First" }, Items(Shown("JobRecord")).Cast<JobRecordModel>().Select(r => r.Name));

        ViewModel.NavigationBarViewModel.Select("Home");
        ((ICommand)Home.ToSchedulerPage).Execute(null);
        // The scheduler link also lands under the JobRecord key. Its entries keep the data's order
        // rather than start-time order: 2020, 2031, 2030.
        Assert.Equal(new[] { "Past run", "Later run", "Next run" }, Items(Shown("JobRecord")).Cast<TaskSchedulerModel>().Select(t => t.Name));

        ((ICommand)Home.ToLocalPackagePage).Execute(null);
        // The activation is still invalid, so the package link just executed leaves the selection
        // on JobRecord, and the Package menu below is refused as well.
        var notified = new List<string>();
        ViewModel.NavigationBarViewModel.PropertyChanged += (s, e) => notified.Add(e.PropertyName);
        menu.SelectedIndex = 1;
        // Runs the full five seconds so that any deferred reset of the selection has taken place.
        Pump(() => false);
        Assert.Equal("JobRecord", ViewModel.NavigationBarViewModel.SelectedItem.Key);
        Assert.Contains(nameof(NavigationBarViewModel.SelectedItem), notified);
        // The list's index is put back on Job records, not left on the refused Package entry.
        Assert.Equal(2, menu.SelectedIndex);

        // Setting is reachable without activation and reports the invalid state.
        menu.SelectedIndex = 4;
        Assert.Contains("Activation: Invalid", Texts(Shown("Setting")));

        // With local activation the package link goes through, and Invoices' versions are shown
        // joined as "1.0, 1.1".
        DataStore.GetInstance().ActivateInfo = new ActivateInfo(new ActivateInfoDto { Type = BotTime.DataContract.Robot.ActivateType.Local });
        ((ICommand)Home.ToLocalPackagePage).Execute(null);
        var packages = Shown("Package");
        Assert.IsType<LocalWorkflowPage>(packages);
        Assert.Contains("1.0, 1.1", Texts(packages));
    }

    [AvaloniaFact]
    public void AChangeOfTheDataFileReachesHome()
    {
        Start(Data(Record("1", "First", "Success", 1)));
        Assert.Equal(2, Home.LocalPackageCount);

        // Adds a Running record on day 9, and replaces Payroll's entry with two packages that have
        // no versions, making three packages: Invoices, Payroll and Mail.
        File.WriteAllText(DataFile, Data(Record("1", "First", "Success", 1), Record("2", "Brand new", "Running", 9)).Replace("""{ "name": "Payroll", "versions": [ { "version": "2.0" } ] }""", """{ "name": "Payroll" }, { "name": "Mail" }"""));

        // Records may be null for a moment, hence the null-safe reads. The newest record, on day
        // 9, comes first.
        Assert.True(Pump(() => Home.Records?.FirstOrDefault()?.Name == "Brand new" && Home.LocalPackageCount == 3));
    }

    [AvaloniaFact]
    public void TheRunningMenuFollowsRunningJobs()
    {
        Start(Data(Record("1", "Busy", "Running", 1), Record("2", "Done", "Success", 2)));
        // Index 3 is Running, and it is visible because "Busy" is running.
        var running = ViewModel.NavigationBarViewModel.Menu[3];
        Assert.True(running.IsVisible);
        // Selecting through the view model bypasses the ListBox.
        ViewModel.NavigationBarViewModel.SelectedItem = running;
        Assert.Equal(new[] { "Busy" }, Items(Shown("JobRunningDetail")).Cast<JobRecordModel>().Select(r => r.Name));

        // Once no record has the Running status, the entry has to hide on its own.
        File.WriteAllText(DataFile, Data(Record("1", "Busy", "Success", 1)));

        Assert.True(Pump(() => !running.IsVisible));
    }
}
