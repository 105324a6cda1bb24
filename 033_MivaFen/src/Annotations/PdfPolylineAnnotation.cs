/*
 * Represents a polyline annotation whose vertices are stored in /Vertices as a flat list of x,y
 * numbers. The Points property exposes them converted through IconTree for the current page.
 * Points assigned before a page exists are held in pendingPoints and written later by
 * OnPageUpdated. UpdateVertices stores the numbers, rebuilds /Rect from their bounds plus padding,
 * and calls CleanContext. CleanContext then rebuilds the /AP normal appearance as a compressed
 * form XObject that draws the path. XFDF export and import map the colors, border and vertices to
 * attributes and a vertices element.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Uwp;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
    public class PdfPolylineAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Margin added around the vertex bounds when /Rect is rebuilt. UpdateVertices raises it to
        /// at least the border width and does not lower it.
        /// </summary>
        protected double padding;

        /// <summary>
        /// The last value assigned to Points, kept so it can be written once a page is set.
        /// </summary>
        private PdfPoint[] pendingPoints;

        /// <summary>
        /// The border is read from /BS or assigned directly. CleanContext reads its width, style
        /// and dash pattern, and UpdateVertices reads its width.
        /// </summary>
        protected PdfAnnotationBorder border;

        /// <summary>
        /// A new polyline starts with a 0,0,1,1 rectangle and an RGB red /C color. It builds an
        /// initial appearance, which has no path until vertices are set.
        /// </summary>
        public PdfPolylineAnnotation()
        {
            this.UpdateQueue[PdfNames.Subtype] = PdfNames.PolyLine;
            this.UpdateQueue[PdfNames.Rect] = new PdfCosArray(new double[]
			{
				0.0,
				0.0,
				1.0,
				1.0
			});
            this.UpdateQueue[PdfNames.C] = new PdfCosArray(new double[]
			{
				1.0,
				0.0,
				0.0
			});
            this.annotationType = PdfAnnotationType.Polyline;
            this.padding = 0.0;
            this.CleanContext(true);
        }

        internal PdfPolylineAnnotation(PdfCosDictionary dictionary) : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.Polyline;
            this.padding = 0.0;
            // Only a /BS dictionary yields a border object. Without one, border stays null and
            // appearance generation uses a stroke width of 0.
            PdfCosDictionary pdfCosDictionary = dictionary[PdfNames.BS] as PdfCosDictionary;
            if (pdfCosDictionary != null)
            {
                this.border = new PdfAnnotationBorder(pdfCosDictionary)
                {
                    HideRegistry = this
                };
            }
        }

        public PdfPoint[] Points
        {
            get
            {
                // Each pair of numbers becomes one point, so a 6-number array gives 3 points and a
                // trailing odd number is dropped. An absent or empty array returns null. With a
                // page, each point passes through IconTree.ConnectDatabase; without one, the raw
                // values are returned. A fresh array is built on every call.
                PdfPoint[] points = null;
                PdfCosArray pdfCosArray = this.UpdateQueue[PdfNames.Vertices] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    if (pdfCosArray.Length > 0)
                    {
                        points = new PdfPoint[pdfCosArray.Length / 2];
                        for (int i = 0; i < points.Length; i++)
                        {
                            double x = pdfCosArray.GetElementAsNumber(2 * i);
                            double y = pdfCosArray.GetElementAsNumber(2 * i + 1);
                            if (this.Page != null)
                            {
                                points[i] = IconTree.ConnectDatabase(new PdfPoint(x, y), this.Page);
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
                // The value is always remembered in pendingPoints. Null clears /Vertices at once.
                // Otherwise the vertices are written now only if a page exists; if not,
                // OnPageUpdated writes them later.
                this.pendingPoints = value;
                if (value == null)
                {
                    this.UpdateQueue[PdfNames.Vertices] = null;
                    return;
                }
                if (this.page != null)
                {
                    this.UpdateVertices(this.pendingPoints);
                }
            }
        }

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
                    throw new ArgumentNullException("VisualRectangle");
                }
                // Moving the rectangle moves every vertex by the same offset, and the rectangle is
                // then recomputed from the moved points. Without vertices nothing is moved.
                double offsetX = value.Left - base.VisualRectangle.Left;
                double offsetY = value.Top - base.VisualRectangle.Top;
                PdfPoint[] points = this.Points;
                for (int i = 0; points != null && i < points.Length; i++)
                {
                    points[i].X = points[i].X + offsetX;
                    points[i].Y = points[i].Y + offsetY;
                }
                // Points returns new objects on each call, so the shifted points take effect only
                // when assigned back. Once a page exists, that assignment rewrites /Vertices and
                // /Rect.
                this.Points = points;
            }
        }

        public PdfColor InteriorColor
        {
            get
            {
                PdfColor result = null;
                // The component count picks the color type: 1 gives gray, 3 gives RGB, 4 gives
                // CMYK, and any other count gives null. RGB components are scaled to bytes with
                // rounding, so 0.5 gives 255*0.5+0.5 = 128.
                PdfCosArray pdfCosArray = this.UpdateQueue[PdfNames.IC] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    double[] components = pdfCosArray.DisableDeployment();
                    switch (components.Length)
                    {
                        case 1:
                            result = new PdfGrayColor(components[0]);
                            break;
                        case 3:
                            result = new PdfRgbColor((byte)(255.0 * components[0] + 0.5), (byte)(255.0 * components[1] + 0.5), (byte)(255.0 * components[2] + 0.5));
                            break;
                        case 4:
                            result = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            break;
                    }
                }
                return result;
            }
            set
            {
                if (this.InteriorColor != value)
                {
                    // Only gray, RGB and CMYK colors are accepted, matching the three cases the
                    // getter reads back; other color spaces throw. Null removes /IC. In every case
                    // the appearance is then rebuilt.
                    if (value != null)
                    {
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                        }
                        double[] rebuildAssembly = value.RebuildAssembly;
                        this.UpdateQueue[PdfNames.IC] = new PdfCosArray(rebuildAssembly);
                    }
                    else
                    {
                        this.UpdateQueue[PdfNames.IC] = null;
                    }
                    this.CleanContext(true);
                }
            }
        }

        public PdfAnnotationBorder Border
        {
            get
            {
                return this.border;
            }
            set
            {
                // A non-null border is stored under /BS via its CloseConnection, receives this
                // annotation as HideRegistry, and triggers an appearance rebuild. A null border
                // leads to SaveConfig("/BS") with no rebuild.
                this.border = value;
                if (this.border != null)
                {
                    this.UpdateQueue[PdfNames.BS] = this.border.CloseConnection;
                    this.border.HideRegistry = this;
                    this.CleanContext(true);
                    return;
                }
                this.UpdateQueue.SaveConfig("/BS");
            }
        }

        protected override void OnPageUpdated(PdfPage page)
        {
            // Points assigned while no page was set are written here once the page arrives.
            if (this.pendingPoints != null)
            {
                this.UpdateVertices(this.pendingPoints);
            }
        }

        /// <summary>
        /// Needs a page, because each point is converted with IconTree.UnregisterClient against
        /// this.Page. A fresh /Vertices array replaces the old one before it is filled, and null
        /// entries are skipped. The ±999999 starting bounds are replaced by the first real
        /// coordinate within that range.
        /// </summary>
        private void UpdateVertices(PdfPoint[] points)
        {
            double minX = 999999.0;
            double minY = 999999.0;
            double maxX = -999999.0;
            double maxY = -999999.0;
            bool hasPoints = false;
            PdfCosArray pdfCosArray = new PdfCosArray();
            this.UpdateQueue[PdfNames.Vertices] = pdfCosArray;
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i] != null)
                {
                    PdfPoint pdfPoint = IconTree.UnregisterClient(points[i], this.Page);
                    pdfCosArray.Add(new PdfCosNumber(pdfPoint.X));
                    pdfCosArray.Add(new PdfCosNumber(pdfPoint.Y));
                    if (pdfPoint.X < minX)
                    {
                        minX = pdfPoint.X;
                    }
                    if (pdfPoint.X > maxX)
                    {
                        maxX = pdfPoint.X;
                    }
                    if (pdfPoint.Y < minY)
                    {
                        minY = pdfPoint.Y;
                    }
                    if (pdfPoint.Y > maxY)
                    {
                        maxY = pdfPoint.Y;
                    }
                    hasPoints = true;
                }
            }
            // The rectangle is the vertex bounds grown by padding, which is first raised to the
            // border width, or to 1.0 without a border. For points (10,20) and (30,5) with width
            // 1, the result is [9, 4, 31, 21]. If every point was null, /Rect keeps its old value
            // and /Vertices is left empty.
            if (hasPoints)
            {
                double borderWidth = (this.border != null) ? this.border.Width : 1.0;
                if (this.padding < borderWidth)
                {
                    this.padding = borderWidth;
                }
                this.UpdateQueue[PdfNames.Rect] = new PdfCosArray(new double[]
				{
					minX - this.padding,
					minY - this.padding,
					maxX + this.padding,
					maxY + this.padding
				});
            }
            this.CleanContext(true);
        }

        /// <summary>
        /// Does nothing during initialization. Otherwise it builds a new form XObject and fills its
        /// content stream. It then replaces /AP with a normal appearance holding that stream and
        /// updates the appearance field.
        /// </summary>
        internal override void CleanContext(bool regenerate)
        {
            if (this.isInitialization)
            {
                return;
            }
            PdfCosStream pdfCosStream = new PdfCosStream();
            pdfCosStream[PdfNames.Type] = PdfNames.XObject;
            pdfCosStream[PdfNames.Subtype] = PdfNames.Form;
            pdfCosStream[PdfNames.FormType] = new PdfCosNumber(1.0);
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;
            string graphicsState = "";
            // Opacity below 1 adds an ExtGState named /Opacity that sets both stroke (CA) and fill
            // (ca) alpha, and the content starts with "/Opacity gs" to apply it. At 1.0 no
            // graphics state is added.
            if (this.Opacity < 1.0)
            {
                if (this.Opacity >= 0.0)
                {
                    PdfCosDictionaryContainer extGState = new PdfCosDictionaryContainer();
                    extGState[PdfNames.Type] = PdfNames.ExtGState;
                    extGState[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                    extGState[PdfNames.ca] = new PdfCosNumber(this.Opacity);
                    PdfCosDictionary extGStates = new PdfCosDictionary();
                    extGStates["/Opacity"] = extGState;
                    resources[PdfNames.ExtGState] = extGStates;
                    graphicsState = "/Opacity gs\r\n";
                }
            }
            pdfCosStream[PdfNames.Resources] = resources;
            pdfCosStream.InternalStream = new PdfBlockStream();
            ControlFactory.UnregisterClient(pdfCosStream.InternalStream, graphicsState);
            PdfStandardRectangle rectangle = this.AllocateView;
            double width = rectangle.Width;
            double height = rectangle.Height;
            int rotation = this.Rotation;
            // For quarter-turn rotations the box dimensions swap and scale values are emitted.
            // With a 100 by 50 rectangle at 90 degrees, width becomes 50 and height 100,
            // widthScale is 2 and heightScale is 0.5, followed by "0 0 cm".
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = rectangle.Height;
                height = rectangle.Width;
                double widthScale = rectangle.Width / width;
                double heightScale = rectangle.Height / height;
                ControlFactory.EnableClient(pdfCosStream.InternalStream, new double[]
				{
					heightScale,
					0.0,
					0.0,
					widthScale
				});
                ControlFactory.UnregisterClient(pdfCosStream.InternalStream, "0 0 cm\n");
            }
            double[] boundingBox = new double[]
			{
				0.0,
				0.0,
				width,
				height
			};
            pdfCosStream[PdfNames.BBox] = new PdfCosArray(boundingBox);
            // The form matrix comes from SolutionCollection.EnableClient, given the box and the
            // rotation.
            double[] matrix = SolutionCollection.EnableClient(boundingBox, rotation);
            pdfCosStream[PdfNames.Matrix] = new PdfCosArray(matrix);
            // Index into the PDF painting operators: 0 means no painting, 1 fill (f), 2 stroke
            // (S), 3 fill and stroke (B).
            string[] paintOperators = new string[]
			{
				"",
				"f",
				"S",
				"B"
			};
            int paintOperator = 0;
            double borderWidth = 0.0;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] dashPattern = null;
            if (this.border != null)
            {
                borderWidth = this.border.Width;
                borderStyle = this.border.Style;
                dashPattern = this.border.DashPattern;
            }
            PdfColor strokeColor = this.GenerateClient();
            // Stroking needs both a color from GenerateClient and a positive border width, and
            // sets the index to 2. An interior color adds 1, so stroke plus fill gives 3 (B) and
            // fill alone gives 1 (f). Both colors pass through doubleBuffer, with true passed for
            // the stroke color and false for the interior color.
            if (strokeColor != null && borderWidth > 0.0)
            {
                int count = strokeColor.UncheckAssembly(this.doubleBuffer, 0);
                ControlFactory.ConnectDatabase(pdfCosStream.InternalStream, this.doubleBuffer, 0, count, true);
                paintOperator = 2;
            }
            if (this.InteriorColor != null)
            {
                int count = this.InteriorColor.UncheckAssembly(this.doubleBuffer, 0);
                ControlFactory.ConnectDatabase(pdfCosStream.InternalStream, this.doubleBuffer, 0, count, false);
                paintOperator++;
            }
            // Line width is emitted only when it is positive. Without a border it stays 0, and
            // neither a width nor a stroke is written.
            if (borderWidth > 0.0)
            {
                ControlFactory.EnableClient(pdfCosStream.InternalStream, new double[]
				{
					borderWidth
				});
                ControlFactory.UnregisterClient(pdfCosStream.InternalStream, "w\n");
            }
            // Dashed borders use projecting square caps (2 J) and their own dash pattern. Without
            // one, dash and gap both default to three times the width, so width 2 gives [6 6] with
            // phase 0.
            if (borderStyle == PdfAnnotationBorderStyle.Dashed)
            {
                if (dashPattern == null)
                {
                    dashPattern = new double[]
					{
						3.0 * borderWidth,
						3.0 * borderWidth
					};
                }
                ControlFactory.UnregisterClient(pdfCosStream.InternalStream, "2 J\n");
                ControlFactory.UnregisterClient(pdfCosStream.InternalStream, "[");
                ControlFactory.EnableClient(pdfCosStream.InternalStream, dashPattern);
                ControlFactory.UnregisterClient(pdfCosStream.InternalStream, "] 0 d\n");
            }
            // The path moves to the first vertex and draws a line to each further complete pair.
            // All coordinates are made relative to the rectangle's lower-left corner, matching the
            // 0-based BBox. Painting happens only with at least two points (more than three
            // numbers), and a polygon first closes the path with h. With a single point, only the
            // moveto is written.
            PdfCosArray verticesArray = this.UpdateQueue[PdfNames.Vertices] as PdfCosArray;
            if (verticesArray != null)
            {
                if (verticesArray.Length > 0)
                {
                    double[] vertices = verticesArray.DisableDeployment();
                    if (vertices.Length > 1)
                    {
                        double startX = vertices[0] - rectangle.LLX;
                        double startY = vertices[1] - rectangle.LLY;
                        ControlFactory.EnableClient(pdfCosStream.InternalStream, new double[]
						{
							startX,
							startY
						});
                        ControlFactory.UnregisterClient(pdfCosStream.InternalStream, "m\n");
                    }
                    for (int i = 2; i + 1 < vertices.Length; i += 2)
                    {
                        double x = vertices[i] - rectangle.LLX;
                        double y = vertices[i + 1] - rectangle.LLY;
                        ControlFactory.EnableClient(pdfCosStream.InternalStream, new double[]
						{
							x,
							y
						});
                        ControlFactory.UnregisterClient(pdfCosStream.InternalStream, "l\n");
                    }
                    if (vertices.Length > 3)
                    {
                        if (this.annotationType == PdfAnnotationType.Polygon)
                        {
                            ControlFactory.UnregisterClient(pdfCosStream.InternalStream, "h ");
                        }
                        ControlFactory.UnregisterClient(pdfCosStream.InternalStream, paintOperators[paintOperator] + "\n");
                    }
                }
            }
            // The finished content is passed through Filter.Allocate, and the stream is marked
            // FlateDecode.
            pdfCosStream.InternalStream = Filter.Allocate(pdfCosStream.InternalStream);
            pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
            // The new appearance dictionary replaces any previous /AP, and the appearance field
            // wraps the same stream.
            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            appearanceDictionary[PdfNames.N] = pdfCosStream;
            this.UpdateQueue[PdfNames.AP] = appearanceDictionary;
            this.appearance = new PdfAnnotationAppearance(pdfCosStream);
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("polyline");
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            // Colors are converted to RGB before CleanServer formats them. Border attributes
            // appear only when a border exists. Width uses up to six decimals, and dashes are
            // joined with ", ", so [3, 1.5] becomes "3, 1.5".
            PdfColor interiorColor = this.InteriorColor;
            if (interiorColor != null)
            {
                xtw.WriteAttributeString("interior-color", interiorColor.ToRgbColor().CleanServer());
            }
            if (this.border != null)
            {
                PdfColor color = this.border.Color;
                if (color != null)
                {
                    xtw.WriteAttributeString("color", color.ToRgbColor().CleanServer());
                }
                xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", this.border.Width));
                double[] dashPattern = this.border.DashPattern;
                if (dashPattern != null)
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    for (int i = 0; i < dashPattern.Length; i++)
                    {
                        stringBuilder.AppendFormat(CultureInfo.InvariantCulture, (i > 0) ? ", {0:0.######}" : "{0:0.######}", dashPattern[i]);
                    }
                    xtw.WriteAttributeString("dashes", stringBuilder.ToString());
                }
                bool hasBorderEffect = false;
                PdfCosDictionary pdfCosDictionary = this.UpdateQueue[PdfNames.BE] as PdfCosDictionary;
                if (pdfCosDictionary != null)
                {
                    hasBorderEffect = (pdfCosDictionary.HideIcon(PdfNames.I, -1) > 0);
                }
                if (!hasBorderEffect)
                {
                    xtw.WriteAttributeString("style", this.border.Style.ToString().ToLower());
                }
            }
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
            // Each vertex pair becomes "x,y;" with up to six decimals, so [1, 2, 3.5, 4] writes
            // "1,2;3.5,4;". The raw /Vertices values are written rather than the converted Points,
            // and a trailing odd number is skipped.
            PdfCosArray pdfCosArray = this.UpdateQueue[PdfNames.Vertices] as PdfCosArray;
            if (pdfCosArray != null)
            {
                xtw.WriteStartElement("vertices");
                double[] vertices = pdfCosArray.DisableDeployment();
                for (int i = 0; i < vertices.Length / 2; i++)
                {
                    xtw.WriteString(string.Format(CultureInfo.InvariantCulture, "{0:0.######},{1:0.######};", vertices[2 * i], vertices[2 * i + 1]));
                }
                xtw.WriteEndElement();
            }
        }

        internal override void AddConfig(XmlNode node, XmlNameCache nameCache)
        {
            base.AddConfig(node, nameCache);
            string interiorColorText;
            if (node.Attributes.TryGetValue(nameCache.GetName("interior-color"), out interiorColorText))
            {
                this.InteriorColor = PdfRgbColor.EnableXmlFile(interiorColorText);
            }
            // Border is always replaced with a new object here, even when the XFDF has no border
            // attributes. Width text that fails to parse leaves 0 through TryParse.
            this.Border = new PdfAnnotationBorder();
            string colorText;
            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out colorText))
            {
                this.Border.Color = PdfRgbColor.EnableXmlFile(colorText);
            }
            string widthText;
            if (node.Attributes.TryGetValue(nameCache.GetName("width"), out widthText))
            {
                double borderWidth;
                double.TryParse(widthText, NumberStyles.Float, CultureInfo.InvariantCulture, out borderWidth);
                this.Border.Width = borderWidth;
            }
            string dashesText;
            if (node.Attributes.TryGetValue(nameCache.GetName("dashes"), out dashesText))
            {
                // Dash parts are split on commas with empty entries dropped. NumberStyles.Float
                // accepts the leading space left by ", ", so "3, 1.5" reads back as [3, 1.5].
                // Parts that fail to parse become 0.
                string[] dashParts = dashesText.Split(new char[]
				{
					','
				}, StringSplitOptions.RemoveEmptyEntries);
                double[] dashPattern = new double[dashParts.Length];
                for (int i = 0; i < dashParts.Length; i++)
                {
                    double.TryParse(dashParts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashPattern[i]);
                }
                this.Border.DashPattern = dashPattern;
            }
            string styleText;
            // A missing or unknown style leaves the new border's default style. Each known
            // lowercase name, as emitted by WriteXFDFAttributes, sets the matching style.
            node.Attributes.TryGetValue(nameCache.GetName("style"), out styleText);
            if (!(styleText == "solid"))
            {
                if (!(styleText == "dashed"))
                {
                    if (!(styleText == "beveled"))
                    {
                        if (!(styleText == "inset"))
                        {
                            if (styleText == "underline")
                            {
                                this.Border.Style = PdfAnnotationBorderStyle.Underline;
                            }
                        }
                        else
                        {
                            this.Border.Style = PdfAnnotationBorderStyle.Inset;
                        }
                    }
                    else
                    {
                        this.Border.Style = PdfAnnotationBorderStyle.Beveled;
                    }
                }
                else
                {
                    this.Border.Style = PdfAnnotationBorderStyle.Dashed;
                }
            }
            else
            {
                this.Border.Style = PdfAnnotationBorderStyle.Solid;
            }
            // Vertex text is split on ';' and then on ','. A missing or unparsable coordinate
            // becomes 0, so "1,2;3;" gives [1, 2, 3, 0]. The values go straight into /Vertices,
            // without page conversion, /Rect recomputation or an appearance rebuild.
            XmlNode verticesNode = node.SelectSingleNode(new string[]
			{
				"vertices"
			});
            if (verticesNode != null)
            {
                PdfCosArray pdfCosArray = new PdfCosArray();
                this.UpdateQueue[PdfNames.Vertices] = pdfCosArray;
                string[] pointTexts = verticesNode.Content.Split(new char[]
				{
					';'
				}, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < pointTexts.Length; j++)
                {
                    string[] coordinates = pointTexts[j].Split(new char[]
					{
						','
					}, StringSplitOptions.RemoveEmptyEntries);
                    double x = 0.0;
                    double y = 0.0;
                    if (coordinates.Length != 0)
                    {
                        double.TryParse(coordinates[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                    }
                    if (coordinates.Length > 1)
                    {
                        double.TryParse(coordinates[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                    }
                    pdfCosArray.Add(new PdfCosNumber(x));
                    pdfCosArray.Add(new PdfCosNumber(y));
                }
            }
        }
    }
}
