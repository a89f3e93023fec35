/*
 * Lets a user activate a local enterprise license. It shows the machine code from DataStore, takes
 * a license string, and sends an ActivateRequest on a background thread. While that runs,
 * SetIsActivating locks the inputs. Afterwards the page either closes its parent ActivateWindow or
 * shows the returned message. InitializeComponent must run before anything touches the control
 * fields, since it fills them by name lookup.
 */
using System;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using BotTime.DataContract.Robot;
using Velrirex.Robot.Localization.Properties;
using Velrirex.Robot.Monitor.State;
using Velrirex.Robot.Platform.Factory.Contractor;

namespace Velrirex.Robot.Monitor.Views.ActivatePages;

internal class EnterpriseLocalPage : UserControl
{
    // ReSharper disable once RedundantDefaultMemberInitializer
    private bool _isActivating = false;
    private ActivateWindow _parent;

    internal TextBox MachineCodeBox;
    internal TextBox LicenseBox;
    internal TextBlock ErrorText;
    internal Ui.Controls.Button GoBackButton;
    internal Ui.Controls.Button ActivateButton;

    public EnterpriseLocalPage()
    {
        InitializeComponent();
    }
        
    public bool Result { get; private set; }

    private void SetIsActivating(bool value)
    {
        _isActivating = value;
        LicenseBox.IsReadOnly = _isActivating;
        // Enabled only when idle and the license text is non-empty, so after a failed attempt with
        // text still present the button can be clicked again.
        ActivateButton.IsEnabled = !_isActivating && !string.IsNullOrEmpty(LicenseBox.Text);
        ActivateButton.Content = _isActivating ? Resource.ActivatePage_Text_IsActivating : Resource.Button_Activate;
        GoBackButton.IsEnabled = !_isActivating;
    }

    /// <summary>
    /// InitializeComponent runs first so that SetIsActivating can reach the controls it looked up.
    /// </summary>
    public EnterpriseLocalPage(ActivateWindow parent)
    {
        _parent = parent;
        InitializeComponent();
        SetIsActivating(false);
            
        if (DataStore.GetInstance() != null)
        {
            MachineCodeBox.Text = DataStore.GetInstance().MachineCode;
        }
    }

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);
    }

    private void GoBackButton_Click(object sender, RoutedEventArgs e)
    {
        _parent.Back();
    }

    private void LicenseBox_OnPropertyChanged(object sender, AvaloniaPropertyChangedEventArgs e)
    {
        if (e.Property == TextBox.TextProperty)
        {
            // Trimming keeps the button disabled for whitespace-only text, in line with the blank
            // check in the click handler.
            ActivateButton.IsEnabled = (sender as TextBox)?.Text?.Trim().Length > 0;
        }
    }

    // ReSharper disable once AsyncVoidMethod
    private async void ActivateButton_Click(object sender, RoutedEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(LicenseBox.Text))
        {
            ErrorText.Text = Resource.Activate_Error_EmptyLicense;
            return;
        }
            
        ErrorText.Text = string.Empty;

        // Read on the UI thread, because the background lambda must not touch the TextBox.
        var license = LicenseBox.Text;

        SetIsActivating(true);
            
        await Task.Run(() =>
        {
            var request = new ActivateRequest
            {
                License = license,
                Sku = ActivateSku.Enterprise,
                Type = ActivateType.Local
            };
                
            return MonitorContactorWrapper.Instance.Activate(request);
        }).ContinueWith(async (task) =>
        {
            var res = await task;
                
            // Keeps the activating state for at least one second after the result arrives.
            await Task.Delay(1000);

            // The continuation runs off the UI thread, so control updates are posted back to the
            // dispatcher.
            Avalonia.Threading.Dispatcher.UIThread.Post(() =>
            {
                SetIsActivating(false);
                    
                if (res.Success)
                {
                    _parent.Close();
                }
                else
                {
                    ErrorText.Text = res.Message;
                }
            });
        });
    }

    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
        MachineCodeBox = this.FindNameScope()?.Find<TextBox>("MachineCodeBox");
        LicenseBox = this.FindNameScope()?.Find<TextBox>("LicenseBox");
        ErrorText = this.FindNameScope()?.Find<TextBlock>("ErrorText");
        GoBackButton = this.FindNameScope()?.Find<Ui.Controls.Button>("GoBackButton");
        ActivateButton = this.FindNameScope()?.Find<Ui.Controls.Button>("ActivateButton");
    }
}
