/*
 * Holds a dictionary ID with integer min and max bounds, all defaulting to zero; nothing enforces
 * that min does not exceed max.
 */
namespace PelvoZa.libSvOpenDistricts.MapShapes
{
    public class LayerDataMinMaxItem
    {
        private int _dictionaryID;
        private int _max;
        private int _min;

        public int dictionaryID { get { return _dictionaryID; } set { _dictionaryID = value; } }
        public int max { get { return _max; } set { _max = value; } }
        public int min { get { return _min; } set { _min = value; } }
    }
}
