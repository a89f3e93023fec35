using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Media;

namespace Velrirex.Robot.Monitor.Views
{
    /// <summary>
    /// Transparent 1x1 window kept off the taskbar, shown as owner when a dialog has none.
    /// </summary>
    public class EmptyWindow : Window
    {
        public EmptyWindow()
        {
            InitializeComponent();
        }
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
        }
    }
}
