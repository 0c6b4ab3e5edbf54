/*
 * Starts the Silverlight application by making a new MainPage its root visual, and supplies a
 * converter that turns a bound boolean into an element's visibility.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PelvoZa.SilverlightOpenDistricts
{
    public partial class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;
            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // MainPage's constructor builds the whole shell, including its view model, so it all
            // exists before the first frame is shown.
            this.RootVisual = new MainPage();
        }
    }

    /// <summary>
    /// Shows an element while the bound flag is true
    /// </summary>
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than a boolean true, null included, collapses the element: true gives
            // Visible, while false, null or a string gives Collapsed.
            return (value is bool && (bool)value) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Visible maps back to true; Collapsed or a value that is not a Visibility gives
            // false.
            return (value is Visibility && (Visibility)value == Visibility.Visible);
        }
    }
}
