/*
 * Parameterless callback raised when the conditions for district coloring change.
 */
namespace PelvoZa.libSvOpenDistricts.Districts
{
    public delegate void DistrictColorConditionsChangedEventHandler();
}
