/*
 * Base of the view models; ReactiveObject supplies the property change notification that
 * RaiseAndSetIfChanged uses.
 */
using ReactiveUI;

namespace Velrirex.Robot.Monitor.ViewModels;

public class ViewModelBase : ReactiveObject
{
}
