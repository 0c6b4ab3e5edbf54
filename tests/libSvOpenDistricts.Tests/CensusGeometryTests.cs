/*
 * Tests how the census geometry assigns blocks to districts, writes the condensed listing and
 * loads plans from DOJ text or a bypass list, all on the shared geometry in TestShell. Every test
 * first calls TestShell.NewPlan(2), so it starts from a two-district plan with no block assigned,
 * and then picks its units from the county that TestShell.County finds. A county that is split
 * shows up as -1 and is passed over in the condensed listing, while a whole VTD takes its blocks'
 * district. Each refused load is checked to leave earlier assignments as they were.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PelvoZa.libSvOpenDistricts.Census;
using Xunit;

namespace PelvoZa.libSvOpenDistricts.Tests
{
    public class CensusGeometryTests
    {
        /// <summary>
        /// cg is only a short name for the geometry singleton in TestShell, so its state carries
        /// from one test to the next unless NewPlan resets it.
        /// </summary>
        private static CensusGeometry cg { get { return TestShell.censusGeometry; } }

        [Fact]
        public void AssignmentTakesCensusBlocksOnly()
        {
            TestShell.NewPlan(2);
            CensusGeometryNode vtd = TestShell.County().childNodeList[0];

            // A VTD id is passed in place of block ids, so the call is expected to throw, and the
            // check below confirms that no block of that VTD was assigned before it threw.
            Exception ex = Assert.Throws<Exception>(() => cg.AssignBlockOnlyUogListToDistrict(1, new List<int> { vtd.uogID }));
            Assert.Contains("could not reduce all selected items to census blocks", ex.Message);
            Assert.All(TestShell.Blocks(vtd), b => Assert.Equal(0, b.districtID));
        }

        [Fact]
        public void AssignmentSplitsVtdsAndCountiesAndCounts()
        {
            TestShell.NewPlan(2);
            // Blocks are the nodes with uogType 0 across the whole geometry, so on a fresh plan
            // blocksRemaining must equal their count.
            int blockCount = TestShell.nodes.Count(n => n.uogType == 0);
            Assert.Equal(blockCount, cg.blocksRemaining);
            CensusGeometryNode county = TestShell.County();
            CensusGeometryNode vtd0 = county.childNodeList[0];
            CensusGeometryNode vtd1 = county.childNodeList[1];
            List<CensusGeometryNode> vtd1Blocks = TestShell.Blocks(vtd1);

            // a whole VTD takes its blocks' district, the county is split
            cg.AssignBlockOnlyUogListToDistrict(1, vtd1Blocks.Select(b => b.uogID).ToList());
            // Every block of vtd1 is now in district 1, so vtd1 takes district 1, but the county
            // still holds unassigned vtd0 and so reads -1.
            Assert.Equal(1, vtd1.districtID);
            Assert.Equal(-1, county.districtID);
            Assert.Equal(0, cg.splitVTDs);
            Assert.Equal(blockCount - vtd1Blocks.Count, cg.blocksRemaining);

            // one block of a VTD splits it
            cg.AssignBlockOnlyUogListToDistrict(2, new List<int> { TestShell.Blocks(vtd0)[0].uogID });
            Assert.Equal(-1, vtd0.districtID);
            Assert.Equal(1, cg.splitVTDs);
            Assert.Equal(blockCount - vtd1Blocks.Count - 1, cg.blocksRemaining);
            Assert.True(cg.history.GetChangeList().Count > 0);
        }

        [Fact]
        public void CondensedListNamesWholeUnitsAndDescendsIntoSplitOnes()
        {
            TestShell.NewPlan(2);
            CensusGeometryNode county = TestShell.County();
            CensusGeometryNode vtd0 = county.childNodeList[0];
            CensusGeometryNode splitBlock = TestShell.Blocks(county.childNodeList[1])[0];
            cg.AssignBlockOnlyUogListToDistrict(1, TestShell.Blocks(vtd0).Select(b => b.uogID).ToList());
            cg.AssignBlockOnlyUogListToDistrict(2, new List<int> { splitBlock.uogID });

            // The listing has one entry per district index from 0 to 2, so three entries with
            // index 0 for unassigned units. The whole vtd0 is named by its own id, and the split
            // VTD contributes only its blocks.
            List<string> condensed = CensusGeometryCondensed.ToCondensedList(2);

            Assert.Equal(3, condensed.Count);
            Assert.Equal(vtd0.uogID.ToString(), condensed[1]);
            Assert.Equal(splitBlock.uogID.ToString(), condensed[2]);
            List<string> unassigned = condensed[0].Split(',').ToList();
            Assert.DoesNotContain(county.uogID.ToString(), unassigned);
            Assert.Contains(TestShell.Blocks(county.childNodeList[1])[1].uogID.ToString(), unassigned);
            // ToCondensed must equal the same entries joined with each one followed by
            // Environment.NewLine.
            Assert.Equal(string.Join("", condensed.Select(l => l + Environment.NewLine)), cg.ToCondensed(2));
        }

        [Fact]
        public void DojLoadRefusesAFileWithAMalformedLine()
        {
            TestShell.NewPlan(2);
            List<CensusGeometryNode> blocks = TestShell.Blocks(TestShell.County().childNodeList[0]);
            // Each line is a block's doj00 and a district number, and the middle line matches
            // neither.
            string doj = blocks[0].doj00 + ",1\nnot a block line\n" + blocks[1].doj00 + ",2\n";

            // The first line is valid, yet neither block is assigned, so the whole file is
            // rejected and not applied line by line.
            Assert.False(cg.FromDOJ(Reader(doj), 2));

            Assert.Equal(0, blocks[0].districtID);
            Assert.Equal(0, blocks[1].districtID);
        }

        [Fact]
        public void DojLoadRefusesDistrictsBeyondThePlan()
        {
            TestShell.NewPlan(2);
            CensusGeometryNode block = TestShell.Blocks(TestShell.County())[0];
            cg.AssignBlockOnlyUogListToDistrict(1, new List<int> { block.uogID });

            // District 3 is beyond a two-district plan, so the load is refused and the earlier
            // assignment of the block to district 1 stays.
            Assert.False(cg.FromDOJ(Reader(block.doj00 + ",3\n"), 2));

            Assert.Equal(1, block.districtID);
        }

        [Fact]
        public void DojLoadRefusesUnitsThatAreNotBlocks()
        {
            TestShell.NewPlan(2);
            CensusGeometryNode block = TestShell.Blocks(TestShell.County())[0];
            cg.AssignBlockOnlyUogListToDistrict(1, new List<int> { block.uogID });
            // units other than blocks have no DOJ id (" "); the plan is kept
            Assert.False(cg.FromDOJ(Reader(" ,1\n"), 2));

            Assert.Equal(1, block.districtID);
            // The skipped first block is the one assigned above. All the other blocks must still
            // be unassigned.
            Assert.All(TestShell.Blocks(TestShell.County()).Skip(1), b => Assert.Equal(0, b.districtID));
        }

        [Fact]
        public void BypassLoadRefusesNoList()
        {
            TestShell.NewPlan(2);
            Assert.False(cg.BypassLoadWithUogIDBlocks(null, 2));
        }

        private static StreamReader Reader(string text)
        {
            // The text is wrapped in a StreamReader over UTF-8 bytes held in memory, so FromDOJ
            // reads it as it would read a file.
            return new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(text)));
        }
    }
}
