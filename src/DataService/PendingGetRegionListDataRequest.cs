/*
 * Bundles a layer ID with a list of region IDs. The constructor keeps the caller's list reference,
 * so later edits to that list show through here.
 */
using System.Collections.Generic;

namespace PelvoZa.libSvOpenDistricts.DataService
{
    public class PendingGetRegionListDataRequest  // the async zone to plan request object
    {
        public int layerID;
        public List<int> regionList;

        public PendingGetRegionListDataRequest(int layerID, List<int> regionList)
        {
            this.layerID = layerID;
            this.regionList = regionList;
        }
    }
}
