/*
 * Wraps a PDF polyline annotation dictionary, reading and writing its vertices, colors and border
 * width directly in the underlying COS dictionary. Each drawing property setter stores its value
 * and then rebuilds a Flate-compressed form XObject used as the normal appearance. Points converts
 * between view coordinates and page user space through PageHelper, and its setter also recomputes
 * Rect around the vertices. GenerateAppearance reads Rect, Rotation, Opacity, both colors,
 * LineWidth and the Vertices array, so each value must be stored before the appearance is rebuilt.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Class that represents the polyline annotation.
	/// </summary>
	public class PdfPolylineAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Initializes a new instance of the PdfPolylineAnnotation class.
		/// </summary>
		public PdfPolylineAnnotation()
		{
			// Initialize the dictionary.
			CosAnnotation[PdfNames.Subtype] = PdfNames.PolyLine;
			// Placeholder 1x1 rectangle; the Points setter replaces it with a box fitted to the
			// vertices.
			CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			// Default stroke color is pure red as RGB components (1, 0, 0).
			CosAnnotation[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });

			// Initialize the internal data.
			annotationType = PdfAnnotationType.Polyline;

			// Create the appearance of the annotation.
			GenerateAppearance();
		}

		/// <summary>
		/// Internal constructor, create the annotation wrapper for existing one.
		/// </summary>
		internal PdfPolylineAnnotation(PdfCosDictionary dictionary) : base(dictionary)
		{
			// Wrapping an existing dictionary does not call GenerateAppearance, so the stored /AP
			// is kept until a property changes.
			annotationType = PdfAnnotationType.Polyline;
		}

		/// <summary>
		/// Gets or sets the points of the polyline path. Valid only for polyline / polygon annotations.
		/// </summary>
		public PdfPoint[] Points
		{
			get
			{
				// Stays null when /Vertices is missing, is not an array, or is empty.
				PdfPoint[] points = null;

				PdfCosArray cosPoints = CosAnnotation[PdfNames.Vertices] as PdfCosArray;
				if (cosPoints != null)
				{
					if (cosPoints.Length > 0)
					{
						// Integer division drops a trailing unpaired number; for example, 5
						// numbers give 2 points, and a single number gives an empty array.
						points = new PdfPoint[cosPoints.Length / 2];

						for (int i = 0; i < points.Length; i++)
						{
							double x = cosPoints.GetElementAsNumber(2 * i + 0);
							double y = cosPoints.GetElementAsNumber(2 * i + 1);

							// Without a page there is no conversion, so raw user-space values are
							// returned.
							if (this.Page != null)
							{
								points[i] = PageHelper.UserToView(new PdfPoint(x, y), this.Page);
							}
							else
							{
								points[i] = new PdfPoint(x, y);
							}
						}
					}
				}

				return points;
			}
			set
			{
				// ViewToUser needs the page geometry, so vertices cannot be converted until the
				// annotation is placed on a page.
				if (this.Page == null)
				{
					throw new ArgumentException("You must add the annotation to a page before setting the Points property.");
				}

				if (value == null)
				{
					// Null removes the vertices but keeps the old Rect and appearance, since this
					// returns before GenerateAppearance.
					CosAnnotation[PdfNames.Vertices] = null;
					return;
				}
				else
				{
					// The bounds start at extreme sentinels so that the first non-null point sets
					// all four of them.
					double llx = 999999, lly = 999999, urx = -999999, ury = -999999;
					bool setPath = false;

					PdfCosArray points = new PdfCosArray();
					// The new array is attached before it is filled, so if every entry is null
					// /Vertices ends up empty and Rect keeps its old value.
					CosAnnotation[PdfNames.Vertices] = points;

					for (int i = 0; i < value.Length; i++)
					{
						// Null entries are skipped, so they add no coordinates and do not affect
						// the bounds.
						if (value[i] != null)
						{
							PdfPoint controlPagePoint = PageHelper.ViewToUser(value[i], this.Page);
							points.Add(new PdfCosNumber(controlPagePoint.X));
							points.Add(new PdfCosNumber(controlPagePoint.Y));

							// Calculate the bounding rectangle.
							if (controlPagePoint.X < llx)
							{
								llx = controlPagePoint.X;
							}
							if (controlPagePoint.X > urx)
							{
								urx = controlPagePoint.X;
							}
							if (controlPagePoint.Y < lly)
							{
								lly = controlPagePoint.Y;
							}
							if (controlPagePoint.Y > ury)
							{
								ury = controlPagePoint.Y;
							}

							setPath = true;
						}
					}
					if (setPath == true)
					{
						// The box is padded by 25 units on each side; for example, points
						// (100,200) and (150,260) give Rect [75 175 175 285].
						CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { llx - 25, lly - 25, urx + 25, ury + 25 });
					}
				}

				// Regenerates even when every point was null, drawing no path.
				GenerateAppearance();
			}
		}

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
				// Rect is derived from the vertices, so setting it directly is rejected.
				throw new InvalidOperationException("VisualRectangle property cannot be set for polyline / polygon annotations, use the Points property instead.");
			}
		}

		/// <summary>
		/// Gets or sets the interior color.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor color = null;

				PdfCosArray cosColor = CosAnnotation[PdfNames.IC] as PdfCosArray;
				if (cosColor != null)
				{
					double[] queue = cosColor.ToDoubleArray();

					// The component count selects the color class; any length other than 1, 3 or 4
					// yields null.
					switch (queue.Length)
					{
						case 1:
							{
								color = new PdfGrayColor(queue[0]);
								break;
							}
						case 3:
							{
								// Components in 0..1 are scaled to bytes with rounding; for
								// example, 0.5 becomes 128.
								color = new PdfRgbColor((byte)(255 * queue[0] + 0.5), (byte)(255 * queue[1] + 0.5), (byte)(255 * queue[2] + 0.5));
								break;
							}
						case 4:
							{
								color = new PdfCmykColor(queue[0], queue[1], queue[2], queue[3]);
								break;
							}
					}
				}

				return color;
			}
			set
			{
				if (InteriorColor != value)
				{
					if (value != null)
					{
						if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						{
							throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
						}

						// Components are stored as given, so the getter later picks the color
						// class from their count.
						double[] queue = value.Components;
						CosAnnotation[PdfNames.IC] = new PdfCosArray(queue);
					}
					else
					{
						CosAnnotation[PdfNames.IC] = null;
					}

					GenerateAppearance();
				}
			}
		}

		/// <summary>
		/// Gets or sets the border (/BS) of the annotation.
		/// </summary>
		public PdfAnnotationBorder Border
		{
			get { return AnnotationBorder; }
			set { AnnotationBorder = value; }
		}

		/// <summary>
		/// Gets or sets the line color.
		/// </summary>
		public PdfColor LineColor
		{
			get
			{
				PdfColor color = null;

				PdfCosArray cosColor = CosAnnotation[PdfNames.C] as PdfCosArray;
				if (cosColor != null)
				{
					double[] queue = cosColor.ToDoubleArray();

					switch (queue.Length)
					{
						case 1:
							{
								color = new PdfGrayColor(queue[0]);
								break;
							}
						case 3:
							{
								color = new PdfRgbColor((byte)(255 * queue[0] + 0.5), (byte)(255 * queue[1] + 0.5), (byte)(255 * queue[2] + 0.5));
								break;
							}
						case 4:
							{
								color = new PdfCmykColor(queue[0], queue[1], queue[2], queue[3]);
								break;
							}
					}
				}

				return color;

			}
			set
			{
				// Unlike InteriorColor, this setter has no equality check and always regenerates
				// the appearance.
				if (value != null)
				{
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("LineColor", "LineColor must be Gray, RGB or CMYK.");
					}

					double[] queue = value.Components;
					CosAnnotation[PdfNames.C] = new PdfCosArray(queue);
				}
				else
				{
					CosAnnotation[PdfNames.C] = null;
				}

				GenerateAppearance();
			}
		}

		/// <summary>
		/// Gets or sets the width of the border line in points.
		/// </summary>
		public double LineWidth
		{
			get
			{
				double lineWidth = 1;

				PdfCosDictionary cosBorderStyleDictionary = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
				if (cosBorderStyleDictionary != null)
				{
					// Falls back to 1 both when /BS is absent and when it has no /W entry.
					lineWidth = cosBorderStyleDictionary.GetKeyValueAsNumber("/W", 1);
				}

				return lineWidth;
			}
			set
			{
				// Zero is accepted; GenerateAppearance then omits the stroke and the width
				// operator.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("LineWidth");
				}

				if (value != this.LineWidth)
				{
					PdfCosDictionary cosBorderStyleDictionary = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
					if (cosBorderStyleDictionary == null)
					{
						cosBorderStyleDictionary = new PdfCosDictionary();
						CosAnnotation[PdfNames.BS] = cosBorderStyleDictionary;
						// A new border style dictionary gets style /S before its width is written.
						cosBorderStyleDictionary[PdfNames.S] = PdfNames.S;
					}

					cosBorderStyleDictionary[PdfNames.W] = new PdfCosNumber(value);
					GenerateAppearance();
				}
			}
		}

		internal override void GenerateAppearance()
		{
			// XObject
			PdfCosStream cosDictionary = new PdfCosStream();
			cosDictionary[PdfNames.Type] = PdfNames.XObject;
			cosDictionary[PdfNames.Subtype] = PdfNames.Form;
			cosDictionary[PdfNames.FormType] = new PdfCosNumber(1);


			// Resouce
			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			PdfCosDictionary resouce = new PdfCosDictionary();
			resouce[PdfNames.ProcSet] = procSet;

			// Draw Code
			string content = "";


			// Only an opacity in [0, 1) adds an ExtGState named /Opacity that sets both stroke
			// (CA) and fill (ca) alpha; the gs operator comes first in the content.
			if (Opacity < 1)
			{
				if (Opacity >= 0)
				{
					// graphic dict
					PdfCosDictionaryContainer graphicDict = new PdfCosDictionaryContainer();
					graphicDict[PdfNames.Type] = PdfNames.ExtGState;
					graphicDict[PdfNames.CA] = new PdfCosNumber(this.Opacity);
					graphicDict[PdfNames.ca] = new PdfCosNumber(this.Opacity);

					// append to resource
					PdfCosDictionary hostDictionary = new PdfCosDictionary();
					hostDictionary["/Opacity"] = graphicDict;
					resouce[PdfNames.ExtGState] = hostDictionary;
					content += "/Opacity gs\r\n";
				}
			}

			cosDictionary[PdfNames.Resources] = resouce;
			cosDictionary.InternalStream = new PdfBlockStream();

			// Render the content.
			ContentStreamWriter.WriteText(cosDictionary.InternalStream, content);

			// All vertices are drawn relative to this rectangle's lower-left corner.
			PdfStandardRectangle GetInternalRectangle = StandardRectangle;
			double newWidth = GetInternalRectangle.Width;
			double newHeight = GetInternalRectangle.Height;
			int currentRotation = Rotation;

			// Swap the width and the height if it is rotated
			if (currentRotation == 90 || currentRotation == -90 || currentRotation == 270 || currentRotation == -270)
			{
				// For a quarter turn the box dimensions are swapped; for example, a 200x100 Rect
				// gives newWidth 100 and newHeight 200.
				newWidth = GetInternalRectangle.Height;
				newHeight = GetInternalRectangle.Width;

				// Calculate the scale factor
				double scaleFactorX = GetInternalRectangle.Width / newWidth;
				// Continuing the example, scaleFactorX is 2 and scaleFactorY is 0.5, so the cm
				// matrix written next is [0.5 0 0 2 0 0].
				double scaleFactorY = GetInternalRectangle.Height / newHeight;

				// Resize the annotation
				ContentStreamWriter.WriteNumbers(cosDictionary.InternalStream, new double[] { scaleFactorY, 0, 0, scaleFactorX });
				ContentStreamWriter.WriteText(cosDictionary.InternalStream, "0 0 cm\n");
			}

			// BBox
			double[] bboxArray = new double[] { 0, 0, newWidth, newHeight };
			// BBox uses the possibly swapped dimensions, with its origin at 0,0.
			cosDictionary[PdfNames.BBox] = new PdfCosArray(bboxArray);

			// Matrix
			double[] matrix = ContentOperatorWriter.GetQuarterTurnMatrix(bboxArray, currentRotation);
			// The form matrix turns the BBox by the annotation rotation.
			cosDictionary[PdfNames.Matrix] = new PdfCosArray(matrix);

			double lineWidth = this.LineWidth;
			// Indexed by drawPathMode: 0 draws nothing, 1 fills, 2 strokes, 3 fills and strokes; a
			// stroke sets 2 and an interior color adds 1, so both give "B".
			string[] drawPathOperator = new string[] { "", "f", "S", "B" };
			int drawPathMode = 0;
			if (LineColor != null && lineWidth > 0)
			{
				// doubleBuffer is reused for the interior color below, which is safe because each
				// color is written out before the buffer is refilled.
				int componentCount = LineColor.GetComponents(this.doubleBuffer, 0);
				ContentStreamWriter.WriteColor(cosDictionary.InternalStream, this.doubleBuffer, 0, componentCount, true);
				drawPathMode = 2;
			}

			if (InteriorColor != null)
			{
				int componentCount = InteriorColor.GetComponents(this.doubleBuffer, 0);
				ContentStreamWriter.WriteColor(cosDictionary.InternalStream, this.doubleBuffer, 0, componentCount, false);
				drawPathMode++;
			}

			if (lineWidth > 0)
			{
				// set the line width
				ContentStreamWriter.WriteNumbers(cosDictionary.InternalStream, new double[] { lineWidth });
				ContentStreamWriter.WriteText(cosDictionary.InternalStream, "w\n");
			}

			// Add points
			PdfCosArray points = CosAnnotation[PdfNames.Vertices] as PdfCosArray;
			if (points != null)
			{
				if (points.Length > 0)
				{
					double[] dPoints = points.ToDoubleArray();
					if (dPoints.Length > 1)
					{
						// Subtracting the Rect origin moves page coordinates into form space; with
						// Rect LL (75,175), vertex (100,200) becomes (25,25).
						double startPointX = dPoints[0] - GetInternalRectangle.LLX;
						double startPointY = dPoints[1] - GetInternalRectangle.LLY;
						ContentStreamWriter.WriteNumbers(cosDictionary.InternalStream, new double[] { startPointX, startPointY });
						ContentStreamWriter.WriteText(cosDictionary.InternalStream, "m\n");
					}

					// The condition i + 1 < length stops before an incomplete trailing pair.
					for (int i = 2; i + 1 < dPoints.Length; i += 2)
					{
						double targetPointX = dPoints[i] - GetInternalRectangle.LLX;
						double targetPointY = dPoints[i + 1] - GetInternalRectangle.LLY;

						ContentStreamWriter.WriteNumbers(cosDictionary.InternalStream, new double[] { targetPointX, targetPointY });
						ContentStreamWriter.WriteText(cosDictionary.InternalStream, "l\n");
					}


					// At least two vertices are needed to paint; a single vertex only emits a
					// moveto.
					if (dPoints.Length > 3)
					{
						// if it is a polygon, we need to close the polygon
						if (annotationType == PdfAnnotationType.Polygon)
						{
							ContentStreamWriter.WriteText(cosDictionary.InternalStream, "h ");
						}
						// With mode 0 the operator is empty, leaving the constructed path
						// unpainted.
						ContentStreamWriter.WriteText(cosDictionary.InternalStream, drawPathOperator[drawPathMode] + "\n");
					}
				}
			}

			// Compression happens after all content is written, and /Filter is set to match the
			// encoded stream.
			cosDictionary.InternalStream = StreamFilters.FlateEncode(cosDictionary.InternalStream);
			// Use the flate filter.
			cosDictionary[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary dictAppearance = new PdfCosDictionary();
			dictAppearance[PdfNames.N] = cosDictionary;
			// Replaces any existing /AP with one that holds only the normal appearance.
			CosAnnotation[PdfNames.AP] = dictAppearance;

			// Create the appearance of the annotation.
			this.appearance = new PdfAnnotationAppearance(cosDictionary);
		}
	}
}
