using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.MapEngines
{
    /// <summary>
    /// The map engine a map client shows its view on
    /// </summary>
    public interface IMapBase
    {
        void SetView(Location center, double zoomLevel);
    }
}
