/*
 * Models a PDF line annotation whose state lives in the annotation dictionary: L holds the two
 * endpoints in standard coordinates, LE the two end-symbol names, IC the interior color, BS the
 * border, and Rect a box padded around the line. Visual-space points that are set before the
 * annotation has a page are kept in the start and end fields. OnPageUpdated converts them into L
 * once a page is known. Most setters rewrite L and Rect and then call UpdateAppearance, which
 * rebuilds the normal appearance stream from L, the border, the colors and the end symbols. It
 * draws each symbol before the shaft so the shaft can begin where the symbol ends. XFDF export and
 * import read and write these same entries, with points in standard coordinates.
 */
namespace MivaFen.Annotations
{
	using Graphics;

	using System;
	using System.Collections.Generic;
	using System.IO;
    using System.Globalization;

	using Core;
    using Core.Cos;
    using Core.Filters;
    using Core.Xml;
    using Wpf;

    /// <summary>
    /// Class that represents a line <see cref="PdfAnnotation"/> annotation.
    /// </summary>
    public class PdfLineAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Border style whose Width sets the Rect padding, the stroke width and the size of the end
        /// symbols in the appearance stream.
        /// </summary>
        PdfAnnotationBorder border;
        /// <summary>
        /// Cached start point in visual coordinates. The StartPoint getter refreshes it from L when
        /// a page is attached, and OnPageUpdated converts it back into L[0] and L[1].
        /// </summary>
        PdfPoint start;
        /// <summary>
        /// Cached end point in visual coordinates, kept in step with L[2] and L[3] in the same way
        /// as start.
        /// </summary>
        PdfPoint end;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfLineAnnotation"/> class.
        /// </summary>
        public PdfLineAnnotation()
        {
            // The defaults give a line from (0,0) to (1,1) inside a unit Rect, plus a
            // three-component C entry, so the appearance code always finds an L of four numbers.
            // The new border is not written to BS here; only the Line setter stores it there.
            InternalDictionary[PdfNames.Subtype] = PdfNames.Line;
            InternalDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1.0, 0.0, 0.0 });
            InternalDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
            InternalDictionary[PdfNames.L] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
            annotationType = PdfAnnotationType.Line;
            border = new PdfAnnotationBorder();
            border.Annotation = this;
            // UpdateAppearance returns at once while the inherited isInitialization flag is set,
            // so whether a stream is built here depends on that flag.
            UpdateAppearance(true);
        }

        /// <summary>
        /// The border object is created from the BS entry when the dictionary has one.
        /// Otherwise a default border is created.
        /// </summary>
        internal PdfLineAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.Line;
            // A BS entry that is not a dictionary falls through the as cast to null and gets a
            // default border.
            PdfCosDictionary bs = dictionary[PdfNames.BS] as PdfCosDictionary;
            border = bs != null ? new PdfAnnotationBorder(bs) : new PdfAnnotationBorder();
            border.Annotation = this;
        }
        
        /// <summary>
        /// Gets or sets the color of the line annotation interior.
        /// </summary>
        public PdfColor InteriorColor
        {
            get 
            {
                PdfColor interiorColor = null;
                // The number of components picks the color space: 1 is gray, 3 is RGB and 4 is
                // CMYK. Any other length, or a missing IC, yields null.
                PdfCosArray ic = InternalDictionary[PdfNames.IC] as PdfCosArray;
                if(ic != null)
                {
                    double[] values = ic.ToDoubleArray();
                    switch (values.Length)
                    {
                        case 1:
                            interiorColor = new PdfGrayColor(values[0]);
                            break;
                        case 3:
                            // RGB components in 0..1 are scaled to bytes with rounding. For
                            // example, 0.5 becomes (byte)(127.5 + 0.5) = 128 and 1.0 becomes 255.
                            interiorColor = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
                            break;
                        case 4:
                            interiorColor = new PdfCmykColor(values[0], values[1], values[2], values[3]);
                            break;
                    }
                }
                return interiorColor; 
            }
            set
            {
                // The comparison is by reference and the getter builds a new color on each call,
                // so the early exit is taken only when both sides are null.
                if((object)InteriorColor != (object)value)
                {
                    if (value != null)
                    {
                        // Only gray, RGB and CMYK can be stored, which matches the component
                        // counts the getter recognizes.
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException("value", Resources.UnsupportedColorSpaceType);
                        }
                        double[] values = value.Aspects;
                        InternalDictionary[PdfNames.IC] = new PdfCosArray(values);
                    }
                    else
                    {
                        // The getter's as cast reads a null or missing IC as no interior color.
                        InternalDictionary[PdfNames.IC] = null;
                    }
                    // The interior color decides which painting operator UpdateAppearance picks,
                    // so the stream is rebuilt.
                    UpdateAppearance(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the border of the line.
        /// </summary>
        public PdfAnnotationBorder Line
        {
            get
            {
                return border;
            }
            set
            {
                // A non-null border replaces the BS entry with its own dictionary and is bound to
                // this annotation before the appearance is rebuilt with its width and color.
                // Passing null only removes BS and rebuilds nothing.
                border = value;
                if (border != null)
                {
                    InternalDictionary[PdfNames.BS] = border.InternalDictionary;
                    border.Annotation = this;
                    UpdateAppearance(true);
                }
                else InternalDictionary.Remove("BS");
            }
        }

        /// <summary>
        /// Gets or sets the line end symbol type that is drawn at the beginning of the enclosed line.
        /// </summary>
        public PdfLineEndSymbol StartLineSymbol
        {
            get
            {
                PdfLineEndSymbol symbol = PdfLineEndSymbol.None;
                // LE holds two names, start then end. Names are compared with their leading slash,
                // and a missing LE or any name other than the four listed maps to None.
                PdfCosArray le = InternalDictionary[PdfNames.LE] as PdfCosArray;
                if (le != null)
                {
                    string name = (le[0] as PdfCosName).Value;
                    if (name == "/None")
                    {
                        symbol = PdfLineEndSymbol.None;
                    }
                    else if (name == "/Circle")
                    {
                        symbol = PdfLineEndSymbol.Circle;
                    }
                    else if (name == "/ClosedArrow")
                    {
                        symbol = PdfLineEndSymbol.ClosedArrow;
                    }
                    else if (name == "/OpenArrow")
                    {
                        symbol = PdfLineEndSymbol.OpenArrow;
                    }
                }
                return symbol;
            }
            set
            {
                // Comparing with the current value skips the rewrite and the appearance rebuild
                // when nothing changes.
                if (value != StartLineSymbol)
                {
                    PdfCosArray le = InternalDictionary[PdfNames.LE] as PdfCosArray;
                    // A missing LE is created with both ends set to /None, so writing one index
                    // leaves the other end explicitly None.
                    if (le == null)
                    {
                        le = new PdfCosArray();
                        le.Add(new PdfCosName("/None"));
                        le.Add(new PdfCosName("/None"));
                        InternalDictionary[PdfNames.LE] = le;
                    }
                    // The enum name is stored with a slash in front, e.g. ClosedArrow becomes
                    // /ClosedArrow, which is the form the getter compares against.
                    le[0] = new PdfCosName("/" + value.ToString());
                    UpdateAppearance(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the line end symbol type that is drawn at the end of the enclosed line.
        /// </summary>
        public PdfLineEndSymbol EndLineSymbol
        {
            get
            {
                PdfLineEndSymbol symbol = PdfLineEndSymbol.None;
                PdfCosArray le = InternalDictionary[PdfNames.LE] as PdfCosArray;
                if (le != null)
                {
                    // Same mapping as StartLineSymbol, applied to the second LE element.
                    string name = (le[1] as PdfCosName).Value;
                    if (name == "/None")
                    {
                        symbol = PdfLineEndSymbol.None;
                    }
                    else if (name == "/Circle")
                    {
                        symbol = PdfLineEndSymbol.Circle;
                    }
                    else if (name == "/ClosedArrow")
                    {
                        symbol = PdfLineEndSymbol.ClosedArrow;
                    }
                    else if (name == "/OpenArrow")
                    {
                        symbol = PdfLineEndSymbol.OpenArrow;
                    }
                }
                return symbol;
            }
            set
            {
                if (value != EndLineSymbol)
                {
                    PdfCosArray le = InternalDictionary[PdfNames.LE] as PdfCosArray;
                    if (le == null)
                    {
                        le = new PdfCosArray();
                        le.Add(new PdfCosName("/None"));
                        le.Add(new PdfCosName("/None"));
                        InternalDictionary[PdfNames.LE] = le;
                    }
                    // Only index 1 changes; the start symbol in LE[0] is kept.
                    le[1] = new PdfCosName("/" + value.ToString());
                    UpdateAppearance(true);
                }
            }
        }

        /// <summary>
		/// Gets or sets the visual bounding rectangle of the annotation.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">Thrown when property is set to null.</exception>
		public override PdfVisualRectangle VisualRectangle
		{
			get
			{
				return base.VisualRectangle;
			}
			set
            {
                if (value == null) throw new ArgumentNullException(ExceptionMessage.ValueCanNotBeNull);
                // The move is measured from the current visual rectangle's left and top. Only this
                // offset is used; the size of the new rectangle is ignored.
                double dx = value.Left - base.VisualRectangle.Left;
                double dy = value.Top - base.VisualRectangle.Top;
                // The cached visual points are shifted as well, so a later OnPageUpdated writes
                // the moved points into L rather than the old ones.
                if (start != null)
                {
                    start.X += dx;
                    start.Y += dy;
                }
                if (end != null)
                {
                    end.X += dx;
                    end.Y += dy;
                }
                PdfCosArray l = InternalDictionary[PdfNames.L] as PdfCosArray;
                // A missing L, or one that does not have four numbers, is replaced by the default
                // 0,0,1,1 before the offset is applied.
                if(l == null || l.Length != 4)
                {
                    l = new PdfCosArray();
                    l.Add(new PdfCosNumber(0.0));
                    l.Add(new PdfCosNumber(0.0));
                    l.Add(new PdfCosNumber(1.0));
                    l.Add(new PdfCosNumber(1.0));
                }
                // Both endpoints move by the same offset. For example, L = 10,20,110,70 with dx =
                // 10 and dy = 0 becomes 20,20,120,70.
                double x1 = l.GetElementAsNumber(0) + dx;
                l[0] = new PdfCosNumber(x1);
                double y1 = l.GetElementAsNumber(1) + dy;
                l[1] = new PdfCosNumber(y1);
                double x2 = l.GetElementAsNumber(2) + dx;
                l[2] = new PdfCosNumber(x2);
                double y2 = l.GetElementAsNumber(3) + dy;
                l[3] = new PdfCosNumber(y2);
                // Rect is the line's bounding box padded by five line widths on every side. With
                // that L and width 1, Rect is 15,15,125,75.
                double width = border.Width;
                InternalDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(x2, x1) - 5.0 * width, Math.Min(y2, y1) - 5.0 * width, Math.Max(x2, x1) + 5.0 * width, Math.Max(y2, y1) + 5.0 * width });
            }
        }

        /// <summary>
        /// Gets or sets the start point of the line.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Thrown when property is set to null.</exception>
        public PdfPoint StartPoint
        {
            get
            {
                PdfCosArray l = InternalDictionary[PdfNames.L] as PdfCosArray;
                if (l != null)
                {
                    // With a page, the cached point is rebuilt from L[0] and L[1] and converted to
                    // visual coordinates. Without a page, the last assigned value (possibly null)
                    // is returned unchanged.
                    if (l.Length == 4 && page != null)
                    {
                        start = new PdfPoint();
                        start.X = l.GetElementAsNumber(0);
                        start.Y = l.GetElementAsNumber(1);
                        start = PointConverter.ToVisualPoint(start, Page);
                    }
                }
                return start; 
            }
            set
            {
                if (value == null) throw new ArgumentNullException(ExceptionMessage.PointCanNotBeNull);
                // The point is cached first so that, when there is no page yet, OnPageUpdated can
                // apply it later.
                start = value;
                if(page != null)
                {
                    PdfCosArray l = InternalDictionary[PdfNames.L] as PdfCosArray;
                    if (l == null || l.Length != 4)
                    {
                        l = new PdfCosArray();
                        l.Add(new PdfCosNumber(0.0));
                        l.Add(new PdfCosNumber(0.0));
                        l.Add(new PdfCosNumber(1.0));
                        l.Add(new PdfCosNumber(1.0));
                    }

                    // The visual point is converted to standard coordinates before it goes into L.
                    // The other endpoint, L[2] and L[3], is read back so Rect can be sized with
                    // the same five-width padding.
                    PdfPoint i = PointConverter.ToStandardPoint(start, Page);
                    l[0] = new PdfCosNumber(i.X);
                    l[1] = new PdfCosNumber(i.Y);
                    double x2 = l.GetElementAsNumber(2);
                    double y2 = l.GetElementAsNumber(3);
                    double width = border.Width;
                    InternalDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(i.X, x2) - 5.0 * width, Math.Min(i.Y, y2) - 5.0 * width, Math.Max(i.X, x2) + 5.0 * width, Math.Max(i.Y, y2) + 5.0 * width });
                    UpdateAppearance(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the end point of the line.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Thrown when property is set to null.</exception>
        public PdfPoint EndPoint
        {
            get
            {
                PdfCosArray l = InternalDictionary[PdfNames.L] as PdfCosArray;
                if (l != null)
                {
                    if (l.Length == 4 && Page != null)
                    {
                        // Rebuilt from L[2] and L[3] whenever a page is attached; otherwise the
                        // cached value is returned.
                        end = new PdfPoint(l.GetElementAsNumber(2), l.GetElementAsNumber(3));
                        end = PointConverter.ToVisualPoint(end, Page);
                    }
                }
                return end; 
            }
            set
            {
                if (value == null) throw new ArgumentNullException(ExceptionMessage.PointCanNotBeNull);
                // Cached first so OnPageUpdated can apply it when there is no page yet.
                end = value;
                if (page != null)
                {
                    PdfCosArray l = InternalDictionary[PdfNames.L] as PdfCosArray;
                    if (l == null || l.Length != 4)
                    {
                        l = new PdfCosArray();
                        l.Add(new PdfCosNumber(0.0));
                        l.Add(new PdfCosNumber(0.0));
                        l.Add(new PdfCosNumber(1.0));
                        l.Add(new PdfCosNumber(1.0));
                    }

                    // Converted to standard coordinates for L[2] and L[3]. Rect is then sized
                    // against the start point still stored in L[0] and L[1].
                    PdfPoint i = PointConverter.ToStandardPoint(end, page);
                    l[2] = new PdfCosNumber(i.X);
                    l[3] = new PdfCosNumber(i.Y);
                    double x1 = l.GetElementAsNumber(0);
                    double y1 = l.GetElementAsNumber(1);
                    double width = border.Width;
                    InternalDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(i.X, x1) - 5.0 * width, Math.Min(i.Y, y1) - 5.0 * width, Math.Max(i.X, x1) + 5.0 * width, Math.Max(i.Y, y1) + 5.0 * width });
                    UpdateAppearance(true);
                }
            }
        }

        /// <summary>
        /// Sets the start and end points of the line.
        /// </summary>
        /// <param name="start">The <see cref="PdfPoint"/> that represents the start point.</param>
        /// <param name="end">The <see cref="PdfPoint"/> that represents the end point.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when start or end arguments are set to null.</exception>
        public void SetPoints(PdfPoint start, PdfPoint end)
        {
            if (start == null) throw new ArgumentNullException(ExceptionMessage.StartPointCanNotBeNull);
            if (end == null) throw new ArgumentNullException(ExceptionMessage.EndPointCanNotBeNull);
            // Both points are cached, and with a page they are applied together through
            // OnPageUpdated, so Rect and the appearance are recomputed once instead of once per
            // point. Without a page, only the fields change.
            this.start = start;
            this.end = end;
            if (page != null)
            OnPageUpdated(page);
        }

        /// <summary>
        /// Is called when <see cref="PdfPage"/> is updated.
        /// </summary>
        protected override void OnPageUpdated(PdfPage page)
        {
            // Does nothing when neither point is cached, so an L read from a loaded dictionary
            // stays untouched.
            if (start != null || end != null)
            {
                PdfCosArray l = InternalDictionary[PdfNames.L] as PdfCosArray;
                if (l == null || l.Length != 4)
                {
                    l = new PdfCosArray();
                    l.Add(new PdfCosNumber(0.0));
                    l.Add(new PdfCosNumber(0.0));
                    l.Add(new PdfCosNumber(1.0));
                    l.Add(new PdfCosNumber(1.0));
                }

                PdfPoint i;
                // Each cached point overwrites only its own half of L, so a single cached point
                // keeps the other endpoint from the dictionary.
                if (start != null)
                {
                    i = PointConverter.ToStandardPoint(start, page);
                    l[0] = new PdfCosNumber(i.X);
                    l[1] = new PdfCosNumber(i.Y);
                }

                PdfPoint j;
                if (end != null)
                {
                    j = PointConverter.ToStandardPoint(end, page);
                    l[2] = new PdfCosNumber(j.X);
                    l[3] = new PdfCosNumber(j.Y);
                }
                
                // Rect and the appearance are recomputed from the final L. For example, L =
                // 0,0,100,0 with width 2 gives Rect -10,-10,110,10.
                double x1 = l.GetElementAsNumber(0);
                double y1 = l.GetElementAsNumber(1);
                double x2 = l.GetElementAsNumber(2);
                double y2 = l.GetElementAsNumber(3);
                double width = border.Width;
                InternalDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(x2, x1) - 5.0 * width, Math.Min(y2, y1) - 5.0 * width, Math.Max(x2, x1) + 5.0 * width, Math.Max(y2, y1) + 5.0 * width });
                UpdateAppearance(true);
            }
        }

        internal override void UpdateAppearance(bool generateAppearance)
        {
            // Skipped while the inherited isInitialization flag is set. The generateAppearance
            // argument is not read.
            if(isInitialization)
            {
                return;
            }
            
            //// Initialize Appearance Stream.
            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1.0);
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;
            string opacityDrawingOperator = "";
            // Only an opacity in [0, 1) adds a graphics state; 1.0, or any value outside that
            // range, draws with no gs operator. GS0 sets both the stroking alpha (CA) and the
            // non-stroking alpha (ca).
            if (Opacity < 1.0 && Opacity >= 0.0)
            {
                PdfCosDictionaryContainer gs = new PdfCosDictionaryContainer();
                gs[PdfNames.Type] = PdfNames.ExtGState;
                gs[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                gs[PdfNames.ca] = new PdfCosNumber(this.Opacity);
                PdfCosDictionary extGState = new PdfCosDictionary();
                extGState["GS0"] = gs;
                resources[PdfNames.ExtGState] = extGState;
                opacityDrawingOperator = "/GS0 gs ";
            }

            appearanceStream[PdfNames.Resources] = resources;
            appearanceStream.InternalStream = new PdfBlockStream();
            // The gs operator text, which is empty when opaque, is written first so it applies to
            // everything drawn after it.
            ContentStreamWriter.WriteText(appearanceStream.InternalStream, opacityDrawingOperator);
            
            // The form space is the annotation's Rect in standard coordinates, and its size sets
            // the BBox.
            PdfStandardRectangle ret = StandardRectangle;
            double width = ret.Width;
            double height = ret.Height;
            
            //// Rotate appearance.
            int rotation = Rotation;
            // For quarter-turn rotations, width and height swap and a scaling cm is written. For
            // example, a 100 by 50 Rect gives width 50, height 100 and the matrix 0.5 0 0 2 0 0.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = ret.Height;
                height = ret.Width;
                double smallestScale = ret.Width / width;
                double largestScale = ret.Height / height;
                ContentStreamWriter.WriteNumbers(appearanceStream.InternalStream, new double[]{ largestScale, 0.0, 0.0, smallestScale, 0.0, 0.0 });
                ContentStreamWriter.WriteText(appearanceStream.InternalStream, " cm\n");
            }
            double[] rectangle = new double[]{ 0.0, 0.0, width, height };
            appearanceStream[PdfNames.BBox] = new PdfCosArray(rectangle);
            // The Matrix entry comes from MatrixHelper, built from the BBox rectangle and the
            // rotation.
            double[] matrix = MatrixHelper.GetRotationMatrix(rectangle, rotation);
            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

            double lineWidth = border.Width;
            
            // The painting operator is picked by index. A border stroke sets i to 2 and an
            // interior color adds 1, so neither gives an empty string, interior only gives B*,
            // stroke only gives s, and both give S.
            string[] letter = new string[]{ "", "B*\n", "s", "S" };
            int i = 0;
            if(border.Color != null && lineWidth > 0)
            {
                // The border color's components are copied into doubleBuffer and written with the
                // flag true. The interior color below reuses the same buffer with the flag false,
                // after this color has already been written out.
                int col = border.Color.CopyAspects(doubleBuffer, 0);
                ContentStreamWriter.WriteColor(appearanceStream.InternalStream, doubleBuffer, 0, col, true);
                i = 2;
            }

            // InteriorColor rebuilds the color from IC on each read, so the two reads here return
            // two separate objects.
            if (InteriorColor != null)
            {
                int icol = InteriorColor.CopyAspects(doubleBuffer, 0);
                ContentStreamWriter.WriteColor(appearanceStream.InternalStream, doubleBuffer, 0, icol, false);
                i++;
            }
            
            // Line width is set only when it is positive. The n operator then ends any open path
            // without painting it, before the line is built.
            if (lineWidth > 0)
            {
                ContentStreamWriter.WriteNumbers(appearanceStream.InternalStream, new double[]{ lineWidth });
                ContentStreamWriter.WriteText(appearanceStream.InternalStream, " w\n" + "n\n");
            }

            PdfCosArray l = InternalDictionary[PdfNames.L] as PdfCosArray;
            if (l != null)
            {
                if (l.Length == 4)
                {
                    // L is shifted by the Rect's lower-left corner so the endpoints are relative
                    // to the form origin. For example, L = 10,20,110,70 with Rect 5,15,115,75
                    // gives (5,5) and (105,55).
                    PdfPoint start = new PdfPoint(l.GetElementAsNumber(0)-ret.LLX, l.GetElementAsNumber(1) - ret.LLY);
                    PdfPoint end = new PdfPoint(l.GetElementAsNumber(2) - ret.LLX, l.GetElementAsNumber(3) - ret.LLY);
                    // The symbols are drawn before the shaft and return where the shaft should
                    // begin and end, such as an arrow base or the edge of a circle, so the shaft
                    // does not run through them.
                    PdfPoint p1 = DrawStartSymbol(appearanceStream.InternalStream, start, end);
                    PdfPoint p2 = DrawEndSymbol(appearanceStream.InternalStream, start, end);
                    ContentStreamWriter.WriteNumbers(appearanceStream.InternalStream, new double[]{ p1.X, p1.Y });
                    ContentStreamWriter.WriteText(appearanceStream.InternalStream, " m\n");
                    ContentStreamWriter.WriteNumbers(appearanceStream.InternalStream, new double[]{ p2.X, p2.Y });
                    // The single painting operator after the shaft applies to the whole current
                    // path, including the symbol subpaths.
                    ContentStreamWriter.WriteText(appearanceStream.InternalStream, " l\n" + letter[i]);
                }
            }
            
            // The content is Flate-compressed, and the Filter entry records this so readers decode
            // the stream.
            appearanceStream.InternalStream = Filter.FlateEncode(appearanceStream.InternalStream);
            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            //// Set AP dictionary.
            PdfCosDictionary ap = new PdfCosDictionary();
            ap[PdfNames.N] = appearanceStream;
            InternalDictionary[PdfNames.AP] = ap;
            appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        /// <summary>
        /// Draws the start symbol at p1, oriented along the line toward p2, and returns the point
        /// the shaft should start from. This is p1 itself for None or an open arrow, a point moved
        /// along the line for a circle or closed arrow, and null for an enum value not listed.
        /// </summary>
        PdfPoint DrawStartSymbol(Stream stream, PdfPoint p1, PdfPoint p2)
        {
            PdfLineEndSymbol type = StartLineSymbol;
            PdfPoint p = null;
            switch (type)
            {
                case PdfLineEndSymbol.None:
                    p = p1;
                    break;
                case PdfLineEndSymbol.Circle:
                    p = DrawCircle(stream, p1, p2);
                    break;
                case PdfLineEndSymbol.ClosedArrow:
                    p = DrawArrow(stream, p1, p2, false);
                    break;
                case PdfLineEndSymbol.OpenArrow:
                    p = DrawArrow(stream, p1, p2, true);
                    break;
            }
            return p;
        }

        /// <summary>
        /// Mirrors DrawStartSymbol with the arguments swapped, so the symbol sits at p2 and the
        /// returned point is where the shaft ends.
        /// </summary>
        PdfPoint DrawEndSymbol(Stream stream, PdfPoint p1, PdfPoint p2)
        {
            PdfLineEndSymbol type = EndLineSymbol;
            PdfPoint p = null;
            switch (type)
            {
                case PdfLineEndSymbol.None:
                    p = p2;
                    break;
                case PdfLineEndSymbol.Circle:
                    p = DrawCircle(stream, p2, p1);
                    break;
                case PdfLineEndSymbol.ClosedArrow:
                    p = DrawArrow(stream, p2, p1, false);
                    break;
                case PdfLineEndSymbol.OpenArrow:
                    p = DrawArrow(stream, p2, p1, true);
                    break;
            }
            return p;
        }

        /// <summary>
        /// Draws an arrowhead whose tip is at p1 and whose base lies toward p2.
        /// </summary>
        PdfPoint DrawArrow(Stream stream, PdfPoint p1, PdfPoint p2, bool open)
        {
            double lw = border.Width;
            // Arrow length is a third of the line's length, capped at five line widths, so short
            // lines get small heads.
            double length = Math.Min(Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y)) / 3.0, lw * 5.0);
            // The y difference is negated here and my subtracts the sine, so (mx, my) lands on the
            // segment from p1 toward p2 at distance length. For example, p1 = (0,0), p2 = (30,0)
            // and width 1 give length 5, angle 0 and m = (5,0).
            double ang = Math.Atan2(p1.Y - p2.Y, p2.X - p1.X);
            double mx = p1.X + length * Math.Cos(ang);
            double my = p1.Y - length * Math.Sin(ang);
            
            // p3 and p4 sit half a length on either side of m, perpendicular to the line; in that
            // example they are (5,-2.5) and (5,2.5).
            double p3x = mx - length/2.0 * Math.Sin(ang);
            double p3y = my - length/2.0 * Math.Cos(ang);
            double p4x = mx + length/2.0 * Math.Sin(ang);
            double p4y = my + length/2.0 * Math.Cos(ang);

            ContentStreamWriter.WriteNumbers(stream, new double[]{ p3x, p3y });
            ContentStreamWriter.WriteText(stream, " m\n");
            ContentStreamWriter.WriteNumbers(stream, new double[]{ p1.X, p1.Y });
            ContentStreamWriter.WriteText(stream, " l\n");
            ContentStreamWriter.WriteNumbers(stream, new double[]{ p4x, p4y });
            ContentStreamWriter.WriteText(stream, " l\n");
            // A closed arrow is closed with h into a triangle, while an open arrow stays as two
            // strokes meeting at the tip.
            if(!open)
            {
                ContentStreamWriter.WriteText(stream, "h\n");
            }

            // The shaft starts at the base of a closed arrow and at the tip of an open one.
            if (!open)
            {
                return new PdfPoint(mx, my);
            }
            return p1;
        }

        PdfPoint DrawCircle(Stream stream, PdfPoint p1, PdfPoint p2)
        {
            double lw = border.Width;
            // The radius is a third of the line length, capped at three line widths. For example,
            // p1 = (0,0), p2 = (30,0) and width 2 give min(10, 6) = 6.
            double length = Math.Min(Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y)) / 3.0, lw * 3.0);
            double ang = Math.Atan2(p1.Y - p2.Y, p2.X - p1.X);
            // (mx, my) is the point on the segment toward p2 at the radius, where the shaft meets
            // the circle; in that example it is (6,0).
            double mx = p1.X + length * Math.Cos(ang);
            double my = p1.Y - length * Math.Sin(ang);
            // k is the control-point fraction that makes each cubic curve approximate a quarter
            // circle.
            double k = 0.5522999763488770;
            
            // The circle is centered on p1. It starts at its rightmost point and runs
            // counterclockwise through four curves back to the start, with no h operator.
            ContentStreamWriter.WriteNumbers(stream, new double[]{ p1.X + length, p1.Y });
            ContentStreamWriter.WriteText(stream, " m\n");
            ContentStreamWriter.WriteNumbers(stream, new double[]{ p1.X + length, p1.Y + length * k, p1.X + length * k, p1.Y + length, p1.X, p1.Y + length });
            ContentStreamWriter.WriteText(stream, " c\n");
            ContentStreamWriter.WriteNumbers(stream, new double[]{ p1.X - length * k, p1.Y + length, p1.X - length, p1.Y + length * k, p1.X - length, p1.Y });
            ContentStreamWriter.WriteText(stream, " c\n");
            ContentStreamWriter.WriteNumbers(stream, new double[]{ p1.X - length, p1.Y - length * k, p1.X - length * k, p1.Y - length, p1.X, p1.Y - length });
            ContentStreamWriter.WriteText(stream, " c\n");
            ContentStreamWriter.WriteNumbers(stream, new double[]{ p1.X + length * k, p1.Y - length, p1.X + length, p1.Y - length * k, p1.X + length, p1.Y});
            ContentStreamWriter.WriteText(stream, " c\n");

            return new PdfPoint(mx, my);
        }

        protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
        {
            // Opens the element whose name comes from ExceptionMessage.Line and returns true after
            // opening it.
            xtw.WriteStartElement(ExceptionMessage.Line);
            return true;
        }

        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
        {
            // Base attributes come first, then the border color and the interior color as RGB hex,
            // each left out when null.
            base.WriteXFDFAttributes(xtw);
            PdfColor borderColor = border.Color;
            if (borderColor != null)
            {
                xtw.WriteAttributeString(ExceptionMessage.ColorValue, borderColor.ToRgbColor().ToHexString());
            }
            
            PdfColor interiorColor = InteriorColor;
            if (interiorColor != null)
            {
                xtw.WriteAttributeString(ExceptionMessage.InteriorPointValue, interiorColor.ToRgbColor().ToHexString());
            }

            // Width is always written, formatted with the invariant culture so the decimal
            // separator does not depend on the current culture.
            xtw.WriteAttributeString(ExceptionMessage.Width, string.Format(CultureInfo.InvariantCulture, ExceptionMessage.ReservedNumberFormat, border.Width));
            // Points are taken straight from L in standard coordinates, not converted to visual
            // space, and are skipped unless L has four numbers.
            PdfCosArray l = InternalDictionary[PdfNames.L] as PdfCosArray;
            if (l != null)
            {
                if (l.Length == 4)
                {
                    xtw.WriteAttributeString(ExceptionMessage.StartPoint, string.Format(CultureInfo.InvariantCulture, ExceptionMessage.PointOption, l.GetElementAsNumber(0), l.GetElementAsNumber(1)));
                    xtw.WriteAttributeString(ExceptionMessage.EndPoint, string.Format(CultureInfo.InvariantCulture, ExceptionMessage.PointOption, l.GetElementAsNumber(2), l.GetElementAsNumber(3)));
                }
            }
            
            // Head and tail are written as the enum names, the same text ReadXFDFAttributes parses
            // with Enum.TryParse.
            xtw.WriteAttributeString(ExceptionMessage.Head, StartLineSymbol.ToString());
            xtw.WriteAttributeString(ExceptionMessage.Tail, EndLineSymbol.ToString());
        }

        internal override void ReadXFDFAttributes(XmlNode node, XmlNameCache xmlNames)
        {
            base.ReadXFDFAttributes(node, xmlNames);
            string color;
            if (node.Attributes.TryGetValue(xmlNames.GetName(ExceptionMessage.ColorValue), out color))
            {
                // Border color and width are assigned to the border object directly. The interior
                // color goes through InteriorColor, whose setter rebuilds the appearance from L
                // before the points below are applied.
                border.Color = PdfRgbColor.FromHexString(color);
            }
            string ic;
            if (node.Attributes.TryGetValue(xmlNames.GetName(ExceptionMessage.InteriorPointValue), out ic))
            {
                InteriorColor = PdfRgbColor.FromHexString(ic);
            }
            string width;
            if (node.Attributes.TryGetValue(xmlNames.GetName(ExceptionMessage.Width), out width))
            {
                double rw;
                // A width that fails to parse leaves rw at 0, and that 0 becomes the border width.
                double.TryParse(width, NumberStyles.Float, CultureInfo.InvariantCulture, out rw);
                border.Width = rw;
            }
            string sp;
            if (node.Attributes.TryGetValue(xmlNames.GetName(ExceptionMessage.StartPoint), out sp))
            {
                // The point is split on commas with empty entries dropped, e.g. "10.5,20" gives
                // 10.5 and 20. A part that fails to parse becomes 0.
                string[] options = sp.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                double n1;
                double.TryParse(options[0], NumberStyles.Float, CultureInfo.InvariantCulture, out n1);
                double n2;
                double.TryParse(options[1], NumberStyles.Float, CultureInfo.InvariantCulture, out n2);
                // The parsed values overwrite L in place in standard coordinates. Rect and the
                // appearance are not updated at this point.
                PdfCosArray l = InternalDictionary[PdfNames.L] as PdfCosArray;
                l[0] = new PdfCosNumber(n1);
                l[1] = new PdfCosNumber(n2);
            }
            string ep;
            if (node.Attributes.TryGetValue(xmlNames.GetName(ExceptionMessage.EndPoint), out ep))
            {
                string[] options = ep.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                double n1;
                double.TryParse(options[0], NumberStyles.Float, CultureInfo.InvariantCulture, out n1);
                double n2;
                double.TryParse(options[1], NumberStyles.Float, CultureInfo.InvariantCulture, out n2);
                PdfCosArray l = InternalDictionary[PdfNames.L] as PdfCosArray;
                l[2] = new PdfCosNumber(n1);
                l[3] = new PdfCosNumber(n2);
            }

            string startLineEnd;
            if (node.Attributes.TryGetValue(xmlNames.GetName(ExceptionMessage.Head), out startLineEnd))
            {
                PdfLineEndSymbol value;
                // Enum.TryParse is case-sensitive here, and an unrecognized name leaves the
                // current symbol unchanged. The setter rebuilds the appearance only when the value
                // actually changes.
                if (Enum.TryParse<PdfLineEndSymbol>(startLineEnd, out value))
                {
                    StartLineSymbol = value;
                }
            }

            string endLineEnd;
            if (node.Attributes.TryGetValue(xmlNames.GetName(ExceptionMessage.Tail), out endLineEnd))
            {
                PdfLineEndSymbol value;
                if (Enum.TryParse<PdfLineEndSymbol>(endLineEnd, out value))
                {
                    EndLineSymbol = value;
                }
            }
        }
    }
}
