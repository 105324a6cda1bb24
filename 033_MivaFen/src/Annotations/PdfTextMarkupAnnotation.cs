/*
 * Models a text markup annotation (highlight, underline, strikeout or squiggly) over a PDF
 * annotation dictionary and rebuilds its appearance stream whenever its geometry, type or color
 * changes. Geometry reaches the dictionary by three paths: AllocateView derives one quadrilateral
 * from a rectangle and the rotation, VisualQuadPoints converts page-visual points to standard
 * coordinates once a page is known, and AddConfig reads XFDF coords directly. VisualQuadPoints and
 * AddConfig also write a /Rect that bounds the points. CleanContext reads /QuadPoints, /C,
 * /Subtype and Opacity back from the dictionary, so it has to run after those entries are written.
 * The XFDF writers export the same data as an element named after the markup type.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.Annotations
{
	public class PdfTextMarkupAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Last points given to VisualQuadPoints, in visual coordinates. They are kept so that
		/// OnPageUpdated can apply them once a page is attached.
		/// </summary>
		private PdfPoint[] visualQuadPoints;

		public PdfTextMarkupAnnotationType TextMarkupType
		{
			get
			{
				PdfTextMarkupAnnotationType result = PdfTextMarkupAnnotationType.Highlight;
				// A missing or unrecognised /Subtype falls back to Highlight.
				switch (base.UpdateQueue.JoinForm("/Subtype", ""))
				{
					case "/Highlight":
						result = PdfTextMarkupAnnotationType.Highlight;
						break;
					case "/Squiggly":
						result = PdfTextMarkupAnnotationType.Squiggly;
						break;
					case "/StrikeOut":
						result = PdfTextMarkupAnnotationType.StrikeOut;
						break;
					case "/Underline":
						result = PdfTextMarkupAnnotationType.Underline;
						break;
				}
				return result;
			}
			set
			{
				if (value != TextMarkupType)
				{
					// The enum name becomes the PDF name, e.g. StrikeOut gives /StrikeOut. The
					// appearance is rebuilt only when the type actually changes.
					base.UpdateQueue[PdfNames.Subtype] = new PdfCosName("/" + value);
					CleanContext(true);
				}
			}
		}

		internal override PdfStandardRectangle AllocateView
		{
			get
			{
				return base.AllocateView;
			}
			set
			{
				base.AllocateView = value;
				// Each rotation writes one quadrilateral in which points 1 and 2 form the top edge
				// and points 3 and 4 the bottom edge, relative to the text direction; this is the
				// order the drawing code in CleanContext uses. For rotation 0 and a rectangle from
				// 10,20 to 110,40 this gives [10 40 110 40 10 20 110 20]. Any other rotation
				// leaves /QuadPoints as it was.
				switch (Rotation)
				{
					case 0:
						base.UpdateQueue[PdfNames.QuadPoints] = new PdfCosArray(value.LLX, value.URY, value.URX, value.URY, value.LLX, value.LLY, value.URX, value.LLY);
						break;
					case 90:
						base.UpdateQueue[PdfNames.QuadPoints] = new PdfCosArray(value.LLX, value.LLY, value.LLX, value.URY, value.URX, value.LLY, value.URX, value.URY);
						break;
					case 180:
						base.UpdateQueue[PdfNames.QuadPoints] = new PdfCosArray(value.URX, value.LLY, value.LLX, value.LLY, value.URX, value.URY, value.LLX, value.URY);
						break;
					case 270:
						base.UpdateQueue[PdfNames.QuadPoints] = new PdfCosArray(value.URX, value.URY, value.URX, value.LLY, value.LLX, value.URY, value.LLX, value.LLY);
						break;
				}
				CleanContext(true);
			}
		}

		public PdfPoint[] VisualQuadPoints
		{
			get
			{
				PdfPoint[] array = null;
				if (base.UpdateQueue[PdfNames.QuadPoints] is PdfCosArray pdfCosArray)
				{
					// Each pair of numbers becomes one point, so eight numbers give four points.
					// An odd trailing number is dropped by the integer division.
					array = new PdfPoint[pdfCosArray.Length / 2];
					for (int i = 0; i < array.Length; i++)
					{
						array[i] = new PdfPoint(pdfCosArray.GetElementAsNumber(2 * i), pdfCosArray.GetElementAsNumber(2 * i + 1));
					}
				}
				// Without a page, the points are returned in standard coordinates without
				// conversion.
				if (base.page != null && array != null)
				{
					for (int j = 0; j < array.Length; j++)
					{
						array[j] = base.page.ConvertStandardPointToVisualPoint(array[j]);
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
				// Every quadrilateral takes four points, so 8 points describe two marked spans. An
				// empty array passes this check.
				if (value.Length % 4 != 0)
				{
					throw new ArgumentException("The length of DisplayQuadPoints must be a multiple of 4.");
				}
				visualQuadPoints = value;
				// With no page yet, the points are only stored here; OnPageUpdated applies them
				// later.
				if (base.page != null)
				{
					ApplyVisualQuadPoints(visualQuadPoints);
				}
			}
		}

		public PdfColor TextMarkupColor
		{
			get
			{
				PdfColor result = null;
				if (base.UpdateQueue[PdfNames.C] is PdfCosArray pdfCosArray)
				{
					double[] array = pdfCosArray.DisableDeployment();
					// The number of components picks the color type: 1 gives gray, 3 gives RGB and
					// 4 gives CMYK, while any other count gives null. RGB components are scaled to
					// bytes with rounding, e.g. 0.5 becomes 128.
					switch (array.Length)
					{
						case 1:
							result = new PdfGrayColor(array[0]);
							break;
						case 3:
							result = new PdfRgbColor((byte)(255.0 * array[0] + 0.5), (byte)(255.0 * array[1] + 0.5), (byte)(255.0 * array[2] + 0.5));
							break;
						case 4:
							result = new PdfCmykColor(array[0], array[1], array[2], array[3]);
							break;
					}
				}
				return result;
			}
			set
			{
				if (value != null)
				{
					// Only gray, RGB and CMYK can be stored, which matches the three component
					// counts the getter understands.
					switch (value.ColorSpace.Type)
					{
						case PdfColorSpaceType.Gray:
						case PdfColorSpaceType.Rgb:
						case PdfColorSpaceType.Cmyk:
							break;
						default:
							throw new ArgumentOutOfRangeException("TextMarkupColor", "TextMarkupColor must be Gray, RGB or CMYK.");
					}
					double[] colorValues = value.RebuildAssembly;
					base.UpdateQueue[PdfNames.C] = new PdfCosArray(colorValues);
				}
				else
				{
					// Passing null sets /C to null. The getter then returns null, and CleanContext
					// writes only the graphics state line and no markup.
					base.UpdateQueue[PdfNames.C] = null;
				}
				CleanContext(true);
			}
		}

		public PdfTextMarkupAnnotation()
		{
			// A new annotation defaults to a yellow (RGB 1 1 0) highlight with a placeholder
			// 1-by-1 /Rect, and gets an appearance straight away.
			base.UpdateQueue[PdfNames.Subtype] = PdfNames.Highlight;
			base.UpdateQueue[PdfNames.Rect] = new PdfCosArray(0.0, 0.0, 1.0, 1.0);
			base.UpdateQueue[PdfNames.C] = new PdfCosArray(1.0, 1.0, 0.0);
			base.annotationType = PdfAnnotationType.TextMarkup;
			CleanContext(true);
		}

		internal PdfTextMarkupAnnotation(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			base.annotationType = PdfAnnotationType.TextMarkup;
		}

		protected override void OnPageUpdated(PdfPage page)
		{
			// Points given before the page was known are applied now that conversion to standard
			// coordinates is possible.
			if (visualQuadPoints != null)
			{
				ApplyVisualQuadPoints(visualQuadPoints);
			}
		}

		private void ApplyVisualQuadPoints(PdfPoint[] points)
		{
			// These sentinel bounds are replaced by the first point. With no points they remain
			// and are written to /Rect unchanged.
			double num = 999999.0;
			double num2 = -999999.0;
			double num3 = 999999.0;
			double num4 = -999999.0;
			PdfCosArray pdfCosArray = new PdfCosArray();
			for (int i = 0; i < points.Length; i++)
			{
				// Each visual point is converted to standard coordinates before both the
				// /QuadPoints array and the running bounds use it.
				PdfPoint pdfPoint = base.page.ConvertVisualPointToStandardPoint(points[i]);
				if (pdfPoint.X < num)
				{
					num = pdfPoint.X;
				}
				if (pdfPoint.X > num2)
				{
					num2 = pdfPoint.X;
				}
				if (pdfPoint.Y < num3)
				{
					num3 = pdfPoint.Y;
				}
				if (pdfPoint.Y > num4)
				{
					num4 = pdfPoint.Y;
				}
				pdfCosArray.Add(new PdfCosNumber(pdfPoint.X));
				pdfCosArray.Add(new PdfCosNumber(pdfPoint.Y));
			}
			base.UpdateQueue[PdfNames.QuadPoints] = pdfCosArray;
			// /Rect is the bounding box of all converted points, e.g. points (10,20) and (110,40)
			// give [10 20 110 40].
			base.UpdateQueue[PdfNames.Rect] = new PdfCosArray(num, num3, num2, num4);
			CleanContext(true);
		}

		internal override void CleanContext(bool clear)
		{
			// While isInitialization is set, this returns without touching /AP or the appearance
			// field.
			if (isInitialization)
			{
				return;
			}
			PdfCosStream pdfCosStream = new PdfCosStream();
			pdfCosStream[PdfNames.Type] = PdfNames.XObject;
			pdfCosStream[PdfNames.Subtype] = PdfNames.Form;
			pdfCosStream[PdfNames.FormType] = new PdfCosNumber(1.0);
			PdfCosArray pdfCosArray = new PdfCosArray();
			pdfCosArray.Add(PdfNames.PDF);
			PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
			pdfCosDictionary[PdfNames.ProcSet] = pdfCosArray;
			PdfCosDictionaryContainer pdfCosDictionaryContainer = new PdfCosDictionaryContainer();
			pdfCosDictionaryContainer[PdfNames.Type] = PdfNames.ExtGState;
			// Constant alpha is written only below full opacity. The Multiply blend mode is always
			// set, so the markup color darkens the content beneath it rather than covering it.
			if (base.Opacity < 1.0)
			{
				pdfCosDictionaryContainer[PdfNames.CA] = new PdfCosNumber(base.Opacity);
				pdfCosDictionaryContainer[PdfNames.ca] = new PdfCosNumber(base.Opacity);
			}
			pdfCosDictionaryContainer[PdfNames.BM] = PdfNames.Multiply;
			PdfCosDictionary pdfCosDictionary2 = new PdfCosDictionary();
			pdfCosDictionary2["/GS1"] = pdfCosDictionaryContainer;
			pdfCosDictionary[PdfNames.ExtGState] = pdfCosDictionary2;
			string value = "/GS1 gs\r\n";
			pdfCosStream[PdfNames.Resources] = pdfCosDictionary;
			PdfStandardRectangle allocateView = AllocateView;
			double[] array = new double[4]
			{
				allocateView.LLX,
				allocateView.LLY,
				allocateView.URX,
				allocateView.URY
			};
			pdfCosStream[PdfNames.BBox] = new PdfCosArray(array);
			// The BBox is the AllocateView rectangle in page space, and this matrix shifts its
			// lower-left corner to the origin.
			double[] array2 = new double[6]
			{
				1.0,
				0.0,
				0.0,
				1.0,
				-allocateView.LLX,
				-allocateView.LLY
			};
			pdfCosStream[PdfNames.Matrix] = new PdfCosArray(array2);
			pdfCosStream.InternalStream = new PdfBlockStream();
			pdfCosStream.InternalStream.UnregisterClient(value);
			PdfColor textMarkupColor = TextMarkupColor;
			double[] array4;
			int num;
			// Each quadrilateral takes eight numbers, so 16 numbers give num = 2. Without
			// /QuadPoints, num is 0 and each type falls back to drawing across the whole
			// rectangle.
			if (base.UpdateQueue[PdfNames.QuadPoints] is PdfCosArray pdfCosArray2)
			{
				double[] array3 = pdfCosArray2.DisableDeployment();
				array4 = array3;
				num = array3.Length / 8;
			}
			else
			{
				array4 = null;
				num = 0;
			}
			// With no color, only the graphics state line is written and no marks are drawn.
			if (textMarkupColor != null)
			{
				int num2 = textMarkupColor.UncheckAssembly(doubleBuffer, 0);
				switch (TextMarkupType)
				{
					case PdfTextMarkupAnnotationType.Highlight:
						{
							// The final argument is false only here, for the one type that fills
							// its shape; the other types pass true and stroke lines.
							pdfCosStream.InternalStream.ConnectDatabase(doubleBuffer, 0, num2, false);
							if (num <= 0)
							{
								pdfCosStream.InternalStream.EnableClient(allocateView.LLX, allocateView.LLY, allocateView.Width, allocateView.Height);
								pdfCosStream.InternalStream.UnregisterClient("re f");
								break;
							}
							// The path visits points 1, 2, 4 and 3 and then closes, which traces
							// the outline of the quadrilateral without crossing, given the point
							// order that AllocateView writes.
							for (int i = 0; i < num; i++)
							{
								int num3 = i * 8;
								pdfCosStream.InternalStream.EnableClient(array4[num3], array4[num3 + 1]);
								pdfCosStream.InternalStream.UnregisterClient("m ");
								pdfCosStream.InternalStream.EnableClient(array4[num3 + 2], array4[num3 + 3]);
								pdfCosStream.InternalStream.UnregisterClient("l ");
								pdfCosStream.InternalStream.EnableClient(array4[num3 + 6], array4[num3 + 7]);
								pdfCosStream.InternalStream.UnregisterClient("l ");
								pdfCosStream.InternalStream.EnableClient(array4[num3 + 4], array4[num3 + 5]);
								pdfCosStream.InternalStream.UnregisterClient("l h f\r\n");
							}
							break;
						}
					case PdfTextMarkupAnnotationType.Underline:
						{
							pdfCosStream.InternalStream.UnregisterClient("1 w ");
							pdfCosStream.InternalStream.ConnectDatabase(doubleBuffer, 0, num2, true);
							if (num <= 0)
							{
								pdfCosStream.InternalStream.UnregisterClient("0 0.5 m ");
								pdfCosStream.InternalStream.EnableClient(allocateView.Width);
								pdfCosStream.InternalStream.UnregisterClient("0.5 l S");
								break;
							}
							for (int j = 0; j < num; j++)
							{
								int num4 = j * 8;
								// The line joins points 3 and 4, the bottom edge, raised by half a
								// unit so that the 1-unit stroke sits on top of that edge.
								pdfCosStream.InternalStream.EnableClient(array4[num4 + 4], array4[num4 + 5] + 0.5);
								pdfCosStream.InternalStream.UnregisterClient("m ");
								pdfCosStream.InternalStream.EnableClient(array4[num4 + 6], array4[num4 + 7] + 0.5);
								pdfCosStream.InternalStream.UnregisterClient("l S\r\n");
							}
							break;
						}
					case PdfTextMarkupAnnotationType.StrikeOut:
						{
							pdfCosStream.InternalStream.UnregisterClient("1 w ");
							pdfCosStream.InternalStream.ConnectDatabase(doubleBuffer, 0, num2, true);
							if (num <= 0)
							{
								pdfCosStream.InternalStream.UnregisterClient("0 ");
								pdfCosStream.InternalStream.EnableClient(allocateView.Height / 2.0);
								pdfCosStream.InternalStream.UnregisterClient("m ");
								pdfCosStream.InternalStream.EnableClient(allocateView.Width, allocateView.Height / 2.0);
								pdfCosStream.InternalStream.UnregisterClient(" l S");
								break;
							}
							for (int k = 0; k < num; k++)
							{
								int num5 = k * 8;
								// The line runs from the midpoint of points 1 and 3 to the
								// midpoint of points 2 and 4, through the middle of the span. For
								// example, [10 40 110 40 10 20 110 20] gives a line from (10,30)
								// to (110,30).
								pdfCosStream.InternalStream.EnableClient((array4[num5] + array4[num5 + 4]) / 2.0, (array4[num5 + 1] + array4[num5 + 5]) / 2.0);
								pdfCosStream.InternalStream.UnregisterClient("m ");
								pdfCosStream.InternalStream.EnableClient((array4[num5 + 2] + array4[num5 + 6]) / 2.0, (array4[num5 + 3] + array4[num5 + 7]) / 2.0);
								pdfCosStream.InternalStream.UnregisterClient("l S\r\n");
							}
							break;
						}
					case PdfTextMarkupAnnotationType.Squiggly:
						{
							pdfCosStream.InternalStream.UnregisterClient("1 w ");
							pdfCosStream.InternalStream.ConnectDatabase(doubleBuffer, 0, num2, true);
							if (num <= 0)
							{
								pdfCosStream.InternalStream.UnregisterClient("0 0 m ");
								bool flag = true;
								double num6 = 2.0;
								// This draws a zigzag with 2-unit steps: x=2 at height 2, x=4 at
								// height 0, x=6 at height 2, and so on while x stays below the
								// width.
								for (double num7 = num6; num7 < allocateView.Width; num7 += num6)
								{
									pdfCosStream.InternalStream.EnableClient(num7, flag ? num6 : 0.0);
									pdfCosStream.InternalStream.UnregisterClient("l ");
									flag = !flag;
								}
								pdfCosStream.InternalStream.UnregisterClient("S");
								break;
							}
							for (int l = 0; l < num; l++)
							{
								int num8 = l * 8;
								// Each quadrilateral is drawn inside its own saved state. The
								// origin moves to point 3 and the axes turn by the angle from
								// point 3 to point 4, so the zigzag follows the bottom edge even
								// when the text is slanted or rotated.
								pdfCosStream.InternalStream.UnregisterClient(" q\n");
								pdfCosStream.InternalStream.EnableClient(1.0, 0.0, 0.0, 1.0, array4[num8 + 4], array4[num8 + 5]);
								pdfCosStream.InternalStream.UnregisterClient(" cm\n");
								PdfMatrix pdfMatrix = PdfMatrix.RotatedMatrix(Math.Atan2(array4[num8 + 7] - array4[num8 + 5], array4[num8 + 6] - array4[num8 + 4]) * 180.0 / Math.PI);
								pdfCosStream.InternalStream.EnableClient(pdfMatrix.M11, pdfMatrix.M12, pdfMatrix.M21, pdfMatrix.M22, pdfMatrix.TX, pdfMatrix.TY);
								pdfCosStream.InternalStream.UnregisterClient(" cm\n");
								// num9 is the length of the bottom edge. For example, an edge from
								// (10,20) to (110,20) has length 100, which gives zigzag vertices
								// at x=2, 4, up to 98.
								double num9 = Math.Sqrt((array4[num8 + 7] - array4[num8 + 5]) * (array4[num8 + 7] - array4[num8 + 5]) + (array4[num8 + 6] - array4[num8 + 4]) * (array4[num8 + 6] - array4[num8 + 4]));
								pdfCosStream.InternalStream.EnableClient(0.0, 0.0);
								pdfCosStream.InternalStream.UnregisterClient(" m ");
								bool flag2 = true;
								double num10 = 2.0;
								for (double num11 = num10; num11 < num9; num11 += num10)
								{
									pdfCosStream.InternalStream.EnableClient(num11, flag2 ? num10 : 0.0);
									pdfCosStream.InternalStream.UnregisterClient("l ");
									flag2 = !flag2;
								}
								pdfCosStream.InternalStream.UnregisterClient("S\r\n");
								pdfCosStream.InternalStream.UnregisterClient(" Q\n");
							}
							break;
						}
				}
			}
			// The stream is replaced by the result of Filter.Allocate and marked /FlateDecode. /AP
			// gets this stream as its /N entry, and the appearance field wraps the same stream.
			pdfCosStream.InternalStream = Filter.Allocate(pdfCosStream.InternalStream);
			pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
			PdfCosDictionary pdfCosDictionary3 = new PdfCosDictionary();
			pdfCosDictionary3[PdfNames.N] = pdfCosStream;
			base.UpdateQueue[PdfNames.AP] = pdfCosDictionary3;
			base.appearance = new PdfAnnotationAppearance(pdfCosStream);
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			// The element name is the lowercased type, e.g. StrikeOut gives "strikeout".
			xtw.WriteStartElement(TextMarkupType.ToString().ToLower());
			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);
			PdfColor textMarkupColor = TextMarkupColor;
			if (textMarkupColor != null)
			{
				xtw.WriteAttributeString("color", textMarkupColor.ToRgbColor().CleanServer());
			}
			if (base.UpdateQueue[PdfNames.QuadPoints] is PdfCosArray pdfCosArray)
			{
				double[] array = pdfCosArray.DisableDeployment();
				StringBuilder stringBuilder = new StringBuilder();
				for (int i = 0; i < array.Length; i++)
				{
					// Each number is written with up to six decimals and followed by ", ",
					// including after the last one, e.g. [10 40.5] gives "10, 40.5, ".
					stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:0.######}, ", array[i]);
				}
				xtw.WriteAttributeString("coords", stringBuilder.ToString());
			}
		}

		internal override void AddConfig(XmlNode node, XmlNameCache nameCache)
		{
			base.AddConfig(node, nameCache);
			if (node.Attributes.TryGetValue(nameCache.GetName("color"), out var value))
			{
				// Setting the color through the property also rebuilds the appearance.
				TextMarkupColor = PdfRgbColor.EnableXmlFile(value);
			}
			if (!node.Attributes.TryGetValue(nameCache.GetName("coords"), out var value2))
			{
				return;
			}
			// Both commas and spaces act as separators, and empty pieces are removed, so the
			// trailing separator written by WriteXFDFAttributes produces no extra entry.
			string[] array = value2.Split(new char[2]
			{
				',',
				' '
			}, StringSplitOptions.RemoveEmptyEntries);
			double[] array2 = new double[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				// A piece that does not parse leaves 0 in its slot, because TryParse sets its
				// output to zero on failure.
				double.TryParse(array[i], NumberStyles.Float, CultureInfo.InvariantCulture, out array2[i]);
			}
			double num = 999999.0;
			double num2 = -999999.0;
			double num3 = 999999.0;
			double num4 = -999999.0;
			PdfCosArray pdfCosArray = new PdfCosArray();
			for (int j = 0; j < array2.Length; j++)
			{
				// Even positions are x values and odd positions are y values; both feed the
				// bounding box that is written to /Rect alongside /QuadPoints.
				if (j % 2 == 0)
				{
					if (array2[j] < num)
					{
						num = array2[j];
					}
					if (array2[j] > num2)
					{
						num2 = array2[j];
					}
				}
				else
				{
					if (array2[j] < num3)
					{
						num3 = array2[j];
					}
					if (array2[j] > num4)
					{
						num4 = array2[j];
					}
				}
				pdfCosArray.Add(new PdfCosNumber(array2[j]));
			}
			base.UpdateQueue[PdfNames.QuadPoints] = pdfCosArray;
			base.UpdateQueue[PdfNames.Rect] = new PdfCosArray(num, num3, num2, num4);
		}
	}
}
