using System.IO;
using System.Linq;
using System.Text;
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.SummaryDataGrid;
using Xunit;

namespace PelvoZa.libSvOpenDistricts.Tests
{
    public class SummaryDataGridTests
    {
        [Fact]
        public void TargetPopulationAndDeviation()
        {
            SummaryDataGridManager grid = TestShell.dataGridManager;
            TestShell.NewPlan(4);
            int target = 18801310 / 4;
            Assert.All(grid.dataGridList, row => Assert.Equal(target, row.targetPopulation));
            Assert.Equal(target, SummaryDataGridManager.GetTargetPopulation(4));

            CensusGeometryNode county = TestShell.County();
            TestShell.districtPlan.MoveShapesToNewDistrict(1, TestShell.Uogs(new[] { county }));
            SummaryDataGridManager.BuildAllDistrictSummaries();
            TestShell.Pump();

            SummaryDataGridRow row1 = grid.dataGridList[0];
            int population = row1.valuesList[2].intValue;
            Assert.True(population > 0);
            Assert.Equal(1, row1.valuesList[0].intValue);
            Assert.Equal(population - target, row1.valuesList[1].intValue);
            Assert.Equal(population - target, SummaryDataGridManager.GetPopulationDeviation(1));
            Assert.Equal(-target, SummaryDataGridManager.GetPopulationDeviation(2));
            Assert.Equal(population - target, grid.workingPopulationDeviation);

            SummaryDataGridManager.SetTargetPopulation(population);
            Assert.Equal(0, SummaryDataGridManager.GetPopulationDeviation(1));
            Assert.Equal(-population, SummaryDataGridManager.GetPopulationDeviation(2));
            Assert.Equal(0, grid.workingPopulationDeviation);

            string csv = Encoding.UTF8.GetString(grid.DataGridToCSV("grid.csv").ToArray());
            string[] lines = csv.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
            Assert.Equal(string.Join(",", grid.summaryDataGridColumnDescriptionList.Select(c => c.header)), lines[0]);
            Assert.StartsWith("1,0," + population + ",", lines[1]);
        }
    }
}
