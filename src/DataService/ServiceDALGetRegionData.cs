/*
 * Holds the parameters of a pending region-shapes request, namely the zoom level, the layer ID and
 * the list of region IDs. Declares three completion callbacks, which receive region shapes,
 * per-layer region data and region data lists.
 */
using System.Collections.Generic;
using Microsoft.Maps.MapControl;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.DataService
{
    public struct PendingGetRegionListShapesRequest
    {
        public double zoomLevel;
        public int layerID;
        public List<int> regionIDList;
    }

    public delegate void ServiceDALGetRegionListShapesCompletedEventHandler(
                                RegionsShapesSTO args);

    public delegate void ServiceDALGetRegionListDataCompletedEventHandler(
                                    LayerRegionsDataSTO args);

    public delegate void ServiceDALGetRegionDataCompletedEventHandler(
                                    RegionDataListSTO sto);
}
