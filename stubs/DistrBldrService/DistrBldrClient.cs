// Replaces the DistrBldr WCF service: its generated client (event-based async pattern). Each XxxAsync call
// posts the server's work (DistrBldrServer) through the dispatcher and raises XxxCompleted from there; a
// failure in the server's work arrives as Error, as WCF delivers a fault.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    public class DistrBldrClient
    {
        /// <summary>
        /// The endpoint configuration name is ignored and no channel is built here, whereas a
        /// generated WCF client uses the name to pick its endpoint from the client configuration
        /// and throws when no endpoint has that name.
        /// </summary>
        public DistrBldrClient(string endpointConfigurationName)
        {
        }

        #region Events
        public event EventHandler<StartupGetCensusGeometryCompletedEventArgs> StartupGetCensusGeometryCompleted;
        public event EventHandler<StartupGetLayersCompletedEventArgs> StartupGetLayersCompleted;
        public event EventHandler<StartupGetDistrictPlanTypesCompletedEventArgs> StartupGetDistrictPlanTypesCompleted;
        public event EventHandler<GetDistrictShapeCompletedEventArgs> GetDistrictShapeCompleted;
        public event EventHandler<GetRegionIDsInViewCompletedEventArgs> GetRegionIDsInViewCompleted;
        public event EventHandler<GetCloudFileInfoCompletedEventArgs> GetCloudFileInfoCompleted;
        public event EventHandler<GetCloudFileCompletedEventArgs> GetCloudFileCompleted;
        public event EventHandler<GetRegionShapesInViewCompletedEventArgs> GetRegionShapesInViewCompleted;
        public event EventHandler<GetDistrictShapeClippedCompletedEventArgs> GetDistrictShapeClippedCompleted;
        public event EventHandler<GetDistrictDataSummaryCompletedEventArgs> GetDistrictDataSummaryCompleted;
        public event EventHandler<GetShapeUogIDsCompletedEventArgs> GetShapeUogIDsCompleted;
        public event EventHandler<GetACSReportDefinitionCompletedEventArgs> GetACSReportDefinitionCompleted;
        public event EventHandler<GetACSDistrictDataSummaryCompletedEventArgs> GetACSDistrictDataSummaryCompleted;
        public event EventHandler<GetRegionDataListCompletedEventArgs> GetRegionDataListCompleted;
        public event EventHandler<GetRegionListDataCompletedEventArgs> GetRegionListDataCompleted;
        public event EventHandler<GetRegionListShapesCompletedEventArgs> GetRegionListShapesCompleted;
        public event EventHandler<GetLayerDataDictionaryCompletedEventArgs> GetLayerDataDictionaryCompleted;
        #endregion

        #region Operations
        /// <summary>
        /// Only GetRegionIDsInViewAsync and GetRegionListShapesAsync take a userState in this stub,
        /// while a generated client offers every XxxAsync operation both with and without a
        /// userState argument.
        /// </summary>
        public void StartupGetCensusGeometryAsync(DateTime fileDate)
        {
            Post(() => DistrBldrServer.StartupGetCensusGeometry(fileDate),
                (r, e) => Raise(StartupGetCensusGeometryCompleted, new StartupGetCensusGeometryCompletedEventArgs(r, e)));
        }

        public void StartupGetLayersAsync()
        {
            Post(() => DistrBldrServer.StartupGetLayers(),
                (r, e) => Raise(StartupGetLayersCompleted, new StartupGetLayersCompletedEventArgs(r, e)));
        }

        public void StartupGetDistrictPlanTypesAsync(DateTime fileDate)
        {
            Post(() => DistrBldrServer.StartupGetDistrictPlanTypes(fileDate),
                (r, e) => Raise(StartupGetDistrictPlanTypesCompleted, new StartupGetDistrictPlanTypesCompletedEventArgs(r, e)));
        }

        public void GetDistrictShapeAsync(byte[] compressedShapeUogIDList, int districtID)
        {
            Post(() => DistrBldrServer.GetDistrictShape(compressedShapeUogIDList, districtID),
                (r, e) => Raise(GetDistrictShapeCompleted, new GetDistrictShapeCompletedEventArgs(r, e)));
        }

        public void GetRegionIDsInViewAsync(int layerID, double north, double east, double south, double west, object userState = null)
        {
            Post(() => DistrBldrServer.GetRegionIDsInView(layerID, north, east, south, west),
                (r, e) => Raise(GetRegionIDsInViewCompleted, new GetRegionIDsInViewCompletedEventArgs(r, e, userState)));
        }

        public void GetCloudFileInfoAsync(string directoryName)
        {
            Post(() => DistrBldrServer.GetCloudFileInfo(directoryName),
                (r, e) => Raise(GetCloudFileInfoCompleted, new GetCloudFileInfoCompletedEventArgs(r, e)));
        }

        public void GetCloudFileAsync(FileInfoDTO fileInfo)
        {
            Post(() => DistrBldrServer.GetCloudFile(fileInfo),
                (r, e) => Raise(GetCloudFileCompleted, new GetCloudFileCompletedEventArgs(r, e)));
        }

        public void GetRegionShapesInViewAsync(RegionShapesInViewSTO sto)
        {
            Post(() => DistrBldrServer.GetRegionShapesInView(sto),
                (r, e) => Raise(GetRegionShapesInViewCompleted, new GetRegionShapesInViewCompletedEventArgs(r, e)));
        }

        public void GetDistrictShapeClippedAsync(DistrictShapeClippedSTO sto)
        {
            Post(() => DistrBldrServer.GetDistrictShapeClipped(sto),
                (r, e) => Raise(GetDistrictShapeClippedCompleted, new GetDistrictShapeClippedCompletedEventArgs(r, e)));
        }

        public void GetDistrictDataSummaryAsync(int districtID, byte[] compressedShapeUogIDList, string sourceLayerIDList, string dictionaryIDList)
        {
            Post(() => DistrBldrServer.GetDistrictDataSummary(districtID, compressedShapeUogIDList, sourceLayerIDList, dictionaryIDList),
                (r, e) => Raise(GetDistrictDataSummaryCompleted, new GetDistrictDataSummaryCompletedEventArgs(r, e)));
        }

        public void GetShapeUogIDsAsync(string wkt, int buildingLayerID, int districtID)
        {
            Post(() => DistrBldrServer.GetShapeUogIDs(wkt, buildingLayerID, districtID),
                (r, e) => Raise(GetShapeUogIDsCompleted, new GetShapeUogIDsCompletedEventArgs(r, e)));
        }

        public void GetACSReportDefinitionAsync()
        {
            Post(() => DistrBldrServer.GetLayerDataDictionary(),
                (r, e) => Raise(GetACSReportDefinitionCompleted, new GetACSReportDefinitionCompletedEventArgs(r, e)));
        }

        public void GetACSDistrictDataSummaryAsync(int districtID, byte[] compressedRegionIDList, string sourceLayerID, string tableIDList)
        {
            Post(() => DistrBldrServer.GetACSDistrictDataSummary(districtID, compressedRegionIDList, sourceLayerID, tableIDList),
                (r, e) => Raise(GetACSDistrictDataSummaryCompleted, new GetACSDistrictDataSummaryCompletedEventArgs(r, e)));
        }

        public void GetRegionDataListAsync(int layerID, int regionID)
        {
            Post(() => DistrBldrServer.GetRegionDataList(layerID, regionID),
                (r, e) => Raise(GetRegionDataListCompleted, new GetRegionDataListCompletedEventArgs(r, e)));
        }

        public void GetRegionListDataAsync(int layerID, ObservableCollection<int> regionIDList, string layerIDList, string dictionaryIDList)
        {
            Post(() => DistrBldrServer.GetRegionListData(layerID, regionIDList, layerIDList, dictionaryIDList),
                (r, e) => Raise(GetRegionListDataCompleted, new GetRegionListDataCompletedEventArgs(r, e)));
        }

        public void GetRegionListShapesAsync(double zoomLevel, int layerID, ObservableCollection<int> regionIDList, object userState = null)
        {
            Post(() => DistrBldrServer.GetRegionListShapes(zoomLevel, layerID, regionIDList),
                (r, e) => Raise(GetRegionListShapesCompleted, new GetRegionListShapesCompletedEventArgs(r, e, userState)));
        }

        public void GetLayerDataDictionaryAsync()
        {
            Post(() => DistrBldrServer.GetLayerDataDictionary(),
                (r, e) => Raise(GetLayerDataDictionaryCompleted, new GetLayerDataDictionaryCompletedEventArgs(r, e)));
        }
        #endregion

        #region Dispatch
        /// <summary>
        /// Queues the server's work and its completion on the dispatcher, never running either inside the XxxAsync call
        /// </summary>
        private static void Post(Func<object> work, Action<object, Exception> complete)
        {
            // Both the server's work and the completion run on the UI thread in one queued call,
            // so a long computation holds up the UI, whereas a generated client sends the request
            // over the network and only raises XxxCompleted back on the caller's context.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                object result = null;
                Exception error = null;
                try
                {
                    result = work();
                }
                catch (Exception ex)
                {
                    // The exception thrown by the server's work reaches Error unchanged, where a
                    // real call reports a fault or communication exception from the channel
                    // instead.
                    error = ex;
                }
                complete(result, error);
            });
        }

        private void Raise<T>(EventHandler<T> handler, T args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }
        #endregion
    }

    #region Completed event arguments
    /// <summary>
    /// Generated-proxy style: reading Result when Error is set throws; UserState is the caller's, as given to XxxAsync
    /// </summary>
    public class DistrBldrCompletedEventArgs<TResult> : AsyncCompletedEventArgs
    {
        private object result;

        public DistrBldrCompletedEventArgs(object result, Exception error, object userState = null) : base(error, false, userState)
        {
            this.result = result;
        }

        public TResult Result
        {
            get
            {
                base.RaiseExceptionIfNecessary();
                return (TResult)result;
            }
        }
    }

    public class StartupGetCensusGeometryCompletedEventArgs : DistrBldrCompletedEventArgs<CensusGeometrySTO>
    { public StartupGetCensusGeometryCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class StartupGetLayersCompletedEventArgs : DistrBldrCompletedEventArgs<LayerSTO>
    { public StartupGetLayersCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class StartupGetDistrictPlanTypesCompletedEventArgs : DistrBldrCompletedEventArgs<DistrictPlanTypeSTO>
    { public StartupGetDistrictPlanTypesCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class GetDistrictShapeCompletedEventArgs : DistrBldrCompletedEventArgs<DistrictShapeSTO>
    { public GetDistrictShapeCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class GetRegionIDsInViewCompletedEventArgs : DistrBldrCompletedEventArgs<RegionIDsSTO>
    { public GetRegionIDsInViewCompletedEventArgs(object result, Exception error, object userState = null) : base(result, error, userState) { } }

    public class GetCloudFileInfoCompletedEventArgs : DistrBldrCompletedEventArgs<CloudFileInfoSTO>
    { public GetCloudFileInfoCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class GetCloudFileCompletedEventArgs : DistrBldrCompletedEventArgs<CloudFileSTO>
    { public GetCloudFileCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class GetRegionShapesInViewCompletedEventArgs : DistrBldrCompletedEventArgs<RegionShapesInViewSTO>
    { public GetRegionShapesInViewCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class GetDistrictShapeClippedCompletedEventArgs : DistrBldrCompletedEventArgs<DistrictShapeClippedSTO>
    { public GetDistrictShapeClippedCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class GetDistrictDataSummaryCompletedEventArgs : DistrBldrCompletedEventArgs<DistrictDataSummarySTO>
    { public GetDistrictDataSummaryCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class GetShapeUogIDsCompletedEventArgs : DistrBldrCompletedEventArgs<ShapeUogIDsSTO>
    { public GetShapeUogIDsCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class GetACSReportDefinitionCompletedEventArgs : DistrBldrCompletedEventArgs<DataDictionarySTO>
    { public GetACSReportDefinitionCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class GetACSDistrictDataSummaryCompletedEventArgs : DistrBldrCompletedEventArgs<DistrictDataSummarySTO>
    { public GetACSDistrictDataSummaryCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class GetRegionDataListCompletedEventArgs : DistrBldrCompletedEventArgs<RegionDataListSTO>
    { public GetRegionDataListCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class GetRegionListDataCompletedEventArgs : DistrBldrCompletedEventArgs<LayerRegionsDataSTO>
    { public GetRegionListDataCompletedEventArgs(object result, Exception error) : base(result, error) { } }

    public class GetRegionListShapesCompletedEventArgs : DistrBldrCompletedEventArgs<RegionsShapesSTO>
    { public GetRegionListShapesCompletedEventArgs(object result, Exception error, object userState = null) : base(result, error, userState) { } }

    public class GetLayerDataDictionaryCompletedEventArgs : DistrBldrCompletedEventArgs<DataDictionarySTO>
    { public GetLayerDataDictionaryCompletedEventArgs(object result, Exception error) : base(result, error) { } }
    #endregion
}
