/*
 * Backs the criteria preferences dialog. It offers a list of dataset names and holds one chosen
 * name each for the summary grid, the region labels and the region fills. Reset loads the offered
 * names and then the current choices. Each setter raises PropertyChanged only on a real change,
 * which reaches the handler given to the constructor through InitializeDlgWindow.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    /// <summary>
    /// Chooses the criteria dataset of the summary grid, of the region labels and of the region fills
    /// </summary>
    public class PrefCustomizeCriteriaDlg : _BaseDlg
    {
        #region private vars
        /// <summary>
        /// The view is created together with the dialog, so the constructor can show it straight
        /// away.
        /// </summary>
        private PrefCustomizeCriteriaDlgView dlgWindow = new PrefCustomizeCriteriaDlgView();
        /// <summary>
        /// Empty until Reset supplies names; the choices below start as empty strings.
        /// </summary>
        private List<string> _datasetNames = new List<string>();
        private string _gridCriteriaDatasetName = "";
        private string _labelCriteriaDatasetName = "";
        private string _fillCriteriaDatasetName = "";
        #endregion

        #region constructors
        public PrefCustomizeCriteriaDlg(PropertyChangedEventHandler propertyChangedEventHandler, StackPanel childWindowStackPanel)
        {
            InitializeDlgWindow(propertyChangedEventHandler, childWindowStackPanel, dlgWindow);
        }
        #endregion

        /// <summary>
        /// Offers the dataset names and starts from the datasets now in use
        /// </summary>
        public void Reset(List<string> datasetNames, string gridCriteriaDatasetName, string labelCriteriaDatasetName, string fillCriteriaDatasetName)
        {
            // the names come first, so that the lists hold the choices set next
            this.datasetNames = datasetNames;
            // Each choice goes through its setter, so a name equal to the one already held raises
            // nothing.
            this.gridCriteriaDatasetName = gridCriteriaDatasetName;
            this.labelCriteriaDatasetName = labelCriteriaDatasetName;
            this.fillCriteriaDatasetName = fillCriteriaDatasetName;
        }

        #region Properties
        public List<string> datasetNames
        {
            get { return _datasetNames; }
            set
            {
                // Lists are compared by reference, so passing the same list instance again raises
                // no event even if its contents changed.
                if (_datasetNames != value)
                {
                    _datasetNames = value;
                    NotifyPropertyChanged("datasetNames");
                }
            }
        }

        public string gridCriteriaDatasetName
        {
            get { return _gridCriteriaDatasetName; }
            set
            {
                // Strings are compared by value, so assigning an equal name raises no event.
                if (_gridCriteriaDatasetName != value)
                {
                    _gridCriteriaDatasetName = value;
                    NotifyPropertyChanged("gridCriteriaDatasetName");
                }
            }
        }

        public string labelCriteriaDatasetName
        {
            get { return _labelCriteriaDatasetName; }
            set
            {
                if (_labelCriteriaDatasetName != value)
                {
                    _labelCriteriaDatasetName = value;
                    NotifyPropertyChanged("labelCriteriaDatasetName");
                }
            }
        }

        public string fillCriteriaDatasetName
        {
            get { return _fillCriteriaDatasetName; }
            set
            {
                if (_fillCriteriaDatasetName != value)
                {
                    _fillCriteriaDatasetName = value;
                    NotifyPropertyChanged("fillCriteriaDatasetName");
                }
            }
        }
        #endregion
    }
}
