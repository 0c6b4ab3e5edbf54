/*
 * A legend row whose symbol is a text string drawn in its own color, with the row's name handled
 * by the base HouseMapLegendRow.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Resources;
using C1.Silverlight.Pdf;

using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvOpenDistricts;

using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Dialogs;


namespace PelvoZa.libSvOpenDistricts.PDF
{
	public class HouseMapLegendRowWithTextSymbol : HouseMapLegendRow {

		private string symbolText = "";
		Color symbolTextColor;

		public HouseMapLegendRowWithTextSymbol(C1PdfDocument pdf, Color symbolTextColor, string name, string symbolText)
			: base(pdf, name) {

			this.symbolText = symbolText;
			this.symbolTextColor = symbolTextColor;

		}

		/// <summary>
		/// Draws symbolText in regular Arial at the base row's pdfString font size and in
		/// symbolTextColor, laid out in the rect passed in.
		/// </summary>
		internal override void DrawSymbol(Rect rect) {

			Font font = new Font("Arial", pdfString.fontSize, PdfFontStyle.Regular);
			this.pdf.DrawString(symbolText, font, symbolTextColor, rect);

		}

	}

}
