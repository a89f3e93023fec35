/*
 * Three activation choices; None is zero, the default for unset fields.
 */
#region using

using ReactiveUI;

#endregion using

namespace Velrirex.Robot.Monitor.Models;

public enum ActivateType
{
    None,
    Local,
    Console
}
