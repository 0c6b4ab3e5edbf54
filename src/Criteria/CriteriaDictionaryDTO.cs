/*
 * Holds one criteria entry made of a layer ID, a dictionary ID and a min/max range, and raises
 * PropertyChanged with the property's name whenever a setter receives a different value. A handler
 * passed to the constructor is attached only after layerID and dictionaryID are assigned, so those
 * first assignments notify no one. min and max start at 0 and change only through their setters.
 */
using System;
using System.ComponentModel;

using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.Criteria
{
    public class CriteriaDictionaryDTO:INotifyPropertyChanged
    {

        // The following section is what raises the event when the value of a property changes.
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String propertyName)
        {
            // With no subscriber the event field is null, so the check stops the event being
            // raised on nothing.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // Implement a declaration and get and set for each Database field
        private int _layerID = 0;
        private int _dictionaryID = 0;
        private int _min = 0;
        private int _max = 0;

        public CriteriaDictionaryDTO(int iLayerID, int iDictionaryID, PropertyChangedEventHandler handler)
        {
            layerID = iLayerID;
            dictionaryID = iDictionaryID;
            if (null != handler) { this.PropertyChanged += handler; }
        }

        public int layerID { 
            get { return this._layerID; }
                // An equal value returns without notifying, so assigning the current ID again
                // raises no event; the other three setters follow the same rule.
                set { if (this._layerID != value) {
                this._layerID = value;
                NotifyPropertyChanged("layerID"); }
        }}

        public int dictionaryID { get { return this._dictionaryID; }
            set { if (this._dictionaryID != value) {
                this._dictionaryID = value;
                NotifyPropertyChanged("dictionaryID"); }
        }}

        public int min { get { return this._min; }
            set { if (this._min != value) {
                this._min = value;
                NotifyPropertyChanged("min"); }
        }}

        public int max { get { return this._max; }
            set { if (this._max != value) {
                this._max = value;
                NotifyPropertyChanged("max"); }
        }}


    }
}
