/*
 * Builds and maintains a PDF text markup annotation (highlight, underline, strikeout or squiggly)
 * on top of the annotation dictionary inherited from PdfMarkupAnnotation. Properties read and
 * write the Subtype, C, QuadPoints and Rect entries directly in that dictionary, and most setters
 * end by calling UpdateAppearance. UpdateAppearance regenerates a Flate-compressed form XObject
 * and stores it as the normal appearance under AP. Quad points can be supplied in page-visual
 * coordinates; they are held in visualQuadPoints until a page is attached, then converted to
 * standard coordinates by SetQuadPoints, which also recomputes Rect from their bounds. XFDF export
 * and import map the color and quad points to the color and coords attributes.
 */
using System;
using System.Text;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a text markup annotation.
    /// </summary>
    public class PdfTextMarkupAnnotation : PdfMarkupAnnotation
    {
        // Visual quadrilaterals to define the exact boundaries of text in annotation.
        private PdfPoint[] visualQuadPoints;

        /// <summary>
        /// Initializes a new instance of the PdfTextMarkupAnnotation class.
        /// </summary>
        public PdfTextMarkupAnnotation()
        {
            // A new annotation starts as a highlight with a unit rectangle and color components
            // 1,1,0, which the TextMarkupColor getter turns into RGB 255,255,0.
            this.dictionary[PdfNames.Subtype] = PdfNames.Highlight;
            this.dictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
            this.dictionary[PdfNames.C] = new PdfCosArray(new double[] { 1.0, 1.0, 0.0 });
            annotationType = PdfAnnotationType.TextMarkup;
            // Builds the initial appearance from these defaults; UpdateAppearance returns without
            // doing anything while isInitialization is set.
            UpdateAppearance(true);
        }

        internal PdfTextMarkupAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            // Wraps an existing dictionary as it is found, so its Subtype, QuadPoints and AP
            // entries are kept and no appearance is regenerated here.
            annotationType = PdfAnnotationType.TextMarkup;
        }

        /// <summary>
        /// Gets or sets the text markup type.
        /// </summary>
        public PdfTextMarkupAnnotationType TextMarkupType
        {
            get
            {
                // Highlight is the fallback: a missing Subtype (read as the empty string) or any
                // name other than the four checked below gives Highlight.
                PdfTextMarkupAnnotationType result = PdfTextMarkupAnnotationType.Highlight;

                string subtypeString = this.dictionary.GetNameValue("Subtype", "");

                if (subtypeString == "Highlight")
                {
                    result = PdfTextMarkupAnnotationType.Highlight;
                }
                else if (subtypeString == "Squiggly")
                {
                    result = PdfTextMarkupAnnotationType.Squiggly;
                }
                else if (subtypeString == "StrikeOut")
                {
                    result = PdfTextMarkupAnnotationType.StrikeOut;
                }
                else if (subtypeString == "Underline")
                {
                    result = PdfTextMarkupAnnotationType.Underline;
                }

                return result;
            }
            set
            {
                // Compared through the getter, so assigning the type the getter already reports
                // does nothing; for example, an unrecognized stored subtype that reads as
                // Highlight is left untouched when Highlight is assigned.
                if (value != this.TextMarkupType)
                {
                    // The name is built from the enum member's name with a leading slash.
                    this.dictionary[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());
                    // Rebuilt because each type draws differently: a filled area for Highlight,
                    // stroked lines for the others.
                    this.UpdateAppearance(true);
                }
            }
        }

        /// <summary>
        /// For markup annotations only!
        /// </summary>
        internal override PdfStandardRectangle InsertOptions
        {
            get
            {
                return base.InsertOptions;
            }
            set
            {
                // The base stores the rectangle first. It is then turned into a single quad whose
                // point order depends on Rotation, and that order decides which edge
                // UpdateAppearance treats as the bottom.
                base.InsertOptions = value;

                // Only rotations 0, 90, 180 and 270 write QuadPoints; any other value leaves the
                // existing QuadPoints as they were.
                switch (this.Rotation)
                {
                    case 0:
                        {
                            // Points are upper-left, upper-right, lower-left, lower-right.
                            // Example: LLX 10, LLY 20, URX 110, URY 40 gives 10,40 110,40 10,20
                            // 110,20.
                            this.dictionary[PdfNames.QuadPoints] = new PdfCosArray(new double[] { value.LLX, value.URY, value.URX, value.URY, value.LLX, value.LLY, value.URX, value.LLY });
                            break;
                        }
                    case 90:
                        {
                            // For 90 the first pair runs up the left side, so the last two points
                            // (URX,LLY then URX,URY) form the right side, which the drawing code
                            // uses as the baseline.
                            this.dictionary[PdfNames.QuadPoints] = new PdfCosArray(new double[] { value.LLX, value.LLY, value.LLX, value.URY, value.URX, value.LLY, value.URX, value.URY });
                            break;
                        }
                    case 180:
                        {
                            // For 180 the order is reversed from 0, with the lower edge first and
                            // the upper edge (URX,URY then LLX,URY) last.
                            this.dictionary[PdfNames.QuadPoints] = new PdfCosArray(new double[] { value.URX, value.LLY, value.LLX, value.LLY, value.URX, value.URY, value.LLX, value.URY });
                            break;
                        }
                    case 270:
                        {
                            // For 270 the first pair is the right side from top to bottom and the
                            // last pair is the left side.
                            this.dictionary[PdfNames.QuadPoints] = new PdfCosArray(new double[] { value.URX, value.URY, value.URX, value.LLY, value.LLX, value.URY, value.LLX, value.LLY });
                            break;
                        }
                }
                // The appearance box comes from InsertOptions, so the appearance is rebuilt
                // whenever the rectangle changes.
                this.UpdateAppearance(true);
            }
        }

        /// <summary>
        /// Gets or sets an array of quadrilaterals that coresponds to visual representation of text in annotaion.
        /// </summary>
        public PdfPoint[] VisualQuadPoints
        {
            get
            {
                PdfPoint[] result = null;

                // QuadPoints holds a flat list of numbers, x then y, eight per quadrilateral.
                PdfCosArray quadArray = this.dictionary[PdfNames.QuadPoints] as PdfCosArray;

                if (quadArray != null)
                {
                    // Integer division pairs the numbers into points; an odd trailing number is
                    // ignored, e.g. 9 numbers give 4 points.
                    result = new PdfPoint[quadArray.Length / 2];
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = new PdfPoint(quadArray.GetElementAsNumber((2 * i) + 0), quadArray.GetElementAsNumber((2 * i) + 1));
                    }
                }

                // Without a page the points are returned in the stored standard coordinates; with
                // one they are converted to the page's visual system, the inverse of what
                // SetQuadPoints does.
                if (this.page != null && result != null)
                {
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = this.page.ConvertStandardPointToVisualPoint(result[i]);
                    }
                }

                return result;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                else if (value.Length % 4 != 0)
                {
                    // Each quadrilateral needs four points, so 8 points are accepted and 6 are
                    // rejected.
                    throw new ArgumentException("Quad layout is not correct.");
                }

                // Kept even without a page, so OnPageUpdated can apply the points once the page is
                // known; until then QuadPoints and Rect are unchanged.
                this.visualQuadPoints = value;

                if (this.page != null)
                {
                    this.SetQuadPoints(this.visualQuadPoints);
                }
            }
        }

        /// <summary>
        /// Gets or sets a color assosiated with annotation.
        /// </summary>
        public PdfColor TextMarkupColor
        {
            get
            {
                PdfColor result = null;

                // C holds color components in the range 0 to 1, and the number of components
                // selects the color space.
                PdfCosArray colorArray = this.dictionary[PdfNames.C] as PdfCosArray;

                if (colorArray != null)
                {
                    double[] colorComponents = colorArray.ToArray();

                    // Lengths other than 1, 3 and 4, including an empty array, return null.
                    switch (colorComponents.Length)
                    {
                        case 1:
                            result = new PdfGrayColor(colorComponents[0]);
                            break;
                        case 3:
                            // Components are scaled to bytes with rounding by adding 0.5 before
                            // truncation: 1.0 gives 255, 0.5 gives 128 (127.5 + 0.5), and 0.0
                            // gives 0.
                            result = new PdfRgbColor((byte)((255 * colorComponents[0]) + 0.5), (byte)((255 * colorComponents[1]) + 0.5), (byte)((255 * colorComponents[2]) + 0.5));
                            break;
                        case 4:
                            result = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
                            break;
                    }
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK match the 1, 3 or 4 component layout that the getter
                    // reads back.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
                        value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
                        value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "Color space must be gray, rgb or cmyk");
                    }
                    double[] colorComponents = value.ColorComponents;
                    this.dictionary[PdfNames.C] = new PdfCosArray(colorComponents);
                }
                else
                {
                    // With C cleared the getter returns null, and UpdateAppearance then writes
                    // only the graphics state operator and no shapes.
                    this.dictionary[PdfNames.C] = null;
                }

                this.UpdateAppearance(true);
            }
        }

        /// <summary>
        /// Handles set page completion.
        /// </summary>
        /// <param name="page">PdfPage that is used for this annotation.</param>
        protected override void OnPageUpdated(PdfPage page)
        {
            // Applies visual points that were set before the page was attached; if none were set,
            // the stored QuadPoints stay as they are.
            if (this.visualQuadPoints != null)
            {
                this.SetQuadPoints(this.visualQuadPoints);
            }
        }

        /// <summary>
        /// Updates quad points considering that visual points are given in visual system.
        /// </summary>
        /// <param name="points">Visual points.</param>
        private void SetQuadPoints(PdfPoint[] points)
        {
            // The bounds start from sentinel extremes so the first point sets all four; with no
            // points Rect ends as 999999, 999999, -999999, -999999.
            const double MaxValue = 999999.0;
            double urx = -MaxValue;
            double ury = -MaxValue;
            double llx = MaxValue;
            double lly = MaxValue;

            PdfCosArray newQuads = new PdfCosArray();

            for (int i = 0; i < points.Length; i++)
            {
                // Each point is converted from the page's visual system to standard coordinates
                // before being stored, so QuadPoints and Rect are both in standard space.
                PdfPoint p = this.page.ConvertVisualPointToStandardPoint(points[i]);

                if (p.X < llx)
                {
                    llx = p.X;
                }
                if (p.X > urx)
                {
                    urx = p.X;
                }
                if (p.Y < lly)
                {
                    lly = p.Y;
                }
                if (p.Y > ury)
                {
                    ury = p.Y;
                }
                newQuads.Add(new PdfCosNumber(p.X));
                newQuads.Add(new PdfCosNumber(p.Y));
            }

            this.dictionary[PdfNames.QuadPoints] = newQuads;
            // Rect is the bounding box of all converted points; e.g. points (10,20), (110,20),
            // (10,40), (110,40) give Rect 10,20,110,40.
            this.dictionary[PdfNames.Rect] = new PdfCosArray(new double[] { llx, lly, urx, ury });
            this.UpdateAppearance(true);
        }

        /// <summary>
        /// Updates annotation appearance.
        /// </summary>
        /// <param name="forced">If set to true will force update appearance.</param>
        internal override void UpdateAppearance(bool forced)
        {
            // Skipped entirely during initialization, so AP and the appearance field keep whatever
            // they held.
            if (isInitialization)
            {
                return;
            }

            // The appearance is a form XObject stream with its own resources, holding one graphics
            // state named N0.
            PdfCosStream strm = new PdfCosStream();
            strm[PdfNames.Type] = PdfNames.XObject;
            strm[PdfNames.Subtype] = PdfNames.Form;
            strm[PdfNames.FormType] = new PdfCosNumber(1.0);
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;

            // Necessary resources
            PdfCosDictionaryContainer gExtState = new PdfCosDictionaryContainer();
            gExtState[PdfNames.Type] = PdfNames.ExtGState;
            // CA and ca (stroke and fill alpha) are written only below full opacity; at 1.0 the
            // entries are omitted, which matches the PDF default.
            if (this.Opacity < 1.0)
            {
                gExtState[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                gExtState[PdfNames.ca] = new PdfCosNumber(this.Opacity);
            }
            // Multiply blending darkens the page content under the markup instead of covering it
            // with the color.
            gExtState[PdfNames.BM] = PdfNames.Multiply;
            PdfCosDictionary extGState = new PdfCosDictionary();
            extGState["N0"] = gExtState;
            resources[PdfNames.ExtGState] = extGState;

            string appearance = "/N0 gs";

            strm[PdfNames.Resources] = resources;

            // The stream's bounding box is taken from InsertOptions, not from QuadPoints.
            PdfStandardRectangle rect = this.InsertOptions;

            double[] rectArray = new double[] { rect.LLX, rect.LLY, rect.URX, rect.URY };

            // Required properties
            strm[PdfNames.BBox] = new PdfCosArray(rectArray);
            // The matrix shifts the box by -LLX,-LLY; e.g. LLX 100 and LLY 200 give 1 0 0 1 -100
            // -200, moving the box's lower-left corner to the origin.
            double[] matrixValues = new double[] { 1, 0, 0, 1, -rect.LLX, -rect.LLY };
            strm[PdfNames.Matrix] = new PdfCosArray(matrixValues);
            strm.InternalStream = new PdfBlockStream();

            // The /N0 gs operator goes first so that opacity and blending apply to every shape
            // written after it.
            ContentStreamWriter.WriteText(strm.InternalStream, appearance);
            PdfColor color = this.TextMarkupColor;
            PdfCosArray quadPointsArray = this.dictionary[PdfNames.QuadPoints] as PdfCosArray;
            double[] quads = null;
            int quadCount = 0;
            if (quadPointsArray != null)
            {
                quads = quadPointsArray.ToArray();
                // Each quadrilateral takes eight numbers and leftover numbers are ignored; zero
                // quads makes each drawing case fall back to the rectangle.
                quadCount = quads.Length / 8;
            }
            // Without a color nothing is drawn, but the stream is still compressed and stored as
            // the appearance.
            if (color != null)
            {
                // The color's components are placed in doubleBuffer from index 0; the returned
                // count x and the same buffer are then passed to WriteColor.
                int x = color.AddToResources(doubleBuffer, 0);
                switch (this.TextMarkupType)
                {
                    case PdfTextMarkupAnnotationType.Highlight:
                        {
                            // The last WriteColor argument is false here, before the filled
                            // highlight, and true before the stroked lines of the other types.
                            ContentStreamWriter.WriteColor(strm.InternalStream, doubleBuffer, 0, x, false);
                            if (quadCount != 0)
                            {
                                for (int j = 0; j < quadCount; j++)
                                {
                                    int quadStartPos = j * 8;

                                    // Each quad is filled as the closed path p0, p1, p3, p2
                                    // (indices 0-1, 2-3, 6-7, 4-5). The quad lists both top points
                                    // and then both bottom points, so visiting the last two in
                                    // reverse keeps the outline from crossing itself.
                                    ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { quads[quadStartPos + 0], quads[quadStartPos + 1] });
                                    ContentStreamWriter.WriteText(strm.InternalStream, " m ");

                                    ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { quads[quadStartPos + 2], quads[quadStartPos + 3] });
                                    ContentStreamWriter.WriteText(strm.InternalStream, " l ");

                                    ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { quads[quadStartPos + 6], quads[quadStartPos + 7] });
                                    ContentStreamWriter.WriteText(strm.InternalStream, " l ");

                                    ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { quads[quadStartPos + 4], quads[quadStartPos + 5] });
                                    ContentStreamWriter.WriteText(strm.InternalStream, " l h f\n");
                                }
                            }
                            else
                            {
                                // With no quads the whole InsertOptions rectangle is filled with a
                                // re operator at LLX,LLY using its width and height.
                                ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { rect.LLX, rect.LLY, rect.Width, rect.Height });
                                ContentStreamWriter.WriteText(strm.InternalStream, " re f\n");
                            }
                        }
                        break;
                    case PdfTextMarkupAnnotationType.Underline:
                        {
                            // Line width 2 with butt caps, so each line ends exactly at its
                            // endpoints.
                            ContentStreamWriter.WriteText(strm.InternalStream, "2 w 0 J\n");
                            ContentStreamWriter.WriteColor(strm.InternalStream, doubleBuffer, 0, x, true);
                            if (quadCount > 0)
                            {
                                for (int j = 0; j < quadCount; j++)
                                {
                                    int quadStartPos = j * 8;

                                    // The underline runs along the third and fourth points, the
                                    // quad's bottom edge, raised by 0.5; e.g. bottom points
                                    // (10,20) and (110,20) give a line from 10,20.5 to 110,20.5.
                                    ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { quads[quadStartPos + 4], quads[quadStartPos + 5] + 0.5 });
                                    ContentStreamWriter.WriteText(strm.InternalStream, " m ");

                                    ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { quads[quadStartPos + 6], quads[quadStartPos + 7] + 0.5 });
                                    ContentStreamWriter.WriteText(strm.InternalStream, " l S\n");
                                }
                            }
                            else
                            {
                                // With no quads a single line is drawn along y 0 across the
                                // rectangle's width.
                                ContentStreamWriter.WriteText(strm.InternalStream, "0 0 m ");
                                ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { rect.Width });
                                ContentStreamWriter.WriteText(strm.InternalStream, " 0 l S\n");
                            }
                        }
                        break;
                    case PdfTextMarkupAnnotationType.StrikeOut:
                        {
                            ContentStreamWriter.WriteText(strm.InternalStream, "2 w 0 J\n");
                            ContentStreamWriter.WriteColor(strm.InternalStream, doubleBuffer, 0, x, true);
                            if (quadCount > 0)
                            {
                                for (int j = 0; j < quadCount; j++)
                                {
                                    int quadStartPos = j * 8;

                                    // The strike line joins the midpoint of the first and third
                                    // points to the midpoint of the second and fourth, halfway
                                    // between the top and bottom edges; e.g. top y 40 and bottom y
                                    // 20 give y 30.
                                    ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { (quads[quadStartPos + 0] + quads[quadStartPos + 4]) / 2, (quads[quadStartPos + 1] + quads[quadStartPos + 5]) / 2 });
                                    ContentStreamWriter.WriteText(strm.InternalStream, " m ");

                                    ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { (quads[quadStartPos + 2] + quads[quadStartPos + 6]) / 2, (quads[quadStartPos + 3] + quads[quadStartPos + 7]) / 2 });
                                    ContentStreamWriter.WriteText(strm.InternalStream, " l S\n");
                                }
                            }
                            else
                            {
                                // With no quads the line runs across the rectangle's width at half
                                // its height.
                                ContentStreamWriter.WriteText(strm.InternalStream, "0 ");
                                ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { rect.Height / 2.0 });
                                ContentStreamWriter.WriteText(strm.InternalStream, " m ");
                                ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { rect.Width, rect.Height / 2.0 });
                                ContentStreamWriter.WriteText(strm.InternalStream, " l S\n");
                            }
                        }
                        break;
                    case PdfTextMarkupAnnotationType.Squiggly:
                        {
                            ContentStreamWriter.WriteText(strm.InternalStream, "2 w 0 J\n");
                            ContentStreamWriter.WriteColor(strm.InternalStream, doubleBuffer, 0, x, true);
                            if (quadCount > 0)
                            {
                                for (int j = 0; j < quadCount; j++)
                                {
                                    int quadStartPos = j * 8;

                                    // Each squiggle is drawn inside q/Q so the translation and
                                    // rotation below apply only to this quad.
                                    ContentStreamWriter.WriteText(strm.InternalStream, "q\n");
                                    // Moves the origin to the third point, the start of the bottom
                                    // edge.
                                    ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { 1, 0, 0, 1, quads[quadStartPos + 4], quads[quadStartPos + 5] });
                                    ContentStreamWriter.WriteText(strm.InternalStream, " cm\n");

                                    // The rotation angle is that of the bottom edge, from the
                                    // third point to the fourth, converted from radians to
                                    // degrees, so the zigzag follows rotated text.
                                    PdfMatrix matrix = PdfMatrix.RotatedMatrix(Math.Atan2(quads[quadStartPos + 7] - quads[quadStartPos + 5], quads[quadStartPos + 6] - quads[quadStartPos + 4]) * 180 / Math.PI);
                                    ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY });
                                    ContentStreamWriter.WriteText(strm.InternalStream, " cm\n");

                                    // len is the length of the bottom edge, which is the distance
                                    // the zigzag covers along the rotated x axis.
                                    double len = Math.Sqrt(
                                        (quads[quadStartPos + 7] - quads[quadStartPos + 5]) * (quads[quadStartPos + 7] - quads[quadStartPos + 5]) +
                                        (quads[quadStartPos + 6] - quads[quadStartPos + 4]) * (quads[quadStartPos + 6] - quads[quadStartPos + 4]));

                                    // A two-element zero array writes the start point 0,0.
                                    ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[2]);
                                    ContentStreamWriter.WriteText(strm.InternalStream, " m ");
                                    bool flag = true;
                                    double step = 2.0;
                                    // Every 2 units the path alternates between y 2 and y 0; e.g.
                                    // len 7 gives points (2,2), (4,0), (6,2), and the loop stops
                                    // before 8.
                                    for (double i = step; i < len; i += step)
                                    {
                                        ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { i, flag ? step : 0 });
                                        ContentStreamWriter.WriteText(strm.InternalStream, " l ");
                                        flag = !flag;
                                    }
                                    ContentStreamWriter.WriteText(strm.InternalStream, "S\n");

                                    ContentStreamWriter.WriteText(strm.InternalStream, "Q\n");
                                }
                            }
                            else
                            {
                                ContentStreamWriter.WriteText(strm.InternalStream, "0 0 m ");
                                bool flag = true;
                                double step = 2.0;
                                // With no quads the same zigzag runs along y 0 from 0 to the
                                // rectangle's width.
                                for (double i = step; i < rect.Width; i += step)
                                {
                                    ContentStreamWriter.WriteNumbers(strm.InternalStream, new double[] { i, flag ? step : 0 });
                                    ContentStreamWriter.WriteText(strm.InternalStream, " l ");
                                    flag = !flag;
                                }
                                ContentStreamWriter.WriteText(strm.InternalStream, "S\n");
                            }
                        }
                        break;
                }

            }

            // The content is Flate-compressed, and the Filter entry names FlateDecode so that
            // readers decode it.
            strm.InternalStream = Filter.FlateEncode(strm.InternalStream);
            strm[PdfNames.Filter] = PdfNames.FlateDecode;

            // The new stream becomes the normal appearance N under AP, replacing any earlier AP
            // dictionary, and is also wrapped in the appearance field.
            PdfCosDictionary ap = new PdfCosDictionary();
            ap[PdfNames.N] = strm;

            this.dictionary[PdfNames.AP] = ap;
            this.appearance = new PdfAnnotationAppearance(strm);
        }

        // Writes the start element, e.g. <highlight.
        protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
        {
            // The element name is the markup type in lower case, e.g. StrikeOut gives strikeout.
            xtw.WriteStartElement(this.TextMarkupType.ToString().ToLower());
            return true;
        }

        // Writes the element corresponding to annotation type.
        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            PdfColor color = this.TextMarkupColor;
            if (color != null)
            {
                // The color is always exported as RGB, with gray and CMYK colors converted, so
                // reading the file back yields an RGB color.
                xtw.WriteAttributeString("color", color.ToRgbColor().ToCsvColorString());
            }

            // coords
            PdfCosArray quadPointsArray = this.dictionary[PdfNames.QuadPoints] as PdfCosArray;

            // Coords are written in invariant culture with a comma after each number, the trailing
            // one included; e.g. 10,40,110,40,10,20,110,20, for one quad.
            if (quadPointsArray != null)
            {
                double[] quads = quadPointsArray.ToArray();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < quads.Length; i++)
                {
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0},", quads[i]);
                }
                xtw.WriteAttributeString("coords", sb.ToString());
            }
        }

        internal override void ReadXFDFAttributes(XmlNode nextNode, XmlNameCache nextData)
        {
            base.ReadXFDFAttributes(nextNode, nextData);

            string att;

            // A color attribute goes through the TextMarkupColor setter, which also rebuilds the
            // appearance.
            if (nextNode.Attributes.TryGetValue(nextData.GetName("color"), out att))
            {
                this.TextMarkupColor = PdfRgbColor.FromCsvColorString(att);
            }

            if (nextNode.Attributes.TryGetValue(nextData.GetName("coords"), out att))
            {
                // RemoveEmptyEntries drops the empty piece after the trailing comma that
                // WriteXFDFAttributes emits.
                string[] sa = att.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                double[] coords = new double[sa.Length];

                for (int i = 0; i < sa.Length; i++)
                {
                    // A value that fails to parse stays 0, since TryParse sets its output to zero
                    // on failure.
                    double.TryParse(sa[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out coords[i]);
                }

                const double MaxValue = 999999.0;
                double urx = -MaxValue;
                double ury = -MaxValue;
                double llx = MaxValue;
                double lly = MaxValue;

                PdfCosArray newQuads = new PdfCosArray();

                // Even indices are x values and odd ones are y values, and both feed the bounds
                // used for Rect. Unlike SetQuadPoints, no page conversion is applied, so coords
                // are taken as standard coordinates.
                for (int i = 0; i < coords.Length; i++)
                {
                    if (i % 2 == 0)
                    {
                        if (coords[i] < llx)
                        {
                            llx = coords[i];
                        }
                        if (coords[i] > urx)
                        {
                            urx = coords[i];
                        }
                    }
                    else
                    {
                        if (coords[i] < lly)
                        {
                            lly = coords[i];
                        }
                        if (coords[i] > ury)
                        {
                            ury = coords[i];
                        }
                    }

                    newQuads.Add(new PdfCosNumber(coords[i]));
                }

                // QuadPoints and Rect are replaced, but the appearance is not rebuilt here, so AP
                // reflects these points only after a later call to UpdateAppearance.
                this.dictionary[PdfNames.QuadPoints] = newQuads;
                this.dictionary[PdfNames.Rect] = new PdfCosArray(new double[] { llx, lly, urx, ury });
            }
        }
    }
}
