/*
 * Models a PDF text markup annotation (highlight, underline, strike-out or squiggly) on top of a
 * COS dictionary, keeping its Subtype, C, QuadPoints and Rect entries in step and rebuilding its
 * normal appearance after each change. The setters for type, color, rectangle and quad points
 * write the dictionary and then call ToggleAssembly, which reads those entries back and builds a
 * Form XObject that draws one shape per quadrilateral. Visual quad points are held in a field
 * until a page is attached, and are converted to page coordinates then, through OnPageUpdated.
 * XFDF export writes the type as the element name plus color and coords attributes, and
 * UnregisterActivator reads those two attributes back.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a PDF text markup annotation.
    /// </summary>
    public class PdfTextMarkupAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Quad points in visual coordinates, kept so they can be converted again when the page
        /// changes; the dictionary's QuadPoints entry holds the converted copy.
        /// </summary>
        PdfPoint[] quadPoints;

        /// <summary>
        /// Initializes a new instance of the PdfTextMarkupAnnotation class.
        /// </summary>
        public PdfTextMarkupAnnotation()
        {
            // New annotations start as a highlight with a 1x1 rectangle and an RGB color of 1 1 0
            // (yellow) before the first appearance is built.
            this.cosObject[PdfNames.Subtype] = PdfNames.Highlight;
            this.cosObject[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
            this.cosObject[PdfNames.C] = new PdfCosArray(1, 1, 0);
            annotationType = PdfAnnotationType.TextMarkup;
            ToggleAssembly(true);
        }

        /// <summary>
        /// Wraps an existing dictionary, such as one read from a file, and leaves its entries and
        /// appearance as they are.
        /// </summary>
        internal PdfTextMarkupAnnotation(PdfCosDictionary cosObject)
            : base(cosObject)
        {
            annotationType = PdfAnnotationType.TextMarkup;
        }

        /// <summary>
        /// Gets or sets text markup annotation type.
        /// </summary>
        public PdfTextMarkupAnnotationType TextMarkupType
        {
            get
            {
                // Highlight is also the result when Subtype is missing or is not one of the four
                // markup names.
                PdfTextMarkupAnnotationType annotationType = PdfTextMarkupAnnotationType.Highlight;

                string annotationSubtype = cosObject.ViewCommand("Subtype", "");
                if (annotationSubtype == "Highlight")
                {
                    annotationType = PdfTextMarkupAnnotationType.Highlight;
                }
                else if (annotationSubtype == "Squiggly")
                {
                    annotationType = PdfTextMarkupAnnotationType.Squiggly;
                }
                else if (annotationSubtype == "StrikeOut")
                {
                    annotationType = PdfTextMarkupAnnotationType.StrikeOut;
                }
                else if (annotationSubtype == "Underline")
                {
                    annotationType = PdfTextMarkupAnnotationType.Underline;
                }

                return annotationType;
            }

            set
            {
                // Comparing with the current type first means that assigning the same type neither
                // rewrites Subtype nor rebuilds the appearance.
                if (value != this.TextMarkupType)
                {
                    // The enum member name becomes the PDF name, so StrikeOut gives "/StrikeOut";
                    // the getter relies on the names matching in the same way.
                    cosObject[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());
                    ToggleAssembly(true);
                }
            }
        }

        internal override PdfStandardRectangle ResolveQueue
        {
            get
            {
                return base.ResolveQueue;
            }
            set
            {
                base.ResolveQueue = value;
                // The corner order depends on page rotation so that the first two points lie along
                // the top edge of the text as it reads. Rotation values other than 0, 90, 180 and
                // 270 leave QuadPoints as they were.
                int rotation = this.Rotation;
                if (rotation == 0)
                {
                    // For a rectangle (10, 20, 110, 40) this gives 10 40, 110 40, 10 20, 110 20:
                    // upper-left, upper-right, lower-left, lower-right, the order ToggleAssembly
                    // expects.
                    cosObject[PdfNames.QuadPoints] = new PdfCosArray(
                        value.LLX, value.URY,
                        value.URX, value.URY,
                        value.LLX, value.LLY,
                        value.URX, value.LLY);
                }
                else if (rotation == 90)
                {
                    cosObject[PdfNames.QuadPoints] = new PdfCosArray(
                        value.LLX, value.LLY,
                        value.LLX, value.URY,
                        value.URX, value.LLY,
                        value.URX, value.URY);
                }
                else if (rotation == 180)
                {
                    cosObject[PdfNames.QuadPoints] = new PdfCosArray(
                        value.URX, value.LLY,
                        value.LLX, value.LLY,
                        value.URX, value.URY,
                        value.LLX, value.URY);
                }
                else if (rotation == 270)
                {
                    cosObject[PdfNames.QuadPoints] = new PdfCosArray(
                        value.URX, value.URY,
                        value.URX, value.LLY,
                        value.LLX, value.URY,
                        value.LLX, value.LLY);
                }
                // The appearance is rebuilt even when no rotation case matched, so it reflects the
                // new rectangle with whatever QuadPoints were already there.
                ToggleAssembly(true);
            }
        }

        /// <summary>
        /// Gets or sets text markup annotation quadrilateral points.
        /// </summary>
        public PdfPoint[] VisualQuadPoints
        {
            get
            {
                PdfPoint[] result = null;
                PdfCosArray quadPoints = cosObject[PdfNames.QuadPoints] as PdfCosArray;
                if (quadPoints != null)
                {
                    // Numbers are read in X,Y pairs; if the array has an odd count, integer
                    // division drops the last number.
                    result = new PdfPoint[quadPoints.Length / 2];
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = new PdfPoint(quadPoints.GetElementAsNumber(2 * i), quadPoints.GetElementAsNumber(2 * i + 1));
                    }
                }

                // Transfer to visual coordinate system.
                if (page != null && result != null)
                {
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = page.ConvertStandardPointToVisualPoint(result[i]);
                    }
                }

                return result;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("points can not be set to null");
                }

                // Each quadrilateral needs four points (eight numbers), which matches how
                // ToggleAssembly reads QuadPoints in groups of eight.
                if (value.Length % 4 != 0)
                {
                    throw new ArgumentException("value must contain 4*x points");
                }

                // The points are stored even without a page; the dictionary is written only once a
                // page exists, so until then the getter still returns the old QuadPoints.
                this.quadPoints = value;

                if (page != null)
                {
                    UpdateQuadPoints(quadPoints);
                }
            }
        }

        /// <summary>
        /// Gets or sets text markup annotation color.
        /// </summary>
        public PdfColor TextMarkupColor
        {
            get
            {
                PdfColor result = null;
                PdfCosArray color = cosObject[PdfNames.C] as PdfCosArray;
                if (color != null)
                {
                    // The number of components decides the color model: 1 gives gray, 3 gives RGB
                    // and 4 gives CMYK; any other count, including zero, returns null.
                    double[] values = color.UnregisterSymbol();
                    switch (values.Length)
                    {
                        case 1:
                            result = new PdfGrayColor(values[0]);
                            break;
                        case 3:
                            // Components from 0 to 1 are scaled to bytes and rounded to nearest,
                            // so 0.5 gives 128 and 1.0 gives 255.
                            result = new PdfRgbColor((byte)(255 * values[0] + 0.5),
                                     (byte)(255 * values[1] + 0.5),
                                     (byte)(255 * values[2] + 0.5));
                            break;
                        case 4:
                            result = new PdfCmykColor(values[0],
                                                      values[1],
                                                      values[2],
                                                      values[3]);
                            break;
                    }
                }

                return result;
            }

            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK are accepted, the three component counts the getter
                    // can turn back into a color.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
                        value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
                        value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "TextMarkupColor could only be gray/RGB/CMYK color");
                    }

                    double[] colorValues = value.ListBuilder;
                    cosObject[PdfNames.C] = new PdfCosArray(colorValues);
                }
                else
                {
                    // A null color leaves ToggleAssembly with no color, and it then emits only the
                    // graphics-state prologue with no shapes.
                    cosObject[PdfNames.C] = null;
                }

                ToggleAssembly(true);
            }
        }

        /// <summary>
        /// Updates the quadrilateral points when the annotation's page changes.
        /// </summary>
        /// <param name="page">The PDF page.</param>
        protected override void OnPageUpdated(PdfPage page)
        {
            // Only points set through VisualQuadPoints are reapplied; an annotation loaded from a
            // dictionary keeps its stored QuadPoints on a page change.
            if (quadPoints != null)
            {
                UpdateQuadPoints(quadPoints);
            }
        }

        /// <summary>
        /// Converts each visual point to page coordinates, writes them as a flat X,Y QuadPoints
        /// array, and sets Rect to the bounding box of the converted points.
        /// </summary>
        private void UpdateQuadPoints(PdfPoint[] info)
        {
            // In this method urx collects the smallest X and llx the largest, so Rect is written
            // as minX, minY, maxX, maxY. For points (10, 20) and (30, 50) Rect becomes 10 20 30
            // 50. With an empty array the starting values are written unchanged.
            double urx = 999999;
            double llx = -999999;
            double lly = 999999;
            double ury = -999999;

            PdfCosArray vertices = new PdfCosArray();
            for (int i = 0; i < info.Length; i++)
            {
                // The page field is read here, not the parameter that OnPageUpdated receives.
                PdfPoint point = page.ConvertVisualPointToStandardPoint(info[i]);
                if (point.X < urx)
                {
                    urx = point.X;
                }

                if (point.X > llx)
                {
                    llx = point.X;
                }

                if (point.Y < lly)
                {
                    lly = point.Y;
                }

                if (point.Y > ury)
                {
                    ury = point.Y;
                }

                vertices.Add(new PdfCosNumber(point.X));
                vertices.Add(new PdfCosNumber(point.Y));
            }

            cosObject[PdfNames.QuadPoints] = vertices;
            cosObject[PdfNames.Rect] = new PdfCosArray(urx, lly, llx, ury);
            ToggleAssembly(true);
        }

        /// <summary>
        /// Builds a fresh Form XObject for the /N entry of the AP dictionary. Its bounding box
        /// equals Rect, and its matrix moves the lower-left corner to the origin. It draws the
        /// current color over each quadrilateral in the style that TextMarkupType selects.
        /// </summary>
        internal override void ToggleAssembly(bool isPickerOpen)
        {
            // While isInitialization is set, no appearance is built, so setters that run during
            // setup do not produce an appearance.
            if (isInitialization)
            {
                return;
            }

            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);
            PdfCosArray proc = new PdfCosArray();
            proc.Add(PdfNames.PDF);
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = proc;

            PdfCosDictionaryContainer extGStateResource = new PdfCosDictionaryContainer();
            extGStateResource[PdfNames.Type] = PdfNames.ExtGState;
            // CA and ca are written only when Opacity is below 1; fully opaque annotations leave
            // the alpha values unset.
            if (this.Opacity < 1)
            {
                extGStateResource[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                extGStateResource[PdfNames.ca] = new PdfCosNumber(this.Opacity);
            }

            // The Multiply blend mode always applies, so highlighted text under the color stays
            // readable.
            extGStateResource[PdfNames.BM] = PdfNames.Multiply;

            PdfCosDictionary extGState = new PdfCosDictionary();
            extGState["gs0"] = extGStateResource;
            resources[PdfNames.ExtGState] = extGState;

            // Every content stream starts by selecting the gs0 graphics state defined just above.
            string prologue = "/gs0 gs\r";
            appearanceStream[PdfNames.Resources] = resources;

            PdfStandardRectangle annotationRectangle = ResolveQueue;
            double[] bbox = new double[] { annotationRectangle.LLX, annotationRectangle.LLY, annotationRectangle.URX, annotationRectangle.URY };
            appearanceStream[PdfNames.BBox] = new PdfCosArray(bbox);
            // The matrix is a pure translation by minus the lower-left corner: for Rect (10, 20,
            // 110, 40) the bounding box maps to 0 0 100 20.
            double[] matrix = new double[] { 1, 0, 0, 1, -annotationRectangle.LLX, -annotationRectangle.LLY };
            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

            appearanceStream.InternalStream = new PdfBlockStream();
            BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, prologue);

            PdfColor color = TextMarkupColor;
            PdfCosArray quadPoints = cosObject[PdfNames.QuadPoints] as PdfCosArray;
            double[] quads = null;
            int count = 0;
            if (quadPoints != null)
            {
                quads = quadPoints.UnregisterSymbol();
                // Each quadrilateral takes eight numbers; any leftover numbers beyond a multiple
                // of eight are ignored.
                count = quads.Length / 8;
            }

            if (color != null)
            {
                // The colour components are placed in doubleBuffer, and colorLength says how many
                // of them BatchBuildTeltanex reads.
                int colorLength = color.DisableDevice(doubleBuffer, 0);
                // Highlight passes false as the last argument to BatchBuildTeltanex, while the
                // three line styles, which stroke, pass true.
                switch (this.TextMarkupType)
                {
                    case PdfTextMarkupAnnotationType.Highlight:
                        BookmarkInvoker.BatchBuildTeltanex(appearanceStream.InternalStream, doubleBuffer, 0, colorLength, false);
                        if (count != 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                int index = i * 8;

                                // The path runs through points 1, 2, 4 and 3 in that order. With
                                // the order upper-left, upper-right, lower-left, lower-right, this
                                // traces the outline without crossing itself before "f" fills it.
                                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { quads[index], quads[index + 1] });
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "m\r");

                                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { quads[index + 2], quads[index + 3] });
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "l\r");

                                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { quads[index + 6], quads[index + 7] });
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "l\r");

                                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { quads[index + 4], quads[index + 5] });
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "l\rf\r");
                            }
                        }
                        else
                        {
                            // With no QuadPoints, the whole Rect is filled with the "re" operator,
                            // using the lower-left corner plus width and height.
                            BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { annotationRectangle.LLX, annotationRectangle.LLY, annotationRectangle.Width, annotationRectangle.Height });
                            BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "re f\r");
                        }

                        break;
                    case PdfTextMarkupAnnotationType.Underline:
                        BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "q\r");
                        BookmarkInvoker.BatchBuildTeltanex(appearanceStream.InternalStream, doubleBuffer, 0, colorLength, true);
                        if (count > 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                int index = i * 8;

                                // The line runs along the third-to-fourth point edge, which is the
                                // bottom edge in the order written for rotation 0, and is raised
                                // 0.5 units.
                                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { quads[index + 4], quads[index + 5] + 0.5 });
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "m\r");
                                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { quads[index + 6], quads[index + 7] + 0.5 });
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "l S\r");
                            }
                        }
                        else
                        {
                            // The fallback line is drawn at Y 0.5 from X 0 to the rectangle width.
                            BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "0 0.5 m\r");
                            BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { annotationRectangle.Width });
                            BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, " 0.5 l S\r");
                        }

                        break;
                    case PdfTextMarkupAnnotationType.StrikeOut:
                        BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "q\r");
                        BookmarkInvoker.BatchBuildTeltanex(appearanceStream.InternalStream, doubleBuffer, 0, colorLength, true);
                        if (count > 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                int index = i * 8;

                                // Each end is the midpoint of a side: points 1 and 3 give the left
                                // end, and points 2 and 4 the right, so the line crosses the
                                // middle of the text.
                                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { (quads[index] + quads[index + 4]) / 2, (quads[index + 1] + quads[index + 5]) / 2 });
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "m\r");
                                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { (quads[index + 2] + quads[index + 6]) / 2, (quads[index + 3] + quads[index + 7]) / 2 });
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "l S\r");
                            }
                        }
                        else
                        {
                            // The fallback strike-out runs from X 0 to the width at half the
                            // rectangle height.
                            BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "0 ");
                            BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { annotationRectangle.Height / 2 });
                            BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "m\r");
                            BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { annotationRectangle.Width, annotationRectangle.Height / 2 });
                            BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, " l S\r");
                        }

                        break;
                    case PdfTextMarkupAnnotationType.Squiggly:
                        BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "q\r");
                        BookmarkInvoker.BatchBuildTeltanex(appearanceStream.InternalStream, doubleBuffer, 0, colorLength, true);
                        if (count > 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                int index = i * 8;
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "q\r");
                                // The origin is moved to the third point and then turned to the
                                // angle of the edge to the fourth point, so the wave can be drawn
                                // along a local X axis.
                                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { 1, 0, 0, 1, quads[index + 4], quads[index + 5] });
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "cm\r");
                                PdfMatrix matrixObject = PdfMatrix.RotatedMatrix(Math.Atan2(quads[index + 7] - quads[index + 5], quads[index + 6] - quads[index + 4]) * 180 / Math.PI);
                                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { matrixObject.M11, matrixObject.M12, matrixObject.M21, matrixObject.M22, matrixObject.TX, matrixObject.TY });
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "cm\r");

                                // The wave's length is the distance from the third point to the
                                // fourth point.
                                double length = Math.Sqrt((quads[index + 7] - quads[index + 5]) * (quads[index + 7] - quads[index + 5]) + (quads[index + 6] - quads[index + 4]) * (quads[index + 6] - quads[index + 4]));

                                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { 0, 0 });
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, " m\r");
                                bool shouldUp = true;
                                double delta = 2;
                                // The path zigzags between Y 2 and Y 0 every 2 units: for a length
                                // of 7 it visits (2, 2), (4, 0) and (6, 2), then strokes. A length
                                // of 2 or less emits only the starting point.
                                for (double j = delta; j < length; j += delta)
                                {
                                    BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { j, shouldUp ? delta : 0 });
                                    BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "l\r");
                                    shouldUp = !shouldUp;
                                }

                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "S\r");
                                // The Q matches the q emitted at the start of this loop pass, so
                                // each quadrilateral's transforms do not carry over to the next.
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "Q\r");
                            }
                        }
                        else
                        {
                            // Without QuadPoints the same wave is drawn along X from 0 to the
                            // rectangle width, with no translation or rotation.
                            BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "0 0 m\r");
                            bool shouldUp = true;
                            double delta = 2;
                            for (double j = delta; j < annotationRectangle.Width; j += delta)
                            {
                                BookmarkInvoker.Register(appearanceStream.InternalStream, new double[] { j, shouldUp ? delta : 0 });
                                BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "l\r");
                                shouldUp = !shouldUp;
                            }

                            BookmarkInvoker.CloneDirectory(appearanceStream.InternalStream, "S\r");
                        }

                        break;
                }
            }

            // The content is replaced by the result of Filter.UncheckNode, and the stream's Filter
            // entry is set to FlateDecode.
            appearanceStream.InternalStream = Filter.UncheckNode(appearanceStream.InternalStream);
            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;
            PdfCosDictionary appearance = new PdfCosDictionary();
            appearance[PdfNames.N] = appearanceStream;
            // The new appearance dictionary replaces any earlier AP entry and holds only the
            // normal appearance.
            this.cosObject[PdfNames.AP] = appearance;
            PdfAnnotationAppearance appearanceObject = new PdfAnnotationAppearance(appearanceStream);
            this.appearance = appearanceObject;
        }


        /// <summary>
        /// Write XFDF start elemnet to an XmlTextWriter.
        /// </summary>
        /// <param name="xtw">XmlTextWriter</param>
        /// <returns>if write process is completed.</returns>
        protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
        {
            // The element name is the lower-cased type name, for example "strikeout" or
            // "highlight".
            xtw.WriteStartElement(this.TextMarkupType.ToString().ToLower());
            return true;
        }

        /// <summary>
        /// Write annotation attributes to an XmlTextWriter
        /// </summary>
        /// <param name="xtw">XmlTextWriter</param>
        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            // color
            PdfColor color = TextMarkupColor;
            if (color != null)
            {
                // The color is turned into RGB before it is written, so gray and CMYK colors are
                // exported as RGB.
                xtw.WriteAttributeString("color", color.ToRgbColor().NavigateLine());
            }

            // quadpoints
            PdfCosArray quadPoints = cosObject[PdfNames.QuadPoints] as PdfCosArray;
            if (quadPoints != null)
            {
                double[] quads = quadPoints.UnregisterSymbol();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < quads.Length; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(',');
                    }

                    // Numbers are written with the invariant culture, so decimals always use a
                    // period and cannot clash with the comma separator, as in "10,40,110,40".
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0}", quads[i]);
                }


                xtw.WriteAttributeString("coords", sb.ToString());
            }
        }

        internal override void UnregisterActivator(XmlNode node, XmlNameCache nameCache)
        {
            base.UnregisterActivator(node, nameCache);

            string value;

            // color
            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out value))
            {
                // Assigning through the property rebuilds the appearance at once, before the
                // coords attribute below has been applied; no rebuild follows the QuadPoints
                // update here.
                this.TextMarkupColor = PdfRgbColor.TestAction(value);
            }

            // quadpoints
            if (node.Attributes.TryGetValue(nameCache.GetName("coords"), out value))
            {
                // Empty entries from repeated or trailing commas are dropped, so "1,,2," gives two
                // numbers.
                string[] values = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                double[] numbers = new double[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    // The TryParse result is not checked, so any entry that fails to parse is
                    // stored as 0.
                    bool result = double.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]);
                }

                double urx = 999999;
                double llx = -999999;
                double lly = 999999;
                double ury = -999999;

                PdfCosArray vertices = new PdfCosArray();
                for (int i = 0; i < numbers.Length; i++)
                {
                    // Even positions hold X values and odd positions Y values. As in
                    // UpdateQuadPoints, urx collects the smallest X and llx the largest.
                    if (i % 2 == 0)
                    {
                        if (numbers[i] < urx)
                        {
                            urx = numbers[i];
                        }

                        if (numbers[i] > llx)
                        {
                            llx = numbers[i];
                        }
                    }
                    else
                    {
                        if (numbers[i] < lly)
                        {
                            lly = numbers[i];
                        }

                        if (numbers[i] > ury)
                        {
                            ury = numbers[i];
                        }
                    }

                    vertices.Add(new PdfCosNumber(numbers[i]));
                }

                cosObject[PdfNames.QuadPoints] = vertices;
                // Rect becomes the bounding box of the parsed points, minX minY maxX maxY; an
                // empty coords attribute leaves the starting values in it.
                cosObject[PdfNames.Rect] = new PdfCosArray(urx, lly, llx, ury);
            }
        }
    }
}
