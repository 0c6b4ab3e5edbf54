namespace PelvoZa.libSvOpenDistricts.LayerInfo
{
    /// <summary>
    /// whether a layer info pop up shows the text of the region the mouse is in or of the one it left
    /// </summary>
    public enum enumLayerPopUpMode { InRegion, OutRegion }
}
