/*
 * Exposes a text markup annotation (highlight, underline, strike-out or squiggly) over its COS
 * dictionary. It keeps /Subtype, /QuadPoints, /Rect and /C in step and rebuilds the normal
 * appearance stream after each change that affects drawing. Converting quad points from visual to
 * standard coordinates needs the page, so points given in visual coordinates are cached. They are
 * applied at once if a page exists, otherwise when OnPageUpdated runs. GenerateAppearance reads
 * the current subtype, rectangle, rotation, opacity and color, so those entries must exist before
 * it is called.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a PDF text markup annotation.
	/// </summary>
	public class PdfTextMarkupAnnotation : PdfMarkupAnnotation
	{

		/// <summary> 
		/// Initializes a new instance of the PdfTextMarkupAnnotation class. 
		/// </summary> 
		public PdfTextMarkupAnnotation()
		{
			// Subtype, Rect and C are written first because GenerateAppearance below reads the
			// type, rectangle and color from them. The 1 1 0 triple is RGB yellow, drawn on a 1 by
			// 1 placeholder rectangle.
			CosAnnotation[PdfNames.Subtype] = PdfNames.Highlight;
			CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			CosAnnotation[PdfNames.C] = new PdfCosArray(new double[] { 1, 1, 0 });
			annotationType = PdfAnnotationType.TextMarkup;
			GenerateAppearance();
		}

		internal PdfTextMarkupAnnotation(PdfCosDictionary cosDictionary)
			: base(cosDictionary)
		{
			annotationType = PdfAnnotationType.TextMarkup;
		}

		/// <summary>
		/// Holds the last value set through VisualQuadPoints so it can be applied once a page is
		/// known. It is null until then.
		/// </summary>
		private PdfPoint[] visualQuadPoints;

		/// <summary>
		/// Gets or sets the quadrilaterals the markup covers, four points each, in visual page
		/// coordinates.
		/// </summary>
		public PdfPoint[] VisualQuadPoints
		{
			get
			{
				PdfPoint[] array = null;
				PdfCosArray pdfCosArray = CosAnnotation[PdfNames.QuadPoints] as PdfCosArray;
				if (pdfCosArray != null)
				{
					// Each pair of numbers becomes one point, so eight numbers give four points
					// and an odd-length array drops its last number.
					array = new PdfPoint[pdfCosArray.Length / 2];
					for (int i = 0; i < array.Length; i++)
					{
						array[i] = new PdfPoint(pdfCosArray.GetElementAsNumber(2 * i), pdfCosArray.GetElementAsNumber(2 * i + 1));
					}
				}
				// Without a page, the points are returned in standard coordinates, unconverted.
				if (Page != null && array != null)
				{
					for (int j = 0; j < array.Length; j++)
					{
						array[j] = Page.ConvertStandardPointToVisualPoint(array[j]);
					}
				}
				return array;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// Each quadrilateral needs four points, so lengths 0, 4 and 8 pass while 6 throws.
				if (value.Length % 4 != 0)
				{
					throw new ArgumentException("The length of DisplayQuadPoints must be a multiple of 4.");
				}
				visualQuadPoints = value;
				if (Page != null)
				{
					ApplyVisualQuadPoints(visualQuadPoints);
				}
			}
		}

		/// <summary>
		/// Applies points that were set before the page was attached, or reapplies them for a new
		/// page.
		/// </summary>
		protected override void OnPageUpdated(PdfPage page)
		{
			if (visualQuadPoints != null)
			{
				ApplyVisualQuadPoints(visualQuadPoints);
			}
		}

		/// <summary>
		/// Writes /QuadPoints in standard page coordinates and makes Rect their bounding box.
		/// </summary>
		private void ApplyVisualQuadPoints(PdfPoint[] points)
		{
			// The first converted point replaces these sentinels. With an empty array they
			// survive, and Rect becomes 999999, 999999, -999999, -999999.
			double minX = 999999.0;
			double maxX = -999999.0;
			double minY = 999999.0;
			double maxY = -999999.0;
			PdfCosArray pdfCosArray = new PdfCosArray();
			for (int i = 0; i < points.Length; i++)
			{
				PdfPoint pdfPoint = Page.ConvertVisualPointToStandardPoint(points[i]);
				minX = Math.Min(minX, pdfPoint.X);
				maxX = Math.Max(maxX, pdfPoint.X);
				minY = Math.Min(minY, pdfPoint.Y);
				maxY = Math.Max(maxY, pdfPoint.Y);
				pdfCosArray.Add(new PdfCosNumber(pdfPoint.X));
				pdfCosArray.Add(new PdfCosNumber(pdfPoint.Y));
			}
			CosAnnotation[PdfNames.QuadPoints] = pdfCosArray;
			// Rect is the bounding box of all converted points. For example, (10,20), (50,20),
			// (10,5) and (50,5) give [10 5 50 20].
			CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { minX, minY, maxX, maxY });
			GenerateAppearance();
		}

		/// <summary>
		/// Gets or sets the type of the text markup annotation.
		/// </summary>
		public PdfTextMarkupAnnotationType TextMarkupType
		{
			get
			{
				var temp = PdfTextMarkupAnnotationType.Highlight;
				// A missing or unknown subtype reads as Highlight.
				var subtypeName = CosAnnotation.GetKeyValueAsString("/Subtype", "");

				if (subtypeName == "/Highlight")
				{
					temp = PdfTextMarkupAnnotationType.Highlight;
				}
				else if (subtypeName == "/Squiggly")
				{
					temp = PdfTextMarkupAnnotationType.Squiggly;
				}
				else if (subtypeName == "/StrikeOut")
				{
					temp = PdfTextMarkupAnnotationType.StrikeOut;
				}
				else if (subtypeName == "/Underline")
				{
					temp = PdfTextMarkupAnnotationType.Underline;
				}

				return temp;
			}
			set
			{
				if (value != TextMarkupType)
				{
					// The enum member name becomes the PDF name, so Squiggly is written as
					// /Squiggly, which is the name the getter reads back. The appearance is
					// rebuilt only when the type actually changes.
					CosAnnotation[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());
					GenerateAppearance();
				}
			}
		}

		internal override PdfStandardRectangle StandardRectangle
		{
			get
			{
				return base.StandardRectangle;
			}
			set
			{
				base.StandardRectangle = value;

				// The rectangle becomes a single quadrilateral ordered upper-left, upper-right,
				// lower-left, lower-right, and it replaces any earlier quad points. For example,
				// LLX 10, LLY 5, URX 50, URY 20 gives 10 20 50 20 10 5 50 5.
				CosAnnotation[PdfNames.QuadPoints] = new PdfCosArray(new double[] { value.LLX, value.URY,
					value.URX, value.URY, value.LLX, value.LLY, value.URX, value.LLY });

				GenerateAppearance();
			}
		}

		/// <summary>
		/// Gets or sets the color of the line that surrounds the annotation when it is activated. The color can be a Gray, RGB or CMYK color.
		/// </summary>
		public PdfColor TextMarkupColor
		{
			get
			{
				PdfColor color = null;

				var array = CosAnnotation[PdfNames.C] as PdfCosArray;
				if (array != null)
				{
					double[] values = array.ToDoubleArray();
					// One component is read as gray, three as RGB and four as CMYK. Any other
					// count yields null.
					switch (values.Length)
					{
						case 1:
							color = new PdfGrayColor(values[0]);
							break;
						case 3:
							// Each RGB component is scaled to 0..255 and rounded, so 0.5 becomes
							// 127.5 + 0.5, giving 128.
							color = new PdfRgbColor((byte)((byte.MaxValue * values[0]) + 0.5), (byte)((byte.MaxValue * values[1]) + 0.5), (byte)((byte.MaxValue * values[2]) + 0.5));
							break;
						case 4:
							color = new PdfCmykColor(values[0], values[1], values[2], values[3]);
							break;
					}
				}

				return color;
			}
			set
			{
				if (value != null)
				{
					if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) &&
						(value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
					{
						throw new ArgumentOutOfRangeException("TextMarkupColor", "TextMarkupColor must be Gray, RGB or CMYK.");
					}

					var values = value.Components;

					CosAnnotation[PdfNames.C] = new PdfCosArray(values);
				}
				else
				{
					// With no color, GenerateAppearance writes no drawing operators, leaving only
					// the optional graphics state line.
					CosAnnotation[PdfNames.C] = null;
				}
				GenerateAppearance();
			}
		}

		internal override void GenerateAppearance()
		{
			PdfCosStream appearanceCosStream = new PdfCosStream();

			appearanceCosStream[PdfNames.Type] = PdfNames.XObject;
			appearanceCosStream[PdfNames.Subtype] = PdfNames.Form;

			appearanceCosStream[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosArray procSetCosArray = new PdfCosArray();
			procSetCosArray.Add(PdfNames.PDF);

			PdfCosDictionary cosResources = new PdfCosDictionary();
			cosResources[PdfNames.ProcSet] = procSetCosArray;
			string opacityGStateName = "";

			// Highlight always uses a Multiply blend state and ignores Opacity. Other types get an
			// opacity state only when Opacity is in [0, 1), and a negative value adds none.
			if (TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
			{
				var blendModeGStateCosDictionary = new PdfCosDictionaryContainer();
				blendModeGStateCosDictionary[PdfNames.Type] = PdfNames.ExtGState;
				blendModeGStateCosDictionary[PdfNames.BM] = PdfNames.Multiply;

				var extGStateCosDictionary = new PdfCosDictionary();
				extGStateCosDictionary["/MultiplyBlendMode"] = blendModeGStateCosDictionary;

				cosResources[PdfNames.ExtGState] = extGStateCosDictionary;
				// This name, with its line break, is written as the first content of the stream.
				// It stays empty when no state is set.
				opacityGStateName = "/MultiplyBlendMode gs\r\n";
			}
			else if (Opacity < 1)
			{
				if (Opacity >= 0)
				{
					var opacityGStateCosDictionary = new PdfCosDictionaryContainer();
					opacityGStateCosDictionary[PdfNames.Type] = PdfNames.ExtGState;
					opacityGStateCosDictionary[PdfNames.CA] = new PdfCosNumber(Opacity);
					opacityGStateCosDictionary[PdfNames.ca] = new PdfCosNumber(Opacity);
					// also add blend mode.
					opacityGStateCosDictionary[PdfNames.BM] = PdfNames.Multiply;

					var extGStateCosDictionary = new PdfCosDictionary();
					extGStateCosDictionary["/Opacity"] = opacityGStateCosDictionary;

					cosResources[PdfNames.ExtGState] = extGStateCosDictionary;
					opacityGStateName = "/Opacity gs\r\n";
				}
			}

			appearanceCosStream[PdfNames.Resources] = cosResources;

			PdfStandardRectangle rect = StandardRectangle;

			double width = rect.Width;
			double height = rect.Height;

			int rotation = Rotation;

			// For quarter turns the box swaps width and height. For example, a 100 by 20 rectangle
			// at 90 degrees gets BBox 0 0 20 100.
			if ((rotation == 90) || (rotation == -90) || (rotation == 270) || (rotation == -270))
			{
				width = rect.Height;
				height = rect.Width;
			}

			double[] bbox = new double[] { 0, 0, width, height }; ;
			appearanceCosStream[PdfNames.BBox] = new PdfCosArray(bbox);

			double[] matrix = ContentOperatorWriter.GetQuarterTurnMatrix(bbox, rotation);

			appearanceCosStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			appearanceCosStream.InternalStream = new PdfBlockStream();

			ContentStreamWriter.WriteText(appearanceCosStream.InternalStream, opacityGStateName);

			var color = TextMarkupColor;
			if (color != null)
			{
				int componentCount = color.GetComponents(doubleBuffer, 0);

				var textMarkupType = TextMarkupType;
				switch (textMarkupType)
				{
					case PdfTextMarkupAnnotationType.Highlight:
						// Highlight fills the whole box, so it passes false here where the
						// stroking types pass true.
						ContentStreamWriter.WriteColor(appearanceCosStream.InternalStream, doubleBuffer, 0, componentCount, false);
						ContentStreamWriter.WriteText(appearanceCosStream.InternalStream, "0 0 ");
						ContentStreamWriter.WriteNumbers(appearanceCosStream.InternalStream, new double[] { width, height });
						ContentStreamWriter.WriteText(appearanceCosStream.InternalStream, "re f");
						break;
					case PdfTextMarkupAnnotationType.Underline:
						// Underline sets a 1-unit line width and strokes at y 0.5 across the full
						// width. Strike-out and squiggly keep the current line width.
						ContentStreamWriter.WriteText(appearanceCosStream.InternalStream, "1 w ");
						ContentStreamWriter.WriteColor(appearanceCosStream.InternalStream, doubleBuffer, 0, componentCount, true);
						ContentStreamWriter.WriteText(appearanceCosStream.InternalStream, "0 0.5 m ");
						ContentStreamWriter.WriteNumbers(appearanceCosStream.InternalStream, new double[] { width });
						ContentStreamWriter.WriteText(appearanceCosStream.InternalStream, "0.5 l S");
						break;
					case PdfTextMarkupAnnotationType.StrikeOut:
						ContentStreamWriter.WriteColor(appearanceCosStream.InternalStream, doubleBuffer, 0, componentCount, true);
						ContentStreamWriter.WriteText(appearanceCosStream.InternalStream, "0 ");
						ContentStreamWriter.WriteNumbers(appearanceCosStream.InternalStream, new double[] { height / 2d });
						ContentStreamWriter.WriteText(appearanceCosStream.InternalStream, "m ");
						ContentStreamWriter.WriteNumbers(appearanceCosStream.InternalStream, new double[] { width, height / 2d });
						ContentStreamWriter.WriteText(appearanceCosStream.InternalStream, " l S");
						break;
					case PdfTextMarkupAnnotationType.Squiggly:
						ContentStreamWriter.WriteColor(appearanceCosStream.InternalStream, doubleBuffer, 0, componentCount, true);
						ContentStreamWriter.WriteText(appearanceCosStream.InternalStream, "0 0 m ");

						bool upDown = true;
						double unit = 2d;
						// The zigzag alternates between y 2 and y 0 every 2 units and stops before
						// x reaches width. Width 7 gives vertices at x 2, 4 and 6 with y 2, 0 and
						// 2, and a width of 2 or less draws only the initial move.
						for (double x = unit; x < width; x += unit)
						{
							ContentStreamWriter.WriteNumbers(appearanceCosStream.InternalStream, new double[] { x, upDown ? unit : 0d });
							ContentStreamWriter.WriteText(appearanceCosStream.InternalStream, "l ");
							upDown = !upDown;
						}
						ContentStreamWriter.WriteText(appearanceCosStream.InternalStream, "S"); // append stroke
						break;
				}
			}

			// The content is Flate-compressed after writing, and /Filter must name FlateDecode so
			// readers decode it.
			appearanceCosStream.InternalStream = StreamFilters.FlateEncode(appearanceCosStream.InternalStream);
			appearanceCosStream[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary appearanceCosDictionary = new PdfCosDictionary();
			appearanceCosDictionary[PdfNames.N] = appearanceCosStream;

			// The new stream replaces the whole /AP dictionary as its normal appearance, and the
			// appearance field is refreshed to match.
			CosAnnotation[PdfNames.AP] = appearanceCosDictionary;
			appearance = new PdfAnnotationAppearance(appearanceCosStream);
		}
	}
}
