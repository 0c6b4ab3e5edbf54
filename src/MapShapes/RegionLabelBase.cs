/*
 * Builds the small label drawn for a map region: a rounded, partly transparent Border around a
 * Grid, with the region name in the first row and one text line per data item below it, all styled
 * by a RegionLabelAppearance. GetRegionLabelShape does the layout, while BuildLabel is the virtual
 * entry point and throws in this base class. Turning isRegionLabelOn on or off raises both
 * PropertyChanged and RegionLabelDataChanged, so listeners can rebuild labels.
 * RegionLabelAppearance holds the colors, fonts and sizes, with green background, white Arial text
 * as defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.MapShapes
{
    /// <summary>
    /// RegionLabelBase builds the labels for regions that are shown within the map control.
    /// </summary>
    public class RegionLabelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised with empty EventArgs, either by the isRegionLabelOn setter or by a direct call to
        /// RaiseRegionLabelDataChanged.
        /// </summary>
        public event RegionLabelDataChangedEventHandler RegionLabelDataChanged;
        /// <summary>
        /// Raised only when RaiseRegionLabelConditionsChanged is called directly; nothing in this
        /// class calls it.
        /// </summary>
        public event RegionLabelConditionsChangedDataEventHandler RegionLabelConditionsChanged;

        public void RaiseRegionLabelDataChanged()
        {
            if (RegionLabelDataChanged != null)
                RegionLabelDataChanged(this, new EventArgs());
        }

        public void RaiseRegionLabelConditionsChanged()
        {
            if (RegionLabelConditionsChanged != null)
                RegionLabelConditionsChanged(this, new EventArgs());
        }

        #region isRegionLabelOn Property
        /// <summary>
        /// Defaults to true; when it is off, GetRegionLabelShape adds only the name.
        /// </summary>
        public Boolean isRegionLabelOn
        {
            get { return _isRegionLabelOn; }
            set
            {
                if (_isRegionLabelOn != value)
                {
                    _isRegionLabelOn = value;
                    NotifyPropertyChanged("isRegionLabelOn");
                    // Because this is a label if it is turned on or off we need a label change.
                    RaiseRegionLabelDataChanged();
                }
            }
        }
        private Boolean _isRegionLabelOn = true;
        #endregion



        #region appearance Properties
        /// <summary>
        /// Read each time a label is built, so a change here affects only labels built afterwards.
        /// </summary>
        internal RegionLabelAppearance appearance = new RegionLabelAppearance();
        #endregion




        #region Build Label Methods
        /// <summary>
        /// Used from outside classes to build a label Usercontrol for use within map.
        /// </summary>
        /// <param name="showName"></param>
        /// <param name="regionName"></param>
        /// <returns></returns>
        public virtual UIElement BuildLabel(Boolean showName, String regionName, List<RegionDataDTO> regionDataList)
        {
            // The base version always throws, so callers need a subclass that overrides it.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Used from outside classes to build a label Usercontrol for use within map.
        /// </summary>
        /// <param name="regionName"></param>
        /// <returns></returns>
        internal UIElement GetRegionLabelShape(String regionName, List<String> regionDataList)
        {
            // Created outside the try block so that a Border is returned even when building fails
            // partway.
            var borderWithLabelName = new Border();

            try
            {
                // Set the background so that the map behind doesn't show through too clearly.
                borderWithLabelName.Background = new SolidColorBrush(appearance.backgroundColor);
                borderWithLabelName.CornerRadius = new CornerRadius(3);
                // Opacity applies to the whole border, text included, not just the background.
                borderWithLabelName.Opacity = 0.8;

                var gridWithLabelName = new Grid();
                borderWithLabelName.Child = gridWithLabelName;

                const int gridRows = 2;
                for (int i = 0; i < gridRows; i++)
                {
                    var rowDefinition = new RowDefinition();
                    gridWithLabelName.RowDefinitions.Add(rowDefinition);
                }

                const int gridColumns = 1;
                for (int i = 0; i < gridColumns; i++)
                {
                    var columnDefinition = new ColumnDefinition();
                    gridWithLabelName.ColumnDefinitions.Add(columnDefinition);
                }

                // The post-increment below puts the name in row 0 and starts data at row 1; with
                // an empty name, data starts at row 0.
                var currentRow = 0;
                var currentColumn = 0;

                // Name
                if (regionName.Length > 0)
                {
                    // A null regionName throws here and is swallowed by the catch, which returns
                    // the border built so far.
                    AddLabelName(gridWithLabelName, currentRow++, currentColumn, regionName);
                }
                
                // Label Data
                if (isRegionLabelOn)
                {
                    AddLabelData(gridWithLabelName,currentRow, currentColumn, regionDataList);
                }

            }
            catch
            {
                // Any exception is ignored, and the caller gets a possibly partial label.
                ;
            }

            return borderWithLabelName;
        }

        #region Add Label Items
        private void AddLabelName(Grid labelGrid, Int32 row, Int32 column, String regionName)
        {
            var labelName = MakeText(regionName, appearance.nameFont, FontWeights.ExtraBold, appearance.nameColor, appearance.nameFontSize);
            AddLabelCellValue(labelGrid, labelName, row, column);
        }

        private void AddLabelData(Grid labelGrid, Int32 row, Int32 column, List<String> dataList)
        {
            // Each data line takes the next row: with the name present, three lines go to rows 1,
            // 2 and 3.
            var newRow = row;
            // Can return null if no data is selected...
            if (dataList != null)
            {
                // A null list adds nothing; a null entry in the list would throw in MakeText's
                // Trim and be caught by GetRegionLabelShape.
                foreach (var dataLine in dataList)
                {
                    var labelData = MakeText(dataLine, appearance.dataFont, FontWeights.ExtraBold, appearance.dataColor, appearance.dataFontSize);
                    AddLabelCellValue(labelGrid, labelData, newRow++, column);
                }
            }
        }

        private static void AddLabelCellValue(Grid labelGrid, TextBlock labelTextBlock, Int32 row, Int32 column)
        {
            // The attached Grid row and column are set before the TextBlock joins the grid's
            // children.
            labelTextBlock.SetValue(Grid.RowProperty, row);
            labelTextBlock.SetValue(Grid.ColumnProperty, column);
            labelGrid.Children.Add(labelTextBlock);
        }

        /// <summary>
        /// used to add a new TextBlock as a new Label Grid row.
        /// </summary>
        /// <param name="newText"></param>
        /// <returns></returns>
        private TextBlock MakeText(String newText, String font, FontWeight fontWeight, Color fontColor, Double fontSize)
        {
            var newTextBlock = new TextBlock();

            // Leading and trailing whitespace is removed, so padded names and values center
            // properly.
            newTextBlock.Text = newText.Trim();
            newTextBlock.FontFamily = new FontFamily(font);
            newTextBlock.Margin = new Thickness(1);
            newTextBlock.FontSize = fontSize;
            newTextBlock.HorizontalAlignment = HorizontalAlignment.Center;
            newTextBlock.VerticalAlignment = VerticalAlignment.Center;
            newTextBlock.Foreground = new SolidColorBrush(fontColor);
            newTextBlock.FontWeight = new FontWeight();
            // Both callers pass ExtraBold, so name and data lines are drawn at the same weight.
            newTextBlock.FontWeight = fontWeight;
            newTextBlock.Padding = new Thickness(2);

            return newTextBlock;
        }
        #endregion

        #endregion


        #region private and protected Members

        #region Property Change and Notify Code...
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #endregion
    }

    public class RegionLabelAppearance
    {
        /// <summary>
        /// These defaults are what the parameterless constructor and the shared appearance field
        /// use.
        /// </summary>
        public Color backgroundColor = System.Windows.Media.Colors.Green;
        public Color nameColor = System.Windows.Media.Colors.White;
        public String nameFont = "Arial";
        public Double nameFontSize = 12;

        public Color dataColor = System.Windows.Media.Colors.White;
        public String dataFont = "Arial";
        public Double dataFontSize = 11;

        public RegionLabelAppearance()
        {

        }
        /// <summary>
        /// Parameters come in the order font, then color, for both name and data, which differs
        /// from the field order above.
        /// </summary>
        public RegionLabelAppearance(Color backgroundColor, String nameFont, Color nameColor, Double nameFontSize,
            String dataFont, Color dataColor, Double dataFontSize)
        {
            this.backgroundColor = backgroundColor;
            this.nameFont = nameFont;
            this.nameColor = nameColor;
            this.nameFontSize = nameFontSize;

            this.dataFont = dataFont;
            this.dataColor = dataColor;
            this.dataFontSize = dataFontSize;
        }
    }
}
