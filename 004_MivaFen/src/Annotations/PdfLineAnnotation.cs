/*
 * Models a PDF line annotation: a straight segment stored as the dictionary's L array, with
 * optional end symbols, stroke and interior colours, and a generated appearance stream. Points set
 * through the public properties are cached in user coordinates and converted to the page's
 * internal coordinates once a page is attached; OnPageUpdated performs that conversion for points
 * set earlier. Every geometry change rewrites Rect as the line's bounding box padded by five
 * stroke widths, then calls UpdateAppearance. UpdateAppearance rebuilds a compressed Form XObject
 * from L, the border, InteriorColor and the LE symbols, and stores it as the normal appearance.
 * The XFDF read and write overrides carry the same values as "line" element attributes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Xml;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.Android;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
	public class PdfLineAnnotation : PdfMarkupAnnotation
	{
        /// <summary>
        /// Border style that supplies the stroke width and stroke colour. The constructors always
        /// assign it, and its Width sets both the Rect padding and the size of the end symbols.
        /// </summary>
        private PdfAnnotationBorder bs;
        /// <summary>
        /// Cached start point in user coordinates. It is filled by the StartPoint getter and setter
        /// and by SetPoints, shifted by VisualRectangle, and pushed into L by OnPageUpdated.
        /// </summary>
        private PdfPoint startPoint;
        /// <summary>
        /// Cached end point in user coordinates, handled like startPoint but mapped to L[2] and
        /// L[3].
        /// </summary>
        private PdfPoint endPoint;

	    /// <summary>
	    /// Builds a new line annotation with a red stroke colour, a unit Rect and a default L of
	    /// (0,0)-(1,1), so the geometry code always finds a four-element L array.
	    /// </summary>
	    public PdfLineAnnotation()
		{
			// Subtype is set first so that readers of the dictionary see a Line annotation before
			// any other entry exists.
			d[PdfNames.Subtype] = PdfNames.Line;

            d[PdfNames.C] = new PdfCosArray(new double[] {1d, 0d, 0d});
			d[PdfNames.Rect] = new PdfCosArray(new double[] {0, 0, 1, 1});
            d[PdfNames.L] = new PdfCosArray(new double[] { 0, 0, 1, 1 });

			annotationType = PdfAnnotationType.Line;

            // The border's Container is set so that border changes can reach this annotation.
            bs = new PdfAnnotationBorder();
            bs.Container = this;

            //Update internal bits.
            UpdateAppearance(true);
		}

		/// <summary>
		/// Wraps an existing annotation dictionary. When a BS dictionary is present the border is
		/// built from it; in every other case a default border is used, so bs is never null after
		/// construction.
		/// </summary>
		internal PdfLineAnnotation(PdfCosDictionary aDict)
			: base(aDict)
		{
			annotationType = PdfAnnotationType.Line;

            PdfCosDictionary bs = aDict[PdfNames.BS] as PdfCosDictionary;

            // bs is created from a BS entry or a C entry; otherwise a default border is used, so
            // Line is not null.
            if (bs != null || aDict[PdfNames.C] != null)
            {
                this.bs = bs != null ? new PdfAnnotationBorder(bs) : new PdfAnnotationBorder();
                this.bs.Container = this;
            }
            else
            {
                this.bs = new PdfAnnotationBorder();
                this.bs.Container = this;
            }
		}

		/// <summary>
		/// Maps the IC array to a colour by its length: 1 gives gray, 3 gives RGB and 4 gives CMYK.
		/// A missing IC entry, or any other length, returns null.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
			    PdfColor ic = null;

				PdfCosArray bc = d[PdfNames.IC] as PdfCosArray;

				if (bc != null)
				{
					double[] bca = bc.ToDoubleArray();

					switch (bca.Length)
					{
						case 1:
							ic = new PdfGrayColor(bca[0]);
							break;
						// RGB components are scaled from 0..1 to bytes with rounding. For example,
						// 0.5 gives 127.5 + 0.5 = 128, and 1.0 gives 255.
						case 3:
							ic = new PdfRgbColor
								(
									(byte)((255d * bca[0]) + 0.5),
									(byte)((255d * bca[1]) + 0.5),
									(byte)((255d * bca[2]) + 0.5)
								);
							break;
						case 4:
							ic = new PdfCmykColor(bca[0], bca[1], bca[2], bca[3]);
							break;
					}
				}

				return ic;
			}
			set
			{
				// The setter only writes and regenerates when the new value differs from the
				// colour currently decoded from IC.
				if (InteriorColor != value)
				{
					if (value != null)
					{
						// Only Gray, RGB and CMYK are accepted, because these are exactly the
						// array lengths the getter can decode back.
						if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
						{
							throw new ArgumentOutOfRangeException("value", "Only certain color spaces are allowed, DeviceGray, DeviceRgb, and DeviceCmyk.");
						}

						double[] bc = value.ColorComponents;
						d[PdfNames.IC] = new PdfCosArray(bc);
					}
					else
					{
						// Assigning null clears IC, so the getter returns null and no fill colour
						// is emitted.
						d[PdfNames.IC] = null;
					}

					//Update internal bits.
					UpdateAppearance(true);
				}
			}
		}

		/// <summary>
		/// Replacing the border also stores its dictionary under BS and adopts it, then redraws.
		/// Assigning null removes the BS entry and skips the redraw.
		/// </summary>
		public PdfAnnotationBorder Line
		{
			get
			{
				return bs;
			}
            set
            {
                bs = value;

                if (bs != null)
                {
                    d[PdfNames.BS] = bs.borderStyleDictionary;
                    bs.Container = this;

                    UpdateAppearance(true);
                }
                else
                {
                    d.RemoveValue(PdfNames.BS);
                }
            }
		}

        /// <summary>
        /// Reads LE[0]. Any name other than None, Circle, ClosedArrow or OpenArrow falls back to
        /// None.
        /// </summary>
        public PdfLineEndSymbol StartLineSymbol
        {
            get
            {
                PdfLineEndSymbol value = PdfLineEndSymbol.None;

                PdfCosArray le = d.Resolve(PdfNames.LE) as PdfCosArray;

                if (le != null)
                {
                    PdfCosName n = le[0] as PdfCosName;

                    string name = n.Value;

                    if (name == "None")
                    {
                        value = PdfLineEndSymbol.None;
                    }
                    else if (name == "Circle")
                    {
                        value = PdfLineEndSymbol.Circle;
                    }
                    else if (name == "ClosedArrow")
                    {
                        value = PdfLineEndSymbol.ClosedArrow;
                    }
                    else if (name == "OpenArrow")
                    {
                        value = PdfLineEndSymbol.OpenArrow;
                    }
                }

                return value;
            }
            set
            {
                if (value != StartLineSymbol)
                {
                    // When LE is missing, a two-entry [None None] array is created so that the
                    // start and end slots can each be set on their own.
                    PdfCosArray le = d[PdfNames.LE] as PdfCosArray;

                    if (le == null)
                    {
                        le = new PdfCosArray();
                        le.Add(new PdfCosName("None"));
                        le.Add(new PdfCosName("None"));

                        d[PdfNames.LE] = le;
                    }

                    // The enum member's name is written as the PDF name, so the member names must
                    // match the LE names the getter compares against.
                    le[0] = new PdfCosName(value.ToString());

                    //Update internal bits.
                    UpdateAppearance(true);
                }
            }
        }

        /// <summary>
        /// Mirror of StartLineSymbol for LE[1], the symbol drawn at the end point.
        /// </summary>
        public PdfLineEndSymbol EndLineSymbol
        {
            get
            {
                PdfLineEndSymbol value = PdfLineEndSymbol.None;

                PdfCosArray le = d.Resolve(PdfNames.LE) as PdfCosArray;

                if (le != null)
                {
                    PdfCosName n = le[1] as PdfCosName;

                    string name = n.Value;

                    if (name == "None")
                    {
                        value = PdfLineEndSymbol.None;
                    }
                    else if (name == "Circle")
                    {
                        value = PdfLineEndSymbol.Circle;
                    }
                    else if (name == "ClosedArrow")
                    {
                        value = PdfLineEndSymbol.ClosedArrow;
                    }
                    else if (name == "OpenArrow")
                    {
                        value = PdfLineEndSymbol.OpenArrow;
                    }
                }

                return value;
            }
            set
            {
                if (value != EndLineSymbol)
                {
                    PdfCosArray le = d[PdfNames.LE] as PdfCosArray;

                    if (le == null)
                    {
                        le = new PdfCosArray();
                        le.Add(new PdfCosName("None"));
                        le.Add(new PdfCosName("None"));

                        d[PdfNames.LE] = le;
                    }

                    le[1] = new PdfCosName(value.ToString());

                    //Update internal bits.
                    UpdateAppearance(true);
                }
            }
        }

		/// <summary>
		/// Moving the annotation translates the line rather than resizing it. The offset between
		/// the new and current left/top edges is added to the cached points and to all four L
		/// values.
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

                double dx = value.Left - base.VisualRectangle.Left;
                double dy = value.Top - base.VisualRectangle.Top;

                if (startPoint != null)
                {
                    startPoint.X += dx;
                    startPoint.Y += dy;
                }

                if (endPoint != null)
                {
                    endPoint.X += dx;
                    endPoint.Y += dy;
                }

                PdfCosArray l = d[PdfNames.L] as PdfCosArray;
                if ((l == null) || (l.Length != 4))
                {
                    l = new PdfCosArray();
                    l.Add(new PdfCosNumber(0));
                    l.Add(new PdfCosNumber(0));
                    l.Add(new PdfCosNumber(1));
                    l.Add(new PdfCosNumber(1));
                }

                // Example: L [10 20 50 80] with dx=5 and dy=5 becomes [15 25 55 85]. With a stroke
                // width of 2 the padding is 10, so Rect becomes [5 15 65 95].
                double x1 = l.GetElementAsNumber(0) + dx;
                l[0] = new PdfCosNumber(x1);

                double y1 = l.GetElementAsNumber(1) + dy;
                l[1] = new PdfCosNumber(y1);

                double x2 = l.GetElementAsNumber(2) + dx;
                l[2] = new PdfCosNumber(x2);

                double y2 = l.GetElementAsNumber(3) + dy;
                l[3] = new PdfCosNumber(y2);

                double sw = bs.Width;

                // Rect is the line's bounding box grown by five stroke widths on every side,
                // leaving room for the arrow and circle symbols.
                d[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(x2, x1) - (5d * sw), Math.Min(y2, y1) - (5d * sw), Math.Max(x2, x1) + (5d * sw), Math.Max(y2, y1) + (5d * sw) });
            }
		}

        /// <summary>
        /// When L holds four numbers and the annotation has a page, the cache is refreshed from
        /// L[0..1] converted to user coordinates. Otherwise the last cached value is returned,
        /// which may be null.
        /// </summary>
        public PdfPoint StartPoint
        {
            get
            {
                PdfCosArray l = d[PdfNames.L] as PdfCosArray;
                if (l != null)
                {
                    if (l.Length == 4)
                    {
                        if (page != null)
                        {
                            startPoint = new PdfPoint();
                            startPoint.X = l.GetElementAsNumber(0);
                            startPoint.Y = l.GetElementAsNumber(1);
                            startPoint = PageHelper.PageInternalToUser(startPoint, Page);
                        }
                    }
                }
                return startPoint;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // The point is always cached. Without a page, L is left untouched until
                // OnPageUpdated applies the cached value.
                startPoint = value;

                if (page != null)
                {
                    PdfCosArray l = d[PdfNames.L] as PdfCosArray;
                    if ((l == null) || (l.Length != 4))
                    {
                        l = new PdfCosArray();
                        l.Add(new PdfCosNumber(0));
                        l.Add(new PdfCosNumber(0));
                        l.Add(new PdfCosNumber(1));
                        l.Add(new PdfCosNumber(1));
                    }

                    PdfPoint p = value;
                    // L and Rect hold page-internal coordinates, so the user point is converted
                    // before it is stored.
                    p = PageHelper.PageUserToInternal(p, Page);

                    l[0] = new PdfCosNumber(p.X);
                    l[1] = new PdfCosNumber(p.Y);

                    double x2 = l.GetElementAsNumber(2);
                    double y2 = l.GetElementAsNumber(3);

                    double sw = bs.Width;

                    // The new Rect pairs the new start with the existing end values from L[2..3].
                    d[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(p.X, x2) - (5d * sw), Math.Min(p.Y, y2) - (5d * sw), Math.Max(p.X, x2) + (5d * sw), Math.Max(p.Y, y2) + (5d * sw) });

                    //Update internal bits.
                    UpdateAppearance(true);
                }
            }
        }

        /// <summary>
        /// Mirror of StartPoint for L[2..3]. It returns the cached end point when there is no page
        /// or L is not a four-element array.
        /// </summary>
        public PdfPoint EndPoint
        {
            get
            {
                PdfCosArray l = d[PdfNames.L] as PdfCosArray;

                if (l != null)
                {
                    if (l.Length == 4)
                    {
                        if (Page != null)
                        {
                            endPoint = new PdfPoint(l.GetElementAsNumber(2), l.GetElementAsNumber(3));
                            endPoint = PageHelper.PageInternalToUser(endPoint, Page);
                        }
                    }
                }

                return endPoint;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                endPoint = value;

                if (page != null)
                {
                    PdfCosArray l = d[PdfNames.L] as PdfCosArray;
                    if ((l == null) || (l.Length != 4))
                    {
                        l = new PdfCosArray();
                        l.Add(new PdfCosNumber(0));
                        l.Add(new PdfCosNumber(0));
                        l.Add(new PdfCosNumber(1));
                        l.Add(new PdfCosNumber(1));
                    }

                    // The freshly cached point is converted, using the same page the guard
                    // checked.
                    PdfPoint p = endPoint;
                    p = PageHelper.PageUserToInternal(p, page);

                    l[2] = new PdfCosNumber(p.X);
                    l[3] = new PdfCosNumber(p.Y);

                    double x1 = l.GetElementAsNumber(0);
                    double y1 = l.GetElementAsNumber(1);

                    double sw = bs.Width;

                    // The new Rect pairs the new end with the existing start values from L[0..1].
                    d[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(p.X, x1) - (5d * sw), Math.Min(p.Y, y1) - (5d * sw), Math.Max(p.X, x1) + (5d * sw), Math.Max(p.Y, y1) + (5d * sw) });

                    //Update internal bits.
                    UpdateAppearance(true);
                }
            }
        }

        /// <summary>
        /// Sets the start and end points of the PdfLineAnnotation in one go.
        /// </summary>
        /// <param name="start">(Required) The new start point.</param>
        /// <param name="end">(Required) The new end point.</param>
        public void SetPoints(PdfPoint start, PdfPoint end)
        {
            // Both points are checked before either is cached, so a null argument leaves the
            // previous pair intact.
            if (start == null)
            {
                throw new ArgumentNullException("start");
            }

            if (end == null)
            {
                throw new ArgumentNullException("end");
            }

            startPoint = start;
            endPoint = end;

            //Update internal bits.
            if (page != null) OnPageUpdated(page);
        }

	    /// <summary>
	    /// Applies any cached user-space points to L using the given page's coordinate conversion,
	    /// then rebuilds Rect and the appearance. When neither point has been cached, nothing is
	    /// changed.
	    /// </summary>
	    protected override void OnPageUpdated(PdfPage page)
        {
            if ((startPoint != null) || (endPoint != null))
            {
                //initialize the L array, if necessary.
                PdfCosArray l = d[PdfNames.L] as PdfCosArray;
                if ((l == null) || (l.Length != 4))
                {
                    l = new PdfCosArray();
                    l.Add(new PdfCosNumber(0));
                    l.Add(new PdfCosNumber(0));
                    l.Add(new PdfCosNumber(1));
                    l.Add(new PdfCosNumber(1));
                }

                // Each cached point is converted on its own, so a cached start with no cached end
                // keeps the existing end values in L.
                if (startPoint != null)
                {
                    PdfPoint sp = startPoint;
                    sp = PageHelper.PageUserToInternal(sp, page);

                    l[0] = new PdfCosNumber(sp.X);
                    l[1] = new PdfCosNumber(sp.Y);
                }

                if (endPoint != null)
                {
                    PdfPoint ep = endPoint;
                    ep = PageHelper.PageUserToInternal(ep, page);

                    l[2] = new PdfCosNumber(ep.X);
                    l[3] = new PdfCosNumber(ep.Y);
                }

                double x1 = l.GetElementAsNumber(0);
                double y1 = l.GetElementAsNumber(1);
                double x2 = l.GetElementAsNumber(2);
                double y2 = l.GetElementAsNumber(3);

                // With L [0 0 100 50] and a stroke width of 1, Rect becomes [-5 -5 105 55].
                double sw = bs.Width; //Stroke width

                d[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(x2, x1) - (5d * sw), Math.Min(y2, y1) - (5d * sw), Math.Max(x2, x1) + (5d * sw), Math.Max(y2, y1) + (5d * sw) });

                //Update internal bits.
                UpdateAppearance(true);
            }
        }

	    /// <summary>
	    /// Builds the normal appearance as a Form XObject. The content is an opacity prefix, an
	    /// optional rotation scale, colours, line width, end symbols, and then the line segment
	    /// with a single paint operator.
	    /// </summary>
	    internal override void UpdateAppearance(bool updatePending)
		{
			//Do not do anything if we're still initializing.
			if (isInitialization) return;

			//Draw inner bits.
			PdfCosStream xobject = new PdfCosStream();
			xobject[PdfNames.Type] = PdfNames.XObject;
			xobject[PdfNames.Subtype] = PdfNames.Form;
			xobject[PdfNames.FormType] = new PdfCosNumber(1);

			//Establish our current resources.
			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);

			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;

			string prefix = "";
            // An ExtGState is added only for an opacity in [0, 1). It sets both stroke (CA) and
            // fill (ca) alpha and is selected through the GS1 resource name.
            if (Opacity < 1d && Opacity >= 0d)
            {
                //Create the ExtGState Dictionary.
                PdfCosDictionaryContainer gsDict = new PdfCosDictionaryContainer();
                gsDict[PdfNames.Type] = PdfNames.ExtGState;
                gsDict[PdfNames.CA] = new PdfCosNumber(Opacity);
                gsDict[PdfNames.ca] = new PdfCosNumber(Opacity);

                //Create the resources ExtGState information.
                PdfCosDictionary newResources = new PdfCosDictionary();
                newResources["GS1"] = gsDict;

                //Append it to the already established resources.
                resources[PdfNames.ExtGState] = newResources;

                //Set this as the prefix.
                prefix = "/GS1 gs ";
            }
            xobject[PdfNames.Resources] = resources;

			xobject.InternalStream = new PdfBlockStream();

			//Write any affixing stuff first.
			ContentStreamWriter.WriteText(xobject.InternalStream, prefix);

			//Adjust the width/height requirements based on rotation.
			PdfStandardRectangle newRect = PageRectangle;
			// The box width and height come from PageRectangle, and L is later made relative to
			// its lower-left corner.
			double w = newRect.Width;
			double h = newRect.Height;

			int rotation = Rotation;
			// For quarter-turn rotations the box dimensions are swapped, and a cm scale of [H/W 0
			// 0 W/H] is emitted. For example, a 100x50 rectangle gives w=50, h=100 and cm [0.5 0 0
			// 2].
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				w = newRect.Height;
				h = newRect.Width;

				double correctionW = newRect.Width / w;
				double correctionH = newRect.Height / h;

				ContentStreamWriter.WriteNumbers(xobject.InternalStream, new double[] { correctionH, 0, 0, correctionW });
				ContentStreamWriter.WriteText(xobject.InternalStream, " cm");
			}

			//Setup the bounding box (BBox).
			double[] bbox = new double[] { 0, 0, w, h };
			xobject[PdfNames.BBox] = new PdfCosArray(bbox);

			//Setup the matrix.
			double[] matrix = MatrixHelper.GetRotationMatrix(bbox, rotation);
			// The rotation matrix is derived from the possibly swapped BBox, so the form maps back
			// onto the annotation rectangle.
			xobject[PdfNames.Matrix] = new PdfCosArray(matrix);

			//Appearance Dictionary-specific rendering info:
			//Border Color and Border Width (other stuff is specific to annotation types, i.e. markup stuff).
			double sw = bs.Width;
			// The paint operator is chosen by index: 0 emits none, 1 fills (f), 2 strokes (S) and
			// 3 fills and strokes (B). A stroke colour with positive width sets 2, and an interior
			// colour adds 1, giving 1 or 3.
			string[] ops = new string[] { "", "f", "S", "B" };
			int opsIdx = 0;

			if (bs.Color != null && sw > 0)
			{
				// doubleBuffer receives the colour components, and the returned count tells
				// WriteColor how many to emit. The true argument marks a stroke colour and false a
				// fill colour.
				int strokeCount = bs.Color.CopyComponents(doubleBuffer, 0);
				ContentStreamWriter.WriteColor(xobject.InternalStream, doubleBuffer, 0, strokeCount, true);
				opsIdx = 2;
			}

			//Write the interior color.
			if (InteriorColor != null)
			{
				int fillCount = InteriorColor.CopyComponents(doubleBuffer, 0);
				ContentStreamWriter.WriteColor(xobject.InternalStream, doubleBuffer, 0, fillCount, false);
				opsIdx++;
			}

			//Write the stroke width.
			if (sw > 0)
			{
				ContentStreamWriter.WriteNumbers(xobject.InternalStream, new double[] { sw });
				ContentStreamWriter.WriteText(xobject.InternalStream, " w");
			}

			//Write the line path draw ops.
			PdfCosArray l = d[PdfNames.L] as PdfCosArray;
			// Nothing is drawn unless L holds exactly four numbers. The XObject and AP are still
			// replaced in that case.
			if ((l != null) && (l.Length == 4))
			{
				//Fix up the L array first into something relative to the internal path.
				PdfPoint p1 = new PdfPoint(l.GetElementAsNumber(0) - newRect.LLX, l.GetElementAsNumber(1) - newRect.LLY);
				PdfPoint p2 = new PdfPoint(l.GetElementAsNumber(2) - newRect.LLX, l.GetElementAsNumber(3) - newRect.LLY);

				// Symbols are drawn before the line, and each returns the point where the line
				// should meet it. The symbol subpaths and the segment all share the final paint
				// operator.
				PdfPoint lineStart = DrawStartSymbol(xobject.InternalStream, p1, p2);
				PdfPoint lineEnd = DrawEndSymbol(xobject.InternalStream, p1, p2);

				ContentStreamWriter.WriteNumbers(xobject.InternalStream, new double[] { lineStart.X, lineStart.Y });
				ContentStreamWriter.WriteText(xobject.InternalStream, " m");

				ContentStreamWriter.WriteNumbers(xobject.InternalStream, new double[] { lineEnd.X, lineEnd.Y });
				ContentStreamWriter.WriteText(xobject.InternalStream, " l " + ops[opsIdx]);
			}

			//Create the xobject.
			xobject.InternalStream = Filter.Compress(xobject.InternalStream);
			xobject[PdfNames.Filter] = PdfNames.FlateDecode;

			//Config up the annotation's AP dictionary.
			PdfCosDictionary apDict = new PdfCosDictionary();
			apDict[PdfNames.N] = xobject;

			// Only the normal (N) appearance is set, and any previous AP dictionary is replaced.
			d[PdfNames.AP] = apDict;
			appearance = new PdfAnnotationAppearance(xobject);
		}

	    /// <summary>
	    /// Draws the start symbol at point, oriented toward opposite. With None it returns point
	    /// itself, so the line starts exactly at L's first coordinate.
	    /// </summary>
	    private PdfPoint DrawStartSymbol(Stream stream, PdfPoint point, PdfPoint opposite)
        {
            PdfLineEndSymbol syb = StartLineSymbol;

            PdfPoint returnPoint = null;
            switch (syb)
            {
                case PdfLineEndSymbol.None:
                    returnPoint = point;
                    break;
                case PdfLineEndSymbol.Circle:
                    returnPoint = DrawCircle(stream, point, opposite);
                    break;
                case PdfLineEndSymbol.ClosedArrow:
                    returnPoint = DrawArrow(stream, point, opposite, false);
                    break;
                case PdfLineEndSymbol.OpenArrow:
                    returnPoint = DrawArrow(stream, point, opposite, true);
                    break;
            }

            return returnPoint;
        }

        /// <summary>
        /// The arguments are swapped here, so the end symbol sits on the second point and faces the
        /// first. With None the line ends exactly at that point.
        /// </summary>
        private PdfPoint DrawEndSymbol(Stream stream, PdfPoint point, PdfPoint opposite)
        {
            PdfLineEndSymbol syb = EndLineSymbol;

            PdfPoint returnPoint = null;
            switch (syb)
            {
                case PdfLineEndSymbol.None:
                    returnPoint = opposite;
                    break;
                case PdfLineEndSymbol.Circle:
                    returnPoint = DrawCircle(stream, opposite, point);
                    break;
                case PdfLineEndSymbol.ClosedArrow:
                    returnPoint = DrawArrow(stream, opposite, point, false);
                    break;
                case PdfLineEndSymbol.OpenArrow:
                    returnPoint = DrawArrow(stream, opposite, point, true);
                    break;
            }

            return returnPoint;
        }

        /// <summary>
        /// Draws an arrowhead whose tip is at point and whose base lies arrowLen back along the
        /// line toward opposite, at (x, y), with corners a and b half that length to either side.
        /// </summary>
        private PdfPoint DrawArrow(Stream stream, PdfPoint point, PdfPoint opposite, bool isOpen)
        {
            double sw = bs.Width; //Stroke width

            //Length of the line
            double len = Math.Sqrt(((point.X - opposite.X) * (point.X - opposite.X)) + ((point.Y - opposite.Y) * (point.Y - opposite.Y)));

            //Length of the arrow (but limit the arrow size to the length of the line).
            double arrowLen = Math.Min(len / 3, sw * 5);

            //Angle of the line/arrow.
            double ang = Math.Atan2(point.Y - opposite.Y, opposite.X - point.X);

            //Arrow
            double x = point.X + (arrowLen * Math.Cos(ang));
            // Example: point (0,0), opposite (30,0) and width 1 give len 30, arrowLen = min(10, 5)
            // = 5 and ang 0. So x=5 and y=0, a is (5,-2.5) and b is (5,2.5).
            double y = point.Y - (arrowLen * Math.Sin(ang));

            // (sin ang, cos ang) is perpendicular to the line direction, so a and b straddle the
            // line symmetrically.
            double ax = x - ((arrowLen / 2d) * Math.Sin(ang));
            double ay = y - ((arrowLen / 2d) * Math.Cos(ang));

            double bx = x + ((arrowLen / 2d) * Math.Sin(ang));
            double by = y + ((arrowLen / 2d) * Math.Cos(ang));

            ContentStreamWriter.WriteNumbers(stream, new double[] { ax, ay });
            ContentStreamWriter.WriteText(stream, " m");

            ContentStreamWriter.WriteNumbers(stream, new double[] { point.X, point.Y });
            ContentStreamWriter.WriteText(stream, " l");

            ContentStreamWriter.WriteNumbers(stream, new double[] { bx, by });
            ContentStreamWriter.WriteText(stream, " l");

            if (!isOpen)
            {
                // A closed arrow closes its triangle with h. The open form leaves a two-stroke
                // chevron.
                ContentStreamWriter.WriteText(stream, " h");
            }

            // A closed arrow returns its base, so the line stops at the triangle. An open arrow
            // returns the tip, so the line runs through the chevron to the point.
            PdfPoint ret = isOpen ? point : new PdfPoint(x, y);
            return ret;
        }

        /// <summary>
        /// Draws a circle centred on point whose radius is min(len/3, 3 * stroke width). It returns
        /// the point one radius along the line toward opposite, where the segment leaves the
        /// circle.
        /// </summary>
        private PdfPoint DrawCircle(Stream stream, PdfPoint point, PdfPoint opposite)
        {
            double sw = bs.Width; //Stroke width

            //Length of the line
            double len = Math.Sqrt(((point.X - opposite.X) * (point.X - opposite.X)) + ((point.Y - opposite.Y) * (point.Y - opposite.Y)));

            //Radius of the circle
            double circleDiam = Math.Min(len / 3, sw * 3);

            //Angle of the line.
            double ang = Math.Atan2(point.Y - opposite.Y, opposite.X - point.X);

            double x = point.X + (circleDiam * Math.Cos(ang));
            double y = point.Y - (circleDiam * Math.Sin(ang));

            //The magic number for producing very close approximations of circles with 4 Bezier curves.
            double k = 0.5522999763488770;

            // The circle starts on its rightmost point and is traced counter-clockwise as four
            // quarter-arc Bezier curves.
            ContentStreamWriter.WriteNumbers(stream, new double[] { point.X + circleDiam, point.Y });
            ContentStreamWriter.WriteText(stream, " m");

            ContentStreamWriter.WriteNumbers(stream, new double[] { point.X + circleDiam, point.Y + (circleDiam * k), point.X + (circleDiam * k), point.Y + circleDiam, point.X, point.Y + circleDiam });
            ContentStreamWriter.WriteText(stream, " c");

            ContentStreamWriter.WriteNumbers(stream, new double[] { point.X - (circleDiam * k), point.Y + circleDiam, point.X - circleDiam, point.Y + (circleDiam * k), point.X - circleDiam, point.Y });
            ContentStreamWriter.WriteText(stream, " c");

            ContentStreamWriter.WriteNumbers(stream, new double[] { point.X - circleDiam, point.Y - (circleDiam * k), point.X - (circleDiam * k), point.Y - circleDiam, point.X, point.Y - circleDiam });
            ContentStreamWriter.WriteText(stream, " c");

            ContentStreamWriter.WriteNumbers(stream, new double[] { point.X + (circleDiam * k), point.Y - circleDiam, point.X + circleDiam, point.Y - (circleDiam * k), point.X + circleDiam, point.Y });
            ContentStreamWriter.WriteText(stream, " c");

            return new PdfPoint(x, y);
        }

	    /// <summary>
	    /// Opens the XFDF element for this annotation type as "line" and returns true.
	    /// </summary>
	    protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("line");

            return true;
        }

	    protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            // The base attributes are written first, then the line-specific ones.
            base.WriteXFDFAttributes(xtw);

            PdfColor c = bs.Color;
            if (c != null)
            {
                // Colours are exported as RGB strings whatever their stored colour space, so CMYK
                // and gray values are converted on output.
                xtw.WriteAttributeString("color", c.ToRgbColor().ConvertToString());
            }

            c = InteriorColor;
            if (c != null)
            {
                xtw.WriteAttributeString("interior-color", c.ToRgbColor().ConvertToString());
            }

            // The width is formatted with the invariant culture so the decimal separator is always
            // a period.
            xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", bs.Width));

            PdfCosArray l = d[PdfNames.L] as PdfCosArray;
            if ((l != null) && (l.Length == 4))
            {
                // start and end are the raw L values in page-internal coordinates, not the
                // user-space points.
                xtw.WriteAttributeString("start", string.Format(CultureInfo.InvariantCulture, "{0},{1}", l.GetElementAsNumber(0), l.GetElementAsNumber(1)));
                xtw.WriteAttributeString("end", string.Format(CultureInfo.InvariantCulture, "{0},{1}", l.GetElementAsNumber(2), l.GetElementAsNumber(3)));
            }

            // head and tail use the enum member names, which ReadXFDFAttributes parses back with
            // Enum.TryParse.
            xtw.WriteAttributeString("head", StartLineSymbol.ToString());
            xtw.WriteAttributeString("tail", EndLineSymbol.ToString());
        }

	    /// <summary>
	    /// Reads the attributes written by WriteXFDFAttributes. Colours, width and symbols go
	    /// through their setters, while start and end are written directly into the existing L
	    /// array.
	    /// </summary>
	    internal override void ReadXFDFAttributes(XmlNode fields, XmlNameCache nameCache)
        {
            base.ReadXFDFAttributes(fields, nameCache);

            string color;
            if (fields.Attributes.TryGetValue(nameCache.GetName("color"), out color))
            {
                bs.Color = PdfRgbColor.FromString(color);
            }

            string interiorColor;
            if (fields.Attributes.TryGetValue(nameCache.GetName("interior-color"), out interiorColor))
            {
                InteriorColor = PdfRgbColor.FromString(interiorColor);
            }

            string pathWidth;
            if (fields.Attributes.TryGetValue(nameCache.GetName("width"), out pathWidth))
            {
                double value;
                // If the width fails to parse, TryParse leaves value at 0, so the border width
                // becomes 0.
                Double.TryParse(pathWidth, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

                bs.Width = value;
            }

            string start;
            if (fields.Attributes.TryGetValue(nameCache.GetName("start"), out start))
            {
                // start is expected as "x,y". Empty pieces are dropped, and a coordinate that
                // fails to parse becomes 0.
                string[] startValue = start.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                double sx;
                double sy;
                Double.TryParse(startValue[0], NumberStyles.Float, CultureInfo.InvariantCulture, out sx);
                Double.TryParse(startValue[1], NumberStyles.Float, CultureInfo.InvariantCulture, out sy);

                // The coordinates are written straight into L without a Rect recalculation or an
                // appearance update.
                PdfCosArray l = d[PdfNames.L] as PdfCosArray;
                l[0] = new PdfCosNumber(sx);
                l[1] = new PdfCosNumber(sy);
            }

            string end;
            if (fields.Attributes.TryGetValue(nameCache.GetName("end"), out end))
            {
                string[] endValue = end.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                double ox;
                double oy;
                Double.TryParse(endValue[0], NumberStyles.Float, CultureInfo.InvariantCulture, out ox);
                Double.TryParse(endValue[1], NumberStyles.Float, CultureInfo.InvariantCulture, out oy);

                PdfCosArray l = d[PdfNames.L] as PdfCosArray;
                l[2] = new PdfCosNumber(ox);
                l[3] = new PdfCosNumber(oy);
            }

            string start_head;
            if (fields.Attributes.TryGetValue(nameCache.GetName("head"), out start_head))
            {
                PdfLineEndSymbol result;
                // Enum.TryParse here is case-sensitive, and an unrecognised name leaves the
                // current symbol unchanged. The setter redraws only when the value actually
                // changes.
                if (Enum.TryParse(start_head, out result))
                {
                    StartLineSymbol = result;
                }
            }

            string end_head;
            if (fields.Attributes.TryGetValue(nameCache.GetName("tail"), out end_head))
            {
                PdfLineEndSymbol result;
                if (Enum.TryParse(end_head, out result))
                {
                    EndLineSymbol = result;
                }
            }
        }
	}
}
