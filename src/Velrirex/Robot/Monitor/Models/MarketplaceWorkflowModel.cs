/*
 * Maps a marketplace component from JSON, renaming keys such as title to Name and iconUrl to
 * ImageUrl. It also holds commands a view can bind to.
 */
using System.Windows.Input;
using Newtonsoft.Json;

namespace Velrirex.Robot.Monitor.Models;

/// <summary>
/// 市场组件模型
/// </summary>
public class MarketplaceWorkflowModel
{
    [JsonProperty("iconUrl")]
    public Uri ImageUrl { get; set; }

    [JsonProperty("title")]
    public string Name { get; set; }

    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("description")]
    public string Desc { get; set; }

    /// <summary>
    /// Has no JsonProperty attribute, so it binds through Newtonsoft's default name matching
    /// instead of a renamed key.
    /// </summary>
    public string DefaultVersion { get; set; }

    [JsonProperty("totalDownloads")]
    public long DownloadCount { get; set; }

    public ICommand GetDetail { get; set; }

    public ICommand Run { get; set; }
}
