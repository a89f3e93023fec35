/*
 * Shows a modal confirmation prompt carrying a message, built on DialogWindow, which supplies the
 * header, the OK and Cancel buttons and the owner window. Each static ShowDialog overload builds
 * and shows the window inside Dispatcher.UIThread.InvokeAsync, so callers on any thread get a task
 * of the dialog's bool? result. The constructor must call InitializeComponent before it sets the
 * message, because that call fills the MessageText field.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using Velrirex.Robot.Localization.Properties;
using System.Threading.Tasks;

namespace Velrirex.Robot.Monitor.Views
{
    partial class ConfirmWindow : DialogWindow
    {
        internal Image MessageIcon;
        internal TextBlock MessageText;

        /// <summary>
        /// Passing true as the attribute's second argument makes any call to this constructor a
        /// compile error.
        /// </summary>
        [System.Obsolete("for compile", true)]
        public ConfirmWindow()
        {
        }

        public ConfirmWindow(Window parent, string headerText, string message, string okBtnText, string cancelBtnText, int? width = null, int? okCancelButtonHeight= null) : base(headerText,okBtnText,cancelBtnText,okCancelButtonHeight,parent)
        {
            this.InitializeComponent();
            MessageText.Text = message;

            // When width is null, the window keeps the width it gets from XAML or styles.
            if (width.HasValue)
            {
                this.Width = width.Value;

            }
        }


        public static Task<bool?> ShowDialog(string headerText, string message, bool? valueNotSTA=true, Window parent=null)
        {
            return Dispatcher.UIThread.InvokeAsync(() =>
            {
                // With a null parent, DialogWindow.Init creates and shows an EmptyWindow to act as
                // the owner.
                if (parent!=null)
                {
                    return new ConfirmWindow(parent, headerText, message, Resource.Button_OK, Resource.Button_Cancel).ShowDialog();
                }
                else
                {
                    return new ConfirmWindow(null, headerText, message, Resource.Button_OK, Resource.Button_Cancel).ShowDialog();
                }

            });
        }
        public static Task<bool?> ShowDialog(string content, Window parent = null)
        {
            return Dispatcher.UIThread.InvokeAsync(() =>
            {
                // Without a parent, this falls back to MainWindow.Instance and uses the
                // information title.
                return new ConfirmWindow(parent??MainWindow.Instance, Resource.MessageWindow_Title_Information, content, Resource.Button_OK, Resource.Button_Cancel).ShowDialog();
            });
        }

        public static Task<bool?> ShowDialog(Window parent, string headerText, string message, string okBtnText, string cancelBtnText, int? width = null, int? okBtnHeight=null)
        {
            return Dispatcher.UIThread.InvokeAsync(() =>
            {
                return new ConfirmWindow(parent, headerText, message, okBtnText, cancelBtnText, width, okBtnHeight).ShowDialog();
            });
        }
        /// <summary>
        /// With loadXaml false, loading is skipped but the named controls are still looked up.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
           
            MessageIcon = this.FindNameScope()?.Find<Image>("MessageIcon");
            MessageText = this.FindNameScope()?.Find<TextBlock>("MessageText");
        }
    }
}
