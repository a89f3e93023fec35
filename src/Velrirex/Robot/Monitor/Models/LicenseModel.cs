/*
 * Holds license activation and expiry dates plus raw text, compared by value across all three
 * fields.
 */
namespace Velrirex.Robot.Monitor.Models;

public class LicenseModel
{
    public DateTime ActivateDate { get; set; }
    public DateTime ExpireDate { get; set; }
    public string? Raw { get; set; }

    /// <summary>
    /// Whole days from today's midnight to ExpireDate. An expiry at noon tomorrow gives 1, and past
    /// expiries give negative numbers.
    /// </summary>
    public int LeftDays => (ExpireDate - DateTime.Today).Days;

    public override bool Equals(object? obj)
    {
        return obj is LicenseModel model && ActivateDate == model.ActivateDate && ExpireDate == model.ExpireDate && Raw == model.Raw;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(ActivateDate, ExpireDate, Raw);
    }
}
