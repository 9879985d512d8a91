using Newtonsoft.Json.Linq;
using System.Diagnostics;
using System.Windows.Controls;

namespace GrapeCity.Apps.Tools.SamplesExplorer.Controls
{
    /// <summary>A tile for one row of the demo list: shows its DemoName and opens its DemoUrl.</summary>
    public class DemoButton : Button
    {
        public DemoButton(JToken row)
        {
            Content = row["DemoName"]?.ToString();
            Width = 200;
            Click += (sender, e) => Process.Start(row["DemoUrl"].ToString());
        }
    }
}
