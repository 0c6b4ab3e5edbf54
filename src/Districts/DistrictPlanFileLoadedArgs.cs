using System;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    /// <summary>
    /// Arguments of DistrictPlan.DistrictPlanFileLoaded: a district plan file has been loaded
    /// </summary>
    public class DistrictPlanFileLoadedEventArgs : EventArgs
    {
    }
}
