/*
 * Models a PDF line annotation. It keeps the two endpoints of the line in the /L array and pads
 * /Rect around them. It also rebuilds a Flate-compressed Form XObject as the normal appearance
 * (/AP /N) through ToggleStream, which the colour, end-symbol and point setters call after a
 * change. Points set before the annotation has a page are held in two cached fields. OnPageUpdated
 * writes them into /L once a page exists, converting them through PdfPointConverter. ToggleStream
 * draws the end symbols first, and these calls return adjusted endpoints for the segment. The XFDF
 * methods write and read the colours, width, endpoints and symbol names as attributes of a line
 * element.
 */
using System;
using System.IO;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Core.Filters;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a line annotation.
	/// </summary>
	public class PdfLineAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Border style whose dictionary is stored as /BS. Its Width sets the stroke width, the
		/// arrow and circle sizes, and the padding of 5 × width added around the line in /Rect.
		/// </summary>
		PdfAnnotationBorder annotBorder;
		/// <summary>
		/// Start point in the space PdfPointConverter converts to and from. It may be set before a
		/// page exists; OnPageUpdated later writes it into /L[0..1].
		/// </summary>
		PdfPoint cachedStartPoint;
		/// <summary>
		/// End point in the same space as cachedStartPoint, written into /L[2..3] once a page is
		/// known.
		/// </summary>
		PdfPoint cachedEndPoint;

		/// <summary>
		/// Initializes a new Line instance.
		/// </summary>
		public PdfLineAnnotation() : base()
		{
			// A new line defaults to a red /C, a 1 × 1 /Rect and a segment from (0,0) to (1,1) in
			// /L. ToggleStream reads these values when it builds the appearance.
			annotationDictionary[PdfNames.Subtype] = PdfNames.Line;
			annotationDictionary[PdfNames.C] = new PdfCosArray(1, 0, 0);
			annotationDictionary[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
			annotationDictionary[PdfNames.L] = new PdfCosArray(0, 0, 1, 1);

			annotationType = PdfAnnotationType.Line;
			annotBorder = new PdfAnnotationBorder();
			annotBorder.Annotation = this;
			// Builds the initial appearance; ToggleStream returns at once while isInitialization
			// is set.
			ToggleStream(true);
		}

		/// <summary>
		/// Used when loading an existing annotation. annotBorder is read from /BS when it exists,
		/// otherwise a default border is created.
		/// </summary>
		internal PdfLineAnnotation(PdfCosDictionary parentCrossReferenceTableEntry)
			: base(parentCrossReferenceTableEntry)
		{
			annotationType = PdfAnnotationType.Line;
			PdfCosDictionary bsDictionary = parentCrossReferenceTableEntry[PdfNames.BS] as PdfCosDictionary;
			annotBorder = (bsDictionary != null) ? new PdfAnnotationBorder(bsDictionary) : new PdfAnnotationBorder();
			annotBorder.Annotation = this;
		}

		/// <summary>
		/// Gets or sets the interior color of this annotation.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor interiorColor = null;
				// Each read rebuilds a colour object from /IC. One component gives gray, three
				// give RGB and four give CMYK; any other count, or a missing /IC array, yields
				// null.
				PdfCosArray ic = annotationDictionary[PdfNames.IC] as PdfCosArray;
				if (ic != null)
				{
					double[] vals = ic.ToDoubleArray();
					switch (vals.Length)
					{
						case 1:
							interiorColor = new PdfGrayColor(vals[0]);
							break;
						case 3:
							// RGB components in 0..1 are scaled to bytes with rounding, e.g. 0.5 →
							// 127.5 + 0.5 = 128.
							interiorColor = new PdfRgbColor((byte)(255 * vals[0] + 0.5), (byte)(255 * vals[1] + 0.5), (byte)(255 * vals[2] + 0.5));
							break;
						case 4:
							interiorColor = new PdfCmykColor(vals[0], vals[1], vals[2], vals[3]);
							break;
					}
				}

				return interiorColor;
			}
			set
			{
				if (InteriorColor != value)
				{
					if (value != null)
					{
						// Only gray, RGB and CMYK colours are accepted, since /IC stores the raw
						// components from value.color.
						if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						{
							throw new System.ArgumentOutOfRangeException("valueType", "Unsupported type of PdfColor.");
						}

						double[] vals = value.color;
						annotationDictionary[PdfNames.IC] = new PdfCosArray(vals);
					}
					else
					{
						// A null value clears /IC, so the getter returns null and the appearance
						// gets no fill.
						annotationDictionary[PdfNames.IC] = null;
					}

					ToggleStream(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the border line style of the annotation.
		/// </summary>
		public PdfAnnotationBorder Line
		{
			get
			{
				return annotBorder;
			}
			set
			{
				// A non-null border becomes /BS and is bound to this annotation before the
				// appearance is rebuilt; null removes /BS.
				annotBorder = value;
				if (annotBorder != null)
				{
					annotationDictionary[PdfNames.BS] = annotBorder.Dictionary;
					annotBorder.Annotation = this;
					ToggleStream(true);
				}
				else
				{
					annotationDictionary.RemoveElement("BS");
				}
			}
		}

		/// <summary>
		/// Gets or sets the decoration symbol that is associated with the starting point of the line.
		/// </summary>
		public PdfLineEndSymbol StartLineSymbol
		{
			get
			{
				PdfLineEndSymbol symbol = PdfLineEndSymbol.None;

				// /LE holds two names, start then end. Entry 0 is read here, and any name other
				// than the four listed maps to None, as does a missing array.
				PdfCosArray symbols = annotationDictionary.GetElementAsArray("LE", null);
				if (symbols != null)
				{
					string symbolStr = (symbols[0] as PdfCosName).Value;

					if (symbolStr == "None")
					{
						symbol = PdfLineEndSymbol.None;
					}
					else if (symbolStr == "Circle")
					{
						symbol = PdfLineEndSymbol.Circle;
					}
					else if (symbolStr == "ClosedArrow")
					{
						symbol = PdfLineEndSymbol.ClosedArrow;
					}
					else if (symbolStr == "OpenArrow")
					{
						symbol = PdfLineEndSymbol.OpenArrow;
					}
				}
				return symbol;
			}
			set
			{
				if (value != this.StartLineSymbol)
				{
					// When /LE is missing it is created as [None None] so the other end keeps
					// None. Only entry 0 is then replaced and the appearance rebuilt.
					PdfCosArray symbols = annotationDictionary[PdfNames.LE] as PdfCosArray;
					if (symbols == null)
					{
						symbols = new PdfCosArray();
						symbols.Add(new PdfCosName("None"));
						symbols.Add(new PdfCosName("None"));
						annotationDictionary[PdfNames.LE] = symbols;
					}

					symbols[0] = new PdfCosName("/" + value.ToString());

					ToggleStream(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the decoration symbol that is associated with the ending point of the line.
		/// </summary>
		public PdfLineEndSymbol EndLineSymbol
		{
			get
			{
				PdfLineEndSymbol symbol = PdfLineEndSymbol.None;

				PdfCosArray symbols = annotationDictionary.GetElementAsArray("LE", null);
				if (symbols != null)
				{
					// Same mapping as StartLineSymbol, applied to entry 1 of /LE.
					string symbolStr = (symbols[1] as PdfCosName).Value;
					if (symbolStr == "None")
					{
						symbol = PdfLineEndSymbol.None;
					}
					else if (symbolStr == "Circle")
					{
						symbol = PdfLineEndSymbol.Circle;
					}
					else if (symbolStr == "ClosedArrow")
					{
						symbol = PdfLineEndSymbol.ClosedArrow;
					}
					else if (symbolStr == "OpenArrow")
					{
						symbol = PdfLineEndSymbol.OpenArrow;
					}
				}
				return symbol;
			}
			set
			{
				if (value != this.EndLineSymbol)
				{
					// Creates /LE with both ends None if needed, then replaces entry 1 only.
					PdfCosArray symbols = annotationDictionary[PdfNames.LE] as PdfCosArray;
					if (symbols == null)
					{
						symbols = new PdfCosArray();
						symbols.Add(new PdfCosName("None"));
						symbols.Add(new PdfCosName("None"));
						annotationDictionary[PdfNames.LE] = symbols;
					}

					symbols[1] = new PdfCosName("/" + value.ToString());
					ToggleStream(true);
				}
			}
		}

		/// <summary>
		/// Gets the visual rectangle coordinates.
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

				// The shift is the change in Left and in Top between the new and the current
				// rectangle. For example, Left moving from 100 to 120 gives deltaLeft 20, which is
				// added to both x values of the line.
				double deltaLeft = value.Left - base.VisualRectangle.Left;
				double deltaBottom = value.Top - base.VisualRectangle.Top;

				// Cached points move by the same offsets, so a later OnPageUpdated writes the
				// moved position rather than the old one.
				if (cachedStartPoint != null)
				{
					cachedStartPoint.X += deltaLeft;
					cachedStartPoint.Y += deltaBottom;
				}

				if (cachedEndPoint != null)
				{
					cachedEndPoint.X += deltaLeft;
					cachedEndPoint.Y += deltaBottom;
				}

				// When /L is missing or does not have four entries, the shift is applied to the
				// default segment (0,0)-(1,1).
				PdfCosArray l = annotationDictionary[PdfNames.L] as PdfCosArray;
				if (l == null || l.Length != 4)
				{
					l = new PdfCosArray();
					l.Add(new PdfCosNumber(0));
					l.Add(new PdfCosNumber(0));
					l.Add(new PdfCosNumber(1));
					l.Add(new PdfCosNumber(1));
				}

				double xStart = l.GetElementAsNumber(0) + deltaLeft;
				l[0] = new PdfCosNumber(xStart);
				double yStart = l.GetElementAsNumber(1) + deltaBottom;
				l[1] = new PdfCosNumber(yStart);
				double xEnd = l.GetElementAsNumber(2) + deltaLeft;
				l[2] = new PdfCosNumber(xEnd);
				double yEnd = l.GetElementAsNumber(3) + deltaBottom;
				l[3] = new PdfCosNumber(yEnd);

				double borderWidth = annotBorder.Width;
				// /Rect is the bounding box of the segment, padded by 5 × border width on every
				// side. For example, width 1 and /L = (10,20,50,40) give /Rect = (5,15,55,45).
				annotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(xEnd, xStart) - borderWidth * 5, Math.Min(yEnd, yStart) - borderWidth * 5, Math.Max(xEnd, xStart) + borderWidth * 5, Math.Max(yEnd, yStart) + borderWidth * 5 });
			}
		}

		/// <summary>
		/// Gets or sets the start refference point for line annotation.
		/// </summary>
		public PdfPoint StartPoint
		{
			get
			{
				// Reads /L[0..1] and converts them to the page's point space. Without a page, or
				// with an /L that lacks four entries, it returns the last cached value, which may
				// be null.
				PdfCosArray l = annotationDictionary[PdfNames.L] as PdfCosArray;
				if (l != null)
				{
					if (l.Length == 4 && page != null)
					{
						cachedStartPoint = new PdfPoint();
						cachedStartPoint.X = l.GetElementAsNumber(0);
						cachedStartPoint.Y = l.GetElementAsNumber(1);
						cachedStartPoint = PdfPointConverter.ConvertPdfPointToPoint(cachedStartPoint, Page);
					}
				}

				return cachedStartPoint;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				// The value is cached first so that, without a page, OnPageUpdated can write it
				// later.
				cachedStartPoint = value;

				if (page != null)
				{
					PdfCosArray l = annotationDictionary[PdfNames.L] as PdfCosArray;
					if (l == null || l.Length != 4)
					{
						l = new PdfCosArray();
						l.Add(new PdfCosNumber(0));
						l.Add(new PdfCosNumber(0));
						l.Add(new PdfCosNumber(1));
						l.Add(new PdfCosNumber(1));
					}

					// Only the start changes; the end stays at /L[2..3], and /Rect is recomputed
					// from both ends with the same 5 × width padding.
					PdfPoint pdfPoint = PdfPointConverter.ConvertPointToPdfPoint(cachedStartPoint, Page);
					l[0] = new PdfCosNumber(pdfPoint.X);
					l[1] = new PdfCosNumber(pdfPoint.Y);
					double x = l.GetElementAsNumber(2);
					double y = l.GetElementAsNumber(3);
					double borderWidth = annotBorder.Width;
					annotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(pdfPoint.X, x) - borderWidth * 5, Math.Min(pdfPoint.Y, y) - borderWidth * 5, Math.Max(pdfPoint.X, x) + borderWidth * 5, Math.Max(pdfPoint.Y, y) + borderWidth * 5 });
					ToggleStream(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the end refference point for line annotation.
		/// </summary>
		public PdfPoint EndPoint
		{
			get
			{
				// Mirror of StartPoint for /L[2..3]: it converts them only when /L has four
				// entries and a page is set.
				PdfCosArray l = annotationDictionary[PdfNames.L] as PdfCosArray;
				if (l != null)
				{
					if (l.Length == 4)
					{
						if (Page != null)
						{
							cachedEndPoint = new PdfPoint(l.GetElementAsNumber(2), l.GetElementAsNumber(3));
							cachedEndPoint = PdfPointConverter.ConvertPdfPointToPoint(cachedEndPoint, Page);
						}
					}
				}

				return cachedEndPoint;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				cachedEndPoint = value;

				if (page != null)
				{
					PdfCosArray l = annotationDictionary[PdfNames.L] as PdfCosArray;
					if (l == null || l.Length != 4)
					{
						l = new PdfCosArray();
						l.Add(new PdfCosNumber(0));
						l.Add(new PdfCosNumber(0));
						l.Add(new PdfCosNumber(1));
						l.Add(new PdfCosNumber(1));
					}

					// Only the end changes; the start at /L[0..1] is kept and used for the padded
					// /Rect.
					PdfPoint pdfPoint = PdfPointConverter.ConvertPointToPdfPoint(cachedEndPoint, page);
					l[2] = new PdfCosNumber(pdfPoint.X);
					l[3] = new PdfCosNumber(pdfPoint.Y);
					double x = l.GetElementAsNumber(0);
					double y = l.GetElementAsNumber(1);
					double borderWidth = annotBorder.Width;
					annotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(pdfPoint.X, x) - borderWidth * 5, Math.Min(pdfPoint.Y, y) - borderWidth * 5, Math.Max(pdfPoint.X, x) + borderWidth * 5, Math.Max(pdfPoint.Y, y) + borderWidth * 5 });

					ToggleStream(true);
				}
			}
		}

		/// <summary>
		/// Sets the start and end reference points for line.
		/// </summary>
		/// <param name="start">The starting point of this annotation.</param>
		/// <param name="end">The ending point of this annotation.</param>
		public void SetPoints(PdfPoint start, PdfPoint end)
		{
			if (start == null)
			{
				throw new ArgumentNullException("start");
			}
			else if (end == null)
			{
				throw new ArgumentNullException("end");
			}

			// Both points are only cached here. They reach /L through OnPageUpdated, which runs
			// now if a page is attached.
			cachedStartPoint = start;
			cachedEndPoint = end;

			if (page != null)
			{
				OnPageUpdated(page);
			}
		}

		/// <summary>
		/// Called when PdfPage updated.
		/// </summary>
		/// <param name="page">The PdfPage instance.</param>
		protected override void OnPageUpdated(PdfPage page)
		{
			// Writes whichever cached points exist into /L after converting them with the given
			// page, leaving the other pair unchanged. It then recomputes the padded /Rect and
			// rebuilds the appearance; nothing happens if neither point was set.
			if (cachedStartPoint != null || cachedEndPoint != null)
			{
				PdfCosArray l = annotationDictionary[PdfNames.L] as PdfCosArray;
				if (l == null || l.Length != 4)
				{
					l = new PdfCosArray();
					l.Add(new PdfCosNumber(0));
					l.Add(new PdfCosNumber(0));
					l.Add(new PdfCosNumber(1));
					l.Add(new PdfCosNumber(1));
				}

				if (cachedStartPoint != null)
				{
					PdfPoint pdfPoint = PdfPointConverter.ConvertPointToPdfPoint(cachedStartPoint, page);
					l[0] = new PdfCosNumber(pdfPoint.X);
					l[1] = new PdfCosNumber(pdfPoint.Y);
				}

				if (cachedEndPoint != null)
				{
					PdfPoint pdfPoint = PdfPointConverter.ConvertPointToPdfPoint(cachedEndPoint, page);
					l[2] = new PdfCosNumber(pdfPoint.X);
					l[3] = new PdfCosNumber(pdfPoint.Y);
				}

				double xStart = l.GetElementAsNumber(0);
				double yStart = l.GetElementAsNumber(1);
				double xEnd = l.GetElementAsNumber(2);
				double yEnd = l.GetElementAsNumber(3);
				double borderWidth = annotBorder.Width;
				annotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { Math.Min(xEnd, xStart) - borderWidth * 5, Math.Min(yEnd, yStart) - borderWidth * 5, Math.Max(xEnd, xStart) + borderWidth * 5, Math.Max(yEnd, yStart) + borderWidth * 5 });

				ToggleStream(true);
			}
		}

		/// <summary>
		/// Rebuilds the normal appearance as a Form XObject. It writes the opacity state, the
		/// rotation scaling, stroke and fill colours, line width, end symbols and the segment, all
		/// relative to the lower-left corner of StandardRectangle.
		/// </summary>
		internal override void ToggleStream(bool shouldUpdate)
		{
			if (isInitialization)
			{
				return;
			}

			PdfCosStream formStream = new PdfCosStream();

			formStream[PdfNames.Type] = PdfNames.XObject;
			formStream[PdfNames.Subtype] = PdfNames.Form;
			formStream[PdfNames.FormType] = new PdfCosNumber(1);
			PdfCosArray procSetArray = new PdfCosArray();
			procSetArray.Add(PdfNames.PDF);
			PdfCosDictionary resourcesDic = new PdfCosDictionary();
			resourcesDic[PdfNames.ProcSet] = procSetArray;

			string gsName = "";
			// Opacity in [0,1) adds an ExtGState with equal stroke (CA) and fill (ca) alpha,
			// selected by a gs operator at the start of the content. An opacity of 1 writes
			// neither.
			if (Opacity < 1 && Opacity >= 0)
			{
				PdfCosDictionaryContainer dataDic = new PdfCosDictionaryContainer();
				dataDic[PdfNames.Type] = PdfNames.ExtGState;
				dataDic[PdfNames.CA] = new PdfCosNumber(Opacity);
				dataDic[PdfNames.ca] = new PdfCosNumber(Opacity);

				PdfCosDictionary resDic = new PdfCosDictionary();
				resDic["010010"] = dataDic;
				resourcesDic[PdfNames.ExtGState] = resDic;
				gsName = "/010010 gs\n";
			}

			formStream[PdfNames.Resources] = resourcesDic;

			formStream.InternalStream = new PdfBlockStream();
			PdfContentWriter.WriteString(formStream.InternalStream, gsName);
			PdfStandardRectangle stdRect = StandardRectangle;
			double annWidth = stdRect.Width;
			double annHeight = stdRect.Height;
			int angle = Rotation;
			// For quarter-turn rotations the box sides swap and the content is scaled back. For
			// example, a 100 × 50 rectangle at 90 gives annWidth 50, annHeight 100, kx 2 and ky
			// 0.5, written as 0.5 0 0 2 0 0 cm.
			if (angle == 90 || angle == -90 || angle == 270 || angle == -270)
			{
				annWidth = stdRect.Height;
				annHeight = stdRect.Width;
				double kx = stdRect.Width / annWidth;
				double ky = stdRect.Height / annHeight;
				PdfContentWriter.WriteNumbers(formStream.InternalStream, new double[] { ky, 0, 0, kx, 0, 0 });
				PdfContentWriter.WriteString(formStream.InternalStream, "cm\n");
			}

			double[] bbox = new double[] { 0, 0, annWidth, annHeight };
			formStream[PdfNames.BBox] = new PdfCosArray(bbox);

			// The form matrix comes from AnnotationMatrixBuilder, using the box and the rotation
			// angle.
			double[] matrix = AnnotationMatrixBuilder.BuildMatrix(bbox, angle);
			formStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			double lineWidth = annotBorder.Width;
			// The index is built from two flags. Stroke adds 2 and fill adds 1, so 0 = no paint, 1
			// = "f", 2 = "S", 3 = "B".
			string[] fillingMethods = { "", "f", "S", "B" };
			int fillingType = 0;
			int strokeColorLength;
			// Stroking needs both a border colour and a positive width. doubleBuffer receives the
			// colour components, and WriteToBuffer returns how many it wrote.
			if (annotBorder.Color != null && lineWidth > 0)
			{
				strokeColorLength = annotBorder.Color.WriteToBuffer(doubleBuffer, 0);
				PdfContentWriter.WriteColor(formStream.InternalStream, doubleBuffer, 0, strokeColorLength, true);
				fillingType = 2;
			}

			int fillColorLength;
			if (InteriorColor != null)
			{
				fillColorLength = InteriorColor.WriteToBuffer(doubleBuffer, 0);
				PdfContentWriter.WriteColor(formStream.InternalStream, doubleBuffer, 0, fillColorLength, false);
				// Adding 1 to 0 or 2 selects f or B in fillingMethods.
				fillingType++;
			}

			if (lineWidth > 0)
			{
				PdfContentWriter.WriteNumbers(formStream.InternalStream, new double[] { lineWidth });
				PdfContentWriter.WriteString(formStream.InternalStream, "w\n");
			}

			PdfCosArray l = annotationDictionary[PdfNames.L] as PdfCosArray;
			if (l != null)
			{
				if (l.Length == 4)
				{
					// Endpoints are shifted into the form's space by subtracting the lower-left
					// corner of the rectangle.
					PdfPoint start = new PdfPoint(l.GetElementAsNumber(0) - stdRect.LLX, l.GetElementAsNumber(1) - stdRect.LLY);
					PdfPoint end = new PdfPoint(l.GetElementAsNumber(2) - stdRect.LLX, l.GetElementAsNumber(3) - stdRect.LLY);
					// Symbols are drawn before the segment. Each call returns the point where the
					// segment should start or end, moved inward for closed arrows and circles.
					PdfPoint firstPoint = DrawFirstSymbol(formStream.InternalStream, start, end);
					PdfPoint secondPoint = DrawSecondSymbol(formStream.InternalStream, start, end);

					// Open-arrow and circle outlines are left unpainted, so they stay subpaths of
					// the same path as the segment and the final painting operator paints them
					// too. With fillingType 0, no paint operator follows.
					PdfContentWriter.WriteNumbers(formStream.InternalStream, new double[] { firstPoint.X, firstPoint.Y });
					PdfContentWriter.WriteString(formStream.InternalStream, "m\n");
					PdfContentWriter.WriteNumbers(formStream.InternalStream, new double[] { secondPoint.X, secondPoint.Y });
					PdfContentWriter.WriteString(formStream.InternalStream, "l\n" + fillingMethods[fillingType] + "\n");
				}
			}

			// The content is Flate-compressed and set as /AP /N, and the appearance field wraps
			// the same stream.
			formStream.InternalStream = Filter.Compress(formStream.InternalStream);
			formStream[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary dic = new PdfCosDictionary();
			dic[PdfNames.N] = formStream;
			annotationDictionary[PdfNames.AP] = dic;

			appearance = new PdfAnnotationAppearance(formStream);
		}

		//we need to return new start
		private PdfPoint DrawFirstSymbol(Stream stream, PdfPoint startPoint, PdfPoint endPoint)
		{
			// The start symbol uses the start point as junction and the end point for direction;
			// None returns the start unchanged.
			PdfLineEndSymbol startSymbol = this.StartLineSymbol;
			PdfPoint ret = null;

			switch (startSymbol)
			{
				case PdfLineEndSymbol.None:
					ret = startPoint;
					break;
				case PdfLineEndSymbol.ClosedArrow:
					ret = DrawArrow(stream, startPoint, endPoint, false);
					break;

				case PdfLineEndSymbol.OpenArrow:
					ret = DrawArrow(stream, startPoint, endPoint, true);
					break;

				case PdfLineEndSymbol.Circle:
					ret = DrawCircle(stream, startPoint, endPoint);
					break;
			}

			return ret;
		}

		//we need to return end
		private PdfPoint DrawSecondSymbol(Stream stream, PdfPoint startPoint, PdfPoint endPoint)
		{
			// Mirrors DrawFirstSymbol with the roles swapped: the end point is the junction and
			// the start point gives the direction.
			PdfLineEndSymbol endSymbol = this.EndLineSymbol;
			PdfPoint ret = null;

			switch (endSymbol)
			{
				case PdfLineEndSymbol.None:
					ret = endPoint;
					break;

				case PdfLineEndSymbol.ClosedArrow:
					ret = DrawArrow(stream, endPoint, startPoint, false);
					break;

				case PdfLineEndSymbol.OpenArrow:
					ret = DrawArrow(stream, endPoint, startPoint, true);
					break;

				case PdfLineEndSymbol.Circle:
					ret = DrawCircle(stream, endPoint, startPoint);
					break;
			}

			return ret;
		}

		private PdfPoint DrawArrow(Stream stream, PdfPoint junctionPoint, PdfPoint tipPoint, bool isOpen)
		{
			double lineWidth = annotBorder.Width;
			// Arrow length is a third of the segment, capped at 5 × width; e.g. a 30-unit segment
			// with width 1 gives min(10, 5) = 5.
			double radius = Math.Min(Math.Sqrt((junctionPoint.X - tipPoint.X) * (junctionPoint.X - tipPoint.X) + (junctionPoint.Y - tipPoint.Y) * (junctionPoint.Y - tipPoint.Y)) / 3, lineWidth * 5);
			// The y difference is negated, so newX/newY below is the point radius units from the
			// junction toward the other end.
			double relAngle = Math.Atan2(junctionPoint.Y - tipPoint.Y, tipPoint.X - junctionPoint.X);

			double newX = junctionPoint.X + radius * Math.Cos(relAngle);
			double newY = junctionPoint.Y - radius * Math.Sin(relAngle);

			// The two wing points lie radius/2 on either side of that point, perpendicular to the
			// line. For junction (0,0), other end (30,0) and radius 5, they are (5,-2.5) and
			// (5,2.5).
			double xFirstPoint = newX - radius / 2 * Math.Sin(relAngle);
			double yFirstPoint = newY - radius / 2 * Math.Cos(relAngle);

			double xEndPoint = newX + radius / 2 * Math.Sin(relAngle);
			double yEndPoint = newY + radius / 2 * Math.Cos(relAngle);

			PdfContentWriter.WriteNumbers(stream, new double[] { xFirstPoint, yFirstPoint });
			PdfContentWriter.WriteString(stream, "m\n");
			// The path runs wing, junction, wing, so the junction is the arrow's tip.
			PdfContentWriter.WriteNumbers(stream, new double[] { junctionPoint.X, junctionPoint.Y });
			PdfContentWriter.WriteString(stream, "l\n");
			PdfContentWriter.WriteNumbers(stream, new double[] { xEndPoint, yEndPoint });
			PdfContentWriter.WriteString(stream, "l\n");

			if (!isOpen)
			{
				// A closed arrow is filled at once with the even-odd rule in the current fill
				// colour.
				PdfContentWriter.WriteString(stream, "f*\n");
			}

			// A closed arrow returns its base midpoint, (5,0) in the example, so the segment stops
			// at the filled head. An open arrow returns the junction so the segment reaches the
			// tip.
			return (!isOpen) ? new PdfPoint(newX, newY) : junctionPoint;
		}

		private PdfPoint DrawCircle(Stream stream, PdfPoint junctionPoint, PdfPoint tipPoint)
		{
			double lineWidth = annotBorder.Width;
			// The radius is a third of the segment, capped at 3 × width; e.g. length 30 and width
			// 2 give min(10, 6) = 6.
			double radius = Math.Min(Math.Sqrt((junctionPoint.X - tipPoint.X) * (junctionPoint.X - tipPoint.X) + (junctionPoint.Y - tipPoint.Y) * (junctionPoint.Y - tipPoint.Y)) / 3, lineWidth * 3);
			double relAngle = Math.Atan2(junctionPoint.Y - tipPoint.Y, tipPoint.X - junctionPoint.X);

			double newX = junctionPoint.X + radius * Math.Cos(relAngle);
			double newY = junctionPoint.Y - radius * Math.Sin(relAngle);

			const double c1 = 0.55229997634887695; // Curvature = 4(sqrt(2) - 1) / 3 

			// The circle is centred on the junction and built from four cubic Bézier quarter arcs,
			// counter-clockwise from the point radius units to the right.
			PdfContentWriter.WriteNumbers(stream, new double[] { junctionPoint.X + radius, junctionPoint.Y });
			PdfContentWriter.WriteString(stream, "m\n");
			PdfContentWriter.WriteNumbers(stream, new double[] { junctionPoint.X + radius, junctionPoint.Y + radius * c1, junctionPoint.X + radius * c1, junctionPoint.Y + radius, junctionPoint.X, junctionPoint.Y + radius });
			PdfContentWriter.WriteString(stream, "c\n");
			PdfContentWriter.WriteNumbers(stream, new double[] { junctionPoint.X - radius * c1, junctionPoint.Y + radius, junctionPoint.X - radius, junctionPoint.Y + radius * c1, junctionPoint.X - radius, junctionPoint.Y });
			PdfContentWriter.WriteString(stream, "c\n");
			PdfContentWriter.WriteNumbers(stream, new double[] { junctionPoint.X - radius, junctionPoint.Y - radius * c1, junctionPoint.X - radius * c1, junctionPoint.Y - radius, junctionPoint.X, junctionPoint.Y - radius });
			PdfContentWriter.WriteString(stream, "c\n");
			PdfContentWriter.WriteNumbers(stream, new double[] { junctionPoint.X + radius * c1, junctionPoint.Y - radius, junctionPoint.X + radius, junctionPoint.Y - radius * c1, junctionPoint.X + radius, junctionPoint.Y });
			PdfContentWriter.WriteString(stream, "c\n");

			// Returns the point where the segment meets the circle, e.g. (6,0) for junction (0,0)
			// toward (30,0), so the segment starts at the circle's edge.
			return new PdfPoint(newX, newY);
		}

		protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
		{
			// Opens the XFDF line element whose attributes WriteXFDFAttributes then writes.
			xtw.WriteStartElement("line");
			return true;
		}

		protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			// The XFDF color attribute is taken from the border colour, converted to RGB.
			PdfColor color = annotBorder.Color;
			if (color != null)
			{
				xtw.WriteAttributeString("color", color.ToRgbColor().ToXfdfString());
			}

			PdfColor icolor = this.InteriorColor;
            if (icolor != null)
            {
                xtw.WriteAttributeString("interior-color", icolor.ToRgbColor().ToXfdfString());
            }

            // Numbers use the invariant culture, so the decimal separator is a dot and
            // LoadXFDFAttributes can parse them back.
            xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", annotBorder.Width));

            PdfCosArray l = annotationDictionary[PdfNames.L] as PdfCosArray;
            if (l != null)
            {
                if (l.Length == 4)
                {
                    // Endpoints are written as "x,y" pairs straight from /L, without conversion
                    // through the page.
                    xtw.WriteAttributeString("start", string.Format(CultureInfo.InvariantCulture, "{0},{1}", l.GetElementAsNumber(0), l.GetElementAsNumber(1)));
                    xtw.WriteAttributeString("end", string.Format(CultureInfo.InvariantCulture, "{0},{1}", l.GetElementAsNumber(2), l.GetElementAsNumber(3)));
                }
            }
            
			// head and tail hold the enum names, which LoadXFDFAttributes parses back with
			// Enum.TryParse.
			xtw.WriteAttributeString("head", StartLineSymbol.ToString());
            xtw.WriteAttributeString("tail", EndLineSymbol.ToString());
		}

		internal override void LoadXFDFAttributes(XmlNode node, XmlNameCache xnc)
		{
			base.LoadXFDFAttributes(node, xnc);

			string colorStr;
			if (node.Attributes.TryGetValue(xnc.GetName("color"), out colorStr))
			{
				// Colours are read back as RGB; the interior colour goes through its setter, which
				// rebuilds the appearance.
				annotBorder.Color = PdfRgbColor.FromXfdfString(colorStr);
			}

			string interiorColorStr;
			if (node.Attributes.TryGetValue(xnc.GetName("interior-color"), out interiorColorStr))
			{
				InteriorColor = PdfRgbColor.FromXfdfString(interiorColorStr);
			}

			string lineWidthStr;
            double lineWidth;
			if (node.Attributes.TryGetValue(xnc.GetName("width"), out lineWidthStr))
			{
                // If the width text does not parse, TryParse leaves lineWidth at 0, and the border
                // width becomes 0.
                double.TryParse(lineWidthStr, NumberStyles.Float, CultureInfo.InvariantCulture, out lineWidth);
				annotBorder.Width = lineWidth;
			}

			string strStart;
			double xStart, yStart;
			if (node.Attributes.TryGetValue(xnc.GetName("start"), out strStart))
			{
				// The start value is split on commas as written above, e.g. "10,20" gives 10 and
				// 20. The pair overwrites /L[0..1] in the existing /L array.
				var values = strStart.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                double.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out xStart);
				bool success = double.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out yStart);

                PdfCosArray l = annotationDictionary[PdfNames.L] as PdfCosArray;
				l[0] = new PdfCosNumber(xStart);
				l[1] = new PdfCosNumber(yStart);
			}

			string strEnd;
			double xEnd, yEnd;
			if (node.Attributes.TryGetValue(xnc.GetName("end"), out strEnd))
			{
				var values = strEnd.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                bool success = double.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out xEnd);
                success = double.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out yEnd);

                PdfCosArray l = annotationDictionary[PdfNames.L] as PdfCosArray;
				// The end pair from, e.g., "50,40" overwrites /L[2..3] in the same way.
				l[2] = new PdfCosNumber(xEnd);
				l[3] = new PdfCosNumber(yEnd);
			}

			string strHead;
			PdfLineEndSymbol head;
			if (node.Attributes.TryGetValue(xnc.GetName("head"), out strHead))
			{
				// Unknown names are ignored, so the current symbol stays. Known names go through
				// the setter, which rebuilds the appearance when the symbol changes.
				if(Enum.TryParse(strHead, out head))
				{
					StartLineSymbol = head;
				}				
			}

			string strTail;
			PdfLineEndSymbol tail;
			if (node.Attributes.TryGetValue(xnc.GetName("tail"), out strTail))
			{
				if (Enum.TryParse(strTail, out tail))
				{
					EndLineSymbol = tail;
				}
			}
		}
	}
}
