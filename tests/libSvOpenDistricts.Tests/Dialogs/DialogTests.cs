using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using PelvoZa.libSvOpenDistricts.Dialogs;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.enumerations;
using PelvoZa.libSvOpenDistricts.PDF;
using PelvoZa.libSvOpenDistricts.StorageIsolated;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.SilverlightOpenDistricts;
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

        public DialogTests()
        {
            // the dialog panel is the screen; no window is left open by another test
            if (null == Application.Current)
            {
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
            Assert.True(UIDriver.Click(name), UIDriver.LastError);
        }

        private static void Type(string name, string text)
        {
            Assert.True(UIDriver.Type(name, text), UIDriver.LastError);
        }

        private static void Select(string name, string item)
        {
            Assert.True(UIDriver.Select(name, item), UIDriver.LastError);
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
            Assert.Empty(panel.Children);

            PDFSaveDlg saveDlg = new PDFSaveDlg(delegate { }, panel);
            saveDlg.Start(Done);
            Click("CancelButton");
            Assert.Equal(new List<bool> { true, false }, results);
            Assert.Null(UIDriver.Find("CancelButton"));
        }

        [Fact]
        public void TargetPopulationTypedInTheViewReachesTheViewModel()
        {
            DistrictCustomizationDlg dlg = new DistrictCustomizationDlg(delegate { }, panel);
            dlg.Start(Done);
            dlg.targetPopulation = 18801310 / 120;
            Assert.Equal("156677", ((TextBox)UIDriver.Find("txtBx_targetPopulation")).Text);

            Type("txtBx_targetPopulation", "150000");
            Click("OKButton");
            Assert.Equal(new List<bool> { true }, results);
            Assert.Equal(150000, dlg.targetPopulation);
        }

        private FileListDlg OpenFileList()
        {
            FileListDlg dlg = new FileListDlg(delegate { }, panel);
            dlg.fileNameList = new ObservableCollection<FileInfoDTO>
            {
                new FileInfoDTO { directoryName = "CurrentPlans", fileName = "plan1.kmz" },
                new FileInfoDTO { directoryName = "CurrentPlans", fileName = "plan2.kmz" }
            };
            dlg.Start(Done);
            return dlg;
        }

        [Fact]
        public void FileListSelectionReachesTheViewModel()
        {
            FileListDlg dlg = OpenFileList();
            Select("lstBx_fileNameList", "plan2.kmz");
            Click("OKButton");
            Assert.Equal(new List<bool> { true }, results);
            Assert.Equal("plan2.kmz", dlg.selectedFileName);
            Assert.Equal("plan2.kmz", dlg.selectedFileInfo.fileName);
        }

        [Fact]
        public void FileListOKWithNothingSelectedGivesNoFile()
        {
            FileListDlg dlg = OpenFileList();
            Click("OKButton");
            Assert.Equal(new List<bool> { true }, results);
            Assert.Null(dlg.selectedFileInfo);
        }

        [Fact]
        public void FileSaveTypeChosenInTheViewReachesTheViewModel()
        {
            FileSaveTypeDlg dlg = new FileSaveTypeDlg(delegate { }, panel);
            dlg.Start(Done);
            Assert.Equal(enumDistrictPlanFormatType.KMZ, dlg.districtPlanFormatType);
            Select("cmbDistrictPlanFormatType", "DOJ");
            Click("OKButton");
            Assert.Equal(enumDistrictPlanFormatType.DOJ, dlg.districtPlanFormatType);
        }

        [Fact]
        public void CriteriaDatasetsChosenInTheViewReachTheViewModel()
        {
            PrefCustomizeCriteriaDlg dlg = new PrefCustomizeCriteriaDlg(delegate { }, panel);
            dlg.Start(Done);
            dlg.Reset(new List<string> { "Population", "Voting Age" }, "Population", "Population", "Voting Age");
            Assert.Equal("Voting Age", ((ComboBox)UIDriver.Find("cmbFillCriteriaDataset")).SelectedItem);

            Select("cmbGridCriteriaDataset", "Voting Age");
            Select("cmbFillCriteriaDataset", "Population");
            Click("OKButton");
            Assert.Equal("Voting Age", dlg.gridCriteriaDatasetName);
            Assert.Equal("Population", dlg.labelCriteriaDatasetName);
            Assert.Equal("Population", dlg.fillCriteriaDatasetName);
        }

        [Fact]
        public void PlanInfoTypedAndChosenInTheViewReachesTheViewModel()
        {
            DistrictPlanTypes.DistrictPlanTypesInitialized += delegate { };
            DistrictPlanTypes districtPlanTypes = new DistrictPlanTypes(TestShell.serviceDAL);
            TestShell.Pump();
            Assert.True(districtPlanTypes.districtPlanTypeList.Count > 1);

            PlanInfoDlg dlg = new PlanInfoDlg(delegate { }, panel, districtPlanTypes);
            dlg.Start(Done);
            Type("txtBx_PlanName", "My Plan");
            Type("txtBx_PlanDescription", "A plan");
            Select("cmbDistrictPlanType", "1");
            DistrictPlanTypeDTO planType = districtPlanTypes.districtPlanTypeList[1];
            Assert.Equal(planType.districtCount.ToString(), ((TextBox)UIDriver.Find("txtBx_DistrictCount")).Text);
            Click("OKButton");

            Assert.Equal("My Plan", dlg.planName);
            Assert.Equal("A plan", dlg.planDescription);
            Assert.Equal(planType.districtCount, dlg.planDistrictCount);
            Assert.Equal(planType.districtPlanTypeID, dlg.planTypeID);
            Assert.Equal(planType.displayName, dlg.planTypeName);
        }

        [Fact]
        public void PDFPrintChoicesMadeInTheViewReachTheViewModel()
        {
            DistrictPlanPrintPdfDlg dlg = new DistrictPlanPrintPdfDlg(delegate { }, panel, "My Plan", 120,
                new PelvoZa.libSvDTO.BoundingBoxDTO(31, -87.6, 24.5, -80));
            dlg.Start(Done);
            Assert.Equal("My Plan", ((TextBox)UIDriver.Find("txtBx_PDFPrintTitle")).Text);

            Type("txtBx_PDFPrintTitle", "Printed Plan");
            Select("cmbPDFPrintMapArea", "District");
            Select("cmbPDFPrintPaperSize", "32x32");
            Type("txtBx_PDFPrintDistrict", "7");
            Select("cmbPDFPrintRegion", "Tampa Bay");
            Click("OKButton");

            Assert.Equal("Printed Plan", dlg.PDFPrintDistricttPlanTitle);
            Assert.Equal(enumDistrictPlanPDFPrintMapAreas.DISTRICT, dlg.selectedDistrictPlanPDFPrintMapArea);
            Assert.Equal(enumDistrictPlanPDFPrintSizes._32x32, dlg.selectedPlanPDFPrintPaperSize);
            Assert.Equal(7, dlg.selectedDistrict);
            Assert.Equal(enumHouseMapRegions.TampaBay, dlg.PDFregionListSelectedValue);
        }

        [Fact]
        public void BatchPdfFileNameRootTypedInTheViewReachesTheViewModel()
        {
            BatchPdfDlg dlg = new BatchPdfDlg(delegate { }, panel, "My Plan");
            dlg.Start(Done);
            Assert.Equal("My Plan", ((TextBox)UIDriver.Find("txtBx_title")).Text);
            Type("txtBx_fileNameRoot", "My Plan");
            Click("OKButton");
            Assert.Equal(new List<bool> { true }, results);
            Assert.Equal("My Plan", dlg.fileNameRoot);
        }

        [Fact]
        public void ChildWindowsCloseWithOKAsTrueAndCancelAsFalse()
        {
            Welcome welcome = new Welcome();
            welcome.Show();
            Click("OKButton");
            Assert.Equal(true, welcome.DialogResult);
            Assert.False(welcome.IsOpen);

            IsolatedStorageIncreaseDialogWindow increase = new IsolatedStorageIncreaseDialogWindow();
            increase.Show();
            Click("CancelButton");
            Assert.Equal(false, increase.DialogResult);
            Assert.False(increase.IsOpen);
        }
    }
}
