/*
 * Models a polyline markup annotation: it keeps its vertices, interior color and border in the
 * annotation's dictionary (GenerateTreeNode) and rebuilds a normal appearance stream from them.
 * Points and VisualRectangle feed UpdateRectangleFromPoints, which rewrites Vertices and Rect and
 * then calls PublishPartition to regenerate the appearance. When no page is attached yet, points
 * wait in the points field until OnPageUpdated applies them. The XFDF methods write the same data
 * out, and ShowAspect reads it back.
 */
using System;
using System.Xml;
using System.Text;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a polyline annotation that displays a a stroked appearance consisting of one or more connected line segments.
	/// </summary>
	public class PdfPolylineAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Margin added around the vertex bounds when Rect is computed; UpdateRectangleFromPoints
		/// only ever raises it.
		/// </summary>
		protected double padding;

		/// <summary>
		/// Last value given to the Points setter, in page terms; OnPageUpdated replays it once a
		/// page is known.
		/// </summary>
		private PdfPoint[] points;

		/// <summary>
		/// Border that also lives under BS in the dictionary; its Width drives stroke width,
		/// padding and the default dash length.
		/// </summary>
		protected PdfAnnotationBorder border;

		/// <summary>
		/// Initializes a new instance of the PdfPolylineAnnotation class.
		/// </summary>
		public PdfPolylineAnnotation()
		{
			// A new annotation starts with a 1x1 Rect at the origin and a three-component color of
			// 1, 0, 0, then publishes an appearance at once.
			this.GenerateTreeNode[PdfNames.Subtype] = PdfNames.PolyLine;
			this.GenerateTreeNode[PdfNames.Rect] = new PdfCosArray(new double[]{0.0, 0.0, 1.0, 1.0});
			this.GenerateTreeNode[PdfNames.C] = new PdfCosArray(new double[]{1.0, 0.0, 0.0});

			this.annotationType = PdfAnnotationType.Polyline;

			this.padding = 0.0;

			PublishPartition(true);
		}

		/// <summary>
		/// Loading path: wraps an existing dictionary and rebuilds the border object only when a BS
		/// dictionary is present, so border stays null otherwise.
		/// </summary>
		internal PdfPolylineAnnotation(PdfCosDictionary versionCache): base(versionCache)
		{
			this.annotationType = PdfAnnotationType.Polyline;

			this.padding = 0.0;

			PdfCosDictionary versionCache2 = versionCache[PdfNames.BS] as PdfCosDictionary;
			if (versionCache2 != null)
			{
				this.border = new PdfAnnotationBorder(versionCache2);
				// The back-link lets the border reach this annotation when its own properties
				// change.
				this.border.QuoteSolution = this;
			}
		}

		/// <summary>
		/// Gets or sets the location in default user space (points) of the annotation.
		/// </summary>
		public PdfPoint[] Points
		{
			// Reads Vertices as x,y pairs; integer division drops a trailing unpaired number, and
			// an empty or missing array yields null rather than an empty array.
			get
			{
				PdfPoint[] points = null;

				PdfCosArray vertices = this.GenerateTreeNode[PdfNames.Vertices] as PdfCosArray;
				if (vertices != null)
				{
					if (vertices.Length > 0)
					{
						points = new PdfPoint[vertices.Length / 2];
						for (int i = 0; i < points.Length; i++)
						{
							double x = vertices.GetElementAsNumber(i * 2);
							double y = vertices.GetElementAsNumber((i * 2) + 1);

							if (Page != null)
							{
								// With a page attached, each stored point goes through
								// StreamHelper.FreeDialog, the counterpart of the
								// StreamHelper.OpenNode call used when writing.
								points[i] = StreamHelper.FreeDialog(new PdfPoint(x, y), Page);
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
			// Setting null clears Vertices at once; a non-null value is written only when a page
			// exists, otherwise OnPageUpdated writes it later.
			set
			{
				this.points = value;

				if (value == null)
				{
					this.GenerateTreeNode[PdfNames.Vertices] = null;
				}
				else
				{
					if (this.page != null)
					{
						UpdateRectangleFromPoints(this.points);
					}
				}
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
			// Moves the annotation by shifting every vertex by the change in Left and Top, then
			// lets the Points setter recompute Rect; with no vertices the call does nothing.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(FunctionResolver.OpenNode(625656));
				}

				// Example: old Left 10, new Left 25 gives deltaX 15, so every point's X grows by
				// 15.
				double deltaX = value.Left - base.VisualRectangle.Left;
				double deltaY = value.Top - base.VisualRectangle.Top;

				PdfPoint[] points = this.Points;
				if (points == null)
				{
					return;
				}

				for (int i = 0; i < points.Length; i++)
				{
					points[i].X = points[i].X + deltaX;
					points[i].Y = points[i].Y + deltaY;
				}

				// Reassigning is what pushes the shifted points back into Vertices and Rect.
				this.Points = points;
			}
		}

		/// <summary>
		/// Gets or sets the color used to fill the annotation’s interior.
		/// </summary>
		public PdfColor InteriorColor
		{
			// Maps the IC array by component count: 1 gives gray, 3 gives RGB, 4 gives CMYK, and
			// any other count gives null.
			get
			{
				PdfColor color = null;

				PdfCosArray interiorColor = this.GenerateTreeNode[PdfNames.IC] as PdfCosArray;
				if (interiorColor != null)
				{
					double[] data = interiorColor.DeleteBuilder();
					switch (data.Length)
					{
						case 1:
                            color = new PdfGrayColor(data[0]);
							break;
						case 3:
                            // Each RGB component is scaled to a byte with rounding, e.g. 0.5
                            // becomes 255 * 0.5 + 0.5 = 128.
                            color = new PdfRgbColor((byte)((255 * data[0]) + 0.5), (byte)((255 * data[1]) + 0.5), (byte)((255 * data[2]) + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(data[0], data[1], data[2], data[3]);
							break;
					}
				}

				return color;
			}
			// Reads the current color first and rewrites IC and the appearance only when the !=
			// comparison reports a change.
			set
			{
				PdfColor currentColor = this.InteriorColor;

                if (currentColor != value)
				{
					if (value != null)
					{
						// Only gray, RGB and CMYK colors can be stored, matching the three shapes
						// the getter can read back.
						if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						{
							throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(626461), FunctionResolver.OpenNode(626488));
						}

						double[] colorValues = value.RegisterTreeNode;
						this.GenerateTreeNode[PdfNames.IC] = new PdfCosArray(colorValues);
					}
					else
					{
						this.GenerateTreeNode[PdfNames.IC] = null;
					}

					PublishPartition(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the border properties.
		/// </summary>
		public PdfAnnotationBorder Border
		{
			get
			{
				return this.border;
			}
			// Setting a border stores its dictionary under BS and back-links it; setting null
			// removes an entry from the dictionary. Both branches regenerate the appearance.
			set
			{
				this.border = value;
				if (this.border != null)
				{
					this.GenerateTreeNode[PdfNames.BS] = this.border.OrderMenuItem;
					this.border.QuoteSolution = this;

					PublishPartition(true);
				}
				else
				{
					this.GenerateTreeNode.EnableSymbol(FunctionResolver.OpenNode(23860));

					PublishPartition(true);
				}
			}
		}

		/// <summary>
		/// Applies points that were set before a page existed, now that coordinates can be
		/// converted.
		/// </summary>
		protected override void OnPageUpdated(PdfPage page)
		{
			if (this.points != null)
			{
				UpdateRectangleFromPoints(this.points);
			}
		}

		/// <summary>
		/// Rebuilds Vertices from the given points in document terms and sets Rect to their
		/// bounding box plus padding. The ±999999 starting values are overwritten by the first
		/// non-null point.
		/// </summary>
		private void UpdateRectangleFromPoints(PdfPoint[] points)
		{
			double x1 = 999999.0;
			double y1 = 999999.0;
			double x2 = -999999.0;
			double y2 = -999999.0;

			bool anyPoints = false;

			PdfCosArray vertices = new PdfCosArray();
			this.GenerateTreeNode[PdfNames.Vertices] = vertices;
			// Null entries are skipped; if every entry is null, Vertices ends up empty and Rect is
			// left unchanged.
			for (int i = 0; i < points.Length; i++)
			{
				if (points[i] != null)
				{
                    PdfPoint docPoint = StreamHelper.OpenNode(points[i], Page);

					vertices.Add(new PdfCosNumber(docPoint.X));
					vertices.Add(new PdfCosNumber(docPoint.Y));

					if (docPoint.X < x1)
					{
						x1 = docPoint.X;
					}

					if (docPoint.X > x2)
					{
						x2 = docPoint.X;
					}

					if (docPoint.Y < y1)
					{
						y1 = docPoint.Y;
					}

					if (docPoint.Y > y2)
					{
						y2 = docPoint.Y;
					}

					anyPoints = true;
				}
			}

			if (anyPoints)
			{
				// Example: points (10,20) and (30,5) with border width 2 give padding 2 and Rect
				// [8, 3, 32, 22]. Without a border the padding is at least 1.
				double compensation = (this.border != null) ? this.border.Width : 1.0;
				if (this.padding < compensation)
				{
					this.padding = compensation;
				}

				this.GenerateTreeNode[PdfNames.Rect] = new PdfCosArray(new double[]{x1 - padding, y1 - padding, x2 + padding, y2 + padding});
			}

			PublishPartition(true);
		}

		/// <summary>
		/// Builds a Form XObject that strokes and/or fills the vertex path, and installs it as the
		/// N entry of AP. Returns early while isInitialization is set, so construction does not
		/// build partial appearances.
		/// </summary>
		internal override void PublishPartition(bool updateAppearance)
		{
			if (isInitialization)
			{
				return;
			}

			PdfCosStream pdfStream = new PdfCosStream();
			pdfStream[PdfNames.Type] = PdfNames.XObject;
			pdfStream[PdfNames.Subtype] = PdfNames.Form;
			pdfStream[PdfNames.FormType] = new PdfCosNumber(1.0);

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;

			string operatorCharInternal = "";

			// Opacity in [0, 1) adds an ExtGState resource with CA and ca set to it; opacity 1 or
			// above, or below 0, adds no graphics state.
			if (this.Opacity < 1.0 && this.Opacity >= 0.0)
			{
				PdfCosDictionaryContainer gsDicContainer = new PdfCosDictionaryContainer();
				gsDicContainer[PdfNames.Type] = PdfNames.ExtGState;
				gsDicContainer[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				gsDicContainer[PdfNames.ca] = new PdfCosNumber(this.Opacity);
				PdfCosDictionary extGStateDic = new PdfCosDictionary();
				extGStateDic[FunctionResolver.OpenNode(626569)] = gsDicContainer;
				resources[PdfNames.ExtGState] = extGStateDic;

				operatorCharInternal = FunctionResolver.OpenNode(626586);
			}

			pdfStream[PdfNames.Resources] = resources;

			pdfStream.InternalStream = new PdfBlockStream();
			ActionDictionary.OpenNode(pdfStream.InternalStream, operatorCharInternal);

			PdfStandardRectangle annotationRect = this.NavigateControl;

			double width = annotationRect.Width;
			double height = annotationRect.Height;

			int rotation = this.Rotation;
			// For quarter turns the form's width and height are swapped, and a scale with those
			// ratios is emitted before the BBox is used.
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				width = annotationRect.Height;
				height = annotationRect.Width;

				double scaleX = annotationRect.Width / width;
				double scaleY = annotationRect.Height / height;

				ActionDictionary.NavigateMenuItem(pdfStream.InternalStream, new double[] { scaleY, 0, 0, scaleX });

				ActionDictionary.OpenNode(pdfStream.InternalStream, FunctionResolver.OpenNode(626785));
			}

			double[] bbox = new double[] { 0.0, 0.0, width, height };
			pdfStream[PdfNames.BBox] = new PdfCosArray(bbox);

			// The form matrix comes from the BBox and the rotation, so the appearance follows the
			// annotation's Rotation.
			double[] matrix = ActivityContext.NavigateMenuItem(bbox, rotation);
			pdfStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			// Painting operator prefixes indexed by chars: 0 means nothing was set, 1 interior
			// only, 2 stroke color only, 3 both.
			string[] operatorChar = new string[] { "", FunctionResolver.OpenNode(14903), FunctionResolver.OpenNode(82675), FunctionResolver.OpenNode(12252) };

			int chars = 0;
			double frameIndex = 0;
			PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
			double[] dashPattern = null;

			if (this.border != null)
			{
				frameIndex = this.border.Width;
				borderStyle = this.border.Style;
				dashPattern = this.border.DashPattern;
			}

			PdfColor solution = FindSolution();
			// The stroke color is emitted only when a color exists and the border width is
			// positive; AttachAspect fills doubleBuffer and returns how many components it wrote.
			if (solution != null && frameIndex > 0)
			{
				int count = solution.AttachAspect(doubleBuffer, 0);
				ActionDictionary.FreeDialog(pdfStream.InternalStream, doubleBuffer, 0, count, true);

				chars = 2;
			}

			if (this.InteriorColor != null)
			{
				int count = this.InteriorColor.AttachAspect(doubleBuffer, 0);
				ActionDictionary.FreeDialog(pdfStream.InternalStream, doubleBuffer, 0, count, false);

				chars += 1;
			}

			if (frameIndex > 0)
			{
				ActionDictionary.NavigateMenuItem(pdfStream.InternalStream, new double[] { frameIndex });
				ActionDictionary.OpenNode(pdfStream.InternalStream, FunctionResolver.OpenNode(24482));
			}

			// A dashed style without a pattern defaults to dashes and gaps three times the width,
			// e.g. width 2 gives [6, 6].
			if (borderStyle == PdfAnnotationBorderStyle.Dashed)
			{
				if (dashPattern == null)
				{
					dashPattern = new double[] { 3.0 * frameIndex, 3.0 * frameIndex };
				}

				ActionDictionary.OpenNode(pdfStream.InternalStream, FunctionResolver.OpenNode(135758));
				ActionDictionary.OpenNode(pdfStream.InternalStream, FunctionResolver.OpenNode(24517));
				ActionDictionary.NavigateMenuItem(pdfStream.InternalStream, dashPattern);
				ActionDictionary.OpenNode(pdfStream.InternalStream, FunctionResolver.OpenNode(135767));
			}

			PdfCosArray versionCache = this.GenerateTreeNode[PdfNames.Vertices] as PdfCosArray;
			if (versionCache != null && versionCache.Length > 0)
			{
				double[] points = versionCache.DeleteBuilder();

				if (points.Length > 1)
				{
					// Vertices are shifted into form space by subtracting the Rect's lower-left
					// corner, e.g. x 15 with LLX 10 becomes 5.
					double x = points[0] - annotationRect.LLX;
					double y = points[1] - annotationRect.LLY;

					ActionDictionary.NavigateMenuItem(pdfStream.InternalStream, new double[] { x, y });
					ActionDictionary.OpenNode(pdfStream.InternalStream, FunctionResolver.OpenNode(24651));
				}

				for (int i = 2; i < points.Length; i += 2)
				{
					double x = points[i] - annotationRect.LLX;
					double y = points[i + 1] - annotationRect.LLY;

					ActionDictionary.NavigateMenuItem(pdfStream.InternalStream, new double[] { x, y });
					ActionDictionary.OpenNode(pdfStream.InternalStream, FunctionResolver.OpenNode(24656));
				}

				// A path is painted only when it has at least two points (four numbers); when
				// annotationType is Polygon, a close operator is emitted first.
				if (points.Length > 3)
				{
					if (this.annotationType == PdfAnnotationType.Polygon)
					{
						ActionDictionary.OpenNode(pdfStream.InternalStream, FunctionResolver.OpenNode(73496));
					}

					ActionDictionary.OpenNode(pdfStream.InternalStream, operatorChar[chars] + FunctionResolver.OpenNode(24582));
				}
			}

			// The content is compressed before FlateDecode is declared as its filter.
			pdfStream.InternalStream = Filter.RemoveStream(pdfStream.InternalStream);
			pdfStream[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary appearanceDic = new PdfCosDictionary();
			appearanceDic[PdfNames.N] = pdfStream;
			this.GenerateTreeNode[PdfNames.AP] = appearanceDic;

			this.appearance = new PdfAnnotationAppearance(pdfStream);
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement(FunctionResolver.OpenNode(83837));

			return true;
		}

		/// <summary>
		/// Colors are written as RGB, and width and dash values use the invariant culture so the
		/// decimal separator does not depend on locale.
		/// </summary>
		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			PdfColor interiorColor = this.InteriorColor;
			if (interiorColor != null)
			{
				xtw.WriteAttributeString(FunctionResolver.OpenNode(626613), interiorColor.ToRgbColor().SplitTeltanex());
			}

			if (this.border != null)
			{
				PdfColor color = this.border.Color;
				if (color != null)
				{
					xtw.WriteAttributeString(FunctionResolver.OpenNode(626642), color.ToRgbColor().SplitTeltanex());
				}

				xtw.WriteAttributeString(FunctionResolver.OpenNode(74683), string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(626653), this.border.Width));

				double[] dashPattern = this.border.DashPattern;

				if (dashPattern != null)
				{
					StringBuilder builder = new StringBuilder();

					for (int i = 0; i < dashPattern.Length; i++)
					{
						builder.AppendFormat(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(626674), dashPattern[i]);
					}

					xtw.WriteAttributeString(FunctionResolver.OpenNode(626703), builder.ToString());
				}

                // The style attribute is skipped when the BE dictionary gives a value above zero
                // for I (asked with -1 as the second argument).
                bool writeStyle = false;
				PdfCosDictionary borderEffectDic = this.GenerateTreeNode[PdfNames.BE] as PdfCosDictionary;
				if (borderEffectDic != null)
				{
				    writeStyle = borderEffectDic.PublishPartition(PdfNames.I, -1) > 0;
				}

				if (!writeStyle)
				{
					xtw.WriteAttributeString(FunctionResolver.OpenNode(487120), this.border.Style.ToString().ToLower());
				}
			}
		}

		/// <summary>
		/// Writes each vertex pair in the invariant culture inside one element; a trailing unpaired
		/// number is not written.
		/// </summary>
		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			PdfCosArray vertices = this.GenerateTreeNode[PdfNames.Vertices] as PdfCosArray;
			if (vertices != null)
			{
				xtw.WriteStartElement(FunctionResolver.OpenNode(635715));
				double[] data = vertices.DeleteBuilder();
				for (int i = 0; i < data.Length / 2; i++)
				{
					xtw.WriteString(string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(634901), data[2 * i], data[(2 * i) + 1]));
				}
				xtw.WriteEndElement();
			}
		}

		/// <summary>
		/// Reads XFDF attributes back. A fresh border always replaces any existing one, which also
		/// rewrites BS and regenerates the appearance.
		/// </summary>
		internal override void ShowAspect(XmlNode versionCache, XmlNameCache rootContainer)
		{
			base.ShowAspect(versionCache, rootContainer);

			string interiorColor;
			if (versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(626613)), out interiorColor))
			{
				this.InteriorColor = PdfRgbColor.EditFunction(interiorColor);
			}

			this.Border = new PdfAnnotationBorder();

			string frameColor;
			if (versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(626642)), out frameColor))
			{
				this.Border.Color = PdfRgbColor.EditFunction(frameColor);
			}

			string frameIndex;
			if (versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(74683)), out frameIndex))
			{
				double frameIndexVal;
				// If parsing fails, TryParse leaves 0, so the width becomes 0.
				bool isFrameIndexVal = double.TryParse(frameIndex, NumberStyles.Float, CultureInfo.InvariantCulture, out frameIndexVal);

				this.Border.Width = frameIndexVal;
			}

			string dashPattern;
			if (versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(626703)), out dashPattern))
			{
				// Dash values are comma-separated; empty entries are dropped and unparsable ones
				// become 0.
				string[] splitBySpaces = dashPattern.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				double[] values = new double[splitBySpaces.Length];

				for (int i = 0; i < splitBySpaces.Length; i++)
				{
					bool isValue = double.TryParse(splitBySpaces[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]);
				}

				this.Border.DashPattern = values;
			}

			string borderStyle;
			bool hasBorderStyle = versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(487120)), out borderStyle);

            // The style text is matched against five names; no match, or a missing attribute,
            // keeps the new border's default style.
            if (borderStyle == FunctionResolver.OpenNode(626716))
			{
				this.Border.Style = PdfAnnotationBorderStyle.Solid;
			}
            else if (borderStyle == FunctionResolver.OpenNode(626727))
			{
				this.Border.Style = PdfAnnotationBorderStyle.Dashed;
			}
            else if (borderStyle == FunctionResolver.OpenNode(626740))
			{
				this.Border.Style = PdfAnnotationBorderStyle.Beveled;
			}
            else if (borderStyle == FunctionResolver.OpenNode(626755))
			{
				this.Border.Style = PdfAnnotationBorderStyle.Inset;
			}
            else if (borderStyle == FunctionResolver.OpenNode(626766))
			{
				this.Border.Style = PdfAnnotationBorderStyle.Underline;
			}

			// Vertices are written straight into the dictionary, bypassing the Points setter, so
			// Rect and the appearance are not recomputed here.
			XmlNode verties = versionCache.SelectSingleNode(new string[] { FunctionResolver.OpenNode(635715) });
			if (verties != null)
			{
				PdfCosArray vertiesCos = new PdfCosArray();
				this.GenerateTreeNode[PdfNames.Vertices] = vertiesCos;

				// Points are separated by semicolons and coordinates by commas; a missing or
				// unparsable coordinate becomes 0.
				string[] points = verties.Content.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

				foreach (string point in points)
				{
					string[] coordinates = point.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

					double x = 0.0;
					double y = 0.0;

					if (coordinates.Length >= 1)
					{
						bool isValue = double.TryParse(coordinates[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
					}

					if (coordinates.Length >= 2)
					{
						bool isValue = double.TryParse(coordinates[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
					}

					vertiesCos.Add(new PdfCosNumber(x));
					vertiesCos.Add(new PdfCosNumber(y));
				}
			}
		}
	}
}
