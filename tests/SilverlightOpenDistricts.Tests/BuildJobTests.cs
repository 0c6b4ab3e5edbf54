/*
 * Drives the application through the same one-line commands the host reads (view, select, click,
 * lasso, mapclick, hover) by way of Shell.Run. It then checks the result in the view model behind
 * Shell.viewModel, in SummaryDataGridManager's figures and in the printed screen. Each build test
 * opens with Start, which makes a new plan and fixes the view, build layer, map mode and target
 * district, so that a lasso or click lands on VTD 93's blocks. The application lives in static
 * state shared by the tests, so several tests put a layer switch, fill or shading back the way
 * they found it before they end. Block counts follow from a new plan's 1296 unassigned blocks:
 * taking VTD 93's nine leaves 1287, and taking one block leaves 1295.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.SummaryDataGrid;
using PelvoZa.libSvOpenDistricts.ViewModel;
using SilverlightHost;
using Xunit;

namespace SilverlightOpenDistricts.Tests
{
    /// <summary>
    /// Browsing, layers, a new plan and the build jobs (lasso, click, shaded, cut/copy/paste, undo, locks), the district
    /// shapes, shading and labels, and region information on hover, run through MainPage's controls and map gestures.
    /// VTD 93 (blocks 685..693, population 100,879) lies inside the lasso below; block 717 is at (28, -84).
    /// </summary>
    public class BuildJobTests
    {
        /// <summary>
        /// Five points: the corners of a box from 28.30 to 28.82 north and from -85.05 to -84.45
        /// east, then the first corner again, so the gesture ends where it began.
        /// </summary>
        const string lassoVTD93 = "lasso 28.30 -85.05 28.30 -84.45 28.82 -84.45 28.82 -85.05 28.30 -85.05";
        /// <summary>
        /// Enumerable.Range takes a start and a count, so the count of 9 yields the IDs 685 through
        /// 693.
        /// </summary>
        static readonly int[] blocksOfVTD93 = Enumerable.Range(685, 9).ToArray();
        /// <summary>
        /// Read anew on every use rather than kept, so it always gives whatever Shell.viewModel
        /// holds at that moment.
        /// </summary>
        static ViewModelBase vm { get { return Shell.viewModel; } }

        #region helpers
        /// <summary>A new plan (120 districts), the view over VTD 93, voting districts as build layer, the mode, district 2.</summary>
        static void Start(string mapMode)
        {
            Shell.NewPlan();
            // The view comes before any gesture because map points are turned into screen points
            // through the map's current view; zoom 10 centred here puts the whole lasso box on
            // screen.
            Shell.Run("view 28.56 -84.75 10");
            Shell.Run("select cmbBuildLayer Voting Districts");
            Shell.Run("select cmbMapMode " + mapMode);
            SelectDistrict(2);
        }

        static void SelectDistrict(int district)
        {
            Shell.Run("select lstDistricts " + district);
            // Failing here stops the calling test at once, instead of letting later gestures go to
            // a district the list did not actually pass on to the plan.
            Assert.Equal(district, vm.districtPlan.selectedDistrict);
        }

        /// <summary>The districts of VTD 93's blocks, when they are all in one; -2 when they are split.</summary>
        static int DistrictOfVTD93()
        {
            // The district IDs of the nine blocks, with repeats removed: {2} gives 2, {0} gives 0
            // (unassigned), and {0, 2} gives -2, which matches no district a test expects.
            List<int> districts = blocksOfVTD93.Select(b => vm.censusGeometry.censusGeometryNodeList[b].districtID).Distinct().ToList();
            return districts.Count == 1 ? districts[0] : -2;
        }

        /// <summary>The text of the item a list or combo box shows as selected; null for none.</summary>
        static string Selected(string name)
        {
            Selector list = (Selector)UIDriver.Find(name);
            // GetDisplayText gives the text the control shows for the item, so an item for
            // district 0 can be compared as "Unassigned".
            return list.SelectedItem == null ? null : list.GetDisplayText(list.SelectedItem);
        }

        static int Population(int district)
        {
            // The deviation is the population minus the target, so adding the target back gives
            // the population. For example, a deviation of -6166224 against a target of 6267103
            // gives 100879.
            return SummaryDataGridManager.GetPopulationDeviation(district) + SummaryDataGridManager.GetTargetPopulation(district);
        }

        static MapShapeLayer Layer(string name)
        {
            // First throws when no layer has that name, so a misspelt name fails the test rather
            // than giving null.
            return vm.mapLayerList.First(l => l.layerName == name);
        }

        /// <summary>Sets a layer's switch (chkLayerShow, chkLayerNames, chkLayerFill) through the layer list.</summary>
        static void Switch(string layerName, string checkBox, bool on)
        {
            // The check boxes act on the layer picked in lstLayers, so the layer is selected
            // first.
            Shell.Run("select lstLayers " + layerName);
            // The box is clicked only when its state differs from the one wanted, so calling this
            // with the switch already set does nothing. IsChecked is a nullable bool, so a null
            // state also counts as different and gets one click.
            if (((CheckBox)UIDriver.Find(checkBox)).IsChecked != on) Shell.Run("click " + checkBox);
        }

        static Region DistrictShape(int district)
        {
            // Null when district has no shape yet; SingleOrDefault throws if the layer holds two
            // regions with that ID.
            return vm.districtMapLayer.layerRegionList.SingleOrDefault(r => r.regionID == district);
        }

        static string Screen()
        {
            return UIDriver.Dump();
        }
        #endregion

        [Fact]
        public void ViewChangeLoadsTheVisibleLayersRegions()
        {
            // Only layers switched on load regions on a view change. Voting Districts is not
            // switched on here, so its list stays empty below.
            Switch("Counties", "chkLayerShow", true);
            Shell.Run("view 28.56 -84.75 10");
            MapShapeLayer counties = Layer("Counties");
            Assert.Equal(new[] { 8, 9, 14, 15 }, counties.layerRegionList.Select(r => r.regionID).OrderBy(i => i));
            // More than three vertices in the first ring rules out an empty or degenerate outline.
            Assert.All(counties.layerRegionList, r => Assert.True(r.regionShape.Visibility == Visibility.Visible && r.regionShape.Vertices[0].Count > 3));
            Assert.Empty(Layer("Voting Districts").layerRegionList);

            // a click on the mini-map recentres the main map there
            Shell.Run("mapclick 25.0 -80.5 miniMap");
            // The precision 3 compares to three decimal places.
            Assert.Equal(25.0, Host.map.Center.Latitude, 3);
            // Only county 36 remains afterwards, so the region list is replaced on a view change,
            // not added to.
            Assert.Equal(new[] { 36 }, counties.layerRegionList.Select(r => r.regionID));
        }

        [Fact]
        public void LayerSwitchesBuildLayerAndBaseMaps()
        {
            Start("Click");
            Switch("Voting Districts", "chkLayerShow", true);
            Switch("Voting Districts", "chkLayerNames", true);
            Switch("Voting Districts", "chkLayerFill", true);
            MapShapeLayer vtds = Layer("Voting Districts");
            // Nine of the loaded voting districts are shown at this zoom once the layer is
            // switched on.
            Assert.Equal(9, vtds.layerRegionList.Count(r => r.regionShape.Visibility == Visibility.Visible));
            Assert.True(vtds.showRegionNames && vtds.showFill);
            Assert.Contains("VTD 15-1", UIDriver.Descendants(Host.map).OfType<TextBlock>().Select(t => t.Text));
            Switch("Voting Districts", "chkLayerShow", false);
            Assert.All(vtds.layerRegionList, r => Assert.Equal(Visibility.Collapsed, r.regionShape.Visibility));

            // with census blocks as build layer a click takes one block, not its voting district
            Shell.Run("select cmbBuildLayer Census Blocks");
            // The view from Start still holds, so (28, -84) is on screen; with census blocks as
            // the build layer, only block 717 is taken.
            Shell.Run("mapclick 28 -84");
            Assert.Equal(2, vm.censusGeometry.censusGeometryNodeList[717].districtID);
            // 1296 unassigned blocks in a new plan, minus the one block just taken, gives 1295.
            Assert.Equal(1295, vm.censusGeometry.blocksRemaining);
            Shell.Run("select cmbBuildLayer Voting Districts");

            // Each button is a toggle whose caption names what its next click does: one click each
            // hides both base maps and shows "Show ..."; a second click brings back "Hide ...".
            Shell.Run("click btnToggleShowBing");
            Shell.Run("click btnToggleShowOpenStreetMaps");
            Assert.Equal(Visibility.Collapsed, UIDriver.Descendants(Host.map).First(e => ((FrameworkElement)e).Name == "bingTileLayer").Visibility);
            Assert.Contains("Show Bing", Screen());
            Assert.Contains("Show Open Street Map", Screen());
            Shell.Run("click btnToggleShowBing");
            Shell.Run("click btnToggleShowOpenStreetMaps");
            Assert.Contains("Hide Open Street Map", Screen());
        }

        [Fact]
        public void FileNewAsksBeforeReplacingAPlan()
        {
            Start("Lasso");
            Shell.Run(lassoVTD93);
            Shell.Run("click btnFileNew");
            // A plan with edits raises the overwrite question before anything is replaced.
            Assert.True(Shell.ChildDialogOpen("PlanOverwriteConfirmDlgView"));
            Shell.Run("click CancelButton");
            // Cancel keeps the lassoed plan, so VTD 93 is still in district 2.
            Assert.Equal(2, DistrictOfVTD93());

            Shell.Run("click btnFileNew");
            Shell.Run("click OKButton");
            // The new-plan dialog opens with "State House" chosen.
            Assert.Equal("State House", Selected("cmbDistrictPlanType"));
            Shell.Run("type txtBx_PlanName Congress Plan");
            Shell.Run("select cmbDistrictPlanType Congress");
            Shell.Run("click OKButton");
            Assert.Equal(27, vm.districtPlan.districtCount);
            // The district list holds one more entry than the district count: index 0 is the
            // unassigned district.
            Assert.Equal(28, vm.districtPlan.districtList.Count);
            Assert.Equal(0, DistrictOfVTD93());
            Assert.Equal(1296, vm.censusGeometry.blocksRemaining);
            Assert.Equal(27, vm.dataGridManager.dataGridList.Count);
            // The total population is split evenly with integer division: 18801310 / 27 is 696344,
            // with the remainder of 22 dropped.
            Assert.Equal(18801310 / 27, SummaryDataGridManager.GetTargetPopulation(1));
        }

        [Fact]
        public void SelectedDistrictAndUnassignedAreTheTargets()
        {
            Start("Lasso");
            SelectDistrict(3);
            Assert.True(vm.districtPlan.districtList[3].isSelected);
            Assert.False(vm.districtPlan.districtList[2].isSelected);
            Shell.Run(lassoVTD93);
            Assert.Equal(3, DistrictOfVTD93());

            // Choosing Unassigned as the target makes the next lasso take the blocks out of every
            // district.
            Shell.Run("click btnBuildTargetUnassigned");
            Assert.Equal(0, vm.districtPlan.selectedDistrict);
            Assert.Equal("Unassigned", Selected("lstDistricts"));
            Shell.Run(lassoVTD93);
            Assert.Equal(0, DistrictOfVTD93());
            // Population(3) falls to 0, so the blocks were taken out of district 3 rather than
            // left in two districts.
            Assert.Equal(0, Population(3));

            // the list follows the target: choosing 3 again selects it, and a new plan shows district 1
            SelectDistrict(3);
            SelectDistrict(1);
            Shell.NewPlan();
            // After a new plan the list shows district 1, whichever district was chosen before.
            Assert.Equal("1", Selected("lstDistricts"));
        }

        [Fact]
        public void MapModeDecidesWhatAGestureDoesAndRedoReplaysTheLasso()
        {
            Start("Explore");
            // In Explore mode a lasso assigns nothing.
            Shell.Run(lassoVTD93);
            Assert.Equal(0, DistrictOfVTD93());

            Shell.Run("select cmbMapMode Lasso");
            Shell.Run(lassoVTD93);
            Assert.Equal(2, DistrictOfVTD93());
            SelectDistrict(3);
            // Redo replays the last lasso for the district now selected, so all of VTD 93 moves
            // from 2 to 3 and district 2 ends at zero.
            Shell.Run("click btnBuildRedo");
            Assert.Equal(3, DistrictOfVTD93());
            Assert.Equal(100879, Population(3));
            Assert.Equal(0, Population(2));
        }

        [Fact]
        public void LassoAndClickAssignAndARepeatedLassoUnassigns()
        {
            Start("Lasso");
            Shell.Run(lassoVTD93);
            Assert.Equal(2, DistrictOfVTD93());
            Assert.Equal(1287, vm.censusGeometry.blocksRemaining);
            // Lassoing the same area again with the same target unassigns it, as a toggle.
            Shell.Run(lassoVTD93);
            Assert.Equal(0, DistrictOfVTD93());

            Shell.Run("select cmbMapMode Click");
            // Recentred on (28, -84) so the clicked point is on screen. With voting districts as
            // the build layer, the click takes block 717's whole voting district, which holds
            // 103993 people.
            Shell.Run("view 28.0 -84.0 10");
            Shell.Run("mapclick 28 -84");
            Assert.Equal(2, vm.censusGeometry.censusGeometryNodeList[717].districtID);
            Assert.Equal(103993, Population(2));
        }

        [Fact]
        public void BuildShadedTakesTheShadedRegionsOfTheBuildLayer()
        {
            Start("Explore");
            // Counties' fill is turned off so that only the voting districts carry shading; the
            // next assert checks that counties are left transparent.
            Switch("Counties", "chkLayerFill", false);
            Switch("Voting Districts", "chkLayerShow", true);
            Switch("Voting Districts", "chkLayerFill", true);
            Shell.Run("select cmbFillCriteria Total Population");
            List<int> shaded = Layer("Voting Districts").layerRegionList
                .Where(r => ((SolidColorBrush)r.regionShape.Fill).Color != Colors.Transparent).Select(r => r.regionID).ToList();
            Assert.Contains(93, shaded);
            Assert.All(Layer("Counties").layerRegionList, r => Assert.Equal(Colors.Transparent, ((SolidColorBrush)r.regionShape.Fill).Color));

            Shell.Run("click btnBuildShaded");
            // Region IDs of the voting-district layer index the same census node list as the
            // blocks do.
            Assert.All(shaded, vtd => Assert.Equal(2, vm.censusGeometry.censusGeometryNodeList[vtd].districtID));
            Assert.Equal(2, DistrictOfVTD93());
            // The fill criterion is cleared straight on the view model, and both switches are
            // turned off, so later tests start without shading.
            vm.regionFill.selectedDatasetCriteriaIndex = -1;
            Switch("Voting Districts", "chkLayerFill", false);
            Switch("Voting Districts", "chkLayerShow", false);
        }

        [Fact]
        public void CutCopyPasteMoveADistrictsUnits()
        {
            Start("Lasso");
            Shell.Run(lassoVTD93);
            // Cut empties district 2 and holds its units for the next paste.
            Shell.Run("click btnBuildCut");
            Assert.Equal(0, DistrictOfVTD93());
            SelectDistrict(3);
            Shell.Run("click btnBuildPaste");
            Assert.Equal(3, DistrictOfVTD93());

            // Copy and paste still move the units: after pasting into 4, district 3 is left with
            // no population.
            Shell.Run("click btnBuildCopy");
            SelectDistrict(4);
            Shell.Run("click btnBuildPaste");
            Assert.Equal(4, DistrictOfVTD93());
            Assert.Equal(100879, Population(4));
            Assert.Equal(0, Population(3));
        }

        [Fact]
        public void UndoRevertsTheLastEdit()
        {
            Start("Lasso");
            Shell.Run(lassoVTD93);
            SelectDistrict(3);
            Shell.Run(lassoVTD93);
            Assert.Equal(3, DistrictOfVTD93());
            Shell.Run("click btnBuildUndo");
            Assert.Equal(2, DistrictOfVTD93());
            Assert.Equal(100879, Population(2));
            Assert.Equal(0, Population(3));
            // Click returns false when the button could not be clicked, here because the one undo
            // step is used up.
            Assert.False(UIDriver.Click("btnBuildUndo")); // one level only
        }

        [Fact]
        public void LockedDistrictsKeepTheirUnits()
        {
            Start("Lasso");
            vm.districtPlan.districtLockAllState = false; // a new plan keeps the Lock All toggle of the plan before
            Shell.Run(lassoVTD93);
            // The lock button toggles the lock of the district selected in the list, which is
            // still 2 from Start.
            Shell.Run("click btnBuildLockDistrict");
            Assert.True(vm.districtPlan.districtList[2].isLocked);
            SelectDistrict(5);
            Shell.Run(lassoVTD93);
            // A lasso for district 5 leaves the locked district's units where they are.
            Assert.Equal(2, DistrictOfVTD93());

            SelectDistrict(2);
            Shell.Run("click btnBuildLockDistrict");
            Assert.False(vm.districtPlan.districtList[2].isLocked);
            SelectDistrict(5);
            Shell.Run("click btnBuildLockDistrictAll");
            // Skip(1) leaves out index 0, the unassigned district, which Lock All does not lock.
            Assert.All(vm.districtPlan.districtList.Skip(1), d => Assert.True(d.isLocked));
            Shell.Run(lassoVTD93);
            Assert.Equal(2, DistrictOfVTD93());
            // Lock All is a toggle too: a second click unlocks every district, and the next lasso
            // takes VTD 93 for 5.
            Shell.Run("click btnBuildLockDistrictAll");
            Assert.All(vm.districtPlan.districtList.Skip(1), d => Assert.False(d.isLocked));
            Shell.Run(lassoVTD93);
            Assert.Equal(5, DistrictOfVTD93());
        }

        [Fact]
        public void EditDrawsTheDistrictShapeAndItsSummaryRow()
        {
            Start("Lasso");
            Shell.Run(lassoVTD93);
            Region shape = DistrictShape(2);
            Assert.NotNull(shape);
            Assert.Equal(Visibility.Visible, shape.regionShape.Visibility);
            List<Location> points = shape.regionShape.Vertices.SelectMany(r => r).ToList();
            // The bounds are checked to within a hundredth of a degree, so the outline must follow
            // VTD 93's own edges near the lasso's south and east sides.
            Assert.InRange(points.Min(p => p.Latitude), 28.29, 28.30);
            Assert.InRange(points.Max(p => p.Longitude), -84.44, -84.43);
            Assert.True(vm.districtPlan.districtList[2].isContiguous);
            SummaryDataGridRow row = vm.dataGridManager.dataGridList.Single(r => r.districtID == 2);
            Assert.Equal(100879 - row.targetPopulation, SummaryDataGridManager.GetPopulationDeviation(2));
            // The screen prints the summary grid as rows "| district | deviation | population |";
            // the deviation here is 100879 minus this plan's target.
            Assert.Contains("| 2 | " + (100879 - row.targetPopulation) + " | 100879 |", Screen());
        }

        [Fact]
        public void DistrictsAreColouredOrShadedByDeviationAndLabelled()
        {
            Start("Lasso");
            Shell.Run(lassoVTD93);
            Region shape = DistrictShape(2);
            // Without shading, a district is filled with the colour its index picks.
            Assert.Equal(DistrictColors.GetColorFromIndex(2), ((SolidColorBrush)shape.regionShape.Fill).Color);
            Assert.Contains("2", UIDriver.Descendants(Host.map).OfType<TextBlock>().Select(t => t.Text));

            // The population-deviation box switches the fill to a deviation shade. A second click
            // restores the index colour and leaves the switch off for later tests.
            Shell.Run("click chkDistrictPopDev");
            Color shaded = ((SolidColorBrush)shape.regionShape.Fill).Color;
            Assert.NotEqual(DistrictColors.GetColorFromIndex(2), shaded);
            Shell.Run("click chkDistrictPopDev");
            Assert.Equal(DistrictColors.GetColorFromIndex(2), ((SolidColorBrush)shape.regionShape.Fill).Color);
        }

        [Fact]
        public void HoverShowsTheRegionsDataOrItsDistrict()
        {
            Start("Lasso");
            Shell.Run(lassoVTD93);
            Switch("Voting Districts", "chkLayerShow", true);
            // With voting districts shown, hovering over VTD 93 shows that region's name and data
            // rather than its district.
            Shell.Run("hover 28.5 -84.7");
            string screen = Screen();
            Assert.Contains("| Name | VTD 15-1 |", screen);
            Assert.Contains("| Total Population | 100879 |", screen);

            Switch("Voting Districts", "chkLayerShow", false);
            Switch("Counties", "chkLayerShow", false);
            // With both layers hidden, the only shape under the point is district 2's outline, so
            // the info grid shows the district.
            Shell.Run("hover 28.4 -84.6");
            Assert.Contains("| District | 2 |", Screen());
            Shell.Run("hover 30.5 -87");
            // Away from district 2 the info grid leaves the screen altogether. Counties is then
            // switched back on for later tests.
            Assert.DoesNotContain("gridRegionInfo", Screen());
            Switch("Counties", "chkLayerShow", true);
        }
    }
}
