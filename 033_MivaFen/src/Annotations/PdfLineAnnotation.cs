/*
 * Models a PDF line annotation whose endpoints live in the /L array, with a border, start and end
 * symbols and an interior color, and rebuilds a Form XObject appearance under /AP when these
 * change. Points given through StartPoint, EndPoint or SetPoints are cached in fields and
 * converted against the owning page through IconTree before they are written into /L; without a
 * page they wait until OnPageUpdated runs. The setters that move the line also recompute /Rect as
 * the line's bounding box padded by five border widths. CleanContext draws the start and end
 * symbols as subpaths, then the line itself, and ends with one paint operator. XFDF export writes
 * a "line" element, and AddConfig reads the same attributes back.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Uwp;
using System;
using System.IO;
using System.Globalization;

namespace MivaFen.Annotations
{
	///======================================================================
	/// <summary>
	/// Represents PDF line annotation.
	/// </summary>
	public class PdfLineAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Creates new instance of the <see cref="PdfLineAnnotation"/> class with default parameters.
		/// </summary>
		public PdfLineAnnotation():base()
		{
			// Seeds a new annotation with subtype Line, the color array 1,0,0, and placeholder
			// Rect and L arrays both spanning 0,0 to 1,1, so the point getters and CleanContext
			// find a four-entry L from the start.
			UpdateQueue[PdfNames.Subtype] = PdfNames.Line;
			UpdateQueue[PdfNames.C] = new PdfCosArray(1.0, 0.0, 0.0);
			UpdateQueue[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
			UpdateQueue[PdfNames.L] = new PdfCosArray(0, 0, 1, 1);

			this.annotationType = PdfAnnotationType.Line;
			
			// The border gets this annotation as its HideRegistry before CleanContext runs,
			// because CleanContext reads border.Width and border.Color.
			this.border = new PdfAnnotationBorder();
			border.HideRegistry=this ;

			// Builds the initial appearance; CleanContext returns at once while isInitialization
			// is set.
			CleanContext(true);
		}

		/// <summary>
		/// Constructs new PdfLineAnnotation object.
		/// </summary>
        internal PdfLineAnnotation(PdfCosDictionary dictionary):base(dictionary)
		{
			// Loading from an existing dictionary keeps its entries and does not call
			// CleanContext, so any stored appearance is left as it is.
			this.annotationType = PdfAnnotationType.Line;

			PdfCosDictionary BS = dictionary[PdfNames.BS] as PdfCosDictionary;
			// The border is read from the BS dictionary when one exists. Otherwise a default
			// border is used.
			border =BS !=null ? new PdfAnnotationBorder(BS) : new PdfAnnotationBorder();
			border.HideRegistry = this;
		}

		/// <summary>
		/// Gets or sets the interior color of the line annotation.
		/// </summary>
		public PdfColor InteriorColor
		{
			// Builds a color from the IC array by entry count: one value gives gray, three give
			// RGB scaled to bytes with rounding (0.5 becomes 127.5 + 0.5 = 128), and four give
			// CMYK; a missing array or any other count returns null.
			get
			{
				PdfColor result = null;
				PdfCosArray IC = UpdateQueue[PdfNames.IC] as PdfCosArray;
				if ( IC != null )
				{
					double[] values = IC.DisableDeployment();
					if ( values.Length == 1 )
						result = new PdfGrayColor(values[0]);
					else if ( values.Length == 3 )
						result = new PdfRgbColor((byte)(255.0*values[0] + 0.5), (byte)(255.0*values[1] + 0.5), (byte)(255.0*values[2] + 0.5));
					else if ( values.Length == 4 )
						result = new PdfCmykColor(values[0], values[1], values[2], values[3]);
				}

				return result;
			}
			set
			{
				// Acts only when the new value differs from the current one; only gray, RGB and
				// CMYK values are accepted, null stores null under IC, and each change rebuilds
				// the appearance.
				if ( InteriorColor != value )
				{
					if ( value != null )
					{
						if ( value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk )
							throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");

						double[] values = value.RebuildAssembly;
						UpdateQueue[PdfNames.IC] = new PdfCosArray(values);
					}
					else
						UpdateQueue[PdfNames.IC] = null;

					CleanContext(true);
				}
			}
		}
        /// <summary>
        /// Border whose width and color drive CleanContext, DrawArrow, DrawCircle and the Rect
        /// padding; both constructors set it.
        /// </summary>
        private PdfAnnotationBorder border = null;
		/// <summary>
		/// Gets or sets the line annotation.
		/// </summary>
		public PdfAnnotationBorder Line
		{
			get
			{
				return border;
			}
			set
			{
                // A non-null border writes its CloseConnection value under BS and rebuilds the
                // appearance; null passes "/BS" to UpdateQueue.SaveConfig and leaves the
                // appearance untouched.
                border = value;
				if ( border != null )
				{
					UpdateQueue[PdfNames.BS] = border.CloseConnection;
					border.HideRegistry=this;

					CleanContext(true);
				}
				else
					UpdateQueue.SaveConfig("/BS");
			}
		}

		/// <summary>
		/// Gets or sets the start line symbol.
		/// </summary>
		public PdfLineEndSymbol StartLineSymbol
		{
			get
			{
                // Reads the first name in LE; an absent LE or an unrecognized name gives None.
                PdfLineEndSymbol result = PdfLineEndSymbol.None;
				PdfCosArray LE = this.UpdateQueue.ShowAssistant("/LE", null) as PdfCosArray;
				if ( LE != null)
				{
					string v = (LE[0] as PdfCosName).Value;
					switch (v)
					{
						case "/None":
							result = PdfLineEndSymbol.None;
							break;
						case "/Circle":
							result = PdfLineEndSymbol.Circle;
							break;
						case "/ClosedArrow":
							result = PdfLineEndSymbol.ClosedArrow;
							break;
						case "/OpenArrow":
							result = PdfLineEndSymbol.OpenArrow;
							break;
					}
				}
				return result;
			}
			set
			{
				if ( value != this.StartLineSymbol )
				{
					// When LE is missing, a two-entry array of /None is created first so the other
					// end keeps reading as None; the symbol is written as "/" plus the enum name,
					// so ClosedArrow becomes /ClosedArrow.
					PdfCosArray LE = this.UpdateQueue[PdfNames.LE] as PdfCosArray;
					if ( LE == null )
					{
						LE = new PdfCosArray();
						LE.Add(new PdfCosName("/None"));
						LE.Add(new PdfCosName("/None"));
						UpdateQueue[PdfNames.LE] = LE;
					}
					LE[0] = new PdfCosName("/" + value.ToString());
					CleanContext(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the end line symbol.
		/// </summary>
		public PdfLineEndSymbol EndLineSymbol
		{
			get
			{
				// Same lookup as StartLineSymbol, but on the second entry of LE.
				PdfLineEndSymbol result = PdfLineEndSymbol.None;
				PdfCosArray LE = this.UpdateQueue.ShowAssistant("/LE", null) as PdfCosArray;
				if ( LE != null)
				{
					string v = (LE[1] as PdfCosName).Value;
					switch (v)
					{
						case "/None":
							result = PdfLineEndSymbol.None;
							break;
						case "/Circle":
							result = PdfLineEndSymbol.Circle;
							break;
						case "/ClosedArrow":
							result = PdfLineEndSymbol.ClosedArrow;
							break;
						case "/OpenArrow":
							result = PdfLineEndSymbol.OpenArrow;
							break;
					}
				}
				return result;
			}
			set
			{
				if ( value != this.EndLineSymbol )
				{
					// Writes only LE[1], creating LE as /None, /None first when it is missing.
					PdfCosArray LE = this.UpdateQueue[PdfNames.LE] as PdfCosArray;
					if ( LE == null )
					{
						LE = new PdfCosArray();
						LE.Add(new PdfCosName("/None"));
						LE.Add(new PdfCosName("/None"));
						UpdateQueue[PdfNames.LE] = LE;
					}
					LE[1] = new PdfCosName("/" + value.ToString());
					CleanContext(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the annotation's visual rectangle.
		/// </summary>
		/// <exception cref="ArgumentNullException">
		/// The value cannot be null.
		/// </exception>
		public override PdfVisualRectangle VisualRectangle
		{
			get
			{
				return base.VisualRectangle;
			}
			set
			{
				if ( value == null )
					throw new ArgumentNullException("VisualRectangle");

				// Moves the line by the change in Left and Top: moving Left from 100 to 150 gives
				// l = 50, which is added to both cached points and to the x values of L.
				double l = value.Left - base.VisualRectangle.Left;
				double t = value.Top - base.VisualRectangle.Top;
                if (startPoint != null)
				{
                    startPoint.X += l;
                    startPoint.Y += t;
				}

                if (endPoint != null)
				{
                    endPoint.X += l;
                    endPoint.Y += t;
				}

				// If L is absent or does not have four entries, the default 0,0,1,1 is shifted
				// instead.
				PdfCosArray L = UpdateQueue[PdfNames.L] as PdfCosArray;
				if ( L == null || L.Length != 4)
				{
					L = new PdfCosArray();
					L.Add(new PdfCosNumber(0));
					L.Add(new PdfCosNumber(0));
					L.Add(new PdfCosNumber(1));
					L.Add(new PdfCosNumber(1));
				}

				double x1 = L.GetElementAsNumber(0) + l;
				L[0] = new PdfCosNumber(x1);
				double y1 = L.GetElementAsNumber(1) + t;
				L[1] = new PdfCosNumber(y1);
				double x2 = L.GetElementAsNumber(2) + l;
				L[2] = new PdfCosNumber(x2);
				double y2 = L.GetElementAsNumber(3) + t;
				L[3] = new PdfCosNumber(y2);

                // Rect becomes the bounding box of the shifted line padded by five border widths
                // on each side; with L = 10,20,110,60 and width 1 it is 5,15,115,65.
                double w = this.border.Width;
                UpdateQueue[PdfNames.Rect] = new PdfCosArray(Math.Min(x2,x1)-5.0*w, Math.Min(y2,y1)-5.0*w, Math.Max(x2,x1)+5.0*w, Math.Max(y2,y1)+5.0*w);
			}
		}
		/// <summary>
		/// Cached start point; the setter and SetPoints store it here, and OnPageUpdated converts
		/// it into L once a page exists.
		/// </summary>
		private PdfPoint startPoint = null;
		/// <summary>
		/// Gets or sets the start point of the line geometry.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">
		/// The value cannot be null.
		/// </exception>
		public PdfPoint StartPoint
		{
			get
			{
				PdfCosArray L = UpdateQueue[PdfNames.L] as PdfCosArray;
                // With a page and a four-entry L, the point is rebuilt from L[0] and L[1] through
                // IconTree.ConnectDatabase and recached; otherwise the cached value is returned,
                // which may be null.
                if (L != null && L.Length == 4 && this.page != null)
                {
                    startPoint = new PdfPoint();
                    startPoint.X = L.GetElementAsNumber(0);
                    startPoint.Y = L.GetElementAsNumber(1);
                    startPoint = IconTree.ConnectDatabase(startPoint, this.Page);
                }


                return startPoint;
			}
			set
			{
				if ( value == null )
					throw new ArgumentNullException("StartPoint");

				// The value is cached before the page check, so without a page it is only stored
				// and is written to L later by OnPageUpdated.
				startPoint = value;

				if( this.page != null)
				{
					PdfCosArray L = UpdateQueue[PdfNames.L] as PdfCosArray;
					if (L == null || L.Length != 4)
					{
						L = new PdfCosArray();
						L.Add(new PdfCosNumber(0));
						L.Add(new PdfCosNumber(0));
						L.Add(new PdfCosNumber(1));
						L.Add(new PdfCosNumber(1));
					}

					// The page-converted point replaces only L[0] and L[1]; the end point stays in
					// L[2] and L[3] and is joined into the padded Rect.
					PdfPoint p = IconTree.UnregisterClient(startPoint, this.Page);
					L[0] = new PdfCosNumber(p.X);
					L[1] = new PdfCosNumber(p.Y);

                    double x2 = L.GetElementAsNumber(2);
                    double y2 = L.GetElementAsNumber(3);
                    double w = border.Width;
                    UpdateQueue[PdfNames.Rect] = new PdfCosArray(Math.Min(p.X, x2)-5.0*w, Math.Min(p.Y, y2)-5.0*w, Math.Max(p.X, x2)+5.0*w, Math.Max(p.Y, y2)+5.0*w);

					CleanContext(true);
				}
			}
		}
		/// <summary>
		/// Cached end point, handled the same way as startPoint.
		/// </summary>
		private PdfPoint endPoint = null;
		/// <summary>
		/// Gets or sets the end point of the line geometry.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">
		/// The value cannot be null.
		/// </exception>
		public PdfPoint EndPoint
		{
			get
			{
				PdfCosArray L = UpdateQueue[PdfNames.L] as PdfCosArray;
                // Mirrors StartPoint, using L[2] and L[3].
                if (L != null && L.Length == 4 && this.Page != null)
                {
                    endPoint = new PdfPoint(L.GetElementAsNumber(2), L.GetElementAsNumber(3));
                    endPoint = IconTree.ConnectDatabase(endPoint, this.Page);
                }

                return endPoint;
			}
			set
			{
				if ( value == null )
					throw new ArgumentNullException("EndPoint");

				endPoint = value;

				if( this.page != null)
				{
					PdfCosArray L = UpdateQueue[PdfNames.L] as PdfCosArray;
					if (L == null || L.Length != 4)
					{
						L = new PdfCosArray();
						L.Add(new PdfCosNumber(0));
						L.Add(new PdfCosNumber(0));
						L.Add(new PdfCosNumber(1));
						L.Add(new PdfCosNumber(1));
					}

					// Only L[2] and L[3] change, and Rect is recomputed from the new end and the
					// stored start.
					PdfPoint p = IconTree.UnregisterClient(endPoint, this.page);
					L[2] = new PdfCosNumber(p.X);
					L[3] = new PdfCosNumber(p.Y);

                    double x1 = L.GetElementAsNumber(0);
                    double y1 = L.GetElementAsNumber(1);
                    double w = border.Width;
                    UpdateQueue[PdfNames.Rect] = new PdfCosArray(Math.Min(p.X, x1)-5.0*w, Math.Min(p.Y, y1)-5.0*w, Math.Max(p.X, x1)+5.0*w, Math.Max(p.Y, y1)+5.0*w);

					CleanContext(true);
				}
			}
		}

		/// <summary>
		/// Sets annotation start point and end point.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">
		/// The start and end point cannot be null.
		/// </exception>
		public void SetPoints(PdfPoint start, PdfPoint end)
		{
			if ( start == null )
				throw new ArgumentNullException("Start cannot be null");

			if ( end == null )
				throw new ArgumentNullException("End cannot be null");

			// Both points are cached together and written in one OnPageUpdated pass, so L, Rect
			// and the appearance are built once instead of once per setter call.
			this.startPoint = start;
			this.endPoint = end;

			if( this.page != null)
				this.OnPageUpdated(this.page);
		}

		/// <summary>
		/// Page updated event handler.
		/// </summary>
		/// <param name="page">PdfPage representing page that contains the annotation.</param>
		protected override void OnPageUpdated(PdfPage page)
		{
			// Runs only when at least one point is cached; a missing one keeps its coordinates
			// from L, or from the 0,0,1,1 default when L is absent or malformed.
			if ( (this.startPoint != null) || (this.endPoint != null) )
			{
				PdfCosArray L = UpdateQueue[PdfNames.L] as PdfCosArray;
				if (L == null || L.Length != 4)
				{
					L = new PdfCosArray();
					L.Add(new PdfCosNumber(0));
					L.Add(new PdfCosNumber(0));
					L.Add(new PdfCosNumber(1));
					L.Add(new PdfCosNumber(1));
				}

				if ( this.startPoint != null )
				{
					PdfPoint p = IconTree.UnregisterClient(this.startPoint, page);
					L[0] = new PdfCosNumber(p.X);
					L[1] = new PdfCosNumber(p.Y);
				}

				if ( this.endPoint != null )
				{
					PdfPoint p = IconTree.UnregisterClient(this.endPoint, page);
					L[2] = new PdfCosNumber(p.X);
					L[3] = new PdfCosNumber(p.Y);
				}

                double x1 = L.GetElementAsNumber(0);
                double y1 = L.GetElementAsNumber(1);
				double x2 = L.GetElementAsNumber(2);
				double y2 = L.GetElementAsNumber(3);

				double w = this.border.Width;
                UpdateQueue[PdfNames.Rect] = new PdfCosArray(Math.Min(x2,x1)-5.0*w, Math.Min(y2,y1)-5.0*w, Math.Max(x2,x1)+5.0*w, Math.Max(y2,y1)+5.0*w);

				CleanContext(true);
			}
		}

		/// <summary>
		/// Annotation xobject form generator.
		/// </summary>
		internal override void CleanContext(bool update)
		{
			// Returns without touching AP while isInitialization is set.
			if ( isInitialization )
				return;

			// Builds a fresh Form XObject on each call and replaces AP and appearance at the end;
			// nothing from the previous appearance is reused.
			PdfCosStream XObject = new PdfCosStream();
			{
				XObject[PdfNames.Type] = PdfNames.XObject;
				XObject[PdfNames.Subtype] = PdfNames.Form;
				XObject[PdfNames.FormType] = new PdfCosNumber(1);

				PdfCosArray PROCSET = new PdfCosArray();
				PROCSET.Add(PdfNames.PDF);			
				
				PdfCosDictionary Resources = new PdfCosDictionary();
				Resources[PdfNames.ProcSet] = PROCSET;

				String preContent = "";

				// An opacity in [0, 1) adds an ExtGState named /Opacity that sets both CA and ca,
				// and the content begins with "/Opacity gs"; at 1.0, or below zero, no state is
				// added.
				if ( this.Opacity < 1.0 && this.Opacity >= 0 )
				{
					PdfCosDictionaryContainer GS_Dict = new PdfCosDictionaryContainer();
					GS_Dict[PdfNames.Type] = PdfNames.ExtGState;
					GS_Dict[PdfNames.CA] = new PdfCosNumber(this.Opacity);
					GS_Dict[PdfNames.ca] = new PdfCosNumber(this.Opacity);

					PdfCosDictionary ExtGStates = new PdfCosDictionary();
					ExtGStates["/Opacity"] = GS_Dict;

					Resources[PdfNames.ExtGState] = ExtGStates;

					preContent = "/Opacity gs\r\n";
				}
			

				XObject[PdfNames.Resources] = Resources;

				XObject.InternalStream = new PdfBlockStream();
				ControlFactory.UnregisterClient(XObject.InternalStream, preContent);

					PdfStandardRectangle rect = this.AllocateView;
					double width = rect.Width;
					double height = rect.Height;
					int rotate = this.Rotation;
					// For 90 or 270 degrees in either direction, width and height are swapped; a
					// 200 by 50 rectangle gives width 50, height 200, sx 4 and sy 0.25, written
					// with the trailing "0 0" as the operands of cm.
					if ( rotate == 90 || rotate == -90 || rotate == 270 || rotate == -270)
					{
						width = rect.Height;
						height = rect.Width;
						double sx = rect.Width/width;
						double sy = rect.Height/height;
						ControlFactory.EnableClient(XObject.InternalStream, new double[]{sy, 0, 0, sx});
						ControlFactory.UnregisterClient(XObject.InternalStream, "0 0 cm\n");
					}

                    // BBox spans the possibly swapped size, and Matrix comes from
                    // SolutionCollection.EnableClient with the same box and the rotation.
                    double[] matrix =new double[]{0, 0, width, height};
                    XObject[PdfNames.BBox] = new PdfCosArray(matrix);
					double[] rotateArray = SolutionCollection.EnableClient(matrix, rotate);
					XObject[PdfNames.Matrix] = new PdfCosArray(rotateArray);

					double w = border.Width;
					String ends = "";
					// The operator after the line is picked by index: no colors gives "", interior
					// color only gives "f", border color with positive width gives "S", and both
					// give "B".
					String[] endsArray = new String[]{"", "f", "S", "B"};
					int index = 0;
					if ( this.border.Color != null && w > 0.0)
					{
                        // The border color is written only when the width is positive, using
                        // doubleBuffer as scratch space and the flag true; n2 is the number of
                        // components filled.
                        int n2 =this.border.Color.UncheckAssembly(this.doubleBuffer, 0);
						ControlFactory.ConnectDatabase(XObject.InternalStream, this.doubleBuffer, 0, n2, true);
						index = 2;
					}

					if ( this.InteriorColor != null )
					{
                        // The interior color reuses doubleBuffer with the flag false, after the
                        // border color's values have already been written.
                        int n = this.InteriorColor.UncheckAssembly(this.doubleBuffer, 0);
						ControlFactory.ConnectDatabase(XObject.InternalStream, this.doubleBuffer, 0, n, false);
						index++;
					}

					// A zero width writes no w operator.
					if ( w > 0.0 )
					{
                        ControlFactory.EnableClient(XObject.InternalStream, new double[]{w});
						ControlFactory.UnregisterClient(XObject.InternalStream, "w\n");
					}

					PdfCosArray L = UpdateQueue[PdfNames.L] as PdfCosArray;
					if ( L != null )
					{
						if ( L.Length == 4 )
						{
							// Endpoints are shifted by the rectangle's lower-left corner so they
							// fall in the form's own space, whose BBox starts at 0,0.
							PdfPoint p1 = new PdfPoint(L.GetElementAsNumber(0) - rect.LLX, L.GetElementAsNumber(1) - rect.LLY);
							PdfPoint p2 = new PdfPoint(L.GetElementAsNumber(2) - rect.LLX, L.GetElementAsNumber(3) - rect.LLY);
							// Both symbols are drawn as subpaths before the line, and each returns
							// the point where the line should meet it, so the m and l below draw
							// the shaft between those points and the single paint operator paints
							// symbols and shaft together.
							PdfPoint p3 = DrawStartSymbol(XObject.InternalStream, p1, p2);
							PdfPoint p4 = DrawEndSymbol(XObject.InternalStream, p1, p2);
                            ControlFactory.EnableClient(XObject.InternalStream, new double[]{p3.X, p3.Y});
							ControlFactory.UnregisterClient(XObject.InternalStream, "m\n");
                            ControlFactory.EnableClient(XObject.InternalStream, new double[]{p4.X, p4.Y});
							ControlFactory.UnregisterClient(XObject.InternalStream, "l " + endsArray[index] + "\n");
						}
					}

				// The finished content is passed through Filter.Allocate and marked FlateDecode.
				XObject.InternalStream = Filter.Allocate(XObject.InternalStream);
				XObject[PdfNames.Filter] = PdfNames.FlateDecode;
			}

			// The new form becomes the normal appearance under AP, replacing any earlier AP
			// dictionary.
			PdfCosDictionary AP = new PdfCosDictionary();
			AP[PdfNames.N] = XObject;
			UpdateQueue[PdfNames.AP] = AP;

			appearance = new PdfAnnotationAppearance(XObject);
		}

        private PdfPoint DrawStartSymbol(Stream stream, PdfPoint start, PdfPoint end)
		{
			// The start symbol sits at start and faces end; None returns start unchanged, so the
			// shaft begins exactly there.
			PdfLineEndSymbol StartLineSymbol = this.StartLineSymbol;
			PdfPoint lastPoint = null;
			switch(StartLineSymbol)
			{
                case PdfLineEndSymbol.None:
                    lastPoint = start;
                    break;
                case PdfLineEndSymbol.Circle:
					lastPoint = DrawCircle(stream, start, end);
					break;
				case PdfLineEndSymbol.ClosedArrow:
					lastPoint = DrawArrow(stream, start, end, false);
					break;
				case PdfLineEndSymbol.OpenArrow:
					lastPoint = DrawArrow(stream, start, end, true);
					break;
			}

			return lastPoint;
		}

        private PdfPoint DrawEndSymbol(Stream stream, PdfPoint start, PdfPoint end)
		{
			// The arguments are swapped so the symbol sits at end and faces start.
			PdfLineEndSymbol EndLineSymbol = this.EndLineSymbol;
			PdfPoint lastPoint = null;
			switch(EndLineSymbol)
			{
                case PdfLineEndSymbol.None:
                    lastPoint = end;
                    break;
                case PdfLineEndSymbol.Circle:
					lastPoint = DrawCircle(stream, end, start);
					break;
				case PdfLineEndSymbol.ClosedArrow:
					lastPoint = DrawArrow(stream, end, start, false);
					break;
				case PdfLineEndSymbol.OpenArrow:
					lastPoint = DrawArrow(stream, end, start, true);
					break;
			}
			
			return lastPoint;
		}

        private PdfPoint DrawArrow(Stream stream, PdfPoint tip, PdfPoint other, bool open)
		{
			double w = this.border.Width;
			// The head length is a third of the line length, capped at five border widths: tip
			// 0,0, other 30,0 and width 1 give min(10, 5) = 5.
			double headLength = Math.Min(Math.Sqrt((tip.X-other.X)*(tip.X-other.X)+(tip.Y-other.Y)*(tip.Y-other.Y))/3.0, w*5.0);
			// The angle takes other minus tip for x and tip minus other for y, so cos x and minus
			// sin x point from the tip toward the other end; in the example x = 0 and p1 = 5,0,
			// the centre of the head's base.
			double x = Math.Atan2(tip.Y-other.Y, other.X-tip.X);
			double p1X = tip.X + headLength*Math.Cos(x);
			double p1Y = tip.Y - headLength*Math.Sin(x);
			// p2 and p3 lie half a head length to either side of p1, perpendicular to the line:
			// 5,-2.5 and 5,2.5 in the example.
			double p2X = p1X - headLength/2.0*Math.Sin(x);
			double p2Y = p1Y - headLength/2.0*Math.Cos(x);
			double p3X = p1X + headLength/2.0*Math.Sin(x);
			double p3Y = p1Y + headLength/2.0*Math.Cos(x);

			ControlFactory.EnableClient(stream, new double[]{p2X, p2Y});
			ControlFactory.UnregisterClient(stream, "m ");
			ControlFactory.EnableClient(stream, new double[]{tip.X, tip.Y});
			ControlFactory.UnregisterClient(stream, "l ");
			ControlFactory.EnableClient(stream, new double[]{p3X, p3Y});
			ControlFactory.UnregisterClient(stream, "l ");
			// A closed arrow closes its triangle with h and returns p1, so the shaft starts at the
			// base; an open arrow returns the tip, so the shaft runs all the way to it.
			if ( !open )
				ControlFactory.UnregisterClient(stream, "h ");
			
			if ( !open )
				return new PdfPoint(p1X, p1Y);

			return tip;
		}

        private PdfPoint DrawCircle(Stream stream, PdfPoint center, PdfPoint other)
		{
			double w = this.border.Width;
			// The radius is a third of the line length, capped at three border widths: center 0,0,
			// other 30,0 and width 2 give min(10, 6) = 6.
			double r = Math.Min(Math.Sqrt((center.X - other.X)*(center.X - other.X) + (center.Y - other.Y)*(center.Y - other.Y))/3.0, w*3.0);
			double x = Math.Atan2(center.Y - other.Y, other.X - center.X);
			double px = center.X + r*Math.Cos(x);
			double py = center.Y - r*Math.Sin(x);
			// k scales the control-point offsets of the four cubic curves, which run
			// counter-clockwise from the rightmost point through the top, left and bottom and back
			// to the start.
			double k = 0.552299976348877;
			
			ControlFactory.EnableClient(stream, new double[]{center.X + r, center.Y});
			ControlFactory.UnregisterClient(stream, "m\n");
			ControlFactory.EnableClient(stream, new double[]{center.X + r, center.Y + r*k, center.X + r*k, center.Y + r, center.X, center.Y + r});
			ControlFactory.UnregisterClient(stream, "c\n");
			ControlFactory.EnableClient(stream, new double[]{center.X - r*k, center.Y + r, center.X - r, center.Y + r*k, center.X - r, center.Y});
			ControlFactory.UnregisterClient(stream, "c\n");
			ControlFactory.EnableClient(stream, new double[]{center.X - r, center.Y - r*k, center.X - r*k, center.Y - r, center.X, center.Y - r});
			ControlFactory.UnregisterClient(stream, "c\n");
			ControlFactory.EnableClient(stream, new double[]{center.X + r*k, center.Y - r, center.X + r, center.Y - r*k, center.X + r, center.Y});
			ControlFactory.UnregisterClient(stream, "c\n");
			// Returns the point on the circle that faces the other end, 6,0 in the example, so the
			// shaft starts at the circle's edge and not at its centre.
			return new PdfPoint(px, py);
		}
        /// <summary>
        /// Writes start element of the annotation XFDF.
        /// </summary>
        /// <returns>Returns true if successful. Otherwise, false.</returns>
        protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
        {
            xtw.WriteStartElement("line");

            return true;
        }

        /// <summary>
        /// Writes local attributes of the annotation to XFDF.
        /// </summary>
        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            // Colors are exported through ToRgbColor, so gray and CMYK values are converted to
            // RGB; a missing color is omitted.
            PdfColor color = this.border.Color;
            if (color != null)
                xtw.WriteAttributeString("color", color.ToRgbColor().CleanServer());

            PdfColor interiorcolor = this.InteriorColor;
            if (interiorcolor != null)
                xtw.WriteAttributeString("interior-color", interiorcolor.ToRgbColor().CleanServer());

            xtw.WriteAttributeString("width", String.Format(CultureInfo.InvariantCulture, "{0:######}", this.border.Width));

            PdfCosArray L = UpdateQueue[PdfNames.L] as PdfCosArray;
            if (L != null)
            {
                if (L.Length == 4)
                {
                    // Coordinates come straight from L and are rounded to whole numbers by "0", so
                    // 10.6,20.4 becomes "11,20"; without a four-entry L, start and end are
                    // omitted.
                    xtw.WriteAttributeString("start", String.Format(CultureInfo.InvariantCulture, "{0:0},{1:0}", L.GetElementAsNumber(0), L.GetElementAsNumber(1)));
                    xtw.WriteAttributeString("end", String.Format(CultureInfo.InvariantCulture, "{0:0},{1:0}", L.GetElementAsNumber(2), L.GetElementAsNumber(3)));
                }
            }

            // head and tail carry the enum names, which AddConfig parses back with Enum.TryParse.
            xtw.WriteAttributeString("head", this.StartLineSymbol.ToString());
            xtw.WriteAttributeString("tail", this.EndLineSymbol.ToString());
        }

        internal override void AddConfig(XmlNode node, XmlNameCache nameCache)
        {
            // Reads back the attributes that WriteXFDFAttributes writes, after the base attributes
            // are handled.
            base.AddConfig(node, nameCache);

            string value;
            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out value))
                this.border.Color = PdfRgbColor.EnableXmlFile(value);

            // Setting InteriorColor through its setter also rebuilds the appearance.
            if (node.Attributes.TryGetValue(nameCache.GetName("interior-color"), out value))
                        this.InteriorColor = PdfRgbColor.EnableXmlFile(value);

            if (node.Attributes.TryGetValue(nameCache.GetName("width"), out value))
            {
                Double tmp;
                // TryParse leaves tmp at zero when the text does not parse, so an unreadable width
                // sets the border width to 0.
                bool foo = Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out tmp);
                this.border.Width = tmp;
            }

            if (node.Attributes.TryGetValue(nameCache.GetName("start"), out value))
            {
                // The value is expected as "x,y". Empty pieces are kept, and each reads as zero.
                String[] startarray = value.Split(new Char[] { ',' }, StringSplitOptions.None);
                Double start_x;
                Double start_y;
                Double.TryParse(startarray[0], NumberStyles.Float, CultureInfo.InvariantCulture, out start_x);
                Double.TryParse(startarray[1], NumberStyles.Float, CultureInfo.InvariantCulture, out start_y);

                // Start coordinates go straight into L[0] and L[1], with no page conversion and no
                // Rect or appearance update.
                PdfCosArray L = this.UpdateQueue[PdfNames.L] as PdfCosArray;
                L[0] = new PdfCosNumber(start_x);
                L[1] = new PdfCosNumber(start_y);
            }

            if (node.Attributes.TryGetValue(nameCache.GetName("end"), out value))
            {
                string[] endarray = value.Split(new Char[] { ',' }, StringSplitOptions.None);
                Double end_x;
                Double end_y;
                bool foo = Double.TryParse(endarray[0], NumberStyles.Float, CultureInfo.InvariantCulture, out end_x);
                foo = Double.TryParse(endarray[1], NumberStyles.Float, CultureInfo.InvariantCulture, out end_y);

                // End coordinates are written the same way, into L[2] and L[3].
                PdfCosArray L = this.UpdateQueue[PdfNames.L] as PdfCosArray;
                L[2] = new PdfCosNumber(end_x);
                L[3] = new PdfCosNumber(end_y);
            }

            
            if (node.Attributes.TryGetValue(nameCache.GetName("head"), out value))
            {
    			PdfLineEndSymbol startSymbol;
                // An unknown name leaves the symbol unchanged; a recognized one goes through the
                // setter, which writes LE and rebuilds the appearance.
                if (Enum.TryParse<PdfLineEndSymbol>(value, out startSymbol))
                    this.StartLineSymbol = startSymbol;
            }

			if (node.Attributes.TryGetValue(nameCache.GetName("tail"), out value))
			{
				PdfLineEndSymbol startSymbol;
				// The tail name sets EndLineSymbol in the same way.
				if (Enum.TryParse<PdfLineEndSymbol>(value, out startSymbol))
					this.EndLineSymbol = startSymbol;
			}
        }
    }
}
