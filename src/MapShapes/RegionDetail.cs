/*
 * Holds outline stroke settings for a region, defaulting to a magenta solid brush one unit thick;
 * both public fields can be replaced freely.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvUIControls;

namespace PelvoZa.libSvOpenDistricts.MapShapes
{
    public class RegionDetail
    {
        public Brush stroke;
        public double strokeThickness;
        public RegionDetail()
        {
            stroke = new SolidColorBrush(Colors.Magenta);
            strokeThickness = 1;
        }
    }
}
