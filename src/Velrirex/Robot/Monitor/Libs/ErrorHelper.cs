using BotTime.CommonLib;
using Velrirex.Robot.Localization.Properties;
using Velrirex.Robot.Monitor.Views;

namespace Velrirex.Robot.Monitor.Libs;

public static class ErrorHelper
{
    /// <summary>
    /// Shows the message of an error code (resource key ErrorCode_ plus the code's name) with an OK
    /// button. It does not wait for the window to close: the menu waits for its entering check on
    /// the UI thread, which the window needs.
    /// </summary>
    public static Task ShowErrorCodeWindow(ErrorCodes errorCode)
    {
        new ConfirmWindow(MainWindow.Instance, Resource.MessageWindow_Title_Information,
            ResourceManager.GetString("ErrorCode_" + errorCode), Resource.Button_OK, null).ShowDialog();
        return Task.CompletedTask;
    }
}
