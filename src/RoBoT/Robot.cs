/*
 * Robot keeps one robot's position in static state and draws it on the MainWindow grid through
 * MainWindow.Paint. Moves and Color do nothing until Ini succeeds. Each move checks the target
 * with OnGrid, repaints the cell being left, then paints the robot brush on the new cell.
 */
using System.Windows.Media;

namespace RoBoT
{
  internal static class Robot
  {
    public static int X;
    public static int Y;
    /// <summary>
    /// When true, a cell the robot leaves is filled with ON, so moves draw a trail; otherwise it
    /// goes back to OFF.
    /// </summary>
    private static bool on_paint = false;


    public static Brush ON = Brushes.White;
    public static Brush OFF = Brushes.Black;
    static Brush robot = Brushes.Green;
    static bool initialized = false;







    public static void Tp(int x, int y)
    {
      if (initialized && OnGrid(x, y))
      {
        // The old cell is painted first, so a Tp onto the same cell still ends with the robot
        // drawn there.
        MainWindow.Paint(X, Y, on_paint ? ON : OFF);

        MainWindow.Paint(x, y, robot);
        X = x;
        Y = y;
      }
    }
    /// <summary>
    /// A move, teleport or Ini whose cell lies off the grid is ignored, so the robot stays where it
    /// is.
    /// </summary>
    static bool OnGrid(int x, int y)
    {
      return x >= 0 && y >= 0 && y < MainWindow.matrix.GetLength(0) && x < MainWindow.matrix.GetLength(1);
    }
    public static void Up(int d)
    {
      // Example: at Y=2, Up(5) targets row -3, fails OnGrid, and nothing changes.
      if (initialized && OnGrid(X, Y - d)) {
        MainWindow.Paint(X, Y, on_paint ? ON : OFF);
        MainWindow.Paint(X, Y - d, robot);
        Y -= d;
      }

    }
    public static void Down(int d)
    {
      if (initialized && OnGrid(X, Y + d))
      {
        MainWindow.Paint(X, Y, on_paint ? ON : OFF);

        MainWindow.Paint(X, Y + d, robot);
        Y += d;
      }
    }
    public static void Right(int d)
    {
      if (initialized && OnGrid(X + d, Y))
      {
        MainWindow.Paint(X, Y, on_paint ? ON : OFF);

        MainWindow.Paint(X + d, Y, robot);
        X += d;
      }
    }
    public static void Left(int d)
    {
      if (initialized && OnGrid(X - d, Y))
      {
        MainWindow.Paint(X, Y, on_paint ? ON : OFF);

        MainWindow.Paint(X - d, Y, robot);
        X -= d;
      }
    }
    public static void Ini(int x,int y)
    {
      if (!OnGrid(x, y)) { return; }
      MainWindow.Paint(x,y, robot);
      X = x;
      Y = y;
      initialized = true;
    }
    public static void Color()
    {
      // Toggling repaints nothing; it shows only when the robot next leaves a cell.
      if (initialized) { on_paint = !on_paint; }
    }

  }
}
