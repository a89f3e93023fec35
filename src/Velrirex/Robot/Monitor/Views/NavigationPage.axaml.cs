using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Velrirex.Robot.Monitor.ViewModels;

namespace Velrirex.Robot.Monitor.Views;

/// <summary>
/// A menu entry's page: the names of its sub-pages, and the selected one below them.
/// </summary>
public class NavigationPage : UserControl
{
    internal ListBox PageList;
    internal ContentControl PageContent;

    public NavigationPage()
    {
        AvaloniaXamlLoader.Load(this);
        PageList = this.FindControl<ListBox>("PageList");
        PageContent = this.FindControl<ContentControl>("PageContent");
        // Shows the selected sub-page each time the page is shown and when the sub-pages change.
        AttachedToVisualTree += (s, e) => ShowSelected();
        PageList.PropertyChanged += (s, e) =>
        {
            if (e.Property == ItemsControl.ItemsSourceProperty)
            {
                ShowSelected();
            }
        };
    }

    public NavigationPage(NavigationPageViewModel viewModel) : this()
    {
        DataContext = viewModel;
    }

    private void ShowSelected()
    {
        PageList.SelectedItem = (DataContext as NavigationPageViewModel)?.Pages?.GetSelected();
    }

    /// <summary>
    /// A page already built is told it is shown again; a new one loads as it is built.
    /// </summary>
    private void PageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (PageList.SelectedItem is not PageModel page)
        {
            return;
        }

        ((Pages)PageList.ItemsSource).ForEach(p => p.IsSelected = p == page);
        var isBuilt = page.Page.IsValueCreated;
        PageContent.Content = page.Page.Value;
        if (isBuilt)
        {
            page.PageSelected?.Invoke(this, EventArgs.Empty);
        }
    }
}
