/*
 * Holds the layer data dictionaries fetched from the service in a static instance. Constructing it
 * registers a handler on the static ServiceDAL completion event and starts the request. When the
 * handler receives the result, it stores the list and sets the completion flag to true. That
 * raises PropertyChanged, which tells listeners that lookups through GetDictionaryIDInfo can
 * begin.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.MapShapes;
using System.ComponentModel;
using PelvoZa.libSvOpenDistricts.DataService;

namespace PelvoZa.libSvOpenDistricts.DataDictionary
{
    /// <summary>
    /// Used to hold the dataDictionairies that will in turn be tied to the datagrids
    /// in order to turn IDs into english strings
    /// </summary>
    public class LayersDataDictionary : INotifyPropertyChanged
    {
        #region private vars
        /// <summary>
        /// Set by each constructor call, so the static members use the most recently built
        /// instance.
        /// </summary>
        private static LayersDataDictionary _layersDataDictionaryInstance;
        #endregion

        #region lists
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        ObservableCollection<DataDictionaryDTO> layersDataDictionaryList;

        public static LayersDataDictionary layersDataDictionaryInstance
        {
            get { return _layersDataDictionaryInstance; }
        }

        /// <summary>
        /// Returns the first entry with the given dictionaryID. Call it only after the load has
        /// completed: before that the list is null, and First throws when no entry matches.
        /// </summary>
        public static DataDictionaryDTO GetDictionaryIDInfo(int layerID, int dictionaryID)
        {
            return _layersDataDictionaryInstance.layersDataDictionaryList.
                Where(dict => dict.dictionaryID == dictionaryID).First();
        }

        bool _isLayersDataDictionaryInitializeCompleted = false;

        /// <summary>
        /// Get/Set LayersDataDictionary, note setting to "true" will notify any listeners
        /// </summary>
        public bool isLayersDataDictionaryInitializeCompleted
        {
            get { return _isLayersDataDictionaryInitializeCompleted; }
            // Notifies only on a change to true; resetting to false updates the field without any
            // notification.
            set
            {
                if (_isLayersDataDictionaryInitializeCompleted != value)
                {
                    _isLayersDataDictionaryInitializeCompleted = value;
                    if (true == value)
                    {
                        NotifyPropertyChanged("isLayersDataDictionaryInitializeCompleted");
                    }
                }
            }
        }
        #endregion

        public LayersDataDictionary(ServiceDAL serviceDAL)
        {
            _layersDataDictionaryInstance = this;

            ServiceDAL.GetLayerDataDictionariesCompleted += new ServiceDALGetLayerDataDictionariesCompletedEventHandler(OnServiceDALGetLayerDataDictionariesCompleted);

            serviceDAL.GetLayerDataDictionaries();

        }

        /// <summary>
        /// Called when the service returns the layer data dictionaries
        /// </summary>
        /// <param name="sto"></param>
        public void OnServiceDALGetLayerDataDictionariesCompleted(DataDictionarySTO sto)
        {
            // The list is assigned before the flag, so a listener reacting to the notification
            // already sees the data.
            layersDataDictionaryList = sto.dictionary;

            isLayersDataDictionaryInitializeCompleted = true;
        }
    }



}
