namespace Velrirex.Robot.Common;

/// <summary>
/// The edition a robot is activated for; Community is 0, the edition of an unactivated robot.
/// </summary>
public enum Sku
{
    Community,
    Enterprise
}
