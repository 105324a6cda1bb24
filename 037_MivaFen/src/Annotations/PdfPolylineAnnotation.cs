/*
 * Keeps a PDF polyline annotation's dictionary entries (Vertices, Rect, IC, BS, AP) in step with
 * its object model and renders them into an appearance form. Setting Points or moving
 * VisualRectangle goes through UpdateVertices, which rewrites Vertices and a padded Rect and then
 * calls ShowNode to rebuild the appearance stream from those entries. Points set before a page is
 * attached are held in controlPoints and replayed by OnPageUpdated. The XFDF methods write the
 * same data out as a "polyline" element and SplitPartition reads it back through the public
 * setters.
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
using MivaFen.Wpf;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a polyline annotation that displays an open connected series
    /// of line segments.
    /// </summary>
    public class PdfPolylineAnnotation : PdfMarkupAnnotation
    {
        #region FIELDS

        /// <summary>
        /// Rectangle padding.
        /// </summary>
        protected double padding;

        /// <summary>
        /// Control points array.
        /// </summary>
        private PdfPoint[] controlPoints;

        /// <summary>
        /// Border.
        /// </summary>
        protected PdfAnnotationBorder border;

        #endregion FIELDS

        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the PdfPolylineAnnotation class.
        /// </summary>
        public PdfPolylineAnnotation()
        {
            // Three numbers in C are read by PDF as an RGB color, here (1,0,0); the 1x1 Rect is a
            // placeholder until vertices set real bounds.
            SearchConnection[PdfNames.Subtype] = PdfNames.PolyLine;
            SearchConnection[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
            SearchConnection[PdfNames.C] = new PdfCosArray(1, 0, 0);
            annotationType = PdfAnnotationType.Polyline;
            padding = 0;
            // ShowNode returns at once while isInitialization is set, so this only yields an
            // appearance when that flag is already clear.
            ShowNode(true);
        }

        /// <summary>
        /// Constructors for internal use only.
        /// </summary>
        /// <param name="dictionary">Cos dictionary.</param>
        internal PdfPolylineAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            // Unlike the public constructor this leaves the loaded dictionary's AP entry alone and
            // does not call ShowNode.
            annotationType = PdfAnnotationType.Polyline;
            padding = 0;

            PdfCosDictionary bsDictionary = dictionary[PdfNames.BS] as PdfCosDictionary;

            if (bsDictionary != null)
            {
                // The border is rebuilt from the stored BS dictionary and given a back-reference
                // to this annotation through LoadDisk, as the Border setter also does.
                border = new PdfAnnotationBorder(bsDictionary);
                border.LoadDisk = this;
            }
        }

        #endregion CONSTRUCTORS

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the points in user space. Points must be in absolute
        /// coordinates.
        /// </summary>
        public PdfPoint[] Points
        {
            // Reads Vertices as flat x,y pairs; with no Vertices entry, or an empty one, the
            // result is null rather than an empty array.
            get
            {
                PdfPoint[] points = null;
                PdfCosArray vArray = SearchConnection[PdfNames.Vertices] as PdfCosArray;

                if (vArray != null)
                {
                    if (vArray.Length > 0)
                    {
                        // Integer division drops a trailing unpaired number, so five entries give
                        // two points.
                        points = new PdfPoint[vArray.Length / 2];

                        for (int i = 0; i < points.Length; i++)
                        {
                            double x = vArray.GetElementAsNumber(2 * i);
                            double y = vArray.GetElementAsNumber((2 * i + 1));

                            if (Page != null)
                            {
                                // Stored values are passed through ControlStack.ConnectTemplate
                                // with the page only when a page is attached; otherwise they are
                                // returned as stored.
                                points[i] = ControlStack.ConnectTemplate(new PdfPoint(x, y), Page);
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
                // The points are kept even when they cannot be written yet, so OnPageUpdated can
                // apply them once a page exists.
                controlPoints = value;

                if (value == null)
                {
                    // Null clears Vertices at once, while Rect and the appearance are left as they
                    // were.
                    SearchConnection[PdfNames.Vertices] = null;
                    return;
                }

                // Without a page the Vertices entry is left untouched until OnPageUpdated runs.
                if (page != null)
                {
                    UpdateVertices(controlPoints);
                }
            }
        }

        /// <summary>
        /// Gets or sets the visual rectangle.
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

                // Only the offset of the left and top edges is used, so the shape moves without
                // being resized; e.g. old Left 10 and new Left 25 add 15 to every X.
                double deltaX = value.Left - base.VisualRectangle.Left;
                double deltaY = value.Top - base.VisualRectangle.Top;

                PdfPoint[] points = Points;

                for (int i = 0; i < points.Length; i++)
                {
                    points[i].X += deltaX;
                    points[i].Y += deltaY;
                }

                // Writing the shifted points back runs UpdateVertices, which recomputes Rect from
                // the moved vertices rather than taking the given rectangle directly.
                Points = points;
            }
        }

        /// <summary>
        /// Gets or sets the color of the interior
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;
                PdfCosArray icArray = SearchConnection[PdfNames.IC] as PdfCosArray;

                if (icArray != null)
                {
                    // The number of IC components picks the color type: 1 is gray, 3 is RGB, 4 is
                    // CMYK, and any other count gives null.
                    double[] components = icArray.CloneView();

                    switch (components.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(components[0]);
                            break;
                        case 3:
                            // Each 0..1 component is scaled to a byte with rounding; e.g. 0.5
                            // gives 255*0.5+0.5 = 128.
                            color = new PdfRgbColor((byte)((255 * components[0]) + 0.5), (byte)((255 * components[1]) + 0.5), (byte)((255 * components[2]) + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            break;
                        default:
                            break;
                    }
                }

                return color;
            }

            set
            {
                // The getter builds a new color object on each call, so this check only skips work
                // when both the stored and the new value are null.
                if (!object.ReferenceEquals(InteriorColor, value))
                {
                    if (value != null)
                    {
                        // Only gray, RGB and CMYK spaces are accepted, matching the component
                        // counts the getter can read back.
                        if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                        {
                            throw new ArgumentOutOfRangeException("value", "Color space type must be Gray, RGB or CMYK.");
                        }

                        double[] valueStorage = value.HideDialog;
                        SearchConnection[PdfNames.IC] = new PdfCosArray(valueStorage);
                    }
                    else
                    {
                        SearchConnection[PdfNames.IC] = null;
                    }

                    // The appearance is rebuilt so the new fill shows at once.
                    ShowNode(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the annotation's border.
        /// </summary>
        public PdfAnnotationBorder Border
        {
            get
            {
                return border;
            }

            set
            {
                border = value;

                if (border != null)
                {
                    // BS is pointed at the border's own dictionary and the back-reference is set
                    // before the appearance is regenerated.
                    SearchConnection[PdfNames.BS] = border.AttachEmulator;
                    border.LoadDisk = this;
                    ShowNode(true);
                }
                else
                {
                    // A null border removes the BS key; no appearance rebuild happens in this
                    // branch.
                    SearchConnection.BuildActivator("BS");
                }
            }
        }

        #endregion PROPERTIES

        #region METHODS

        /// <summary>
        /// Handles page updated set value.
        /// </summary>
        /// <param name="page">Page.</param>
        protected override void OnPageUpdated(PdfPage page)
        {
            // Replays points that were set while no page was attached; without stored points
            // nothing changes.
            if (controlPoints != null)
            {
                UpdateVertices(controlPoints);
            }
        }

        /// <summary>
        /// Set actual Rect values. Set control points.
        /// </summary>
        /// <param name="points">Array of points.</param>
        private void UpdateVertices(PdfPoint[] points)
        {
            // The bounds start far outside any expected coordinate so the first non-null vertex
            // replaces all four.
            double minX = 999999;
            double minY = 999999;
            double maxX = -999999;
            double maxY = -999999;
            bool hasVertices = false;
            PdfCosArray vArray = new PdfCosArray();
            // Vertices is replaced with a fresh array before it is filled, so earlier vertices
            // never survive a new set.
            SearchConnection[PdfNames.Vertices] = vArray;

            for (int i = 0; i < points.Length; i++)
            {
                // Null entries are skipped; if every entry is null, Vertices ends empty and Rect
                // keeps its old value.
                if (points[i] != null)
                {
                    // Each point is passed through ControlStack.BatchBuildMethod with the page
                    // before storage, the opposite step to the one the Points getter applies.
                    PdfPoint adapted = ControlStack.BatchBuildMethod(points[i], Page);

                    vArray.Add(new PdfCosNumber(adapted.X));
                    vArray.Add(new PdfCosNumber(adapted.Y));

                    if (adapted.X < minX)
                    {
                        minX = adapted.X;
                    }

                    if (adapted.X > maxX)
                    {
                        maxX = adapted.X;
                    }

                    if (adapted.Y < minY)
                    {
                        minY = adapted.Y;
                    }

                    if (adapted.Y > maxY)
                    {
                        maxY = adapted.Y;
                    }

                    hasVertices = true;
                }
            }

            if (hasVertices)
            {
                // Without a border the width counts as 1; padding only grows, since the field
                // keeps its largest value across calls.
                double borderWidth = (border != null) ? border.Width : 1;

                if (padding < borderWidth)
                {
                    padding = borderWidth;
                }

                // Example: points (10,20) and (30,5) with no border give padding 1 and Rect [9 4
                // 31 21].
                SearchConnection[PdfNames.Rect] = new PdfCosArray(minX - padding, minY - padding, maxX + padding, maxY + padding);
            }

            ShowNode(true);
        }

        /// <summary>
        /// Generates representation for appearance.
        /// </summary>
        /// <param name="background">background building process.</param>
        internal override void ShowNode(bool background)
        {
            // No appearance is built while isInitialization is set, so the many setters that call
            // ShowNode do nothing during that phase.
            if (isInitialization)
            {
                return;
            }

            PdfCosStream formxna;
            formxna = new PdfCosStream();
            formxna[PdfNames.Type] = PdfNames.XObject;
            formxna[PdfNames.Subtype] = PdfNames.Form;
            formxna[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSetArray;
            string strOpacity = string.Empty;

            // An opacity in [0,1) adds an ExtGState named OpacityGS that sets both stroking (CA)
            // and fill (ca) alpha, and the "gs" operator selects it first in the stream; other
            // values add neither.
            if (Opacity < 1)
            {
                if (Opacity >= 0)
                {
                    PdfCosDictionaryContainer content = new PdfCosDictionaryContainer();
                    content[PdfNames.Type] = PdfNames.ExtGState;
                    content[PdfNames.CA] = new PdfCosNumber(Opacity);
                    content[PdfNames.ca] = new PdfCosNumber(Opacity);
                    PdfCosDictionary extGState = new PdfCosDictionary();
                    extGState["OpacityGS"] = content;
                    resources[PdfNames.ExtGState] = extGState;
                    strOpacity = "/OpacityGS gs\n";
                }
            }

            formxna[PdfNames.Resources] = resources;

            formxna.InternalStream = new PdfBlockStream();
            PackageInvoker.BatchBuildMethod(formxna.InternalStream, strOpacity);

            // The width, height and lower-left corner of RemoveContext form the local frame of the
            // form.
            PdfStandardRectangle aSConnection = RemoveContext;
            double width = aSConnection.Width;
            double height = aSConnection.Height;
            int rotation = Rotation;

            // For quarter turns width and height swap and a scale matrix is written with "cm";
            // e.g. a 100x50 rectangle gives width 50, height 100 and matrix [0.5 0 0 2 0 0].
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = aSConnection.Height;
                height = aSConnection.Width;
                double xScale = aSConnection.Width / width;
                double yScale = aSConnection.Height / height;
                PackageInvoker.GenerateIcon(formxna.InternalStream, new[] { yScale, 0, 0, xScale, 0, 0 });
                PackageInvoker.BatchBuildMethod(formxna.InternalStream, " cm\n");
            }

            double[] bboxArray = new double[] { 0, 0, width, height };
            formxna[PdfNames.BBox] = new PdfCosArray(bboxArray);
            // The form Matrix comes from the BBox and the rotation through
            // PathManager.GenerateIcon.
            double[] matrixArray = PathManager.GenerateIcon(bboxArray, rotation);
            formxna[PdfNames.Matrix] = new PdfCosArray(matrixArray);

            // insertPosition indexes this array: 0 leaves the path unpainted, 1 fills with "f*", 2
            // strokes with "S", 3 fills and strokes with "B*".
            string[] cmdArray = new string[] { string.Empty, "f* ", "S ", "B* " };
            int insertPosition = 0;

            double borderWidth = 0;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] dashPattern = null;

            // Without a border the width stays 0, so no stroke color or line width is written even
            // though UpdateVertices pads Rect by 1.
            if (border != null)
            {
                borderWidth = border.Width;
                borderStyle = border.Style;
                dashPattern = border.DashPattern;
            }

            PdfColor line = JoinActivator();

            // A stroke color is set only when there is both a line color and a positive width;
            // that selects "S".
            if ((line != null) && (borderWidth > 0))
            {
                int colorCmd = line.ToggleAspect(doubleBuffer, 0);
                PackageInvoker.ConnectTemplate(formxna.InternalStream, doubleBuffer, 0, colorCmd, true);
                insertPosition = 2;
            }

            if (InteriorColor != null)
            {
                int colorCmd = InteriorColor.ToggleAspect(doubleBuffer, 0);
                PackageInvoker.ConnectTemplate(formxna.InternalStream, doubleBuffer, 0, colorCmd, false);
                // Adding the fill to the stroke gives 3 ("B*"); a fill alone gives 1 ("f*").
                insertPosition++;
            }

            if (borderWidth > 0)
            {
                PackageInvoker.GenerateIcon(formxna.InternalStream, new double[] { borderWidth });
                PackageInvoker.BatchBuildMethod(formxna.InternalStream, " w\n");
            }

            if (borderStyle == PdfAnnotationBorderStyle.Dashed)
            {
                // A dashed border with no pattern uses dashes and gaps three times the width; e.g.
                // width 2 gives [6 6] with phase 0.
                if (dashPattern == null)
                {
                    dashPattern = new double[] { 3 * borderWidth, 3 * borderWidth };
                }

                PackageInvoker.BatchBuildMethod(formxna.InternalStream, "[");

                PackageInvoker.BatchBuildMethod(formxna.InternalStream, " ");
                PackageInvoker.GenerateIcon(formxna.InternalStream, dashPattern);
                PackageInvoker.BatchBuildMethod(formxna.InternalStream, "] 0 d\n");
            }

            PdfCosArray vertices = SearchConnection[PdfNames.Vertices] as PdfCosArray;

            if (vertices != null)
            {
                if (vertices.Length > 0)
                {
                    double[] verticesArray = vertices.CloneView();

                    if (verticesArray.Length > 1)
                    {
                        // Vertices are shifted by the rectangle's lower-left corner so the path
                        // lies in the form's own coordinates.
                        double x = verticesArray[0] - aSConnection.LLX;
                        double y = verticesArray[1] - aSConnection.LLY;

                        PackageInvoker.GenerateIcon(formxna.InternalStream, new double[] { x, y });
                        PackageInvoker.BatchBuildMethod(formxna.InternalStream, " m\n");
                    }

                    // The first pair opens the path with "m" and every later pair adds a segment
                    // with "l".
                    for (int i = 2; i < verticesArray.Length; i += 2)
                    {
                        double x = verticesArray[i] - aSConnection.LLX;
                        double y = verticesArray[i + 1] - aSConnection.LLY;

                        PackageInvoker.GenerateIcon(formxna.InternalStream, new double[] { x, y });
                        PackageInvoker.BatchBuildMethod(formxna.InternalStream, " l\n");
                    }

                    // Painting happens only with at least two points; a Polygon annotation using
                    // this method closes the path with "h" first.
                    if (verticesArray.Length > 3)
                    {
                        if (annotationType == PdfAnnotationType.Polygon)
                        {
                            PackageInvoker.BatchBuildMethod(formxna.InternalStream, "h\n");
                        }

                        PackageInvoker.BatchBuildMethod(formxna.InternalStream, cmdArray[insertPosition] + "\n");
                    }
                }
            }

            // The stream is passed through Filter.SelectAssistant and marked FlateDecode, then
            // stored as the normal (N) entry of a new AP dictionary, replacing any earlier one.
            formxna.InternalStream = Filter.SelectAssistant(formxna.InternalStream);
            formxna[PdfNames.Filter] = PdfNames.FlateDecode;
            PdfCosDictionary formx = new PdfCosDictionary();
            formx[PdfNames.N] = formxna;
            SearchConnection[PdfNames.AP] = formx;
            // The appearance object is rebuilt from the same form so it matches the stored AP
            // entry.
            appearance = new PdfAnnotationAppearance(formxna);
        }

        /// <summary>
        /// Writes the start element in an XFDF file.
        /// </summary>
        /// <param name="xtw">XmlNode to write to file.</param>
        /// <returns>Determines whether the start node was written.</returns>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("polyline");
            return true;
        }

        /// <summary>
        /// Writes attributes allowed for this element.
        /// </summary>
        /// <param name="xtw">XmlWriter to write attributes.</param>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            PdfColor interiorColor = InteriorColor;

            if (interiorColor != null)
            {
                // The interior color is converted to RGB before writing, whatever space it was
                // stored in.
                xtw.WriteAttributeString("interior-color", interiorColor.ToRgbColor().ToggleQueue());
            }

            if (border != null)
            {
                PdfColor color = border.Color;

                if (color != null)
                {
                    xtw.WriteAttributeString("color", color.ToRgbColor().ToggleQueue());
                }

                // The width uses the invariant culture so the decimal point stays a dot, as
                // SplitPartition expects.
                xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", border.Width));
                double[] dashPattern = border.DashPattern;

                if (dashPattern != null)
                {
                    StringBuilder sb = new StringBuilder();

                    for (int i = 0; i < dashPattern.Length; i++)
                    {
                        // Every value is followed by a comma, so [3,3] is written as "3,3,"; the
                        // reader drops the trailing empty entry.
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0},", dashPattern[i]);
                    }

                    xtw.WriteAttributeString("dashes", sb.ToString());
                }

                bool hasIcon = false;
                PdfCosDictionary beDictionary = SearchConnection[PdfNames.BE] as PdfCosDictionary;

                if (beDictionary != null)
                {
                    hasIcon = beDictionary.AddQueue(PdfNames.I, -1) > 0;
                }

                if (!hasIcon)
                {
                    // The enum name is lower-cased, e.g. Dashed becomes "dashed", which is the
                    // form SplitPartition matches.
                    xtw.WriteAttributeString("style", border.Style.ToString().ToLower());
                }
            }
        }

        /// <summary>
        /// Writes child nodes in XFDF file.
        /// </summary>
        /// <param name="xtw">XmlWriter object.</param>
        /// <param name="pageNumber">Page number.</param>
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
            PdfCosArray verticesArray = SearchConnection[PdfNames.Vertices] as PdfCosArray;

            if (verticesArray != null)
            {
                xtw.WriteStartElement("vertices");
                double[] arrayView = verticesArray.CloneView();

                // Each pair is written as "x,y;", e.g. "10,20;30,5;"; an unpaired last number is
                // not written.
                for (int i = 0; i < arrayView.Length / 2; i++)
                {
                    xtw.WriteString(string.Format(CultureInfo.InvariantCulture, "{0},{1};", arrayView[2 * i], arrayView[2 * i + 1]));
                }

                xtw.WriteEndElement();
            }
        }

        /// <summary>
        /// Loads data from an XFDF file.
        /// </summary>
        /// <param name="node">XmlNode that holds the data.</param>
        /// <param name="nameCache">XmlNameCache to identify namespaces.</param>
        internal override void SplitPartition(MivaFen.Core.Xml.XmlNode node, XmlNameCache nameCache)
        {
            base.SplitPartition(node, nameCache);

            string value;

            // Interior color goes through the InteriorColor setter, so it is stored in IC and the
            // appearance is rebuilt.
            if (node.Attributes.TryGetValue(nameCache.GetName("interior-color"), out value))
            {
                InteriorColor = PdfRgbColor.EnableContext(value);
            }

            // A new border is always created, even when the node has no border attributes, and the
            // setter links it to BS.
            Border = new PdfAnnotationBorder();

            string borderColor;

            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out borderColor))
            {
                Border.Color = PdfRgbColor.EnableContext(borderColor);
            }

            string width;
            double widthValue;

            if (node.Attributes.TryGetValue(nameCache.GetName("width"), out width))
            {
                bool result = double.TryParse(width, NumberStyles.Float, CultureInfo.InvariantCulture, out widthValue);
                // A width that fails to parse is still assigned, as 0.
                Border.Width = widthValue;
            }

            string dashes;
            string[] dashArray;
            double[] doubleDashArray;
            int i;

            if (node.Attributes.TryGetValue(nameCache.GetName("dashes"), out dashes))
            {
                // Empty entries are dropped, so the trailing comma written by WriteXFDFAttributes
                // adds no zero; an entry that fails to parse becomes 0.
                dashArray = dashes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                doubleDashArray = new double[dashArray.Length];

                for (i = 0; i < dashArray.Length; i++)
                {
                    bool result = double.TryParse(dashArray[i], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleDashArray[i]);
                }

                Border.DashPattern = doubleDashArray;
            }

            string style;
            node.Attributes.TryGetValue(nameCache.GetName("style"), out style);

            // A missing or unrecognized style leaves the new border's Style unchanged.
            switch (style)
            {
                case "solid":
                    Border.Style = PdfAnnotationBorderStyle.Solid;
                    break;
                case "dashed":
                    Border.Style = PdfAnnotationBorderStyle.Dashed;
                    break;
                case "beveled":
                    Border.Style = PdfAnnotationBorderStyle.Beveled;
                    break;
                case "inset":
                    Border.Style = PdfAnnotationBorderStyle.Inset;
                    break;
                case "underline":
                    Border.Style = PdfAnnotationBorderStyle.Underline;
                    break;
            }

            MivaFen.Core.Xml.XmlNode verticesNode = node.SelectSingleNode("vertices");

            if (verticesNode != null)
            {
                PdfCosArray verticesArray = new PdfCosArray();
                // Vertices are replaced outright and stored as read, without the point adjustment
                // that UpdateVertices applies and without recomputing Rect.
                SearchConnection[PdfNames.Vertices] = verticesArray;
                string[] verticesStringArray = verticesNode.Content.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string entry in verticesStringArray)
                {
                    string[] result = entry.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    // Each entry always adds exactly two numbers, a missing or unparsable
                    // coordinate becoming 0, so the array stays even; e.g. "10,20;30" gives
                    // (10,20) and (30,0).
                    double x = 0;
                    double y = 0;

                    if (result.Length > 0)
                    {
                        bool ok = double.TryParse(result[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                    }

                    if (result.Length > 1)
                    {
                        bool ok = double.TryParse(result[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                    }

                    verticesArray.Add(new PdfCosNumber(x));
                    verticesArray.Add(new PdfCosNumber(y));
                }
            }
        }

        #endregion METHODS
    }
}
