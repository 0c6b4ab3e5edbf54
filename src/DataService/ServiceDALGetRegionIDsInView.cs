/*
 * Pairs a layer ID with a map LocationRect view window for a pending region-ID request. Declares
 * its success callback and an error callback that carries the layer ID and the exception.
 */
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.DataService
{
    public struct PendingGetRegionIDsInViewRequest
    {
        public int layerID;
        public LocationRect viewWindow;
    }

    public delegate void ServiceDALGetRegionIDsInViewCompletedEventHandler(RegionIDsSTO args);
    public delegate void ServiceDALGetRegionIDsInViewErrorEventHandler(int layerID, System.Exception ex);
}
