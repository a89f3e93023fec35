using System.Diagnostics;

namespace Velrirex.Robot.Common;

/// <summary>
/// Addresses of the academy; each comes from an environment variable, with the public address as
/// the default.
/// </summary>
public static class Urls
{
    public static string AcademyUrl => Environment.GetEnvironmentVariable("VELRIREX_ACADEMY_URL") ?? "https://academy.velrirex.com";

    public static string AcademyHelpUrl => AcademyUrl + "/help";

    public static string AcademyCourseUrl => AcademyUrl + "/course";

    /// <summary>
    /// Opens the address with the desktop's opener (xdg-open on Linux); a failure is swallowed, as a missing browser
    /// must not stop the monitor.
    /// </summary>
    public static void SafeOpenUrl(string url)
    {
        try
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
        catch (Exception)
        {
        }
    }
}
