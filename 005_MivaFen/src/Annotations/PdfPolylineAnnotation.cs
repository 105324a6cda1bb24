#if PORTABLE
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Xml;
using System.Globalization;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Core.Filters;
using System.Collections.Generic;
using MivaFen.Actions;

#else
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Actions;
#endif

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represent PDF polyline annotation object.
    /// </summary>
    public class PdfPolylineAnnotation : PdfMarkupAnnotation
    {

        #region Fields

        /// <summary>
        /// Holds border padding.
        /// </summary>
        protected double padding;

        /// <summary>
        /// List of points.
        /// </summary>
        private PdfPoint[] list;

        /// <summary>
        /// Holds border object.
        /// </summary>
        protected PdfAnnotationBorder border;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPolylineAnnotation"/> class.
        /// </summary>
        public PdfPolylineAnnotation()
        {
            this.Elements[PdfNames.Subtype] = PdfNames.PolyLine;
            this.Elements[PdfNames.Rect] = new PdfCosArray(new double[4] { 0, 0, 1, 1 });

            //last resort for the color of the annotation
            this.Elements[PdfNames.C] = new PdfCosArray(new double[3] { 1, 0, 0 });
            annotationType = PdfAnnotationType.Polyline;

            padding = 0;
            UpdateAssistant(true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPolylineAnnotation"/> class.
        /// </summary>
        /// <param name="cosDictionary">Dictionary that was initilaized from the PDF document.</param>
        internal PdfPolylineAnnotation(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
            this.annotationType = PdfAnnotationType.Polyline;
            this.padding = 0;

            PdfCosDictionary bs = cosDictionary[PdfNames.BS] as PdfCosDictionary;
            if (bs != null)
            {
                this.border = new PdfAnnotationBorder(bs);
                this.border.EditAspect = this;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when page updated, when this object is bound to page.
        /// </summary>
        protected override void OnPageUpdated(PdfPage page)
        {
            if (this.list != null)
            {
                SetPoints(this.list);
            }
        }

        /// <summary>
        /// Sets the points list.
        /// </summary>
        /// <param name="points">The points.</param>
        private void SetPoints(PdfPoint[] points)
        {
            double minX = 999999;
            double minY = 999999;
            double maxX = -999999;
            double maxY = -999999;
            bool isInitialized = false;

            PdfCosArray v = new PdfCosArray();
            this.Elements[PdfNames.Vertices] = v;

            for (int i = 0; i < points.Length; i++)
            {
                if (points[i] != null)
                {
                    PdfPoint p = points[i].ConvertFromPage(this.Page);

                    v.Add(new PdfCosNumber(p.X));
                    v.Add(new PdfCosNumber(p.Y));

                    if (p.X < minX)
                    {
                        minX = p.X;
                    }

                    if (p.X > maxX)
                    {
                        maxX = p.X;
                    }

                    if (p.Y < minY)
                    {
                        minY = p.Y;
                    }

                    if (p.Y > maxY)
                    {
                        maxY = p.Y;
                    }

                    isInitialized = true;
                }
            }

            if (isInitialized)
            {
                double borderWidth = border != null ? border.Width : 1;

                if (this.padding < borderWidth)
                {
                    padding = borderWidth;
                }

                this.Elements[PdfNames.Rect] = new PdfCosArray(new double[4] { minX - padding, minY - padding, maxX + padding, maxY + padding });
            }

            UpdateAssistant(true);
        }


        /// <summary>
        /// Creates appearace stream.
        /// </summary>
        internal override void UpdateAssistant(bool force)
        {
            if (isInitialization)
            {
                return;
            }

            var formStream = new PdfCosStream();

            //create form stream
            formStream[PdfNames.Type] = PdfNames.XObject;
            formStream[PdfNames.Subtype] = PdfNames.Form;
            formStream[PdfNames.FormType] = new PdfCosNumber(1.0);

            //build resource dictionary
            var procset = new PdfCosArray();
            procset.Add(PdfNames.PDF);

            var resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procset;

            string prefix = "";

            //opacity ?
            if (this.Opacity < 1 && this.Opacity >= 0)
            {
                var graphicState = new PdfCosDictionaryContainer();
                graphicState[PdfNames.Type] = PdfNames.ExtGState;
                //stroke opacity
                graphicState[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                //non-stroke opacity
                graphicState[PdfNames.ca] = new PdfCosNumber(this.Opacity);

                var extGState = new PdfCosDictionary();
                extGState["GSO0"] = graphicState;

                resources[PdfNames.ExtGState] = extGState;

                prefix = "/GSO0 gs\n";
            }

            formStream[PdfNames.Resources] = resources;
            formStream.InternalStream = new PdfBlockStream();

            //write opacity settings in page stream
            Utilities.WriteString(formStream.InternalStream, prefix);

            //calculate form bounding box
            var bbox = this.InsertOptions;
            double width = bbox.Width;
            double height = bbox.Height;
            int rotate = this.Rotation;
            if (rotate == 90 || rotate == -90 || rotate == 270 || rotate == -270)
            {
                width = bbox.Height;
                height = bbox.Width;
                //apply scaling
                double scaleX = bbox.Width / width;
                double scaleY = bbox.Height / height;
                //reverse scaling
                Utilities.WriteArray(formStream.InternalStream, new double[] { scaleY, 0, 0, scaleX });
                Utilities.WriteString(formStream.InternalStream, " cm\n");
            }
            var lbbox = new double[4] { 0, 0, width, height };
            formStream[PdfNames.BBox] = new PdfCosArray(lbbox);

            //possible vertical and horizontal translation
            //when matrix is applied it translates vertically
            var lmatrix = FormRotationTransform(lbbox, rotate);
            formStream[PdfNames.Matrix] = new PdfCosArray(lmatrix);

            string[] draw = new string[] { "", "fa ", "f ", "" };
            int lineDrawCode = 0;

            double borderWidth = 0;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] dash = null;
            if (this.border != null)
            {
                borderWidth = border.Width;
                borderStyle = border.Style;
                dash = this.border.DashPattern;
            }

            PdfColor strokeColor = GetStrokeColor();
            if (strokeColor != null && borderWidth > 0)
            {
                var stroke = strokeColor.ChangeResource(this.doubleBuffer, 0);
                Utilities.WriteMatch(formStream.InternalStream, this.doubleBuffer, 0, stroke, true);

                lineDrawCode = 2;
            }

            PdfColor interiorColor = this.InteriorColor;
            if (interiorColor != null)
            {
                var nonstroke = interiorColor.ChangeResource(this.doubleBuffer, 0);
                Utilities.WriteMatch(formStream.InternalStream, this.doubleBuffer, 0, nonstroke, false);

                lineDrawCode++;
            }

            if (borderWidth > 0)
            {
                Utilities.WriteArray(formStream.InternalStream, new double[] { borderWidth });
                Utilities.WriteString(formStream.InternalStream, " w\n");
            }

            if (borderStyle == PdfAnnotationBorderStyle.Dashed)
            {
                //dashed border
                if (dash == null)
                {
                    //dash custom pattern default when not set is: [3x borderWidth 3x borderWidth]
                    dash = new double[2] { 3.0 * borderWidth, 3.0 * borderWidth };
                }
                Utilities.WriteString(formStream.InternalStream, "[");
                Utilities.WriteString(formStream.InternalStream, "]");
                Utilities.WriteArray(formStream.InternalStream, dash);
                Utilities.WriteString(formStream.InternalStream, "] ");
            }

            var v = this.Elements[PdfNames.Vertices] as PdfCosArray;

            if (v != null)
            {
                if (v.Length > 0)
                {
                    double[] arry = v.ToDoubleArray();

                    if (arry.Length > 1)
                    {
                        //transform co-ordinates
                        double x = arry[0] - bbox.LLX;
                        double y = arry[1] - bbox.LLY;

                        Utilities.WriteArray(formStream.InternalStream, new double[] { x, y });
                        Utilities.WriteString(formStream.InternalStream, " m\n");
                    }

                    for (int i = 2; i < arry.Length; i += 2)
                    {
                        double x = arry[i] - bbox.LLX;
                        double y = arry[i + 1] - bbox.LLY;

                        Utilities.WriteArray(formStream.InternalStream, new double[] { x, y });
                        Utilities.WriteString(formStream.InternalStream, " l\n");
                    }

                    if (arry.Length > 3)
                    {
                        if (this.annotationType == PdfAnnotationType.Polygon)
                        {
                            //close polygon shape
                            Utilities.WriteString(formStream.InternalStream, "s ");
                        }

                        Utilities.WriteString(formStream.InternalStream, draw[lineDrawCode] + "\n");
                    }
                }
            }

            formStream.InternalStream = Filter.Encode(formStream.InternalStream);

            formStream[PdfNames.Filter] = PdfNames.FlateDecode;

            var atts = new PdfCosDictionary();
            atts[PdfNames.N] = formStream;
            this.Elements[PdfNames.AP] = atts;

            this.appearance = new PdfAnnotationAppearance(formStream);
        }

        /// <summary>
        /// Writes XFDF start element. It must be overriden in derived classes.
        /// Return false when further custom writing is not needed.
        /// </summary>
        /// <param name="writer">XmlWriter to write data into.</param>
        protected override bool WriteXFDFStartElement(XmlWriter writer)
        {
            writer.WriteStartElement("polyline");

            return true;
        }

        /// <summary>
        /// Writes annotation attributes.
        /// </summary>
        /// <param name="writer">XmlWriter to write attributes to.</param>
        protected override void WriteXFDFAttributes(XmlWriter writer)
        {
            base.WriteXFDFAttributes(writer);

            PdfColor interiorColor = this.InteriorColor;
            if (interiorColor != null)
            {
                writer.WriteAttributeString("interior-color", interiorColor.ToRgbColor().ToHTMLString());
            }

            if (this.border != null)
            {
                //border properties
                //color
                PdfColor c = this.border.Color;
                if (c != null)
                {
                    writer.WriteAttributeString("color", c.ToRgbColor().ToHTMLString());
                }

                //width
                writer.WriteAttributeString("width",
                    String.Format(CultureInfo.InvariantCulture, "{0}", this.border.Width));

                double[] dash = this.border.DashPattern;
                if (dash != null)
                {
                    var accu = new StringBuilder();
                    for (int i = 0; i < dash.Length; i++)
                    {
                        accu.AppendFormat(CultureInfo.InvariantCulture, "{0}, ", dash[i]);
                    }

                    writer.WriteAttributeString("dashes", accu.ToString());
                }

                bool ignoreBorderStyle = false;

                var be = this.Elements[PdfNames.BE] as PdfCosDictionary;
                if (be != null)
                {
                    ignoreBorderStyle = be.GetInt(PdfNames.I, -1) > 0;
                }

                if (!ignoreBorderStyle)
                {
                    writer.WriteAttributeString("style", this.border.Style.ToString().ToLower());
                }
            }
        }
        /// <summary>
        /// Writes XFDF child nodes that represent annotation's points data.
        /// </summary>
        /// <param name="writer">XmlWriter to write data into.</param>
        protected override void WriteXFDFChildNodes(XmlWriter writer, int pageNumber)
        {
            base.WriteXFDFChildNodes(writer, pageNumber);

            var v = this.Elements[PdfNames.Vertices] as PdfCosArray;
            if (v != null)
            {
                writer.WriteStartElement("vertices");

                double[] pointsOrLineArray = v.ToDoubleArray();

                for (int i = 0; i < pointsOrLineArray.Length / 2; i++)
                {
                    writer.WriteString(String.Format(CultureInfo.InvariantCulture, "{0},{1};",
                        pointsOrLineArray[2 * i], pointsOrLineArray[2 * i + 1]));
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Called when annotation dictionary is parsed in PdfLoadedDocument.
        /// Called to give derived classes an opportunity to properly initalize dictionary content.
        /// Provides mechenism for loading of data from XFDF documents.
        /// </summary>
        /// <param name="node">Parsed XMLnode.</param>
        /// <param name="cache">XmlNameCache containing annotation element and attribute names.</param>
        internal override void OnAddingToPage(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlNameCache cache)
        {
            base.OnAddingToPage(node, cache);

            string attribute;
            if (node.Attributes.TryGetValue(cache.GetName("interior-color"), out attribute))
            {
                this.InteriorColor = PdfRgbColor.ParseHEX(attribute);
            }

            this.Border = new PdfAnnotationBorder();

            if (node.Attributes.TryGetValue(cache.GetName("color"), out attribute))
            {
                this.Border.Color = PdfRgbColor.ParseHEX(attribute);
            }

            string borderWidth;
            string borderDash;
            string borderStyle;
            if (node.Attributes.TryGetValue(cache.GetName("width"), out borderWidth))
            {
                double _borderWidth;
                Double.TryParse(borderWidth, NumberStyles.Float, CultureInfo.InvariantCulture, out _borderWidth);
                this.Border.Width = _borderWidth;
            }

            if (node.Attributes.TryGetValue(cache.GetName("dashes"), out borderDash))
            {
                string[] values = borderDash.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                double[] v = new double[values.Length];

                for (int i = 0; i < values.Length; i++)
                {
                    Double.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
                }

                this.Border.DashPattern = v;
            }

            node.Attributes.TryGetValue(cache.GetName("style"), out borderStyle);

            switch (borderStyle)
            {
                case "solid":
                    {
                        this.Border.Style = PdfAnnotationBorderStyle.Solid;
                        break;
                    }
                case "dashed":
                    {
                        this.Border.Style = PdfAnnotationBorderStyle.Dashed;
                        break;
                    }
                case "beveled":
                    {
                        this.Border.Style = PdfAnnotationBorderStyle.Beveled;
                        break;
                    }
                case "inset":
                    {
                        this.Border.Style = PdfAnnotationBorderStyle.Inset;
                        break;
                    }
                case "underline":
                    {
                        this.Border.Style = PdfAnnotationBorderStyle.Underline;
                        break;
                    }
            }

            var pointsNode = node.SelectSingleNode(new string[] { "vertices" });
            if (pointsNode != null)
            {
                var v = new PdfCosArray();
                this.Elements[PdfNames.Vertices] = v;

                var pointsArray = pointsNode.Content.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string pointString in pointsArray)
                {
                    var coordinates = pointString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    double x = 0;
                    double y = 0;
                    if (coordinates.Length > 0)
                    {
#if SILVERLIGHT
                        Double.TryParse(coordinates[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
#else
                          double.TryParse(coordinates[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
#endif
                    }

                    if (coordinates.Length > 1)
                    {
#if SILVERLIGHT
                        Double.TryParse(coordinates[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
#else
                          double.TryParse(coordinates[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
#endif
                    }

                    v.Add(new PdfCosNumber(x));
                    v.Add(new PdfCosNumber(y));
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets polyline's/polygon's vertices.
        /// </summary>
        public PdfPoint[] Points
        {
            get
            {
                PdfPoint[] points = null;

                var vertices = this.Elements[PdfNames.Vertices] as PdfCosArray;
                if (vertices != null)
                {
                    if (vertices.Length > 0)
                    {
                        points = new PdfPoint[vertices.Length / 2];

                        for (int i = 0; i < points.Length; i++)
                        {
                            double x = vertices.GetElementAsNumber(2 * i);
                            double y = vertices.GetElementAsNumber(2 * i + 1);

                            if (this.Page != null)
                            {
                                points[i] = new PdfPoint(x, y).ConvertToPage(this.Page);
                            }
                            else
                            {
                                points[i] = new PdfPoint(x, y);
                            }
                        }
                    }
                }

                return points;
            }
            set
            {
                list = value;

                if (value == null)
                {
                    this.Elements[PdfNames.Vertices] = null;
                    return;
                }

                if (page != null)
                {
                    SetPoints(list);
                }
            }
        }

        /// <summary>
        /// Gets or sets the annotation's visual rectangle.
        /// New rectangle can only be smaller or equal in size to the current rectangle.
        /// The rectangle can move within the displayed annotation.
        /// </summary>
        public override PdfVisualRectangle VisualRectangle
        {
            get
            {
                return base.VisualRectangle;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                double dx = value.Left - base.VisualRectangle.Left;
                double dy = value.Top - base.VisualRectangle.Top;

                var v = this.Points;
                for (int i = 0; i < v.Length; i++)
                {
                    v[i].X += dx;
                    v[i].Y += dy;
                }
                this.Points = v;
            }
        }

        /// <summary>
        /// Gets or sets interior fill color.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor value = null;

                var ic = this.Elements[PdfNames.IC] as PdfCosArray;
                if (ic != null)
                {
                    double[] v = ic.ToDoubleArray();
                    switch (v.Length)
                    {
                        case 1:
                            {
                                value = new PdfGrayColor(v[0]);
                                break;
                            }
                        case 3:
                            {
                                value = new PdfRgbColor((byte)(v[0] * 255 + 0.5),
                                    (byte)(v[1] * 255 + 0.5),
                                    (byte)(v[2] * 255 + 0.5));
                                break;
                            }
                        case 4:
                            {
                                value = new PdfCmykColor(v[0], v[1], v[2], v[3]);
                                break;
                            }
                    }
                }

                return value;
            }
            set
            {
                if (this.InteriorColor != value)
                {
                    if (value != null)
                    {
                        if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) &&
                            (value.ColorSpace.Type != PdfColorSpaceType.Rgb) &&
                            (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                        {
                            throw new ArgumentOutOfRangeException("value", "Invalid color space used.");
                        }

                        double[] v = value.Values;

                        this.Elements[PdfNames.IC] = new PdfCosArray(v);

                    }
                    else
                    {
                        this.Elements[PdfNames.IC] = null;
                    }

                    UpdateAssistant(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets annotation border.
        /// </summary>
        public PdfAnnotationBorder Border
        {
            get
            {
                return this.border;
            }
            set
            {
                this.border = value;

                if (this.border != null)
                {
                    this.Elements[PdfNames.BS] = this.border.CosDictionary;
                    this.border.EditAspect = this;
                    UpdateAssistant(true);
                }
                else
                {
                    this.Elements.Remove(PdfNames.BS);
                }
            }
        }

        #endregion
    }
}
