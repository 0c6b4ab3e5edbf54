using System.Windows.Media;

namespace PelvoZa.libSvOpenDistricts.LayerInfo
{
    /// <summary>
    /// How the text blocks of a layer info pop up are drawn
    /// </summary>
    public class TextBlockInput
    {
        public SolidColorBrush backgroundColor { get; set; }
    }
}
