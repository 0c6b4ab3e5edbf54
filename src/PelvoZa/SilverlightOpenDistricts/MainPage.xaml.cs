/*
 * Builds the shell's page and forwards its input to a ViewModelBase. The constructor fills the
 * mode pickers and creates the view model. It routes map view changes and the mouse position to
 * the view model and subscribes to the region mouse events. It then initializes the view model
 * with the map, dialog panel and summary grid, and only after that binds it as the DataContext.
 * Hovering over or clicking a region shows its details in gridRegionInfo. Regions on the district
 * layer are shown at once; for other layers the data is asked of the service and shown when its
 * name/value rows land in regionDataList. Leaving a region hides the grid.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Maps.MapControl;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.enumerations;
using PelvoZa.libSvOpenDistricts.LayerInfo;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.ViewModel;

namespace PelvoZa.SilverlightOpenDistricts
{
    /// <summary>
    /// The shell's page: the map, the dialog panel, the summary grid and a control bound to each command
    /// </summary>
    public partial class MainPage : UserControl
    {
        #region private vars
        /// <summary>
        /// Shared by every handler on the page; it is created once in the constructor.
        /// </summary>
        private ViewModelBase viewModel;
        /// <summary>
        /// The pop-up being filled for a non-district region under the mouse. It is null after the
        /// mouse leaves, so data that arrives later is not shown.
        /// </summary>
        private LayerInfoPopUp regionInfoPopUp;
        #endregion

        #region Constructor
        public MainPage()
        {
            InitializeComponent();

            cmbMapMode.ItemsSource = new enumMapMode[] { enumMapMode.Explore, enumMapMode.Click, enumMapMode.Lasso };
            cmbDataGridMode.ItemsSource = new enumDataGridMode[] { enumDataGridMode.District, enumDataGridMode.Changed };

            viewModel = new ViewModelBase();

            // The view model is handed the map itself at both the start and the end of each pan or
            // zoom.
            mainMap.ViewChangeStart += (s, e) => viewModel.OnMapViewChangeStart(mainMap);
            mainMap.ViewChangeEnd += (s, e) => viewModel.OnMapViewChangeEnd(mainMap);
            mainMap.MouseMove += (s, e) => viewModel.mapMouseLatLon = mainMap.ViewportPointToLocation(e.GetPosition(mainMap));

            // These events are reached through the type, so one subscription covers every region
            // on every layer.
            Region.RegionMouseEnter += OnRegionMouseEnter;
            Region.RegionMouseLeave += OnRegionMouseLeave;
            // a click on a region shows its information as the mouse entering it does
            Region.RegionMouseLeftButtonUp += OnRegionMouseEnter;
            // Results of GetRegionData come back through this collection, not through the call's
            // return value.
            viewModel.regionDataList.CollectionChanged += OnRegionDataListChanged;

            viewModel.Initialize(mainMap, dialogPanel, summaryGrid, "");
            // bound only now: the commands' CanExecute read what Initialize creates
            this.DataContext = viewModel;
        }
        #endregion

        #region District list
        private void lstDistricts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            District district = lstDistricts.SelectedItem as District;
            // The command is called directly rather than through a binding, so CanExecute has to
            // be checked here.
            if (district != null && viewModel.CmdDistrictSelect.CanExecute(district))
            {
                viewModel.CmdDistrictSelect.Execute(district);
            }
        }
        #endregion

        #region Mini map
        private void miniMap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The point is converted by the mini map, so the location is where the user clicked on
            // the mini map.
            Location location = miniMap.ViewportPointToLocation(e.GetPosition(miniMap));
            if (viewModel.CmdMiniMapMouseClick.CanExecute(location))
            {
                viewModel.CmdMiniMapMouseClick.Execute(location);
            }
        }
        #endregion

        #region Region information pop up
        private void OnRegionMouseEnter(object sender, EventArgs e)
        {
            Region region = (Region)sender;
            // A district-layer region needs no service call: the pop-up's first row is filled with
            // the region's name.
            if (region.layer.layerID == viewModel.districtMapLayer.layerID)
            {
                DistrictPlanInfoPopUp districtPopUp = new DistrictPlanInfoPopUp(region.name, new TextBlockInput(), new DistrictPlanDetailsDTO());
                districtPopUp.layerInfoItemsList[0].text = "District";
                districtPopUp.layerInfoItemsList[0].data = region.name;
                ShowRegionInfo(districtPopUp);
            }
            else
            {
                // The pop-up starts empty; OnRegionDataListChanged adds its rows when the
                // service's reply reaches regionDataList.
                regionInfoPopUp = new LayerInfoPopUp(region.name, new TextBlockInput(), null);
                viewModel.serviceDAL.GetRegionData(region.layer.layerID, region.regionID);
            }
        }

        private void OnRegionDataListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only added items are shown; a reset or a removal has no NewItems and leaves the grid
            // as it is. Each batch of additions redraws the grid.
            if (regionInfoPopUp != null && e.NewItems != null)
            {
                foreach (RegionDataNameAndValueDTO dto in e.NewItems)
                {
                    regionInfoPopUp.AddLayerInfoItem(dto.name, dto.value, false);
                }
                ShowRegionInfo(regionInfoPopUp);
            }
        }

        private void ShowRegionInfo(LayerInfoPopUp popUp)
        {
            // Clearing ItemsSource first makes the grid rebind even when the same list is set
            // again after rows were added to it.
            gridRegionInfo.ItemsSource = null;
            gridRegionInfo.ItemsSource = popUp.layerInfoItemsList;
            gridRegionInfo.Visibility = Visibility.Visible;
        }

        private void OnRegionMouseLeave(object sender, EventArgs e)
        {
            // Dropping the pop-up makes any reply still on its way be ignored.
            regionInfoPopUp = null;
            gridRegionInfo.Visibility = Visibility.Collapsed;
        }
        #endregion
    }
}
