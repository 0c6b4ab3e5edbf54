/*
 * A dialog model for batch PDF output that wraps a BatchPdfDlgView and exposes a title and a file
 * name root. Each of these raises a change notification only when its value actually changes. The
 * view is created with the object and handed to the base InitializeDlgWindow along with the
 * caller's handler and panel.
 */
using System;
using System.Windows;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.DataService;
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public class BatchPdfDlg : _BaseDlg
    {
        #region private vars
        BatchPdfDlgView dlgWindow = new BatchPdfDlgView();

        #endregion
        #region constructors;
        /// <summary>
        /// Constructor
        /// </summary>
        public BatchPdfDlg(System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler,
            StackPanel childWindowStackPanel, string title)
        {
            // A null title is stored as an empty string, so the title property never holds null
            // after construction.
            if (null == title)
            {
                title = String.Empty;
            }

            this.title = title;

            InitializeDlgWindow(propertyChangedEventHandler, childWindowStackPanel, dlgWindow);
        }

        private string _title = "";
        public string title
        {
            get
            {
                return _title;
            }
            set
            {
                // Equal values are ignored, so assigning the same title again raises no
                // notification.
                if (_title != value)
                {
                    _title = value;
                    NotifyPropertyChanged("title");
                }
            }
        }

        private string _fileNameRoot = "";
        public string fileNameRoot
        {
            get
            {
                return _fileNameRoot;
            }
            set
            {
                if (_fileNameRoot != value)
                {
                    _fileNameRoot = value;
                    NotifyPropertyChanged("fileNameRoot");
                }
            }
        }
        #endregion
    }
}
