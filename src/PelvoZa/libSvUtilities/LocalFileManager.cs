using System;
using System.IO;
using System.Windows.Controls;

namespace PelvoZa.libSvUtilities
{
    /// <summary>
    /// Produces the contents of a file to be saved, given the name the user chose.
    /// </summary>
    public delegate MemoryStream OutputFileGenerator(string safeFileName);

    /// <summary>
    /// Saves and opens files on the user's machine through the file dialogs.
    /// </summary>
    public static class LocalFileManager
    {
        /// <summary>Asks where to save, then writes the generator's stream there; true when saved.</summary>
        public static bool SaveFileLocal(OutputFileGenerator generator, string filter, string defaultExt)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = filter;
            dialog.DefaultExt = defaultExt;
            if (dialog.ShowDialog() != true)
            {
                return false;
            }
            using (MemoryStream contents = generator(dialog.SafeFileName))
            {
                if (contents == null)
                {
                    return false;
                }
                using (Stream fileStream = dialog.OpenFile())
                {
                    contents.WriteTo(fileStream);
                }
            }
            return true;
        }

        /// <summary>Asks for a file to open; true when one was chosen, which is then open for reading.</summary>
        public static bool ReadFileLocal(string filter, out FileInfo selectedFileInfo, out FileStream fileStream)
        {
            selectedFileInfo = null;
            fileStream = null;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = filter;
            dialog.Multiselect = false;
            if (dialog.ShowDialog() != true || dialog.File == null)
            {
                return false;
            }
            selectedFileInfo = dialog.File;
            fileStream = File.OpenRead(selectedFileInfo.FullName);
            return true;
        }
    }
}
