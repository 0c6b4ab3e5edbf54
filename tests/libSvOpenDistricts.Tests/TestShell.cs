/*
 * Wires the library once for the whole test run: the census geometry, criteria manager, summary
 * grid, district label and fill, map layer and district plan, all over a ServiceDAL built with an
 * empty string. The static constructor runs on first access to any TestShell member, then calls
 * Pump and checks that the geometry raised no initialize error. Because every test shares these
 * objects, parallel test runs are turned off for the assembly. The helpers reset the plan and pick
 * blocks and a suitable county from the node list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.Criteria;
using PelvoZa.libSvOpenDistricts.DataService;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.SummaryDataGrid;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelvoZa.libSvOpenDistricts.Tests
{
    /// <summary>
    /// The library wired as ViewModelBase.Initialize wires it, on the DistrBldr service replacement,
    /// once for all tests (the census geometry and the summary grid are singletons).
    /// </summary>
    internal static class TestShell
    {
        public static readonly CensusGeometry censusGeometry;
        public static readonly DistrictPlan districtPlan;

        static TestShell()
        {
            // A GUID gives each run its own temporary folder, which is set in
            // SILVERLIGHT_ISOLATED_STORAGE before any library object is built.
            string storage = Path.Combine(Path.GetTempPath(), "libSvOpenDistricts.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(storage);
            Environment.SetEnvironmentVariable("SILVERLIGHT_ISOLATED_STORAGE", storage);

            ServiceDAL serviceDAL = new ServiceDAL("");
            CensusGeometry.CensusGeometryInitialized += delegate { };
            censusGeometry = new CensusGeometry(serviceDAL);
            // The manager instance is not kept; the tests reach it through
            // CriteriaDatasetManager's static members.
            new CriteriaDatasetManager(serviceDAL);
            SummaryDataGridManager dataGridManager = new SummaryDataGridManager(serviceDAL, new DataGrid());
            DistrictLabel districtLabel = new DistrictLabel(new RegionLabelAppearance(Colors.Blue, "Arial", Colors.White, 12, "Arial", Colors.Yellow, 11), dataGridManager);
            DistrictFill districtFill = new DistrictFill();

            LayerDTO layer = new LayerDTO();
            layer.layerid = -1;
            layer.layername = "Districts";
            layer.defaultstrokecolor = "BLUE";
            layer.zoommin = 1;
            layer.zoommax = 21;
            MapShapeLayer districtMapLayer = new MapShapeLayer(serviceDAL, new Map(), layer, MapShapeLayer.enuMLayerAddLocation.bottom, true, districtLabel, districtFill);
            districtPlan = new DistrictPlan(districtMapLayer, censusGeometry, districtLabel, districtFill);
            Pump();
            Assert.False(censusGeometry.isInitializeError);
        }

        public static void Pump()
        {
            Deployment.Current.Dispatcher.ProcessQueue();
        }

        public static List<CensusGeometryNode> nodes
        {
            get { return censusGeometry.censusGeometryNodeList; }
        }

        public static void NewPlan(int districtCount)
        {
            // The tests rely on this to reset every block to district 0 and blocksRemaining to the
            // full block count.
            districtPlan.InitializeDistrictPlan("Test Plan", "A plan of the tests", districtCount, "Test", "Test");
        }

        public static List<CensusGeometryNode> Blocks(CensusGeometryNode node)
        {
            // A block, uogType 0, is returned on its own. Any other node returns its children's
            // blocks depth first in child order, so Blocks(vtd)[0] always names the same block.
            if (node.uogType == 0) return new List<CensusGeometryNode> { node };
            return node.childNodeList.SelectMany(Blocks).ToList();
        }

        /// <summary>
        /// a county with two VTDs or more, each with two blocks or more
        /// </summary>
        public static CensusGeometryNode County()
        {
            // First throws if no county has at least two VTDs each with at least two blocks, which
            // fails every test that calls County.
            return nodes.First(n => n.uogType == 2 && n.childNodeList.Count >= 2 && n.childNodeList.All(v => v.childNodeList.Count >= 2));
        }
    }
}
