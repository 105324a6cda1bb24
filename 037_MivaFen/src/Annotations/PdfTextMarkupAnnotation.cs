/*
 * Builds and maintains a PDF text markup annotation (highlight, underline, strike-out or squiggly)
 * and regenerates its normal appearance stream when its geometry, color or kind changes. Quad
 * points are kept in the annotation dictionary in standard page coordinates, four points per
 * marked area. VisualQuadPoints converts them to and from the page's visual coordinates. Each
 * setter that writes the dictionary ends by calling ShowNode, which rebuilds the appearance form
 * XObject from the current Subtype, C, QuadPoints and rectangle. Points given before the
 * annotation has a page are kept in a field and converted when OnPageUpdated runs. XFDF export
 * writes the kind as the element name with color and quadpoints attributes, and import reads them
 * back.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Globalization;
using MivaFen.Graphics;
using MivaFen.Core.Xml;
using System.Xml;
using MivaFen.Core.Filters;
using MivaFen.Wpf;
using System.Text;
using System;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents Text Markup Annotation.
    /// </summary>
    public class PdfTextMarkupAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Visual-coordinate points last passed to the VisualQuadPoints setter, kept so
        /// OnPageUpdated can convert them once a page is known. Each later page update reapplies
        /// them, replacing QuadPoints and Rect written by RemoveContext or XFDF import.
        /// </summary>
        PdfPoint[] quadPoints = null;

        /// <summary>
        /// Initiate a new textMarkupAnnotation instance that will highlight the selected text. 
        /// </summary>
        public PdfTextMarkupAnnotation()
        {
            // Set default values
            SearchConnection[PdfNames.Subtype] = PdfNames.Highlight;
            // A placeholder 1x1 rectangle until real geometry is assigned through RemoveContext or
            // VisualQuadPoints.
            SearchConnection[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            // The default color is the RGB triple (1, 1, 0), so the TextMarkupColor getter reads
            // it back as a PdfRgbColor.
            SearchConnection[PdfNames.C] = new PdfCosArray(new double[] { 1, 1, 0 });

            annotationType = PdfAnnotationType.TextMarkup;
            // ShowNode returns at once while isInitialization is set, so this call builds an
            // appearance only if that flag is already clear.
            ShowNode(true);
        }

        /// <summary>
        /// Initializes a new instance of PdfTextMarkupAnnotation.
        /// </summary>
        internal PdfTextMarkupAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            // Wraps a dictionary read from an existing document; no appearance is regenerated
            // here, so any stored AP stays as it was.
            annotationType = PdfAnnotationType.TextMarkup;
        }

        /// <summary>
        /// MarkUp Types. 
        /// </summary>
        public PdfTextMarkupAnnotationType TextMarkupType
        {
            get
            {
                // Highlight is the fallback, so a missing Subtype or one outside the four known
                // names reads as Highlight.
                PdfTextMarkupAnnotationType textMarkupType = PdfTextMarkupAnnotationType.Highlight;
                string subtype = SearchConnection.DetachIcon("Subtype", "");
                if (subtype == "Highlight")
                {
                    textMarkupType = PdfTextMarkupAnnotationType.Highlight;
                }
                else if (subtype == "Squiggly")
                {
                    textMarkupType = PdfTextMarkupAnnotationType.Squiggly;
                }
                else if (subtype == "StrikeOut")
                {
                    textMarkupType = PdfTextMarkupAnnotationType.StrikeOut;
                }
                else if (subtype == "Underline")
                {
                    textMarkupType = PdfTextMarkupAnnotationType.Underline;
                }

                return textMarkupType;
            }

            set
            {
                // Comparing with the getter skips a rewrite and appearance rebuild when the kind
                // is unchanged; an unknown stored Subtype counts as Highlight here.
                if (value != TextMarkupType)
                {
                    // The enum member name becomes the PDF name, so the four enum names must match
                    // the Subtype names the getter compares against.
                    SearchConnection[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());

                    ShowNode(true);
                }
            }
        }

        internal override PdfStandardRectangle RemoveContext
        {
            get
            {
                return base.RemoveContext;
            }

            set
            {
                // The base rectangle is stored first, and QuadPoints is then rebuilt as a single
                // quad that covers the whole rectangle.
                base.RemoveContext = value;
                // The point order is chosen per page rotation so that the first pair is the top
                // edge and the last pair is the bottom edge as seen on screen. ShowNode relies on
                // that layout. A Rotation other than 0, 90, 180 or 270 leaves QuadPoints as it
                // was.
                switch (Rotation)
                {
                    case 0:
                        // Unrotated order: upper-left, upper-right, lower-left, lower-right. For
                        // the rectangle (10,10)-(50,20) this gives 10,20, 50,20, 10,10, 50,10.
                        SearchConnection[PdfNames.QuadPoints] = new PdfCosArray(new double[] { value.LLX, value.URY, value.URX, value.URY, value.LLX, value.LLY, value.URX, value.LLY });
                        break;
                    case 90:
                        SearchConnection[PdfNames.QuadPoints] = new PdfCosArray(new double[] { value.LLX, value.LLY, value.LLX, value.URY, value.URX, value.LLY, value.URX, value.URY });
                        break;
                    case 180:
                        SearchConnection[PdfNames.QuadPoints] = new PdfCosArray(new double[] { value.URX, value.LLY, value.LLX, value.LLY, value.URX, value.URY, value.LLX, value.URY });
                        break;
                    case 270:
                        SearchConnection[PdfNames.QuadPoints] = new PdfCosArray(new double[] { value.URX, value.URY, value.URX, value.LLY, value.LLX, value.URY, value.LLX, value.LLY });
                        break;
                }
                // The rebuild runs after both Rect and QuadPoints are written, because ShowNode
                // reads both.
                ShowNode(true);
            }
        }

        /// <summary>
        /// QuadPoints represents areas to be marked by the annotation.
        /// </summary>
        public PdfPoint[] VisualQuadPoints
        {
            get
            {
                // Stays null when the dictionary has no QuadPoints array.
                PdfPoint[] visualQuadPoints = null;
                PdfCosArray quadpoints = SearchConnection[PdfNames.QuadPoints] as PdfCosArray;
                if (quadpoints != null)
                {
                    // Numbers are paired into points. Integer division drops a trailing unpaired
                    // number, so a 9-number array yields 4 points.
                    visualQuadPoints = new PdfPoint[quadpoints.Length / 2];
                    for (int i = 0; i < visualQuadPoints.Length; i++)
                    {
                        visualQuadPoints[i] = new PdfPoint(quadpoints.GetElementAsNumber(2 * i), quadpoints.GetElementAsNumber(2 * i + 1));
                    }
                }

                // Without a page the points come back in standard coordinates, because no
                // conversion is possible.
                if (page != null && visualQuadPoints != null)
                {
                    for (int i = 0; i < visualQuadPoints.Length; i++)
                    {
                        visualQuadPoints[i] = page.ConvertStandardPointToVisualPoint(visualQuadPoints[i]);
                    }
                }
                return visualQuadPoints;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("quadpoints");
                }

                // Each marked area needs exactly four points, so 8 points are accepted and 6 are
                // rejected.
                if (value.Length % 4 != 0)
                {
                    throw new ArgumentException("quadPoints Length is not divisible by 4.");
                }

                // The points are stored even when no page is attached; OnPageUpdated applies them
                // later.
                quadPoints = value;

                // With a page attached, the points are converted and written at once. Without one,
                // the dictionary and appearance remain unchanged for now.
                if (page != null)
                {
                    ApplyVisualQuadPoints(quadPoints);
                }
            }
        }

        /// <summary>
        /// Color of the markup annotation. Only grayscale, Rgb and Cmyk markupColors are allowed.
        /// </summary>
        public PdfColor TextMarkupColor
        {
            get
            {
                // Returns null when C is absent or holds a number of components other than 1, 3 or
                // 4.
                PdfColor color = null;
                PdfCosArray colorArray = SearchConnection[PdfNames.C] as PdfCosArray;
                if (colorArray != null)
                {
                    double[] carray = colorArray.CloneView();
                    switch (carray.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(carray[0]);
                            break;

                        case 3:
                            // RGB components from 0 to 1 are scaled to bytes and rounded to
                            // nearest. For example, 0.5 gives 255*0.5+0.5 = 128.
                            color = new PdfRgbColor((byte)(255 * carray[0] + 0.5), (byte)(255 * carray[1] + 0.5), (byte)(255 * carray[2] + 0.5));
                            break;

                        case 4:
                            color = new PdfCmykColor(carray[0], carray[1], carray[2], carray[3]);
                            break;
                    }
                }

                return color;
            }

            set
            {
                if (value != null)
                {
                    // Only these three color spaces map onto the 1-, 3- and 4-component C arrays
                    // that the getter decodes.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("markupColor", "Unsupported color space. Only Grayscale, RGB and CMYK color spaces are supported.");
                    }

                    // The color's component array is written as C directly, so its length selects
                    // the color kind when read back.
                    double[] carray = value.HideDialog;
                    SearchConnection[PdfNames.C] = new PdfCosArray(carray);
                }
                else
                {
                    // Assigning null to C makes the getter return null, and ShowNode then draws no
                    // markup.
                    SearchConnection[PdfNames.C] = null;
                }
                ShowNode(true);
            }
        }

        protected override void OnPageUpdated(PdfPage page)
        {
            // Reapplies pending visual points so they are converted with the new page's rotation
            // and size; nothing happens if the VisualQuadPoints setter was never used.
            if (quadPoints != null)
            {
                ApplyVisualQuadPoints(quadPoints);
            }
        }

        /// <summary>
        /// Set the quadPoints and converts the quadPoints coordinates to account for current rotation of the page. This method also sets the position and bounding box of the annotation on the page.
        /// </summary>
        /// <param name="quadPoints">The quad points in visual page coordinates.</param>
        private void ApplyVisualQuadPoints(PdfPoint[] quadPoints)
        {
            // Sentinel bounds for the running minimum and maximum. An empty point array leaves
            // them in place, so Rect becomes 999999, 999999, -999999, -999999.
            double minX = 999999;
            double maxX = -999999;
            double minY = 999999;
            double maxY = -999999;
            PdfCosArray newquadPoints = new PdfCosArray();
            for (int i = 0; i < quadPoints.Length; i++)
            {
                // Each point is converted to standard coordinates before bounds are taken, so Rect
                // and QuadPoints share one coordinate system.
                PdfPoint p = page.ConvertVisualPointToStandardPoint(quadPoints[i]);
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

                // Stored flat as x, y pairs in the order given. The caller's point order therefore
                // decides which edges ShowNode treats as top and bottom.
                newquadPoints.Add(new PdfCosNumber(p.X));
                newquadPoints.Add(new PdfCosNumber(p.Y));
            }

            SearchConnection[PdfNames.QuadPoints] = newquadPoints;
            // Rect is the bounding box of all converted points. For example, points (10,20),
            // (50,20), (10,10) and (50,10) give 10, 10, 50, 20.
            SearchConnection[PdfNames.Rect] = new PdfCosArray(new double[] { minX, minY, maxX, maxY });
            ShowNode(true);
        }
        
        /// <summary>
        /// Rebuilds the whole normal appearance stream from the current dictionary values; nothing
        /// from an earlier appearance is reused.
        /// </summary>
        internal override void ShowNode(bool updateNodes)
        {
            if (isInitialization)
            {
                return;
            }

            // The appearance is a form XObject with its own resources, bounding box and matrix.
            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procset = new PdfCosArray();
            procset.Add(PdfNames.PDF);

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procset;

            PdfCosDictionaryContainer extGState = new PdfCosDictionaryContainer();
            extGState[PdfNames.Type] = PdfNames.ExtGState;
            // Transparency entries are written only when Opacity is below 1, so a fully opaque
            // annotation carries just the blend mode.
            if (Opacity < 1)
            {
                extGState[PdfNames.CA] = new PdfCosNumber(Opacity);
                extGState[PdfNames.ca] = new PdfCosNumber(Opacity);
            }
            // The Multiply blend mode is set whatever the opacity, so the markup color darkens the
            // text beneath it.
            extGState[PdfNames.BM] = PdfNames.Multiply;

            PdfCosDictionary extGStates = new PdfCosDictionary();
            extGStates["ModulateGState"] = extGState;

            resources[PdfNames.ExtGState] = extGStates;
            // The content begins by selecting the graphics state under the same name it is
            // registered with in extGStates.
            string globalState = "/ModulateGState gs\r\n";

            appearanceStream[PdfNames.Resources] = resources;

            // The annotation rectangle becomes the form's BBox. The matrix below translates by its
            // lower-left corner, which maps BBox onto the origin. For example, a box at
            // (10,10)-(50,20) becomes 0..40 by 0..10.
            PdfStandardRectangle box = RemoveContext;

            double[] bbox = new double[] { box.LLX, box.LLY, box.URX, box.URY };
            appearanceStream[PdfNames.BBox] = new PdfCosArray(bbox);

            double[] matrix = new double[] { 1, 0, 0, 1, -box.LLX, -box.LLY };
            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

            appearanceStream.InternalStream = new PdfBlockStream();
            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, globalState);

            PdfColor markupColor = TextMarkupColor;

            // Each quad is 8 numbers. Integer division ignores leftover numbers, and a missing
            // array gives a count of 0, which selects the whole-box fallback drawing.
            PdfCosArray quadpoints = SearchConnection[PdfNames.QuadPoints] as PdfCosArray;
            double[] quad = null;
            int quadCount = 0;
            if (quadpoints != null)
            {
                quad = quadpoints.CloneView();
                quadCount = quad.Length / 8;
            }

            // Without a color, only the graphics-state prefix is written, so the appearance draws
            // nothing visible.
            if (markupColor != null)
            {
                // Draw MarkUp
                int fillOperator = markupColor.ToggleAspect(doubleBuffer, 0);
                // The value from ToggleAspect and the shared doubleBuffer go to ConnectTemplate.
                // Its last argument is false for the filled Highlight and true for the three
                // stroked kinds.
                switch (TextMarkupType)
                {
                    case PdfTextMarkupAnnotationType.Highlight:
                        PackageInvoker.ConnectTemplate(appearanceStream.InternalStream, doubleBuffer, 0, fillOperator, false);
                        if (quadCount > 0)
                        {
                            for (int i = 0; i < quadCount; i++)
                            {
                                int startIndex = i * 8;

                                // The points are visited as 0, 1, 3, 2 (upper-left, upper-right,
                                // lower-right, lower-left). This traces the quad's outline instead
                                // of crossing it, because the stored order has both top points
                                // first.
                                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { quad[startIndex], quad[startIndex + 1] });
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "m\r\n");

                                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { quad[startIndex + 2], quad[startIndex + 3] });
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "l\r\n");

                                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { quad[startIndex + 6], quad[startIndex + 7] });
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "l\r\n");

                                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { quad[startIndex + 4], quad[startIndex + 5] });
                                // The path is closed and filled, so each quad becomes its own
                                // filled shape.
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "l\r\nh\r\nf\r\n");
                            }
                        }
                        else
                        {
                            // With no quad points, the whole annotation rectangle is filled.
                            PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { box.LLX, box.LLY, box.Width, box.Height });
                            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "re\r\nf\r\n");
                        }
                        break;

                    case PdfTextMarkupAnnotationType.Underline:
                        PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "S\r\n");
                        PackageInvoker.ConnectTemplate(appearanceStream.InternalStream, doubleBuffer, 0, fillOperator, true);
                        if (quadCount > 0)
                        {
                            for (int i = 0; i < quadCount; i++)
                            {
                                int startIndex = i * 8;

                                // The underline runs along the bottom edge (points 2 to 3), raised
                                // by 0.5 so the stroke sits just inside the area.
                                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { quad[startIndex + 4], quad[startIndex + 5] + 0.5 });
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "m\r\n");

                                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { quad[startIndex + 6], quad[startIndex + 7] + 0.5 });
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "l\r\nS\r\n");
                            }
                        }
                        else
                        {
                            // Fallback: the form is translated up by 0.5 and a line from the
                            // origin to the box width is stroked.
                            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "1 0 0 1 0 0.5 cm\r\n0 0 m\r\n");

                            PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { box.Width });
                            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "0 l\r\nS\r\n");
                        }
                        break;

                    case PdfTextMarkupAnnotationType.StrikeOut:
                        PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "S\r\n");
                        PackageInvoker.ConnectTemplate(appearanceStream.InternalStream, doubleBuffer, 0, fillOperator, true);
                        if (quadCount > 0)
                        {
                            for (int i = 0; i < quadCount; i++)
                            {
                                int startIndex = i * 8;

                                // The strike line joins the midpoint of the left edge (points 0
                                // and 2) to the midpoint of the right edge (points 1 and 3). For
                                // example, upper-left (10,20) and lower-left (10,10) give a start
                                // of (10,15).
                                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { (quad[startIndex] + quad[startIndex + 4]) / 2, (quad[startIndex + 1] + quad[startIndex + 5]) / 2 });
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "m\r\n");

                                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { (quad[startIndex + 2] + quad[startIndex + 6]) / 2, (quad[startIndex + 3] + quad[startIndex + 7]) / 2 });
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "l\r\nS\r\n");
                            }
                        }
                        else
                        {
                            // Fallback: a horizontal line is stroked at half the box height, from
                            // x = 0 to the box width.
                            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "0 ");
                            PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { box.Height / 2 });
                            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "m\r\n");

                            PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { box.Width, box.Height / 2 });
                            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "l\r\nS\r\n");
                        }
                        break;

                    case PdfTextMarkupAnnotationType.Squiggly:
                        PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "S\r\n");
                        PackageInvoker.ConnectTemplate(appearanceStream.InternalStream, doubleBuffer, 0, fillOperator, true);
                        if (quadCount > 0)
                        {
                            for (int i = 0; i < quadCount; i++)
                            {
                                int startIndex = i * 8;

                                // Each quad's drawing is wrapped in q/Q, so its translation and
                                // rotation do not carry over to the next quad.
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "q\r\n");
                                // The origin is moved to the quad's lower-left point (point 2).
                                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { 1, 0, 0, 1, quad[startIndex + 4], quad[startIndex + 5] });

                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "cm\r\n");
                                // The rotation angle is taken from the bottom edge (point 2 to
                                // point 3) and converted to degrees. The wave therefore follows
                                // slanted or rotated text.
                                PdfMatrix rotation = PdfMatrix.RotatedMatrix(Math.Atan2((quad[startIndex + 7] - quad[startIndex + 5]), (quad[startIndex + 6] - quad[startIndex + 4])) * 180 / Math.PI);
                                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { rotation.M11, rotation.M12, rotation.M21, rotation.M22, rotation.TX, rotation.TY });
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "cm\r\n");

                                // The wave length is the Euclidean length of that bottom edge.
                                double length = Math.Sqrt((quad[startIndex + 7] - quad[startIndex + 5]) * (quad[startIndex + 7] - quad[startIndex + 5]) + ((quad[startIndex + 6] - quad[startIndex + 4]) * (quad[startIndex + 6] - quad[startIndex + 4])));
                                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { 0, 0 });
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "m\r\n");

                                bool up = true;
                                double step = 2;
                                // The path zigzags between heights 0 and 2 every 2 units and stops
                                // before reaching the length. For example, a length of 7 adds
                                // vertices at x = 2 (height 2), 4 (height 0) and 6 (height 2).
                                for (double i1 = step; i1 < length; i1 += step)
                                {
                                    PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { i1, up ? 2 : 0 });
                                    PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "l\r\n");
                                    up = !up;
                                }
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "S\r\n");

                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "Q\r\n");
                            }
                        }
                        else
                        {
                            // Fallback: the same zigzag is drawn unrotated from the origin across
                            // the box width.
                            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "0 0 m\r\n");
                            bool up = true;
                            double step = 2;
                            for (double i = step; i < box.Width; i += step)
                            {
                                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { i, up ? 2 : 0 });
                                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "l\r\n");
                                up = !up;
                            }
                            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "S\r\n");
                        }

                        break;
                }
            }
            // The content is compressed, and the Filter entry declares FlateDecode so readers
            // decode it.
            appearanceStream.InternalStream = Filter.SelectAssistant(appearanceStream.InternalStream);
            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary nAppearance = new PdfCosDictionary();
            // Only a normal (N) appearance is set; any rollover or down appearance already in AP
            // is replaced by this dictionary.
            nAppearance[PdfNames.N] = appearanceStream;
            SearchConnection[PdfNames.AP] = nAppearance;
            // Keeps the in-memory appearance object in step with the AP entry just written.
            this.appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // The XFDF element name is the lowercased kind, such as highlight or strikeout.
            xtw.WriteStartElement(TextMarkupType.ToString().ToLower());
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            PdfColor tMarkupColor = this.TextMarkupColor;
            if (tMarkupColor != null)
            {
                // Every color is converted to RGB for XFDF, so gray and CMYK colors are exported
                // as RGB.
                xtw.WriteAttributeString("color", tMarkupColor.ToRgbColor().ToggleQueue());
            }

            PdfCosArray quadpoints = SearchConnection[PdfNames.QuadPoints] as PdfCosArray;
            if (quadpoints != null)
            {
                double[] quad = quadpoints.CloneView();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < quad.Length; i++)
                {
                    // Invariant culture keeps the decimal point fixed. Every number is followed by
                    // a comma, so four points give eight values and a trailing comma.
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0},", quad[i]);
                }
                xtw.WriteAttributeString("quadpoints", sb.ToString());
            }
        }

        internal override void SplitPartition(XmlNode node, XmlNameCache xmlNameCache)
        {
            base.SplitPartition(node, xmlNameCache);

            string amarkupColor;
            // Imports the XFDF attributes read by the base class, then this annotation's color and
            // quad points.
            if (node.Attributes.TryGetValue(xmlNameCache.GetName("color"), out amarkupColor))
            {
                this.TextMarkupColor = PdfRgbColor.EnableContext(amarkupColor);
            }

            string quadpoints;
            if (node.Attributes.TryGetValue(xmlNameCache.GetName("quadpoints"), out quadpoints))
            {
                // Empty entries are removed, so the trailing comma written on export adds no extra
                // value.
                string[] points = quadpoints.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                double[] quad = new double[points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    // A value that fails to parse is left at 0 and the remaining values are still
                    // read.
                    bool parsed = double.TryParse(points[i], NumberStyles.Float, CultureInfo.InvariantCulture, out quad[i]);
                }
                double minX = 999999;
                double maxX = -999999;
                double minY = 999999;
                double maxY = -999999;
                PdfCosArray newquadPoints = new PdfCosArray();
                for (int i = 0; i < quad.Length; i++)
                {
                    // Even positions are x and odd positions are y, matching the flat export
                    // order.
                    if (i % 2 == 0)
                    {
                        if (quad[i] < minX)
                        {
                            minX = quad[i];
                        }

                        if (quad[i] > maxX)
                        {
                            maxX = quad[i];
                        }
                    }
                    else
                    {
                        if (quad[i] < minY)
                        {
                            minY = quad[i];
                        }

                        if (quad[i] > maxY)
                        {
                            maxY = quad[i];
                        }
                    }

                    newquadPoints.Add(new PdfCosNumber(quad[i]));
                }

                // The values are stored as given, with no visual-to-standard conversion and no
                // appearance rebuild.
                SearchConnection[PdfNames.QuadPoints] = newquadPoints;
                // Rect becomes the bounding box of all imported points, computed as in
                // ApplyVisualQuadPoints.
                SearchConnection[PdfNames.Rect] = new PdfCosArray(new double[] { minX, minY, maxX, maxY });
            }
        }
    }
}
