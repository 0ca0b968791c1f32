// Stand-in for the maker's Commons.Config.AppConifgure: the host config's appSettings value.
using System.Configuration;

namespace Commons.Config
{
    public static class AppConifgure
    {
        public static string GetValue(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? string.Empty;
        }
    }
}
