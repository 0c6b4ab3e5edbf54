using System;
using System.Windows;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    // shared event code, to inform the bitbucket and/or the user interface of th epdf generation completion
    // event when the district plan PDF finishes being generated

    public delegate void PDFMapCompleteEventHandler(object sender, PDFMapCompleteEventArgs e);
    public class PDFMapCompleteEventArgs : EventArgs
    {
        private bool _isSuccess;
        public bool IsSuccess
        {
            get { return _isSuccess; }
            set { _isSuccess = value; }
        }

        public PDFMapCompleteEventArgs(bool success)
        {
            IsSuccess = success;
        }
    }

    public class PDFdocEvents
    {
        public static event PDFMapCompleteEventHandler PDFMapComplete;
        public static void RaisePDFMapComplete(object sender, bool success)
        {
            if (null != PDFMapComplete)
                PDFMapComplete(sender, new PDFMapCompleteEventArgs(success));
            else
            { 
                // none registered...
            }
        }

        // used to unsubscribe all callbacks on completion
        internal static void UnsubscribePDFMapComplete()
        {
            try
            {
                Delegate[] clientList = PDFMapComplete.GetInvocationList();
                foreach (var d in clientList)
                {
                    PDFMapComplete -= (PDFMapCompleteEventHandler)d;
                }
            }
            catch
            { 
                // don't care, just catch attempt to unsubscribe all if no subscriptions exist...
            }
        }
    }

}
