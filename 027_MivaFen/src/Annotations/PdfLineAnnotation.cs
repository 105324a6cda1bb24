/*
 * Maintains a PDF line annotation whose L, Rect, IC, LE and BS dictionary entries describe the
 * line, and rebuilds a normal appearance stream whenever a drawing property changes. The
 * user-space start and end points are cached in fields and written to L only while the annotation
 * has a page. Each write recomputes Rect as the line's bounding box padded by five border widths,
 * then calls ToggleAssembly. ToggleAssembly draws the end symbols, which can shorten the line, and
 * then the line itself into a Flate-encoded form XObject. The XFDF members write and read the same
 * entries as attributes of a "line" element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Mono;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a line annotation.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A line annotation (PDF 1.3) display a single straight line on the page. 
	/// If a line annotation does not include an AP entry, a viewer application should create the line's visible appearance dynamically 
	/// when the annotation is opened (see PDFReference15_v6.pdf - 8.4.5 Annotation Types, page 693).
	/// </para>
	/// </remarks>
	public class PdfLineAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Style entry backed by the BS dictionary; its Width sets the Rect padding, the arrow and
		/// circle sizes and the stroke width, so every method that draws or pads reads it and it is
		/// never left null by the constructors.
		/// </summary>
		private PdfAnnotationBorder border;

		/// <summary>
		/// User-space start point given by the caller, or refreshed from L by the StartPoint getter
		/// when a page is set; null until then on an annotation built from scratch.
		/// </summary>
		private PdfPoint startPoint;

		/// <summary>
		/// User-space end point, kept in the same way as startPoint but from the last two L
		/// entries.
		/// </summary>
		private PdfPoint endPoint;

		/// <summary>
		/// Initializes new instance of the <see cref="MivaFen.Annotations.PdfLineAnnotation"/> class.
		/// </summary>
		public PdfLineAnnotation()
		{
			// set annotation dictionary values		
			this.annotationDictionary[PdfNames.Subtype] = PdfNames.Line;
			// Three C components give an RGB border colour of full red with no green or blue.
			this.annotationDictionary[PdfNames.C] = new PdfCosArray(1, 0, 0);
			// This placeholder is replaced with the padded bounding box once points are applied
			// through StartPoint, EndPoint or OnPageUpdated.
			this.annotationDictionary[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1); // default rectangle. will be adjusted in VisualRectangle setter.
			this.annotationDictionary[PdfNames.L] = new PdfCosArray(0, 0, 1, 1); // default line. adjusted in when StartPoint and EndPoint are set.

			this.annotationType = PdfAnnotationType.Line;

			// The border must exist before ToggleAssembly runs below, because the appearance code
			// reads border.Width and border.Color.
			this.border = new PdfAnnotationBorder();
			this.border.Owner = this;

			// Builds an initial appearance so a new annotation has an AP entry even before any
			// point is set; it is skipped while isInitialization is true.
			this.ToggleAssembly(true);
		}

		/// <summary>
		/// Wraps an existing annotation dictionary, such as one read from a file, and builds no
		/// appearance, so any AP already in the dictionary is left as it is.
		/// </summary>
		internal PdfLineAnnotation(PdfCosDictionary dictionary) : base(dictionary)
		{
			this.annotationType = PdfAnnotationType.Line;

			// When BS is missing or is not a dictionary, the cast gives null and a default border
			// is used, so that Owner is always set on a non-null border.
			PdfCosDictionary borderDictionary = this.annotationDictionary[PdfNames.BS] as PdfCosDictionary;
			// The border is read from BS when present. Otherwise a default border is created, since
			// members that read border.Width depend on it being set.
			if (borderDictionary != null || this.annotationDictionary[PdfNames.C] != null)
            {
				this.border = borderDictionary != null ? new PdfAnnotationBorder(borderDictionary) : new PdfAnnotationBorder();
				this.border.Owner = this;
            }
			else
			{
				this.border = new PdfAnnotationBorder();
				this.border.Owner = this;
			}
		}

		/// <summary>
		/// Gets or sets Annotation interior color.
		/// </summary>
		public PdfColor InteriorColor
		{
			// Builds a new colour object on each call from the IC array; it returns null when IC
			// is absent or has a component count other than 1, 3 or 4.
			get
			{
				PdfColor color = null;
				PdfCosArray icArray = this.annotationDictionary[PdfNames.IC] as PdfCosArray;
				if (icArray != null)
				{
					double[] colors = icArray.ToArray();
					switch (colors.Length)
					{
						case 1:
							color = new PdfGrayColor(colors[0]);
							break;
						case 3:
							// RGB components in 0..1 are scaled to bytes and rounded half up, e.g.
							// 0.5 gives 0.5 * 255 + 0.5 = 128.
							color = new PdfRgbColor((byte)(colors[0] * 255 + 0.5), (byte)(colors[1] * 255 + 0.5), (byte)(colors[2] * 255 + 0.5));
							break;
						case 4:
							color = new PdfCmykColor(colors[0], colors[1], colors[2], colors[3]);
							break;
					}
				}
				return color;
			}
			set
			{
				// Reference comparison against a freshly built getter result, so setting null when
				// IC is already absent does nothing and does not rebuild the appearance.
				if ((object)this.InteriorColor != (object)value)
				{
					if (value != null)
					{
						// IC accepts only 1, 3 or 4 components, so only gray, RGB and CMYK colours
						// can be stored; any other colour space throws before the dictionary
						// changes.
						if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						{
							throw new ArgumentOutOfRangeException("value", "Color space must be grayscale, rgb or cmyk.");
						}

						double[] colorValues = value.ToArray();
						this.annotationDictionary[PdfNames.IC] = new PdfCosArray(colorValues);
					}
					else
					{
						// Assigning null through the indexer clears the interior colour, after
						// which the getter returns null and ToggleAssembly paints no fill.
						this.annotationDictionary[PdfNames.IC] = null;
					}
					this.ToggleAssembly(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets annotation border.
		/// </summary>
		/// <remarks>
		/// <para>Border has color repeated 3 times (once for each gun) used in visualisation of annotation border.</para>
		/// <para>If color is null, then annotation dictionary should have border with width 0.</para>
		/// </remarks>
		public PdfAnnotationBorder Line
		{
			get
			{
				return this.border;
			}

			set
			{
				// The field is replaced even for null, so any later member that reads border.Width
				// would then fail.
				this.border = value;

				if (this.border != null)
				{
					// The border's own dictionary becomes the BS entry, so later changes made
					// through the border object are written into the annotation.
					this.annotationDictionary[PdfNames.BS] = this.border.Dictionary;
					this.border.Owner = this;

					this.ToggleAssembly(true);
				}
				else
				{
					// Null does not call ToggleAssembly, so the current appearance stays until
					// another property change rebuilds it.
					this.annotationDictionary.FindDeployment("BS");
				}
			}
		}

		/// <summary>
		/// Gets or sets a symbol to be drawn at the starting point of the line.
		/// </summary>
		public PdfLineEndSymbol StartLineSymbol
		{
			get
			{
				PdfLineEndSymbol symbol = PdfLineEndSymbol.None;
				// LE is read through DeleteIcon, while the setter reads it through the indexer;
				// element 0 holds the start style.
				PdfCosArray leArray = this.annotationDictionary.DeleteIcon("LE", null);
				if (leArray != null)
				{
					// Unrecognised style names, such as other line-ending names, fall through and
					// are reported as None.
					string lineEndingStyle = (leArray[0] as PdfCosName).Value;
					if (lineEndingStyle == "None")
					{
						symbol = PdfLineEndSymbol.None;
					}
					else if (lineEndingStyle == "Circle")
					{
						symbol = PdfLineEndSymbol.Circle;
					}
					else if (lineEndingStyle == "ClosedArrow")
					{
						symbol = PdfLineEndSymbol.ClosedArrow;
					}
					else if (lineEndingStyle == "OpenArrow")
					{
						symbol = PdfLineEndSymbol.OpenArrow;
					}
				}
				return symbol;
			}
			set
			{
				// Setting the value already reported by the getter changes nothing and does not
				// rebuild the appearance.
				if (value != this.StartLineSymbol)
				{
					// A missing LE array is created as two None names, so setting one end leaves
					// the other end plain.
					PdfCosArray le = this.annotationDictionary[PdfNames.LE] as PdfCosArray;
					if (le == null)
					{
						le = new PdfCosArray();
						le.Add(new PdfCosName("None"));
						le.Add(new PdfCosName("None"));
						this.annotationDictionary[PdfNames.LE] = le;
					}

					// The enum name becomes the PDF name, e.g. ClosedArrow is stored as
					// /ClosedArrow, which the getter maps back.
					le[0] = new PdfCosName("" + value.ToString());
					this.ToggleAssembly(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a symbol to be drawn at the ending point of the line.
		/// </summary>
		public PdfLineEndSymbol EndLineSymbol
		{
			get
			{
				PdfLineEndSymbol symbol = PdfLineEndSymbol.None;
				// Uses the same lookup as StartLineSymbol, but element 1 holds the end style.
				PdfCosArray leArray = this.annotationDictionary.DeleteIcon("LE", null);
				if (leArray != null)
				{
					string lineEndingStyle = (leArray[1] as PdfCosName).Value;
					if (lineEndingStyle == "None")
					{
						symbol = PdfLineEndSymbol.None;
					}
					else if (lineEndingStyle == "Circle")
					{
						symbol = PdfLineEndSymbol.Circle;
					}
					else if (lineEndingStyle == "ClosedArrow")
					{
						symbol = PdfLineEndSymbol.ClosedArrow;
					}
					else if (lineEndingStyle == "OpenArrow")
					{
						symbol = PdfLineEndSymbol.OpenArrow;
					}
				}
				return symbol;
			}
			set
			{
				// Same rules as StartLineSymbol's setter, with both ends stored in the shared LE
				// array.
				if (value != this.EndLineSymbol)
				{
					PdfCosArray le = this.annotationDictionary[PdfNames.LE] as PdfCosArray;
					if (le == null)
					{
						le = new PdfCosArray();
						le.Add(new PdfCosName("None"));
						le.Add(new PdfCosName("None"));
						this.annotationDictionary[PdfNames.LE] = le;
					}

					// Only index 1 is replaced, so a start style set earlier is kept.
					le[1] = new PdfCosName("" + value.ToString());
					this.ToggleAssembly(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets visual rectangle of the annotation.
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

				// The move is the offset between the new and current top-left corners, e.g. left
				// 50 → 60 and top 100 → 90 give deltaX 10 and deltaY -10; the rectangle's size is
				// ignored.
				double deltaX = value.Left - this.VisualRectangle.Left;
				double deltaY = value.Top - this.VisualRectangle.Top;

				if (this.startPoint != null)
                {
					this.startPoint.X += deltaX;
					this.startPoint.Y += deltaY;
				}
				if (this.endPoint != null)
				{
					this.endPoint.X += deltaX;
					this.endPoint.Y += deltaY;
				}

				// adjust points
				// default line if someone removed it. shouldn't happen
				PdfCosArray points = this.annotationDictionary[PdfNames.L] as PdfCosArray;
				// The shift is applied to this 0,0,1,1 line when L is missing or does not hold
				// four numbers.
				if (points == null || points.Length != 4)
				{
					points = new PdfCosArray();
					points.Add(new PdfCosNumber(0));
					points.Add(new PdfCosNumber(0));
					points.Add(new PdfCosNumber(1));
					points.Add(new PdfCosNumber(1));
				}
				// Each L coordinate is shifted by the same delta, so the line keeps its length and
				// direction.
				double newX1 = points.GetElementAsNumber(0) + deltaX;
				points[0] = new PdfCosNumber(newX1);
				double newY1 = points.GetElementAsNumber(1) + deltaY;
				points[1] = new PdfCosNumber(newY1);
				double newX2 = points.GetElementAsNumber(2) + deltaX;
				points[2] = new PdfCosNumber(newX2);
				double newY2 = points.GetElementAsNumber(3) + deltaY;
				points[3] = new PdfCosNumber(newY2);

				// adjust visual rectangle
				double borderWidth = this.border.Width;
				// Rect is rebuilt from the moved line rather than taken from value, e.g. points
				// (10,20)-(110,60) with border width 2 give [0 10 120 70].
				this.annotationDictionary[PdfNames.Rect] = new PdfCosArray(Math.Min(newX2, newX1) - 5 * borderWidth, Math.Min(newY2, newY1) - 5 * borderWidth,
					Math.Max(newX2, newX1) + 5 * borderWidth, Math.Max(newY2, newY1) + 5 * borderWidth);
			}
		}

		/// <summary>
		/// Gets or sets the starting point of the line in user space. 
		/// </summary>
		public PdfPoint StartPoint
		{
			get
			{
				PdfCosArray points = this.annotationDictionary[PdfNames.L] as PdfCosArray;
				if (points != null)
				{
					if (points.Length == 4)
					{
						// Without a page the getter returns the cached field unchanged, which is
						// null on a new annotation until a point is set.
						if (this.page != null)
						{
							this.startPoint = new PdfPoint();
							this.startPoint.X = points.GetElementAsNumber(0);
							this.startPoint.Y = points.GetElementAsNumber(1);
							// The L coordinates are passed through PathQueue.BatchBuildTeltanex
							// with the page before being returned, so the getter may report
							// different numbers than L stores.
							this.startPoint = PathQueue.BatchBuildTeltanex(this.startPoint, this.Page);
						}
					}
				}

				return this.startPoint;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("StartPoint");
				}

				// The point is cached even without a page, so OnPageUpdated can apply it once the
				// annotation is added to a page.
				this.startPoint = value;

				// adjust points if annotation is added to the page 
				if (this.page != null)
				{
					// Only the first two L entries change; the end coordinates already in L are
					// kept.
					PdfCosArray points = this.annotationDictionary[PdfNames.L] as PdfCosArray;
					// default line if someone removed it. shouldn't happen
					if (points == null || points.Length != 4)
					{
						points = new PdfCosArray();
						points.Add(new PdfCosNumber(0));
						points.Add(new PdfCosNumber(0));
						points.Add(new PdfCosNumber(1));
						points.Add(new PdfCosNumber(1));
					}

					// adjust deviced rectangle based on the new points coordinates
					PdfPoint point = PathQueue.CloneDirectory(this.startPoint, this.Page);
					points[0] = new PdfCosNumber(point.X);
					points[1] = new PdfCosNumber(point.Y);

					// adjust deviced rectangle based on the new points coordinates
					double x2 = points.GetElementAsNumber(2);
					double y2 = points.GetElementAsNumber(3);
					double borderWidth = this.border.Width;
					// Rect is the line's bounding box padded by five border widths on every side.
					this.annotationDictionary[PdfNames.Rect] = new PdfCosArray(Math.Min(point.X, x2) - 5 * borderWidth, Math.Min(point.Y, y2) - 5 * borderWidth,
						Math.Max(point.X, x2) + 5 * borderWidth, Math.Max(point.Y, y2) + 5 * borderWidth);

					// Rebuilds the appearance so the drawing matches the new L and Rect.
					this.ToggleAssembly(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ending point of the line in user space. 
		/// </summary>
		public PdfPoint EndPoint
		{
			get
			{
				PdfCosArray points = this.annotationDictionary[PdfNames.L] as PdfCosArray;
				if (points != null)
				{
					if (points.Length == 4)
					{
						// Unlike StartPoint, this checks the Page property rather than the page
						// field.
						if (this.Page != null)
						{
							this.endPoint = new PdfPoint(points.GetElementAsNumber(2), points.GetElementAsNumber(3));
							this.endPoint = PathQueue.BatchBuildTeltanex(this.endPoint, this.Page);
						}
					}
				}

				return this.endPoint;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("EndPoint");
				}

				// Cached before the page check, as in StartPoint, so SetPoints or OnPageUpdated
				// can write it later.
				this.endPoint = value;

				// adjust points if annotation is added to the page 
				if (this.page != null)
				{
					PdfCosArray points = this.annotationDictionary[PdfNames.L] as PdfCosArray;
					// default line if someone removed it. shouldn't happen
					if (points == null || points.Length != 4)
					{
						points = new PdfCosArray();
						points.Add(new PdfCosNumber(0));
						points.Add(new PdfCosNumber(0));
						points.Add(new PdfCosNumber(1));
						points.Add(new PdfCosNumber(1));
					}

					// adjust deviced rectangle based on the new points coordinates
					PdfPoint point = PathQueue.CloneDirectory(this.endPoint, this.page);
					points[2] = new PdfCosNumber(point.X);
					points[3] = new PdfCosNumber(point.Y);

					// adjust deviced rectangle based on the new points coordinates
					double x2 = points.GetElementAsNumber(0);
					double y2 = points.GetElementAsNumber(1);
					double borderWidth = this.border.Width;
					this.annotationDictionary[PdfNames.Rect] = new PdfCosArray(Math.Min(point.X, x2) - 5 * borderWidth, Math.Min(point.Y, y2) - 5 * borderWidth,
						Math.Max(point.X, x2) + 5 * borderWidth, Math.Max(point.Y, y2) + 5 * borderWidth);

					this.ToggleAssembly(true);
				}
			}
		}

		/// <summary>
		/// Sets the points of the line, starting and ending, in user space.
		/// </summary>
		/// <param name="start">Line starting point.</param>
		/// <param name="end">Line ending point.</param>
		public void SetPoints(PdfPoint start, PdfPoint end)
		{
			if (start == null)
			{
				throw new ArgumentNullException("start");
			}
			if (end == null)
			{
				throw new ArgumentNullException("end");
			}

			// Both points are cached before anything is written, so L and Rect are updated once
			// for the pair instead of once per point.
			this.startPoint = start;
			this.endPoint = end;

			// adjust points if annotation is added to the page 
			if (this.page != null)
			{
				// Uses the same path that runs when the page changes, which writes both points,
				// Rect and the appearance together.
				this.OnPageUpdated(this.page);
			}
		}

		/// <summary>
		/// Writes the cached points into L for the given page and then refreshes Rect and the
		/// appearance; it does nothing when neither point has been set.
		/// </summary>
		protected override void OnPageUpdated(PdfPage page)
		{
			// adjust deviced rectangle based on the new points coordinates
			if (this.startPoint != null || this.endPoint != null)
			{
				PdfCosArray points = this.annotationDictionary[PdfNames.L] as PdfCosArray;
				// default line if someone removed it. shouldn't happen
				if (points == null || points.Length != 4)
				{
					points = new PdfCosArray();
					points.Add(new PdfCosNumber(0));
					points.Add(new PdfCosNumber(0));
					points.Add(new PdfCosNumber(1));
					points.Add(new PdfCosNumber(1));
				}

				// adjust deviced rectangle based on the new points coordinates
				if (this.startPoint != null)
				{
					// Each cached point is converted with the page passed in, and a point still
					// null keeps its current L coordinates.
					PdfPoint start = PathQueue.CloneDirectory(this.startPoint, page);
					points[0] = new PdfCosNumber(start.X);
					points[1] = new PdfCosNumber(start.Y);
				}
				if (this.endPoint != null)
				{
					PdfPoint end = PathQueue.CloneDirectory(this.endPoint, page);
					points[2] = new PdfCosNumber(end.X);
					points[3] = new PdfCosNumber(end.Y);
				}

				// adjust deviced rectangle based on the new points coordinates
				double x1 = points.GetElementAsNumber(0);
				double y1 = points.GetElementAsNumber(1);
				double x2 = points.GetElementAsNumber(2);
				double y2 = points.GetElementAsNumber(3);
				double borderWidth = this.border.Width;

				// Same padding rule as the point setters: five border widths around the line's
				// bounding box.
				this.annotationDictionary[PdfNames.Rect] = new PdfCosArray(Math.Min(x2, x1) - 5 * borderWidth, Math.Min(y2, y1) - 5 * borderWidth,
					Math.Max(x2, x1) + 5 * borderWidth, Math.Max(y2, y1) + 5 * borderWidth);

				this.ToggleAssembly(true);
			}
		}

		/// <summary>
		/// Rebuilds the normal appearance: a form XObject that sets opacity, colours and line
		/// width, draws the end symbols and then the line, and is stored as AP /N and in the
		/// appearance field.
		/// </summary>
		internal override void ToggleAssembly(bool recursive)
		{
			// During initialization no stream is built, so the AP entry keeps whatever it held
			// before.
			if (this.isInitialization)
			{
				return;
			}

			PdfCosStream apStream = new PdfCosStream();
			apStream[PdfNames.Type] = PdfNames.XObject;
			apStream[PdfNames.Subtype] = PdfNames.Form;
			apStream[PdfNames.FormType] = new PdfCosNumber(1);

			// must have resource. prevents acrobat to wait till stream is decompressed. any of the procsets that are filled with content are ok.
			// according to program PDF conversion, acrobat maybe has cashed procsets and does not wait for stream decompression.
			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);

			PdfCosDictionary resourceDictionary = new PdfCosDictionary();
			resourceDictionary[PdfNames.ProcSet] = procSet;

			// A graphics state is added only for opacity from 0 up to but not including 1; at 1
			// the command stays empty and no ExtGState resource is written.
			string opacityCommand = "";
			if (this.Opacity < 1 && this.Opacity >= 0)
			{
				PdfCosDictionaryContainer dic = new PdfCosDictionaryContainer();
				dic[PdfNames.Type] = PdfNames.ExtGState;
				dic[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				dic[PdfNames.ca] = new PdfCosNumber(this.Opacity);

				PdfCosDictionary graphicStates = new PdfCosDictionary();
				graphicStates["_0"] = dic;

				resourceDictionary[PdfNames.ExtGState] = graphicStates;
				opacityCommand = "/_0 gs";
			}

			apStream[PdfNames.Resources] = resourceDictionary;

			apStream.InternalStream = new PdfBlockStream();

			// The opacity command, possibly empty, is written before any colour or path, so the
			// "/_0 gs" operator applies to everything drawn after it.
			BookmarkInvoker.CloneDirectory(apStream.InternalStream, opacityCommand);

			// Rect-based rectangle whose LLX and LLY later become the origin of the stream's
			// coordinates.
			PdfStandardRectangle visualRectangle = this.ResolveQueue;

			double width = visualRectangle.Width;
			double height = visualRectangle.Height;

			// For quarter turns width and height swap and a cm scale is written, e.g. a 100 x 40
			// rectangle gives width 40, height 100, sx 2.5, sy 0.4 and the matrix [0.4 0 0 2.5 0
			// 0].
			if (this.Rotation == 90 || this.Rotation == -90 || this.Rotation == 270 || this.Rotation == -270)
			{
				width = visualRectangle.Height;
				height = visualRectangle.Width;

				double sx = visualRectangle.Width / width;
				double sy = visualRectangle.Height / height;

				BookmarkInvoker.Register((Stream)apStream.InternalStream, new[] { sy, 0, 0, sx, 0, 0 });
				BookmarkInvoker.CloneDirectory(apStream.InternalStream, "cm");
			}

			// BBox starts at the origin because all drawn coordinates are made relative to the
			// rectangle's lower-left corner.
			double[] boundingBox = new double[] { 0, 0, width, height };
			apStream[PdfNames.BBox] = new PdfCosArray(boundingBox);

			// The form Matrix is derived from the bounding box and the Rotation value by
			// VectorLoader.Register.
			double[] matrix = VectorLoader.Register(boundingBox, this.Rotation);
			apStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			double borderWidth = this.border.Width;
			// borderStyle indexes this table: 0 no colour, 1 interior only (" W n", clip with no
			// painting), 2 border only (" S", stroke), 3 both (" h B*", close, fill and stroke
			// with the even-odd rule).
			string[] borderWord = new string[] { "", " W n", " S", " h B*" };

			int borderStyle = 0;

			// A border colour counts only with a positive width, so a zero-width border adds no
			// stroke even when it has a colour.
			if (this.border.Color != null && borderWidth > 0)
			{
				// The border colour's components go into the shared doubleBuffer and the returned
				// count says how many to write; the flag passed next is true for the border colour
				// and false for the interior colour.
				var count = this.border.Color.DisableDevice(this.doubleBuffer, 0);
				BookmarkInvoker.BatchBuildTeltanex(apStream.InternalStream, this.doubleBuffer, 0, count, true);
				borderStyle = 2;
			}

			// Adds 1 to the style index, e.g. a border plus an interior colour gives 2 + 1 = 3.
			if (this.InteriorColor != null)
			{
				var count = this.InteriorColor.DisableDevice(this.doubleBuffer, 0);

				BookmarkInvoker.BatchBuildTeltanex(apStream.InternalStream, this.doubleBuffer, 0, count, false);
				borderStyle++;
			}

			// The w operator is written only for positive widths.
			if (borderWidth > 0)
			{
				BookmarkInvoker.Register((Stream)apStream.InternalStream, new double[] { borderWidth});

				BookmarkInvoker.CloneDirectory(apStream.InternalStream, "w");
			}

			PdfCosArray points = (this.annotationDictionary[PdfNames.L] as PdfCosArray);
			if (points != null)
			{
				if (points.Length == 4)
				{
					// L is in page space, so subtracting the rectangle's lower-left corner puts
					// the line inside the 0..width, 0..height box.
					var x1 = points.GetElementAsNumber(0) - visualRectangle.LLX;
					var y1 = points.GetElementAsNumber(1) - visualRectangle.LLY;
					var x2 = points.GetElementAsNumber(2) - visualRectangle.LLX;
					var y2 = points.GetElementAsNumber(3) - visualRectangle.LLY;
					PdfPoint startP = new PdfPoint(x1, y1);
					PdfPoint endP = new PdfPoint(x2, y2);

					// there is a possibility of change of the start and the end points
					PdfPoint startPoint = this.DrawStartSymbol(apStream.InternalStream, startP, endP);
					PdfPoint endPoint = this.DrawEndSymbol(apStream.InternalStream, startP, endP);

					// line
					BookmarkInvoker.Register((Stream)apStream.InternalStream, new double[] { startPoint.X, startPoint.Y });
					BookmarkInvoker.CloneDirectory(apStream.InternalStream, "m");
					BookmarkInvoker.Register((Stream)apStream.InternalStream, new double[] { endPoint.X, endPoint.Y});
					// With borderStyle 0 nothing follows "l", so the constructed path is not
					// painted.
					BookmarkInvoker.CloneDirectory(apStream.InternalStream, "l" + borderWord[borderStyle] + "\n");
				}
			}

			// The content is passed through Filter.UncheckNode and the stream is marked
			// FlateDecode, which must match how the bytes were produced.
			apStream.InternalStream = Filter.UncheckNode(apStream.InternalStream);
			apStream[PdfNames.Filter] = PdfNames.FlateDecode;

			// A new AP dictionary replaces any existing one, so only the normal (N) appearance
			// remains.
			PdfCosDictionary appearances = new PdfCosDictionary();
			appearances[PdfNames.N] = apStream;
			this.annotationDictionary[PdfNames.AP] = appearances;

			this.appearance = new PdfAnnotationAppearance(apStream);
		}

		/// <summary>
		/// Returns the point where the line should start: the start itself for None and for an open
		/// arrow, or a point moved toward the end for a closed arrow or a circle.
		/// </summary>
		private PdfPoint DrawStartSymbol(Stream strm, PdfPoint start, PdfPoint end)
		{
			PdfLineEndSymbol symbol = this.StartLineSymbol;

			PdfPoint point = null;
			switch (symbol)
			{
				case PdfLineEndSymbol.None:
					point = start;
					break;
				case PdfLineEndSymbol.Circle:
					point = AddCircle(strm, start, end);
					break;
				case PdfLineEndSymbol.ClosedArrow:
					point = AddArrow(strm, start, end, false);
					break;
				case PdfLineEndSymbol.OpenArrow:
					point = AddArrow(strm, start, end, true);
					break;
			}
			return point;
		}

		/// <summary>
		/// The end and start arguments are swapped in every call, so each helper treats the end as
		/// its own tip and draws the symbol facing outward.
		/// </summary>
		private PdfPoint DrawEndSymbol(Stream strm, PdfPoint start, PdfPoint end)
		{
			PdfLineEndSymbol symbol = this.EndLineSymbol;

			PdfPoint point = null;
			switch (symbol)
			{
				case PdfLineEndSymbol.None:
					point = end;
					break;
				case PdfLineEndSymbol.Circle:
					point = AddCircle(strm, end, start);
					break;
				case PdfLineEndSymbol.ClosedArrow:
					point = AddArrow(strm, end, start, false);
					break;
				case PdfLineEndSymbol.OpenArrow:
					point = AddArrow(strm, end, start, true);
					break;
			}
			return point;
		}

		/// <summary>
		/// Draws a two-wing arrow with its tip at start pointing away from end; a closed arrow is
		/// filled and the returned point is its base, while an open arrow returns the tip.
		/// </summary>
		private PdfPoint AddArrow(Stream strm, PdfPoint start, PdfPoint end, bool open)
		{
			double borderWidth = this.border.Width;
			// The arrow length is a third of the line or five border widths, whichever is smaller,
			// e.g. start (0,0), end (30,0) and width 1 give min(10, 5) = 5.
			double length = Math.Min(Math.Sqrt((start.X - end.X) * (start.X - end.X) + (start.Y - end.Y) * (start.Y - end.Y)) / 3, borderWidth * 5);

			// according to the PDF Reference 1.7, page 670 
			// The angle θ of the wings from the line itself shall be between 15° and 30° 
			double angle = Math.Atan2(start.Y - end.Y, end.X - start.X);
			// The sine of angle is subtracted because angle was taken with the y difference
			// reversed, so (x3, y3) lies on the line toward end; for the example angle is 0 and
			// the base is (5,0).
			double x3 = start.X + length * Math.Cos(angle);
			double y3 = start.Y - length * Math.Sin(angle);

			// The wing ends lie half the length to each side of the base, perpendicular to the
			// line; in the example they are (5,-2.5) and (5,2.5).
			double x4 = x3 - (length / 2) * Math.Sin(angle);
			double y4 = y3 - (length / 2) * Math.Cos(angle);
			double x5 = x3 + (length / 2) * Math.Sin(angle);
			double y5 = y3 + (length / 2) * Math.Cos(angle);

			// corner line
			BookmarkInvoker.Register(strm, new double[] { x4, y4 });
			BookmarkInvoker.CloneDirectory(strm, "m");
			BookmarkInvoker.Register(strm, new double[] { start.X, start.Y });
			BookmarkInvoker.CloneDirectory(strm, "l");
			BookmarkInvoker.Register(strm, new double[] { x5, y5 });
			BookmarkInvoker.CloneDirectory(strm, "l");

			// A closed arrow is filled at once with f, which also ends the path before the line
			// begins.
			if (!open)
			{
				BookmarkInvoker.CloneDirectory(strm, " f");
			}

			// An open arrow's wings stay in the current path and are painted by the operator that
			// ends the line.
			if (!open)
			{
				return new PdfPoint(x3, y3);
			}
			else
			{
				return start;
			}
		}

		/// <summary>
		/// Draws a circle centred at start, of radius min(line length / 3, three border widths),
		/// and returns the point where the line meets the circle.
		/// </summary>
		private PdfPoint AddCircle(Stream strm, PdfPoint start, PdfPoint end)
		{
			double borderWidth = this.border.Width;
			// e.g. start (0,0), end (0,30) and width 2 give a radius of min(10, 6) = 6.
			double length = Math.Min(Math.Sqrt((start.X - end.X) * (start.X - end.X) + (start.Y - end.Y) * (start.Y - end.Y)) / 3, borderWidth * 3);

			double angle = Math.Atan2(start.Y - end.Y, end.X - start.X);
			// The returned point lies one radius along the line toward end; in the example angle
			// is -π/2 and the point is (0,6).
			double x3 = start.X + length * Math.Cos(angle);
			double y3 = start.Y - length * Math.Sin(angle);

			// Each quarter arc places its two control points this fraction of the radius away from
			// its end points along the tangents.
			double magicConstant = 0.552299976348877;
			// circle approximated by Bezier curves
			BookmarkInvoker.Register(strm, new double[] { start.X + length, start.Y });
			BookmarkInvoker.CloneDirectory(strm, "m");

			BookmarkInvoker.Register(strm, new double[] { start.X + length, start.Y + length * magicConstant, start.X + length * magicConstant, start.Y + length, start.X, start.Y + length });
			BookmarkInvoker.CloneDirectory(strm, "c");

			BookmarkInvoker.Register(strm, new double[] { start.X - length * magicConstant, start.Y + length, start.X - length, start.Y + length * magicConstant, start.X - length, start.Y });
			BookmarkInvoker.CloneDirectory(strm, "c");

			BookmarkInvoker.Register(strm, new double[] { start.X - length, start.Y - length * magicConstant, start.X - length * magicConstant, start.Y - length, start.X, start.Y - length });
			BookmarkInvoker.CloneDirectory(strm, "c");

			BookmarkInvoker.Register(strm, new double[] { start.X + length * magicConstant, start.Y - length, start.X + length, start.Y - length * magicConstant, start.X + length, start.Y });
			BookmarkInvoker.CloneDirectory(strm, "c");

			return new PdfPoint(x3, y3);
		}

		/// <summary>
		/// Returns true after opening the element, and the base class writes the attributes into
		/// it.
		/// </summary>
		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("line");
			return true;
		}

		/// <summary>
		/// Writes the base attributes and then the line's own attributes: colours converted to RGB,
		/// border width, L coordinates as "x,y" pairs, and the end symbols as head and tail.
		/// </summary>
		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			PdfColor color = this.border.Color;
			if (color != null)
			{
				xtw.WriteAttributeString("color", color.ToRgbColor().ToXfdf());
			}

			PdfColor interiorColor = this.InteriorColor;
			if (interiorColor != null)
			{
				xtw.WriteAttributeString("interior-color", interiorColor.ToRgbColor().ToXfdf());
			}

			// Invariant culture with at most three decimals, e.g. 1.23456 is written as "1.235"
			// and 2 as "2".
			xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0:0.###}", this.border.Width));

			PdfCosArray points = (this.annotationDictionary[PdfNames.L] as PdfCosArray);
			if (points != null)
			{
				if (points.Length == 4)
				{
					// Coordinates come straight from L in page space, without the conversion used
					// by the StartPoint getter, and are omitted unless L holds four numbers.
					xtw.WriteAttributeString("start", string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###}", points.GetElementAsNumber(0), points.GetElementAsNumber(1)));
					xtw.WriteAttributeString("end", string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###}", points.GetElementAsNumber(2), points.GetElementAsNumber(3)));
				}
			}

			// Enum names such as ClosedArrow are written, which match the names read back from
			// head and tail.
			xtw.WriteAttributeString("head", this.StartLineSymbol.ToString());
			xtw.WriteAttributeString("tail", this.EndLineSymbol.ToString());
		}

		/// <summary>
		/// Reads the attributes written by WriteXFDFAttributes back into the border, IC, L and LE
		/// entries, skipping any attribute that is absent.
		/// </summary>
		internal override void UnregisterActivator(XmlNode dict, XmlNameCache unused)
		{
			base.UnregisterActivator(dict, unused);

			string col;
			// Attribute names are looked up through the XmlNameCache passed in.
			if (dict.Attributes.TryGetValue(unused.GetName("color"), out col))
			{
				this.border.Color = PdfRgbColor.TestAction(col);
			}
			string intColor;
			if (dict.Attributes.TryGetValue(unused.GetName("interior-color"), out intColor))
			{
				this.InteriorColor = PdfRgbColor.TestAction(intColor);
			}

			string width;
			if (dict.Attributes.TryGetValue(unused.GetName("width"), out width))
			{
				double borderWidth;
				// A width that fails to parse leaves borderWidth at 0, and that is still assigned.
				double.TryParse(width, NumberStyles.Float, CultureInfo.InvariantCulture, out borderWidth);
				this.border.Width = borderWidth;
			}

			string start;
			if (dict.Attributes.TryGetValue(unused.GetName("start"), out start))
			{
				// Empty parts are dropped, so "10,,20" still gives two values; each value that
				// fails to parse becomes 0.
				string[] startPoint = start.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				double x1;
				double.TryParse(startPoint[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x1);
				double y1;
				double.TryParse(startPoint[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y1);
				// Values are written into the existing L array in place, without PathQueue
				// conversion and without a call to ToggleAssembly.
				PdfCosArray points = (this.annotationDictionary[PdfNames.L] as PdfCosArray);
				points[0] = new PdfCosNumber(x1);
				points[1] = new PdfCosNumber(y1);
			}
			string end;
			if (dict.Attributes.TryGetValue(unused.GetName("end"), out end))
			{
				string[] endPoint = end.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				double x2;
				double.TryParse(endPoint[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x2);
				double y2;
				double.TryParse(endPoint[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y2);
				PdfCosArray points = (this.annotationDictionary[PdfNames.L] as PdfCosArray);
				points[2] = new PdfCosNumber(x2);
				points[3] = new PdfCosNumber(y2);
			}

			string head;
			if (dict.Attributes.TryGetValue(unused.GetName("head"), out head))
			{
				PdfLineEndSymbol headSymbol;
				// Names that do not parse are ignored and keep the current symbol; a parsed symbol
				// goes through the setter, which rebuilds the appearance when the symbol changes.
				if (Enum.TryParse<PdfLineEndSymbol>(head, out headSymbol))
				{
					this.StartLineSymbol = headSymbol;
				}
			}
			string tail;
			if (dict.Attributes.TryGetValue(unused.GetName("tail"), out tail))
			{
				PdfLineEndSymbol tailSymbol;
				if (Enum.TryParse<PdfLineEndSymbol>(tail, out tailSymbol))
				{
					this.EndLineSymbol = tailSymbol;
				}
			}
		}
	}
}
