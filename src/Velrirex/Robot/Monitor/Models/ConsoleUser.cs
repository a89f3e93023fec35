/*
 * Holds a console account's connection and profile data. It is filled either property by property
 * or copied field for field from a ProxyConsoleUserDto. Extra key-value settings are read through
 * GetProperty.
 */
using BotTime.DataContract.Robot;

namespace Velrirex.Robot.Monitor.Models;

internal class ConsoleUser
{
    public string? UserId { get; set; }

    /// <summary>
    /// Console接口Url
    /// </summary>
    public string? ApiUrl { get; set; }

    /// <summary>
    /// IAM服务器Url, 包含authorize和token,需要加载完ApiUrl的Settings之后才会有值
    /// </summary>
    public string? AuthenticationUrl { get; set; }

    /// <summary>
    /// 账户名
    /// </summary>
    public string? Account { get; set; }

    /// <summary>
    /// 用户名
    /// </summary>
    public string? UserName { get; set; }

    /// <summary>
    /// 密码
    /// </summary>
    public string? Password { get; set; }

    public string? Email { get; set; }

    public string? PhoneNumber { get; set; }

    /// <summary>
    /// 头像Url
    /// </summary>
    public string? AvatarUrl { get; set; }

    /// <summary>
    /// Starts as an empty dictionary, so a user built with the parameterless constructor can be
    /// queried right away.
    /// </summary>
    public Dictionary<string, string> Properties { get; set; } = new();

    public ConsoleUser()
    {
    }

    public ConsoleUser(ProxyConsoleUserDto dto)
    {
        UserId = dto.UserId;
        ApiUrl = dto.ApiUrl;
        AuthenticationUrl = dto.AuthenticationUrl;
        Account = dto.Account;
        UserName = dto.UserName;
        Password = dto.Password;
        Email = dto.Email;
        PhoneNumber = dto.PhoneNumber;
        AvatarUrl = dto.AvatarUrl;
        // This assigns the DTO's dictionary reference, so Properties becomes null if the DTO's is
        // null.
        Properties = dto.Properties;
    }

    public string? GetProperty(string key)
    {
        // Returns null both for a missing key and for a null dictionary, so callers cannot tell an
        // absent key from a stored null value.
        if (Properties == null || !Properties.ContainsKey(key))
        {
            return null;
        }
        return Properties[key];
    }
}
