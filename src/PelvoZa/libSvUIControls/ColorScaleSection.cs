using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace PelvoZa.libSvUIControls
{
    /// <summary>
    /// One coloured step of a colour scale: a narrow bar placed at its index along the scale.
    /// </summary>
    public class ColorScaleSection : Border
    {
        private const double sectionHeight = 12;

        public ColorScaleSection(SolidColorBrush brush, int width, int index)
        {
            this.Background = brush;
            this.Width = width;
            this.Height = sectionHeight;
            Canvas.SetLeft(this, width * index);
        }
    }
}
