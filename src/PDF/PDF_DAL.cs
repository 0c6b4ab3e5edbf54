/*
 * Relays two kinds of asynchronous shape requests from a registered HouseMap to the service layer
 * and routes each reply back to that map. RegisterMap must be called before either request method,
 * since both throw when no map is set and both completion handlers call into it. A region shape
 * reply is reported as an error or as "no shapes", or it is unpacked and saved on the map, and
 * then a final draw is attempted. A clipped district reply gives a label centre point, or it
 * signals not-in-view or an error.
 */
namespace PelvoZa.libSvOpenDistricts.PDF {
    using DataService;
    using libSvDTO;
    using libSvOpenDistricts;
    using libSvOpenDistricts.MapShapes;
    using libSvUtilities;
    using libSvUtilities.Logging;
    using ServiceConn.DistrBldrSvcRef;
    using System;
    using System.Collections.Generic;
    using PelvoZa.libSvCommonUtilities;
    using BoundingBoxDTO = PelvoZa.libSvDTO.BoundingBoxDTO;
    using PointDTO = PelvoZa.libSvDTO.PointDTO;

    public class PDF_DAL {

        /// <summary>
        /// The server's error message is compared to this by exact equality, so an out-of-view
        /// district is told apart from a real failure.
        /// </summary>
        private const string DistrictNotInView = "DISTRICT NOT IN VIEW";

        ServiceDAL serviceDAL;
        /// <summary>
        /// Set only by RegisterMap and null until then; both completion handlers assume it is set.
        /// </summary>
        HouseMap pdfMap;

        /// <summary>
        /// Provide an ineterface to the Ditrict Builder Data Service from the PDF Creator
        /// </summary>
        /// <param name="serviceDAL"></param>
        public PDF_DAL(ServiceDAL serviceDAL) {
            this.serviceDAL = serviceDAL;
            }

        /// <summary>
        /// Registers the map created for the purpose of PDF creation in this instance
        /// </summary>
        /// <param name="pdfMap"></param>
        public void RegisterMap(HouseMap pdfMap) {
            this.pdfMap=pdfMap;
            }

        /// <summary>
        /// Async call to get the multipolygons from the server for the inset pdf print job
        /// </summary>
        /// <param name="insetLayerListIndex">Request ID</param>
        /// <param name="layerID">Layer ID for the shape request</param>
        /// <param name="latLonInView">Current view being displayed when the PDF print job starts</param>
        /// <param name="zoomLevel">Zoom level</param>
        public void GetRegionShapesInView(int insetLayerListIndex, int layerID, double zoomLevel, BoundingBoxDTO latLonInView) {
            // The request methods check for a map here, so a missing map fails at once in the
            // caller instead of as a null reference in the later callback.
            if(null==pdfMap) {
                throw new Exception("Unable to get shapes for map, no map definted");
                }

            RegionShapesInViewSTO sto=new RegionShapesInViewSTO();
            sto.insetLayerListIndex=insetLayerListIndex;
            sto.layerID=layerID;
            sto.zoomLevel=zoomLevel;
            // The view box is flattened into edges, with north and west taken from northWest and
            // south and east from southEast. UnpackRegionShapes rebuilds a box from these same
            // edges.
            sto.north=latLonInView.northWest.latitude;
            sto.south=latLonInView.southEast.latitude;
            sto.east=latLonInView.southEast.longitude;
            sto.west=latLonInView.northWest.longitude;
            // insetLayerListIndex and layerID come back in the result, and SaveRegionShapes uses
            // them to match the reply to its inset layer.
            serviceDAL.ServiceDAL_GetRegionShapesInView(sto, GetRegionShapesInViewCompleted);
            }

        /// <summary>
        /// Handler for completion of call to get multipolygons for the inset pdf print job
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void GetRegionShapesInViewCompleted(object sender, GetRegionShapesInViewCompletedEventArgs args) {
            if(null!=args.Error) {
                pdfMap.GetRegionShapesError(args.Error.Message);
                return;
                }

            if(null==args.Result) {
                pdfMap.GetRegionShapesError("Unable to get shapes in view - no further information available");
                return;
                }

            // A null or empty message means success. Any message containing "No shapes found"
            // counts as an empty result rather than a failure.
            if(string.Empty!=args.Result.errorMessage&&null!=args.Result.errorMessage) {
                if(args.Result.errorMessage.Contains("No shapes found")) {
                    pdfMap.GetRegionShapesNoShapes();
                    }
                else {
                    pdfMap.GetRegionShapesError(args.Result.errorMessage);
                    }
                }
            else {
                UnpackRegionShapes(args.Result);
                }

            //try to generate the final map...
            try {
                pdfMap.AttemptDrawFinalMap();
                }
            catch(Exception ex) {
                Log.NotifyUser(ex.Message);
                }
            }

        /// <summary>
        /// Decompress the multipolygons and send to the PDF Map object to process
        /// </summary>
        /// <param name="result"></param>
        void UnpackRegionShapes (RegionShapesInViewSTO result) {
            try {
                BoundingBoxDTO boundingBoxLatLon=new BoundingBoxDTO();
                boundingBoxLatLon.northWest=new PointDTO(result.north, result.west);
                boundingBoxLatLon.southEast=new PointDTO(result.south, result.east);

                List<ServiceConn.DistrBldrSvcRef.RegionDTO> serviceRegionList=new List<ServiceConn.DistrBldrSvcRef.RegionDTO>();
                // A null payload is reported as an error that carries the request and layer IDs,
                // and nothing is saved for it.
                if(null==result.compressedRegionList) {
                    pdfMap.GetRegionShapesError("No regions returned for requestID "+result.insetLayerListIndex+" , layerID "+result.layerID);
                    }
                else {
                    // The payload is decompressed, then deserialized as the service's RegionDTO
                    // list, then converted to libSvDTO types before it is saved. A failure at any
                    // step is caught below and reported through GetRegionShapesError.
                    byte[] decompressedByteArray=CompressionManager.DecompressToByteArray(result.compressedRegionList);
                    serviceRegionList=(List<ServiceConn.DistrBldrSvcRef.RegionDTO>)SerializationManager.Deserialize(typeof(List<ServiceConn.DistrBldrSvcRef.RegionDTO>), decompressedByteArray);
                    List<libSvDTO.RegionDTO> libSvRegionDTOList=MapShapeTools.ConvertServiceRegionDTOListtoLibSvDTO(serviceRegionList);
                    pdfMap.SaveRegionShapes(result.insetLayerListIndex, result.layerID, libSvRegionDTOList);
                    }
                }
            catch(Exception ex) {
                pdfMap.GetRegionShapesError(ex.Message);
                }
            }

        #region ClippedDistrictLabel
        internal void GetDistrictShapeClipped(int clippedShapeID, int districtID, string iShapeUogIDList, BoundingBoxDTO latLonInView) {
            if(null==pdfMap) {
                throw new Exception("Unable to get shapes for map, no map definted");
                }

            DistrictShapeClippedSTO sto=new DistrictShapeClippedSTO();
            sto.districtID=districtID;
            sto.clippedShapeID=clippedShapeID;
            // The ID list string is compressed before it is sent, the same way the region reply
            // payload is compressed coming back.
            sto.compressedShapeList=CompressionManager.Compress(iShapeUogIDList);
            sto.north=latLonInView.northWest.latitude;
            sto.south=latLonInView.southEast.latitude;
            sto.east=latLonInView.southEast.longitude;
            sto.west=latLonInView.northWest.longitude;
            serviceDAL.GetDistrictShapeClipped(sto, GetDistrictShapeClippedCompleted);
            }

        void GetDistrictShapeClippedCompleted(object sender, GetDistrictShapeClippedCompletedEventArgs args) {
            try {
                if(null!=args.Error) {
                    // Only a fixed message reaches the map here, and args.Error's own text is not
                    // passed on.
                    pdfMap.GetClippedDistrictLabelsError("Unable to get clipped districts - server error");
                    return;
                    }

                if(null==args.Result) {
                    pdfMap.GetClippedDistrictLabelsError("Unable to get clipped districts - no further information available");
                    // The map is told first, and then the throw is caught by the outer catch, so
                    // this case is also shown to the user through Log.NotifyUser.
                    throw new Exception("Unable to get clipped districts - no further information available");
                    }

				// A null or empty message means success. A message exactly equal to
				// DistrictNotInView is routed to the not-in-view handler, and any other text is
				// treated as an error.
				if(string.Empty!=args.Result.districtShapeSTO.errorMessage&&null!=args.Result.districtShapeSTO.errorMessage) {
                    if(args.Result.districtShapeSTO.errorMessage==DistrictNotInView) {
                        pdfMap.GetClippedDistrictLabelsNotInView();
                        }
                    else {
                        pdfMap.GetClippedDistrictLabelsError(args.Result.districtShapeSTO.errorMessage);
                        }
                    }
                else {
                    // The centre point is copied field by field from the service's point type into
                    // a libSvDTO PointDTO, because the map works on that type.
                    PointDTO centerpoint=new PointDTO(
                        args.Result.districtShapeSTO.centerPoint.latitude,
                        args.Result.districtShapeSTO.centerPoint.longitude
                        );
                    pdfMap.AttemptDrawClippedDistrictLabels(args.Result.clippedShapeID, args.Result.districtID, centerpoint);
                    }
                }
            catch(Exception ex) {
                Log.NotifyUser(ex.Message);
                }
            }
    #endregion
    }
}
