/*
 * Builds a condensed plan: one comma-separated string of unit IDs for each district index, taken
 * from a tree of census geometry nodes. InitializePlanCondensed makes one bucket per index from 0
 * up to the larger of the highest node districtID and iMaxDistricts. GetDistrictNodes then walks
 * down from node 0. It puts each assigned child's uogID in its district's bucket and descends only
 * into children whose districtID is negative. ToCondensed joins the strings with newlines, and
 * ToCondensedList returns them as a list built from the shared static geometry instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PelvoZa.libSvOpenDistricts.Census
{
    public static class CensusGeometryCondensed
    {
        #region Public

        public static string ToCondensed(
            this CensusGeometry censusGeometry, 
            int iMaxDistricts
        )
        {
            List<string> condensedList = InitializePlanCondensed(
                iMaxDistricts,
                censusGeometry.nodeList
            );
            
            StringBuilder sb = new StringBuilder();
            foreach (string condensedLine in condensedList)
            {
                sb.Append(condensedLine + Environment.NewLine);
            }
            return sb.ToString();

        }
        /// <summary>
        /// Reads CensusGeometry.censusGeometryInstance, so that shared instance must already be set
        /// and populated before this is called.
        /// </summary>
        public static List<string> ToCondensedList(
            int iMaxDistricts
        )
        {
            List<string> condensedList = InitializePlanCondensed(
                iMaxDistricts, 
                CensusGeometry.censusGeometryInstance.nodeList
            );

            return condensedList;
        }
        #endregion

        #region private

        private static List<string> InitializePlanCondensed(
            int iMaxDistricts, 
            List<CensusGeometryNode> censusGeometryNodeList
        )
        {
            List<string> condensedPlan = new List<string>();

            // Max throws on an empty node list, so at least one node is needed. The root's own
            // districtID also counts toward the maximum.
            int maxDistrict = censusGeometryNodeList.Select(uog => uog.districtID).Max();
            // Example: if the highest node districtID is 3 and iMaxDistricts is 5, maxDistrict is
            // 5. That gives six lines, indices 0 to 5, and any index with no units becomes an
            // empty string.
            maxDistrict = Math.Max(maxDistrict, iMaxDistricts);

            List<List<int>> listOfDistrictsUogIDs = new List<List<int>>();
            for (int district = 0; district <= maxDistrict; district++)
            {
                listOfDistrictsUogIDs.Add(new List<int>());
            }
            // The walk starts at node 0, so node 0 must be the root. Units that can only be
            // reached through a child with a non-negative districtID are never visited.
            GetDistrictNodes(ref listOfDistrictsUogIDs, 0, censusGeometryNodeList);

            condensedPlan = new List<string>();
            for (int district = 0; district <= maxDistrict; district++)
            {
                condensedPlan.Add(String.Join(",",
                    listOfDistrictsUogIDs[district])
                );
            }
            return condensedPlan;

        }

        /// <summary>
        /// The recursion treats childUog.uogID as an index into censusGeometryNodeList, so each
        /// node's uogID must equal its position in that list. A district ID above maxDistrict would
        /// index past the end of the buckets.
        /// </summary>
        private static void GetDistrictNodes(ref List<List<int>> listOfDistrictsUogIDs, int parentNodeIndex, List<CensusGeometryNode> censusGeometryNodeList)
        {
            int district;
            foreach (CensusGeometryNode childUog in censusGeometryNodeList[parentNodeIndex].childNodeList)
            {
                district = childUog.districtID;
                // An assigned child is recorded whole and its subtree is not visited. An
                // unassigned child is split further by recursing into its own children.
                if (district >= 0)    //don't bother with the unassigned uogs
                {
                    listOfDistrictsUogIDs[district].Add(childUog.uogID);
                }
                else
                {
                    GetDistrictNodes(
                        ref listOfDistrictsUogIDs,
                        childUog.uogID,
                        censusGeometryNodeList);
                }
            }
        }

        #endregion
    }
}
