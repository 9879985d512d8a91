using GrapeCity.Apps.Tools.SamplesExplorer.Properties;
using System.IO;
using System.Windows;

namespace GrapeCity.Apps.Tools.SamplesExplorer.Operations
{
    public static class ResourceOps
    {
        /// <summary>Writes the bytes of a resource to the given file.</summary>
        public static void WriteResourceToLocation(byte[] resource, string location)
        {
            File.WriteAllBytes(location, resource);
        }

        /// <summary>
        /// The style of that key in the application's resources (App.xaml). It is the same
        /// instance on every call, so that styles can be compared with ==.
        /// </summary>
        public static Style GetStyle(string key)
        {
            return (Style)Application.Current.FindResource(key);
        }

        /// <summary>The string of that key in Properties/Resources.resx.</summary>
        public static string GetString(string key)
        {
            return Resources.ResourceManager.GetString(key, Resources.Culture);
        }
    }
}
