/*
 * Wraps a .NET ResourceManager built from the same base name and assembly as the localization
 * Resource class, so strings can be looked up by key at runtime.
 */
using System.Reflection;
using Res = Velrirex.Robot.Localization.Properties.Resource;

namespace Velrirex.Robot.Monitor.Libs
{
    public static class ResourceManager
    {
        private static readonly System.Resources.ResourceManager Manager;

        static ResourceManager()
        {
            Manager = new System.Resources.ResourceManager(Res.ResourceManager.BaseName,
                Assembly.GetAssembly(typeof(Res)));
        }

        public static string GetString(string key)
        {
            var result = Manager.GetString(key);

            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            // For a non-null key, a missing or empty entry returns the key itself, so
            // GetString("NoSuchKey") gives "NoSuchKey" rather than null.
            return key;
        }
    }
}
