namespace PelvoZa.libSvOpenDistricts.Districts
{
    /// <summary>
    /// Details of a district plan shown by the district plan info pop up
    /// </summary>
    public class DistrictPlanDetailsDTO
    {
    }
}
