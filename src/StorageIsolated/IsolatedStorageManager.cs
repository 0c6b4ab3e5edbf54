/*
 * Static helpers over the per-site isolated storage store: saving and loading text or binary
 * files, listing, testing and deleting directories and files, and reserving extra quota. Each
 * method opens its own store through GetUserStoreForSite and disposes it when done, so no store is
 * shared between calls. Saves first make sure the directory exists. Existence checks match names
 * returned by GetDirectoryNames and GetFileNames, and the delete helpers run only after those
 * checks succeed.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;

namespace PelvoZa.libSvOpenDistricts.StorageIsolated
{
    public static class IsolatedStorageManager
    {
        /// <summary>
        /// Writes text without checking free space, replacing any existing file through
        /// FileMode.Create. On an IsolatedStorageException it deletes the possibly partial file and
        /// returns false; other exceptions propagate.
        /// </summary>
        public static bool SaveData(string data, string directoryName, string  fileName)
        {
            try
            {
                CreateDirectory(directoryName);

                using (IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForSite())
                {
                    using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(Path.Combine(directoryName, fileName), FileMode.Create, userStore))
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            writer.Write(data);
                            writer.Close();
                        }
                    }    
                }
        
                return true;
                    
            }
            catch (IsolatedStorageException)
            {
                Deletefile(directoryName, fileName);
                return false;
            }
        }


        /// <summary>
        /// Save data in byte form to Isolated storage
        /// </summary>
        /// <param name="data"></param>
        /// <param name="directoryName"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool SaveData(byte[] data, string directoryName, string fileName)
        {
            try
            {
                CreateDirectory(directoryName);

                using (IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForSite())
                {

                    // When the data would not fit, the bytes are passed to an
                    // IsolatedStorageIncreaseDialog through SaveToIsolatedStorageWithDialog. This
                    // call then returns false without writing anything itself.
                    if (!CheckStorageSize(data.Length))
                    {
                        IsolatedStorageIncreaseDialog increaseDialog = new IsolatedStorageIncreaseDialog();
                        increaseDialog.SaveToIsolatedStorageWithDialog(directoryName, fileName, false, "", data);
                        return false;
                    }
                    else
                    {
                        // With enough space, the whole array is written in one BinaryWriter.Write
                        // call, replacing any existing file.
                        using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(Path.Combine(directoryName, fileName), FileMode.Create, userStore))
                        {
                            using (BinaryWriter writer = new BinaryWriter(stream))
                            {
                                writer.Write(data);
                                writer.Close();
                            }
                        }
                    }
                }
                return true;
            }
            catch (IsolatedStorageException)
            {
                // As in the text overload, an isolated storage failure removes the file and
                // reports false.
                Deletefile(directoryName, fileName);
                return false;
            }
        }
        /// <summary>
        /// Check available size
        /// </summary>
        /// <param name="sizeToCheckFor"></param>
        /// <returns></returns>
        public static bool CheckStorageSize(long sizeToCheckFor)
        {
            // Returns true only when the size is strictly below AvailableFreeSpace. With 1,000
            // bytes free, a 1,000-byte request returns false and a 999-byte request returns true.
            using (IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForSite())
            {
                try
                {
                    long availableSize = userStore.AvailableFreeSpace;
                    if (sizeToCheckFor < availableSize)
                    {
                        return true;
                    }
                    return false;
                }
                catch (IsolatedStorageException ex)
                {
                    throw ex;
                }   
            }
        }

        /// <summary>
        /// Reads the whole file as text. The file is opened with FileMode.Open, so a missing file
        /// throws rather than yielding the empty default.
        /// </summary>
        public static string LoadStringData(string directoryName, string fileName)
        {

            string filePathToRead = Path.Combine(directoryName, fileName);

            string data =  string.Empty;

            using (IsolatedStorageFile iStore = IsolatedStorageFile.GetUserStoreForSite())
            {
                using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(filePathToRead, FileMode.Open, iStore))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        data = reader.ReadToEnd();
                    }
                }   
            }

            return data;
        }

        /// <summary>
        /// Reads the whole file into an array sized from the stream length. Convert.ToInt32 throws
        /// OverflowException for a length beyond the int range.
        /// </summary>
        public static byte[] LoadBinaryData(string directoryName, string fileName)
        {

            string filePathToRead = Path.Combine(directoryName, fileName);

            byte[] data = null;

            using (IsolatedStorageFile iStore = IsolatedStorageFile.GetUserStoreForSite())
            {
                using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(filePathToRead, FileMode.Open, iStore))
                {
                    data = new byte[stream.Length];

                    stream.Read(data, 0, Convert.ToInt32(stream.Length));

                    stream.Close();
                }    
            }

            return data;
        }



        /// <summary>
        /// Lists the directory names at the store's root that match "*"; nested directories are not
        /// included.
        /// </summary>
        public static List<string> GetDirectories()
        {
            //get all directories
            List<string> directories = new List<string>();
            using IsolatedStorageFile iStore = IsolatedStorageFile.GetUserStoreForSite();
            string[] directoryNames = iStore.GetDirectoryNames("*");
            foreach (string dir in directoryNames)
            {
                directories.Add(dir);
            }
            return directories;
        }

        /// <summary>
        /// True only when exactly one root directory name equals directoryName under an ordinal,
        /// case-sensitive string comparison. A nested path such as "a\b" never matches, because
        /// only root names are listed.
        /// </summary>
        public static bool DirectoryExists(string directoryName)
        {
            List<string> directories = GetDirectories();

            int count = directories.Where(fil => fil == directoryName).Count();
            if (count == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the creation time of directoryName\fileName, converted to UTC.
        /// </summary>
        public static DateTime GetFileCreationTime(string directoryName, string fileName)
        {
            // Create a store for the application.
            using IsolatedStorageFile myStore = IsolatedStorageFile.GetUserStoreForSite();

            return myStore.GetCreationTime(directoryName + "\\" + fileName).UtcDateTime; ;
        }

        /// <summary>
        /// Delegates to GetFilesInSubDirectory; any returned name counts as the file existing.
        /// </summary>
        public static bool FileExists(string directoryName, string fileName)
        {
            List<string> list = GetFilesInSubDirectory(directoryName, fileName);
            if (list.Count > 0)
                return true;
            else return false;
        }


        /// <summary>
        /// The result is the names GetFileNames returns for directory\fileName used as a search
        /// pattern. A plain name yields at most that one file, while * or ? in fileName can match
        /// several.
        /// </summary>
        public static List<string> GetFilesInSubDirectory(string subDirectoryName, string fileName)
        {
            //get dirs
            using IsolatedStorageFile iStore = IsolatedStorageFile.GetUserStoreForSite();
            List<string> stringList = new List<string>();
            string combo = Path.Combine(subDirectoryName, fileName);

            //The root folder is a null string ("")
            string[] directoryNames = iStore.GetDirectoryNames();

            //The root folder is a null string ("")
            string[] fileNamesInRootFolder = iStore.GetFileNames();

            // Get files in the subfolder.
            string[] fileNames = iStore.GetFileNames(combo);
            
            string[] fileNamesInSubFolder = iStore.GetFileNames(combo);

            foreach (string fil in fileNamesInSubFolder)
            {
                stringList.Add(fil);
            }

            return stringList;
        }

        /// <summary>
        /// Deletes every file directly inside the directory, matched by "dir\*"; subdirectories and
        /// their files are left in place.
        /// </summary>
        public static void DeleteFilesInSubdirectory(string subDirectoryName)
        {

            using IsolatedStorageFile iStore = IsolatedStorageFile.GetUserStoreForSite();

            // Get files in the subfolder.
            string[] fileNames = iStore.GetFileNames(subDirectoryName + "\\*");

            if (fileNames.Length > 0)
            {
                for (int i = 0; i < fileNames.Length; i++)
                {
                    iStore.DeleteFile(subDirectoryName + "\\" + fileNames[i]);
                }
                fileNames = iStore.GetFileNames(subDirectoryName + "\\*"); 
            }
        }

        /// <summary>
        /// Lists the file names directly inside directoryName, matched by "directoryName\*". An
        /// empty list means there are no files there.
        /// </summary>
        public static List<string> GetFilesInRootDirectory(string directoryName)
        {
            //get dirs
            using IsolatedStorageFile iStore = IsolatedStorageFile.GetUserStoreForSite();
            List<string> stringList = new List<string>();
            
            // Get files in the subfolder.
            string[] fileNames = iStore.GetFileNames(directoryName + "\\*");
            
            foreach (string fil in fileNames)
            {
                stringList.Add(fil);
            }

            return stringList;
        }


        /// <summary>
        /// Creates the directory only when DirectoryExists reports it absent, so calling it for an
        /// existing directory does nothing.
        /// </summary>
        public static void CreateDirectory(string directoryName)
        {
            if (!DirectoryExists(directoryName))
            {
                using IsolatedStorageFile myStore = IsolatedStorageFile.GetUserStoreForSite();
                myStore.CreateDirectory(directoryName);
            }
        }

        /// <summary>
        /// Removes the directory only when it exists. IsolatedStorageFile.DeleteDirectory requires
        /// an empty directory, so its files must be cleared first, for example with
        /// DeleteFilesInSubdirectory.
        /// </summary>
        public static void DeleteDirectory(string directoryName)
        {
            if (DirectoryExists(directoryName))
            {
                using IsolatedStorageFile myStore = IsolatedStorageFile.GetUserStoreForSite();
                myStore.DeleteDirectory(directoryName);
            }
        }

        /// <summary>
        /// Deletes directory\fileName only when FileExists finds it, so a missing file is silently
        /// ignored. This keeps the cleanup in the SaveData catch blocks from throwing for a file
        /// that was never created.
        /// </summary>
        public static void Deletefile(string subDirectoryName, string fileName)
        {
            //get dirs
            if (FileExists(subDirectoryName, fileName))
            {
                using IsolatedStorageFile iStore = IsolatedStorageFile.GetUserStoreForSite();
                iStore.DeleteFile(subDirectoryName + "\\" + fileName);
            }
        }

        /// <summary>
        /// Returns true at once when the bytes already fit. Otherwise it asks to raise the quota by
        /// exactly that amount over the current quota, not over the space in use. For example, a
        /// 1,048,576-byte quota with 100,000 requested asks for 1,148,576.
        /// </summary>
        internal static bool ReserveStorageSpace(long bytesToReserve)
        {
            if (CheckStorageSize(bytesToReserve))
            {
                return true;
            }
            else
            {
                IsolatedStorageFile iStore = IsolatedStorageFile.GetUserStoreForSite();

                try
                {
                    // IncreaseQuotaTo returns false when the user declines. Silverlight grants the
                    // increase only when the call comes from a user-initiated event such as a
                    // button click.
                    bool isStorageSpaceIncreased = iStore.IncreaseQuotaTo(iStore.Quota + bytesToReserve);
                    if (isStorageSpaceIncreased)
                    {
                        return true;
                    }
                    return false;
                }
                catch (IsolatedStorageException ex)
                {
                    MessageBox.Show("Unable reserve file space in local isolated storage " + ex.Message);
                    return false;
                }
                finally
                {
                    // The store is disposed on every path out of the quota request, including the
                    // failure paths.
                    if (iStore != null)
                        iStore.Dispose();
                }
            }
        }
    }
}
