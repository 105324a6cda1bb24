/*
 * Models a polyline markup annotation whose vertices, interior colour, border and appearance all
 * live in the annotation's DetachIcon dictionary. Points written through the Points property are
 * held in pendingPoints until a page is known. UpdateVertices then stores them as the Vertices
 * array and sets a padded Rect, and ToggleAssembly rebuilds a compressed form XObject appearance
 * stored under AP/N. OnPageUpdated replays the pending points when a page is attached later, so
 * the order of page attachment and point assignment does not matter. The XFDF methods write a
 * polyline element with colour, border and vertex data, and UnregisterActivator reads the same
 * attributes and vertices back.
 */
using System;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using System.Xml;
using System.Globalization;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Mono;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a polyline annotation.
    /// </summary>
    /// <remarks>
    /// A polyline annotation is a markup annotation that displays a set of interconnected straight lines on
    /// the page. The polyline may be open or closed.
    /// </remarks>
    public class PdfPolylineAnnotation : PdfMarkupAnnotation
    {
        #region Private fields
        /// <exclude/>
        protected double padding;
        /// <summary>
        /// The last array assigned to Points, kept so that vertices can be written once a page
        /// exists and rewritten on each later page update.
        /// </summary>
        private PdfPoint[] pendingPoints;
        /// <exclude/>
        protected PdfAnnotationBorder border;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPolylineAnnotation"/> class.
        /// </summary>
        public PdfPolylineAnnotation()
        {
            // Defaults: a placeholder unit Rect that UpdateVertices later replaces, and stroke
            // colour components 1, 0, 0.
            DetachIcon[PdfNames.Subtype] = PdfNames.PolyLine;
            DetachIcon[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            DetachIcon[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
            this.annotationType = PdfAnnotationType.Polyline;
            this.padding = 0;
            // Builds an appearance straight away; ToggleAssembly returns early while
            // isInitialization is set.
            this.ToggleAssembly(true);
        }
        #endregion

        #region Internal constructor
        /// <summary>
        /// Wraps a dictionary that already exists; only a BS entry that is a dictionary produces a
        /// border object.
        /// </summary>
        internal PdfPolylineAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.Polyline;
            this.padding = 0;
            PdfCosDictionary bs = dictionary[PdfNames.BS] as PdfCosDictionary;

            if (bs != null)
            {
                this.border = new PdfAnnotationBorder(bs);
                // The border gets this annotation through AddOutline, the same link the Border
                // setter makes.
                this.border.AddOutline = this;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Gets or sets array of <see cref="PdfPoint"/> that specifies the polyline vertices.
        /// </summary>
        public PdfPoint[] Points
        {
            get
            {
                // Null, not an empty array, is returned when Vertices is missing or has no
                // numbers.
                PdfPoint[] returnValue = null;
                PdfCosArray vertices = this.DetachIcon[PdfNames.Vertices] as PdfCosArray;

                if (vertices != null)
                {
                    if (vertices.Length > 0)
                    {
                        // Integer division drops an odd trailing number, so five stored numbers
                        // give two points.
                        returnValue = new PdfPoint[vertices.Length / 2];

                        for (int i = 0; i < returnValue.Length; i++)
                        {
                            double x = vertices.GetElementAsNumber(2 * i);
                            double y = vertices.GetElementAsNumber((2 * i) + 1);

                            // With a page, each stored pair is passed through
                            // PathQueue.BatchBuildTeltanex together with the page; without one,
                            // the raw stored numbers are returned.
                            if (this.Page != null)
                            {
                                returnValue[i] = PathQueue.BatchBuildTeltanex(new PdfPoint(x, y), this.Page);
                            }
                            else
                            {
                                returnValue[i] = new PdfPoint(x, y);
                            }
                        }
                    }
                }

                return returnValue;
            }
            set
            {
                // Stored even without a page, so that OnPageUpdated can write the vertices later.
                this.pendingPoints = value;

                if (value == null)
                {
                    // Null clears Vertices at once but leaves Rect and the appearance as they
                    // were.
                    this.DetachIcon[PdfNames.Vertices] = null;
                    return;
                }

                // Without a page nothing is written yet, so until then the getter still returns
                // the previously stored vertices.
                if (this.page != null)
                {
                    this.UpdateVertices(this.pendingPoints);
                }
            }
        }

        /// <exclude/>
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

                // Only the change in Left and Top is applied, so the polyline is moved and never
                // resized. Example: Left going from 10 to 25 and Top from 40 to 30 adds 15 to
                // every X and -10 to every Y.
                double dx = value.Left - this.VisualRectangle.Left;
                double dy = value.Top - this.VisualRectangle.Top;

                PdfPoint[] points = this.Points;

                for (int i = 0; i < points.Length; i++)
                {
                    points[i].X += dx;
                    points[i].Y += dy;
                }

                // Writing back through Points runs UpdateVertices when a page is set, which
                // recomputes Rect from the moved vertices.
                this.Points = points;
            }
        }

        /// <summary>
        /// Gets or sets interior color for the annotation.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor returnValue = null;
                PdfCosArray ic = this.DetachIcon[PdfNames.IC] as PdfCosArray;

                if (ic != null)
                {
                    // The number of components picks the colour type: 1 gives gray, 3 gives RGB
                    // and 4 gives CMYK. Any other count returns null.
                    double[] colorArray = ic.UnregisterSymbol();

                    switch (colorArray.Length)
                    {
                        case 1:
                            returnValue = new PdfGrayColor(colorArray[0]);
                            break;
                        case 3:
                            // Components in the range 0 to 1 are scaled to bytes with rounding.
                            // For example, 0.5 gives 127.5 + 0.5 = 128, and 1.0 gives 255.5, which
                            // the cast truncates to 255.
                            returnValue =
                                new PdfRgbColor((byte) ((255 * colorArray[0]) + .5), (byte) ((255 * colorArray[1]) + .5),
                                                (byte) ((255 * colorArray[2]) + .5));
                            break;
                        case 4:
                            returnValue = new PdfCmykColor(colorArray[0], colorArray[1], colorArray[2], colorArray[3]);
                            break;
                    }
                }

                return returnValue;
            }
            set
            {
                // Nothing is written or regenerated unless value differs from the colour read back
                // from IC under the != operator.
                if (this.InteriorColor != value)
                {
                    if (value != null)
                    {
                        // Only gray, RGB and CMYK can be stored as bare IC components; any other
                        // space throws before IC is changed.
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
                            value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
                            value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException("value", "Must be Gray, Rgb or Cmyk color.");
                        }

                        double[] colorComponents = value.ListBuilder;

                        this.DetachIcon[PdfNames.IC] = new PdfCosArray(colorComponents);
                    }
                    else
                    {
                        this.DetachIcon[PdfNames.IC] = null;
                    }

                    // Regenerates the appearance so that the fill operator and colour match the
                    // new IC.
                    this.ToggleAssembly(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the border for the annotation.
        /// </summary>
        public PdfAnnotationBorder Border
        {
            get
            {
                return this.border;
            }
            set
            {
                // The field is set first, so ToggleAssembly below already sees the new width,
                // style and dash pattern.
                this.border = value;

                if (this.border != null)
                {
                    this.DetachIcon[PdfNames.BS] = this.border.DeployDatabase;
                    this.border.AddOutline = this;
                    this.ToggleAssembly(true);
                }
                else
                {
                    // Null removes the BS entry without regenerating, so the old stroke stays in
                    // AP until ToggleAssembly runs again.
                    this.DetachIcon.FindDeployment("BS");
                }
            }
        }
        #endregion

        #region Protected methods
        /// <exclude/>
        protected override void OnPageUpdated(PdfPage page)
        {
            // Because pendingPoints is kept, every page update rewrites Vertices and Rect from the
            // same array.
            if (this.pendingPoints != null)
            {
                this.UpdateVertices(this.pendingPoints);
            }
        }
        #endregion

        #region Private methods
        private void UpdateVertices(PdfPoint[] points)
        {
            // The extremes start at opposite ends, so the first non-null point sets all four
            // bounds.
            double left = 999999;
            double bottom = 999999;
            double right = -999999;
            double top = -999999;
            bool ha = false;
            PdfCosArray vertices = new PdfCosArray();
            // A fresh array replaces the old vertices before the loop; null entries are skipped,
            // so an all-null input leaves Vertices empty.
            this.DetachIcon[PdfNames.Vertices] = vertices;

            for (int i = 0; i < points.Length; i++)
            {
                if (points[i] != null)
                {
                    // Each point goes through PathQueue.CloneDirectory with the page before it is
                    // stored, so Rect is computed from the same numbers that Vertices holds.
                    PdfPoint pt = PathQueue.CloneDirectory(points[i], this.Page);

                    vertices.Add(new PdfCosNumber(pt.X));
                    vertices.Add(new PdfCosNumber(pt.Y));

                    if (pt.X < left)
                    {
                        left = pt.X;
                    }
                    if (pt.X > right)
                    {
                        right = pt.X;
                    }
                    if (pt.Y < bottom)
                    {
                        bottom = pt.Y;
                    }
                    if (pt.Y > top)
                    {
                        top = pt.Y;
                    }

                    ha = true;
                }
            }
            // When no point was stored, Rect is left unchanged, but the appearance is still
            // rebuilt below.
            if (ha)
            {
                // Padding rises to the border width (1 without a border) and never shrinks,
                // because the field keeps its largest value. Example: x from 10 to 50, y from 20
                // to 60 and width 2 give a Rect of [8 18 52 62].
                double borderWidth = this.border != null ? this.border.Width : 1;

                if (this.padding < borderWidth)
                {
                    this.padding = borderWidth;
                }

                this.DetachIcon[PdfNames.Rect] =
                    new PdfCosArray(new double[] { left - this.padding, bottom - this.padding, right + this.padding, top + this.padding });
            }

            this.ToggleAssembly(true);
        }

        internal override void ToggleAssembly(bool regenerate)
        {
            // Skips all appearance work while the annotation is still being initialised.
            if (this.isInitialization)
            {
                return;
            }

            PdfCosStream stream = new PdfCosStream();

            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Form;
            stream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procSets = new PdfCosArray();
            procSets.Add(PdfNames.PDF);

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSets;
            string str = "";

            // An opacity in the range 0 up to but not including 1 adds an ExtGState named Mivoza
            // that sets CA and ca, and starts the content with "/Mivoza gs". An opacity of 1
            // leaves the content empty at this point.
            if (Opacity < 1 && Opacity >= 0)
            {
                PdfCosDictionaryContainer dc = new PdfCosDictionaryContainer();
                dc[PdfNames.Type] = PdfNames.ExtGState;
                dc[PdfNames.CA] = new PdfCosNumber(Opacity);
                dc[PdfNames.ca] = new PdfCosNumber(Opacity);

                PdfCosDictionary dc1 = new PdfCosDictionary();
                dc1["Mivoza"] = dc;
                resources[PdfNames.ExtGState] = dc1;

                str = "/Mivoza gs";
            }

            stream[PdfNames.Resources] = resources;

            stream.InternalStream = new PdfBlockStream();
            stream.InternalStream.CloneDirectory(str);

            // ResolveQueue supplies the rectangle whose size becomes the BBox and whose lower-left
            // corner is subtracted from every vertex.
            PdfStandardRectangle standardRec = this.ResolveQueue;
            double bboxWidth = standardRec.Width;
            double bboxHegiht = standardRec.Height;
            int rotate = Rotation;

            // For quarter turns the BBox width and height are swapped. Example: a rectangle 100
            // wide and 50 high gives a BBox 50 by 100, dWidth 2 and dHeight 0.5, written before cm
            // in the order dHeight, 0, 0, dWidth.
            if (rotate == 90 || rotate == -90 || rotate == 270 || rotate == -270)
            {
                bboxWidth = standardRec.Height;
                bboxHegiht = standardRec.Width;

                double dWidth = standardRec.Width / bboxWidth;
                double dHeight = standardRec.Height / bboxHegiht;

                stream.InternalStream.Register(new double[] { dHeight, 0, 0, dWidth });
                stream.InternalStream.CloneDirectory("cm");
            }

            double[] bbox = new double[] { 0, 0, bboxWidth, bboxHegiht };
            stream[PdfNames.BBox] = new PdfCosArray(bbox);

            // The Matrix entry comes from VectorLoader.Register applied to the BBox and the
            // rotation.
            double[] matrix = VectorLoader.Register(bbox, rotate);
            stream[PdfNames.Matrix] = new PdfCosArray(matrix);

            // The paint operator is chosen by index. 0 paints nothing, 1 fills, 2 strokes, and 3
            // fills and strokes. A stroke colour with width above 0
            // sets 2, and an interior colour adds 1.
            string[] status = new string[] { "", "f", "S", "B" };

            int matIndex = 0;
            double lineWidth = 0;
            PdfAnnotationBorderStyle lineStyle = PdfAnnotationBorderStyle.Solid;
            double[] dashArray = null;

            if (this.border != null)
            {
                lineWidth = this.border.Width;
                lineStyle = this.border.Style;
                dashArray = this.border.DashPattern;
            }

            // PublishActivator supplies the stroke colour, which is written only when the border
            // width is above 0. No border or a zero width means nothing is stroked.
            PdfColor interiorColor = this.PublishActivator();

            if (interiorColor != null)
            {
                if (lineWidth > 0)
                {
                    // The components are written into the shared doubleBuffer, and srcSize gives
                    // how many are valid. The flag is true in this stroke branch and false in the
                    // fill branch below.
                    int srcSize = interiorColor.DisableDevice(this.doubleBuffer, 0);

                    stream.InternalStream.BatchBuildTeltanex(this.doubleBuffer, 0,
                                                            srcSize, true);
                    matIndex = 2;
                }
            }

            if (this.InteriorColor != null)
            {
                int srcSize = this.InteriorColor.DisableDevice(this.doubleBuffer, 0);
                stream.InternalStream.BatchBuildTeltanex(this.doubleBuffer, 0,
                                                        srcSize, false);
                // Adding 1 for fill gives 3 (B) when there is also a stroke and 1 (f) when there
                // is not.
                matIndex++;
            }

            // The w operator is emitted only for a positive width.
            if (lineWidth > 0)
            {
                stream.InternalStream.Register(new double[] { lineWidth });
                stream.InternalStream.CloneDirectory("w");
            }

            // A dashed border with no pattern uses three times the width for both dash and gap.
            // For example, width 2 gives [6 6] 0 d.
            if (lineStyle == PdfAnnotationBorderStyle.Dashed)
            {
                if (dashArray == null)
                {
                    dashArray = new double[] { 3 * lineWidth, 3 * lineWidth };
                }

                stream.InternalStream.CloneDirectory("[");
                stream.InternalStream.Register(dashArray);
                stream.InternalStream.CloneDirectory("]");
                stream.InternalStream.Register(new double[] { 0 });
                stream.InternalStream.CloneDirectory("d");
            }

            // The path is built from the stored Vertices, offset by the rectangle's lower-left
            // corner so that the coordinates are relative to the BBox origin. For example, vertex
            // (110, 220) with LLX 100 and LLY 200 becomes (10, 20).
            PdfCosArray varray = this.DetachIcon[PdfNames.Vertices] as PdfCosArray;

            if (varray != null)
            {
                if (varray.Length > 0)
                {
                    double[] vertices = varray.UnregisterSymbol();

                    if (vertices.Length > 1)
                    {
                        double x = vertices[0] - standardRec.LLX;
                        double y = vertices[1] - standardRec.LLY;

                        stream.InternalStream.Register(new double[] { x, y });
                        stream.InternalStream.CloneDirectory("m");
                    }

                    for (int i = 2; i < vertices.Length; i += 2)
                    {
                        double x = vertices[i] - standardRec.LLX;
                        double y = vertices[i + 1] - standardRec.LLY;

                        stream.InternalStream.Register(new double[] { x, y });
                        stream.InternalStream.CloneDirectory("l");
                    }

                    // A paint operator is emitted only for at least two points (four numbers), so
                    // a single point produces a moveto and no painting. Only the Polygon type
                    // closes the path with h.
                    if (vertices.Length > 3)
                    {
                        if (this.annotationType == PdfAnnotationType.Polygon)
                        {
                            stream.InternalStream.CloneDirectory("h");
                        }

                        stream.InternalStream.CloneDirectory(status[matIndex] + "\n");
                    }
                }
            }

            // The content is passed through Filter.UncheckNode and marked FlateDecode.
            stream.InternalStream = Filter.UncheckNode(stream.InternalStream);
            stream[PdfNames.Filter] = PdfNames.FlateDecode;

            // Each rebuild replaces the whole AP dictionary with one holding only N, and refreshes
            // the appearance field to match.
            PdfCosDictionary Ns = new PdfCosDictionary();
            Ns[PdfNames.N] = stream;
            this.DetachIcon[PdfNames.AP] = Ns;

            this.appearance = new PdfAnnotationAppearance(stream);
        }

        /// <exclude/>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("polyline");

            return true;
        }

        /// <exclude/>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            PdfColor ic = this.InteriorColor;

            if (ic != null)
            {
                // Every interior colour is converted to RGB before NavigateLine formats it, so
                // gray and CMYK colours are exported as RGB.
                xtw.WriteAttributeString("interior-color", ic.ToRgbColor().NavigateLine());
            }

            if (this.border != null)
            {
                PdfColor brColor = this.border.Color;

                if (brColor != null)
                {
                    xtw.WriteAttributeString("color", brColor.ToRgbColor().NavigateLine());
                }

                // The invariant culture keeps the decimal point, so a width of 1.5 is written as
                // "1.5" under any locale.
                xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}",
                    this.border.Width));

                double[] dashArray = this.border.DashPattern;

                if (dashArray != null)
                {
                    StringBuilder dashAttrValue = new StringBuilder();

                    for (int i = 0; i < dashArray.Length; i++)
                    {
                        // Each value is followed by a comma, including the last one, so [3, 2]
                        // gives "3,2,". The reader drops the empty token that follows the final
                        // comma.
                        dashAttrValue.AppendFormat(CultureInfo.InvariantCulture, "{0},", dashArray[i]);
                    }

                    xtw.WriteAttributeString("dashes", dashAttrValue.ToString());
                }

                bool isBorderEffect = false;
                PdfCosDictionary be = this.DetachIcon[PdfNames.BE] as PdfCosDictionary;

                if (be != null)
                {
                    isBorderEffect = be.ChangeConnection(PdfNames.I, -1) > 0;
                }

                if (!isBorderEffect)
                {
                    // The enum name in lower case gives "solid", "beveled" and so on. Dashed
                    // is written as "dash", which is the value the reader below expects.
                    xtw.WriteAttributeString("style", this.border.Style == PdfAnnotationBorderStyle.Dashed
                        ? "dash" : this.border.Style.ToString().ToLower());
                }
            }
        }

        /// <exclude/>
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            PdfCosArray vertices = this.DetachIcon[PdfNames.Vertices] as PdfCosArray;

            if (vertices != null)
            {
                xtw.WriteStartElement("vertices");

                double[] array = vertices.UnregisterSymbol();

                // Values are written as "x,y;" pairs, so [10 20 30 40] gives "10,20;30,40;" and an
                // odd trailing number is dropped.
                for (int i = 0; i < array.Length / 2; i++)
                {
                    xtw.WriteString(
                        string.Format(CultureInfo.InvariantCulture, "{0},{1};", array[2 * i], array[(2 * i) + 1]));
                }

                xtw.WriteEndElement();
            }
        }

        /// <exclude/>
        internal override void UnregisterActivator(XmlNode node, XmlNameCache nameCache)
        {
            base.UnregisterActivator(node, nameCache);

            string attrValue;

            if (node.Attributes.TryGetValue(nameCache.GetName("interior-color"), out attrValue))
            {
                this.InteriorColor = PdfRgbColor.TestAction(attrValue);
            }

            // A new border always replaces the old one, even when no border attributes are
            // present. Setting it writes BS and regenerates the appearance.
            this.Border = new PdfAnnotationBorder();

            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out attrValue))
            {
                this.Border.Color = PdfRgbColor.TestAction(attrValue);
            }

            string floatAttributeValue;

            if (node.Attributes.TryGetValue(nameCache.GetName("width"), out floatAttributeValue))
            {
                double width;
                // A value that fails to parse leaves width at 0, because TryParse sets its out
                // value to 0.
                double.TryParse(floatAttributeValue, NumberStyles.Float, CultureInfo.InvariantCulture,
                    out width);
                this.Border.Width = width;
            }

            string fArrayAttributeValue;

            if (node.Attributes.TryGetValue(nameCache.GetName("dashes"), out fArrayAttributeValue))
            {
                // "3,2," becomes [3, 2]; a token that fails to parse becomes 0.
                string[] dArrayAttrValueTokens = fArrayAttributeValue.Split(new char[] { ',' },
                    StringSplitOptions.RemoveEmptyEntries);
                double[] dArray = new double[dArrayAttrValueTokens.Length];

                for (int i = 0; i < dArrayAttrValueTokens.Length; i++)
                {
                    bool result = double.TryParse(dArrayAttrValueTokens[i], NumberStyles.Float,
                        CultureInfo.InvariantCulture, out dArray[i]);
                }

                this.Border.DashPattern = dArray;
            }

            string attributeValue;

            if (node.Attributes.TryGetValue(nameCache.GetName("style"), out attributeValue))
            {
                // An unknown style value leaves whatever style the new border started with.
                switch (attributeValue)
                {
                    case "solid":
                        this.Border.Style = PdfAnnotationBorderStyle.Solid;
                        break;
                    case "dash":
                        this.Border.Style = PdfAnnotationBorderStyle.Dashed;
                        break;
                    case "beveled":
                        this.Border.Style = PdfAnnotationBorderStyle.Beveled;
                        break;
                    case "inset":
                        this.Border.Style = PdfAnnotationBorderStyle.Inset;
                        break;
                    case "underline":
                        this.Border.Style = PdfAnnotationBorderStyle.Underline;
                        break;
                }
            }

            // The parsed numbers go straight into Vertices with no page conversion. Rect and
            // pendingPoints are not updated here.
            XmlNode verticesNode = node.SelectSingleNode("vertices");

            if (verticesNode != null)
            {
                PdfCosArray vertices = new PdfCosArray();
                this.DetachIcon[PdfNames.Vertices] = vertices;
                string[] textTokens = verticesNode.Content.Split(new char[] { ';' },
                    StringSplitOptions.RemoveEmptyEntries);

                foreach (string textValueToken in textTokens)
                {
                    string[] verticesTokens = textValueToken.Split(new char[] { ',' },
                        StringSplitOptions.RemoveEmptyEntries);
                    double stringNum = 0;
                    double stringNum2 = 0;

                    // A missing or unparsable coordinate becomes 0, so "5;" is stored as (5, 0).
                    if (verticesTokens.Length != 0)
                        double.TryParse(verticesTokens[0], NumberStyles.Float,
                            CultureInfo.InvariantCulture, out stringNum);
                    if (verticesTokens.Length > 1)
                        double.TryParse(verticesTokens[1], NumberStyles.Float,
                            CultureInfo.InvariantCulture, out stringNum2);

                    vertices.Add(new PdfCosNumber(stringNum));
                    vertices.Add(new PdfCosNumber(stringNum2));
                }
            }
        }
        #endregion
    }
}
