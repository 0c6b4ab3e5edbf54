using System;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public delegate void PDFMapCompleteEventHandler(Object sender, PDFMapCompleteEventArgs e);
}
