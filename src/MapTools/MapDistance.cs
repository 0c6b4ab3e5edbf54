/*
 * Declares an empty class whose parameterless constructor does nothing.
 */
using System.Windows.Controls;
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.MapTools
{
    public class MapDistance
    {
        public MapDistance()
        {
        }
    }
}
