using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.PDF;
using PelvoZa.libSvOpenDistricts.StorageIsolated;
using PelvoZa.libSvOpenDistricts.ViewModel;
using PelvoZa.SilverlightOpenDistricts;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Graphics.Colors;
using Xunit;

namespace SilverlightOpenDistricts.Tests
{
    /// <summary>
    /// The PDF jobs driven through the shell (App, MainPage and its view model) on the DistrBldr service
    /// replacement, as a user drives them: a plan of three districts, each one county of the census grid
    /// (district 1 in the north-west corner, 2 in the middle, 3 in the south-east corner).
    /// </summary>
    public class PDFJobTests : IDisposable
    {
        private static MainPage mainPage;
        private static ViewModelBase viewModel;
        private readonly string isolatedStorage = Environment.GetEnvironmentVariable("SILVERLIGHT_ISOLATED_STORAGE");

        public PDFJobTests()
        {
            viewModel = Shell.viewModel;
            mainPage = (MainPage)Application.Current.RootVisual;
            foreach (ChildWindow window in ChildWindow.OpenWindows.ToList())
            {
                window.Close();
            }

            viewModel.districtPlan.InitializeDistrictPlan("Test Plan", "A plan of the PDF tests", 3, "Test", "Test");
            List<CensusGeometryNode> counties = CensusGeometry.censusGeometryInstance.censusGeometryNodeList.Where(n => n.uogType == 2).ToList();
            int[] countyIndex = { 0, counties.Count / 2 + 2, counties.Count - 1 };
            for (int districtID = 1; districtID <= 3; districtID++)
            {
                viewModel.districtPlan.MoveShapesToNewDistrict(districtID, new List<UOG> { new UOG(counties[countyIndex[districtID - 1]].uogID) });
            }
            viewModel.BuildDistrictShapesAll();
            Pump();
            Assert.Equal(0, viewModel.districtBuildRequestCount);
        }

        /// <summary>The batch tests point isolated storage at a folder of their own; the other tests get the shell's back.</summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SILVERLIGHT_ISOLATED_STORAGE", isolatedStorage);
        }

        #region helpers
        private static void Pump()
        {
            Deployment.Current.Dispatcher.ProcessQueue();
        }

        private static void Click(string name)
        {
            Assert.True(UIDriver.Click(name), UIDriver.LastError);
        }

        private static void Select(string name, string item)
        {
            Assert.True(UIDriver.Select(name, item), UIDriver.LastError);
        }

        /// <summary>
        /// Plan PDF: the print dialog's choices, OK, the map drawn, OK in the save dialog and the path typed
        /// into the file dialog. Returns the file's bytes.
        /// </summary>
        private static byte[] PrintPlan(string area, string region)
        {
            string path = Path.Combine(Path.GetTempPath(), "PDFJobTests." + Guid.NewGuid().ToString("N") + ".pdf");
            TextReader input = Console.In;
            Console.SetIn(new StringReader(path + Environment.NewLine));
            try
            {
                Click("btnReportsDistrictPlanPDF");
                Select("cmbPDFPrintMapArea", area);
                Select("cmbPDFPrintPaperSize", "8x11");
                if (null != region)
                {
                    Select("cmbPDFPrintRegion", region);
                }
                Click("OKButton");
                Pump();
                Click("OKButton");
                Pump();
            }
            finally
            {
                Console.SetIn(input);
            }
            Assert.True(File.Exists(path), "no PDF saved at " + path);
            byte[] bytes = File.ReadAllBytes(path);
            File.Delete(path);
            return bytes;
        }

        /// <summary>
        /// The words of the page written in the district label colour (the legend's sample "7" among them)
        /// </summary>
        private static List<string> LabelWords(byte[] pdfBytes)
        {
            Color labelColor = HouseMapPens.districtLabelColor;
            using (PdfDocument pdf = PdfDocument.Open(pdfBytes))
            {
                return pdf.GetPage(1).GetWords().Where(w => w.Letters.All(l => IsColor(l.Color, labelColor))).Select(w => w.Text).ToList();
            }
        }

        private static bool IsColor(IColor pdfColor, Color color)
        {
            (double r, double g, double b) = pdfColor.ToRGBValues();
            return Math.Abs(r * 255 - color.R) < 2 && Math.Abs(g * 255 - color.G) < 2 && Math.Abs(b * 255 - color.B) < 2;
        }

        private static string Text(byte[] pdfBytes)
        {
            using (PdfDocument pdf = PdfDocument.Open(pdfBytes))
            {
                return string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text));
            }
        }

        private static string NewIsolatedStorage()
        {
            string storage = Path.Combine(Path.GetTempPath(), "PDFJobTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(storage);
            Environment.SetEnvironmentVariable("SILVERLIGHT_ISOLATED_STORAGE", storage);
            return storage;
        }
        #endregion

        [Fact]
        public void StateMapPrintsToAPdfFileWithTheDistrictsNumbered()
        {
            byte[] pdf = PrintPlan("State", null);

            Assert.Equal(new[] { "1", "2", "3", "7" }, LabelWords(pdf).Distinct().OrderBy(w => w));
            string text = Text(pdf);
            Assert.Contains("TEST PLAN", text);
            Assert.Contains("GOLD COAST", text);
            Assert.Contains("Map Generated On", text);
            Assert.Contains("County", text);
        }

        [Fact]
        public void DistrictHolePrintsEmpty()
        {
            // district 1 also takes the eight voting districts around the one at (29.10, -84.12), left out
            Shell.Run("view 27.75 -83.8 7");
            Shell.Run("select lstDistricts 1");
            Shell.Run("select cmbBuildLayer Voting Districts");
            Shell.Run("select cmbMapMode Click");
            foreach (string lat in new[] { "28.56", "29.10", "29.65" })
            {
                foreach (string lon in new[] { "-84.75", "-84.12", "-83.48" })
                {
                    if (lat + lon != "29.10-84.12") Shell.Run("mapclick " + lat + " " + lon);
                }
            }
            Shell.Run("select cmbMapMode Explore");
            Assert.True(viewModel.districtPlan.districtList[1].hasHole);

            using (PdfDocument pdf = PdfDocument.Open(PrintPlan("District", null))) // the dialog's district is 1
            {
                // each fill in district 1's colour as its rings' boxes (the rings are boxes on the census grid)
                List<List<PdfRectangle>> fills = pdf.GetPage(1).Paths.Where(p => p.IsFilled && IsColor(p.FillColor, DistrictColors.GetColorFromIndex(1)))
                    .Select(p => p.Select(ring => ring.GetBoundingRectangle().Value).ToList()).ToList();
                List<PdfRectangle> rings = fills.SelectMany(f => f).ToList();
                PdfPoint hole = rings.Single(r => rings.Any(o => o.Left < r.Left && r.Right < o.Right && o.Bottom < r.Bottom && r.Top < o.Top)).Centroid;
                // even-odd: a fill covers the hole's centre when an odd number of its rings hold it
                Assert.DoesNotContain(fills, f => f.Count(r => r.Left < hole.X && hole.X < r.Right && r.Bottom < hole.Y && hole.Y < r.Top) % 2 == 1);
            }
        }

        [Fact]
        public void DistrictOutsideEveryInsetOfARegionGetsNoLabel()
        {
            // district 1 lies in the north-west corner, district 3 in Miami-Dade's south-east corner
            byte[] pdf = PrintPlan("Region", "Miami-Dade");

            List<string> labels = LabelWords(pdf);
            Assert.Contains("3", labels);
            Assert.DoesNotContain("1", labels);
            Assert.DoesNotContain("2", labels);
        }

        [Fact]
        public void ViewWithoutLinesOrDistrictsStillPrints()
        {
            // over the Gulf side of the grid: counties, but no shoreline, expressway, highway or district
            Map map = (Map)UIDriver.Find("mainMap");
            map.SetView(new Location(28.5, -86.8), 9);
            Pump();

            byte[] pdf = PrintPlan("Current View", null);

            Assert.Equal(new[] { "7" }, LabelWords(pdf).Distinct());
            Assert.Contains("County", Text(pdf));
        }

        [Fact]
        public void PlanPrintsAgainWithOneSavePromptAfterAFailedMap()
        {
            Click("btnReportsDistrictPlanPDF");
            Click("OKButton");
            // the map fails, as HouseMap reports a server error; the error dialog tells the user
            PDFdocEvents.RaisePDFMapComplete(viewModel.doc, false);
            Pump();
            Click("OKButton");

            Assert.Contains("TEST PLAN", Text(PrintPlan("State", null)));
            Assert.False(Shell.ChildDialogOpen("PDFSaveDlgView"));
        }

        [Fact]
        public void BatchWritesEveryMapIntoIsolatedStorageAfterTheQuotaDialog()
        {
            NewIsolatedStorage();
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForSite())
            using (IsolatedStorageFileStream filler = store.OpenFile("filler.bin", FileMode.Create))
            {
                // storage runs short at the first map
                filler.Write(new byte[store.AvailableFreeSpace - 1000], 0, (int)store.AvailableFreeSpace - 1000);
            }

            Click("btnReportsBatchPDF");
            Assert.True(UIDriver.Type("txtBx_fileNameRoot", "Batch Plan"), UIDriver.LastError);
            Click("OKButton");
            Pump();
            Assert.Single(ChildWindow.OpenWindows.OfType<IsolatedStorageIncreaseOnlyDlgWindow>());
            Click("OKButton");
            Pump();

            Assert.Empty(ChildWindow.OpenWindows);
            Assert.Equal(0, viewModel.PDFBatchCount);
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForSite())
            {
                string[] files = store.GetFileNames("BatchPDF/*");
                Assert.Equal(26, files.Length);
                foreach (string size in new[] { "_32x32", "_8x11" })
                {
                    for (int districtID = 1; districtID <= 3; districtID++)
                    {
                        byte[] district = ReadFile(store, "Batch_Plan_District_00" + districtID + size + ".pdf");
                        Assert.Contains(districtID.ToString(), LabelWords(district));
                    }
                    Assert.Equal(new[] { "1", "2", "3", "7" }, LabelWords(ReadFile(store, "Batch_Plan_State" + size + ".pdf")).Distinct().OrderBy(w => w));
                    Assert.Contains("3", LabelWords(ReadFile(store, "Batch_Plan_Regional_MiamiDade" + size + ".pdf")));
                }
            }
        }

        private static byte[] ReadFile(IsolatedStorageFile store, string fileName)
        {
            using (IsolatedStorageFileStream stream = store.OpenFile("BatchPDF/" + fileName, FileMode.Open))
            {
                MemoryStream bytes = new MemoryStream();
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }

        [Fact]
        public void BatchClosesAfterMoreThanTwoFailedMaps()
        {
            NewIsolatedStorage();
            Click("btnReportsBatchPDF");
            Click("OKButton");
            Assert.Equal(26, viewModel.PDFBatchCount);

            // each map that fails reports so, as HouseMap does on a server error; the batch skips it
            PDFdocEvents.RaisePDFMapComplete(viewModel.doc, false);
            PDFdocEvents.RaisePDFMapComplete(viewModel.doc, false);
            Assert.Equal(24, viewModel.PDFBatchCount);
            PDFdocEvents.RaisePDFMapComplete(viewModel.doc, false);
            Assert.Equal(0, viewModel.PDFBatchCount);
            Pump();

            Assert.Equal(3, viewModel.PDFstatusList.Count(s => s.Contains("MAP GENERATION FAILED")));
            Assert.Equal(0, viewModel.PDFBatchCount);
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForSite())
            {
                Assert.False(store.DirectoryExists("BatchPDF") && store.GetFileNames("BatchPDF/*").Length > 0);
            }
            // the error dialog tells the user
            Click("OKButton");
        }
    }
}
