/*
 * Pairs an integer ID with a PDFShapeName; both are set in the constructor and stay settable
 * afterwards through plain properties.
 */
namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class PDFClippedDistrictLabel
    {
        private int _ID;
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private PDFShapeName _pdfShapeName;
        public PDFShapeName pdfShapeName
        {
            get { return _pdfShapeName; }
            set { _pdfShapeName = value; }
        }

        public PDFClippedDistrictLabel(int id, PDFShapeName name)
        {
            ID = id;
            pdfShapeName = name;
        }
    }
}
