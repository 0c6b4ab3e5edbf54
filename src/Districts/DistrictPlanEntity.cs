/*
 * Holds the four editable values of a district plan as bindable properties. Each setter stores a
 * new value and raises PropertyChanged with the property's own name, but only when the value
 * differs from the stored one, so writing back the same value raises nothing. EndEdit raises the
 * event for all four names whether or not they changed, so every bound view re-reads the current
 * values.
 */
using System;
using System.ComponentModel;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    /// <summary>
    /// The editable description of a district plan (name, description, type, number of districts) that the plan info dialog binds to
    /// </summary>
    public class DistrictPlanEntity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises nothing when no handler is subscribed. The name is a literal string that must
        /// match the property exactly, as the setters and EndEdit spell it, or bindings will not
        /// refresh.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _planName = "";
        public string planName
        {
            get { return this._planName; }
            set
            {
                // Strings compare by value here, so setting the same text again, such as "" over
                // "", raises no event.
                if (this._planName != value)
                {
                    this._planName = value;
                    NotifyPropertyChanged("planName");
                }
            }
        }

        private string _planDescription = "";
        public string planDescription
        {
            get { return this._planDescription; }
            set
            {
                if (this._planDescription != value)
                {
                    this._planDescription = value;
                    NotifyPropertyChanged("planDescription");
                }
            }
        }

        private string _planType = "";
        public string planType
        {
            get { return this._planType; }
            set
            {
                if (this._planType != value)
                {
                    this._planType = value;
                    NotifyPropertyChanged("planType");
                }
            }
        }

        /// <summary>
        /// Starts at 0. No range check is made, so any int, negative included, is stored and
        /// announced.
        /// </summary>
        private int _numberOfDistricts = 0;
        public int numberOfDistricts
        {
            get { return this._numberOfDistricts; }
            set
            {
                if (this._numberOfDistricts != value)
                {
                    this._numberOfDistricts = value;
                    NotifyPropertyChanged("numberOfDistricts");
                }
            }
        }

        /// <summary>
        /// ends the edit: the bound views show the values as they now stand
        /// </summary>
        public void EndEdit()
        {
            // Unlike the setters, these four events are raised unconditionally, so bound views
            // refresh even when no setter fired.
            NotifyPropertyChanged("planName");
            NotifyPropertyChanged("planDescription");
            NotifyPropertyChanged("planType");
            NotifyPropertyChanged("numberOfDistricts");
        }
    }
}
