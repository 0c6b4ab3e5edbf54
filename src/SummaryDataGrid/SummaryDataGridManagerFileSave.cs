/*
 * Adds the save command's handler to SummaryDataGridManager, writing the grid through
 * DataGridToCSV to a file the user picks.
 */
using System;
using System.Windows;
using PelvoZa.libSvUtilities;

namespace PelvoZa.libSvOpenDistricts.SummaryDataGrid
{
    public partial class SummaryDataGridManager
    {
        #region Command CmdFileSaveDataGrid
        /// <summary>
        /// saves the summary datagrid as a CSV file the user chooses
        /// </summary>
        /// <param name="parameter"></param>
        private void CmdFileSaveDataGridExecute(object parameter)
        {
            try
            {
                // False means the dialog was cancelled or the generator returned null, so no
                // message is shown; exceptions from generating or writing reach the catch.
                if (LocalFileManager.SaveFileLocal(this.DataGridToCSV, "Comma Separated Values (.csv) | *.csv", "csv"))
                {
                    MessageBox.Show("File Save Complete");
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Unable to save file : " + exc.Message);
            }
        }
        #endregion
    }
}
