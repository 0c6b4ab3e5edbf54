/*
 * Callback signature used when a district plan file has been loaded.
 */
using System;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    public delegate void DistrictPlanFileLoadedHandler(Object sender, DistrictPlanFileLoadedEventArgs e);
}
