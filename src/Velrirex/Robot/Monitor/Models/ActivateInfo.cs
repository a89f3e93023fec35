/*
 * Builds a value object from an ActivateInfoDto. The numeric type and console version fields are
 * cast to enums, and the license is copied into a LicenseModel only when the DTO carries one.
 * Equality compares all five properties, so two infos that differ only in license dates are
 * unequal.
 */
using BotTime.DataContract.Robot;
using Velrirex.Robot.Common;

namespace Velrirex.Robot.Monitor.Models;

public class ActivateInfo
{
    public Sku Sku { get; set; }

    public ActivateType Type { get; set; }

    public ConsoleVersion ConsoleVersion { get; set; }

    public string ConnectionString { get; set; }

    public LicenseModel License { get; set; }

    public ActivateInfo(ActivateInfoDto dto)
    {
        Sku = dto.Sku;
        Type = (ActivateType)dto.Type;
        ConsoleVersion = (ConsoleVersion)dto.ConsoleVersionV2;
        ConnectionString = dto.ConnectionString;
        // License stays null when the DTO has none. Equals and GetHashCode both accept a null
        // License on either side.
        if (dto.License != null)
        {
            License = new LicenseModel
            {
                ActivateDate = dto.License.ActivateDate,
                ExpireDate = dto.License.ExpireDate,
                Raw = dto.License.Raw
            };
        }
    }

    public override bool Equals(object obj)
    {
        return obj is ActivateInfo info && Sku == info.Sku && Type == info.Type && ConsoleVersion == info.ConsoleVersion && ConnectionString == info.ConnectionString && EqualityComparer<LicenseModel>.Default.Equals(License, info.License);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(Sku, Type, ConsoleVersion, ConnectionString, License);
    }
}
