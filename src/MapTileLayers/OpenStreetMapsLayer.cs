/*
 * Tile sources for the map control that build each tile URI by filling a format string with tile
 * coordinates. CustomMapTile passes a random value from 0 to 3, then x, y and zoom.
 * OpenStreetMapsTileSource passes only x, y and zoom, which gives /zoom/x/y.png.
 */
using System;
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.MapTileLayers
{
    public abstract class CustomMapTile : LocationRectTileSource
    {
        public CustomMapTile(string urilink)
        {
            UriFormat = urilink;
        }

        public override Uri GetUri(int x, int y, int zoomLevel)
        {
            // Next() is never negative, so the first argument is always 0 to 3; a new Random is
            // created for each tile.
            return new Uri(string.Format(UriFormat, new Random().Next() % 4, x, y, zoomLevel));
        }
    }

    public class OpenStreetMapsTileSource : CustomMapTile
    {
        public OpenStreetMapsTileSource()
            : base("http://tile.openstreetmap.org/{2}/{0}/{1}.png")
        {
        }

        public override Uri GetUri(int x, int y, int zoomLevel)
        {
            //http://tile.openstreetmap.org/zoom/x/y.png
            return new Uri(string.Format(this.UriFormat,x, y, zoomLevel));
        }
    }
}
