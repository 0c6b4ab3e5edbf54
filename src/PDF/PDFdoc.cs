namespace PelvoZa.libSvOpenDistricts.PDF {
	using libSvDTO;
	using C1.Silverlight.Pdf;
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Media;
	using libSvUtilities;

	public class PDFdoc:System.ComponentModel.INotifyPropertyChanged {
		private PDFPoint pdfCursor=new PDFPoint();

		private double _docMargin=1.0;

		internal C1PdfDocument pdf;

		/// <summary>
		/// Document width / dpi(dots per inch, as defined by pdf)
		/// Screen resolution is 96, pdf standards is 72dpi
		/// </summary>
		public const double dotsPerInch=72.0;

		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(string propertyName) {
			if(PropertyChanged!=null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
				}
			}

		public double docWidth { get; set; } //in pt Calculated from paper width

		public double docHeight { get; set; } //in pt Calculated from paper Height

		public double docFooterHeight { get; set; }//in pt 

		public double docFooterWidth { get; set; } //in pt Calculated from paper Width - 2*footerMargin

		public double docFooterMargin { get; set; } //in pt 

		public double usablePageWidth { get; set; } //in pt Calculated usable area per page

		public double usablePageHeight { get; set; } //in pt Calculated usable area per page

		public double usablePageMargin { get; set; } //in pt Inset for printable area

		public double docMargin {
			get {
				return _docMargin;
				}
			set {
				if(value!=_docMargin) {
					_docMargin=value;
					//UPDATE ALL DEPENDENT VARS:
					usablePageWidth=(docWidth-(2.0*docMargin));
					usablePageHeight=(docHeight-(2.0*docMargin));

					}
				}
			}

		public PDFdoc(enumDistrictPlanPDFPrintSizes pageSize) {
			double width;
			double height;

			if(enumDistrictPlanPDFPrintSizes._32x32==pageSize) {
				width=32.0;
				height=32.0;
				}
			else {
				width=11.0;
				height=8.5;
				}
			this.pdf=new C1PdfDocument(PaperKind.Custom);

			//from here on, we ignore pagesize and work virtually in 'points'
			pdf.PageSize=new System.Windows.Size((width*dotsPerInch), (height*dotsPerInch));
			pdf.NumberDecimalDigits=2;

			this.docWidth=pdf.PageRectangle.Width;
			this.docHeight=pdf.PageRectangle.Height;
			docMargin=0.0;
			}

		public void Save(System.IO.Stream stream) {
			pdf.Save(stream);
			}

		public static int ConvertZoomLevelToRoundingDecimalPoints(double zoomLevel) {
			//example values:
			//  zoom <= 7 -> 1 point
			//  zoom > 7 -> 6 points
			int roundDecimalPoints=1;
			if(zoomLevel>7) {
				roundDecimalPoints=6;
				}
			return roundDecimalPoints;
			}

		internal void DrawPolygonWithFill(List<Point> points, Pen borderPen, Pen fillPen, BoundingBoxDTO boundingBoxLatLon, Rect borderRectXY, double zoomLevel) {
			System.Windows.Point[] drawPoints=ConvertLatLonToXYList(points, boundingBoxLatLon, borderRectXY, ConvertZoomLevelToRoundingDecimalPoints(zoomLevel));
			pdf.SetClipRect(borderRectXY);
			pdf.FillPolygon(fillPen.Color, drawPoints);
			pdf.DrawPolygon(borderPen, drawPoints);
			pdf.ResetClipRect();
			}

		internal void DrawPolygon(List<Point> points, Pen borderPen, Pen fillPen, BoundingBoxDTO boundingBoxLatLon, Rect borderRectXY, double zoomLevel) {
			System.Windows.Point[] drawPoints=ConvertLatLonToXYList(points, boundingBoxLatLon, borderRectXY, ConvertZoomLevelToRoundingDecimalPoints(zoomLevel));
			pdf.SetClipRect(borderRectXY);
			pdf.DrawPolygon(borderPen, drawPoints);
			pdf.ResetClipRect();
			}

		internal void DrawPolyline(List<Point> points, Pen borderPen, Pen borderHighlightPen, BoundingBoxDTO boundingBoxLatLon, Rect borderRectXY, double zoomLevel) {
			System.Windows.Point[] drawPoints=ConvertLatLonToXYList(points, boundingBoxLatLon, borderRectXY, ConvertZoomLevelToRoundingDecimalPoints(zoomLevel));
			pdf.SetClipRect(borderRectXY);
			if(borderHighlightPen.Color!=Colors.Transparent) {
				pdf.DrawLines(borderHighlightPen, drawPoints);
				}
			pdf.DrawLines(borderPen, drawPoints);
			pdf.ResetClipRect();
			}

		/// <summary>
		/// Given a Shape's bounding box, determine if some part of it should be displayed in the given view's clip rect
		/// x's indicate wholeshape is not shown
		/// x------------x |--------------|  |--------------| x------------x 
		/// x------------x | x------------x |  | x------------x | x------------x 
		/// x------------x | x------------x |  | x------------x | x------------x 
		/// x------------x | x------------x |  | x------------x | x------------x
		///  x------------x |--------------|  |--------------| x------------x 
		///
		/// 
		/// </summary>
		/// <param name="shapeBoundingBox"></param>
		/// <param name="latLonInView"></param>
		/// <param name="clipRect"></param>
		/// <param name="zoomLevel"></param>
		/// <returns></returns>
		internal bool IsLatLonShapeInClipRect(BoundingBoxDTO shapeBoundingBox, BoundingBoxDTO latLonInView, Rect clipRect, double zoomLevel) {
			PDFPoint northWestPoint=ConvertPointToXY(latLonInView, clipRect, shapeBoundingBox.northWest.longitude, shapeBoundingBox.northWest.latitude, zoomLevel);
			PDFPoint southEastpoint=ConvertPointToXY(latLonInView, clipRect, shapeBoundingBox.southEast.longitude, shapeBoundingBox.southEast.latitude, zoomLevel);

			//the x & (-) y are Always relevant
			if(southEastpoint.x<clipRect.Left||northWestPoint.x>clipRect.Right||southEastpoint.y<clipRect.Top||northWestPoint.y>clipRect.Bottom) {
				return false;
				}
			else {
				return true;
				}
			}

		internal static PDFPoint ConvertPointToXY(BoundingBoxDTO mapBoundingBox, Rect mapInsertDrawingRect, double lngX, double latY, double zoomLevel) {
			//Convert Lat/lon to x, Y:
			List<Point> latLonPoints=new List<Point>();
			latLonPoints.Add(new Point(lngX, latY));
			System.Windows.Point[] points=PDFdoc.ConvertLatLonToXYList(latLonPoints, mapBoundingBox, mapInsertDrawingRect, ConvertZoomLevelToRoundingDecimalPoints(zoomLevel));
			return new PDFPoint(points[0].X, points[0].Y);
			}

		internal static System.Windows.Point[] ConvertLatLonToXYList(List<System.Windows.Point> modifiedPoints, BoundingBoxDTO boundingBoxLatLon, Rect borderRectXY, int roundDecimalPoints) {
			//the borderRect is written in XY' coords (negative Y) because that's the way silverlight writes shapes

			//mapBoundingBox is always in Lat,lon
			double mapLeftX=borderRectXY.X;
			double mapTopY=borderRectXY.Y;
			double mapRightX=(borderRectXY.X+borderRectXY.Width);//gets bigger
			double mapBottomY=(borderRectXY.Y+borderRectXY.Height);

			//get the degree values
			double lngShapeWest=boundingBoxLatLon.northWest.longitude;
			double lngShapeEast=boundingBoxLatLon.southEast.longitude;
			double latShapeSouth=boundingBoxLatLon.southEast.latitude;
			double latShapeNorth=boundingBoxLatLon.northWest.latitude;

			double xScale=(float)(mapRightX-mapLeftX)/(float)(lngShapeEast-lngShapeWest);

			double ShapeLeft=lngShapeWest*xScale-mapLeftX;
			double ShapeBottom=latShapeSouth*xScale-mapTopY;
			Point[] mapPoints=new Point[modifiedPoints.Count];
			int i=0;
			foreach(System.Windows.Point p in modifiedPoints) {
				Point n=new Point();
				n.X=p.X*xScale-ShapeLeft;

				//y uses the same scale as x
				n.Y=p.Y*xScale-ShapeBottom;
				//flip it back
				n.Y=mapBottomY*((mapBottomY-n.Y)/mapBottomY)+mapTopY;
				mapPoints[i]=n;
				i++;
				}
			return mapPoints;
			}

		/// <summary>
		/// Shifts all drawn points to their correct place on the page relative to border
		/// </summary>
		/// <param name="points"></param>
		/// <param name="border"></param>
		internal void ShiftXYPointsToOrigin(Point[] points, Rect border) {
			for(int i=0;i<points.Length;i++) {
				points[i].X+=border.X;
				points[i].Y+=border.Y;
				}
			}

		internal System.IO.MemoryStream ToPDF() {
			MemoryStream pdfStream=new MemoryStream();
			Save(pdfStream);
			pdfStream.Seek(0, System.IO.SeekOrigin.Begin);
			return pdfStream;
			}

		//static util function to be common to boundaries?
		public static double SetStringListFontSizeToFit(List<PDFString> stringList, double boundaryWidth, double boundaryHeight, double padding) {
			double newFontSize=1.0;
			bool keepSizing=true;
			bool verticalOverflow=false;

			while(keepSizing) {
				//tally y padding
				newFontSize++;
				double totalTextYSize=padding;
				double maxStringXSize=padding;
				foreach(PDFString s in stringList) {
					s.UpdateFontSize(newFontSize);
					totalTextYSize+=(s.textBoxSize.Height+padding);
					//vertical padding is only between lines. This is the total x-width needed to display the string
					if(padding+s.textBoxSize.Width+padding>maxStringXSize) {
						maxStringXSize=padding+s.textBoxSize.Width+padding;
						}
					}
				//if X is too big:
				if(maxStringXSize>=boundaryWidth) {
					keepSizing=false;
					verticalOverflow=true;
					}
				//if y is too big:
				else if(totalTextYSize>=boundaryHeight) {
					keepSizing=false;
					}
				}
			//we went one pt too big to exceed the limit...
			newFontSize--;
			double recalcedTextYSize=0.0;
			//recalc the total height of the strings
			foreach(PDFString s in stringList) {
				s.UpdateFontSize(newFontSize);
				//resets font size too..
				recalcedTextYSize+=s.textBoxSize.Height;
				}

			//((height-y) - Totalpadding)/totalstrings
			if(verticalOverflow) {
				//we're gonna set the padding to push the strings apart so the whole line is used
				padding=(boundaryHeight-recalcedTextYSize)/(stringList.Count+1);
				}

			return padding;
			}

		}

	}
