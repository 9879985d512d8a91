using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace GrapeCity.Apps.Tools.SamplesExplorer.Operations
{
    public static class SampleOps
    {
        /// <summary>
        /// Reads the installed samples list, Samples.json in the program's folder. Returns null
        /// when there is no such file.
        /// </summary>
        public static JArray GetSamplesFromJson()
        {
            string samplesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples.json");
            return File.Exists(samplesFile) ? JArray.Parse(File.ReadAllText(samplesFile)) : null;
        }
    }
}
