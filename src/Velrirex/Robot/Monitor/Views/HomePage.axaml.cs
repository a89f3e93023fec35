/*
 * Builds the home page view from its markup and supplies, in code, the row template for its
 * "RecordList" items control. Each row is a fresh four-column grid of text blocks bound to the
 * item's Source, Name, Version and Status. Converters looked up as page resources turn source and
 * status into text and status into a colour. The template is assigned after markup loading, once
 * the list control exists.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using System;

namespace Velrirex.Robot.Monitor.Views
{
    public partial class HomePage : UserControl
    {
        public HomePage()
        {
            InitializeComponent();
            // The template accepts any item type and ignores its arguments, so bindings resolve
            // against the row's data context; each row gets its own control tree.
            this.FindControl<ItemsControl>("RecordList").ItemTemplate = new FuncDataTemplate<object>((_, _) => BuildJobItem());
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private Control BuildJobItem()
        {
            var grid = new Grid { Margin = new Thickness(0, 0, 0, 5) };
            // Star widths are relative: out of 420 units, this column gets about 24% and the name
            // column about 43%.
            grid.ColumnDefinitions.Add(new ColumnDefinition(100, GridUnitType.Star));
            grid.ColumnDefinitions.Add(new ColumnDefinition(180, GridUnitType.Star));
            grid.ColumnDefinitions.Add(new ColumnDefinition(40, GridUnitType.Star));
            grid.ColumnDefinitions.Add(new ColumnDefinition(100, GridUnitType.Star));

            var sourceText = new TextBlock();
            grid.Children.Add(sourceText);
            Grid.SetColumn(sourceText, 0);
            sourceText.Classes.Add("page-item-text");
            // The converter is fetched from the page's resource scope each time a row is built.
            sourceText.Bind(TextBlock.TextProperty, new Binding("Source")
            {
                Converter = (IValueConverter)this.FindResource("JobSourceToStringConverter")
            });

            var nameText = new TextBlock();
            grid.Children.Add(nameText);
            Grid.SetColumn(nameText, 1);
            nameText.VerticalAlignment = VerticalAlignment.Center;
            nameText.Foreground = new ImmutableSolidColorBrush(0xFF3E434D);
            nameText.Classes.Add("page-item-text");
            nameText.Bind(TextBlock.TextProperty, new Binding("Name"));
            // Long names are cut with an ellipsis instead of widening the column.
            nameText.TextTrimming = TextTrimming.CharacterEllipsis;

            var versionText = new TextBlock();
            grid.Children.Add(versionText);
            Grid.SetColumn(versionText, 2);
            versionText.Classes.Add("page-item-text");
            versionText.Bind(TextBlock.TextProperty, new Binding("Version"));

            var statusText = new TextBlock();
            grid.Children.Add(statusText);
            Grid.SetColumn(statusText, 3);
            statusText.Margin = new Thickness(0, 0, 20, 0);
            statusText.HorizontalAlignment = HorizontalAlignment.Right;
            // Status is bound twice, once for colour and once for text, so both follow the same
            // value.
            statusText.Bind(TextBlock.ForegroundProperty, new Binding("Status")
            {
                Converter = (IValueConverter)this.FindResource("JobStatusToColor")
            });
            statusText.Classes.Add("page-item-text");
            statusText.Bind(TextBlock.TextProperty, new Binding("Status")
            {
                Converter = (IValueConverter)this.FindResource("JobStatusToString")
            });

            return grid;
        }
    }
}
