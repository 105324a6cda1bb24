/*
 * Models a PDF text markup annotation (highlight, underline, strike-out or squiggly) over a COS
 * dictionary, keeping its Subtype, QuadPoints, Rect and C entries in step and regenerating the
 * normal appearance stream after each change. Quad points come in through VisualQuadPoints
 * (converted from page-visual to standard coordinates), through NavigateControl (one quad from a
 * rectangle, ordered by page rotation) or from XFDF coords; color and markup type are read and
 * written as PDF entries. Each public setter ends in PublishPartition, which reads the current
 * type, color and QuadPoints to draw fill or stroke paths into a Form XObject stored under AP/N.
 * XFDF export and import round-trip the type as the element name, plus color and coords
 * attributes.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System.Xml;
using System.Globalization;
using System.Text;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents an annotation that highlights text.
    /// </summary>
    public class PdfTextMarkupAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Last visual points passed to VisualQuadPoints, kept so OnPageUpdated can convert them
        /// again once a page is attached or changes; quads set by NavigateControl or XFDF are not
        /// stored here.
        /// </summary>
        private PdfPoint[] currentValues;


        /// <summary>
        /// Ctreates a new instance of the <see cref="PdfTextMarkupAnnotation"/> class.
        /// </summary>
        public PdfTextMarkupAnnotation()
        {
            // A new annotation starts as a highlight with a yellow RGB color (1,1,0) and a Rect of
            // 0,0,1,1 until quad points or a rectangle are assigned.
            cosDictionary[PdfNames.Subtype] = PdfNames.Highlight;
            cosDictionary[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
            cosDictionary[PdfNames.C] = new PdfCosArray(1, 1, 0);
            annotationType = PdfAnnotationType.TextMarkup;

            // Builds an initial appearance from these defaults so the annotation has an AP entry
            // from the start.
            PublishPartition(true);
        }

        /// <summary>
        /// Wraps an existing dictionary as loaded; its entries and any existing appearance are
        /// kept, and no appearance is regenerated here.
        /// </summary>
        internal PdfTextMarkupAnnotation(PdfCosDictionary cosDictionary) :
            base(cosDictionary)
        {
            this.annotationType = PdfAnnotationType.TextMarkup;
        }

        /// <summary>
        /// Gets or sets text markup annotation type.
        /// </summary>
        public PdfTextMarkupAnnotationType TextMarkupType
        {
            // Maps the Subtype name to the enum; a missing Subtype (the empty default) or any
            // unrecognised name falls back to Highlight.
            get
            {
                var markupType = PdfTextMarkupAnnotationType.Highlight;

                var subType = cosDictionary.GetElementAsName(PdfNames.Subtype, "");

                if (subType == PdfConst.Highlight)
                {
                    markupType = PdfTextMarkupAnnotationType.Highlight;
                }
                else if (subType == PdfConst.Squiggly)
                {
                    markupType = PdfTextMarkupAnnotationType.Squiggly;
                }
                else if (subType == PdfConst.StrikeOut)
                {
                    markupType = PdfTextMarkupAnnotationType.StrikeOut;
                }
                else if (subType == PdfConst.Underline)
                {
                    markupType = PdfTextMarkupAnnotationType.Underline;
                }

                return markupType;
            }
            set
            {
                // Only a real change rewrites the entry, so setting the current type again does
                // not rebuild the appearance.
                if (value != TextMarkupType)
                {
                    // Relies on the enum member names matching the PDF subtype names, e.g.
                    // StrikeOut becomes the name built from PdfConst.Slash plus "StrikeOut".
                    cosDictionary[PdfNames.Subtype] = new PdfCosName(PdfConst.Slash + value.ToString());
                    PublishPartition(true);
                }
            }
        }

        internal override PdfStandardRectangle NavigateControl
        {
            get
            {
                return base.NavigateControl;
            }
            set
            {
                base.NavigateControl = value;
                // Writes a single quad of four points, ordered so the first pair lies along the
                // edge that the rotated text runs along; for Rotation 0 the order is upper-left,
                // upper-right, lower-left, lower-right, e.g. rectangle (10,5,50,20) gives 10,20
                // 50,20 10,5 50,5. Rotation values other than 0, 90, 180 and 270 leave QuadPoints
                // unchanged.
                switch (Rotation)
                {
                    case 0:
                        {
                            cosDictionary[PdfNames.QuadPoints] = new PdfCosArray(value.LLX, value.URY, value.URX, value.URY, value.LLX, value.LLY,
                                value.URX, value.LLY);
                        }
                        break;
                    case 90:
                        {
                            cosDictionary[PdfNames.QuadPoints] = new PdfCosArray(value.LLX, value.LLY, value.LLX, value.URY, value.URX, value.LLY,
                                value.URX, value.URY);
                        }
                        break;
                    case 180:
                        {
                            cosDictionary[PdfNames.QuadPoints] = new PdfCosArray(value.URX, value.LLY, value.LLX, value.LLY, value.URX, value.URY,
                                value.LLX, value.URY);
                        }
                        break;
                    case 270:
                        {
                            cosDictionary[PdfNames.QuadPoints] = new PdfCosArray(value.URX, value.URY, value.URX, value.LLY, value.LLX, value.URY,
                                value.LLX, value.LLY);
                        }
                        break;
                }
                // Rebuilds the appearance so it reflects both the new rectangle and the new
                // QuadPoints.
                PublishPartition(true);
            }
        }

        /// <summary>
        /// Gets or sets visual points of the annotation.
        /// </summary>
        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Value length is not correct.</exception>
        public PdfPoint[] VisualQuadPoints
        {
            get
            {
                PdfPoint[] retVal = null;

                // QuadPoints is a flat list of x,y numbers; each consecutive pair becomes one
                // point, and a trailing odd number is dropped by the integer division, e.g. 9
                // numbers give 4 points.
                var cosArray = cosDictionary[PdfNames.QuadPoints] as PdfCosArray;

                if (cosArray != null)
                {
                    retVal = new PdfPoint[cosArray.Length / 2];

                    for (int i = 0; i < retVal.Length; i++)
                    {
                        retVal[i] = new PdfPoint(cosArray.GetElementAsNumber(2 * i), cosArray.GetElementAsNumber(2 * i + 1));
                    }
                }

                // Stored values are in standard page space; they are only converted to visual
                // coordinates when a page is attached, otherwise the raw standard points are
                // returned. Null is returned when there is no QuadPoints array.
                if (page != null && retVal != null)
                {
                    for (int i = 0; i < retVal.Length; i++)
                    {
                        retVal[i] = page.ConvertStandardPointToVisualPoint(retVal[i]);
                    }
                }

                return retVal;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Value cannot be null.");
                }

                // Each quadrilateral needs exactly four points, so the length must divide by 4; an
                // empty array passes this check.
                if (value.Length % 4 != 0)
                {
                    throw new ArgumentException("Value length must be a multiple of 4.");
                }

                // The points are kept even without a page, because the visual-to-standard
                // conversion needs one; in that case they are applied later by OnPageUpdated.
                currentValues = value;

                if (page != null)
                {
                    UpdateQuadPoints(currentValues);
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the annotation.
        /// </summary>
        public PdfColor TextMarkupColor
        {
            get
            {
                PdfColor retVal = null;

                var cosArray = cosDictionary[PdfNames.C] as PdfCosArray;

                // The component count picks the color space: 1 gives gray, 3 gives RGB and 4 gives
                // CMYK; any other count, including an empty array, yields null.
                if (cosArray != null)
                {
                    var color = cosArray.ConvertTo1DArray();

                    switch (color.Length)
                    {
                        case 1:
                            {
                                retVal = new PdfGrayColor(color[0]);
                            }
                            break;
                        case 3:
                            {
                                // RGB components in 0..1 are scaled to bytes with rounding by
                                // adding 0.5 before the cast, e.g. 0.5 gives 128.0, so 128, and
                                // 1.0 gives 255.5, so 255.
                                retVal = new PdfRgbColor((byte)(255 * color[0] + 0.5), (byte)(255 * color[1] + 0.5), (byte)(255 * color[2] + 0.5));
                            }
                            break;
                        case 4:
                            {
                                retVal = new PdfCmykColor(color[0], color[1], color[2], color[3]);
                            }
                            break;
                    }
                }

                return retVal;
            }
            set
            {
                if (value != null)
                {
                    // Only these three color spaces can be expressed as a plain component array in
                    // the C entry, so any other space is rejected before the dictionary is
                    // touched.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && 
                        value.ColorSpace.Type != PdfColorSpaceType.Rgb && 
                        value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "Value color system must be Gray, RGB or CMYK.");
                    }

                    var color = value.ToArray();

                    cosDictionary[PdfNames.C] = new PdfCosArray(color);
                }
                else
                {
                    // A null color clears the C entry; the appearance then contains only the
                    // graphics state and no markup path, because drawing is skipped when the color
                    // is null.
                    cosDictionary[PdfNames.C] = null;
                }

                PublishPartition(true);
            }
        }

        /// <summary>
        /// Called when annotation page is updated..
        /// </summary>
        protected override void OnPageUpdated(PdfPage page)
        {
            // Page conversion depends on the page, so stored visual points are converted again
            // whenever the page changes; if none were set through VisualQuadPoints, QuadPoints is
            // left as it is.
            if (currentValues != null)
            {
                UpdateQuadPoints(currentValues);
            }
        }


        /// <summary>
        /// Converts visual points to standard space, writes them as the new QuadPoints and sets
        /// Rect to their bounding box; e.g. (10,20),(50,20),(10,5),(50,5) give Rect 10,5,50,20.
        /// Requires page to be non-null.
        /// </summary>
        private void UpdateQuadPoints(PdfPoint[] values)
        {
            PdfPoint tempPoint;
            // Start values for a running min and max; with an empty array the loop never runs and
            // Rect is written with these start values unchanged.
            double llx = 999999, urx = -999999, lly = 999999, ury = -999999;

            PdfCosArray pointsArray = new PdfCosArray();

            for (int i = 0; i < values.Length; i++)
            {
                tempPoint = page.ConvertVisualPointToStandardPoint(values[i]);

                if (tempPoint.X < llx)
                {
                    llx = tempPoint.X;
                }

                if (tempPoint.X > urx)
                {
                    urx = tempPoint.X;
                }

                if (tempPoint.Y < lly)
                {
                    lly = tempPoint.Y;
                }

                if (tempPoint.Y > ury)
                {
                    ury = tempPoint.Y;
                }

                pointsArray.Add(new PdfCosNumber(tempPoint.X));
                pointsArray.Add(new PdfCosNumber(tempPoint.Y));
            }

            cosDictionary[PdfNames.QuadPoints] = pointsArray;
            cosDictionary[PdfNames.Rect] = new PdfCosArray(llx, lly, urx, ury);

            // Regenerates the appearance after both QuadPoints and Rect are replaced, since the
            // drawing reads both.
            PublishPartition(true);
        }

        /// <summary>
        /// Updates appearance of the annotation.
        /// </summary>
        internal override void PublishPartition(bool allowTypedNode)
        {
            // Appearance generation is skipped while the object is still being initialized.
            if (isInitialization)
            {
                return;
            }

            PdfCosStream appearanceFormXObject = new PdfCosStream();

            appearanceFormXObject[PdfNames.Type] = PdfNames.XObject;
            appearanceFormXObject[PdfNames.Subtype] = PdfNames.Form;
            // Builds a Form XObject (FormType 1) that becomes the normal appearance; resources
            // declare only the PDF procedure set and one graphics state.
            appearanceFormXObject[PdfNames.FormType] = new PdfCosNumber(1);


            PdfCosArray resourcesArray = new PdfCosArray();
            resourcesArray.Add(PdfNames.PDF);

            PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
            resourcesDictionary[PdfNames.ProcSet] = resourcesArray;

            // graphics state.
            PdfCosDictionaryContainer gsDictionary = new PdfCosDictionaryContainer();
            gsDictionary[PdfNames.Type] = PdfNames.ExtGState;

            // Opacity is written for both stroking (CA) and non-stroking (ca) operations, and only
            // when below 1, so fully opaque annotations carry no alpha entries.
            if (Opacity < 1)
            {
                gsDictionary[PdfNames.CA] = new PdfCosNumber(Opacity);
                gsDictionary[PdfNames.ca] = new PdfCosNumber(Opacity);
            }

            // Multiply blending lets the markup color tint the underlying text instead of covering
            // it.
            gsDictionary[PdfNames.BM] = PdfNames.Multiply;

            var gsDictionary1 = new PdfCosDictionary();
            gsDictionary1["GS0"] = gsDictionary;

            resourcesDictionary[PdfNames.ExtGState] = gsDictionary1;

            // The content stream starts by selecting the GS0 state defined above, so blending and
            // opacity apply to every path drawn after it.
            string content = "/GS0 gs\n";
            // end graphics state.
            
            appearanceFormXObject[PdfNames.Resources] = resourcesDictionary;

            // The form's BBox is the annotation rectangle, and the Matrix shifts that rectangle's
            // lower-left corner to the origin; quad paths below are written in the same
            // coordinates as the rectangle.
            PdfStandardRectangle rect = NavigateControl;

            double[] bBox = new double[] { rect.LLX, rect.LLY, rect.URX, rect.URY };
            appearanceFormXObject[PdfNames.BBox] = new PdfCosArray(bBox);

            double[] transMatrix = new double[] { 1, 0, 0, 1, -rect.LLX, -rect.LLY };
            appearanceFormXObject[PdfNames.Matrix] = new PdfCosArray(transMatrix);

            appearanceFormXObject.InternalStream = new PdfBlockStream();

            PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, content);

            PdfColor color = TextMarkupColor;

            PdfCosArray quadArray = cosDictionary[PdfNames.QuadPoints] as PdfCosArray;

            double[] points = null;

            int pointsCount = 0;

            if (quadArray != null)
            {
                points = quadArray.ConvertTo1DArray();

                // Each quadrilateral uses 8 numbers, so pointsCount is the number of whole quads;
                // leftover numbers are ignored.
                pointsCount = points.Length / 8;
            }

            if (color != null)
            {
                // PrepareColor fills doubleBuffer with the color components and returns how many
                // there are, which is then written as the color operands.
                int height = color.PrepareColor(doubleBuffer, 0);

                switch (TextMarkupType)
                {
                    case PdfTextMarkupAnnotationType.Highlight:
                        {
                            // Highlight is the only filled style, so it writes the color with the
                            // last argument false, while the line styles below pass true.
                            WriteChars(appearanceFormXObject.InternalStream, doubleBuffer, 0, height, false);

                            if (pointsCount > 0)
                            {
                                int length;
                                for (int i = 0; i < pointsCount; i++)
                                {
                                    length = i * 8;

                                    // Traces the quad as a closed outline: point 1, point 2, point
                                    // 4, point 3. With the rotation-0 order from NavigateControl
                                    // that walks upper-left, upper-right, lower-right, lower-left,
                                    // avoiding a bow-tie shape.
                                    WriteChars(appearanceFormXObject.InternalStream, new double[] { points[length + 0], points[length + 1] });
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.MoveToNoStroke);

                                    WriteChars(appearanceFormXObject.InternalStream, new double[] { points[length + 2], points[length + 3] });
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.LineToNoStroke);

                                    WriteChars(appearanceFormXObject.InternalStream, new double[] { points[length + 6], points[length + 7] });
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.LineToNoStroke);

                                    WriteChars(appearanceFormXObject.InternalStream, new double[] { points[length + 4], points[length + 5] });
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.LineToAndClosePath);
                                }
                            }
                            else
                            {
                                // Without quads the whole annotation rectangle is filled instead.
                                WriteChars(appearanceFormXObject.InternalStream, new double[] { rect.LLX, rect.LLY, rect.Width, rect.Height });
                                PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.Rectangle);
                            }
                        }
                        break;
                    case PdfTextMarkupAnnotationType.Underline:
                        {
                            // The line styles write PdfConst.Slash before the color, unlike
                            // Highlight.
                            PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.Slash);

                            WriteChars(appearanceFormXObject.InternalStream, doubleBuffer, 0, height, true);

                            if (pointsCount > 0)
                            {
                                for (int i = 0; i < pointsCount; i++)
                                {
                                    int length = i * 8;

                                    // The underline runs along the edge from point 3 to point 4
                                    // (the lower edge in the rotation-0 order), raised by 0.5.
                                    WriteChars(appearanceFormXObject.InternalStream, new double[] { points[length + 4], points[length + 5] + 0.5 });
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.MoveToNoStroke);

                                    WriteChars(appearanceFormXObject.InternalStream, new double[] { points[length + 6], points[length + 7] + 0.5 });
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.LineToAndStroke);
                                }
                            }
                            else
                            {
                                // Fallback without quads: a stroked line across the full rectangle
                                // width at height 0.5 in form space, i.e. 0 0.5 moveto, width 0.5
                                // lineto, stroke.
                                PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, " 0 0.5 m ");

                                WriteChars(appearanceFormXObject.InternalStream, new double[] { rect.Width });
                                PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, " 0.5 l S ");
                            }
                        }
                        break;
                    case PdfTextMarkupAnnotationType.StrikeOut:
                        {
                            PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.Slash);

                            WriteChars(appearanceFormXObject.InternalStream, doubleBuffer, 0, height, true);

                            if (pointsCount > 0)
                            {
                                for (int i = 0; i < pointsCount; i++)
                                {
                                    int length = i * 8;

                                    // The strike line joins the midpoint of points 1 and 3 to the
                                    // midpoint of points 2 and 4, i.e. through the middle of the
                                    // quad; e.g. quad 10,20 50,20 10,5 50,5 gives a line from
                                    // (10,12.5) to (50,12.5).
                                    WriteChars(appearanceFormXObject.InternalStream, new double[] { (points[length + 0] + points[length + 4]) / 2, (points[length + 1] + points[length + 5]) / 2 });
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.MoveToNoStroke);

                                    WriteChars(appearanceFormXObject.InternalStream, new double[] { (points[length + 2] + points[length + 6]) / 2, (points[length + 3] + points[length + 7]) / 2 });
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.LineToAndStroke);
                                }
                            }
                            else
                            {
                                // Fallback without quads: a horizontal stroke at half the
                                // rectangle height from x 0 to the full width.
                                PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, " 0 ");

                                WriteChars(appearanceFormXObject.InternalStream, new double[] { rect.Height / 2 });
                                PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.MoveToNoStroke);

                                WriteChars(appearanceFormXObject.InternalStream, new double[] { rect.Width, rect.Height / 2 });
                                PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.LineToAndStroke);
                            }
                        }
                        break;
                    case PdfTextMarkupAnnotationType.Squiggly:
                        {
                            PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.Slash);

                            WriteChars(appearanceFormXObject.InternalStream, doubleBuffer, 0, height, true);

                            if (pointsCount > 0)
                            {
                                for (int i = 0; i < pointsCount; i++)
                                {
                                    int length = i * 8;

                                    // Each quad's wave is drawn in its own saved graphics state so
                                    // the per-quad translation and rotation do not carry into the
                                    // next quad.
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.SaveGraphicsState);

                                    // The angle of the edge from point 3 to point 4, in degrees,
                                    // so the wave follows slanted or rotated text.
                                    double angle = Math.Atan2(points[length + 7] - points[length + 5], points[length + 6] - points[length + 4]) * 180 / Math.PI;
                                    PdfMatrix matrix = PdfMatrix.RotatedMatrix(angle);
                                    // First moves the origin to point 3, then rotates by the edge
                                    // angle, so the wave can be drawn along the positive x axis
                                    // from (0,0).
                                    WriteChars(appearanceFormXObject.InternalStream, new double[] { 1,0,0,1, points[length + 4], points[length + 5]  });
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.ConcatenateMatrix);

                                    WriteChars(appearanceFormXObject.InternalStream, new double[] {matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY});
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.ConcatenateMatrix);


                                    // Length of the edge from point 3 to point 4, which limits how
                                    // far the zigzag extends.
                                    double width = Math.Sqrt((points[length + 5] - points[length + 7]) * (points[length + 5] - points[length + 7]) + (points[length + 4] - points[length + 6]) * (points[length + 4] - points[length + 6]));
                                    WriteChars(appearanceFormXObject.InternalStream, new double[] { 0,0 });
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.MoveTo);
                                    bool flag = true;
                                    double stepWidth = 2;
                                    double tempWidth = stepWidth;
                                    // Zigzag with 2-unit steps alternating between y 2 and y 0;
                                    // e.g. width 7 gives vertices (0,0), (2,2), (4,0), (6,2), and
                                    // stops because 8 is not less than 7.
                                    while (tempWidth < width)
                                    {
                                        WriteChars(appearanceFormXObject.InternalStream, new double[] { tempWidth, flag ? stepWidth : 0 });
                                        PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.LineToNoStroke);

                                        flag = !flag;
                                        tempWidth += stepWidth;
                                    }

                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.Stroke);

                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.RestoreGraphicsState);
                                }
                            }
                            else
                            {
                                // Fallback without quads: the same zigzag along the bottom of the
                                // form, limited by the rectangle width and with no rotation.
                                PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, " 0 0 ");
                                PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.MoveTo);
                                bool flag = true;
                                double stepWidth = 2;
                                double tempWidth = stepWidth;
                                while (tempWidth < rect.Width)
                                {
                                    WriteChars(appearanceFormXObject.InternalStream, new double[] { tempWidth, flag ? stepWidth : 0 });
                                    PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.LineToNoStroke);
                                    flag = !flag;
                                    tempWidth += stepWidth;
                                }

                                PdfString.AddLatin1Chars(appearanceFormXObject.InternalStream, PdfConst.Stroke);
                            }
                        }
                        break;
                }
            }

            // The stream is passed through Core.Filters.Filter.RemoveStream and the FlateDecode
            // filter is declared, so readers will decode whatever that call returns as Flate data;
            // both lines must stay together.
            appearanceFormXObject.InternalStream = Core.Filters.Filter.RemoveStream(appearanceFormXObject.InternalStream);
            appearanceFormXObject[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary dictionary = new PdfCosDictionary();
            dictionary[PdfNames.N] = appearanceFormXObject;

            // Replaces the whole AP dictionary with only a normal (N) appearance, discarding any
            // rollover or down appearances.
            cosDictionary[PdfNames.AP] = dictionary;

            // Keeps the in-memory appearance object in step with the AP entry just written.
            appearance = new PdfAnnotationAppearance(appearanceFormXObject);
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // The XFDF element is the lowercased type name, e.g. StrikeOut becomes strikeout.
            xtw.WriteStartElement(TextMarkupType.ToString().ToLower());
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            var color = TextMarkupColor;
            if (color != null)
            {
                // Color is exported as an RGB hex string whatever the stored color space, via
                // ToRgbColor.
                xtw.WriteAttributeString("color", color.ToRgbColor().ToHex());
            }

            var quadPoints = cosDictionary[PdfNames.QuadPoints] as PdfCosArray;

            if (quadPoints != null)
            {
                var pointsDouble = quadPoints.ConvertTo1DArray();

                var stringBuilder = new StringBuilder();

                for (int i = 0; i < pointsDouble.Length; i++)
                {
                    // Coordinates are written with the invariant culture and a comma after every
                    // number, e.g. "10,20,50,20,"; the import side discards the resulting empty
                    // last entry.
                    stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0},", pointsDouble[i]);
                }
                xtw.WriteAttributeString("coords", stringBuilder.ToString());
            }
        }


        internal override void ShowAspect(Core.Xml.XmlNode node, Core.Xml.XmlNameCache xmlNameCache)
        {
            // Base attributes are read first, then the markup-specific color and coords.
            base.ShowAspect(node, xmlNameCache);

            string value;

            if (node.Attributes.TryGetValue(xmlNameCache.GetName("color"), out value))
            {
                // Assigning through TextMarkupColor applies its color-space check and rebuilds the
                // appearance.
                TextMarkupColor = PdfRgbColor.Parse(value);
            }

            if (node.Attributes.TryGetValue(xmlNameCache.GetName("coords"), out value))
            {
                // RemoveEmptyEntries drops the empty piece left by the trailing comma that the
                // export writes.
                string[] pointsDouble = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                double[] points = new double[pointsDouble.Length];

                for (int i = 0; i < pointsDouble.Length; i++)
                {
                    // double.TryParse sets its output to 0 when it fails, so an unreadable entry
                    // becomes a 0 coordinate rather than an exception.
                    bool flag = double.TryParse(pointsDouble[i], NumberStyles.Float, CultureInfo.InvariantCulture, out points[i]);
                }

                double llx = 999999, urx = -999999, lly = 999999, ury = -999999;

                var pointsArray = new PdfCosArray();

                // Even indexes are x values and odd indexes are y values; the bounding box of all
                // of them becomes Rect, e.g. "10,20,50,5" gives Rect 10,5,50,20.
                for (int i = 0; i < points.Length; i++)
                {
                    if (i % 2 == 0)
                    {
                        if (points[i] < llx)
                        {
                            llx = points[i];
                        }

                        if (points[i] > urx)
                        {
                            urx = points[i];
                        }
                    }
                    else
                    {
                        if (points[i] < lly)
                        {
                            lly = points[i];
                        }

                        if (points[i] > ury)
                        {
                            ury = points[i];
                        }
                    }

                    pointsArray.Add(new PdfCosNumber(points[i]));
                }

                // Coords are stored as given, in standard space, without the visual-to-standard
                // conversion that VisualQuadPoints performs, and currentValues is not changed.
                cosDictionary[PdfNames.QuadPoints] = pointsArray;
                cosDictionary[PdfNames.Rect] = new PdfCosArray(llx, lly, urx, ury);
            }
        }
    }
}
