/*
 * Lists the robot's activation details as label: value lines read from DataStore, above a button
 * that opens the activation window. The lines are rebuilt in the constructor and on each Selected
 * call, not on the store's events, so they show the store as of the last selection.
 */
using Avalonia;
using Avalonia.Controls;
using Velrirex.Robot.Localization.Properties;
using Velrirex.Robot.Monitor.Controls;
using Velrirex.Robot.Monitor.State;

namespace Velrirex.Robot.Monitor.Views.RobotPages;

/// <summary>
/// The activation state of the robot, with a button that opens the activation window.
/// </summary>
public class ActivateStatusPage : UserControl, INavigablePage
{
    private readonly StackPanel _fields = new();

    public ActivateStatusPage()
    {
        var activateButton = new Ui.Controls.Button { Content = Resource.Button_Activate, Margin = new Thickness(0, 10, 0, 0) };
        // A new activation shows only when the page is next selected.
        activateButton.Click += (s, e) => ActivateWindow.Open();
        Content = new StackPanel { Margin = new Thickness(20), Children = { _fields, activateButton } };
        Selected();
    }

    public void Selected()
    {
        var store = DataStore.GetInstance();
        var license = store.LicenseInfo;
        // Clearing first keeps repeated selections from stacking copies of the lines.
        _fields.Children.Clear();
        // Without activation info the type is null, and without a licence the null-conditional
        // makes both dates null; a null value leaves just the label and colon.
        foreach (var (label, value) in new[]
                 {
                     (Resource.SettingPage_Text_ActivateStatus, store.IsActivated ? Resource.HomePage_Text_IsValid : Resource.HomePage_Text_IsInvalid),
                     (Resource.SettingPage_Text_ActivateType, store.ActivateInfo?.Type.ToString()),
                     (Resource.SettingPage_Text_Edition, store.Sku.ToString()),
                     (Resource.SettingPage_Text_ActivateDate, license?.ActivateDate.ToString("yyyy/MM/dd")),
                     (Resource.SettingPage_Text_ExpireDate, license?.ExpireDate.ToString("yyyy/MM/dd")),
                     (Resource.Common_MachineCode, store.MachineCode)
                 })
        {
            _fields.Children.Add(new TextBlock { Text = label + ": " + value, Margin = new Thickness(0, 0, 0, 6) });
        }
    }
}
