using System.Windows;

namespace RoBoT
{
  /// <summary>
  /// Логика взаимодействия для App.xaml
  /// </summary>
  public partial class App : Application
  {
  }
}
