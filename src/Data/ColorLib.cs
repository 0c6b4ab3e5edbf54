/*
 * Looks a brush up by key in the running application's resources; the cast throws if that resource
 * is not a SolidColorBrush.
 */
using System.Windows;
using System.Windows.Media;

namespace PelvoZa.libSvOpenDistricts.Data
{
    /// <summary>
    /// Brushes of the application's resources
    /// </summary>
    public static class ColorLib
    {
        public static SolidColorBrush GetSolidColorBrushFromResourceName(string resourceName)
        {
            return (SolidColorBrush)Application.Current.Resources[resourceName];
        }
    }
}
