/*
 * Models a PDF ink annotation as a set of free-hand strokes, stored in the annotation's InkList as
 * flat x,y number arrays in standard page coordinates. Points reads those arrays back as visual
 * points. When a page is known, the Points setter, or a later page attachment through
 * OnPageUpdated, converts cached visual points to standard ones in build_map, which also refits
 * Rect with a 25-unit margin. Invalidated regenerates the normal appearance stream from the
 * border, opacity, rotation and InkList. The XFDF writers and LoadFilterNode export and import the
 * stroke color, width and ink list as invariant-culture text.
 */
using System;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Mono;
using MivaFen;
using XmlWriter = System.Xml.XmlWriter;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a free-hand drawing that is stored together with the PDF document.
    /// </summary>
    public class PdfInkAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Create an empty ink annotation.
        /// </summary>
        public PdfInkAnnotation()
        {
            // A new annotation starts as subtype Ink with an empty InkList, a 1x1 Rect at the
            // origin and a color array of 1,0,0 (red in RGB), so the dictionary is complete before
            // any points are set.
            cosAnnotation[PdfNames.Subtype] = PdfNames.Ink;
            cosAnnotation[PdfNames.InkList] = new PdfCosArray();
            cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            cosAnnotation[PdfNames.C] = new PdfCosArray(new double[] { 1.0, 0.0, 0.0 });

            annotationType = PdfAnnotationType.Ink;
            // The border is kept in annotationBorder with this annotation as Owner; Invalidated
            // and the XFDF writers read its Color, Width, Style and DashPattern.
            annotationBorder = new PdfAnnotationBorder();
            annotationBorder.Owner = this;
        }

        /// <summary>
        /// Wraps an existing dictionary; unlike the public constructor it writes no Subtype,
        /// InkList, Rect or C, so whatever the dictionary holds is kept.
        /// </summary>
        internal PdfInkAnnotation(PdfCosDictionary cosAnnotation)
            : base(cosAnnotation)
        {
            annotationType = PdfAnnotationType.Ink;

            // A border object is always created. Without BS, a default border is used, because
            // Invalidated and the XFDF writers dereference it.
            PdfCosDictionary BSDict = cosAnnotation[PdfNames.BS] as PdfCosDictionary;
            PdfCosObject colorObj = cosAnnotation[PdfNames.C];
            // Both branches set Owner to this; only a BS dictionary is passed to the border, so a
            // C entry on its own still yields a default border.
            if (BSDict != null || colorObj != null)
            {
                annotationBorder = BSDict != null ? new PdfAnnotationBorder(BSDict) : new PdfAnnotationBorder();
                annotationBorder.Owner = this;
            }
            else
            {
                annotationBorder = new PdfAnnotationBorder();
                annotationBorder.Owner = this;
            }
        }

        /// <summary>
        /// Gets or sets an array of points representing a line.
        /// </summary>
        public PdfPoint[][] Points
        {
            get
            {
                // Returns null when InkList is missing, is not an array, or is empty, so callers
                // must test for null before indexing.
                PdfPoint[][] pdfLinePoints = null;
                PdfCosArray pdfCosInkList = cosAnnotation[PdfNames.InkList] as PdfCosArray;
                if (pdfCosInkList != null)
                {
                    if (pdfCosInkList.Length > 0)
                    {
                        pdfLinePoints = new PdfPoint[pdfCosInkList.Length][];
                        for (int i = 0; i < pdfLinePoints.Length; i++)
                        {
                            // A non-array entry leaves its slot null, while the outer array still
                            // keeps one slot per InkList entry.
                            PdfCosArray pdfCosArray = pdfCosInkList[i] as PdfCosArray;
                            if (pdfCosArray != null)
                            {
                                // Each stroke holds flat x,y pairs and the count is halved with
                                // integer division, so an odd trailing number is ignored; for
                                // example [10 20 30 40 50] gives the two points (10,20) and
                                // (30,40).
                                pdfLinePoints[i] = new PdfPoint[pdfCosArray.Length / 2];
                                for (int j = 0; j < pdfLinePoints[i].Length; j++)
                                {
                                    double x = pdfCosArray.GetElementAsNumber(2 * j);
                                    double y = pdfCosArray.GetElementAsNumber(2 * j + 1);
                                    // With a page, stored standard coordinates are turned into
                                    // visual ones by PagePointConverter; without one the raw
                                    // numbers are returned as they are.
                                    if (Page != null)
                                    {
                                        pdfLinePoints[i][j] = PagePointConverter.ToVisualPoint(new PdfPoint(x, y), Page);
                                    }
                                    else
                                    {
                                        pdfLinePoints[i][j] = new PdfPoint(x, y);
                                    }
                                }
                            }
                        }

                    }
                }
                // Each call builds new arrays and new points from InkList, so editing the result
                // changes nothing until it is assigned back to Points.
                return pdfLinePoints;
            }
            set
            {
                // The visual points are cached so that OnPageUpdated can convert them again when
                // the annotation is attached to a page later.
                cacheshapes = value;
                if (value == null)
                {
                    // Null removes InkList outright; the cache is nulled too, so a later page
                    // change rebuilds nothing.
                    cosAnnotation[PdfNames.InkList] = null;
                }
                else
                {
                    // Conversion to standard coordinates needs a page, so without one InkList
                    // keeps its old content and only the cache holds the new strokes until
                    // OnPageUpdated runs.
                    if(page != null)
                    {
                        build_map(cacheshapes);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Ink Annotation's border description.
        /// </summary>
        public PdfAnnotationBorder Ink
        {
            get
            {
                // Returns the same border object that Invalidated and the XFDF writers use, so
                // edits made to it show up the next time the appearance is rebuilt.
                return annotationBorder;
            }
            set
            {
                annotationBorder = value;
                if (annotationBorder != null)
                {
                    // The border's CosBorderStyle dictionary is stored in the annotation, and then
                    // the appearance is rebuilt with the new width, color and style.
                    cosAnnotation[PdfNames.BS] = annotationBorder.CosBorderStyle;
                    annotationBorder.Owner = this;
                    Invalidated(true);
                }
                else
                {
                    // A null border is stored as it is and an entry named by a resource string is
                    // removed; no appearance rebuild runs on this path.
                    cosAnnotation.Remove(ResourceStrings.GetString(24371));
                }
            }
        }

        /// <summary>
        /// Gets or sets visual rectangle that represents the location and size of the Ink Annotation on the page.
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
                    // A null rectangle is rejected before any shift is computed.
                    throw new ArgumentNullException(ResourceStrings.GetString(625327));
                }
                // The shift is the difference between the new and current rectangle edges; with a
                // current Left of 100 and a new Left of 130, every point moves 30 units right. The
                // vertical shift uses the Top edges of both rectangles.
                double moveLeft = value.Left - base.VisualRectangle.Left;
                double moveBottom = value.Top - base.VisualRectangle.Top;

                PdfPoint[][] linePoments = Points;
                // With no strokes there is nothing to move and the rectangle stays as it was,
                // because the rectangle is only updated through the points.
                if (linePoments == null)
                {
                    return;
                }
                for (int i = 0; i < linePoments.Length; i++)
                {
                    for (int j = 0; j < linePoments[i].Length; j++)
                    {
                        linePoments[i][j].X += moveLeft;
                        linePoments[i][j].Y += moveBottom;
                    }
                }
                // The shifted points go through the Points setter, which rewrites InkList, refits
                // Rect around the strokes and rebuilds the appearance when a page is set.
                Points = linePoments;
            }
        }

        /// <summary>
        /// Attach annotation to another page.
        /// </summary>
        /// <param name="page">The page annotation is attached to.</param>
        protected override void OnPageUpdated(PdfPage page)
        {
            // Only strokes assigned through Points are cached; strokes loaded from a dictionary or
            // from XFDF leave the cache null and are not rebuilt here.
            if (cacheshapes != null)
            {
                build_map(cacheshapes);
            }
        }

        /// <summary>
        /// Replaces InkList with a fresh array of visual points converted against page by
        /// PagePointConverter.ToStandardPoint, tracking the bounding box of every converted point.
        /// </summary>
        private void build_map(PdfPoint[][] points)
        {
            // The sentinels start the running minimum above, and the maximum below, any expected
            // coordinate, so the first point sets all four bounds.
            double minX = 999999;
            double minY = 999999;
            double maxX = -999999;
            double maxY = -999999;
            bool havePoints = false;
            PdfCosArray pdfCosInkList = new PdfCosArray();
            // The new array is attached before it is filled, so the old InkList is dropped even if
            // no point survives.
            cosAnnotation[PdfNames.InkList] = pdfCosInkList;
            for (int i = 0; i < points.Length; i++)
            {
                // Null or empty strokes are skipped and leave no entry, so stroke indices in
                // InkList can differ from those in the input.
                if (points[i] != null && points[i].Length != 0)
                {
                    PdfCosArray pdfCosArray = new PdfCosArray();
                    for (int j = 0; j < points[i].Length; j++)
                    {
                        // Null points inside a stroke are skipped, so a stroke whose points are
                        // all null still adds an empty array.
                        if (points[i][j] != null)
                        {
                            PdfPoint drawPoint = PagePointConverter.ToStandardPoint(points[i][j], page);
                            pdfCosArray.Add(new PdfCosNumber(drawPoint.X));
                            pdfCosArray.Add(new PdfCosNumber(drawPoint.Y));
                            if (drawPoint.X < minX)
                            {
                                minX = drawPoint.X;
                            }
                            if (drawPoint.X > maxX)
                            {
                                maxX = drawPoint.X;
                            }
                            if (drawPoint.Y < minY)
                            {
                                minY = drawPoint.Y;
                            }
                            if (drawPoint.Y > maxY)
                            {
                                maxY = drawPoint.Y;
                            }
                            havePoints = true;
                        }
                    }
                    pdfCosInkList.Add(pdfCosArray);
                }

            }
            // Rect is refitted only when at least one point was written, with 25 units of padding
            // per side; points spanning x 100 to 200 and y 50 to 80 give [75 25 225 105].
            // Otherwise the previous Rect stays.
            if (havePoints)
            {
                cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { minX - 25, minY - 25, maxX + 25, maxY + 25 });
            }
            // Rebuilds the appearance so it matches the new InkList and Rect.
            Invalidated(true);
        }

        /// <summary>
        /// Grows Rect to cover the stored InkList coordinates, which are already in standard space,
        /// so no conversion is needed.
        /// </summary>
        internal void FixVisualRectangleByShape()
        {
            double minX = 999999, minY = 999999, maxX = -999999, maxY = -999999, x, y;
            bool havePoints = false;
            PdfCosArray pdfCosInkList = cosAnnotation[PdfNames.InkList] as PdfCosArray;
            if (pdfCosInkList != null)
            {
                if (pdfCosInkList.Length > 0)
                {
                    for (int i = 0; i < pdfCosInkList.Length; i++)
                    {
                        PdfCosArray pdfCosArray = pdfCosInkList[i] as PdfCosArray;
                        if (pdfCosArray != null)
                        {
                            // j holds the pair count, which is the length divided by two, and k
                            // walks the pairs, so an odd trailing number is skipped.
                            for (int j = pdfCosArray.Length / 2, k = 0; k < j; k++)
                            {
                                x = pdfCosArray.GetElementAsNumber(2 * k);
                                y = pdfCosArray.GetElementAsNumber(2 * k + 1);
                                if (x < minX)
                                {
                                    minX = x;
                                }
                                if (x > maxX)
                                {
                                    maxX = x;
                                }
                                if (y < minY)
                                {
                                    minY = y;
                                }
                                if (y > maxY)
                                {
                                    maxY = y;
                                }
                                havePoints = true;
                            }
                        }
                    }

                }
            }
            // Rect is adjusted only when there is no AP entry, so an existing appearance and its
            // rectangle are left alone.
            if (cosAnnotation[PdfNames.AP] == null)
            {
                PdfStandardRectangle rect = Rect;
                // Rect is replaced only if the lower-left or upper-right corner of the point box
                // lies outside it; a Rect that already covers both corners keeps its size. The
                // replacement uses the same 25-unit padding as build_map.
                if (havePoints && (!rect.IsPointInRectangle(minX, minY) ||
                    !rect.IsPointInRectangle(maxX, maxY)))
                {
                    cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { minX - 25, minY - 25, maxX + 25, maxY + 25 });
                }
            }
        }

        /// <summary>
        /// Builds a new Form XObject with its BBox sized to Rect and installs it as the normal
        /// appearance; the isShape argument is not read here.
        /// </summary>
        internal override void Invalidated(bool isShape)
        {
            // No appearance is built while the annotation is being initialized.
            if (isInitialization)
            {
                return;
            }
            PdfCosStream cosAnnotationStream = new PdfCosStream();
            cosAnnotationStream[PdfNames.Type] = PdfNames.XObject;
            cosAnnotationStream[PdfNames.Subtype] = PdfNames.Form;
            cosAnnotationStream[PdfNames.FormType] = new PdfCosNumber(1.0);
            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);

            PdfCosDictionary resourceDictionary = new PdfCosDictionary();
            resourceDictionary[PdfNames.ProcSet] = procSetArray;
            string opacityElement = "";
            // An opacity below 1 and not negative adds an ExtGState resource that sets both stroke
            // and fill alpha, and opacityElement then holds a resource string written as the first
            // operator of the content. Otherwise the string stays empty.
            if (Opacity < 1.0)
            {
                if (Opacity >= 0)
                {
                    PdfCosDictionaryContainer opacityDictionaryContainer = new PdfCosDictionaryContainer();
                    opacityDictionaryContainer[PdfNames.Type] = PdfNames.ExtGState;
                    opacityDictionaryContainer[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                    opacityDictionaryContainer[PdfNames.ca] = new PdfCosNumber(this.Opacity);
                    PdfCosDictionary extendedGraph = new PdfCosDictionary();
                    extendedGraph[ResourceStrings.GetString(626240)] = opacityDictionaryContainer;
                    resourceDictionary[PdfNames.ExtGState] = extendedGraph;
                    opacityElement = ResourceStrings.GetString(634500);
                }
            }
            cosAnnotationStream[PdfNames.Resources] = resourceDictionary;

            cosAnnotationStream.InternalStream = new PdfBlockStream();
            ContentStreamWriter.WriteOperator(cosAnnotationStream.InternalStream, opacityElement);
            PdfStandardRectangle rect = Rect;
            double width = rect.Width;
            double height = rect.Height;
            int rotationAngle = Rotation;
            // For quarter turns the BBox width and height are swapped and scale factors are
            // written; for a 100x40 Rect, width becomes 40 and height 100, giving scaleX 2.5 and
            // scaleY 0.4, written as 0.4 0 0 2.5 before an operator from a resource string.
            if (rotationAngle == 90 || rotationAngle == -90 || rotationAngle == 270 || rotationAngle == -270)
            {
                width = rect.Height;
                height = rect.Width;
                double scaleX = rect.Width / width;
                double scaleY = rect.Height / height;
                ContentStreamWriter.WriteNumbers(cosAnnotationStream.InternalStream, new double[] { scaleY, 0, 0, scaleX });
                ContentStreamWriter.WriteOperator(cosAnnotationStream.InternalStream, ResourceStrings.GetString(626456));
            }

            double[] formArray = new double[] { 0, 0, width, height };
            cosAnnotationStream[PdfNames.BBox] = new PdfCosArray(formArray);
            // The form matrix comes from FormMatrixCalculator, using the BBox and the rotation
            // angle; other angles, such as 0 or 180, keep the unswapped size.
            double[] formMatrix = FormMatrixCalculator.CalculateFormMatrix(formArray, rotationAngle);
            cosAnnotationStream[PdfNames.Matrix] = new PdfCosArray(formMatrix);
            // Strokes are drawn only when the border has a color and a positive width; otherwise
            // no path operators are written and the appearance draws no lines.
            double lineWidth = annotationBorder.Width;
            if (annotationBorder.Color != null && lineWidth > 0)
            {
                // The color is written into the shared doubleBuffer, and colorComp gives the
                // number of components used, which WriteColor then emits.
                int colorComp = annotationBorder.Color.WriteColor(doubleBuffer, 0);
                ContentStreamWriter.WriteColor(cosAnnotationStream.InternalStream, doubleBuffer, 0, colorComp, true);
                ContentStreamWriter.WriteNumbers(cosAnnotationStream.InternalStream, new double[] { lineWidth });
                ContentStreamWriter.WriteOperator(cosAnnotationStream.InternalStream, ResourceStrings.GetString(24993));
                ContentStreamWriter.WriteOperator(cosAnnotationStream.InternalStream, ResourceStrings.GetString(634525));

                if (annotationBorder.Style == PdfAnnotationBorderStyle.Dashed)
                {
                    // A dashed border with no pattern falls back to a dash and a gap of three
                    // times the line width each, for example 6 6 for a width of 2.
                    double[] array = annotationBorder.DashPattern;
                    if (array == null)
                    {
                        array = new double[] { 3 * lineWidth, 3 * lineWidth };
                    }

                    ContentStreamWriter.WriteOperator(cosAnnotationStream.InternalStream, ResourceStrings.GetString(25028));
                    ContentStreamWriter.WriteNumbers(cosAnnotationStream.InternalStream, array);
                    ContentStreamWriter.WriteOperator(cosAnnotationStream.InternalStream, ResourceStrings.GetString(135863));
                }

                PdfCosArray pdfCosInkList = cosAnnotation[PdfNames.InkList] as PdfCosArray;
                if (pdfCosInkList != null)
                {
                    for (int j = 0; j < pdfCosInkList.Length; j++)
                    {
                        PdfCosArray pdfCosArray = pdfCosInkList[j] as PdfCosArray;
                        if (pdfCosArray != null)
                        {
                            if (pdfCosArray.Length > 0)
                            {
                                // The first pair is written with one operator and every later pair
                                // with another; a closing operator follows only when the stroke
                                // has at least two pairs.
                                double[] itemArray = pdfCosArray.ToArray();
                                if (itemArray.Length > 1)
                                {
                                    // Coordinates are taken relative to Rect's lower-left corner
                                    // to match a BBox that starts at 0,0; a point at 120,60 with a
                                    // Rect lower-left of 100,50 is written as 20,10.
                                    double x1 = itemArray[0] - rect.LLX;
                                    double y1 = itemArray[1] - rect.LLY;
                                    ContentStreamWriter.WriteNumbers(cosAnnotationStream.InternalStream, new double[] { x1, y1 });
                                    ContentStreamWriter.WriteOperator(cosAnnotationStream.InternalStream, ResourceStrings.GetString(25162));
                                }
                                for (int i = 2; i < itemArray.Length; i += 2)
                                {
                                    double x = itemArray[i] - rect.LLX;
                                    double y = itemArray[i + 1] - rect.LLY;
                                    ContentStreamWriter.WriteNumbers(cosAnnotationStream.InternalStream, new double[] { x, y });
                                    ContentStreamWriter.WriteOperator(cosAnnotationStream.InternalStream, ResourceStrings.GetString(25167));
                                }
                                if (itemArray.Length > 3)
                                {
                                    ContentStreamWriter.WriteOperator(cosAnnotationStream.InternalStream, ResourceStrings.GetString(25114));
                                }
                            }
                        }
                    }
                }
            }

            // Once the content is complete, the stream is wrapped by Filter.CreateFilteredStream
            // and marked FlateDecode.
            cosAnnotationStream.InternalStream = Filter.CreateFilteredStream(cosAnnotationStream.InternalStream);
            cosAnnotationStream[PdfNames.Filter] = PdfNames.FlateDecode;

            // The AP dictionary is rebuilt with only an N entry, replacing any other appearance
            // states, and the appearance field points at the same stream.
            PdfCosDictionary pdfCosApDict = new PdfCosDictionary();
            pdfCosApDict[PdfNames.N] = cosAnnotationStream;
            cosAnnotation[PdfNames.AP] = pdfCosApDict;
            appearance = new PdfAnnotationAppearance(cosAnnotationStream);
        }

        /// <summary>
        /// Opens this annotation's XFDF element, whose name comes from a resource string.
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement(ResourceStrings.GetString(626016));
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            // The color attribute is written only when the border has a color, as an RGB hex
            // string.
            PdfColor color = annotationBorder.Color;
            if (color != null)
            {
                xtw.WriteAttributeString(ResourceStrings.GetString(626313), color.ToRgbColor().ToHexString());
            }
            // The width is always written, formatted in invariant culture so the decimal separator
            // does not depend on the machine's locale.
            xtw.WriteAttributeString(ResourceStrings.GetString(74552), String.Format(CultureInfo.InvariantCulture, ResourceStrings.GetString(626324), annotationBorder.Width));
        }

        /// <summary>
        /// After the base child nodes, writes one wrapper element with one child per array stroke,
        /// each holding its pairs formatted one after another in invariant culture.
        /// </summary>
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
            PdfCosArray pdfCosArray = cosAnnotation[PdfNames.InkList] as PdfCosArray;
            if (pdfCosArray != null)
            {
                // A missing or empty InkList writes no wrapper element at all.
                if (pdfCosArray.Length > 0)
                {
                    xtw.WriteStartElement(ResourceStrings.GetString(634542));
                    for (int i = 0; i < pdfCosArray.Length; i++)
                    {
                        PdfCosArray list = pdfCosArray[i] as PdfCosArray;
                        if (list != null)
                        {
                            double[] listNumbers = list.ToArray();
                            xtw.WriteStartElement(ResourceStrings.GetString(634557));
                            // An odd trailing number in a stroke is dropped by the integer
                            // halving.
                            for (int j = 0; j < listNumbers.Length / 2; j++)
                            {
                                xtw.WriteString(String.Format(CultureInfo.InvariantCulture, ResourceStrings.GetString(634572), listNumbers[2 * j], listNumbers[2 * j + 1]));
                            }
                            xtw.WriteEndElement();
                        }
                    }
                    xtw.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Reads back what the XFDF writers emit: the color and width attributes go into the
        /// border, then the ink list goes into a new InkList array.
        /// </summary>
        internal override void LoadFilterNode(XmlNode syncNode, XmlNameCache nodeCaches)
        {
            base.LoadFilterNode(syncNode, nodeCaches);
            string colorStr;
            if (syncNode.Attributes.TryGetValue(nodeCaches.GetName(ResourceStrings.GetString(626313)), out colorStr))
            {
                annotationBorder.Color = PdfRgbColor.ToPdfColor(colorStr);
            }
            string widthStr;
            if (syncNode.Attributes.TryGetValue(nodeCaches.GetName(ResourceStrings.GetString(74552)), out widthStr))
            {
                double width;
                // A width that fails to parse sets the border width to 0, because TryParse outputs
                // 0 on failure.
                Double.TryParse(widthStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out width);
                annotationBorder.Width = width;
            }

            // Without an ink list node InkList is left untouched; with one it is replaced, even if
            // the node has no children.
            XmlNode inkListNode = syncNode.SelectSingleNode(new string[] { ResourceStrings.GetString(634542) });
            if (inkListNode != null)
            {
                PdfCosArray inkList = new PdfCosArray();
                cosAnnotation[PdfNames.InkList] = inkList;

                System.Collections.Generic.List<XmlNode> listNodes = inkListNode.ChildNodes;
                for (int i = 0; i < listNodes.Count; i++)
                {
                    // Each child's text is split on semicolons into points, and each point on
                    // commas into x and y; for example 10,20;30,40 gives [10 20 30 40].
                    string[] pointList = listNodes[i].Content.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    PdfCosArray list = new PdfCosArray();
                    for (int j = 0; j < pointList.Length; j++)
                    {
                        string[] pointStr = pointList[j].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // Missing or unparsable coordinates become 0, so every point adds exactly
                        // two numbers and the stroke stays in pairs.
                        double x = 0;
                        double y = 0;
                        if (pointStr.Length > 0)
                        {
                            Double.TryParse(pointStr[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x);
                        }
                        if (pointStr.Length > 1)
                        {
                            Double.TryParse(pointStr[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y);
                        }
                        list.Add(new PdfCosNumber(x));
                        list.Add(new PdfCosNumber(y));
                    }
                    // No Rect fitting or appearance rebuild happens here;
                    // FixVisualRectangleByShape and Invalidated are separate calls.
                    inkList.Add(list);
                }
            }
        }

        /// <summary>
        /// The visual points last assigned to Points, kept so that build_map can run again when the
        /// page changes.
        /// </summary>
        PdfPoint[][] cacheshapes;
        /// <summary>
        /// The border shared by the appearance builder and the XFDF code; both constructors set it,
        /// so it is non-null unless the Ink setter stores null.
        /// </summary>
        PdfAnnotationBorder annotationBorder;
    }
}
