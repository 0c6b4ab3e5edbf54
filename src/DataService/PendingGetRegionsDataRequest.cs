namespace PelvoZa.libSvOpenDistricts.DataService
{
    /// <summary>
    /// this object represents on asynchonize request on the web service which is pending
    /// it servers as the userState object for the asynchronous request - when the response returns we can find out what "layerID" was request
    /// </summary>
    public class PendingGetRegionsDataRequest  // the async zone to plan request object
    {
        public int layerID;
        public int regionID;

        public PendingGetRegionsDataRequest(int layerID, int regionID)
        {
            this.layerID = layerID;
            this.regionID = regionID;
        }
    }
}
