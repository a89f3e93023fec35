namespace Velrirex.Robot.Common;

/// <summary>
/// The management console generation a robot is bound to; ActivateInfo casts the service's value
/// to it, so the numbers must match.
/// </summary>
public enum ConsoleVersion
{
    None,
    V1,
    V2
}
