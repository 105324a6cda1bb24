/*
 * Models a PDF Line annotation directly on its COS dictionary: each property reads or writes one
 * key (/C, /IC, /BS, /LE, /L or /Rect), and most setters then rebuild the appearance through
 * GenerateAppearance. The endpoints are stored in /L in user space and converted to and from view
 * space with PageHelper and the owning page, so setting StartPoint or EndPoint needs Page.
 * SetPoints keeps points as pending until OnPageUpdated applies them. /Rect is always recomputed
 * from /L, padded by five line widths. GenerateAppearance writes a Flate-encoded Form XObject with
 * opacity, rotation, colors, width, end symbols and the segment, and stores it as /AP /N.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;
using System;
using System.IO;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a Line annotation.
	/// </summary>
	public class PdfLineAnnotation:PdfMarkupAnnotation
	{
		/// <summary>
		/// Inizializes a new instance of the PdfLineAnnotation class.
		/// </summary>
		public PdfLineAnnotation()
		{
			// The default is a red RGB line from (0,0) to (1,1) inside a unit /Rect. These keys
			// are written before GenerateAppearance runs, so the first appearance already draws
			// this default line.
			this.CosAnnotation[PdfNames.Subtype] = PdfNames.Line;
			this.CosAnnotation[PdfNames.C] = new PdfCosArray(new double[] { 1.0, 0.0, 0.0 });
			this.CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
			this.CosAnnotation[PdfNames.L] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
			this.annotationType = PdfAnnotationType.Line;
			this.GenerateAppearance();
		}//method

		/// <summary>
		/// Wraps a dictionary loaded from an existing document. GenerateAppearance is not called
		/// here, so whatever /AP the dictionary holds is left in place.
		/// </summary>
		internal PdfLineAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
		{
			this.annotationType = PdfAnnotationType.Line;
		}//method

		/// <summary>
		/// Gets or sets the color of the interior of the annotation.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor interiorColor = null;
				// The color space is chosen by component count: 1 is gray, 3 is RGB and 4 is CMYK.
				// A missing /IC or any other length gives null.
				PdfCosArray cArray = this.CosAnnotation[PdfNames.IC] as PdfCosArray;
				if(cArray != null)
				{
					double[] opts = cArray.ToDoubleArray();
					switch(opts.Length)
					{
						case 1:
							interiorColor = new PdfGrayColor(opts[0]);							
							break;
						case 3:
							// RGB components are scaled to bytes with rounding; for example, 0.5
							// gives 255 * 0.5 + 0.5 = 128.
							interiorColor = new PdfRgbColor((byte)(255.0 * opts[0] + 0.5), (byte)(255.0 * opts[1] + 0.5), (byte)(255.0 * opts[2] + 0.5));
							break;
						case 4:
							interiorColor = new PdfCmykColor(opts[0], opts[1], opts[2], opts[3]);
							break;
					}//switch

				}//if
				return interiorColor;
			}//get
			set
			{
				// The appearance is only regenerated when the comparison reports a different
				// color.
				if(this.InteriorColor != value)
				{
					if(value != null)
					{
						// Only these three spaces are accepted, because the getter can only decode
						// arrays of 1, 3 or 4 numbers.
						if(value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						{
							throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
						}//if
						double[] opts = value.Components;
						this.CosAnnotation[PdfNames.IC] = new PdfCosArray(opts);
					}
					else
					{
						// With null under /IC, the getter's array cast fails and it returns null.
						// The next appearance then paints no interior.
						this.CosAnnotation[PdfNames.IC] = null;
					}//if
					this.GenerateAppearance();
				}//if
			}//set
		}//InteriorColor

		/// <summary>
		/// Gets or sets the line style (/BS: width, style, dashes) of the annotation.
		/// </summary>
		public PdfAnnotationBorder Line
		{
			get { return AnnotationBorder; }
			set { AnnotationBorder = value; }
		}

		/// <summary>
		/// Gets or sets the color of the line.
		/// </summary>
		public PdfColor LineColor
		{
			get
			{
				PdfColor lineColor = null;
				// Decodes /C exactly as InteriorColor decodes /IC. The constructor puts /C here,
				// so a new annotation reads back as red.
				PdfCosArray cArray = this.CosAnnotation[PdfNames.C] as PdfCosArray;
				if(cArray != null)
				{
					double[] opts = cArray.ToDoubleArray();
					switch(opts.Length)
					{
						case 1:
							lineColor = new PdfGrayColor(opts[0]);							
							break;
						case 3:
							lineColor = new PdfRgbColor((byte)(255.0 * opts[0] + 0.5), (byte)(255.0 * opts[1] + 0.5), (byte)(255.0 * opts[2] + 0.5));
							break;
						case 4:
							lineColor = new PdfCmykColor(opts[0], opts[1], opts[2], opts[3]);
							break;
					}//switch

				}//if
				return lineColor;
			}//get
			set
			{
				// Unlike InteriorColor, this setter does no equality check, so every assignment
				// regenerates the appearance.
				if(value != null)
				{
					if(value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("LineColor", "LineColor must be Gray, RGB or CMYK.");
					}//if
					double[] opts = value.Components;
					this.CosAnnotation[PdfNames.C] = new PdfCosArray(opts);
				}
				else
				{
					this.CosAnnotation[PdfNames.C] = null;
				}//if
				this.GenerateAppearance();
			}//set
		}//LineColor

		/// <summary>
		/// Gets or sets the line width of the line.
		/// </summary>
		public double LineWidth
		{
			get
			{
				// The width is 1.0 when /BS is absent or has no /W entry.
				double lineWidth = 1.0;
				PdfCosDictionary bsDictionary = this.CosAnnotation[PdfNames.BS] as PdfCosDictionary;
				if(bsDictionary != null)
				{
					lineWidth = bsDictionary.GetKeyValueAsNumber("/W", 1.0);
				}//if
				return lineWidth;
			}//get
			set
			{
				// Zero is accepted. GenerateAppearance then writes neither a stroke color nor a w
				// operator.
				if(value < 0)
				{
					throw new ArgumentOutOfRangeException("BorderWidth");
				}//if
				if(value != this.LineWidth)
				{
					PdfCosDictionary bsDictionary = this.CosAnnotation[PdfNames.BS] as PdfCosDictionary;
					if(bsDictionary == null)
					{
						bsDictionary = new PdfCosDictionary();
						this.CosAnnotation[PdfNames.BS] = bsDictionary;
						// A newly created border style gets the name S under /S, which is the
						// solid style code in a PDF border style dictionary.
						bsDictionary[PdfNames.S] = PdfNames.S;
					}//if
					bsDictionary[PdfNames.W] = new PdfCosNumber(value);
					PdfCosArray lArray = this.CosAnnotation[PdfNames.L] as PdfCosArray;
					if(lArray != null)
					{
						if(lArray.Length == 4)
						{
							double x1 = lArray.GetElementAsNumber(0);
							double y1 = lArray.GetElementAsNumber(1);
							double x2 = lArray.GetElementAsNumber(2);
							double y2 = lArray.GetElementAsNumber(3);
							// The width is read back through LineWidth after /W was written, so w
							// equals the new value. For example, /L (10,20,110,60) with w = 2
							// gives /Rect (0,10,120,70).
							double w = this.LineWidth;
							this.CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] {Math.Min(x1, x2) - 5.0 * w, Math.Min(y1, y2) - 5.0 * w, Math.Max(x1, x2) + 5.0 * w, Math.Max(y1, y2) + 5.0 * w });
						}//if
					}//if
					this.GenerateAppearance();
				}//if
			}//set
		}//LineWidth

		/// <summary>
		/// Gets or sets the start line symbol.
		/// </summary>
		public PdfLineEndSymbol StartLineSymbol
		{
			get
			{
				PdfLineEndSymbol symbol = PdfLineEndSymbol.None;
				// A missing /LE means None. Index 0 is the start of the line, and any name not
				// listed below also yields None.
				PdfCosArray leArray = this.CosAnnotation.GetKeyValueAsArray("/LE", null);
				if(leArray != null)
				{
					string symbolName = (leArray[0] as PdfCosName).Value;
					if(symbolName == "/None")
					{
						symbol = PdfLineEndSymbol.None;
					}//if
					if(symbolName == "/Circle")
					{
						symbol = PdfLineEndSymbol.Circle;
					}//if
					if(symbolName == "/ClosedArrow")
					{
						symbol = PdfLineEndSymbol.ClosedArrow;
					}//if
					if(symbolName == "/OpenArrow")
					{
						symbol = PdfLineEndSymbol.OpenArrow;
					}//if
					if(symbolName == "/Square")
					{
						symbol = PdfLineEndSymbol.Square;
					}//if
					if(symbolName == "/Diamond")
					{
						symbol = PdfLineEndSymbol.Diamond;
					}//if
				}//if
				return symbol;
			}
			set
			{
				if (value != this.StartLineSymbol)
				{
					PdfCosArray leArray = this.CosAnnotation[PdfNames.LE] as PdfCosArray;
					// A new /LE is given two None entries, so writing one end leaves the other end
					// valid.
					if (leArray == null)
					{
						leArray = new PdfCosArray();
						leArray.Add(new PdfCosName("/None"));
						leArray.Add(new PdfCosName("/None"));
						this.CosAnnotation[PdfNames.LE] = leArray;
					}//if
					// The name is built from the enum member name, so those names must match the
					// strings the getter compares against; for example, ClosedArrow becomes
					// /ClosedArrow.
					leArray[0] = new PdfCosName("/" + value.ToString());
					this.GenerateAppearance();
				}//if
			}
		}//StartLineSymbol

		/// <summary>
		/// Gets or sets the end line symbol.
		/// </summary>
		public PdfLineEndSymbol EndLineSymbol
		{
			get
			{				
				PdfLineEndSymbol symbol = PdfLineEndSymbol.None;
				PdfCosArray leArray = this.CosAnnotation.GetKeyValueAsArray("/LE", null);
				if(leArray != null)
				{
					// Index 1 of /LE holds the symbol at the end point. The decoding matches
					// StartLineSymbol.
					string symbolName = (leArray[1] as PdfCosName).Value;
					if(symbolName == "/None")
					{
						symbol = PdfLineEndSymbol.None;
					}//if
					if(symbolName == "/Circle")
					{
						symbol = PdfLineEndSymbol.Circle;
					}//if
					if(symbolName == "/ClosedArrow")
					{
						symbol = PdfLineEndSymbol.ClosedArrow;
					}//if
					if(symbolName == "/OpenArrow")
					{
						symbol = PdfLineEndSymbol.OpenArrow;
					}//if
					if(symbolName == "/Square")
					{
						symbol = PdfLineEndSymbol.Square;
					}//if
					if(symbolName == "/Diamond")
					{
						symbol = PdfLineEndSymbol.Diamond;
					}//if
				}//if
				return symbol;
			}//get
			set
			{
				if(value != this.EndLineSymbol)
				{
					PdfCosArray leArray = this.CosAnnotation[PdfNames.LE] as PdfCosArray;
					if(leArray == null)
					{
						leArray = new PdfCosArray();
						leArray.Add(new PdfCosName("/None"));
						leArray.Add(new PdfCosName("/None"));
						this.CosAnnotation[PdfNames.LE] = leArray;
					}//if
					// Only index 1 is replaced; the start symbol at index 0 is kept.
					leArray[1] = new PdfCosName("/" + value.ToString());
					this.GenerateAppearance();
				}//if
			}//set
		}//EndLineSymbol

		/// <summary>
		/// Gets or sets the visual rectangle.
		/// </summary>
		public override PdfVisualRectangle VisualRectangle
		{
			get
			{
				return base.VisualRectangle;
			}
			set
			{
				// /Rect is derived from /L and the line width, so setting it directly is refused.
				throw new InvalidOperationException("VisualRectangle property cannot be set for line annotations, use the StartPoint / EndPoint properties instead.");
			}//set
		}//VisualRectangle

		/// <summary>
		/// Gets or sets the start point of the line.
		/// </summary>
		public PdfPoint StartPoint
		{
			get
			{
				PdfPoint startPoint = null;
				PdfCosArray lArray = this.CosAnnotation[PdfNames.L] as PdfCosArray;
				if(lArray != null)
				{
					// Only a four-number /L yields a point. The result is in view coordinates when
					// the annotation is on a page, and raw user coordinates otherwise.
					if(lArray.Length == 4)
					{
						startPoint = new PdfPoint();
						startPoint.X = lArray.GetElementAsNumber(0);
						startPoint.Y = lArray.GetElementAsNumber(1);
						if(this.Page != null)
						{
							startPoint = PageHelper.UserToView(startPoint, this.Page);
						}//if
					}//if
				}//if
				return startPoint;
			}//get
			set
			{
				// The page is required because the incoming view point is converted with
				// ViewToUser against it.
				if(this.Page == null)
				{
					throw new ArgumentException("The annotation must be added to a page before setting the StartPoint property.");
				}//if
				if(value == null)
				{
					throw new ArgumentNullException("StartPoint");
				}//if

				PdfCosArray lArray = this.CosAnnotation[PdfNames.L] as PdfCosArray;
				// A missing or malformed /L is replaced by the default (0,0)-(1,1). The new start
				// then pairs with the end (1,1).
				if(lArray == null || lArray.Length != 4)
				{
					lArray = new PdfCosArray();
					lArray.Add(new PdfCosNumber(0.0));
					lArray.Add(new PdfCosNumber(0.0));
					lArray.Add(new PdfCosNumber(1.0));
					lArray.Add(new PdfCosNumber(1.0));
					this.CosAnnotation[PdfNames.L] = lArray;
				}//if

				value = PageHelper.ViewToUser(value, this.Page);
				lArray[0] = new PdfCosNumber(value.X);
				lArray[1] = new PdfCosNumber(value.Y);
				double x2 = lArray.GetElementAsNumber(2);
				double y2 = lArray.GetElementAsNumber(3);
				double w = this.LineWidth;
				// /Rect spans the new start and the stored end, padded by 5 * w. For example,
				// start (0,0), end (100,50) and w = 1 give (-5,-5,105,55).
				this.CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] {Math.Min(value.X, x2) - 5.0 * w, Math.Min(value.Y, y2) - 5.0 * w, Math.Max(value.X, x2) + 5.0 * w, Math.Max(value.Y, y2) + 5.0 * w });
				this.GenerateAppearance();				
			}//set
		}//StartPoint
		
		/// <summary>
		/// Gets or sets the end point of the line.
		/// </summary>
		public PdfPoint EndPoint
		{
			get
			{
				PdfPoint endPoint = null;
				PdfCosArray lArray = this.CosAnnotation[PdfNames.L] as PdfCosArray;
				if(lArray != null)
				{
					if(lArray.Length == 4)
					{
						endPoint = new PdfPoint();
						endPoint.X = lArray.GetElementAsNumber(2);
						endPoint.Y = lArray.GetElementAsNumber(3);
						if(this.Page != null)
						{
							endPoint = PageHelper.UserToView(endPoint, this.Page);
						}//if
					}//if
				}//if
				return endPoint;
			}//get
			set
			{
				if(this.Page == null)
				{
					throw new ArgumentException("The annotation must be added to a page before setting the EndPoint property.");
				}//if
				if(value == null)
				{
					throw new ArgumentNullException("EndPoint");
				}//if

				PdfCosArray lArray = this.CosAnnotation[PdfNames.L] as PdfCosArray;
				if(lArray == null || lArray.Length != 4)
				{
					lArray = new PdfCosArray();
					lArray.Add(new PdfCosNumber(0.0));
					lArray.Add(new PdfCosNumber(0.0));
					lArray.Add(new PdfCosNumber(1.0));
					lArray.Add(new PdfCosNumber(1.0));
					this.CosAnnotation[PdfNames.L] = lArray;
				}//if

				// This mirrors the StartPoint setter, writing indices 2 and 3 and padding /Rect
				// around the stored start.
				value = PageHelper.ViewToUser(value, this.Page);
				lArray[2] = new PdfCosNumber(value.X);
				lArray[3] = new PdfCosNumber(value.Y);
				double x1 = lArray.GetElementAsNumber(0);
				double y1 = lArray.GetElementAsNumber(1);
				double w = this.LineWidth;
				this.CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] {Math.Min(value.X, x1) - 5.0 * w, Math.Min(value.Y, y1) - 5.0 * w, Math.Max(value.X, x1) + 5.0 * w, Math.Max(value.Y, y1) + 5.0 * w });
				this.GenerateAppearance();				
			}//set
		}//EndPoint

		/// <summary>
		/// Sets annotation start point and end point.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">
		/// The start and end point cannot be null.
		/// </exception>
		public void SetPoints(PdfPoint start, PdfPoint end)
		{
			// Both points are checked before either is stored, so the pending pair is always
			// complete.
			if (start == null)
				throw new ArgumentNullException("Start cannot be null");

			if (end == null)
				throw new ArgumentNullException("End cannot be null");

			// Points set before the annotation is on a page are kept until it is placed there.
			this.pendingStartPoint = start;
			this.pendingEndPoint = end;
			// On a page, the pair is applied at once through the same path used when the
			// annotation is placed later.
			if (this.Page != null)
				this.OnPageUpdated(this.Page);
		}

		/// <summary>
		/// These hold view-space points given to SetPoints until a page exists to convert them.
		/// Both are null once applied.
		/// </summary>
		private PdfPoint pendingStartPoint;
		private PdfPoint pendingEndPoint;

		protected override void OnPageUpdated(PdfPage page)
		{
			// The fields are cleared before the setters run, so each pending pair is applied at
			// most once. EndPoint runs last, so the final /Rect covers both new points.
			if (this.pendingStartPoint != null)
			{
				PdfPoint start = this.pendingStartPoint;
				PdfPoint end = this.pendingEndPoint;
				this.pendingStartPoint = null;
				this.pendingEndPoint = null;
				this.StartPoint = start;
				this.EndPoint = end;
			}
		}

		internal override void GenerateAppearance()
		{
			// The appearance is a Form XObject whose content is built step by step in
			// InternalStream and compressed at the end.
			PdfCosStream appearanceStream = new PdfCosStream();
			appearanceStream[PdfNames.Type] = PdfNames.XObject;
			appearanceStream[PdfNames.Subtype] = PdfNames.Form;
			appearanceStream[PdfNames.FormType] = new PdfCosNumber(1.0);
			PdfCosArray procSetArray = new PdfCosArray();
			procSetArray.Add(PdfNames.PDF);
			PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
			resourcesDictionary[PdfNames.ProcSet] = procSetArray;
			string content = "";

			// Opacity in [0, 1) adds an ExtGState resource named /Opacity with stroke (CA) and
			// fill (ca) alpha. The content stream begins by selecting it with gs.
			if(this.Opacity < 1.0 && this.Opacity >= 0.0)
			{
				PdfCosDictionaryContainer gsDictionary = new PdfCosDictionaryContainer();
				gsDictionary[PdfNames.Type] = (PdfNames.ExtGState);
				gsDictionary[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				gsDictionary[PdfNames.ca] = new PdfCosNumber(this.Opacity);
				PdfCosDictionary gsCollectionDictionary = new PdfCosDictionary();
				gsCollectionDictionary["/Opacity"] = gsDictionary;
				resourcesDictionary[PdfNames.ExtGState] = gsCollectionDictionary;
				content = "/Opacity gs\r\n";
			}//if

			appearanceStream[PdfNames.Resources] = resourcesDictionary;
			appearanceStream.InternalStream = new PdfBlockStream();
			ContentStreamWriter.WriteText(appearanceStream.InternalStream, content);
			
			PdfStandardRectangle r = this.StandardRectangle;
			double width = r.Width;
			double height = r.Height;
			int rotation = this.Rotation;
			double widthScale;
			double heightScale;
			// For quarter turns, width and height are swapped and a scale is written as a
			// six-operand cm matrix. For example, a 100×40 rectangle gives widthScale 2.5,
			// heightScale 0.4 and the matrix [0.4 0 0 2.5 0 0].
			if(rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				width = r.Height;
				height = r.Width;
				widthScale = r.Width / width;
				heightScale = r.Height / height;
				ContentStreamWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { heightScale, 0.0, 0.0, widthScale });
				ContentStreamWriter.WriteText(appearanceStream.InternalStream, "0 0 cm\n");
			}//if
			double[] boundingBox = new double[] {0.0, 0.0, width, height};
			appearanceStream[PdfNames.BBox] = new PdfCosArray(boundingBox);
			// The /Matrix entry comes from GetQuarterTurnMatrix for this box and rotation.
			double[] m = ContentOperatorWriter.GetQuarterTurnMatrix(boundingBox, rotation);
			appearanceStream[PdfNames.Matrix] = new PdfCosArray(m);
				
			double lineWidth = this.LineWidth;			
			// These are painting operators indexed by apStrKey: 0 paints nothing, 1 fills (f), 2
			// strokes (S) and 3 fills and strokes (B). A visible stroke sets 2, and an interior
			// color adds 1; an interior color alone gives 1, which is f.
			string[] apStrv = new string[] { "", "f", "S", "B" };
			int apStrKey = 0;
			
			if(this.LineColor != null && lineWidth > 0.0)
			{
				int bLength = this.LineColor.GetComponents(doubleBuffer, 0);
				ContentStreamWriter.WriteColor(appearanceStream.InternalStream, doubleBuffer, 0, bLength, true);
				apStrKey = 2;
			}//if

			if(this.InteriorColor != null)
			{
				int bLength = this.InteriorColor.GetComponents(doubleBuffer, 0);
				ContentStreamWriter.WriteColor(appearanceStream.InternalStream, doubleBuffer, 0, bLength, false);
				apStrKey++;
			}//if

			if(lineWidth > 0.0)
			{
				ContentStreamWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { lineWidth });
				ContentStreamWriter.WriteText(appearanceStream.InternalStream, "w\n");
			}//if

			// Without a four-number /L, only the color and width setup is written, and no path is
			// drawn.
			PdfCosArray lArray = this.CosAnnotation[PdfNames.L] as PdfCosArray;
			if(lArray != null)
			{
				if(lArray.Length == 4)
				{
					// The points are shifted by the rectangle's lower-left corner, so they are
					// relative to the /BBox origin. For example, LLX 5 with an x of 10 becomes 5.
					PdfPoint startPoint = new PdfPoint(lArray.GetElementAsNumber(0) - r.LLX, lArray.GetElementAsNumber(1) - r.LLY);
					PdfPoint endPoint = new PdfPoint(lArray.GetElementAsNumber(2) - r.LLX, lArray.GetElementAsNumber(3) - r.LLY);
					// The symbols are written first as unpainted subpaths. The single operator
					// after the final l then paints them together with the segment. Each call
					// returns where the segment should meet its symbol.
					PdfPoint lineStart = this.DrawStartSymbol(appearanceStream.InternalStream, startPoint, endPoint);
					PdfPoint lineEnd = this.DrawEndSymbol(appearanceStream.InternalStream, startPoint, endPoint);
				
					ContentStreamWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { lineStart.X, lineStart.Y });
					ContentStreamWriter.WriteText(appearanceStream.InternalStream, "m\n");
					ContentStreamWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { lineEnd.X, lineEnd.Y });
					ContentStreamWriter.WriteText(appearanceStream.InternalStream, "l " + apStrv[apStrKey] + "\n");
				}//if
			}//if
			
			// Compression happens only after all content has been written. /Filter tells readers
			// to decode the stream.
			appearanceStream.InternalStream = StreamFilters.FlateEncode(appearanceStream.InternalStream);
			appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;
			PdfCosDictionary apDictionary = new PdfCosDictionary();
			apDictionary[PdfNames.N] = appearanceStream;
			this.CosAnnotation[PdfNames.AP] = apDictionary;
			this.appearance = new PdfAnnotationAppearance(appearanceStream);
		}//method
		
		private PdfPoint DrawStartSymbol(Stream stream, PdfPoint startPoint, PdfPoint endPoint)
		{
			
			// None leaves the line at the point itself. Every other symbol is drawn at startPoint,
			// oriented towards endPoint.
			PdfLineEndSymbol symbol = this.StartLineSymbol;
			PdfPoint symbolEnd = null;
			switch(symbol)
			{
				case PdfLineEndSymbol.None:
					symbolEnd = startPoint;
					break;
				case PdfLineEndSymbol.Circle:
                    symbolEnd = this.DrawCircle(stream, startPoint, endPoint);					
					break;
				case PdfLineEndSymbol.ClosedArrow:
                    symbolEnd = this.DrawArrow(stream, startPoint, endPoint, false);
					break;
				case PdfLineEndSymbol.OpenArrow:
                    symbolEnd = this.DrawArrow(stream, startPoint, endPoint, true);
					break;
				case PdfLineEndSymbol.Square:
				case PdfLineEndSymbol.Diamond:
					symbolEnd = this.DrawPolygonSymbol(stream, startPoint, endPoint, symbol == PdfLineEndSymbol.Diamond);
					break;
			}//switch
			return symbolEnd;
		}//method

		private PdfPoint DrawEndSymbol(Stream stream, PdfPoint startPoint, PdfPoint endPoint)
		{
			
			// The arguments are swapped relative to DrawStartSymbol, so the symbol sits at
			// endPoint and points back towards startPoint.
			PdfLineEndSymbol symbol = this.EndLineSymbol;
			PdfPoint symbolEnd = null;
			switch(symbol)
			{
				case PdfLineEndSymbol.None:
					symbolEnd = endPoint;
					break;
				case PdfLineEndSymbol.Circle:
                    symbolEnd = this.DrawCircle(stream, endPoint, startPoint);					
					break;
				case PdfLineEndSymbol.ClosedArrow:
                    symbolEnd = this.DrawArrow(stream, endPoint, startPoint, false);
					break;
				case PdfLineEndSymbol.OpenArrow:
                    symbolEnd = this.DrawArrow(stream, endPoint, startPoint, true);
					break;
				case PdfLineEndSymbol.Square:
				case PdfLineEndSymbol.Diamond:
					symbolEnd = this.DrawPolygonSymbol(stream, endPoint, startPoint, symbol == PdfLineEndSymbol.Diamond);
					break;
			}//switch
			return symbolEnd;
		}//method

		private PdfPoint DrawArrow(Stream stream, PdfPoint startPoint, PdfPoint endPoint, bool open)
		{
			double lWidth = this.LineWidth;
			// The arrow size is the smaller of a third of the segment and five line widths. For
			// example, length 30 with w = 1 gives 5.
			double sLength = Math.Min(Math.Sqrt((startPoint.X - endPoint.X) * (startPoint.X - endPoint.X) + 
				(startPoint.Y - endPoint.Y) * (startPoint.Y - endPoint.Y)) / 3.0, lWidth * 5.0);
			// The y difference is negated here, so y4 subtracts the sine. The point (x4, y4) still
			// lies sLength along the line towards endPoint.
			double angle = Math.Atan2(startPoint.Y - endPoint.Y, endPoint.X - startPoint.X);
			double x4 = startPoint.X + sLength * Math.Cos(angle);
			double y4 = startPoint.Y - sLength * Math.Sin(angle);
			// (x1, y1) and (x3, y3) lie sLength / 2 to either side of (x4, y4). For start (0,0),
			// end (30,0) and w = 1, they are (5,-2.5) and (5,2.5), with the tip at (0,0).
			double x1 = x4 - sLength / 2.0 * Math.Sin(angle);
			double y1 = y4 - sLength / 2.0 * Math.Cos(angle);
			double x3 = x4 + sLength / 2.0 * Math.Sin(angle);
			double y3 = y4 + sLength / 2.0 * Math.Cos(angle);            
            ContentStreamWriter.WriteNumbers(stream, new double[] { x1, y1 });
            ContentStreamWriter.WriteText(stream, "m ");
            ContentStreamWriter.WriteNumbers(stream, new double[] { startPoint.X, startPoint.Y });
            ContentStreamWriter.WriteText(stream, "l ");
            ContentStreamWriter.WriteNumbers(stream, new double[] { x3, y3 });
            ContentStreamWriter.WriteText(stream, "l ");
			// The closed arrow is a triangle closed with h, and the line starts at its base (x4,
			// y4). The open arrow is two strokes, and the line starts at the tip.
			if(!open)
			{
                ContentStreamWriter.WriteText(stream, "h ");
			}//if
			if(!open)
			{
				return new PdfPoint(x4, y4);
			}
			else
			{
				return startPoint;
			}//if
		}//method

		private PdfPoint DrawCircle(Stream stream, PdfPoint startPoint, PdfPoint endPoint)
		{
			double lWidth = this.LineWidth;
			// The circle radius is the smaller of a third of the segment and three line widths.
			double sLength = Math.Min(Math.Sqrt((startPoint.X - endPoint.X) * (startPoint.X - endPoint.X) + 
				(startPoint.Y - endPoint.Y) * (startPoint.Y - endPoint.Y)) / 3.0, lWidth * 3.0);
			double angle = Math.Atan2(startPoint.Y - endPoint.Y, endPoint.X - startPoint.X);
			double x4 = startPoint.X + sLength * Math.Cos(angle);
			double y4 = startPoint.Y - sLength * Math.Sin(angle);
			// This is the standard factor for approximating a quarter circle with one cubic Bézier
			// curve. The four c segments below go counterclockwise from the rightmost point.
			double r = 0.5522999763488770;
            ContentStreamWriter.WriteNumbers(stream, new double[] { startPoint.X + sLength, startPoint.Y });
            ContentStreamWriter.WriteText(stream, "m\n");
            ContentStreamWriter.WriteNumbers(stream, new double[] 
				{ startPoint.X + sLength, startPoint.Y + sLength * r,
				  startPoint.X + sLength * r, startPoint.Y + sLength,
				  startPoint.X, startPoint.Y + sLength });
            ContentStreamWriter.WriteText(stream, "c\n");
            ContentStreamWriter.WriteNumbers(stream, new double[] 
				{ startPoint.X - sLength * r, startPoint.Y + sLength,
					startPoint.X - sLength, startPoint.Y + sLength * r,
					startPoint.X - sLength, startPoint.Y });
            ContentStreamWriter.WriteText(stream, "c\n");
            ContentStreamWriter.WriteNumbers(stream, new double[] 
				{ startPoint.X - sLength, startPoint.Y - sLength * r,
					startPoint.X - sLength * r, startPoint.Y - sLength,
					startPoint.X, startPoint.Y - sLength });
            ContentStreamWriter.WriteText(stream, "c\n");
            ContentStreamWriter.WriteNumbers(stream, new double[] 
				{ startPoint.X + sLength * r, startPoint.Y - sLength,
					startPoint.X + sLength, startPoint.Y - sLength * r,
					startPoint.X + sLength, startPoint.Y });
            ContentStreamWriter.WriteText(stream, "c\n");
			// The line begins where the circle meets the segment. For start (0,0), end (30,0) and
			// w = 1, the radius is 3 and the point returned is (3,0).
			return new PdfPoint(x4, y4);
		}//method

		/// <summary>
		/// Draws a square (sides along and across the line) or a diamond (corners on the line and
		/// across it) centred at startPoint, as large as the circle symbol. The return value is
		/// where the line itself should begin: the symbol's edge towards endPoint.
		/// </summary>
		private PdfPoint DrawPolygonSymbol(Stream stream, PdfPoint startPoint, PdfPoint endPoint, bool diamond)
		{
			double sLength = Math.Min(Math.Sqrt((startPoint.X - endPoint.X) * (startPoint.X - endPoint.X) +
				(startPoint.Y - endPoint.Y) * (startPoint.Y - endPoint.Y)) / 3.0, this.LineWidth * 3.0);
			// Unlike DrawArrow, this angle uses the plain y direction, so (ux, uy) is the unit
			// vector from startPoint towards endPoint.
			double angle = Math.Atan2(endPoint.Y - startPoint.Y, endPoint.X - startPoint.X);
			double ux = Math.Cos(angle);
			double uy = Math.Sin(angle);
			// Corner offsets in units of sLength, (along, across) the line turned into page axes.
			double[] corners = diamond
				? new double[] { ux, uy, -uy, ux, -ux, -uy, uy, -ux }
				: new double[] { ux - uy, uy + ux, -ux - uy, ux - uy, uy - ux, -ux - uy, ux + uy, uy - ux };
			// At angle 0, the square corners are (1,1), (-1,1), (-1,-1) and (1,-1), and the
			// diamond corners are (1,0), (0,1), (-1,0) and (0,-1), each times sLength.
			for (int i = 0; i < 4; i++)
			{
				ContentStreamWriter.WriteNumbers(stream, new double[] { startPoint.X + sLength * corners[2 * i], startPoint.Y + sLength * corners[2 * i + 1] });
				ContentStreamWriter.WriteText(stream, i == 0 ? "m\n" : "l\n");
			}
			ContentStreamWriter.WriteText(stream, "h\n");
			// For the square this is the midpoint of the side facing endPoint. For the diamond it
			// is the corner on the line.
			return new PdfPoint(startPoint.X + sLength * ux, startPoint.Y + sLength * uy);
		}//method
	}//class
}
