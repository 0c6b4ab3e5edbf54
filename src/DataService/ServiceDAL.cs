/*
 * Wraps the DistrBldrClient service proxy so the rest of the program can start asynchronous calls
 * and receive their results. Each call builds a fresh client on the configured binding name,
 * attaches a completion handler and then starts the async operation. Some methods pass results
 * straight to a handler the caller supplies. Others route results through an internal handler that
 * checks them with IsError and then raises a static event shared by all instances. Several request
 * kinds keep in-flight counts exposed as notifying properties. Region data, region list data,
 * region IDs in view and region list shapes hold back a newer request while one is running, and a
 * completion is what releases it.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvCommonUtilities;
using PelvoZa.libSvOpenDistricts.Criteria;
using PelvoZa.libSvOpenDistricts.StorageIsolated;
using PelvoZa.libSvUtilities.Logging;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using Cursors = System.Windows.Input.Cursors;

#endregion


namespace PelvoZa.libSvOpenDistricts.DataService
{
    /// <summary>
    /// Every request method catches exceptions thrown while creating the client or starting the
    /// call. Failures that happen during the call itself arrive later in the completion arguments.
    /// </summary>
    public class ServiceDAL : INotifyPropertyChanged
    {
        /// <summary>
        /// In-flight count for GetDistrictShape, raised by one per started call and exposed through
        /// getDistrictShapeRequestCount so bindings are notified.
        /// </summary>
        private int _getDistrictShapeRequestCount = 0;
        /// <summary>
        /// Endpoint configuration name given to every DistrBldrClient; the string constructor
        /// replaces it only with a non-empty value.
        /// </summary>
        private string _relativeBindingName = "BasicHttpBindingRelativeBinding";

        /// <summary>
        /// Maps a layer ID to its number of GetRegionIDsInView calls in flight. An entry is removed
        /// when its count returns to zero, so the dictionary size equals the number of busy layers.
        /// </summary>
        private Dictionary<int, int> GetRegionIDsInViewCountByLayer = new Dictionary<int, int>();
        /// <summary>
        /// Holds at most one parked GetRegionIDsInView request per layer. A newer request for the
        /// same layer overwrites the older one, so only the latest view window is ever sent.
        /// </summary>
        private Dictionary<int, PendingGetRegionIDsInViewRequest> pendingGetRegionIDsInViewRequests =
            new Dictionary<int, PendingGetRegionIDsInViewRequest>();

        /// <summary>
        /// In-flight counts for the clipped-shape and district-summary calls, each raised by one
        /// per started call.
        /// </summary>
        private int _getDistrictShapeClippedRequestCount = 0;
        private int _getDistrictDataSummaryRequestCount = 0;

        /// <summary>
        /// In-flight counts for the ACS report-definition and ACS district-summary calls.
        /// </summary>
        private int _getACSReportDefinitionRequestCount = 0;
        private int _getACSDistrictDataSummaryRequestCount = 0;

        /// <summary>
        /// One counter and one pending slot for GetRegionData, shared across all layers. A request
        /// made while one is running replaces whatever was waiting, whatever its layer.
        /// </summary>
        private int _getRegionDataActiveCount = 0;
        PendingGetRegionsDataRequest pendingRegionDataRequest = null;

        /// <summary>
        /// Same single-slot scheme, used for GetRegionListData.
        /// </summary>
        private int _regionListDataRequestActiveCount = 0;
        PendingGetRegionListDataRequest pendingGetRegionListDataRequest = null;

        /// <summary>
        /// Per-layer counts and per-layer pending slots for GetRegionListShapes, kept exactly like
        /// the GetRegionIDsInView pair.
        /// </summary>
        private Dictionary<int, int> GetRegionListShapesCountByLayer = new Dictionary<int, int>();
        private Dictionary<int, PendingGetRegionListShapesRequest> pendingGetRegionListShapesRequests =
            new Dictionary<int, PendingGetRegionListShapesRequest>();

        /// <summary>
        /// Keeps the default binding name.
        /// </summary>
        public ServiceDAL()
        {

        }

        /// <summary>
        /// A null or empty argument leaves the default binding name in place.
        /// </summary>
        public ServiceDAL(string relativeBindingName)
        {
            if (!string.IsNullOrEmpty(relativeBindingName))
                _relativeBindingName = relativeBindingName;
        }


        /// <summary>
        /// The setter notifies only on a real change, so assigning the same value raises no
        /// PropertyChanged. This class only ever raises the count; the public setter is how other
        /// code can lower it.
        /// </summary>
        public int getDistrictShapeRequestCount
        {
            get
            {
                return _getDistrictShapeRequestCount;
            }
            set
            {
                if (_getDistrictShapeRequestCount != value)
                {
                    _getDistrictShapeRequestCount = value;
                    NotifyPropertyChanged("getDistrictShapeRequestCount");
                }
            }
        }

        /// <summary>
        /// Starts one GetDistrictShape call whose result goes straight to completedHandler; no
        /// error check or static event is involved on this path.
        /// </summary>
        public void GetDistrictShape(int iDistrictID, string iShapeUogIDList,
            EventHandler<GetDistrictShapeCompletedEventArgs> completedHandler)
        {
            try
            {
                    DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                // The handler is attached before the call starts, so the completion cannot arrive
                // unobserved.
                client.GetDistrictShapeCompleted += completedHandler;
                // The ID list string is compressed with CompressionManager before sending; the
                // district ID goes as the second argument.
                client.GetDistrictShapeAsync(PelvoZa.libSvCommonUtilities.CompressionManager.Compress(iShapeUogIDList), iDistrictID);
                // The count rises only after the async call has started, so a throw from the
                // client constructor or the call leaves it unchanged.
                getDistrictShapeRequestCount += 1;
            }
            catch (Exception ex)
            {
                // Failures to create the client or start the call are shown to the user and not
                // rethrown, so the caller gets no completion for this request.
                MessageBox.Show(ex.Message);
            }
        }

        #region GetCensusGeometryCompleted Event
        /// <summary>
        /// Static, so one subscription receives the census geometry no matter which ServiceDAL
        /// instance made the request.
        /// </summary>
        public static event ServiceDALGetCensusGeometryCompletedEventHandler GetCensusGeometryCompleted;

        /// <summary>
        /// Starts the startup census-geometry call; OnServiceGetCensusGeometryCompleted checks the
        /// result and publishes it through GetCensusGeometryCompleted.
        /// </summary>
        public void GetCensusGeometry()
        {
            try
            {
                
                DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                client.StartupGetCensusGeometryCompleted +=
                    OnServiceGetCensusGeometryCompleted;
                // Sends the date that IsolatedStorageHelper returns for the locally stored
                // census-geometry file.
                client.StartupGetCensusGeometryAsync(
                    IsolatedStorageHelper.GetCensusGeometryFileDate());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

         /// <summary>
         /// Raises the static event only when both Log.HandleException and IsError return false;
         /// otherwise the result is dropped here.
         /// </summary>
         private void OnServiceGetCensusGeometryCompleted(
            object sender, StartupGetCensusGeometryCompletedEventArgs args)
        {

            if (!Log.HandleException(args.Error) && !IsError("GetCensusGeometryCompleted", args.Error, args.Result, args.Result.errorMessage))
            {
                RaiseGetCensusGeometryCompleted(this, args.Result);
            }
        }


        /// <summary>
        /// With no subscriber this throws inside the completion callback rather than logging,
        /// unlike the GetRegionIDsInView events.
        /// </summary>
        private static void RaiseGetCensusGeometryCompleted(object sender, CensusGeometrySTO sto)
        {
            if (GetCensusGeometryCompleted != null)
            {
                GetCensusGeometryCompleted(sto);
            }
            else
            {
                throw new NotImplementedException("No Subscribers to ServiceDALGetCensusGeometryCompleted Event");
            }
        }
        #endregion


        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised by every count setter and count helper so UI bindings can follow request
        /// activity.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Checks for subscribers first, because invoking a null event would throw.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Shared error test for completion handlers. Returns true when Log.HandleException accepts
        /// the transport error or Log.HandleServerError accepts the server's message; callers skip
        /// the result on true.
        /// </summary>
        public static bool IsError(string callingMethod, Exception error, Object serviceMethodResult,
                                   string serviceErrorMessage)
        {
            if (Log.HandleException(error)) return true;

            // A null result takes this branch: it shows the caller name with the exception message
            // and then returns false.
            if (serviceMethodResult == null)
            {
                MessageBox.Show(callingMethod + " : " + error.Message);
            }
            else if (Log.HandleServerError(callingMethod + " : ", serviceErrorMessage))
                return true;

            // Reached when neither Log call returned true.
            return false;
        }

        #region GetRegionIDsInViewCompleted Event
        /// <summary>
        /// Static success and error events for GetRegionIDsInView; unlike the other raise helpers,
        /// a missing subscriber here is logged rather than thrown.
        /// </summary>
        public static event ServiceDALGetRegionIDsInViewCompletedEventHandler GetRegionIDsInViewCompleted;
        public static event ServiceDALGetRegionIDsInViewErrorEventHandler GetRegionIDsInViewError;

        /// <summary>
        /// Coalesces view requests per layer: while a call for layerID is in flight the new window
        /// is parked, otherwise a call is sent at once. Example: window A is sent for layer 3, then
        /// windows B and C arrive. C overwrites B in the pending slot, A's result is discarded and
        /// C is sent, so only C's result reaches subscribers.
        /// </summary>
        public void GetRegionIDsInView(int layerID, LocationRect viewWindow)
        {
            try
            {
                
                // A count above zero means this layer already has a call running.
                if (getGetRegionIDsInViewCount(layerID) > 0)
                {
                    PendingGetRegionIDsInViewRequest pendingRequest = new PendingGetRegionIDsInViewRequest();

                    pendingRequest.layerID = layerID;
                    pendingRequest.viewWindow = viewWindow;

                    // Replaces any request already parked for the layer.
                    addGetRegionIDsInViewPendingRequest(layerID, pendingRequest);
                }
                else
                {
                    DistrBldrClient client = new DistrBldrClient(_relativeBindingName);

                    client.GetRegionIDsInViewCompleted += ServiceGetRegionIDsInViewCompleted;

                    // layerID is passed twice: once as the service argument and once as the user
                    // state the completion uses to find the counter to lower. The LocationRect
                    // goes as its North, East, South and West edges.
                    client.GetRegionIDsInViewAsync(layerID, viewWindow.North, viewWindow.East, viewWindow.South, viewWindow.West, layerID);
                    // Raising the count after starting the call means a failed start leaves the
                    // layer free for the next request.
                    incrementGetRegionIDsInViewActiveCount(layerID);
                }
            }
            catch (Exception ex)
            {
                // Start failures go to the error event with the layer ID rather than to a message
                // box.
                RaiseGetRegionIDsInViewError(this, layerID, ex);
            }
        }

        /// <summary>
        /// Lowers the layer's count first, so the replayed request below finds the layer free and
        /// is sent rather than parked again.
        /// </summary>
        private void ServiceGetRegionIDsInViewCompleted(
            object sender, GetRegionIDsInViewCompletedEventArgs args)
        {
            // UserState is the layer ID supplied as the last argument in GetRegionIDsInView.
            decrementGetRegionIDsInViewActiveCount((int)args.UserState);

            if (!Log.HandleException(args.Error) && !IsError("GetRegionIDsInViewCompleted", args.Error, args.Result, args.Result.errorMessage))
            {
                // A parked request means this result describes an outdated window, so the result
                // is discarded and the newest request is sent instead. The pending lookup uses the
                // layer ID carried in the result.
                if (IsGetRegionIDsInViewPendingRequest(args.Result.layerID))
                {
                    // Removing the entry before resending keeps the next completion for this layer
                    // from replaying the same request again.
                    PendingGetRegionIDsInViewRequest pendingRequest = removeGetRegionIDsInViewPendingRequest(args.Result.layerID);
                    GetRegionIDsInView(pendingRequest.layerID, pendingRequest.viewWindow);
                }
                else
                    RaiseGetRegionIDsInViewCompleted(this, args.Result);
            }
        }



        /// <summary>
        /// Publishes the region IDs to all static subscribers; with none, an internal error is
        /// logged and the result is lost.
        /// </summary>
        private static void RaiseGetRegionIDsInViewCompleted(object sender, RegionIDsSTO sto)
        {
            if (GetRegionIDsInViewCompleted != null)
            {
                GetRegionIDsInViewCompleted(sto);
            }
            else
            {
                Log.HandleInternalError(
                    "No Subscribers to GetRegionIDsInViewCompleted Event, you may need to restart application");
            }
        }

        /// <summary>
        /// Error counterpart that passes the layer ID so subscribers can tell which layer failed;
        /// if nobody listens it logs with the exception message.
        /// </summary>
        private static void RaiseGetRegionIDsInViewError(object sender, int layerID, Exception ex)
        {
            if (GetRegionIDsInViewError != null)
            {
                GetRegionIDsInViewError(layerID, ex);
            }
            else
            {
                Log.HandleInternalError(
                    "No Subscribers to GetRegionIDsInViewError Event, you may need to restart application: " +
                    ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Counts layers with a request in flight, not requests. A layer is only sent to when its
        /// count is zero, so each entry holds 1; two busy layers give 2.
        /// </summary>
        public int GetRegionIDsInViewRequestActiveCount
        {
            get
            {
                return GetRegionIDsInViewCountByLayer.Count;
            }
        }

        /// <summary>
        /// Adds one to the layer's count, creating the entry at 1 when absent, and notifies
        /// GetRegionIDsInViewRequestActiveCount.
        /// </summary>
        private void incrementGetRegionIDsInViewActiveCount(int layerID)
        {
            if (GetRegionIDsInViewCountByLayer.ContainsKey(layerID))
            {
                GetRegionIDsInViewCountByLayer[layerID] = GetRegionIDsInViewCountByLayer[layerID] + 1;
                
            }
            else
            {
                GetRegionIDsInViewCountByLayer.Add(layerID, 1);
                
            }



            NotifyPropertyChanged("GetRegionIDsInViewRequestActiveCount");
        }

        /// <summary>
        /// Subtracts one and deletes the entry at zero, so the dictionary holds only busy layers. A
        /// missing entry is logged, and only the notification follows.
        /// </summary>
        private void decrementGetRegionIDsInViewActiveCount(int layerID)
        {
            if (GetRegionIDsInViewCountByLayer.ContainsKey(layerID))
            {
                GetRegionIDsInViewCountByLayer[layerID] = GetRegionIDsInViewCountByLayer[layerID] - 1;

                if (GetRegionIDsInViewCountByLayer[layerID] == 0)
                {
                    GetRegionIDsInViewCountByLayer.Remove(layerID);
                }
            }
            else
            {
                Log.HandleInternalError("Error decrementing count of pending GetRegionIDsInView requests, current count not found");
            }
            
            NotifyPropertyChanged("GetRegionIDsInViewRequestActiveCount");
        }

        /// <summary>
        /// Returns zero for a layer with no entry.
        /// </summary>
        private int getGetRegionIDsInViewCount(int layerID)
        {
            if (GetRegionIDsInViewCountByLayer.ContainsKey(layerID))
            {
                return GetRegionIDsInViewCountByLayer[layerID];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Number of layers holding a parked request.
        /// </summary>
        public int GetRegionIDsInViewRequestPendingCount
        {
            get
            {
                return pendingGetRegionIDsInViewRequests.Count;
            }
        }

        /// <summary>
        /// Insert-or-overwrite: the latest parked request for each layer wins.
        /// </summary>
        private void addGetRegionIDsInViewPendingRequest(int layerID, PendingGetRegionIDsInViewRequest pendingRequest)
        {
            if (pendingGetRegionIDsInViewRequests.ContainsKey(layerID))
            {
                pendingGetRegionIDsInViewRequests[layerID] = pendingRequest;
            }
            else
            {
                pendingGetRegionIDsInViewRequests.Add(layerID, pendingRequest);
            }
            NotifyPropertyChanged("GetRegionIDsInViewRequestPendingCount");

        }

        /// <summary>
        /// Removes and returns the parked request; when none exists it logs and returns a new empty
        /// request object.
        /// </summary>
        private PendingGetRegionIDsInViewRequest removeGetRegionIDsInViewPendingRequest(int layerID)
        {
            if (pendingGetRegionIDsInViewRequests.ContainsKey(layerID))
            {
                PendingGetRegionIDsInViewRequest pendingRequest = pendingGetRegionIDsInViewRequests[layerID];
                pendingGetRegionIDsInViewRequests.Remove(layerID);
                
                NotifyPropertyChanged("GetRegionIDsInViewRequestPendingCount");

                return pendingRequest;
            }
            else
            {
                Log.HandleInternalError("Error decrementing count of pending GetRegionIDsInView requests, current count not found");
                return new PendingGetRegionIDsInViewRequest();
            }
        }

        /// <summary>
        /// True when a request is parked for the layer.
        /// </summary>
        private bool IsGetRegionIDsInViewPendingRequest(int layerID)
        {
            if (pendingGetRegionIDsInViewRequests.ContainsKey(layerID))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Starts GetCloudFileInfo for the given directory name; the result goes straight to
        /// completedHandler and no counter is kept.
        /// </summary>
        public void GetFileInfo(string directoryName, EventHandler<GetCloudFileInfoCompletedEventArgs> completedHandler)
        {
            try
            {
                    DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                client.GetCloudFileInfoCompleted += completedHandler;
                client.GetCloudFileInfoAsync(directoryName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }




        /// <summary>
        /// Passes the caller's RegionShapesInViewSTO unchanged to the service and hands the
        /// completion to completedHandler, with no counting or coalescing.
        /// </summary>
        public void ServiceDAL_GetRegionShapesInView(RegionShapesInViewSTO sto,
            EventHandler<GetRegionShapesInViewCompletedEventArgs> completedHandler)
        {
            try
            {
                    DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                client.GetRegionShapesInViewCompleted += completedHandler;
                client.GetRegionShapesInViewAsync(sto);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Notifying count of clipped-shape calls started; GetDistrictShapeClipped raises it, and
        /// otherwise only this setter changes it.
        /// </summary>
        public int getDistrictShapeClippedRequestCount
        {
            get
            {
                return _getDistrictShapeClippedRequestCount;
            }
            set
            {
                if (_getDistrictShapeClippedRequestCount != value)
                {
                    _getDistrictShapeClippedRequestCount = value;
                    NotifyPropertyChanged("getDistrictShapeClippedRequestCount");
                }
            }
        }

        /// <summary>
        /// Sends the caller's STO as is; the count rises only once the call has started.
        /// </summary>
        public void GetDistrictShapeClipped(DistrictShapeClippedSTO sto,
            EventHandler<GetDistrictShapeClippedCompletedEventArgs> completedHandler)
        {
            try
            {
                    DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                client.GetDistrictShapeClippedCompleted += completedHandler;
                client.GetDistrictShapeClippedAsync(sto);
                getDistrictShapeClippedRequestCount += 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
 
        }

        /// <summary>
        /// As in GetDistrictShape, only the shape ID list is compressed; the layer and dictionary
        /// ID lists are sent as plain strings.
        /// </summary>
        public void GetDistrictDataSummary(int iDistrictID, string iShapeUogIDList, string iSourceLayerIDList, string iDictionaryIDList,
            EventHandler<GetDistrictDataSummaryCompletedEventArgs> completedHandler)
        {
            try
            {
                
                DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                client.GetDistrictDataSummaryCompleted += completedHandler;
                client.GetDistrictDataSummaryAsync(iDistrictID,
                    PelvoZa.libSvCommonUtilities.CompressionManager.Compress(iShapeUogIDList),
                    iSourceLayerIDList, iDictionaryIDList);
                getDistrictDataSummaryRequestCount += 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Notifying count of district-summary calls started.
        /// </summary>
        public int getDistrictDataSummaryRequestCount
        {
            get
            {
                return _getDistrictDataSummaryRequestCount;
            }
            set
            {
                if (_getDistrictDataSummaryRequestCount != value)
                {
                    _getDistrictDataSummaryRequestCount = value;
                    NotifyPropertyChanged("getDistrictDataSummaryRequestCount");
                }
            }
        }

        #region GetLayersCompleted Event
        /// <summary>
        /// Static event carrying the layer list from the startup call.
        /// </summary>
        public static event ServiceDALGetLayersCompletedEventHandler GetLayersCompleted;

        /// <summary>
        /// Starts the startup layer call; ServiceGetLayersCompleted checks the result and raises
        /// GetLayersCompleted.
        /// </summary>
        public void GetLayers()
        {
            try
            {
                
                DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                client.StartupGetLayersCompleted +=
                    ServiceGetLayersCompleted;
                client.StartupGetLayersAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Public, unlike the other internal handlers, but follows the same rule: the event fires
        /// only when both error checks return false.
        /// </summary>
        public void ServiceGetLayersCompleted(
            object sender, StartupGetLayersCompletedEventArgs args)
        {

            if (!Log.HandleException(args.Error) && !IsError("GetLayersCompleted", args.Error, args.Result, args.Result.errorMessage))
            {
                RaiseGetLayersCompleted(this, args.Result);
            }
        }


        /// <summary>
        /// Throws inside the completion path when no subscriber is attached.
        /// </summary>
        public static void RaiseGetLayersCompleted(object sender, LayerSTO sto)
        {
            if (GetLayersCompleted != null)
            {
                GetLayersCompleted(sto);
            }
            else
            {
                throw new NotImplementedException("No Subscribers to ServiceDALGetLayersCompleted Event");
            }
        }
        #endregion

        /// <summary>
        /// Sends WKT geometry text with the building layer and district IDs; results go straight to
        /// completedHandler.
        /// </summary>
        public void GetShapeUogIDs(string iWKT, int iBuildingLayerID, int iDistrictID,
            EventHandler<GetShapeUogIDsCompletedEventArgs> completedHandler)
        {
            try
            {
                 DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                client.GetShapeUogIDsCompleted += completedHandler;
                client.GetShapeUogIDsAsync(iWKT, iBuildingLayerID, iDistrictID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Requests the file described by the FileInfoDTO; the completion goes to completedHandler
        /// without checks.
        /// </summary>
        public void GetFile(FileInfoDTO fileInfo, EventHandler<GetCloudFileCompletedEventArgs> completedHandler)
        {
            try
            {
                    DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                client.GetCloudFileCompleted += completedHandler;
                client.GetCloudFileAsync(fileInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region GetDistrictPlanTypeCompleted Event
        /// <summary>
        /// Static event carrying district plan types from the startup call.
        /// </summary>
        public static event ServiceDALGetDistrictPlanTypeCompletedEventHandler GetDistrictPlanTypeCompleted;

        /// <summary>
        /// As in GetCensusGeometry, sends the date that IsolatedStorageHelper returns for the
        /// stored district-plan-types file.
        /// </summary>
        public void GetDistrictPlanTypes()
        {
            try
            {
                DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                client.StartupGetDistrictPlanTypesCompleted +=
                    OnServiceGetDistrictPlanTypesCompleted;
                client.StartupGetDistrictPlanTypesAsync(
                    IsolatedStorageHelper.GetDistrictPlanTypesFileDate());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Raises the event only when both error checks return false.
        /// </summary>
        private void OnServiceGetDistrictPlanTypesCompleted(
            object sender, StartupGetDistrictPlanTypesCompletedEventArgs args)
        {

            if (!Log.HandleException(args.Error) && !IsError("GetDistrictPlanTypesCompleted", args.Error, args.Result, args.Result.errorMessage))
            {
                RaiseGetDistrictPlanTypeCompleted(this, args.Result);
            }
        }

        /// <summary>
        /// With no subscriber, the completion throws.
        /// </summary>
        private static void RaiseGetDistrictPlanTypeCompleted(object sender, DistrictPlanTypeSTO sto)
        {
            if (GetDistrictPlanTypeCompleted != null)
            {
                GetDistrictPlanTypeCompleted(sto);
            }
            else
            {
                throw new NotImplementedException("No Subscribers to ServiceDALGetDistrictPlanTypeCompleted Event");
            }
        }
        #endregion

        /// <summary>
        /// Notifying count of ACS report-definition calls started.
        /// </summary>
        public int getACSReportDefinitionRequestCount
        {
            get
            {
                return _getACSReportDefinitionRequestCount;
            }
            set
            {
                if (_getACSReportDefinitionRequestCount != value)
                {
                    _getACSReportDefinitionRequestCount = value;
                    NotifyPropertyChanged("getACSReportDefinitionRequestCount");
                }
            }
        }

        /// <summary>
        /// Takes no service arguments; the count rises after the call has started.
        /// </summary>
        public void GetACSReportDefinition(
            EventHandler<GetACSReportDefinitionCompletedEventArgs> completedHandler)
        {
            try
            {
                    DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                client.GetACSReportDefinitionCompleted += completedHandler;
                client.GetACSReportDefinitionAsync();
                getACSReportDefinitionRequestCount += 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Notifying count of ACS district-summary calls started.
        /// </summary>
        public int getACSDistrictDataSummaryRequestCount
        {
            get
            {
                return _getACSDistrictDataSummaryRequestCount;
            }
            set
            {
                if (_getACSDistrictDataSummaryRequestCount != value)
                {
                    _getACSDistrictDataSummaryRequestCount = value;
                    NotifyPropertyChanged("getACSDistrictDataSummaryRequestCount");
                }
            }
        }
        /// <summary>
        /// Unlike GetDistrictDataSummary, the region ID list arrives already compressed as bytes
        /// and is sent without further compression.
        /// </summary>
        public void GetACSDistrictDataSummary(int districtID, byte[] compressedRegionIDList,
            string sourceLayerID, string tableIDList,
            EventHandler<GetACSDistrictDataSummaryCompletedEventArgs> completedHandler)
        {
            try
            {
                


                DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                client.GetACSDistrictDataSummaryCompleted += completedHandler;
                client.GetACSDistrictDataSummaryAsync(districtID,
                    compressedRegionIDList,
                    sourceLayerID, tableIDList);
                getACSDistrictDataSummaryRequestCount += 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }



        #region GetRegionDataCompleted Event
        /// <summary>
        /// Static event carrying region data, raised from ServiceGetRegionDataCompleted.
        /// </summary>
        public static event ServiceDALGetRegionDataCompletedEventHandler GetRegionDataCompleted;

        /// <summary>
        /// Throws when nobody is subscribed; ServiceGetRegionDataCompleted catches that exception
        /// and shows its message.
        /// </summary>
        private static void RaiseGetRegionDataCompleted(object sender, RegionDataListSTO sto)
        {
            if (GetRegionDataCompleted != null)
            {
                GetRegionDataCompleted(sto);
            }
            else
            {
                throw new NotImplementedException("No Subscribers to ServiceDALGetRegionDataCompleted Event");
            }
        }
        #endregion

        /// <summary>
        /// Region data calls in flight; GetRegionData sends only when this is zero.
        /// </summary>
        public int getRegionDataActiveCount
        {
            get
            {
                return _getRegionDataActiveCount;
            }
            set
            {
                if (_getRegionDataActiveCount != value)
                {
                    _getRegionDataActiveCount = value;
                    NotifyPropertyChanged("getRegionDataActiveCount");
                }
            }
        }

        /// <summary>
        /// Sends at once when nothing is running; otherwise it stores the request in the single
        /// pending slot, replacing any earlier request for any layer. Example: region 5 is sent,
        /// then requests for 7 and 9 arrive. 7 is replaced by 9, the result for 5 is published, and
        /// 9 is sent next.
        /// </summary>
        public void GetRegionData(int iLayerID, int iRegionID)
        {
            try
            {
                    if (getRegionDataActiveCount > 0)
                {
                    // The last request wins; earlier waiting requests are dropped without notice.
                    pendingRegionDataRequest = new PendingGetRegionsDataRequest(iLayerID, iRegionID);
                }
                else
                {
                    DistrBldrClient client = new DistrBldrClient(_relativeBindingName);

                    client.GetRegionDataListCompleted += ServiceGetRegionDataCompleted;

                    client.GetRegionDataListAsync(iLayerID, iRegionID);
                    // Raised only after the call has started.
                    getRegionDataActiveCount += 1;
                }            
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Unlike the per-layer handlers, this one publishes its result before sending the waiting
        /// request, so both results reach subscribers.
        /// </summary>
        private void ServiceGetRegionDataCompleted(
            object sender, GetRegionDataListCompletedEventArgs args)
        {
            // Lowered before anything else, so the replay below finds the count at zero and sends
            // instead of parking.
            getRegionDataActiveCount -= 1;

            try
            {
                if (!IsError("GetRegionDataCompleted", args.Error, args.Result, args.Result.errorMessage))
                {
                    RaiseGetRegionDataCompleted(this, args.Result);

                    // GetRegionData sends directly here because the count is zero, so it leaves
                    // the slot untouched; the slot is cleared right after.
                    if (pendingRegionDataRequest != null)
                    {
                        GetRegionData(pendingRegionDataRequest.layerID, pendingRegionDataRequest.regionID);
                        pendingRegionDataRequest = null;
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region GetRegionListDataCompleted Event
        /// <summary>
        /// Static event carrying region list data.
        /// </summary>
        public static event ServiceDALGetRegionListDataCompletedEventHandler GetRegionListDataCompleted;

        private static void RaiseGetRegionListDataCompleted(object sender, LayerRegionsDataSTO sto)
        {
            if (GetRegionListDataCompleted != null)
            {
                GetRegionListDataCompleted(sto);
            }
            else
            {
                throw new NotImplementedException("No Subscribers to GetRegionListDataCompleted Event");
            }
        }
        #endregion

        /// <summary>
        /// List-data calls in flight; a new request is sent only when this is zero.
        /// </summary>
        public int regionListDataRequestActiveCount
        {
            get
            {
                return _regionListDataRequestActiveCount;
            }
            set
            {
                if (value != _regionListDataRequestActiveCount)
                {
                    _regionListDataRequestActiveCount = value;
                    NotifyPropertyChanged("regionListDataRequestActiveCount");
                }
            }
        }

        /// <summary>
        /// Same single-slot scheme as GetRegionData: while a call runs, the newest layer and list
        /// replace any waiting request.
        /// </summary>
        public void GetRegionListData(int layerID, List<int> regionIDList)
        {
            try
            {
                    if (regionListDataRequestActiveCount > 0)
                {
                    pendingGetRegionListDataRequest = new PendingGetRegionListDataRequest(layerID, regionIDList);
                }
                else
                {
                    // The active dictionary IDs are read from CriteriaDatasetManager at send time.
                    // A replayed request therefore uses the selection current when it is sent, not
                    // when it was made.
                    DataDictionaryIDList dicIDList = CriteriaDatasetManager.GetActiveDictionaryIDs();

                    // Copies the IDs into an ObservableCollection<int> for the proxy call; an
                    // empty list sends an empty collection.
                    ObservableCollection<int> regionIDObCol = new ObservableCollection<int>();
                    foreach (int id in regionIDList)
                    {
                        regionIDObCol.Add(id);
                    }



                    DistrBldrClient client = new DistrBldrClient(_relativeBindingName);

                    client.GetRegionListDataCompleted += ServiceGetRegionListDataCompleted;

                    client.GetRegionListDataAsync(layerID, regionIDObCol, dicIDList.layerIDList, dicIDList.dictionaryIDList);
                    regionListDataRequestActiveCount += 1;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }



        /// <summary>
        /// Publishes the result, then sends any waiting request, in the same order as the region
        /// data handler.
        /// </summary>
        private void ServiceGetRegionListDataCompleted(
            object sender, GetRegionListDataCompletedEventArgs args)
        {
            // Lowered first, so the replayed request is sent rather than parked.
            regionListDataRequestActiveCount -= 1;

            try
            {

                if (!IsError("GetLayerRegionsDataInViewCompleted", args.Error, args.Result, args.Result.errorMessage))
                {
                    RaiseGetRegionListDataCompleted(this, args.Result);
                    if (pendingGetRegionListDataRequest != null)
                    {
                        GetRegionListData(pendingGetRegionListDataRequest.layerID, pendingGetRegionListDataRequest.regionList);
                        pendingGetRegionListDataRequest = null;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }



        #region GetRegionListShapesCompleted Event
        /// <summary>
        /// Static event carrying region shapes.
        /// </summary>
        public static event ServiceDALGetRegionListShapesCompletedEventHandler GetRegionListShapesCompleted;

        /// <summary>
        /// Coalesces per layer like GetRegionIDsInView. The parked request keeps the zoom level, so
        /// the replay uses the zoom of the newest request.
        /// </summary>
        public void GetRegionListShapes(double zoomLevel, int layerID, List<int> regionIDList)
        {
            try
            {
                
                if (GetRegionListShapesCount(layerID) > 0)
                {
                    PendingGetRegionListShapesRequest pendingRequest = new PendingGetRegionListShapesRequest();

                    pendingRequest.zoomLevel = zoomLevel;
                    pendingRequest.layerID = layerID;
                    pendingRequest.regionIDList = regionIDList;

                    addGetRegionListShapesPendingRequest(layerID, pendingRequest);
                }
                else
                {
                    // Copies the region IDs into the collection type the proxy call takes.
                    ObservableCollection<int> regionIDObCol = new ObservableCollection<int>();
                    foreach (int id in regionIDList)
                    {
                        regionIDObCol.Add(id);
                    }

                    DistrBldrClient client = new DistrBldrClient(_relativeBindingName);

                    client.GetRegionListShapesCompleted += ServiceGetRegionListShapesCompleted;

                    // layerID goes both as a service argument and as user state, which the
                    // completion uses to lower the right counter.
                    client.GetRegionListShapesAsync(zoomLevel, layerID, regionIDObCol, layerID);
                    incrementGetRegionListShapesActiveCount(layerID);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Lowers the layer's count, then either discards this result and replays the newest parked
        /// request for the layer, or publishes the result.
        /// </summary>
        private void ServiceGetRegionListShapesCompleted(
            object sender, GetRegionListShapesCompletedEventArgs args)
        {
            decrementGetRegionListShapesActiveCount((int)args.UserState);

            if (!Log.HandleException(args.Error) && !IsError("GetRegionListShapesCompleted", args.Error, args.Result, args.Result.errorMessage))
            {
                // The pending lookup uses the layer ID in the result, while the counter uses the
                // user state.
                if (IsGetRegionListShapesPendingRequest(args.Result.layerID))
                {
                    PendingGetRegionListShapesRequest pendingRequest = removeGetRegionListShapesPendingRequest(args.Result.layerID);
                    GetRegionListShapes(pendingRequest.zoomLevel, pendingRequest.layerID, pendingRequest.regionIDList);
                }
                else
                    RaiseGetRegionListShapesCompleted(this, args.Result);
           }
        }

        /// <summary>
        /// Throws when nobody is subscribed.
        /// </summary>
        private static void RaiseGetRegionListShapesCompleted(object sender, RegionsShapesSTO sto)
        {
            if (GetRegionListShapesCompleted != null)
            {
                GetRegionListShapesCompleted(sto);
            }
            else
            {
                throw new NotImplementedException("No Subscribers to GetRegionListShapesCompleted Event");
            }
        }
        #endregion


        /// <summary>
        /// Number of layers with a shapes call in flight; each entry is 1 because a layer is sent
        /// to only when its count is zero.
        /// </summary>
        public int GetRegionListShapesRequestActiveCount
        {
            get
            {
                return GetRegionListShapesCountByLayer.Count;
            }
        }

        /// <summary>
        /// Adds one, or creates the layer's entry at 1, then notifies.
        /// </summary>
        private void incrementGetRegionListShapesActiveCount(int layerID)
        {
            if (GetRegionListShapesCountByLayer.ContainsKey(layerID))
            {
                GetRegionListShapesCountByLayer[layerID] = GetRegionListShapesCountByLayer[layerID] + 1;

            }
            else
            {
                GetRegionListShapesCountByLayer.Add(layerID, 1);

            }



            NotifyPropertyChanged("GetRegionListShapesRequestActiveCount");
        }

        /// <summary>
        /// Subtracts one and deletes the entry at zero; a missing entry is logged.
        /// </summary>
        private void decrementGetRegionListShapesActiveCount(int layerID)
        {
            if (GetRegionListShapesCountByLayer.ContainsKey(layerID))
            {
                GetRegionListShapesCountByLayer[layerID] = GetRegionListShapesCountByLayer[layerID] - 1;

                if (GetRegionListShapesCountByLayer[layerID] == 0)
                {
                    GetRegionListShapesCountByLayer.Remove(layerID);
                }
            }
            else
            {
                Log.HandleInternalError("Error decrementing count of pending GetRegionListShapes requests, current count not found");
            }

            NotifyPropertyChanged("GetRegionListShapesRequestActiveCount");
        }

        /// <summary>
        /// Returns zero for a layer without an entry.
        /// </summary>
        private int GetRegionListShapesCount(int layerID)
        {
            if (GetRegionListShapesCountByLayer.ContainsKey(layerID))
            {
                return GetRegionListShapesCountByLayer[layerID];
            }
            else
            {
                return 0;
            }
        }




        /// <summary>
        /// Number of layers holding a parked shapes request.
        /// </summary>
        public int GetRegionListShapesRequestPendingCount
        {
            get
            {
                return pendingGetRegionListShapesRequests.Count;
            }
        }

        /// <summary>
        /// Insert-or-overwrite keeps only the newest parked request per layer.
        /// </summary>
        private void addGetRegionListShapesPendingRequest(int layerID, PendingGetRegionListShapesRequest pendingRequest)
        {
            if (pendingGetRegionListShapesRequests.ContainsKey(layerID))
            {
                pendingGetRegionListShapesRequests[layerID] = pendingRequest;
            }
            else
            {
                pendingGetRegionListShapesRequests.Add(layerID, pendingRequest);
            }
            NotifyPropertyChanged("GetRegionListShapesRequestPendingCount");

        }

        /// <summary>
        /// Removes and returns the parked request, or logs and returns a new empty request when
        /// none is stored.
        /// </summary>
        private PendingGetRegionListShapesRequest removeGetRegionListShapesPendingRequest(int layerID)
        {
            if (pendingGetRegionListShapesRequests.ContainsKey(layerID))
            {
                PendingGetRegionListShapesRequest pendingRequest = pendingGetRegionListShapesRequests[layerID];
                pendingGetRegionListShapesRequests.Remove(layerID);

                NotifyPropertyChanged("GetRegionListShapesRequestPendingCount");

                return pendingRequest;
            }
            else
            {
                Log.HandleInternalError("Error decrementing count of pending GetRegionListShapes requests, current count not found");
                return new PendingGetRegionListShapesRequest();
            }
        }

        private bool IsGetRegionListShapesPendingRequest(int layerID)
        {
            if (pendingGetRegionListShapesRequests.ContainsKey(layerID))
            {
                return true;
            }
            else
            {
                return false;
            }
        }





        #region GetLayerDataDictionariesCompleted Event
        /// <summary>
        /// Static event carrying layer data dictionaries.
        /// </summary>
        public static event ServiceDALGetLayerDataDictionariesCompletedEventHandler GetLayerDataDictionariesCompleted;

        /// <summary>
        /// Starts the data dictionary call; ServiceGetLayerDataDictionaries checks the result and
        /// raises the static event.
        /// </summary>
        public void GetLayerDataDictionaries()
        {
            try
            {
                    DistrBldrClient client = new DistrBldrClient(_relativeBindingName);
                client.GetLayerDataDictionaryCompleted +=
                    ServiceGetLayerDataDictionaries;
                client.GetLayerDataDictionaryAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Raises the event only when both error checks return false.
        /// </summary>
        private void ServiceGetLayerDataDictionaries(
            object sender, GetLayerDataDictionaryCompletedEventArgs args)
        {

            if (!Log.HandleException(args.Error) && !IsError("GetLayersCompleted", args.Error, args.Result, args.Result.errorMessage))
            {
                RaiseGetLayerDataDictionariesCompleted(this, args.Result);
            }
        }


        /// <summary>
        /// Throws when nobody is subscribed.
        /// </summary>
        private static void RaiseGetLayerDataDictionariesCompleted(object sender, DataDictionarySTO sto)
        {
            if (GetLayerDataDictionariesCompleted != null)
            {
                GetLayerDataDictionariesCompleted(sto);
            }
            else
            {
                throw new NotImplementedException("No Subscribers to ServiceDALGetLayerDataDictionariesCompleted Event");
            }
        }
        #endregion


    }
}
