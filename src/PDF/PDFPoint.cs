namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class PDFPoint
    {
        private double _x;
        public double x
        {
            get { return _x; }
            set { _x = value; }
        }

        private double _y;
        public double y
        {
            get { return _y; }
            set { _y = value; }
        }

        public PDFPoint()
        {
            x = 0.0;
            y = 0.0;
        }

        // Create a copy
        public PDFPoint(PDFPoint cursor)
        {
            x = cursor.x;
            y = cursor.y;
        }

        /*
         This is an effort to go with the more standard local top-left Rectangle
         formulation as the local coordinate frame, rather than the PDF bottom left
         coordinate frame.  Floating layers and absolute positioning options are not
         the easiest way to move around inside a subrectangle.
         */
        public PDFPoint(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public void AddXYOffset(double offsetX, double offsetY)
        {
            AddX(offsetX);
            AddY(offsetY);
        }
        public void AddXYOffset(double offset)
        {
            AddX(offset);
            AddY(offset);
        }

        public void AddX(double offset)
        {
            x = x + offset;
        }
        public void AddY(double offset)
        {
            y = y + offset;
        }
    }
}
