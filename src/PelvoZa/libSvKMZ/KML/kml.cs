/*
 * Maps a district plan's KML XML onto plain classes for XmlSerializer. kml is the root and holds
 * Document elements. Each Document holds an Atom author and link plus placemarks, and each
 * placemark holds styles, ExtendedData and MultiGeometry polygons. kml.Serialize writes an object
 * to a fresh UTF-8 stream, and kml.Deserialize reads one back through the same cached serializer.
 * Values stay as text, as in the XML, except the ExtendedData flags (bool) and targetPopulation
 * (int).
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PelvoZa.libSvKMZ.KML
{
    // KML 2.2 object model of a district plan, read and written with XmlSerializer.
    // The document carries the plan's metadata (NumberofDistricts, plantype) and each placemark
    // one district, with its state and extents in ExtendedData and its rings in MultiGeometry.

    #region kml
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    [XmlRoot(Namespace = kml.KmlNamespace, IsNullable = false)]
    public class kml
    {
        /// <summary>
        /// Default namespace of every type here; child elements fall into it unless an attribute
        /// names another namespace.
        /// </summary>
        public const string KmlNamespace = "http://www.opengis.net/kml/2.2";
        /// <summary>
        /// Namespace of the document's author and link elements, written with the prefix "atom".
        /// </summary>
        public const string AtomNamespace = "http://www.w3.org/2005/Atom";

        /// <summary>
        /// Built once and shared by Serialize and Deserialize, since building an XmlSerializer for
        /// a type is costly.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(kml));

        /// <summary>
        /// Each Document element becomes one array entry; a null array writes no Document.
        /// </summary>
        [XmlElement("Document")]
        public kmlDocument[] Items { get; set; }

        /// <summary>
        /// Writes the KML document (UTF-8) to a new stream, positioned at its start.
        /// </summary>
        public static MemoryStream Serialize(kml kmlFile)
        {
            // The caller owns the returned stream and must dispose it.
            MemoryStream stream = new MemoryStream();
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            // The empty prefix makes KML the default namespace, so its elements carry no prefix
            // while Atom elements get "atom:".
            namespaces.Add("", KmlNamespace);
            namespaces.Add("atom", AtomNamespace);

            XmlWriterSettings settings = new XmlWriterSettings();
            // false means no byte-order mark is written before the XML declaration.
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            // Keeps the MemoryStream open when the writer is disposed, so it can be rewound and
            // returned.
            settings.CloseOutput = false;
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                serializer.Serialize(writer, kmlFile, namespaces);
            }
            // Rewound so that the caller reads from the XML declaration onward.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Reads from the stream's current position; XmlSerializer throws InvalidOperationException
        /// on XML it cannot map.
        /// </summary>
        internal static kml Deserialize(Stream stream)
        {
            return (kml)serializer.Deserialize(stream);
        }
    }
    #endregion

    #region Document
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlDocument
    {
        [XmlElement("name")]
        public string name { get; set; }

        /// <summary>
        /// The element is in the Atom namespace, and so is its type, so the name child is written
        /// there as well.
        /// </summary>
        [XmlElement("author", Namespace = kml.AtomNamespace)]
        public kmlDocumentAtomAuthor atomAuthor { get; set; }

        [XmlElement("link", Namespace = kml.AtomNamespace)]
        public kmlDocumentAtomLink atomLink { get; set; }

        [XmlElement("description")]
        public string description { get; set; }

        /// <summary>
        /// Kept as text; the count is not parsed or checked here.
        /// </summary>
        [XmlElement("NumberofDistricts")]
        public string NumberofDistricts { get; set; }

        [XmlElement("plantype")]
        public string plantype { get; set; }

        /// <summary>
        /// XmlElement on an array writes repeated Placemark elements directly under Document, with
        /// no wrapping element; the same holds for each array below.
        /// </summary>
        [XmlElement("Placemark")]
        public kmlDocumentPlacemark[] Placemark { get; set; }
    }

    /// <summary>
    /// Anonymous type in the Atom namespace, so its name child is read and written as atom:name.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.AtomNamespace)]
    public class kmlDocumentAtomAuthor
    {
        [XmlElement("name")]
        public string name { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.AtomNamespace)]
    public class kmlDocumentAtomLink
    {
        /// <summary>
        /// href is an XML attribute, not a child element, as Atom's link uses it.
        /// </summary>
        [XmlAttribute("href")]
        public string href { get; set; }
    }
    #endregion

    #region Placemark
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlDocumentPlacemark
    {
        [XmlElement("name")]
        public string name { get; set; }

        [XmlElement("open")]
        public string open { get; set; }

        [XmlElement("description")]
        public string description { get; set; }

        [XmlElement("Style")]
        public kmlDocumentPlacemarkStyle[] Style { get; set; }

        [XmlElement("ExtendedData")]
        public kmlDocumentPlacemarkExtendedData ExtendedData { get; set; }

        /// <summary>
        /// Several MultiGeometry elements may appear; each may hold polygons and points.
        /// </summary>
        [XmlElement("MultiGeometry")]
        public kmlDocumentPlacemarkMultiGeometry[] MultiGeometry { get; set; }

        // a simple (not multi) geometry; plans are written with MultiGeometry only
        [XmlElement("Polygon")]
        public kmlDocumentPlacemarkMultiGeometryPolygon Polygon { get; set; }
    }
    #endregion

    #region Style
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlDocumentPlacemarkStyle
    {
        [XmlElement("IconStyle")]
        public kmlDocumentPlacemarkStyleIconStyle IconStyle { get; set; }

        /// <summary>
        /// Arrays, so repeated LineStyle or PolyStyle elements in one Style are all kept.
        /// </summary>
        [XmlElement("LineStyle")]
        public kmlDocumentPlacemarkStyleLineStyle[] LineStyle { get; set; }

        [XmlElement("PolyStyle")]
        public kmlDocumentPlacemarkStylePolyStyle[] PolyStyle { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlDocumentPlacemarkStyleIconStyle
    {
        [XmlElement("Icon")]
        public string Icon { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlDocumentPlacemarkStyleLineStyle
    {
        /// <summary>
        /// KML colors are aabbggrr hex text, kept here unparsed.
        /// </summary>
        [XmlElement("color")]
        public string color { get; set; }

        [XmlElement("width")]
        public string width { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlDocumentPlacemarkStylePolyStyle
    {
        [XmlElement("color")]
        public string color { get; set; }

        /// <summary>
        /// fill and outline stay as text such as "0" or "1" and are not turned into bools.
        /// </summary>
        [XmlElement("fill")]
        public string fill { get; set; }

        [XmlElement("outline")]
        public string outline { get; set; }
    }
    #endregion

    #region ExtendedData
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlDocumentPlacemarkExtendedData
    {
        /// <summary>
        /// XmlSerializer reads true/false or 1/0 and writes true/false; a missing element leaves
        /// false.
        /// </summary>
        [XmlElement("hasHole")]
        public bool hasHole { get; set; }

        [XmlElement("isLocked")]
        public bool isLocked { get; set; }

        [XmlElement("isSelected")]
        public bool isSelected { get; set; }

        [XmlElement("isContiguous")]
        public bool isContiguous { get; set; }

        /// <summary>
        /// Non-numeric text makes deserialization fail; a missing element leaves 0.
        /// </summary>
        [XmlElement("targetPopulation")]
        public int targetPopulation { get; set; }

        [XmlElement("LatLonAltBox")]
        public kmlLatLonAltBox latLonAltBox { get; set; }

        [XmlElement("centerPoint")]
        public kmlPoint centerPoint { get; set; }

        /// <summary>
        /// Each SubShapeList or holeList entry carries only a LatLonAltBox.
        /// </summary>
        [XmlElement("SubShapeList")]
        public kmlDocumentPlacemarkExtendedDataSubShapeList[] SubShapeList { get; set; }

        [XmlElement("holeList")]
        public kmlDocumentPlacemarkExtendedDataSubShapeList[] holeList { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlDocumentPlacemarkExtendedDataSubShapeList
    {
        [XmlElement("LatLonAltBox")]
        public kmlLatLonAltBox latLonAltBox { get; set; }
    }
    #endregion

    #region MultiGeometry
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlDocumentPlacemarkMultiGeometry
    {
        /// <summary>
        /// A polygon maps only outerBoundaryIs; any innerBoundaryIs in the XML has no member and is
        /// skipped on read.
        /// </summary>
        [XmlElement("Polygon")]
        public kmlDocumentPlacemarkMultiGeometryPolygon[] Polygon { get; set; }

        [XmlElement("Point")]
        public kmlPoint[] Point { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlDocumentPlacemarkMultiGeometryPolygon
    {
        [XmlElement("outerBoundaryIs")]
        public kmlDocumentPlacemarkMultiGeometryPolygonOuterBoundaryIs outerBoundaryIs { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlDocumentPlacemarkMultiGeometryPolygonOuterBoundaryIs
    {
        [XmlElement("LinearRing")]
        public kmlDocumentPlacemarkMultiGeometryPolygonOuterBoundaryIsLinearRing linearRing { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlDocumentPlacemarkMultiGeometryPolygonOuterBoundaryIsLinearRing
    {
        /// <summary>
        /// KML coordinates text: whitespace-separated lon,lat[,alt] tuples, longitude first, kept
        /// as one string.
        /// </summary>
        [XmlElement("coordinates")]
        public string coordinates { get; set; }
    }
    #endregion

    #region Shared elements
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlLatLonAltBox
    {
        /// <summary>
        /// Box edges in degrees, kept as text.
        /// </summary>
        [XmlElement("north")]
        public string north { get; set; }

        [XmlElement("south")]
        public string south { get; set; }

        [XmlElement("east")]
        public string east { get; set; }

        [XmlElement("west")]
        public string west { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = kml.KmlNamespace)]
    public class kmlPoint
    {
        [XmlElement("name")]
        public string name { get; set; }

        /// <summary>
        /// In KML a point's coordinates hold one lon,lat[,alt] tuple.
        /// </summary>
        [XmlElement("coordinates")]
        public string coordinates { get; set; }
    }
    #endregion
}
