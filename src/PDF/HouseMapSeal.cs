/*
 * Draws a seal image from the library's embedded resources into a PDF, filling the rectangle at
 * the cursor position with the given width and height. When the resource cannot be found, it
 * notifies the user through the log and draws nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Media.Imaging;

using C1.Silverlight.Pdf;

using PelvoZa.libSvUtilities.Logging;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public static class HouseMapSeal
    {
        /// <summary>
        /// requires an application level image file
        /// </summary>
        /// <param name="pdf"></param>
        /// <param name="cursor"></param>
        /// <param name="borderWidth"></param>
        /// <param name="borderHeight"></param>
        public static void Draw(C1PdfDocument pdf, PDFPoint cursor, double borderWidth, double borderHeight)
        {     
            Rect areaImage       = new Rect(cursor.x, cursor.y, borderWidth, borderHeight);  
            
            // The relative component path resolves inside the libSvOpenDistricts assembly, so the
            // image must be built into that assembly as a resource.
            StreamResourceInfo sriLogo = Application.GetResourceStream(new Uri("/libSvOpenDistricts;component/Images/HouseSeal.png", UriKind.Relative));  
            if(null == sriLogo)
            {
                Log.NotifyUser("Unable to find image of House Seal for Footer");
            }
            else
            {
                BitmapSource bs = new BitmapImage();
                bs.SetSource(sriLogo.Stream);  
                WriteableBitmap imageBitmap = new WriteableBitmap(bs);
                // The stream is closed only after the WriteableBitmap has been built from the
                // decoded bitmap.
                sriLogo.Stream.Close();

                //draw image 
                pdf.DrawImage(imageBitmap, areaImage); 
            } 
        }
    }
}
