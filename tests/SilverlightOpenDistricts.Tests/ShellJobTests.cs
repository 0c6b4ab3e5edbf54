/*
 * Drives the running shell through typed host commands, as a user would, and checks the result on
 * screen, on the console or in isolated storage. Each test shares the one program that Shell
 * starts, with its view model, plan and storage, so a test that changes the build layer or map
 * mode sets them back before it ends. Printed captures console output around a command. Shown and
 * Text read named elements through UIDriver.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.IO.IsolatedStorage;
using System.Windows.Automation;
using System.Windows.Controls;
using PelvoZa.libSvOpenDistricts.StorageIsolated;
using Xunit;

namespace SilverlightOpenDistricts.Tests
{
    /// <summary>Printing, the storage quota dialogs, the tools, renumbering and the shell's chrome, run from the screen.</summary>
    public class ShellJobTests
    {
        /// <summary>Runs a host command and returns what it printed.</summary>
        static string Printed(string command)
        {
            // Console.Out is swapped for a buffer only while the command runs; the finally block
            // puts it back even when Shell.Run fails its assertion, so later output is not lost
            // into the buffer.
            TextWriter output = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                Shell.Run(command);
            }
            finally
            {
                Console.SetOut(output);
            }
            return printed.ToString();
        }

        static bool Shown(string name)
        {
            // A closed panel is looked up by name, and the lookup gives null when nothing on
            // screen has that name.
            return UIDriver.Find(name) != null;
        }

        static string Text(string name)
        {
            // The cast throws if the named element is missing or is not a TextBlock.
            return ((TextBlock)UIDriver.Find(name)).Text;
        }

        [Fact]
        public void FilePrintOpensThePrintPageAndCancelClosesThePanel()
        {
            Shell.Run("click btnFilePrint");
            Assert.True(Shown("pnlFilePrint"));
            Assert.Contains("would open PrintView.aspx in _blank", Printed("click btnFilePrintOK"));
            Assert.False(Shown("pnlFilePrint"));

            Shell.Run("click btnFilePrint"); // the dialog slot was released
            // Cancel writes nothing to the console, so the captured text is empty.
            Assert.Equal("", Printed("click btnFilePrintCancel"));
            Assert.False(Shown("pnlFilePrint"));
            Assert.False(Shell.viewModel.isDialogOpen);
        }

        [Fact]
        public void PrintMapPrintsOnePageOfTheLiveMapAndCancelPrintsNothing()
        {
            Shell.Run("view 28 -84 9");
            Shell.Run("click btnPrintMap");
            Assert.True(Shown("pnlPrintMap"));
            string printed = Printed("click btnPrintMapOK");
            // The centre is printed with six decimals, so view 28 -84 shows as
            // 28.000000,-84.000000.
            Assert.Contains("would print 'MyDistrictBuilderPrintMap' page 1: center 28.000000,-84.000000 zoom 9", printed);
            Assert.DoesNotContain("page 2", printed);
            Assert.False(Shown("pnlPrintMap"));

            Shell.Run("click btnPrintMap");
            Assert.Equal("", Printed("click btnPrintMapCancel"));
            Assert.False(Shown("pnlPrintMap"));
        }

        [Fact]
        public void SaveBeyondTheQuotaAsksForMoreSpaceCancelLeavesItAndOKRaisesItAndSaves()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForSite())
            {
                // The quota is kept so the test can check that Cancel leaves it as it was and OK
                // raises it by exactly the data's length.
                long quota = store.Quota;
                // 100000 bytes more than the free space, so the save cannot fit without a larger
                // quota.
                byte[] data = new byte[store.AvailableFreeSpace + 100000];
                // exactly the free space asks too
                Assert.False(IsolatedStorageManager.SaveData(new byte[store.AvailableFreeSpace], "SnapShotDirectory", "Big.obj"));
                // The first refused save has opened the increase dialog, and Cancel closes it
                // before the next try.
                Shell.Run("click CancelButton");

                Assert.False(IsolatedStorageManager.SaveData(data, "SnapShotDirectory", "Big.obj"));
                Assert.True(Shell.ChildDialogOpen("IsolatedStorageIncreaseDialogWindow"));
                Shell.Run("click CancelButton");
                Assert.Equal(quota, store.Quota);
                Assert.False(IsolatedStorageManager.FileExists("SnapShotDirectory", "Big.obj"));

                // The result of this third save is not checked; the save completes only after OK
                // in the dialog, which the next two asserts confirm.
                IsolatedStorageManager.SaveData(data, "SnapShotDirectory", "Big.obj");
                Shell.Run("click OKButton");
                Assert.Equal(quota + data.Length, store.Quota);
                Assert.Equal(data.Length, IsolatedStorageManager.LoadBinaryData("SnapShotDirectory", "Big.obj").Length);
                // The file is removed, but the raised quota stays for the tests after this one.
                IsolatedStorageManager.Deletefile("SnapShotDirectory", "Big.obj");
            }
        }

        [Fact]
        public void SavedTextLoadsBackWithItsLineBreaks()
        {
            // The text has two lines, each ending in a single \n, and must come back byte for
            // byte.
            Assert.True(IsolatedStorageManager.SaveData("a,1\nb,2\n", "SnapShotDirectory", "Text.txt"));
            Assert.Equal("a,1\nb,2\n", IsolatedStorageManager.LoadStringData("SnapShotDirectory", "Text.txt"));
            IsolatedStorageManager.Deletefile("SnapShotDirectory", "Text.txt");
        }

        [Fact]
        public void ToolsShowBlocksRemainingSplitVTDsAndNonContiguousDistricts()
        {
            Shell.NewPlan("3");
            Shell.Run("select lstDistricts 1");
            Shell.Run("select cmbMapMode Lasso");
            // The last point repeats the first to close the ring.
            Shell.Run("lasso 28.30 -85.05 28.30 -84.45 28.82 -84.45 28.82 -85.05 28.30 -85.05"); // VTD 93: 9 blocks
            Shell.Run("select cmbBuildLayer Census Blocks");
            Shell.Run("view 28 -84 10");
            Shell.Run("select cmbMapMode Click");
            Shell.Run("mapclick 28 -84"); // block 717, away from VTD 93

            // The remaining-blocks and split-VTD counts are shown as text in their TextBlocks.
            Shell.Run("click btnToolsGetUnassignedRegions");
            Assert.Equal("1286", Text("txtBlocksRemaining"));
            Assert.Equal("1", Text("txtSplitVTDs"));

            Shell.Run("click btnToolsGetNonContiguousDistricts");
            DataGrid grid = (DataGrid)UIDriver.Find("gridNonContiguousDistricts");
            IList<DataGridColumn> columns = grid.EffectiveColumns();
            List<string> rows = grid.ItemsSource.Cast<object>().Select(d => string.Join(" | ", columns.Select(c => c.GetCellText(d)))).ToList();
            Assert.Equal("District | Contiguous | Has Hole", string.Join(" | ", columns.Select(c => c.Header)));
            // District 1 is not contiguous because block 717 lies apart from VTD 93.
            Assert.Equal(new[] { "1 | False | False", "2 | True | False", "3 | True | False" }, rows.Skip(1)); // row 0: unassigned
            Shell.Run("select cmbBuildLayer Voting Districts");
            Shell.Run("select cmbMapMode Explore");
        }

        [Fact]
        public void RenumberRaisesItsDialogFlag()
        {
            Shell.NewPlan("3");
            Shell.Run("click btnDistrictRenumber");
            // Only the flag is checked; the dialog is left as it is.
            Assert.True(Shell.viewModel.isDistrictRenumberDialogActive);
        }

        [Fact]
        public void WelcomeAtStartMenuTogglesAndHelpAbout()
        {
            // Recorded in Shell's static constructor before the welcome window was closed.
            Assert.True(Shell.welcomeShown);

            Button left = (Button)UIDriver.Find("btnToggleShowLeftMenu");
            Button right = (Button)UIDriver.Find("btnToggleShowRightMenu");
            Shell.Run("click btnToggleShowLeftMenu");
            Shell.Run("click btnToggleShowRightMenu");
            // Hidden menus turn the left button to >> and the right one to <<.
            Assert.Equal(">>", left.Content);
            Assert.Equal("<<", right.Content);
            Assert.False(Shown("btnFileNew") || Shown("lstLayers"));
            Assert.True(Shown("mainMap"));
            Shell.Run("click btnToggleShowLeftMenu");
            Shell.Run("click btnToggleShowRightMenu");
            Assert.Equal("<<", left.Content);
            Assert.True(Shown("btnFileNew") && Shown("lstLayers"));

            Shell.Run("click btnHelpAbout");
            Assert.True(Shown("pnlHelpAbout"));
            Shell.Run("click btnHelpAboutOK");
            Assert.False(Shown("pnlHelpAbout"));
        }
    }
}
