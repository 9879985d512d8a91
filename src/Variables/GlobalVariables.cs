using Newtonsoft.Json.Linq;

namespace GrapeCity.Apps.Tools.SamplesExplorer.Variables
{
    public static class GlobalVariables
    {
        /// <summary>The installed samples list, null until loaded.</summary>
        public static JArray Samples;

        /// <summary>The online demo list, null until loaded.</summary>
        public static JArray Demos;

        /// <summary>The newest installed devenv.exe; RegOps.GetDevEnv sets it.</summary>
        public static string DevEnv;
    }
}
