using Avalonia.Controls;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using Velrirex.Robot.Monitor.ViewModels;

namespace Velrirex.Robot.Monitor.Views;

public class MainWindow : Window
{
    /// <summary>
    /// Loads a menu icon from its avares:// address.
    /// </summary>
    public static readonly IValueConverter ImageConverter =
        new FuncValueConverter<string, Bitmap>(uri => uri == null ? null : new Bitmap(AssetLoader.Open(new Uri(uri))));

    public static MainWindow Instance { get; private set; }

    public MainWindow()
    {
        Instance = this;
        AvaloniaXamlLoader.Load(this);
        // The binding does not take back the entry that the navigation bar refused, so the list
        // is set again to the entry the navigation bar holds.
        var menuList = this.FindControl<ListBox>("MenuList");
        menuList.SelectionChanged += (s, e) => Dispatcher.UIThread.Post(() =>
            menuList.SelectedItem = ((MainWindowViewModel)DataContext).NavigationBarViewModel.SelectedItem);
    }
}
