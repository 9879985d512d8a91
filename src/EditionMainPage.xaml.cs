/*
 * Builds the edition browser page. On Loaded it loads the sample and demo JSON, reusing any copy
 * already cached in GlobalVariables, and gathers the edition names from both. It then turns each
 * edition's entries into DemoButton and sample Button instances and stores them per edition.
 * Picking an edition tab resets the selection state, refills the demo strip and the three-column
 * sample grid from those stored lists, and auto-selects the first sample. The JObject in each
 * sample button's Tag carries the Clicked flag, the cached readme text and the solution paths that
 * hover, search and the launch buttons read. ShowProgress swaps the spinner grid with the content
 * grid around each long step.
 */
using GrapeCity.Apps.Tools.SamplesExplorer.Controls;
using GrapeCity.Apps.Tools.SamplesExplorer.Operations;
using GrapeCity.Apps.Tools.SamplesExplorer.Properties;
using GrapeCity.Apps.Tools.SamplesExplorer.Variables;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace GrapeCity.Apps.Tools.SamplesExplorer.Pages
{
    /// <summary>
    /// Interaction logic for EditionMainPage.xaml
    /// </summary>
    public partial class EditionMainPage : Page
    {
        /// <summary>
        /// Union of edition names from the samples and the demos, with duplicates dropped and then
        /// sorted. PopulateEditionButtons makes one tab per entry, and an empty list makes the load
        /// continuation show the "no samples" message instead of tabs.
        /// </summary>
        private List<string> _allEditions = new List<string>();
        /// <summary>
        /// Demo buttons keyed by edition name, built once on load and re-added to DemoPanel on each
        /// edition switch. Editions whose Demos array is empty get no key.
        /// </summary>
        private Dictionary<string, List<DemoButton>> _demos = new Dictionary<string, List<DemoButton>>();
        /// <summary>
        /// Sample buttons keyed by edition name, ordered by SampleName. Each Tag is a JObject with
        /// a Clicked flag, optional ReadmeTxt, and the optional paths CSSOL, VBSOL, JSSOL, TSSOL
        /// and SDIR.
        /// </summary>
        private Dictionary<string, List<Button>> _samples = new Dictionary<string, List<Button>>();
        /// <summary>
        /// Mouse enters minus mouse leaves over sample buttons. When it drops back to zero with no
        /// sample clicked, Btn_MouseLeave clears the detail panel.
        /// </summary>
        int _sampleEnteredCount = 0;
        /// <summary>
        /// 1 while a sample is pinned by Btn_Click and 0 otherwise. While it is 1, hovering other
        /// samples leaves the detail panel on the pinned sample.
        /// </summary>
        int _sampleClicked = 0;
        /// <summary>
        /// Snapshot of the current edition's full sample button list, which search filters.
        /// EdBtn_Click sets it to null so the next search takes a new snapshot.
        /// </summary>
        List<Button> _currentEdButtons = null;

        public EditionMainPage()
        {
            InitializeComponent();

            // The spinner image for the progress grid that ShowProgress(false) brings to the
            // front.
            progControl.AnimatedBitmap = Properties.Resources.spinner;

            // All data loading starts from Loaded, so it runs again each time the page raises that
            // event.
            Loaded += EditionMainPage_Loaded;
        }

        private void EditionMainPage_Loaded(object sender, RoutedEventArgs e)
        {
            GraphicOps.AnimateSize(750, 1300);
            // The spinner grid is shown right away so that it is visible while the three startup
            // jobs below run.
            nonProgressGrid.Visibility = Visibility.Hidden;
            ProgGrid.Visibility = Visibility.Visible;
            ShowProgress(false);
            JArray demos = new JArray();
            JArray samples = new JArray();

            Task.Factory.StartNew(() =>
            {
                // The three startup jobs are independent, so they run side by side. WaitAll holds
                // the outer task until all three end, so the continuation never reads the globals
                // mid-load. If a job throws, the outer task faults, but the continuation has no
                // options and still runs. The null checks at 83 and 93 then cover any global left
                // null.
                Task.WaitAll(new List<Task>
                {
                    Task.Factory.StartNew(()=>
                    {
                        // Samples and demos are loaded only when GlobalVariables holds no copy
                        // yet, so later loads of the page reuse the first result.
                        if (GlobalVariables.Samples == null)
                        {
                            GlobalVariables.Samples = SampleOps.GetSamplesFromJson();
                        }
                    }),
                    Task.Factory.StartNew(()=>
                    {
                        if (GlobalVariables.Demos == null)
                        {
                            GlobalVariables.Demos = WebOps.GetDemoProductJson(false);

                        }    
                    }),
                    Task.Factory.StartNew(()=>
                    {
                        // Writes the embedded _7za resource to a file named 7zp.exe in the folder
                        // named by the temp environment variable, on every load.
                        string zipperloc = Path.Combine(Environment.GetEnvironmentVariable("temp"), "7zp.exe");
                        ResourceOps.WriteResourceToLocation(Properties.Resources._7za,zipperloc);
                    })
                }.ToArray());
            }).ContinueWith(res =>
            {
                // This code runs inside a continuation scheduled on the UI context.
                // Task.Factory.StartNew uses TaskScheduler.Current, so this task and the
                // per-edition tasks below are queued to that same context and not to the thread
                // pool.
                Task.Factory.StartNew(() =>
                {
                    // The JSONPath filter keeps each top-level element that has an Edition
                    // property and yields its value. For [{Edition:"A"},{Edition:"B"},{}] that
                    // gives A and B.
                    List<JToken> sampleEditions = GlobalVariables.Samples?.SelectTokens("[?(@.Edition)].Edition").ToList();
                    List<JToken> demoEditions = GlobalVariables.Demos?.SelectTokens("[?(@.Edition)].Edition").ToList();
                    if (sampleEditions != null)
                    {
                        foreach (JToken edition in sampleEditions)
                        {
                            // The linear Contains check keeps only the first occurrence of each
                            // name. An edition present in both samples and demos is listed once.
                            if (!_allEditions.Contains(edition.ToString()))
                            {
                                _allEditions.Add(edition.ToString());
                            }
                        }
                    }
                    if (demoEditions != null)
                    {
                        foreach (JToken edition in demoEditions)
                        {
                            if (!_allEditions.Contains(edition.ToString()))
                            {
                                _allEditions.Add(edition.ToString());
                            }
                        }
                    }
                    // The editions are sorted in the default, culture-sensitive string order. The
                    // first one becomes the preselected tab in the continuation below.
                    _allEditions = _allEditions.OrderBy(o => o).ToList();

                    List<Task> editionTasks = new List<Task>();
                    if (demoEditions != null)
                    {
                        foreach (JToken dmEd in demoEditions)
                        {
                            editionTasks.Add(Task.Factory.StartNew(() =>
                            {
                                // Selects the Demos array of the element whose Edition equals this
                                // name, with the name placed inside single quotes in the filter.
                                string demoQuery = $"[?(@.Edition=='{dmEd.ToString()}')].Demos";
                                JToken demosToken = GlobalVariables.Demos?.SelectToken(demoQuery);
                                if (demosToken != null)
                                {
                                    int i = 0;
                                    List<DemoButton> demoBtns = new List<DemoButton>();
                                    foreach (JToken row in (demosToken as JArray))
                                    {
                                        DemoButton btn = new DemoButton(row);
                                        // The first button gets a left margin of 10, every button
                                        // but the last a right margin of 20, and the last a right
                                        // margin of 10. Three demos give (10,0,20,0), (0,0,20,0),
                                        // (0,0,10,0), and a single demo gets (10,0,10,0).
                                        btn.Margin = new Thickness((i == 0 ? 10 : 0), 0, (i < demosToken.Count() - 1 ? 20 : 10), 0);
                                        demoBtns.Add(btn);
                                        i++;
                                    }
                                    // An edition with an empty Demos array gets no key, which
                                    // PopulateDemos handles like an edition without demos.
                                    if (demoBtns.Count() > 0)
                                        _demos.Add(dmEd.ToString(), demoBtns);
                                }
                            }));
                        }
                    }
                    if (sampleEditions != null)
                    {
                        foreach (JToken smEd in sampleEditions)
                        {
                            editionTasks.Add(Task.Factory.StartNew(() =>
                            {
                                string samplesQuery = $"[?(@.Edition=='{smEd.ToString()}')].Samples";
                                // When the edition has no Samples token, SelectToken returns null
                                // and samplesToken stays null, so the edition gets no buttons.
                                IOrderedEnumerable<JToken> samplesToken = GlobalVariables.Samples?.SelectToken(samplesQuery)?.OrderBy(o => o["SampleName"]);
                                if (samplesToken != null)
                                {
                                    List<Button> btns = new List<Button>();
                                    foreach (JToken row in samplesToken)
                                    {
                                        Button btn = new Button();
                                        // Hyphens in the displayed name become non-breaking
                                        // hyphens. Btn_MouseEnter, Btn_Click and LcBtn lookups
                                        // turn them back before querying the JSON.
                                        btn.Content = row.Value<JToken>("SampleName").ToString().Replace("-", "‑");

                                        JObject btnContent = new JObject();
                                        // Every sample starts unselected. Btn_Click toggles this
                                        // flag, and LcBtn_Click and LvBtn_Click find the selected
                                        // sample by it.
                                        btnContent.Add("Clicked", false);
                                        // The readme is cached only when a path is given and the
                                        // file exists at build time. Otherwise the Tag has no
                                        // ReadmeTxt and search treats the sample as empty text.
                                        string readmefile = row.Value<JToken>("ReadMe")?.ToString();
                                        if (!string.IsNullOrEmpty(readmefile))
                                        {
                                            if (File.Exists(readmefile))
                                            {
                                                try
                                                {
                                                    // The readme text is cached in the Tag so that
                                                    // searchBx_TextChanged only reads memory and never
                                                    // touches the disk. Readmes that can't be read are
                                                    // left out and never match a search.
                                                    btnContent.Add("ReadmeTxt", File.ReadAllText(readmefile, Encoding.UTF8));
                                                }
                                                catch { }
                                            }
                                        }
                                        // Only non-empty paths are stored. The launch handlers
                                        // read these keys with ?. so an absent key means there is
                                        // nothing to open for that language.
                                        string csslnfile = row.Value<JToken>("CSSolution")?.ToString();
                                        if (!string.IsNullOrEmpty(csslnfile))
                                        {
                                            btnContent.Add("CSSOL", csslnfile);
                                        }
                                        string vbslnfile = row.Value<JToken>("VBSolution")?.ToString();
                                        if (!string.IsNullOrEmpty(vbslnfile))
                                        {
                                            btnContent.Add("VBSOL", vbslnfile);
                                        }
                                        string jsslnfile = row.Value<JToken>("JSSolution")?.ToString();
                                        if (!string.IsNullOrEmpty(jsslnfile))
                                        {
                                            btnContent.Add("JSSOL", jsslnfile);
                                        }
                                        string tsslnfile = row.Value<JToken>("TSSolution")?.ToString();
                                        if (!string.IsNullOrEmpty(tsslnfile))
                                        {
                                            btnContent.Add("TSSOL", tsslnfile);
                                        }
                                        string sampleDir = row.Value<JToken>("SampleDir")?.ToString();
                                        if (!string.IsNullOrEmpty(sampleDir))
                                        {
                                            btnContent.Add("SDIR", sampleDir);
                                        }

                                        btn.Tag = btnContent;
                                        // The normal style here is the one that Btn_Click and
                                        // search restore when no sample is pinned.
                                        btn.Style = ResourceOps.GetStyle("sampleBtnStyle");
                                        btn.Focusable = false;
                                        // Click pins or unpins the sample, and MouseEnter and
                                        // MouseLeave drive the hover preview and
                                        // _sampleEnteredCount.
                                        btn.Click += Btn_Click;
                                        btn.MouseEnter += Btn_MouseEnter;
                                        btn.MouseLeave += Btn_MouseLeave;
                                        btns.Add(btn);
                                    }
                                    if (btns.Count() > 0)
                                        _samples.Add(smEd.ToString(), btns);
                                }
                            }));
                        }
                    }
                    // Waits for every per-edition build so the UI continuation below sees _demos
                    // and _samples complete.
                    Task.WaitAll(editionTasks.ToArray());
                }).ContinueWith(res1 =>
                {
                    // With no editions at all, the tab row and the demo row collapse to 0 and the
                    // message row takes all 570 pixels. The message text is set and the method
                    // returns without making tabs.
                    if (_allEditions.Count() == 0)
                    {
                        ShowProgress(true);
                        MainGrid.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Pixel);
                        nonProgressGrid.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Pixel);
                        nonProgressGrid.RowDefinitions[1].Height = new GridLength(570, GridUnitType.Pixel);
                        NosmTxt.Text = ResourceOps.GetString("NoSampleDemoTxt");
                        return;
                    }
                    // Tabs follow the sorted _allEditions order, so the first button found below
                    // is the alphabetically first edition.
                    PopulateEditionButtons();
                    // OfType<Button> skips the separator rectangles that PopulateEditionButtons
                    // puts between tabs.
                    var firstBtn = EditionTilePanel.Children.OfType<Button>()?.ToList().FirstOrDefault();
                    if (firstBtn != null)
                    {
                        // Calling the handler directly selects the first tab as a click would.
                        // EdBtn_Click never reads its event args, so null is passed.
                        EdBtn_Click(firstBtn, null);
                    }
                    ShowProgress(true);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }, TaskScheduler.FromCurrentSynchronizationContext());




        }

        /// <summary>
        /// Adds one tab button per edition, each followed by a 1-pixel separator. EdBtn_Click reads
        /// a tab's Content as the edition key, so Content must match the keys in _demos and
        /// _samples exactly.
        /// </summary>
        private void PopulateEditionButtons()
        {
            foreach(string ed in _allEditions)
            {
                Button btn = new Button
                {
                    Style = ResourceOps.GetStyle("edButtonStyle"),
                    Content = ed
                };
                btn.Click += EdBtn_Click;
                EditionTilePanel.Children.Add(btn);

                System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                rect.VerticalAlignment = VerticalAlignment.Stretch;
                rect.Width = 1;
                // BrushConverter parses the hex color string into a SolidColorBrush for the
                // separator line.
                rect.Stroke = (SolidColorBrush)(new BrushConverter().ConvertFrom("#e4e4e4"));
                EditionTilePanel.Children.Add(rect);
            }
        }

        /// <summary>
        /// Shows the stored demo buttons for an edition, or collapses the demo row when it has
        /// none. In every layout the two rows share 570 pixels, 250 and 320 with demos or 0 and 570
        /// without. Every call in this class passes the edition, so the default is unused here.
        /// </summary>
        private void PopulateDemos(string edition = "ASP.NET MVC")
        {
            if(!this._demos.ContainsKey(edition))
            {
                // Collapsing the row to zero hides whatever DemoPanel still holds from the
                // previous edition, because the panel is cleared only on the path with demos.
                nonProgressGrid.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Pixel);
                nonProgressGrid.RowDefinitions[1].Height = new GridLength(570, GridUnitType.Pixel);
                return;
            }
            List<DemoButton> demos = _demos[edition];
            if(demos == null || demos.Count() == 0)
            {
                nonProgressGrid.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Pixel);
                nonProgressGrid.RowDefinitions[1].Height = new GridLength(570, GridUnitType.Pixel);
                return;
            }
            nonProgressGrid.RowDefinitions[0].Height = new GridLength(250, GridUnitType.Pixel);
            nonProgressGrid.RowDefinitions[1].Height = new GridLength(320, GridUnitType.Pixel);

            // The stored buttons are reused across switches, and a WPF element can have only one
            // parent. The panel is therefore cleared before the same instances are added again.
            DemoPanel.Children.Clear();
            foreach(DemoButton newbtn in demos)
            {   
                DemoPanel.Children.Add(newbtn);
            }
        }

        /// <summary>
        /// Lays the edition's stored sample buttons into a three-column grid of 60-pixel rows and
        /// then pins the first one. With no samples it shows NosmTxt instead and ends the spinner
        /// here, since no later step will.
        /// </summary>
        private void PopulateSamples(string edition = "ASP.NET MVC")
        {
            if (!this._samples.ContainsKey(edition))
            {
                SamplesBorder.Visibility = Visibility.Hidden;
                NosmTxt.Visibility = Visibility.Visible;
                ShowProgress(true);
                return;
            }
            List<Button> samples = _samples[edition];
            if (samples == null || samples.Count() == 0)
            {
                SamplesBorder.Visibility = Visibility.Hidden;
                NosmTxt.Visibility = Visibility.Visible;
                ShowProgress(true);
                return;
            }

            NosmTxt.Visibility = Visibility.Hidden;
            this.SamplesBorder.Visibility = Visibility.Visible;
            // Children and rows are both cleared because the same button instances come back on
            // every switch to this edition and may still sit in the grid.
            samplesListGrid.Children.Clear();
            samplesListGrid.RowDefinitions.Clear();
            // Row count is the ceiling of count over 3. For 7 samples, 7/3 is 2 with remainder 1,
            // so 3 rows are made.
            int totalRows = samples.Count()/3;
            totalRows = samples.Count() % 3 > 0 ? totalRows + 1 : totalRows;

            for (int i = 0; i < (totalRows); i++)
            {
                System.Windows.Controls.RowDefinition rowDef1 = new System.Windows.Controls.RowDefinition();
                rowDef1.Height = new GridLength(60, GridUnitType.Pixel);
                samplesListGrid.RowDefinitions.Add(rowDef1);
            }
            // These counters are captured by the queued lambda and advance as buttons are placed.
            // Seven buttons land at (row,col) (0,0) (0,1) (0,2) (1,0) (1,1) (1,2) (2,0).
            int row = 0,column = 0;
            Task.Factory.StartNew(() =>
            {
                // Buttons are added at Background priority so that the spinner shown by
                // EdBtn_Click can render first. Invoke waits until the item has run, so the
                // ContinueWith that follows selects the first sample after the buttons are in place.
                Dispatcher.Invoke(DispatcherPriority.Background,new Action(()=>
                {
                    foreach (Button newbtn in samples)
                    {
                        System.Windows.Controls.Grid.SetColumn(newbtn, column);
                        System.Windows.Controls.Grid.SetRow(newbtn, row);
                        samplesListGrid.Children.Add(newbtn);
                        column++;
                        if (column == 3)
                        {
                            row++;
                            column = 0;
                        }
                    }
                    // The spinner ends only after the grid is filled. This call is queued by
                    // ShowProgress, so it runs after this Background item.
                    ShowProgress(true);
                }));
            }).ContinueWith(res =>
            {
                // EdBtn_Click has just reset every Clicked flag, so Btn_Click pins this button
                // instead of unpinning it.
                var firstBtn = samples?.FirstOrDefault();
                if (firstBtn != null)
                {
                    Btn_Click(firstBtn, null);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        #region Events

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            // The page's close button hands off to MiscOps.ShutDown.
            MiscOps.ShutDown();
        }

        /// <summary>
        /// Switches the page to the edition named by the sender's Content. It clears the detail
        /// panel, hover and selection state and the search box, marks the tab as current, then
        /// rebuilds the demo and sample areas. Both the initial load and tab clicks come through
        /// here.
        /// </summary>
        private void EdBtn_Click(object sender, RoutedEventArgs e)
        {
            // The spinner stays up until PopulateSamples finishes placing the buttons or finds
            // none.
            ShowProgress(false);
            smlScrll.ScrollToHome();
            DemoScrollViewer.ScrollToHome();
            readmeTxtBlk.Text = "";
            readmeHeaderTxtBlk.Text = "";
            readmeHeader1TxtBlk.Text = "";
            ImageBtn.Background = null;
            // Forces searchBx_TextChanged to take a new snapshot from the new edition's grid.
            _currentEdButtons = null;
            _sampleEnteredCount = 0;
            _sampleClicked = 0;
            LaunchPanel.Visibility = Visibility.Hidden;
            searchBx.Foreground = new SolidColorBrush(Colors.LightGray);
            // Setting the placeholder raises TextChanged. searchBx_TextChanged treats the
            // placeholder as "no filter" and shows the full grid.
            searchBx.Text = "Search Samples";

            string curEd = ((Button)sender).Content.ToString();
            SamplesHeaderTxt.Text = curEd + " " + ResourceOps.GetString("SamplesTxt");

            // Btn_MouseEnter and Btn_Click find the current edition by looking for the tab with
            // the clicked style. This restyle must therefore happen before any sample is hovered
            // or clicked.
            foreach (var x in EditionTilePanel.Children.OfType<Button>().ToList())
            {
                x.Style = ResourceOps.GetStyle("edButtonStyle");
            }
            ((Button)sender).Style = ResourceOps.GetStyle("edButtonStyleClicked");

            // Flags are cleared in every edition, not just this one, so no pinned state survives a
            // switch.
            foreach (var kv in _samples)
            {
                foreach (var v in kv.Value)
                {
                    ((JObject)v.Tag)["Clicked"] = false;
                }
            }

            PopulateDemos(curEd);
            PopulateSamples(curEd);
        }

        /// <summary>
        /// Clears the tooltip and counts the leave. The detail panel is wiped only when the pointer
        /// has left every sample and none is pinned.
        /// </summary>
        private void Btn_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Button)sender).ToolTip = null;
            _sampleEnteredCount--;
            if (_sampleEnteredCount == 0 && _sampleClicked == 0)
            {
                LaunchPanel.Visibility = Visibility.Hidden;
                ImageBtn.Background = null;
                readmeTxtBlk.Text = "";
                readmeHeaderTxtBlk.Text = "";
                readmeHeader1TxtBlk.Text = "";
            }
        }

        /// <summary>
        /// Previews the hovered sample in the detail panel unless one is pinned. It looks the
        /// sample up again in GlobalVariables.Samples by edition and name, then sets the two launch
        /// buttons' styles and captions, the preview images and the readme text.
        /// </summary>
        private void Btn_MouseEnter(object sender, MouseEventArgs e)
        {
            DtlScrl.ScrollToHome();
            ((Button)sender).ToolTip = (((Button)sender).Style == ResourceOps.GetStyle("sampleBtnClickedStyle")) ? ResourceOps.GetString("ClickLaunchTxt") : ResourceOps.GetString("ClickVSTxt");
            _sampleEnteredCount++;
            // The counter is updated before this check so that enters and leaves stay balanced
            // even while a sample is pinned.
            if (_sampleClicked == 1)
            {
                return;
            }
            var btn = ((Button)sender);
            // Undoes the non-breaking hyphens added for display so the name matches the JSON. A
            // button showing "a‑b" queries for "a-b".
            string sampleName = btn.Content.ToString().Replace("‑","-");

            // The current edition is the tab with the clicked style, which EdBtn_Click sets.
            string curEdition = EditionTilePanel.Children.OfType<Button>().ToList().Where(ed => ed.Style == ResourceOps.GetStyle("edButtonStyleClicked")).FirstOrDefault().Content.ToString();
            // Both names go inside single quotes in the filter. The query yields the sample object
            // whose SampleName matches within that edition's Samples array.
            string sampleQuery = $"[?(@.Edition=='{curEdition}')].Samples[?(@.SampleName=='{sampleName}')]";
            JToken sampleToken = GlobalVariables.Samples?.SelectToken(sampleQuery);

            if (sampleToken != null)
            {
                string css = sampleToken.Value<JToken>("CSSolution")?.ToString();
                string vbs = sampleToken.Value<JToken>("VBSolution")?.ToString();
                string jss = sampleToken.Value<JToken>("JSSolution")?.ToString();
                string tss = sampleToken.Value<JToken>("TSSolution")?.ToString();
                string sdir = sampleToken.Value<JToken>("SampleDir")?.ToString();

                // The left button is enabled when a C# solution, a JS solution or a sample folder
                // is listed. The right one is enabled when a VB or TS solution is listed.
                LcBtn.Style = (string.IsNullOrEmpty(css) && string.IsNullOrEmpty(jss) && string.IsNullOrEmpty(sdir)) ? ResourceOps.GetStyle("Wizard1BtnStyleDisabled") : ResourceOps.GetStyle("Wizard1BtnStyleEnabled");
                LvBtn.Style = (string.IsNullOrEmpty(vbs) && string.IsNullOrEmpty(tss)) ? ResourceOps.GetStyle("Wizard1BtnStyleDisabled") : ResourceOps.GetStyle("Wizard1BtnStyleEnabled");

                // The caption prefers C# and then JS, but only for files that exist now. With a C#
                // path whose file is missing and an existing JS file, the caption is LaunchJTxt.
                // With neither file present it is LaunchSTxt, which makes LcBtn_Click open the
                // folder.
                LcBtn.Content = (!string.IsNullOrEmpty(css) && File.Exists(css)) ? ResourceOps.GetString("LaunchCTxt") : (!string.IsNullOrEmpty(jss) && File.Exists(jss)) ? ResourceOps.GetString("LaunchJTxt") : ResourceOps.GetString("LaunchSTxt");
                // VB is tried before TS. When neither file exists, the caption falls back to
                // LaunchVTxt.
                LvBtn.Content = (!string.IsNullOrEmpty(vbs) && File.Exists(vbs)) ? ResourceOps.GetString("LaunchVTxt") : (!string.IsNullOrEmpty(tss) && File.Exists(tss)) ? ResourceOps.GetString("LaunchTTxt") : ResourceOps.GetString("LaunchVTxt");

                int hei, wdt;

                ImageBtn.Background = null;
                if (sampleToken["PreviewImage"]!=null)
                {
                    // The call with true fills the small ImageBtn. The call with false fills
                    // dtImageBtn in the details overlay and reports the size that dtImageBtn is
                    // given.
                    ImageBtn.Background = MiscOps.GetBitMapFromLocation(sampleToken["PreviewImage"].ToString(), true, out hei, out wdt);
                    dtImageBtn.Background = MiscOps.GetBitMapFromLocation(sampleToken["PreviewImage"].ToString(), false, out hei, out wdt);
                    dtImageBtn.Height = hei;
                    dtImageBtn.Width = wdt;
                }
                else
                {
                    // An empty location is passed for samples without a preview, and its result
                    // fills both image buttons.
                    ImageBtn.Background = dtImageBtn.Background = MiscOps.GetBitMapFromLocation("", true, out hei, out wdt);
                    dtImageBtn.Height = hei;
                    dtImageBtn.Width = wdt;
                }
                try
                {
                    readmeHeaderTxtBlk.Text = sampleToken["SampleName"].ToString().Replace("-","‑");
                    readmeHeader1TxtBlk.Text = sampleToken["Description"].ToString().Replace("-", "‑");
                    // GetSampleDetails drops the readme's first four lines and keeps the rest.
                    readmeTxtBlk.Text = GetSampleDetails(File.ReadAllLines(sampleToken["ReadMe"].ToString()));
                    // When the readme body equals the description after trimming, the body is
                    // hidden so the text doesn't show twice.
                    readmeTxtBlk.Visibility = (readmeHeader1TxtBlk.Text.Trim() == readmeTxtBlk.Text.Trim())?Visibility.Hidden:Visibility.Visible;
                }
                catch { readmeTxtBlk.Text = ""; }
            }
            // The panel is shown even when the query found nothing, in which case it keeps
            // whatever the controls already held.
            LaunchPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Toggles the pinned sample. A first click pins the sender, unmarks every other grid
        /// button, freezes hover previews and fills the detail panel as Btn_MouseEnter does. A
        /// click on the pinned sample unpins it and restores normal styles. Edition switches and
        /// search call it to auto-select the first sample.
        /// </summary>
        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            JObject btnTag = ((JObject)((Button)sender).Tag);
            bool clkd = Convert.ToBoolean(btnTag.Value<JToken>("Clicked"));
            string sampleName = ((Button)sender).Content.ToString().Replace("‑","-");
            string curEdition = "";
            if (!clkd)
            {
                // Only one sample is pinned at a time, which LcBtn_Click and LvBtn_Click depend on
                // when they look for the Clicked flag.
                foreach (var x in samplesListGrid.Children.OfType<Button>().ToList())
                {
                    ((JObject)x.Tag)["Clicked"] = false;
                    // Other samples get a style with hover turned off so that only the pinned one
                    // stands out.
                    x.Style = ResourceOps.GetStyle("sampleBtnStyleWithDisabledHover");
                }
                ((Button)sender).Style = ResourceOps.GetStyle("sampleBtnClickedStyle");
                btnTag["Clicked"] = true;
                _sampleClicked = 1;
                curEdition = EditionTilePanel.Children.OfType<Button>().ToList().Where(ed => ed.Style == ResourceOps.GetStyle("edButtonStyleClicked")).FirstOrDefault().Content.ToString();
            }
            else
            {

                // Unpinning keeps the detail panel as it is. The pointer is still over the button,
                // so the panel clears only when Btn_MouseLeave brings the count to zero.
                foreach (var x in samplesListGrid.Children.OfType<Button>().ToList())
                {
                    x.Style = ResourceOps.GetStyle("sampleBtnStyle");
                }
                btnTag["Clicked"] = false;
                _sampleClicked = 0;
                return;
            }

            // This lookup and the filling below mirror Btn_MouseEnter, so a change to the detail
            // panel has to be made in both places.
            string sampleQuery = $"[?(@.Edition=='{curEdition}')].Samples[?(@.SampleName=='{sampleName}')]";
            JToken sampleToken = GlobalVariables.Samples?.SelectToken(sampleQuery);
            if (sampleToken != null)
            {
                string css = sampleToken.Value<JToken>("CSSolution")?.ToString();
                string vbs = sampleToken.Value<JToken>("VBSolution")?.ToString();
                string jss = sampleToken.Value<JToken>("JSSolution")?.ToString();
                string tss = sampleToken.Value<JToken>("TSSolution")?.ToString();
                string sdir = sampleToken.Value<JToken>("SampleDir")?.ToString();

                LcBtn.Style = (string.IsNullOrEmpty(css) && string.IsNullOrEmpty(jss) && string.IsNullOrEmpty(sdir)) ? ResourceOps.GetStyle("Wizard1BtnStyleDisabled") : ResourceOps.GetStyle("Wizard1BtnStyleEnabled");
                LvBtn.Style = (string.IsNullOrEmpty(vbs) && string.IsNullOrEmpty(tss)) ? ResourceOps.GetStyle("Wizard1BtnStyleDisabled") : ResourceOps.GetStyle("Wizard1BtnStyleEnabled");

                LcBtn.Content = (!string.IsNullOrEmpty(css) && File.Exists(css)) ? ResourceOps.GetString("LaunchCTxt") : (!string.IsNullOrEmpty(jss) && File.Exists(jss)) ? ResourceOps.GetString("LaunchJTxt") : ResourceOps.GetString("LaunchSTxt");
                LvBtn.Content = (!string.IsNullOrEmpty(vbs) && File.Exists(vbs)) ? ResourceOps.GetString("LaunchVTxt") : (!string.IsNullOrEmpty(tss) && File.Exists(tss)) ? ResourceOps.GetString("LaunchTTxt") : ResourceOps.GetString("LaunchVTxt");

                int hei, wdt;

                ImageBtn.Background = null;
                if (sampleToken["PreviewImage"] != null)
                {
                    // This overload takes only the location, unlike the call at 436, and its
                    // result fills ImageBtn.
                    ImageBtn.Background = MiscOps.GetBitMapFromLocation(sampleToken["PreviewImage"].ToString());
                    dtImageBtn.Background = MiscOps.GetBitMapFromLocation(sampleToken["PreviewImage"].ToString(), false, out hei, out wdt);
                    dtImageBtn.Height = hei;
                    dtImageBtn.Width = wdt;
                }
                else
                {
                    ImageBtn.Background = dtImageBtn.Background = MiscOps.GetBitMapFromLocation("", true, out hei, out wdt);
                    dtImageBtn.Height = hei;
                    dtImageBtn.Width = wdt;
                }
                try
                {
                    readmeHeaderTxtBlk.Text = sampleToken["SampleName"].ToString().Replace("-", "‑");
                    readmeHeader1TxtBlk.Text = sampleToken["Description"].ToString().Replace("-", "‑");
                    readmeTxtBlk.Text = GetSampleDetails(File.ReadAllLines(sampleToken["ReadMe"].ToString()));
                    readmeTxtBlk.Visibility = (readmeHeader1TxtBlk.Text.Trim() == readmeTxtBlk.Text.Trim()) ? Visibility.Hidden : Visibility.Visible;
                }
                catch { readmeTxtBlk.Text = ""; }

            }
            LaunchPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Filters the current edition's samples by their cached readme text. It shows only the
        /// matches, or the whole list when nothing matches or the box is empty, and then pins the
        /// first button shown.
        /// </summary>
        private void searchBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            ShowProgress(false);
            // BeginInvoke only queues the work at Background priority and returns at once, so this
            // task ends as soon as the filtering is queued.
            Task.Factory.StartNew(()=>
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(()=>
                {
                    // The sender's text is trimmed, so a query of spaces counts as empty.
                    string searchBxtxt = ((TextBox)sender).Text.Trim();
                    if (_currentEdButtons == null || _currentEdButtons.Count == 0)
                    {
                        // The snapshot is taken on the first search after each edition switch,
                        // and taken again while it is empty: the search that the switch fires
                        // can run before the edition's buttons are added. Later searches always
                        // filter this full list, not the narrowed grid.
                        _currentEdButtons = samplesListGrid?.Children.OfType<Button>()?.ToList();
                    }
                    // The placeholder text is treated the same as an empty box and leads to the
                    // full list.
                    if (searchBxtxt != "Search Samples" && !string.IsNullOrEmpty(searchBxtxt))
                    {
                        List<Button> tmpbtnsCollection = new List<Button>();
                        foreach (Button btn in _currentEdButtons)
                        {
                            JObject btnJ = ((JObject)btn.Tag);
                            // Only readme text is searched, not sample names, and the comparison
                            // ignores case. A query of "grid" matches a readme containing "Grid",
                            // and a sample without cached readme text never matches.
                            if ((btnJ["ReadmeTxt"]?.ToString() ?? "").ToLower().Contains(searchBxtxt.ToLower()))
                            {
                                btn.Style = ResourceOps.GetStyle("sampleBtnStyle");
                                tmpbtnsCollection.Add(btn);
                            }
                            // Every flag is reset, matched or not, so the Btn_Click call at 639
                            // pins the first visible button instead of unpinning it.
                            btnJ["Clicked"] = false;
                        }

                        if (tmpbtnsCollection.Count() > 0)
                        {
                            // Row definitions are left as PopulateSamples set them for the full
                            // list. A filtered list is never longer, so those rows always suffice.
                            samplesListGrid.Children.Clear();
                            int row = 0, column = 0;
                            foreach (var v in tmpbtnsCollection)
                            {
                                System.Windows.Controls.Grid.SetColumn(v, column);
                                System.Windows.Controls.Grid.SetRow(v, row);
                                samplesListGrid.Children.Add(v);
                                column++;
                                if (column == 3)
                                {
                                    row++;
                                    column = 0;
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                samplesListGrid.Children.Clear();
                                int row = 0, column = 0;
                                // With no matches, the full list comes back rather than an empty
                                // grid.
                                foreach (Button v in _currentEdButtons)
                                {
                                    JObject btnTag = ((JObject)v.Tag);
                                    btnTag["Clicked"] = false;
                                    v.Style = ResourceOps.GetStyle("sampleBtnStyle");
                                    System.Windows.Controls.Grid.SetColumn(v, column);
                                    System.Windows.Controls.Grid.SetRow(v, row);
                                    this.samplesListGrid.Children.Add(v);
                                    column++;
                                    if (column == 3)
                                    {
                                        row++;
                                        column = 0;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            samplesListGrid.Children.Clear();
                            int row = 0, column = 0;
                            foreach (Button v in _currentEdButtons)
                            {
                                v.Style = ResourceOps.GetStyle("sampleBtnStyle");
                                JObject btnTag = ((JObject)v.Tag);
                                btnTag["Clicked"] = false;
                                System.Windows.Controls.Grid.SetColumn(v, column);
                                System.Windows.Controls.Grid.SetRow(v, row);
                                samplesListGrid.Children.Add(v);
                                column++;
                                if (column == 3)
                                {
                                    row++;
                                    column = 0;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        // The first button in the grid's child order is the first one placed, so
                        // it is the top-left sample.
                        var firstbtn = samplesListGrid.Children.OfType<Button>().FirstOrDefault();
                        if (firstbtn != null)
                        {
                            Btn_Click(firstbtn, null);
                        }
                        smlScrll.ScrollToTop();
                    }
                    catch
                    {
                    }
                }));
            }).ContinueWith(res=>
            {
                // Queued to the UI context after the filtering has been queued. ShowProgress
                // itself queues at Render priority.
                ShowProgress(true);
            },TaskScheduler.FromCurrentSynchronizationContext());


        }

        private void searchBx_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering behaves like focusing. If the box held the placeholder, clearing it raises
            // TextChanged and the full list is laid out and re-pinned.
            searchBx_GotFocus(sender, null);
        }
        private void ImageBtn_Click(object sender, RoutedEventArgs e)
        {
            // The details overlay opens only when a real preview is showing. No image, or a source
            // whose string contains NoPreview, keeps it hidden.
            ImageBrush previewBrush = ImageBtn.Background as ImageBrush;
            if (previewBrush?.ImageSource == null || previewBrush.ImageSource.ToString().Contains("NoPreview"))
            {
                detailsBorder.Visibility = Visibility.Hidden;
                return;
            }
            detailsBorder.Visibility = Visibility.Visible;
            // Dims the page behind the overlay. btncloseDetails_Click sets it back to 1.
            this.MainGrid.Opacity = .2;
        }

        private void btncloseDetails_Click(object sender, RoutedEventArgs e)
        {
            detailsBorder.Visibility = Visibility.Hidden;
            this.MainGrid.Opacity = 1;
        }

        /// <summary>
        /// Placeholder emulation: the grey "Search Samples" text is removed on focus and the text
        /// turns black.
        /// </summary>
        private void searchBx_GotFocus(object sender, RoutedEventArgs e)
        {
            this.searchBx.Foreground = new SolidColorBrush(Colors.Black);
            if(searchBx.Text == "Search Samples")
            {
                searchBx.Text = "";
            }
            
        }

        private void searchBx_LostFocus(object sender, RoutedEventArgs e)
        {
            if (searchBx.Text == "")
            {
                this.searchBx.Foreground = new SolidColorBrush(Colors.LightGray);
                // Restoring the placeholder raises TextChanged, which searchBx_TextChanged treats
                // as no filter.
                searchBx.Text = "Search Samples";
            }
        }

        /// <summary>
        /// Opens the pinned sample's C# or JS solution, or its folder, according to the caption
        /// chosen during hover or click. Only a pinned sample (Clicked true) is acted on, so
        /// hovering alone and then clicking launches nothing.
        /// </summary>
        private void LcBtn_Click(object sender, RoutedEventArgs e)
        {
            List<Button> collection = samplesListGrid?.Children.OfType<Button>()?.ToList();
            var btnContent = ((Button)sender)?.Content;
            if (collection != null)
            {
                foreach (Button btn in collection)
                {
                    JObject tag = (JObject)btn.Tag;
                    if (Convert.ToBoolean(tag["Clicked"]))
                    {
                        // The caption that Btn_MouseEnter or Btn_Click chose decides the action.
                        // LaunchCTxt opens the C# file, any other caption opens the JS file, and
                        // LaunchSTxt opens the sample folder instead.
                        if (btnContent.ToString() != ResourceOps.GetString("LaunchSTxt"))
                        {
                            string solution = (btnContent.ToString() == ResourceOps.GetString("LaunchCTxt")) ? tag["CSSOL"]?.ToString() : tag["JSSOL"]?.ToString();
                            if (!string.IsNullOrEmpty(solution))
                            {
                                if (File.Exists(solution))
                                {
                                    // GetSolutions looks in the file's folder and can return
                                    // several candidates, or just the given path if the folder
                                    // can't be read.
                                    var slns = GetSolutions(solution);
                                    // Exactly one candidate is launched at once. Any other count
                                    // opens the chooser overlay, with one row per candidate.
                                    if (slns.Count() == 1)
                                    {
                                        LaunchSolution(slns.FirstOrDefault());
                                    }
                                    else
                                    {
                                        // The multi-launch button stays disabled until a checkbox
                                        // is ticked.
                                        multiLaunchbtn.Style = ResourceOps.GetStyle("Wizard1BtnStyleDisabled");
                                        mulsolGrid.Children.Clear();
                                        mulsolGrid.RowDefinitions.Clear();
                                        for (int i = 0; i < slns.Count(); i++)
                                        {
                                            System.Windows.Controls.RowDefinition rowDef1 = new System.Windows.Controls.RowDefinition();
                                            rowDef1.Height = new GridLength(1, GridUnitType.Star);
                                            mulsolGrid.RowDefinitions.Add(rowDef1);
                                        }
                                        int j = 0;
                                        foreach (string sln in slns)
                                        {
                                            CheckBox chkbx = new CheckBox();
                                            chkbx.Style = ResourceOps.GetStyle("CommonCheckbox");
                                            chkbx.Checked += Chkbx_Checked;
                                            chkbx.Unchecked += Chkbx_Unchecked;
                                            // The full path is kept in the Tag for
                                            // multiLaunchbtn_Click, while the label shows only the
                                            // file name.
                                            chkbx.Tag = sln;
                                            System.Windows.Controls.Grid.SetColumn(chkbx, 0);
                                            System.Windows.Controls.Grid.SetRow(chkbx, j);

                                            TextBlock tb = new TextBlock();
                                            tb.Style = ResourceOps.GetStyle("WelcomeHeaderStyle");
                                            tb.FontSize = 15;
                                            tb.Text = Path.GetFileName(sln);
                                            System.Windows.Controls.Grid.SetColumn(tb, 1);
                                            System.Windows.Controls.Grid.SetRow(tb, j);

                                            ++j;

                                            mulsolGrid.Children.Add(chkbx);
                                            mulsolGrid.Children.Add(tb);
                                        }
                                        MultipleSolutionsBorder.Visibility = Visibility.Visible;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The caption is LaunchSTxt when neither the C# nor the JS file
                            // exists on disk, even if SDIR is absent; then there is nothing to open.
                            string sdir = tag["SDIR"]?.ToString();
                            if (!string.IsNullOrEmpty(sdir))
                            {
                                // The folder path is handed to the shell, which opens it.
                                System.Diagnostics.Process.Start(sdir);
                            }
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Unticking one box still leaves the launch button enabled while any other box is ticked.
        /// </summary>
        private void Chkbx_Unchecked(object sender, RoutedEventArgs e)
        {
            if (mulsolGrid.Children.OfType<CheckBox>()?.Any(c => c.IsChecked == true) == true)
            {
                multiLaunchbtn.Style = ResourceOps.GetStyle("Wizard1BtnStyleEnabled");
            }
            else
            {
                multiLaunchbtn.Style = ResourceOps.GetStyle("Wizard1BtnStyleDisabled");
            }
        }

        private void Chkbx_Checked(object sender, RoutedEventArgs e)
        {
            multiLaunchbtn.Style = ResourceOps.GetStyle("Wizard1BtnStyleEnabled");
        }

        /// <summary>
        /// Opens the pinned sample's VB or TS solution and follows the same steps as the file
        /// branch of LcBtn_Click: a single candidate launches at once, and several fill the
        /// checkbox chooser.
        /// </summary>
        private void LvBtn_Click(object sender, RoutedEventArgs e)
        {
            var btnContent = ((Button)sender).Content;
            List<Button> collection = samplesListGrid?.Children.OfType<Button>()?.ToList();
            if (collection != null)
            {
                foreach (Button btn in collection)
                {
                    JObject tag = (JObject)btn.Tag;

                    if (Convert.ToBoolean(tag["Clicked"]))
                    {
                        // Any caption other than LaunchVTxt means the TS solution. Btn_MouseEnter
                        // and Btn_Click fall back to LaunchVTxt when neither file exists, so that
                        // case looks for VBSOL.
                        string solution = (btnContent.ToString() == ResourceOps.GetString("LaunchVTxt")) ? tag["VBSOL"]?.ToString() : tag["TSSOL"]?.ToString();
                        if (!string.IsNullOrEmpty(solution))
                        {
                            if (File.Exists(solution))
                            {
                                // As in LcBtn_Click, the candidates come from the solution file's
                                // folder.
                                var slns = GetSolutions(solution);
                                if (slns.Count() == 1)
                                {
                                    LaunchSolution(slns.FirstOrDefault());
                                }
                                else
                                {
                                    multiLaunchbtn.Style = ResourceOps.GetStyle("Wizard1BtnStyleDisabled");
                                    mulsolGrid.Children.Clear();
                                    mulsolGrid.RowDefinitions.Clear();
                                    for (int i = 0; i < slns.Count(); i++)
                                    {
                                        System.Windows.Controls.RowDefinition rowDef1 = new System.Windows.Controls.RowDefinition();
                                        rowDef1.Height = new GridLength(1, GridUnitType.Star);
                                        mulsolGrid.RowDefinitions.Add(rowDef1);
                                    }
                                    int j = 0;
                                    foreach (string sln in slns)
                                    {
                                        CheckBox chkbx = new CheckBox();
                                        chkbx.Style = ResourceOps.GetStyle("CommonCheckbox");
                                        chkbx.Checked += Chkbx_Checked;
                                        chkbx.Unchecked += Chkbx_Unchecked;
                                        chkbx.Tag = sln;
                                        System.Windows.Controls.Grid.SetColumn(chkbx, 0);
                                        System.Windows.Controls.Grid.SetRow(chkbx, j);

                                        TextBlock tb = new TextBlock();
                                        tb.Style = ResourceOps.GetStyle("WelcomeHeaderStyle");
                                        tb.FontSize = 15;
                                        tb.Text = Path.GetFileName(sln);
                                        System.Windows.Controls.Grid.SetColumn(tb, 1);
                                        System.Windows.Controls.Grid.SetRow(tb, j);

                                        ++j;

                                        mulsolGrid.Children.Add(chkbx);
                                        mulsolGrid.Children.Add(tb);
                                    }
                                    MultipleSolutionsBorder.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                }
            }
        }


        private void contactusblock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The ContactUsLink resource string is handed to Process.Start.
            System.Diagnostics.Process.Start(ResourceOps.GetString("ContactUsLink"));
        }

        private void btncloseMultiSol_Click(object sender, RoutedEventArgs e)
        {
            // Closing the chooser discards the choice. The checkboxes stay until the next launch
            // rebuilds mulsolGrid.
            MultipleSolutionsBorder.Visibility = Visibility.Hidden;
        }

        private void multiLaunchbtn_Click(object sender, RoutedEventArgs e)
        {

            // Each ticked file is launched in turn.
            var chkboxes = mulsolGrid.Children.OfType<CheckBox>().Where(c => c.IsChecked == true);
            if (chkboxes != null)
            {
                foreach (CheckBox c in chkboxes)
                {
                    string filetolaunch = c.Tag.ToString();
                    LaunchSolution(filetolaunch);
                }
            }
            MultipleSolutionsBorder.Visibility = Visibility.Hidden;
        }

        private void DemoScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            
        }
        #endregion

        #region Helpers
        private string GetSampleDetails(string[] readmeTxt)
        {
            string txt = "";
            try
            {
                if (readmeTxt.Length > 3)
                {
                    for (int i = 4; i < readmeTxt.Length; i++)
                    {
                        // The ASCII hyphen is replaced with a non-breaking hyphen (U+2011) so that
                        // TextWrapping doesn't break lines at hyphens. Btn_MouseEnter and
                        // Btn_Click turn sample names back before querying JSON.
                        txt += (string.IsNullOrEmpty(txt)) ? readmeTxt[i].Replace("-","‑").Trim() : Environment.NewLine + readmeTxt[i].Replace("-", "‑").Trim();
                    }
                }
            }
            catch { }
            return txt;
        }

        /// <summary>
        /// Returns every .sln in the folder of the given file. If there are none it returns every
        /// .csproj, then every .vbproj, and an empty list if none of these exist. Only that folder
        /// is searched, not subfolders. If any step throws, the list holds just the given path.
        /// </summary>
        private List<string> GetSolutions(string fSol)
        {
            List<string> sols = new List<string>();
            try
            {
                string dir = new FileInfo(fSol).Directory.FullName;
                // A folder with A.sln and B.sln returns both paths, which makes the caller show
                // the chooser.
                foreach (var csfile in Directory.GetFiles(dir, "*.sln", SearchOption.TopDirectoryOnly))
                {
                    sols.Add(csfile);
                }
                if (sols.Count() > 0)
                {
                    return sols;
                }
                sols.Clear();

                foreach (var csfile in Directory.GetFiles(dir, "*.csproj", SearchOption.TopDirectoryOnly))
                {
                    sols.Add(csfile);
                }
                if (sols.Count() > 0)
                {
                    return sols;
                }
                sols.Clear();

                foreach (var csfile in Directory.GetFiles(dir, "*.vbproj", SearchOption.TopDirectoryOnly))
                {
                    sols.Add(csfile);
                }
                if (sols.Count() > 0)
                {
                    return sols;
                }
                sols.Clear();
            }
            catch
            {
                sols.Clear();
                sols.Add(fSol);
            }
            return sols;
        }

        /// <summary>
        /// A true argument shows the content grid and hides the spinner, and false does the
        /// reverse. The change is queued through the Dispatcher at Render priority, so the method
        /// returns before the swap happens.
        /// </summary>
        private void ShowProgress(bool hide = false)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
            {
                this.nonProgressGrid.Visibility = (hide) ? Visibility.Visible : Visibility.Hidden;
                this.ProgGrid.Visibility = (hide) ? Visibility.Hidden : Visibility.Visible;
            }));
        }

        /// <summary>
        /// Opens a project file with GlobalVariables.DevEnv. A .sln is opened with the Visual
        /// Studio install picked from its header version.
        /// </summary>
        private void LaunchSolution(string solution)
        {
            string vs2010Path, vs2012Path, vs2013Path, vs2015Path, vs2017Path;

            // Each out value is an install path for that version, or empty when RegOps finds none.
            RegOps.GetDevEnv(out vs2010Path, out vs2012Path, out vs2013Path, out vs2015Path, out vs2017Path);
            // GetExtension includes the dot, so ".csproj" and ".vbproj" both end in "proj". These
            // skip the version matching and open with GlobalVariables.DevEnv.
            if (Path.GetExtension(solution).EndsWith("proj"))
            {
                Process process = new Process();
                ProcessStartInfo processstartinfo = new ProcessStartInfo
                {
                    FileName = GlobalVariables.DevEnv,
                    Arguments = "\"" + solution + "\""
                };
                process.StartInfo = processstartinfo;
                process.Start();
                return;
            }


            string slnversion = "";
            // The keys are the Visual Studio versions that the parse below derives from the
            // solution header. Only versions with a non-empty install path are added.
            Dictionary<int, string> devenvs = new Dictionary<int, string>();
            if (!string.IsNullOrEmpty(vs2010Path))
            {
                devenvs.Add(10, vs2010Path);
            }
            if (!string.IsNullOrEmpty(vs2012Path))
            {
                devenvs.Add(12, vs2012Path);
            }
            if (!string.IsNullOrEmpty(vs2013Path))
            {
                devenvs.Add(13, vs2013Path);
            }
            if (!string.IsNullOrEmpty(vs2015Path))
            {
                devenvs.Add(14, vs2015Path);
            }
            if (!string.IsNullOrEmpty(vs2017Path))
            {
                devenvs.Add(15, vs2017Path);
            }

            try
            {
                // Only the first header line that starts with "# visual studio" is used.
                foreach (var line in File.ReadAllLines(solution, Encoding.UTF8))
                {
                    if (line.Trim().ToLower().StartsWith("# visual studio"))
                    {
                        // "# Visual Studio 2013" becomes "2013" and then "13", while "# Visual
                        // Studio 14" stays "14".
                        slnversion = line.ToLower().Replace("# visual studio", "").Trim();
                        slnversion = slnversion.Replace("20", "").Trim();
                        break;
                    }
                }
                // If no header is found, or the rest isn't a plain number, int.Parse throws and
                // the catch below launches nothing.
                int intSlnversion = int.Parse(slnversion);
                // Keeps installs whose version is at least the solution's. FirstOrDefault takes
                // the first in enumeration order, and entries were added from the lowest version
                // up. A version-13 solution with installs 12 and 15 opens in 15.
                var forThisSlnDevEnv = devenvs.Where(v => v.Key >= intSlnversion);
                if (forThisSlnDevEnv != null)
                {
                    Process process = new Process();
                    ProcessStartInfo processstartinfo = new ProcessStartInfo
                    {
                        FileName = forThisSlnDevEnv.FirstOrDefault().Value,
                        Arguments = "\"" + solution + "\""
                    };
                    process.StartInfo = processstartinfo;
                    // When no install qualifies, FileName is null and Start throws into the empty
                    // catch, so nothing opens.
                    process.Start();
                }
            }
            catch
            {
            }
        }

        #endregion

        private void searchBx_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the box with the pointer restores the placeholder when it is empty, just as
            // losing focus does.
            searchBx_LostFocus(sender, null);
        }

        private void searchBx_MouseEnter_1(object sender, MouseEventArgs e)
        {
        }
    }
}
