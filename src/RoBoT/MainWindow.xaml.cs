using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace RoBoT
{
  /// <summary>
  /// Логика взаимодействия для MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window
  {
    public MainWindow()
    {
      InitializeComponent();
    }
    /// <summary>
    /// The array is indexed [row, column]; Paint takes (x, y), so Robot.X is the column and Robot.Y the row.
    /// </summary>
    public static Rectangle[,] matrix = new Rectangle[gameHeight, gameWidth];
    const int gameWidth = 100;
    const int gameHeight = 100; 
    public static void Paint(int x,int y,Brush brush)
    {
      matrix[y, x].Fill = brush;
    }

    private void game_Loaded(object sender, RoutedEventArgs e)
    {
      for (int y = 0; y < gameHeight; y++)
      {
        for (int x = 0; x < gameWidth; x++)
        {
          Rectangle rectangle = new Rectangle
          {
            Width = game.ActualWidth / gameWidth,
            Height = game.ActualHeight / gameHeight,
            Fill = Brushes.Black,
            Stroke = Brushes.Green
          };
          game.Children.Add(rectangle);
          Canvas.SetLeft(rectangle, x * game.ActualWidth / gameWidth);
          Canvas.SetTop(rectangle, y * game.ActualHeight / gameHeight);
          // Stored as [y, x]: the first index is the row on screen.
          matrix[y, x] = rectangle;
        }
      }
    }

    private void RunButton_Click(object sender, RoutedEventArgs e)
    {
      Random random = new Random();
      for (int y = 0; y < gameHeight; y++)
      {
        for (int x = 0; x < gameWidth; x++)
        {
          matrix[y, x].Fill = Robot.OFF;
        }
      }
      // Splitting on '\n' leaves any '\r' on the line, which then breaks the exact case match or
      // the Convert call.
      string[] instructions = code.Text.Split('\n');
      foreach (string instruction in instructions)
      {
        // For "tp(3,4)" this gives ["tp", "3", "4", ""]; a line with no '(' gives only the whole
        // line, so part[1] throws for moves and the line is ignored below.
        string[] part = instruction.Split('(', ',',')');

        // Lines with unknown names, blank lines included, fall through and are ignored, and so are
        // lines whose numbers are missing or are not numbers.
        try
        {
          switch(part[0])
          {
            case "color":
           
              Robot.Color();
              if (Robot.X==99&&Robot.Y==99) { MessageBox.Show("Асаламу алейкум!\nЯ до сих пор думаю,что координаты 99х99 самые тупые.(Расскажи об этой игре друзьям!)\nСоздатель этой игры Петров Иван Сергеевич"); }
              break;
            case "ini":
              Robot.Ini(Convert.ToInt32(part[1]),Convert.ToInt32(part[2]));
              break;
            case "rtp":
              Robot.Tp(random.Next(gameWidth), random.Next(gameHeight));
              break;
            case "tp":
              Robot.Tp(Convert.ToInt32(part[1]), Convert.ToInt32(part[2]));
              break;
            // Each direction name calls the Robot method of the same name, so "down" adds to Y.
            case "down":
              Robot.Down(Convert.ToInt32(part[1]));
              break;
            case "up":
              Robot.Up(Convert.ToInt32(part[1]));
              break;
            case "right":
              Robot.Right(Convert.ToInt32(part[1]));
              break;
            case "left":
              Robot.Left(Convert.ToInt32(part[1]));
              break;

          }
        }
        catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is IndexOutOfRangeException)
        {
        }
      }
    }

    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        string insert = "\n";
        // Inserts the newline by hand at the caret and moves the caret past it, so the next line
        // starts on its own.
        int pos = code.SelectionStart;
        code.Text = code.Text.Insert(pos, insert);
        code.SelectionStart = pos + insert.Length;
      }
    }

    private void HelpButton_Click(object sender, RoutedEventArgs e)
    {
      MessageBox.Show(
        "ini(x,y) - создать робота\n" +
        "tp(x,y) - телепортировать робота\n" +
        "up(dist) - вверх\n" +
        "down(dist) - вниз\n" +
        "right(dist) - направо\n" +
        "left(dist) - налево\n" +
        "color() - закрасить\n" +
        "rtp() - раномно телепортировать робота\n" +
        "Координаты начинаются с 0х0");
    }

    private void ClearButton_Click(object sender, RoutedEventArgs e)
    {
      code.Text = "";
      for (int y = 0; y < gameHeight; y++)
      {
        for (int x = 0; x < gameWidth; x++)
        {
          matrix[y, x].Fill = Robot.OFF;
        }
      }

    }
  }
}
