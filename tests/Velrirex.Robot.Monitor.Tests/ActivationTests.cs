/*
 * Drives the activation rules of the monitor through its real windows on the headless platform.
 * Each test starts the monitor with Start over fresh data. It then acts the way a user would, by
 * executing view-model commands, raising Click events or changing a menu selection. Windows and
 * texts that appear later are awaited with Pump. The tests cover entering and refusing a licence,
 * the OK-only confirm window, and the Package menu being refused when activation is by console and
 * no console is connected.
 */
using System.Windows.Input;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using BotTime.DataContract.Robot;
using Velrirex.Robot.Monitor.Models;
using Velrirex.Robot.Monitor.State;
using Velrirex.Robot.Monitor.ViewModels;
using Velrirex.Robot.Monitor.Views;
using Velrirex.Robot.Monitor.Views.ActivatePages;
using static Velrirex.Robot.Monitor.Tests.MonitorFixture;

namespace Velrirex.Robot.Monitor.Tests;

public class ActivationTests
{
    /// <summary>
    /// Dialogs open on later dispatcher passes, so this waits up to Pump's five seconds for a
    /// visible owned window of type T, failing the test if none appears, and then returns the first
    /// one.
    /// </summary>
    private static T Owned<T>(MainWindow window) where T : Window
    {
        Assert.True(Pump(() => window.OwnedWindows.OfType<T>().Any(w => w.IsVisible)));
        return window.OwnedWindows.OfType<T>().First(w => w.IsVisible);
    }

    private static void Click(Button button)
    {
        // Simulates a click by raising the routed Click event on the button, which reaches the
        // handlers subscribed to it.
        button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
    }

    [AvaloniaFact]
    public void ActivateOpensTheLicenceWindowAndTheServiceRefusesTheLicence()
    {
        var window = Start(Data());
        // The home page is the current page right after Start, and its DataContext is the home
        // view model.
        var home = (HomeViewModel)((MainWindowViewModel)window.DataContext).CurrentPage.DataContext;

        ((ICommand)home.Activate).Execute(null);
        // The licence window is owned by the main window, and its content is the enterprise local
        // page.
        var activateWindow = Owned<ActivateWindow>(window);
        var page = (EnterpriseLocalPage)activateWindow.Content;
        Assert.Equal(DataStore.GetInstance().MachineCode, page.MachineCodeBox.Text);
        Assert.False(page.ActivateButton.IsEnabled);

        // A licence of only spaces still counts as empty, so the button stays disabled, and a
        // click that reaches the handler anyway shows the validation text.
        page.LicenseBox.Text = "   ";
        Assert.False(page.ActivateButton.IsEnabled);
        Click(page.ActivateButton);
        Assert.Equal("Please enter a licence.", page.ErrorText.Text);

        page.LicenseBox.Text = "ABCD-1234";
        Assert.True(page.ActivateButton.IsEnabled);
        Click(page.ActivateButton);
        // The button text changes at once on click, while the refusal arrives later and has to be
        // awaited.
        Assert.Equal("Activating...", page.ActivateButton.Content);
        Assert.True(Pump(() => page.ErrorText.Text?.StartsWith("The licence was refused") == true));
        Assert.False(DataStore.GetInstance().IsActivated);

        Click(page.GoBackButton);
        Assert.False(activateWindow.IsVisible);
    }

    [AvaloniaFact]
    public void AConfirmWindowWithoutCancelTextShowsOkOnlyAndOkClosesItWithTrue()
    {
        var window = Start(Data());
        // An empty cancel text hides the cancel button, and ShowDialog returns a task that
        // completes with the dialog's result.
        var confirm = new ConfirmWindow(window, "Title", "Message", "OK", "");
        var result = confirm.ShowDialog();
        // A single pass that lays out the dialog so that its buttons exist in the visual tree.
        Pump(() => true);
        // Buttons are keyed by Name, and an unnamed button gets the key "", so two unnamed buttons
        // would make ToDictionary throw.
        var buttons = confirm.GetVisualDescendants().OfType<Button>().ToDictionary(b => b.Name ?? "");

        Assert.False(buttons["CancelButton"].IsVisible);
        Assert.Equal("OK", buttons["OkButton"].Content);
        Click(buttons["OkButton"]);
        Assert.True(Pump(() => result.IsCompleted));
        Assert.True(result.Result);
    }

    [AvaloniaFact]
    public void WithConsoleActivationAndNoConsoleThePackageMenuIsRefusedWithTheErrorWindow()
    {
        var window = Start(Data());
        var viewModel = (MainWindowViewModel)window.DataContext;
        // Swaps in console-type activation info directly on the store, with no console connected.
        DataStore.GetInstance().ActivateInfo = new ActivateInfo(new ActivateInfoDto { Type = BotTime.DataContract.Robot.ActivateType.Console });

        // Index 1 is the Package menu entry.
        window.FindControl<ListBox>("MenuList").SelectedIndex = 1;

        var error = Owned<ConfirmWindow>(window);
        Assert.Equal("The robot is not connected to the console.", error.MessageText.Text);
        Assert.Equal("Information", error.Title);
        // The refused selection leaves both the navigation bar and the page on Home.
        Assert.Equal("Home", viewModel.NavigationBarViewModel.SelectedItem.Key);
        Assert.IsType<HomePage>(viewModel.CurrentPage);
    }
}
