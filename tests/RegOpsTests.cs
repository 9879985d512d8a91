using GrapeCity.Apps.Tools.SamplesExplorer.Operations;
using GrapeCity.Apps.Tools.SamplesExplorer.Variables;
using Microsoft.Win32;
using System;
using System.IO;
using Xunit;

namespace GrapeCity.Apps.Tools.SamplesExplorer.Tests
{
    /// <summary>Mono keeps its registry in the folder MONO_REGISTRY_PATH names: a temporary one here.</summary>
    public class RegOpsTests : IDisposable
    {
        private const string VS7 = @"SOFTWARE\Microsoft\VisualStudio\SxS\VS7";
        private static readonly string RegistryFolder = Path.Combine(Path.GetTempPath(), "SamplesExplorer.Tests.Registry");
        private readonly RegistryKey _localMachine;

        public RegOpsTests()
        {
            // Set before the base key is opened, so the test's keys land in the temporary folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", RegistryFolder);
            _localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        }

        public void Dispose()
        {
            // False: no error when the key is absent, since GivesEmptyPathsWhenNoneIsRecorded
            // creates none.
            _localMachine.DeleteSubKeyTree(VS7, false);
            _localMachine.Dispose();
        }

        [Fact]
        public void FindsTheRecordedVersionsAndTheNewest()
        {
            using (RegistryKey vs7 = _localMachine.CreateSubKey(VS7))
            {
                vs7.SetValue("11.0", @"C:\VS2012\");
                vs7.SetValue("14.0", @"C:\VS2015\");
            }

            RegOps.GetDevEnv(out string vs2010, out string vs2012, out string vs2013, out string vs2015, out string vs2017);

            // The out values run 2010 to 2017. Missing versions give "", and recorded ones give
            // devenv.exe under the recorded folder.
            Assert.Equal(new[] { "", Path.Combine(@"C:\VS2012\", @"Common7\IDE\devenv.exe"), "", Path.Combine(@"C:\VS2015\", @"Common7\IDE\devenv.exe"), "" },
                new[] { vs2010, vs2012, vs2013, vs2015, vs2017 });
            // Both 11.0 and 14.0 are recorded, and DevEnv must take the newer, 14.0.
            Assert.Equal(vs2015, GlobalVariables.DevEnv);
        }

        [Fact]
        public void GivesEmptyPathsWhenNoneIsRecorded()
        {
            // Dispose deletes VS7 after each test, so nothing is recorded here.
            RegOps.GetDevEnv(out string vs2010, out string vs2012, out string vs2013, out string vs2015, out string vs2017);

            Assert.Equal(new[] { "", "", "", "", "" }, new[] { vs2010, vs2012, vs2013, vs2015, vs2017 });
        }
    }
}
