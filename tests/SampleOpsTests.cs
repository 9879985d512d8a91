using GrapeCity.Apps.Tools.SamplesExplorer.Operations;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GrapeCity.Apps.Tools.SamplesExplorer.Tests
{
    public class SampleOpsTests : IDisposable
    {
        /// <summary>
        /// The program reads Samples.json from its base directory, so the test writes it there.
        /// </summary>
        private readonly string _samplesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples.json");

        public void Dispose()
        {
            // Runs after each test, so GivesNullWithoutASamplesList finds no file. File.Delete
            // does not throw when the file is absent.
            File.Delete(_samplesFile);
        }

        [Fact]
        public void ReadsTheSamplesListInTheProgramsFolder()
        {
            // In JSON, "\\" is one backslash, so CSSolution reads C:\Samples\Grid\Grid.sln.
            File.WriteAllText(_samplesFile, @"[
                { ""Edition"": ""WinForms"", ""Samples"": [ { ""SampleName"": ""Grid-Basics"", ""CSSolution"": ""C:\\Samples\\Grid\\Grid.sln"" } ] },
                { ""Edition"": ""WPF"", ""Samples"": [ { ""SampleName"": ""Charts"" }, { ""SampleName"": ""Maps"" } ] }
            ]");

            JArray samples = SampleOps.GetSamplesFromJson();

            // The filter keeps only elements that have an Edition, in file order.
            Assert.Equal(new[] { "WinForms", "WPF" }, samples.SelectTokens("[?(@.Edition)].Edition").Select(t => t.ToString()));
            Assert.Equal(2, samples.SelectToken("[?(@.Edition=='WPF')].Samples").Count());
            Assert.Equal(@"C:\Samples\Grid\Grid.sln", samples.SelectToken("[?(@.Edition=='WinForms')].Samples[?(@.SampleName=='Grid-Basics')]")["CSSolution"].ToString());
        }

        [Fact]
        public void GivesNullWithoutASamplesList()
        {
            Assert.Null(SampleOps.GetSamplesFromJson());
        }
    }
}
