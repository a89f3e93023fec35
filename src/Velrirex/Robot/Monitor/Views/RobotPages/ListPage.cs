/*
 * A scrolling list whose rows come from a loader the caller gives. Each row is a grid with one
 * text column per binding, bound to that item. Selected runs the loader again; the constructor
 * calls it so rows exist when the page is first shown.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Velrirex.Robot.Monitor.Controls;

namespace Velrirex.Robot.Monitor.Views.RobotPages;

/// <summary>
/// A plain list, one text column per binding, read again each time the page is selected.
/// </summary>
public class ListPage : UserControl, INavigablePage
{
    private readonly Func<IEnumerable<object>> _load;

    public ItemsControl List { get; } = new();

    public ListPage(Func<IEnumerable<object>> load, params Binding[] columns)
    {
        _load = load;
        List.ItemTemplate = new FuncDataTemplate<object>((_, _) =>
        {
            var row = new Grid { Margin = new Thickness(0, 0, 0, 6) };
            foreach (var column in columns)
            {
                var text = new TextBlock();
                text.Bind(TextBlock.TextProperty, column);
                // The index is the count before adding, so the first binding lands in column 0.
                // With one star each, five bindings split the width into fifths.
                Grid.SetColumn(text, row.ColumnDefinitions.Count);
                row.ColumnDefinitions.Add(new ColumnDefinition(1, GridUnitType.Star));
                row.Children.Add(text);
            }
            return row;
        });
        Content = new ScrollViewer { Content = List, Padding = new Thickness(20) };
        Selected();
    }

    public void Selected()
    {
        List.ItemsSource = _load().ToList();
    }
}
