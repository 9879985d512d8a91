using GrapeCity.Apps.Tools.SamplesExplorer.Operations;
using Newtonsoft.Json.Linq;
using System.Configuration;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace GrapeCity.Apps.Tools.SamplesExplorer.Tests
{
    public class WebOpsTests
    {
        private static readonly string DemoListUrl = ConfigurationManager.AppSettings["DemoProductJsonUrl"];

        [Fact]
        public async Task DownloadsTheDemoList()
        {
            using (HttpListener listener = new HttpListener())
            {
                // Prefixes must end in "/", so the list's URL is cut after its last slash. For
                // example, a/b/list.json becomes a/b/.
                listener.Prefixes.Add(DemoListUrl.Substring(0, DemoListUrl.LastIndexOf('/') + 1));
                listener.Start();
                // Answers exactly one request.
                Task serve = listener.GetContextAsync().ContinueWith(t =>
                {
                    // "Café" is non-ASCII, so the assertion also checks UTF-8 decoding.
                    byte[] body = Encoding.UTF8.GetBytes(@"[ { ""Edition"": ""WPF"", ""Demos"": [ { ""DemoName"": ""Café"", ""DemoUrl"": ""https://example.com/cafe"" } ] } ]");
                    t.Result.Response.OutputStream.Write(body, 0, body.Length);
                    t.Result.Response.Close();
                });

                JArray demos = WebOps.GetDemoProductJson(false);

                // Awaiting surfaces any error raised while serving.
                await serve;
                Assert.Equal("Café", demos.SelectToken("[?(@.Edition=='WPF')].Demos")[0]["DemoName"].ToString());
            }
        }

        [Fact]
        public void GivesNullOrThrowsWhenNothingServesTheList()
        {
            Assert.Null(WebOps.GetDemoProductJson(false));
            // With true, the failed download throws instead of giving null.
            Assert.Throws<WebException>(() => WebOps.GetDemoProductJson(true));
        }
    }
}
