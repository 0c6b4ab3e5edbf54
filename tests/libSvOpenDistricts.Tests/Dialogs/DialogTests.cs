/*
 * Tests dialogs by clicking their controls by name through UIDriver, as a user would. It checks
 * that the callback given to Start gets true for OK and false for Cancel, and that the view then
 * leaves the panel. Done records each callback result in order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using PelvoZa.libSvOpenDistricts.Dialogs;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using Xunit;

namespace PelvoZa.libSvOpenDistricts.Tests.Dialogs
{
    /// <summary>
    /// The dialog rules the jobs rest on, driven through the views loaded from XAML as a user drives them.
    /// </summary>
    public class DialogTests
    {
        private readonly StackPanel panel;
        private readonly List<bool> results = new List<bool>();

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own panel as the root
        /// visual and its own results list.
        /// </summary>
        public DialogTests()
        {
            // the dialog panel is the screen; no window is left open by another test
            if (null == Application.Current)
            {
                // Constructing the Application makes it Application.Current, which the RootVisual
                // assignment below needs.
                new Application();
            }
            foreach (ChildWindow window in ChildWindow.OpenWindows)
            {
                window.Close();
            }
            panel = new StackPanel();
            Application.Current.RootVisual = panel;
        }

        private void Done(bool result)
        {
            results.Add(result);
        }

        private static void Click(string name)
        {
            // When a click fails, UIDriver.LastError becomes the assertion message.
            Assert.True(UIDriver.Click(name), UIDriver.LastError);
        }

        [Fact]
        public void OKRunsTheCallbackWithTrueAndCancelWithFalseAndTheViewLeaves()
        {
            PlanOverwriteConfirmDlg confirmDlg = new PlanOverwriteConfirmDlg(delegate { }, panel);
            confirmDlg.Start(Done);
            Assert.True(confirmDlg.isDlgActive);
            Click("OKButton");
            Assert.Equal(new List<bool> { true }, results);
            Assert.False(confirmDlg.isDlgActive);
            // OK both clears isDlgActive and removes the view from the panel.
            Assert.Empty(panel.Children);

            PDFSaveDlg saveDlg = new PDFSaveDlg(delegate { }, panel);
            saveDlg.Start(Done);
            Click("CancelButton");
            Assert.Equal(new List<bool> { true, false }, results);
            // After Cancel the button can no longer be found, so that view is gone too.
            Assert.Null(UIDriver.Find("CancelButton"));
        }

        [Fact]
        public void FileListOKWithNothingSelectedGivesNoFile()
        {
            FileListDlg dlg = new FileListDlg(delegate { }, panel);
            dlg.fileNameList = new ObservableCollection<FileInfoDTO>
            {
                new FileInfoDTO { directoryName = "CurrentPlans", fileName = "plan1.kmz" },
                new FileInfoDTO { directoryName = "CurrentPlans", fileName = "plan2.kmz" }
            };
            dlg.Start(Done);
            Click("OKButton");
            Assert.Equal(new List<bool> { true }, results);
            // OK with no selection still reports true, so a caller must check selectedFileInfo for
            // null instead of trusting the result.
            Assert.Null(dlg.selectedFileInfo);
        }
    }
}
