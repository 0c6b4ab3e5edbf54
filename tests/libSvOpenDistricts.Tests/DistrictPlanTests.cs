/*
 * Tests that DistrictPlan.MoveShapesToNewDistrict returns false, on a fresh two-district plan,
 * both for a null unit list and for an empty one.
 */
using System.Collections.Generic;
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.Districts;
using Xunit;

namespace PelvoZa.libSvOpenDistricts.Tests
{
    public class DistrictPlanTests
    {
        private static DistrictPlan plan { get { return TestShell.districtPlan; } }

        [Fact]
        public void MovingNoUnitsIsRefused()
        {
            TestShell.NewPlan(2);
            Assert.False(plan.MoveShapesToNewDistrict(1, null));
            Assert.False(plan.MoveShapesToNewDistrict(1, new List<UOG>()));
        }
    }
}
