/*
 * Runs the plan's file jobs end to end through Shell.Run: saving as KMZ, DOJ and CSV, importing
 * from a local file or from the cloud folder, the isolated-storage snapshot, the submit
 * announcement and the district and criteria preferences. Results are read back from the files
 * written, from the view model and from the screen dump, which Grid and Text take apart. Most
 * tests begin with PlanWithVtd93, so the expected summary row follows from one lassoed voting
 * district in a 3-district plan. Tests that change the culture, the target population or the
 * criteria datasets restore them in finally blocks or at their end, because that state carries
 * over to later tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvOpenDistricts.Criteria;
using PelvoZa.libSvOpenDistricts.DataDictionary;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.MapShapes;
using SilverlightHost;
using Xunit;

namespace SilverlightOpenDistricts.Tests
{
    /// <summary>The plan's file jobs (import, cloud, save, snapshot, submit), its summary grid and its preferences.</summary>
    public class FileJobTests
    {
        /// <summary>
        /// Four corners and no closing point, so the gesture ends at (28.82, -85.05).
        /// </summary>
        const string Vtd93 = "lasso 28.30 -85.05 28.30 -84.45 28.82 -84.45 28.82 -85.05";
        /// <summary>
        /// District 1 with 100879 people. A 3-district target is 18801310 / 3 = 6267103 by integer
        /// division, and 100879 - 6267103 = -6166224.
        /// </summary>
        const string Vtd93Row = "| 1 | -6166224 | 100879 |";

        /// <summary>A new plan (3 districts unless told) with VTD 93 lassoed into district 1.</summary>
        static void PlanWithVtd93(string districtCount = "3")
        {
            // The district count is passed as text, as a typed field would take it.
            Shell.NewPlan(districtCount);
            Shell.Run("select lstDistricts 1");
            Shell.Run("select cmbBuildLayer Voting Districts");
            Shell.Run("select cmbMapMode Lasso");
            Shell.Run(Vtd93);
        }

        /// <summary>The rows of a data grid on the screen, as the screen prints them ("| a | b |").</summary>
        static List<string> Grid(string name)
        {
            // Takes the lines after the "DataGrid NAME" line for as long as they start with "|".
            // The first row is the column header, so data rows start at index 1. If the grid is
            // not on the screen, the list is empty.
            return UIDriver.Dump().Split('\n').Select(l => l.Trim()).SkipWhile(l => l != "DataGrid " + name).Skip(1)
                .TakeWhile(l => l.StartsWith("|")).ToList();
        }

        static string Text(string name)
        {
            return ((TextBlock)UIDriver.Find(name)).Text;
        }

        static string Save(string format, string fileName)
        {
            // Files go under Shell.folder, so each test writes within the folder the shell uses.
            string path = Path.Combine(Shell.folder, fileName);
            Shell.Run("click btnFileSave");
            Shell.Run("select cmbDistrictPlanFormatType " + format);
            // The path goes along with the OK click, for the save dialog that the click opens.
            Shell.Run("click OKButton", path);
            return path;
        }

        static void ImportFile(string path)
        {
            Shell.Run("click btnFileImport", path);
            // The overwrite question opens only when the current plan has content; its OK hands
            // the same path on to the file dialog that follows.
            if (Shell.ChildDialogOpen("PlanOverwriteConfirmDlgView")) Shell.Run("click OKButton", path);
        }

        [Fact]
        public void SavedPlanIsWrittenAsKmzAndDoj()
        {
            PlanWithVtd93();
            string kmz = Save("KMZ", "saved.kmz"), doj = Save("DOJ", "saved.doj");

            string[] blocks = File.ReadAllLines(doj);
            // One line per block in a district: VTD 93's nine blocks, each ending in its district
            // number 1.
            Assert.Equal(9, blocks.Length);
            Assert.All(blocks, l => Assert.EndsWith(",1", l));
            using (ZipArchive zip = ZipFile.OpenRead(kmz))
            {
                // The archive's entries are named after the saved file, not after the plan.
                string kml = new StreamReader(zip.GetEntry("saved.kml").Open()).ReadToEnd();
                Assert.Contains("<name>Test Plan</name>", kml);
                Assert.Contains("<NumberofDistricts>3</NumberofDistricts>", kml);
                Assert.Contains("<Polygon>", kml);
                // The DOJ list inside the KMZ must match the separate DOJ file line for line.
                Assert.Equal(blocks, new StreamReader(zip.GetEntry("saved.doj").Open()).ReadToEnd().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        [Fact]
        public void PlanImportedFromKmzAndDojFile()
        {
            PlanWithVtd93();
            string kmz = Save("KMZ", "import.kmz"), doj = Save("DOJ", "import.doj");

            Shell.NewPlan("5");
            ImportFile(kmz);
            Assert.Equal("Test Plan", Shell.viewModel.districtPlan.districtPlanName);
            Assert.StartsWith(Vtd93Row, Grid("summaryGrid")[1]);
            // Three data rows after importing into a 5-district plan, so the KMZ brings its own
            // district count.
            Assert.Equal(3, Grid("summaryGrid").Count - 1);
            Assert.NotEmpty(Shell.viewModel.districtPlan.districtList[1].districtMultiMapShape.Vertices);

            Shell.NewPlan("5");
            ImportFile(doj);
            // A DOJ file carries only assignments, so the import asks for the plan's name and
            // district count.
            Shell.Run("type txtBx_PlanName From DOJ");
            Shell.Run("type txtBx_DistrictCount 3");
            Shell.Run("click OKButton");
            Assert.Equal("From DOJ", Shell.viewModel.districtPlan.districtPlanName);
            Assert.StartsWith(Vtd93Row, Grid("summaryGrid")[1]);
            // 1296 blocks less VTD 93's nine leaves 1287.
            Assert.Equal("1287", Text("txtBlocksRemaining"));
        }

        [Fact]
        public void PlanLassoedSavedAndImportedUnderACommaDecimalCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so this checks that coordinates and figures are
            // written and read without the culture's separator.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                PlanWithVtd93();
                Assert.StartsWith(Vtd93Row, Grid("summaryGrid")[1]);
                string kmz = Save("KMZ", "comma.kmz");

                Shell.NewPlan("5");
                ImportFile(kmz);
                Assert.StartsWith(Vtd93Row, Grid("summaryGrid")[1]);
                // A coordinate misread through the comma separator would land far outside 28 to
                // 29.
                Assert.InRange(Shell.viewModel.districtPlan.districtList[1].districtMultiMapShape.Vertices[0][0].Latitude, 28, 29);
            }
            finally
            {
                // CurrentCulture carries over to later tests, so it is put back even if an assert
                // fails.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PlanImportedFromTheCloudPlainOrCompressed()
        {
            PlanWithVtd93();
            string doj = Save("DOJ", "cloud.doj");
            string folder = Path.Combine(Shell.folder, "cloud", "CurrentPlans");
            File.Copy(doj, Path.Combine(folder, "plain.doj"), true);
            using (FileStream gz = File.Create(Path.Combine(folder, "packed.doj")))
            using (GZipStream zip = new GZipStream(gz, CompressionMode.Compress))
                zip.Write(File.ReadAllBytes(doj));

            foreach (string file in new[] { "plain.doj", "packed.doj" })
            {
                Shell.NewPlan("5");
                Shell.Run("click btnFileImportCloud");
                // The 5-district plan may not raise the overwrite question, so OK is clicked only
                // when the question is open.
                if (Shell.ChildDialogOpen("PlanOverwriteConfirmDlgView")) Shell.Run("click OKButton");
                Shell.Run("select lstBx_fileNameList " + file);
                Shell.Run("click OKButton");
                Shell.Run("type txtBx_PlanName " + file);
                Shell.Run("type txtBx_DistrictCount 3");
                Shell.Run("click OKButton");
                Assert.Equal(file, Shell.viewModel.districtPlan.districtPlanName);
                Assert.StartsWith(Vtd93Row, Grid("summaryGrid")[1]);
            }
        }

        [Fact]
        public void CloudFileOfAnUnknownTypeIsRefusedAndThePlanKept()
        {
            PlanWithVtd93();
            // The file is refused for its .txt extension before its contents matter.
            File.WriteAllText(Path.Combine(Shell.folder, "cloud", "CurrentPlans", "notes.txt"), "120290001001001,1");
            TextWriter output = Console.Out;
            StringWriter printed = new StringWriter();
            // Console output is captured because the message box text is printed rather than
            // shown; output is restored in finally.
            Console.SetOut(printed);
            try
            {
                Shell.Run("click btnFileImportCloud");
                // This OK answers the overwrite question that the edited plan raises, before the
                // cloud list appears.
                Shell.Run("click OKButton");
                Shell.Run("select lstBx_fileNameList notes.txt");
                Shell.Run("click OKButton");
            }
            finally
            {
                Console.SetOut(output);
            }
            Assert.Contains("MessageBox: Sorry, don't know how to import files of type [ TXT]", printed.ToString());
            // The refusal leaves the lassoed plan untouched.
            Assert.Equal("Test Plan", Shell.viewModel.districtPlan.districtPlanName);
            Assert.StartsWith(Vtd93Row, Grid("summaryGrid")[1]);
        }

        [Fact]
        public void EditLeavesASnapshotInIsolatedStorage()
        {
            DateTime before = DateTime.Now;
            PlanWithVtd93();

            SnapshotFile snapshot = Snapshot.Load();
            // The snapshot is written by the edit itself, so its time is no earlier than the
            // moment before the plan was made.
            Assert.True(snapshot.snapshotTime >= before);
            Assert.Equal("Test Plan", snapshot.planName);
            Assert.Equal(3, snapshot.districtCount);
            // Index 1 holds district 1's units; index 2 is empty because nothing was lassoed into
            // district 2.
            Assert.NotEmpty(snapshot.condensedList[1]);
            Assert.Empty(snapshot.condensedList[2]);
        }

        [Fact]
        public void SubmitShowsItsAnnouncementUntilOk()
        {
            Shell.Run("click btnFileSubmit");
            Assert.True(Shell.ChildDialogOpen("FileSubmit0AnnounceDlgView"));
            Shell.Run("click OKButton");
            Assert.False(Shell.ChildDialogOpen("FileSubmit0AnnounceDlgView"));
            // Closing the announcement also clears the view model's open-dialog flag.
            Assert.False(Shell.viewModel.isDialogOpen);
        }

        [Fact]
        public void SummaryGridFollowsEditsInItsOrderAndSavesAsCsv()
        {
            PlanWithVtd93();
            Shell.Run("select lstDistricts 2");
            Shell.Run("lasso 28.30 -84.40 28.30 -83.85 28.82 -83.85 28.82 -84.40");
            List<string> rows = Grid("summaryGrid");
            Assert.Equal("| District | Deviation | Total Population | Voting Age Population | Black Population | Hispanic Population |", rows[0]);
            Assert.Equal("| 1 | -6166224 | 100879 | 78644 | 16996 | 22992 |", rows[1]);
            // Splitting on '|' gives an empty first field, then district, deviation and
            // population, so index 3 is district 2's population.
            Assert.NotEqual("0", rows[2].Split('|')[3].Trim());
            // An empty district's deviation is minus the whole target, -6267103.
            Assert.StartsWith("| 3 | -6267103 | 0 |", rows[3]);
            Shell.Run("select cmbDataGridMode Changed");
            // Changed mode lists the most recently edited district first: 2, then 1, then the
            // untouched 3.
            Assert.Equal(new[] { "| 2 |", "| 1 |", "| 3 |" }, Grid("summaryGrid").Skip(1).Select(r => r.Substring(0, 5)));
            Shell.Run("select cmbDataGridMode District");

            string csv = Path.Combine(Shell.folder, "summary.csv");
            Shell.Run("click btnFileSaveDataGrid", csv);
            // Each printed row becomes a CSV line by trimming the outer bars and spaces and
            // turning " | " into commas, so "| 1 | -6166224 | 100879 |" becomes
            // "1,-6166224,100879". The header row is included.
            Assert.Equal(rows.Select(r => r.Trim('|', ' ').Replace(" | ", ",")), File.ReadAllLines(csv));
        }

        [Fact]
        public void SummaryGridSavesPercentsAsCsvUnderACommaDecimalCulture()
        {
            PlanWithVtd93();
            CriteriaDatasets("Census Minority", "Census Only", "Census Only");
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string csv = Path.Combine(Shell.folder, "percents.csv");
                Shell.Run("click btnFileSaveDataGrid", csv);
                // The Census Minority grid has seven columns; a percent written with a decimal
                // comma would split into an eighth field.
                Assert.All(File.ReadAllLines(csv), l => Assert.Equal(7, l.Split(',').Length));
                // 16996 of 100879 people is 16.85%, written with a point despite the culture.
                Assert.StartsWith("1,-6166224,100879,16.8", File.ReadAllLines(csv)[1]);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                // The datasets go back to Census Only for later tests.
                CriteriaDatasets("Census Only", "Census Only", "Census Only");
            }
        }

        [Fact]
        public void TargetPopulationMovesTheDeviations()
        {
            // 4 districts: a new plan keeps the target typed while its district count stays the same
            PlanWithVtd93("4");
            Shell.Run("click btnPrefDistrict");
            // The preferences dialog shows the default target: 18801310 / 4 = 4700327.5, with the
            // fraction dropped.
            Assert.Equal("4700327", ((TextBox)UIDriver.Find("txtBx_targetPopulation")).Text);
            Shell.Run("type txtBx_targetPopulation 100000");
            Shell.Run("click OKButton");
            // Against a target of 100000, district 1's 100879 people give a deviation of 879, and
            // an empty district gives -100000.
            Assert.Equal("| 1 | 879 | 100879 | 78644 | 16996 | 22992 |", Grid("summaryGrid")[1]);
            Assert.Equal("| 2 | -100000 | 0 | 0 | 0 | 0 |", Grid("summaryGrid")[2]);
            Assert.Equal("879", Text("txtWorkingDeviation"));
            Shell.Run("click btnPrefDistrict");
            // The default target is typed back, so later 4-district plans start from it.
            Shell.Run("type txtBx_targetPopulation 4700327");
            Shell.Run("click OKButton");
        }

        static void CriteriaDatasets(string grid, string label, string fill)
        {
            // The grid, label and fill datasets are all set in one visit to the criteria
            // preferences, and take effect on OK.
            Shell.Run("click btnPrefCriteria");
            Shell.Run("select cmbGridCriteriaDataset " + grid);
            Shell.Run("select cmbLabelCriteriaDataset " + label);
            Shell.Run("select cmbFillCriteriaDataset " + fill);
            Shell.Run("click OKButton");
        }

        [Fact]
        public void CriteriaDatasetsChangeTheGridLabelsAndFill()
        {
            PlanWithVtd93();
            CriteriaDatasets("Census Minority", "Census Minority", "Census Voting Age");
            try
            {
                Assert.Equal("| District | Deviation | Total Population | % Black | % Hispanic | % Black - % Hispanic | Black / Hispanic Balance |", Grid("summaryGrid")[0]);
                Assert.StartsWith("| 1 | -6166224 | 100879 | 16.8", Grid("summaryGrid")[1]);

                // "% Black" labels, "Under Voting Age" fill
                Shell.Run("select cmbLabelCriteria 1");
                Shell.Run("select cmbFillCriteria 2");
                // Zoom 7 at this centre loads all 36 counties.
                Shell.Run("view 27.75 -83.8 7"); // the whole state: every county in view
                Shell.Run("select lstLayers Counties");
                Shell.Run("click chkLayerNames");
                Shell.Run("click chkLayerFill");
                var counties = Shell.viewModel.mapLayerList.Single(l => l.layerName == "Counties").layerRegionList;
                Assert.Equal(36, counties.Count);
                Assert.True(counties.Select(r => ((SolidColorBrush)r.regionShape.Fill).Color).Distinct().Count() > 10);
                var labels = Host.map.Children.OfType<MapLayer>().SelectMany(l => l.Children.OfType<Border>())
                    .Select(b => UIDriver.Descendants(b).OfType<TextBlock>().Select(t => t.Text).ToArray()).Where(t => t[0].StartsWith("County")).ToList();
                Assert.Equal(36, labels.Count);
                Assert.All(labels, t => Assert.InRange(int.Parse(t[1]), 10, 30));

                // "% Voting Age" fill: the counties of the lowest and the highest percentage get different fills
                Shell.Run("select cmbFillCriteria 3");
                // EvaluateCriteria writes the region's value for criterion 3 into its out
                // argument, so each county can be ranked by that value.
                Func<Region, int> percent = r => { int value; CriteriaDataset.EvaluateCriteria(r.dataList, Shell.viewModel.regionFill.datasetCriteriaList[3], false, out value); return value; };
                Region low = counties.MinBy(percent), high = counties.MaxBy(percent);
                Assert.True(percent(low) < percent(high));
                // Fills of the lowest and highest counties must differ, so the shading follows the
                // value.
                Assert.NotEqual(((SolidColorBrush)low.regionShape.Fill).Color, ((SolidColorBrush)high.regionShape.Fill).Color);
            }
            finally
            {
                // The two clicks switch names and fill off again, and both criterion choices are
                // cleared on the view model, before the datasets are reset.
                Shell.Run("click chkLayerNames");
                Shell.Run("click chkLayerFill");
                Shell.viewModel.regionLabel.selectedDatasetCriteriaIndex = -1;
                Shell.viewModel.regionFill.selectedDatasetCriteriaIndex = -1;
                CriteriaDatasets("Census Only", "Census Only", "Census Only");
            }
        }

        [Fact]
        public void LayerDataDictionariesLoadAtStart()
        {
            Assert.True(LayersDataDictionary.layersDataDictionaryInstance.isLayersDataDictionaryInitializeCompleted);
            // Dictionary lookups work as soon as start-up ends; the test needs no plan or view for
            // them.
            Assert.Equal("Total Population", LayersDataDictionary.GetDictionaryIDInfo(0, 148077).name);
        }
    }
}
