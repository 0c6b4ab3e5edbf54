/*
 * Saves a string or byte array to the site's isolated storage, asking the user for more quota when
 * space is short. SaveToIsolatedStorageWithDialog compares the data size with free space. It
 * either saves at once through IsolatedStorageManager or opens an
 * IsolatedStorageIncreaseDialogWindow that carries everything needed to save later. When that
 * window closes, the handler grows the quota by the data size and saves, or raises the static
 * completed event if the user declined.
 */
using System;
using System.IO.IsolatedStorage;

using System.Windows;

namespace PelvoZa.libSvOpenDistricts.StorageIsolated
{
    public class IsolatedStorageIncreaseDialog
    {
        const long additionalSpaceMultiplier = 1;
        /// <summary>
        /// Static, so one subscription hears completions from every instance.
        /// </summary>
        public static event IsolatedStorageDialogCompletedHandler IsolatedStorageDialogCompleted;

        public static void RaiseIsolatedStorageDialogCompleted(Object sender)
        {
            if (IsolatedStorageDialogCompleted != null)
            {
                IsolatedStorageDialogCompleted(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Saves data to a file to Isolated Storage - Silverlight
        /// Usage: int userResponse = SaveToIsolatedStorageWithDialog(fileDirectory, fileName, false, null, data_binary);
        /// fileDirectory must be like: districtLive/planMyPlan/0_tract    -  no leading or trailing slash
        /// </summary>
        public void SaveToIsolatedStorageWithDialog(string fileDirectory, string fileName, bool isFileDataString, string fileDataString, Byte[] fileData)
        {
            // A string save overwrites fileData with the string's bytes, so callers may pass null
            // for fileData. A byte save ignores fileDataString but needs fileData to be non-null,
            // because its Length is read.
            if (isFileDataString)
            {
                fileData = System.Text.Encoding.UTF8.GetBytes(fileDataString);  // the bytes the string save writes, for the space it needs
            }
            using (IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForSite())
            {
                long dataLength = fileData.Length;
                long userStoreAvailableSpace = userStore.AvailableFreeSpace;
                // check to see if you need more space
                if (userStoreAvailableSpace <= dataLength)
                {
                    // Reached when free space is at most the data size, equality included. The
                    // window is handed every argument, so the Closed handler can save later
                    // without this call's locals.
                    IsolatedStorageIncreaseDialogWindow isolatedStrgIncreaseWindow = new IsolatedStorageIncreaseDialogWindow();
                    isolatedStrgIncreaseWindow.fileName = fileName;
                    isolatedStrgIncreaseWindow.isFileDataString = isFileDataString;
                    isolatedStrgIncreaseWindow.fileDataString = fileDataString;
                    isolatedStrgIncreaseWindow.fileData = fileData;
                    isolatedStrgIncreaseWindow.fileDirectory = fileDirectory;
                    // The size is shown in thousands of bytes using integer division: 2,500 bytes
                    // reads as 2 K, and anything under 1,000 reads as 0 K.
                    isolatedStrgIncreaseWindow.Title = "Request to Increase Local Storage by " + (fileData.Length / 1000) + " K bytes";
                    isolatedStrgIncreaseWindow.Show();
                    // Nothing more happens in this call on this branch; the save moves to the
                    // Closed handler.
                    isolatedStrgIncreaseWindow.Closed += new EventHandler(onIncreaseIsolatedStrgDlgClosedEventHandler);
                }
                else
                {
                    // save the file
                    bool isSaved = false;
                    if (isFileDataString)
                    {
                        isSaved = IsolatedStorageManager.SaveData(fileDataString, fileDirectory, fileName);
                    }
                    else
                    {
                        isSaved = IsolatedStorageManager.SaveData(fileData, fileDirectory, fileName);
                    }
                    // A failed save is reported only through a message box; the caller gets
                    // nothing back.
                    if (false == isSaved )
                    {
                        MessageBox.Show("Sorry, save failed");
                    }
                }
                userStore.Dispose();
            }
        }

        private void onIncreaseIsolatedStrgDlgClosedEventHandler(Object sender, EventArgs e)
        {
            IsolatedStorageIncreaseDialogWindow isolatedStrgIncreaseWindow = (IsolatedStorageIncreaseDialogWindow)sender;
            // Unhooked first, so this window cannot call the handler again.
            isolatedStrgIncreaseWindow.Closed -= new EventHandler(onIncreaseIsolatedStrgDlgClosedEventHandler);

            // DialogResult must be set before the window closes, because Value on a null nullable
            // throws InvalidOperationException.
            bool userResponse = isolatedStrgIncreaseWindow.DialogResult.Value;
            if (userResponse)
            {
                using (IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForSite())
                {
                    try
                    {
                        // The new quota is the current quota plus the data size; for example, a
                        // quota of 1,048,576 and a 300,000-byte file asks for 1,348,576 bytes.
                        userStore.IncreaseQuotaTo(isolatedStrgIncreaseWindow.fileData.Length + userStore.Quota);
                        bool isSaved = isolatedStrgIncreaseWindow.isFileDataString
                            ? IsolatedStorageManager.SaveData(isolatedStrgIncreaseWindow.fileDataString, isolatedStrgIncreaseWindow.fileDirectory, isolatedStrgIncreaseWindow.fileName)
                            : IsolatedStorageManager.SaveData(isolatedStrgIncreaseWindow.fileData, isolatedStrgIncreaseWindow.fileDirectory, isolatedStrgIncreaseWindow.fileName);
                        if (false == isSaved)
                        {
                            MessageBox.Show("Unable to store file in local isolated storage");
                        }
                    }
                    catch (IsolatedStorageException isolatedStrgEx)
                    {
                        // Isolated storage errors from the quota request or the save end up here,
                        // with their message appended directly to the text.
                        MessageBox.Show("Unable to store file in local isolated storage" + isolatedStrgEx.Message);
                    }
                    userStore.Dispose();
                }
            }
            else
            {
                // A declined request saves nothing and raises the completed event with this
                // instance as the sender.
                RaiseIsolatedStorageDialogCompleted(this);
            }
        }
    }
}
