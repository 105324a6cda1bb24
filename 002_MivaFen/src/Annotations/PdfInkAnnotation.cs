/*
 * Maps a PDF ink annotation dictionary to drawn paths and keeps the stored point lists, bounding
 * rectangle and normal appearance stream consistent with each other. Each entry of /InkList is a
 * flat array of alternating x and y numbers in user space, while the Points property exchanges
 * view-space points through the owning page. Setting the points, colour or width rebuilds the
 * /Rect bounds where needed and then calls GenerateAppearance. That method redraws every path
 * inside a form XObject positioned relative to the rectangle's lower-left corner.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents an ink (hand-scrawled drawing) annotation.
    /// </summary>
    public class PdfInkAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initializes a new instance of PdfInkAnnotation class.
        /// </summary>
        public PdfInkAnnotation()
        {
            // The new dictionary starts with an empty ink list and a one-unit rectangle, so the
            // annotation is valid but draws nothing until Points is set.
            CosAnnotation[PdfNames.Subtype] = PdfNames.Ink;
            CosAnnotation[PdfNames.InkList] = new PdfCosArray();
            CosAnnotation[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
            CosAnnotation[PdfNames.C] = new PdfCosArray(1, 0, 0); //for display purposes only
            annotationType = PdfAnnotationType.Ink;
        }

        /// <summary>
        /// Wraps a dictionary that already exists, for example one read from a file, without
        /// touching its /InkList, /Rect or /C entries.
        /// </summary>
        internal PdfInkAnnotation(PdfCosDictionary annotationDictionary)
            : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.Ink;
        }

        /// <summary>
        /// Gets or sets and array of PdfPoint instances representing the points of the paths of the ink itself.
        /// Note setting this property must be called after adding the annotation to a PDF page.
        /// </summary>
        public PdfPoint[][] Points
        {
            // Returns null when /InkList is missing or empty, and one inner array per ink-list
            // entry otherwise. An entry that is not an array stays null in the result.
            get
            {
                PdfPoint[][] points = null;

                PdfCosArray inklist = CosAnnotation[PdfNames.InkList] as PdfCosArray;
                if (inklist != null)
                {
                    if (inklist.Length > 0)
                    {
                        points = new PdfPoint[inklist.Length][];
                        for (int i = 0; i < points.Length; i++)
                        {
                            PdfCosArray path = inklist[i] as PdfCosArray;
                            if (path != null)
                            {
                                // Integer division pairs the numbers, so a path holding an odd
                                // count ignores its last value. For example, 5 numbers yield 2
                                // points.
                                points[i] = new PdfPoint[path.Length/2];
                                for (int j = 0; j < points[i].Length; j++)
                                {
                                    double x = path.GetElementAsNumber((2*j));
                                    double y = path.GetElementAsNumber((2*j) + 1);

                                    // Without a page there is no view transform, so the raw
                                    // user-space numbers are returned as they are stored.
                                    if (Page != null)
                                    {
                                        points[i][j] = PageHelper.UserToView(new PdfPoint(x, y), Page);
                                    }
                                    else
                                    {
                                        points[i][j] = new PdfPoint(x, y);
                                    }
                                }
                            }
                        }
                    }
                }
                return points;
            }
            set
            {
                // A page is required because every point is converted from view space to user
                // space through that page.
                if (Page == null)
                {
                    throw new ArgumentException("You must add the annotation to a page before setting the Points property.");
                }

                if (value == null)
                {
                    // Returns before GenerateAppearance, so the existing appearance stream is left
                    // unchanged when the list is cleared.
                    CosAnnotation[PdfNames.InkList] = null;
                    return;
                }

                // The bounds start inverted so that the first real point replaces all four values.
                // The havepoint flag stops them from being used when no point was added.
                double minx = 999999;
                double miny = 999999;
                double maxx = -999999;
                double maxy = -999999;

                bool havepoint = false;

                PdfCosArray inklist = new PdfCosArray();
                // The new list replaces the old one at once, so any paths set earlier are
                // discarded rather than merged.
                CosAnnotation[PdfNames.InkList] = inklist;

                for (int i = 0; i < value.Length; i++)
                {
                    // Null or empty paths are skipped entirely. A path whose points are all null
                    // is still added, but as an empty array.
                    if ((value[i] != null) && (value[i].Length > 0))
                    {
                        PdfCosArray path = new PdfCosArray();
                        for (int j = 0; j < value[i].Length; j++)
                        {
                            if (value[i][j] != null)
                            {
                                // Stored coordinates and the bounds are both in user space, which
                                // is the space /Rect and GenerateAppearance work in.
                                PdfPoint point = PageHelper.ViewToUser(value[i][j], Page);

                                path.Add(new PdfCosNumber(point.X));
                                path.Add(new PdfCosNumber(point.Y));

                                if (point.X < minx)
                                {
                                    minx = point.X;
                                }
                                if (point.X > maxx)
                                {
                                    maxx = point.X;
                                }
                                if (point.Y < miny)
                                {
                                    miny = point.Y;
                                }
                                if (point.Y > maxy)
                                {
                                    maxy = point.Y;
                                }

                                havepoint = true;
                            }
                        }

                        inklist.Add(path);
                    }
                }

                // When no point was stored, /Rect keeps its previous value. Otherwise it is padded
                // by 25 units on each side. For example, points (100,200) and (150,260) give [75
                // 175 175 285].
                if (havepoint)
                {
                    CosAnnotation[PdfNames.Rect] = new PdfCosArray(minx - 25.0, miny - 25.0, maxx + 25.0, maxy + 25.0); //arbitrary, but ok
                }

                GenerateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the ink style (/BS: width, style, dashes) of the annotation.
        /// </summary>
        public PdfAnnotationBorder Ink
        {
            // Ink is another name for the inherited border settings, which hold the same /BS data
            // that InkWidth reads and writes.
            get { return AnnotationBorder; }
            set { AnnotationBorder = value; }
        }

        /// <summary>
        /// Gets or sets the color of the ink from the ink drawing. The default color is red, note colors must be gray, rgb, or cmyk.
        /// </summary>
        public PdfColor InkColor
        {
            get 
            {
                PdfColor color = null;

                // The number of entries in /C decides the colour type, and any count other than 1,
                // 3 or 4 returns null.
                PdfCosArray c = CosAnnotation[PdfNames.C] as PdfCosArray;
                if (c != null)
                {
                    double[] arr = c.ToDoubleArray();
                    switch (arr.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(arr[0]);
                            break;
                        case 3:
                            // RGB components between 0 and 1 are scaled to bytes with rounding.
                            // For example, 0.5 gives 127.5 + 0.5 = 128, and 1.0 gives 255.
                            color = new PdfRgbColor((byte)((255d*arr[0]) + 0.5), (byte)((255d*arr[1]) + 0.5), (byte)((255d*arr[2]) + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(arr[0], arr[1], arr[2], arr[3]);
                            break;
                    }
                }

                return color; 
            }
            set 
            {
                // Only gray, RGB and CMYK map back to a /C array that the getter can read, so any
                // other colour space is rejected before anything is stored.
                if (value != null)
                {
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) 
                        && (value.ColorSpace.Type != PdfColorSpaceType.Rgb)
                        && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                    {
                        throw new ArgumentOutOfRangeException("InkColor", "InkColor must be Gray, RGB or CMYK.");
                    }

                    double[] v = value.Components;
                    CosAnnotation[PdfNames.C] = new PdfCosArray(v);
                }
                else
                {
                    // With no colour, GenerateAppearance draws no strokes, because it needs both a
                    // colour and a positive width.
                    CosAnnotation[PdfNames.C] = null;
                }

                GenerateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the width to use when drawing the ink lines, defaults to 1 point.
        /// Setting to zero causes the annotation not to draw the ink.
        /// </summary>
        public double InkWidth
        {
            get 
            {
                // Falls back to 1 when /BS or its /W key is missing.
                double w = 1d;
                PdfCosDictionary bs = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
                if (bs != null)
                {
                    w = bs.GetKeyValueAsNumber("/W", 1.0d);
                }
                return w; 
            }
            set 
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }

                // Setting the current value again skips both the dictionary write and the
                // appearance rebuild.
                if (value != InkWidth)
                {
                    PdfCosDictionary bs = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
                    if (bs == null)
                    {
                        bs = new PdfCosDictionary();
                        CosAnnotation[PdfNames.BS] = bs;
                        bs[PdfNames.S] = PdfNames.S; //solid border, dash is not supported
                    }

                    // A width of zero is stored, but GenerateAppearance then writes no path
                    // operators at all.
                    bs[PdfNames.W] = new PdfCosNumber(value);

                    GenerateAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the bounding rectangle of the annotation.
        /// </summary>
        public override PdfVisualRectangle VisualRectangle
        {
            get { return base.VisualRectangle; }
            // /Rect is derived from the ink points by the Points setter and
            // FixVisualRectangleByShape, so a direct assignment is refused.
            set 
            {
                throw new InvalidOperationException("VisualRectangle property cannot be set for ink annotations, use the Points property instead.");
            }
        }

        /// <summary>
        /// Recomputes the ink bounds from the stored user-space numbers, without any page
        /// conversion.
        /// </summary>
        internal void FixVisualRectangleByShape()
        {

            double minx = 999999;
            double miny = 999999;
            double maxx = -999999;
            double maxy = -999999;

            bool havepoint = false;

            PdfCosArray inklist = CosAnnotation[PdfNames.InkList] as PdfCosArray;
            if (inklist != null)
            {
                if (inklist.Length > 0)
                {
                    for (int i = 0; i < inklist.Length; i++)
                    {
                        PdfCosArray path = inklist[i] as PdfCosArray;
                        if (path != null)
                        {
                            // The j + 1 bound stops a trailing odd number from being read as a
                            // lone x value.
                            for (int j = 0; j + 1 < path.Length; j += 2)
                            {
                                double x = path.GetElementAsNumber(j);
                                double y = path.GetElementAsNumber(j + 1);

                                if (x < minx)
                                {
                                    minx = x;
                                }
                                if (x > maxx)
                                {
                                    maxx = x;
                                }
                                if (y < miny)
                                {
                                    miny = y;
                                }
                                if (y > maxy)
                                {
                                    maxy = y;
                                }

                                havepoint = true;
                            }
                        }
                    }
                }
            }

            PdfStandardRectangle rect = StandardRectangle;
            // /Rect is replaced only when the lowest or highest corner falls outside the current
            // rectangle. A rectangle that already holds every point is kept, even if it is larger
            // than the 25-unit padding would give.
            if (havepoint && (!(rect.IsPointInRectangle(minx, miny)) || !(rect.IsPointInRectangle(maxx, maxy))))
            {
                CosAnnotation[PdfNames.Rect] = new PdfCosArray(minx - 25.0, miny - 25.0, maxx + 25.0, maxy + 25.0); //arbitrary, but ok
            }
        }

        /// <summary>
        /// Builds a new form XObject on every call and replaces /AP with a dictionary holding only
        /// it as the normal appearance.
        /// </summary>
        internal override void GenerateAppearance()
        {
            //update appearance
            PdfCosStream stream = new PdfCosStream();
            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Form;
            stream[PdfNames.FormType] = new PdfCosNumber(1);

            //set resources
            PdfCosArray procset = new PdfCosArray();
            procset.Add(PdfNames.PDF);

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procset;

            //add the opacity dictionary
            string opacityString = "";
            // An opacity of 1 or more, or below 0, adds no graphics state resource and no gs
            // operator.
            if ((Opacity < 1) && (Opacity >= 0))
            {
                PdfCosDictionaryContainer ex = new PdfCosDictionaryContainer();
                ex[PdfNames.Type] = PdfNames.ExtGState;
                ex[PdfNames.CA] = new PdfCosNumber(Opacity); //stroking
                ex[PdfNames.ca] = new PdfCosNumber(Opacity); //non-stroking

                PdfCosDictionary exd = new PdfCosDictionary();
                exd["/Opacity"] = ex;

                resources[PdfNames.ExtGState] = exd;

                // The graphics state is set at the very start of the stream, so it applies to
                // every stroke that follows.
                opacityString = "/Opacity gs\n";
            }

            stream[PdfNames.Resources] = resources;
            stream.InternalStream = new PdfBlockStream();

            //write the opacity setting
            ContentStreamWriter.WriteText(stream.InternalStream, opacityString);

            //check rotation
            PdfStandardRectangle smr = StandardRectangle;
            double w = smr.Width;
            double h = smr.Height;

            // A rotation of 180 keeps the rectangle's width and height, and only quarter turns
            // swap them.
            int rotation = Rotation;
            //adjust for landscape, ink annotation will get rotated on a viewer anway if the rotation is set
            if ((rotation == 90) || (rotation == -90) || (rotation == 270) || (rotation == -270))
            {
                w = smr.Height;
                h = smr.Width;

                // For a rectangle 200 wide and 100 high, w becomes 100 and h becomes 200, giving
                // scalex = 2 and scaley = 0.5. The stream then begins with a 0.5 0 0 2 0 0 cm
                // transform.
                double scalex = smr.Width / w;
                double scaley = smr.Height / h;

                ContentStreamWriter.WriteNumbers(stream.InternalStream, new double[] { scaley, 0, 0, scalex }); //repositions at origin when size is smaller
                ContentStreamWriter.WriteText(stream.InternalStream, "0 0 cm\n");
            }

            //Set BBox properties
            double[] bbox = new double[] { 0, 0, w, h };
            stream[PdfNames.BBox] = new PdfCosArray(bbox);

            //need to adjust matrix when annotation has roation
            double[] outmatrix = ContentOperatorWriter.GetQuarterTurnMatrix(bbox, rotation);
            // The /Matrix comes from the bounding box and the rotation, so the appearance follows
            // the annotation's quarter turn.
            stream[PdfNames.Matrix] = new PdfCosArray(outmatrix);

            //draw the line coordinates
            double width = InkWidth;
            // InkColor is rebuilt from /C each time it is read.
            if ((InkColor != null) && (width > 0))
            {
                // GetComponents fills doubleBuffer, and the count it returns limits how many
                // entries of that shared buffer are written.
                int componentCount = InkColor.GetComponents(doubleBuffer, 0);
                ContentStreamWriter.WriteColor(stream.InternalStream, doubleBuffer, 0, componentCount, true);

                ContentStreamWriter.WriteNumbers(stream.InternalStream, new double[] { width });
                ContentStreamWriter.WriteText(stream.InternalStream, "w\n");

                // Round line joins and round line caps are set, which smooths the corners and ends
                // of each drawn path.
                ContentStreamWriter.WriteText(stream.InternalStream, "1 j 1 J\n");

                //write points
                PdfCosArray inklist = CosAnnotation[PdfNames.InkList] as PdfCosArray;
                if (inklist != null)
                {
                    for (int i = 0; i < inklist.Length; i++)
                    {
                        PdfCosArray path = inklist[i] as PdfCosArray;
                        if ((path != null) && (path.Length > 0))
                        {
                            double[] pathArray = path.ToDoubleArray();
                            if (pathArray.Length > 1)
                            {
                                // Subtracting the rectangle's lower-left corner moves user-space
                                // points into form space. With /Rect [75 175 175 285], the point
                                // (100,200) is drawn at (25,25).
                                double ix = (pathArray[0] - smr.LLX);
                                double iy = (pathArray[1] - smr.LLY);

                                ContentStreamWriter.WriteNumbers(stream.InternalStream, new double[] { ix, iy });
                                ContentStreamWriter.WriteText(stream.InternalStream, "m\n");
                            }

                            // Pairs after the first are line-to segments. An odd trailing number
                            // is never read by this loop because j+1 must also be in range.
                            for (int j = 2; j + 1 < pathArray.Length; j += 2)
                            {
                                double px = (pathArray[j] - smr.LLX);
                                double py = (pathArray[j + 1] - smr.LLY);

                                ContentStreamWriter.WriteNumbers(stream.InternalStream, new double[] { px, py });
                                ContentStreamWriter.WriteText(stream.InternalStream, "l\n");
                            }

                            // A stroke is written only when the path has at least two points. A
                            // single-point path gets a moveto with no stroke, so nothing is
                            // painted for it.
                            if (pathArray.Length > 3)
                            {
                                ContentStreamWriter.WriteText(stream.InternalStream, "S\n");
                            }
                        }
                    }
                }
            }

            //compress the content stream
            stream.InternalStream = StreamFilters.FlateEncode(stream.InternalStream);

            //finished with compression, now associate with normal AP
            stream[PdfNames.Filter] = PdfNames.FlateDecode; //must be last applied filter

            PdfCosDictionary ap = new PdfCosDictionary();
            ap[PdfNames.N] = stream;

            CosAnnotation[PdfNames.AP] = ap;

            // The cached appearance object is replaced so that it matches the stream just stored
            // under /AP.
            appearance = new PdfAnnotationAppearance(stream);
        }
    }
}
