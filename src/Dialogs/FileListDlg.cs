/*
 * Backs a file-picker dialog whose view is created with the object and handed to the base class in
 * the constructor. Its bindable properties raise change notifications through the base class. The
 * list of FileInfoDTO entries and the selected index drive the rest: setting the index also sets
 * selectedFileName, and selectedFileInfo is worked out from the index on each read.
 */
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public class FileListDlg : _BaseDlg
    {
        private FileListDlgView dlgWindow = new FileListDlgView();
        private string _title = "File List";
        private ObservableCollection<FileInfoDTO> _fileNameList = new ObservableCollection<FileInfoDTO>();
        /// <summary>
        /// -1 means nothing is selected at start, so selectedFileName stays empty and
        /// selectedFileInfo returns null.
        /// </summary>
        private int _fileNameListSelectedIndex = -1;
        private string _selectedFileName = "";
        
        public FileListDlg(PropertyChangedEventHandler propertyChangedEventHandler, StackPanel childWindowStackPanel)
        {
            InitializeDlgWindow(propertyChangedEventHandler, childWindowStackPanel, dlgWindow);
        }

        public string title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    NotifyPropertyChanged("title");
                }
            }
        }

        public ObservableCollection<FileInfoDTO> fileNameList
        {
            get { return _fileNameList; }
            // Replacing the list leaves the selected index and selectedFileName untouched; they
            // keep their old values until the index is set again.
            set
            {
                _fileNameList = value;
                NotifyPropertyChanged("fileNameList");
            }
        }

        public int fileNameListSelectedIndex
        {
            get { return _fileNameListSelectedIndex; }
            set
            {
                // Only a real change updates the name and notifies. An index below 0 or at least
                // Count clears the name: with three files, index -1 or 3 gives an empty string and
                // index 2 gives the third file's name. selectedFileName is notified before the
                // index itself.
                if (_fileNameListSelectedIndex != value)
                {
                    _fileNameListSelectedIndex = value;
                    if (_fileNameListSelectedIndex < 0 |
                        _fileNameListSelectedIndex >
                        _fileNameList.Count - 1)
                    {
                        selectedFileName = "";
                    }
                    else
                    {
                        selectedFileName = _fileNameList[fileNameListSelectedIndex].fileName;
                    }
                    NotifyPropertyChanged("fileNameListSelectedIndex");
                }
            }
        }

        public string selectedFileName
        {
            get { return _selectedFileName; }
            set
            {
                if (_selectedFileName != value)
                {
                    _selectedFileName = value;
                    NotifyPropertyChanged("selectedFileName");
                }
            }
        }

        public FileInfoDTO selectedFileInfo
        {
            get
            {
                // null when no file is selected
                if (fileNameListSelectedIndex < 0 | fileNameListSelectedIndex > fileNameList.Count - 1)
                {
                    return null;
                }
                return fileNameList[fileNameListSelectedIndex];
            }
        }

        /// <summary>
        /// Always enabled, so OK can be pressed with no selection; code reading the result should
        /// check selectedFileInfo for null.
        /// </summary>
        public override bool CmdOKCanExecute(object parameter)
        {
            return true;
        }
    }
}
