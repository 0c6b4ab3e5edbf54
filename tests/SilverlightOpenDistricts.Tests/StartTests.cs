/*
 * Checks what start-up loaded: the census geometry, the plan types and a shown Counties layer.
 */
using System.Linq;
using Xunit;

namespace SilverlightOpenDistricts.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsGeometryPlanTypesAndLayers()
        {
            var vm = Shell.viewModel;
            // The node count of the census geometry that start-up loaded.
            Assert.Equal(1477, vm.censusGeometry.censusGeometryNodeList.Count);
            Assert.Equal(3, vm.districtPlanTypes.districtPlanTypeList.Count);
            Assert.Contains(vm.mapLayerList, l => l.layerName == "Counties" && l.showLayer);
        }
    }
}
