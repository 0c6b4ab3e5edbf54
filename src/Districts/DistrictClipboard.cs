using System.Collections.Generic;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    /// <summary>
    /// Holds the census units of the last cut or copied district until they are pasted
    /// </summary>
    public class DistrictClipboard
    {
        private List<UOG> clipboardUogIDList = new List<UOG>();

        public void SaveDistrictsToClipboard(List<UOG> uogIDList)
        {
            clipboardUogIDList = new List<UOG>(uogIDList);
        }

        public List<UOG> LoadDistrictsFromClipboard()
        {
            return new List<UOG>(clipboardUogIDList);
        }
    }
}
