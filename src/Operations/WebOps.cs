using Newtonsoft.Json.Linq;
using System;
using System.Configuration;
using System.Net;
using System.Text;

namespace GrapeCity.Apps.Tools.SamplesExplorer.Operations
{
    public static class WebOps
    {
        /// <summary>
        /// Downloads the demo list from the appSettings address DemoProductJsonUrl. When the
        /// download fails or its body is not a JSON array, this returns null, or throws when
        /// throwOnError is true.
        /// </summary>
        public static JArray GetDemoProductJson(bool throwOnError)
        {
            try
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    return JArray.Parse(client.DownloadString(ConfigurationManager.AppSettings["DemoProductJsonUrl"]));
                }
            }
            catch (Exception) when (!throwOnError)
            {
                return null;
            }
        }
    }
}
