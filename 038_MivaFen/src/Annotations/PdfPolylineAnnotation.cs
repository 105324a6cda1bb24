/*
 * Models a polyline markup annotation whose geometry lives in the annotation dictionary's flat
 * Vertices array, and keeps the Rect and the normal appearance stream in step with that geometry,
 * the interior color and the border. The Points setter saves its input in pendingPoints. If the
 * page is already known, it writes the points at once through UpdateVertices; otherwise
 * OnPageUpdated writes them later. UpdateVertices converts the points to page space, fits the Rect
 * around them with padding and calls ResetContent. ResetContent rebuilds a Form XObject that
 * paints the path relative to the Rect. The XFDF methods write and read the same vertices, colors
 * and border settings.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;
using XmlWriter = System.Xml.XmlWriter;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents the common polyline annotation properties and methods.
	/// </summary>
	public class PdfPolylineAnnotation : PdfMarkupAnnotation
	{
		#region Construction / Destruction

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPolylineAnnotation"/> class.
		/// </summary>
		public PdfPolylineAnnotation()
		{
			// A new annotation gets the PolyLine subtype, a unit Rect that serves until vertices
			// are written, and a default color of 1 0 0, which is red as an RGB triple.
			Dictionary[PdfNames.Subtype] = PdfNames.PolyLine;
			Dictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			Dictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });

			// Padding starts at 0, and UpdateVertices raises it to at least the border width.
			annotationType = PdfAnnotationType.Polyline;
			padding = 0;

			// Builds an initial appearance with no path, unless isInitialization makes
			// ResetContent return early.
			ResetContent(true);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPolylineAnnotation"/> class.
		/// </summary>
		/// <param name="dictionary"> Pdf annotation dictionary. </param>
		internal PdfPolylineAnnotation(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			annotationType = PdfAnnotationType.Polyline;
			padding = 0;

			// A border object is only created when a BS dictionary exists. Otherwise border stays
			// null, and ResetContent then uses width 0, so nothing is stroked.
			PdfCosDictionary borderStyleDictionary = dictionary[PdfNames.BS] as PdfCosDictionary;

			if (borderStyleDictionary != null)
			{
				border = new PdfAnnotationBorder(borderStyleDictionary);
				border.Owner = this;
			}
		}

		/// <summary>
		/// The list of points defining the line(s).
		/// </summary>
		public PdfPoint[] Points
		{
			get
			{
				PdfPoint[] result = null;

				// The array holds x0 y0 x1 y1 and so on. Integer division drops a trailing odd
				// number, so 5 numbers yield 2 points. A missing or empty array returns null, not
				// an empty array.
				PdfCosArray vertices = Dictionary[PdfNames.Vertices] as PdfCosArray;

				if (vertices != null)
				{
					if (vertices.Length > 0)
					{
						result = new PdfPoint[vertices.Length / 2];

						for (int t = 0; t < result.Length; t++)
						{
							double x = vertices.GetElementAsNumber(2 * t);
							double y = vertices.GetElementAsNumber(2 * t + 1);

							// Stored values are in page space. With a page attached, each one is
							// converted to child-page coordinates, the inverse of the conversion
							// in UpdateVertices.
							if (Page != null)
							{
								result[t] = PdfPageCoordinates.ConvertPointToChildPage(new PdfPoint(x, y), Page);
							}
							else
							{
								result[t] = new PdfPoint(x, y);
							}
						}
					}
				}

				return result;
			}
			set
			{
				// The points are kept so OnPageUpdated can write them once a page exists. Without
				// a page, Vertices is left as it was, and the getter keeps returning the old
				// points.
				pendingPoints = value;

				if (value == null)
				{
					// Null clears Vertices at once, and because pendingPoints is also null,
					// OnPageUpdated will not restore them. The appearance is not rebuilt on this
					// path.
					Dictionary[PdfNames.Vertices] = null;
				}
				else
				{
					if (page != null)
					{
						UpdateVertices(pendingPoints);
					}
				}
			}
		}

		/// <summary>
		/// Get or sets Pdf Annotation visual bounding rectangle.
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
					throw new ArgumentNullException("VisualRectangle");
				}

				// Moving the visual rectangle shifts every vertex by the change in left and top
				// instead of writing Rect; the new size is ignored. For example, moving left from
				// 10 to 40 adds 30 to each X.
				double deltaX = value.Left - base.VisualRectangle.Left;
				double deltaY = value.Top - base.VisualRectangle.Top;

				PdfPoint[] vertices = Points;

				if (vertices == null)
				{
					return;
				}

				for (int t = 0; t < vertices.Length; t++)
				{
					vertices[t].X += deltaX;
					vertices[t].Y += deltaY;
				}

				// Assigning through the setter lets UpdateVertices recompute Rect and the
				// appearance when a page is set.
				Points = vertices;
			}
		}

		/// <summary>
		/// The interior color with which to fill the annotation's line endings
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor result = null;

				PdfCosArray colorSpaceValuesArray = Dictionary[PdfNames.IC] as PdfCosArray;

				if (colorSpaceValuesArray != null)
				{
					double[] values = colorSpaceValuesArray.ToDoubleArray();

					// The component count picks the color type: 1 gives gray, 3 gives RGB and 4
					// gives CMYK. Any other count returns null.
					switch (values.Length)
					{
						case 1:
							result = new PdfGrayColor(values[0]);
							break;

						case 3:
							// Components from 0 to 1 are scaled to bytes with rounding; 0.5
							// becomes 127.5 + 0.5, which is 128.
							result = new PdfRgbColor((byte)((255 * values[0]) + 0.5), (byte)((255 * values[1]) + 0.5), (byte)((255 * values[2]) + 0.5));
							break;

						case 4:
							result = new PdfCmykColor(values[0], values[1], values[2], values[3]);
							break;
					}
				}

				return result;
			}
			set
			{
				// The dictionary is written and the appearance rebuilt only when the value
				// compares unequal to the color the getter builds.
				if (InteriorColor != value)
				{
					if (value != null)
					{
						// Only the three color spaces that the getter can decode by component
						// count are accepted.
						if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
							value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
							value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						{
							throw new ArgumentOutOfRangeException("value", "ColorSpace can be Rgb, Gray or Cmyk.");
						}

						double[] colorSpaceValuesArray = value.ComponentValues;
						Dictionary[PdfNames.IC] = new PdfCosArray(colorSpaceValuesArray);
					}
					else
					{
						Dictionary[PdfNames.IC] = null;
					}

					ResetContent(true);
				}
			}
		}

		/// <summary>
		/// The polyline annotation border.
		/// </summary>
		public PdfAnnotationBorder Border
		{
			get { return border; }
			set
			{
				// A border's BS dictionary is placed in the annotation, and the appearance is
				// rebuilt. Clearing the border removes BS but does not rebuild the appearance.
				border = value;

				if (border != null) 
				{
					Dictionary[PdfNames.BS] = border.BorderDictionary;
					border.Owner = this;
					ResetContent(true); 
				}
				else
				{
					Dictionary.PerformCleanup(PdfNames.BS);
				}
			}
		}
		#endregion

		#region Methods

		protected override void OnPageUpdated(PdfPage page)
		{
			// Points assigned before the page was known are written now, converted with this
			// page's coordinates.
			if (pendingPoints != null)
			{
				UpdateVertices(pendingPoints);
			}
		}

		/// <summary>
		/// Stores the vertices and updates the annotation rectangle around them.
		/// </summary>
		private void UpdateVertices(PdfPoint[] values)
		{
			// These are starting bounds that the first non-null point replaces.
			double minX = 999999;
			double minY = 999999;
			double maxX = -999999;
			double maxY = -999999;

			bool hasPoints = false;

			// A fresh array replaces Vertices before the loop, and null entries are skipped. For
			// example, {A, null, B} stores 4 numbers.
			PdfCosArray vertices = new PdfCosArray();
			Dictionary[PdfNames.Vertices] = vertices;

			for (int t = 0; t < values.Length; t++)
			{
				if (values[t] != null)
				{
					PdfPoint point = PdfPageCoordinates.ConvertPointChildPageToPage(values[t], Page);

					vertices.Add(new PdfCosNumber((point.X)));
					vertices.Add(new PdfCosNumber((point.Y)));

					if (point.X < minX)
					{
						minX = point.X;
					}
					if (point.X > maxX)
					{
						maxX = point.X;
					}
					if (point.Y < minY)
					{
						minY = point.Y;
					}
					if (point.Y > maxY)
					{
						maxY = point.Y;
					}

					hasPoints = true;
				}
			}

			// Rect is rewritten only if at least one point was non-null. An empty or all-null
			// input leaves the old Rect in place alongside an empty Vertices array.
			if (hasPoints)
			{
				// Padding grows to the border width, or to 1 with no border, and never shrinks.
				// For example, points (10,20) and (50,80) with width 2 give a Rect of 8 18 52 82.
				double borderWidth = border != null ? border.Width : 1;

				if (padding < borderWidth)
				{
					padding = borderWidth;
				}

				Dictionary[PdfNames.Rect] = new PdfCosArray(new double[] { minX - padding, minY - padding, maxX + padding, maxY + padding });
			}

			ResetContent(true);
		}

		internal override void ResetContent(bool flag)
		{
			if (isInitialization)
			{
				return;
			}

			// Each call builds a new Form XObject with the PDF procset and installs it as the sole
			// normal (N) appearance, replacing AP entirely.
			PdfCosStream appearanceStream = new PdfCosStream();

			appearanceStream[PdfNames.Type] = PdfNames.XObject;
			appearanceStream[PdfNames.Subtype] = PdfNames.Form;
			appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosArray procsetArray = new PdfCosArray();
			procsetArray.Add(PdfNames.PDF);

			PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
			resourcesDictionary[PdfNames.ProcSet] = procsetArray;

			string graphics = "";

			// An opacity in [0,1) adds an ExtGState named gs, with stroking and non-stroking alpha
			// both set, and invokes it first. An opacity of 1 or one outside that range writes no
			// graphics state.
			if (Opacity < 1 && Opacity >= 0)
			{
				PdfCosDictionaryContainer graphicsStateDictionary = new PdfCosDictionaryContainer();
				graphicsStateDictionary[PdfNames.Type] = PdfNames.ExtGState;
				graphicsStateDictionary[PdfNames.CA] = new PdfCosNumber(Opacity);
				graphicsStateDictionary[PdfNames.ca] = new PdfCosNumber(Opacity);

				PdfCosDictionary extGStateDictionary = new PdfCosDictionary();
				extGStateDictionary["gs"] = graphicsStateDictionary;

				resourcesDictionary[PdfNames.ExtGState] = extGStateDictionary;

				graphics = "/gs gs ";
			}

			appearanceStream[PdfNames.Resources] = resourcesDictionary;

			appearanceStream.InternalStream = new PdfBlockStream();
			appearanceStream.InternalStream.Write(graphics);

			PdfStandardRectangle rect = StandardRectangle;
			double width = rect.Width;
			double height = rect.Height;
			int rotation = Rotation;

			// Quarter turns swap width and height and prepend a scaling cm. For example, a 100x50
			// Rect at 90 degrees gives a width of 50, a height of 100 and a cm of 0.5 0 0 2 0 0.
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				width = rect.Height;
				height = rect.Width;

				double xKoef = rect.Width / width;
				double yKoef = rect.Height / height;

				appearanceStream.InternalStream.WriteNumbers(new double[] { yKoef, 0, 0, xKoef, 0, 0 });
				appearanceStream.InternalStream.Write(" cm ");
			}

			double[] bbox = new double[] { 0, 0, width, height };

			appearanceStream[PdfNames.BBox] = new PdfCosArray(bbox);
			double[] matrix = PdfFormXObject.CalculateMatrix(bbox, rotation);
			appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			// Paint operator index: 0 no paint, 1 fill-only, 2 stroke, 3 fill and stroke;
			// stroke adds 2 and fill adds 1.
			string[] modes = { "", "f", "S", "B" };
			int mode = 0;

			double borderWidth = 0;
			PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
			double[] borderDashPattern = null;

			if (border != null)
			{
				borderWidth = border.Width;
				borderStyle = border.Style;
				borderDashPattern = border.DashPattern;
			}

			PdfColor outlineColor = GetOutlineColor();

			// Stroking needs both an outline color and a positive width. The color is written as
			// the stroking color, and mode becomes 2.
			if (outlineColor != null && borderWidth > 0)
			{
				int reference = outlineColor.AllocateReference(doubleBuffer, 0);
				appearanceStream.InternalStream.WriteColorOperator(doubleBuffer, 0, reference, true);
				mode = 2;
			}

			PdfColor fillColor = InteriorColor;

			// The interior color is written as the non-stroking color, and the increment makes
			// mode 1 for fill only or 3 for fill and stroke.
			if (fillColor != null)
			{
				int reference = fillColor.AllocateReference(doubleBuffer, 0);
				appearanceStream.InternalStream.WriteColorOperator(doubleBuffer, 0, reference, false);
				mode++;
			}

			if (borderWidth > 0)
			{
				appearanceStream.InternalStream.WriteNumbers(new double[] { borderWidth });
				appearanceStream.InternalStream.Write(" w ");
			}

			if (borderStyle == PdfAnnotationBorderStyle.Dashed)
			{
				// A dashed style with no pattern uses on and off lengths of three times the width,
				// so a width of 2 gives [6 6].
				if (borderDashPattern == null)
				{
					borderDashPattern = new double[] { 3 * borderWidth, 3 * borderWidth };
				}

				appearanceStream.InternalStream.Write("[");
				appearanceStream.InternalStream.Write(" ");
				appearanceStream.InternalStream.WriteNumbers(borderDashPattern);
				appearanceStream.InternalStream.Write("] 0 d ");
			}

			PdfCosArray pointsArray = Dictionary[PdfNames.Vertices] as PdfCosArray;

			if (pointsArray != null)
			{
				if (pointsArray.Length > 0)
				{
					double[] points = pointsArray.ToDoubleArray();

					if (points.Length > 1)
					{
						// Coordinates are made relative to the Rect's lower-left corner because
						// the BBox starts at 0,0. For example, vertex (10,20) with LLX 8 and LLY
						// 18 is written as 2 2 m.
						double x = points[0] - rect.LLX;
						double y = points[1] - rect.LLY;
						appearanceStream.InternalStream.WriteNumbers(new double[] { x, y });
						appearanceStream.InternalStream.Write(" m ");
					}

					for (int i = 2; i < points.Length; i += 2)
					{
						double x = points[i] - rect.LLX;
						double y = points[i + 1] - rect.LLY;

						appearanceStream.InternalStream.WriteNumbers(new double[] { x, y });
						appearanceStream.InternalStream.Write(" l ");
					}

					// A paint operator is written only when there are at least two points, and the
					// path is closed only when annotationType is Polygon.
					if (points.Length > 3)
					{
						if (annotationType == PdfAnnotationType.Polygon)
						{
							appearanceStream.InternalStream.Write(" h ");
						}

						appearanceStream.InternalStream.Write(modes[mode] + " ");
					}
				}
			}

			// The content is compressed by Filter.ApplyFilters, and the stream is labeled
			// FlateDecode to match.
			appearanceStream.InternalStream = Filter.ApplyFilters(appearanceStream.InternalStream);
			appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary apDictionary = new PdfCosDictionary();
			apDictionary[PdfNames.N] = appearanceStream;

			Dictionary[PdfNames.AP] = apDictionary;
			// The cached appearance object wraps the same new stream.
			appearance = new PdfAnnotationAppearance(appearanceStream);
		}

		/// <summary>
		/// Writes XFDF-specific content to the specified XML writer. This method is protected.
		/// </summary>
		/// <param name="xtw">The XmlWriter to which you want to save.</param>
		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("polyline");

			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			PdfColor fillcolor = InteriorColor;

			if (fillcolor != null)
			{
				// The interior color is always exported as an RGB hex string, whatever color space
				// it was stored in.
				xtw.WriteAttributeString("interior-color", fillcolor.ToRgbColor().ToHexString());
			}

			if (border != null)
			{
				PdfColor borderColor = border.Color;

				if (borderColor != null)
				{
					xtw.WriteAttributeString("color", borderColor.ToRgbColor().ToHexString());
				}

				// Numbers use invariant culture and up to three decimals. Each dash value is
				// followed by a comma, so [3, 1.5] becomes "3,1.5,", and ReadXFDF drops the empty
				// last entry.
				xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0:0.###}", border.Width));

				double[] dash = border.DashPattern;

				if (dash != null)
				{
					StringBuilder dashBuilder = new StringBuilder();
					for (int t = 0; t < dash.Length; t++)
					{
						dashBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:0.###},", dash[t]);
					}

					xtw.WriteAttributeString("dashes", dashBuilder.ToString());
				}

				bool hasEffect = false;

				PdfCosDictionary borderEffects = Dictionary[PdfNames.BE] as PdfCosDictionary;

				if (borderEffects != null)
				{
					hasEffect = borderEffects.GetKeyValueAsInteger(PdfNames.I, -1) > 0;
				}

				if (!hasEffect)
				{
					// The lowercased enum name matches the strings that ReadXFDF recognizes.
					xtw.WriteAttributeString("style", border.Style.ToString().ToLower());
				}
			}
		}

		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			PdfCosArray pointsArray = Dictionary[PdfNames.Vertices] as PdfCosArray;

			if (pointsArray != null)
			{
				xtw.WriteStartElement("vertices");
				double[] points = pointsArray.ToDoubleArray();

				// Vertices are exported as raw page-space pairs in the form "x,y;", and a trailing
				// odd number is dropped.
				for (int t = 0; t < points.Length / 2; t++)
				{
					xtw.WriteString(string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###};", points[2 * t], points[2 * t + 1]));
				}

				xtw.WriteEndElement();
			}
		}

		#endregion

		#region Internal Methods

		internal override void ReadXFDF(XmlNode node, XmlNameCache xmlNameCache)
		{
			base.ReadXFDF(node, xmlNameCache);

			string interiorColor;
			if (node.Attributes.TryGetValue(xmlNameCache.GetName("interior-color"), out interiorColor))
			{
				InteriorColor = PdfRgbColor.ReadRgbValue(interiorColor);
			}

			// Border is always replaced, even when the node has no border attributes. Through the
			// setter, this writes BS and rebuilds the appearance before the attributes below are
			// applied.
			Border = new PdfAnnotationBorder();

			string borderColor;
			if (node.Attributes.TryGetValue(xmlNameCache.GetName("color"), out borderColor))
			{
				Border.Color = PdfRgbColor.ReadRgbValue(borderColor);
			}

			string borderWidth;
			if (node.Attributes.TryGetValue(xmlNameCache.GetName("width"), out borderWidth))
			{
				double width = 1;
				// TryParse sets its output to 0 on failure, overwriting the 1, so an unreadable
				// width becomes 0.
				double.TryParse(borderWidth, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
				Border.Width = width;
			}

			string dash;
			if (node.Attributes.TryGetValue(xmlNameCache.GetName("dashes"), out dash))
			{
				string[] values = dash.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

				double[] pattern = new double[values.Length];
				for (int t = 0; t < values.Length; t++)
				{
					// Dash entries that cannot be parsed become 0.
					double.TryParse(values[t], NumberStyles.Float, CultureInfo.InvariantCulture, out pattern[t]);
				}

				Border.DashPattern = pattern;
			}

			string style;
			if (node.Attributes.TryGetValue(xmlNameCache.GetName("style"), out style))
			{
				// Unrecognized style strings leave the new border's default style.
				switch (style)
				{
					case "solid":
						Border.Style = PdfAnnotationBorderStyle.Solid;
						break;
					case "dashed":
						Border.Style = PdfAnnotationBorderStyle.Dashed;
						break;
					case "beveled":
						Border.Style = PdfAnnotationBorderStyle.Beveled;
						break;
					case "inset":
						Border.Style = PdfAnnotationBorderStyle.Inset;
						break;
					case "underline":
						Border.Style = PdfAnnotationBorderStyle.Underline;
						break;
				}
			}

			XmlNode verticesNode = node.SelectSingleNode(new string[] { "vertices" });

			if (verticesNode != null)
			{
				// Vertices are written straight to the dictionary in page space, bypassing
				// UpdateVertices, so Rect and the appearance are not recomputed here. A missing y
				// becomes 0, so "5;" stores 5 0.
				PdfCosArray coordinatesArray = new PdfCosArray();
				Dictionary[PdfNames.Vertices] = coordinatesArray;

				string[] values = verticesNode.Content.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

				foreach (string value in values)
				{
					string[] coordinates = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

					double x = 0;
					double y = 0;

					if (coordinates.Length >= 1)
					{
						double.TryParse(coordinates[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
					}

					if (coordinates.Length >= 2)
					{
						double.TryParse(coordinates[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
					}

					coordinatesArray.Add(new PdfCosNumber(x));
					coordinatesArray.Add(new PdfCosNumber(y));
				}
			}
		}

		#endregion

		#region Variables

		/// <summary>
		/// This is the margin around the vertices in Rect, raised as needed by UpdateVertices.
		/// </summary>
		protected double padding;

		/// <summary>
		/// Holds the points last given to Points, which are written again whenever the page
		/// updates.
		/// </summary>
		private PdfPoint[] pendingPoints;
		/// <summary>
		/// This stays null for loaded annotations without BS and after Border is set to null.
		/// </summary>
		protected PdfAnnotationBorder border;


		#endregion
	}
}
