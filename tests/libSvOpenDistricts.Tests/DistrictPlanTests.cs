using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelvoZa.libSvKMZ;
using PelvoZa.libSvKMZ.KML;
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.enumerations;
using PelvoZa.libSvUtilities;
using Xunit;

namespace PelvoZa.libSvOpenDistricts.Tests
{
    public class DistrictPlanTests
    {
        private static DistrictPlan plan { get { return TestShell.districtPlan; } }

        [Fact]
        public void LockedDistrictsAreNeitherCutNorTargetNorTaken()
        {
            TestShell.NewPlan(2);
            CensusGeometryNode vtd = TestShell.County().childNodeList[0];
            plan.MoveShapesToNewDistrict(1, TestShell.Uogs(new[] { vtd }));
            plan.districtSelectedIndex = 1;
            Assert.True(plan.DistrictCutCanExecute());

            plan.ToggleSelectedDistrictLock();

            Assert.True(plan.districtList[1].isLocked);
            Assert.False(plan.DistrictCutCanExecute());
            Assert.False(plan.DistrictPasteCanExecute());
            Assert.True(plan.DistrictCopyCanExecute());
            Assert.False(plan.MoveShapesToNewDistrict(1, TestShell.Uogs(TestShell.Blocks(TestShell.County().childNodeList[1]))));
            plan.MoveShapesToNewDistrict(2, TestShell.Uogs(new[] { vtd }));
            Assert.All(TestShell.Blocks(vtd), b => Assert.Equal(1, b.districtID));

            plan.ToggleDistrictLockAll();
            plan.ToggleDistrictLockAll();
            Assert.False(plan.districtList[1].isLocked);
            plan.MoveShapesToNewDistrict(2, TestShell.Uogs(new[] { vtd }));
            Assert.All(TestShell.Blocks(vtd), b => Assert.Equal(2, b.districtID));
        }

        [Fact]
        public void MovingNoUnitsIsRefused()
        {
            TestShell.NewPlan(2);
            Assert.False(plan.MoveShapesToNewDistrict(1, null));
            Assert.False(plan.MoveShapesToNewDistrict(1, new List<UOG>()));
        }

        [Fact]
        public void FileExportOffersKmzDojAndBillButNoZip()
        {
            TestShell.NewPlan(2);
            string filter, defaultExt;
            OutputFileGenerator generator;

            Assert.True(plan.SetupFileExport(enumDistrictPlanFormatType.DOJ, out filter, out defaultExt, out generator));
            Assert.Equal("doj", defaultExt);
            Assert.Equal(0, generator("plan.doj").Length);
            Assert.True(plan.SetupFileExport(enumDistrictPlanFormatType.BILL, out filter, out defaultExt, out generator));
            Assert.Throws<System.Exception>(() => generator("plan.txt"));
            Assert.False(plan.SetupFileExport(enumDistrictPlanFormatType.ZIP, out filter, out defaultExt, out generator));
            Assert.Null(generator);
        }

        [Fact]
        public void PlanWrittenToKmzLoadsBack()
        {
            TestShell.NewPlan(2);
            CensusGeometryNode county = TestShell.County();
            plan.MoveShapesToNewDistrict(1, TestShell.Uogs(new[] { county.childNodeList[0] }));
            plan.MoveShapesToNewDistrict(2, TestShell.Uogs(new[] { county.childNodeList[1] }));
            TestShell.BuildDistrictShapes();
            plan.districtSelectedIndex = 2;
            plan.ToggleSelectedDistrictLock();
            int rings = plan.districtList[2].districtMultiMapShape.Vertices.Count;

            string filter, defaultExt;
            OutputFileGenerator generator;
            Assert.True(plan.SetupFileExport(enumDistrictPlanFormatType.KMZ, out filter, out defaultExt, out generator));
            MemoryStream kmz = generator("plan.kmz");

            TestShell.NewPlan(1);
            MemoryStream dojStream = null, kmlStream = null;
            kml planKml = KMZ.ExtractKML(new MemoryStream(kmz.ToArray()), ref dojStream, ref kmlStream);
            DistrictPlanInfoDTO info = DistrictPlanDataContract.ExtractPlanInfo(planKml);
            Assert.Equal("Test Plan", info.planName);
            Assert.Equal(2, info.districtCount);
            plan.InitializeDistrictPlan(info.planName, "", info.districtCount, info.planTypeID, info.planTypeName);
            dojStream.Position = 0;
            Assert.True(plan.LoadDistrictPlanFromDOJ(new StreamReader(dojStream), info.districtCount));
            Assert.True(plan.ExtractKML(planKml));

            Assert.All(TestShell.Blocks(county.childNodeList[1]), b => Assert.Equal(2, b.districtID));
            Assert.Equal("A plan of the tests", plan.districtPlanDescription);
            Assert.True(plan.districtList[2].isLocked);
            Assert.False(plan.districtList[1].isLocked);
            Assert.Equal(rings, plan.districtList[2].districtMultiMapShape.Vertices.Count);
            Assert.Equal(rings, plan.districtList[2].mapMultiShapeDTO.shapeList.Count);
            Assert.True(plan.districtList[2].boundingBox.northWest.latitude > plan.districtList[2].boundingBox.southEast.latitude);
        }
    }
}
