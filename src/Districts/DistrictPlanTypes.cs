/*
 * Holds the district plan types fetched from a data service, which one is selected, and values
 * derived from that selection, and signals when loading has finished. The constructor records
 * itself as the static instance, subscribes to the static ServiceDAL completion event and starts
 * the request. The completion handler either unpacks fresh data and caches it in isolated storage,
 * or, when the service sends an empty payload, loads the cached copy. It then selects the first
 * type and raises the static initialized event, which also sets isInitializeComplete. Bindings
 * follow every change through PropertyChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using PelvoZa.libSvOpenDistricts.DataService;
using PelvoZa.libSvOpenDistricts.StorageIsolated;
using PelvoZa.ServiceConn.DistrBldrSvcRef;



namespace PelvoZa.libSvOpenDistricts.Districts
{
    public class DistrictPlanTypes : INotifyPropertyChanged
    {

        #region Event Code... Initialization Event Arguments
        /// <summary>
        /// Static, so it must have a subscriber before the service reply arrives; otherwise
        /// RaiseDistrictPlanTypesInitialized throws.
        /// </summary>
        public static event DistrictPlanTypesInitializedEventHandler DistrictPlanTypesInitialized;

        #region Event Code... District Plan Types Initialized
        /// <summary>
        /// Marks the static instance, which is the most recently constructed one, as complete, but
        /// only when someone is listening; sender is not used.
        /// </summary>
        private static void RaiseDistrictPlanTypesInitialized(object sender)
        {
            if (DistrictPlanTypesInitialized != null)
            {
                _districtPlanTypesInstance.isInitializeComplete = true;
                DistrictPlanTypesInitialized();
            }
            else
            {
                // This runs after the handler's try/catch, so it is not caught there and leaves
                // the completion handler.
                throw new NotImplementedException("No Subscribers to DistrictPlanTypesInitialized Event");
            }
        }
        #endregion


        #endregion


        #region INotifyPropertyChanged members
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion



        #region districtPlanTypeList Property
        private bool _isInitializeComplete = false;

        /// <summary>
        /// Becomes true through RaiseDistrictPlanTypesInitialized, including after a failed load,
        /// so listeners should also check isInitializeError.
        /// </summary>
        public bool isInitializeComplete
        {
            get { return _isInitializeComplete; }
            set
            {
                if (_isInitializeComplete != value)
                {
                    _isInitializeComplete = value;
                    NotifyPropertyChanged("isInitializeComplete");
                }
            }
        }

        private bool _isInitializeError = false;

        public bool isInitializeError
        {
            get { return _isInitializeError; }
            set
            {
                if (_isInitializeError != value)
                {
                    _isInitializeError = value;
                    NotifyPropertyChanged("isInitializeError");
                }
            }
        }

        /// <summary>
        /// Overwritten by every constructor; the last DistrictPlanTypes built is the one the
        /// initialized event marks complete.
        /// </summary>
        private static DistrictPlanTypes _districtPlanTypesInstance;

        public static DistrictPlanTypes districtPlanTypesInstance
        {
            get { return _districtPlanTypesInstance; }
        }

        /// <summary>
        /// -1 means nothing is selected; the completion handler sets it to 0 once data is in.
        /// </summary>
        private int _districtPlanTypeSelectedIndex = -1;

        public int districtPlanTypeSelectedIndex
        {
            get { return _districtPlanTypeSelectedIndex; }
            set
            {
                // Setting the same value does nothing, so the district count is not recomputed
                // even if the list underneath has been replaced.
                if (_districtPlanTypeSelectedIndex != value)
                {
                    _districtPlanTypeSelectedIndex = value;
                    // Reset first so an out-of-range index or a null entry leaves the count at 0;
                    // for example, index 2 in a two-item list gives 0.
                    districtPlanTypeDistrictCount = 0;
                    if (value >= 0 && value < districtPlanTypeList.Count)
                    {
                        if (districtPlanTypeList[value] != null)
                        {
                            districtPlanTypeDistrictCount = districtPlanTypeList[value].districtCount;
                        }
                    }

                    NotifyPropertyChanged("districtPlanTypeSelectedIndex");
                    // The display name is computed from the index, so it is notified here rather
                    // than in a setter of its own.
                    NotifyPropertyChanged("districtPlanTypeDisplayName");
                }
            }
        }

        /// <summary>
        /// This is technically a dependent property from _districtPlanTypeSelectedIndex that's why we just send a Notify Property Change
        /// and nothing is done to change _districtPlanTypeSelectedIndex since this updates off of it!
        /// </summary>
        public String districtPlanTypeDisplayName
        {
            get
            {
                if (_districtPlanTypeList == null)
                {
                    return "District Plan Type";
                }
                else
                {
                    // Any index outside the list, such as -1 before loading, gives the default
                    // text; index 1 whose entry has displayName "X" gives "(X)".
                    if (_districtPlanTypeSelectedIndex < 0 | _districtPlanTypeSelectedIndex > _districtPlanTypeList.Count - 1)
                    {
                        return "District Plan Type";
                    }
                    else
                    {
                        return "(" + _districtPlanTypeList[_districtPlanTypeSelectedIndex].displayName + ")";
                    }
                }
            }
        }


        private ObservableCollection<DistrictPlanTypeDTO> _districtPlanTypeList = new ObservableCollection<DistrictPlanTypeDTO>();

        public ObservableCollection<DistrictPlanTypeDTO> districtPlanTypeList
        {
            get { return _districtPlanTypeList; }
            set
            {
                if (_districtPlanTypeList != value)
                {
                    _districtPlanTypeList = value;
                    NotifyPropertyChanged("districtPlanTypeList");
                }
            }
        }


        private int _districtPlanTypeDistrictCount = 0;

        public int districtPlanTypeDistrictCount
        {
            get { return _districtPlanTypeDistrictCount; }
            set
            {
                if (_districtPlanTypeDistrictCount != value)
                {
                    _districtPlanTypeDistrictCount = value;
                    NotifyPropertyChanged("districtPlanTypeDistrictCount");
                }
            }
        }

        /// <summary>
        /// Indexes directly, so it needs a valid selection; with the index at -1 or past the end
        /// the collection throws.
        /// </summary>
        public String selectedDistrictPlanTypeID
        {
            get { return districtPlanTypeList[districtPlanTypeSelectedIndex].districtPlanTypeID; }
        }

        public String selectedDistrictPlanTypeDisplayName
        {
            get { return districtPlanTypeList[districtPlanTypeSelectedIndex].displayName; }
        }

        #endregion




        #region Constructor
        public DistrictPlanTypes(ServiceDAL serviceDAL)
        {
            // Set before the request starts so RaiseDistrictPlanTypesInitialized has an instance
            // to mark complete.
            _districtPlanTypesInstance = this;
            
            // Subscribes to the static ServiceDAL event, not to the instance passed in; each new
            // DistrictPlanTypes adds another handler.
            ServiceDAL.GetDistrictPlanTypeCompleted += OnServiceDALGetDistrictPlanTypesCompleted;
            // Starts the request; the result comes back through
            // OnServiceDALGetDistrictPlanTypesCompleted.
            serviceDAL.GetDistrictPlanTypes();
        }

        #region Service Handlers

        private void OnServiceDALGetDistrictPlanTypesCompleted(DistrictPlanTypeSTO sto)
        {
            try
            {
                // get the data from the service if it is newer than the isolated storage version.
                if (sto.packedDataList.Length > 0)
                {
                    // A non-empty payload is decompressed and deserialized, and its items are then
                    // copied into the existing collection with Clear and Add, so bindings keep the
                    // same collection instance.
                    byte[] uncompressedByteArray = libSvCommonUtilities.CompressionManager.DecompressToByteArray(sto.packedDataList);
                    var districtPlanTypeListDTO = 
                        (DistrictPlanTypeListDTO)
                        libSvUtilities.SerializationManager.Deserialize(typeof (DistrictPlanTypeListDTO),
                                                                   uncompressedByteArray);
                    districtPlanTypeList.Clear();
                    foreach (var districtPlanType in districtPlanTypeListDTO.districtPlanTypeList.Select(districtPlanType => districtPlanType))
                    {
                        districtPlanTypeList.Add(districtPlanType);
                    }
                    // Caches the new list, compressed, for starts where the service sends an empty
                    // payload.
                    IsolatedStorageHelper.SaveDistrictPlanTypes(this.districtPlanTypeList);
                }
                else
                {
                    try
                    {
                        // An empty payload means the cached copy is used; this replaces the
                        // collection instance and raises a districtPlanTypeList change.
                        districtPlanTypeList = IsolatedStorageHelper.LoadDistrictPlanTypes();
                    }
                    catch (Exception e)
                    {
                        // Deletes the unreadable cache before rethrowing, so a later start does
                        // not hit it again; the rethrow lands in the outer catch.
                        IsolatedStorageHelper.DeleteDistrictPlanTypes();
                        throw e;
                    }
                }
                // Selects the first type, which fills in the district count and display name; with
                // an empty list, index 0 is out of range, so the count stays 0 and the name is the
                // default.
                districtPlanTypeSelectedIndex = 0;
            }
            catch (Exception e)
            {
                // On any failure the error flag is set and a message is shown, but the initialized
                // event below is still raised.
                isInitializeError = true;
                MessageBox.Show("There was an error loading the DistrictPlanTypes.  Please refresh the page to restart");
            }
            RaiseDistrictPlanTypesInitialized(this);
        }

        /// <summary>
        /// Linear scan that returns an empty string when no ID matches; if IDs repeat, the last
        /// match wins.
        /// </summary>
        public String GetDistrictPlanTypeNameFromID(String districtPlanTypeID)
        {
            String districtPlanTypeName = "";
            foreach (DistrictPlanTypeDTO districtPlanType in districtPlanTypeList)
            {
                if (districtPlanType.districtPlanTypeID == districtPlanTypeID)
                {
                    districtPlanTypeName = districtPlanType.displayName;
                }
            }
            return districtPlanTypeName;
        }

        #endregion
        #endregion


    }
}
