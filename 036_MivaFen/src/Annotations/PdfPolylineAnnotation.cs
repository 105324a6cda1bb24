/*
 * Models a PDF polyline markup annotation whose vertices live in the dictionary's Vertices array
 * as page-space x,y pairs. Rect is derived from those vertices plus a padding at least as wide as
 * the border. A Form XObject normal appearance is rebuilt whenever geometry, colours or border
 * change. Points assigned before the annotation has a page are held in a field and written by
 * OnPageUpdated, because converting from view space needs the page. Colours, border and vertices
 * are also written to and read from an XFDF polyline element.
 */
using System;
using System.Text;
using System.Xml;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Win;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a Polyline annotation.
	/// </summary>
	public class PdfPolylineAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Margin added on every side of the vertex bounds when Rect is computed; UpdateVertices
		/// raises it to the border width (1 with no border) and never lowers it.
		/// </summary>
		protected double padding;
		/// <summary>
		/// Last array assigned through Points, in view space, kept so OnPageUpdated can write it
		/// once a page is attached.
		/// </summary>
		private PdfPoint[] dataHeader;
		/// <summary>
		/// Border mirrored into the BS dictionary; its SelectSolution is pointed back at this
		/// annotation so both stay linked.
		/// </summary>
		protected PdfAnnotationBorder border;

		/// <summary>
		/// Creates new instance of the PdfPolylineAnnotation.
		/// </summary>
		public PdfPolylineAnnotation()
		{
			this.DataSource[PdfNames.Subtype] = PdfNames.PolyLine;
			// Placeholder unit Rect until vertices are set; C holds a red stroke colour as three
			// RGB components.
			this.DataSource[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			this.DataSource[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
			this.annotationType = PdfAnnotationType.Polyline;
			this.padding = 0;
			this.ToggleStream(true);
		}
		/// <summary>
		/// Wraps an existing dictionary; a BS dictionary, if present, becomes the border object,
		/// and dataHeader stays null so vertices are read as stored.
		/// </summary>
		internal PdfPolylineAnnotation(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			this.annotationType = PdfAnnotationType.Polyline;
			this.padding = 0;

			PdfCosDictionary borderStyle = dictionary[PdfNames.BS] as PdfCosDictionary;
			if (borderStyle != null)
			{
				this.border = new PdfAnnotationBorder(borderStyle);
				this.border.SelectSolution = this;
			}
		}
		/// <summary>
		/// Gets or sets points.
		/// </summary>
		public PdfPoint[] Points
		{
			get
			{
				// Returns null when Vertices is missing or empty; an odd trailing number is
				// dropped because Length / 2 truncates, e.g. 5 numbers give 2 points.
				PdfPoint[] points = null;
				PdfCosArray arr = this.DataSource[PdfNames.Vertices] as PdfCosArray;
				if (arr != null)
				{
					if (arr.Length > 0)
					{
						points = new PdfPoint[arr.Length / 2];
						for (int i = 0; i < points.Length; i++)
						{
							double x = arr.GetElementAsNumber(2 * i + 0);
							double y = arr.GetElementAsNumber(2 * i + 1);
							if (this.Page != null)
							{
								points[i] = Operations.ToViewSpace(new PdfPoint(x, y), this.Page);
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
				// Null removes Vertices at once; a non-null array is written only when a page
				// exists, otherwise OnPageUpdated writes it later from dataHeader.
				this.dataHeader = value;
				if (value == null)
				{
					this.DataSource[PdfNames.Vertices] = null;
				}
				else
				{
					if (this.page != null)
					{
						this.UpdateVertices(this.dataHeader);
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the visual rectangle. Setting it moves the points.
		/// </summary>
		public override PdfVisualRectangle VisualRectangle
		{
			get
			{
				return  base.VisualRectangle;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// Only Left and Top of the new rectangle are used: every point is shifted by the
				// change, e.g. Left 10 to 30 adds 20 to each X, then the Points setter rebuilds
				// Rect with the same padding.
				double offsetX = value.Left - this.VisualRectangle.Left;
				double offsetY = value.Top - this.VisualRectangle.Top;
				PdfPoint[] points = this.Points;
				for (int i = 0; i < points.Length; i++)
				{
					points[i].X = points[i].X + offsetX;
					points[i].Y = points[i].Y + offsetY;
				}
				this.Points = points;
			}
		}

		/// <summary>
		/// Gets or sets the interior color of the annotation. It should be a Gray, Rgb or Cmyk color, or null.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor color = null;
				PdfCosArray colorArray = this.DataSource[PdfNames.IC] as PdfCosArray;
				if (colorArray != null)
				{
					// Component count picks the colour space: 1 gray, 3 RGB, 4 CMYK; any other
					// count yields null. RGB components are scaled to bytes with rounding, so 0.5
					// becomes 128.
					double[] arr = colorArray.ExtractCommand();
					switch (arr.Length)
					{
						case 1:
							color = new PdfGrayColor(arr[0]);
							break;
						case 3:
							color = new PdfRgbColor((byte)(255 * arr[0] + 0.5), (byte)(255 * arr[1] + 0.5), (byte)(255 * arr[2] + 0.5));
							break;
						case 4:
							color = new PdfCmykColor(arr[0], arr[1], arr[2], arr[3]);
							break;
					}
				}
				return color;
			}
			set
			{
				if (this.InteriorColor != value)
				{
					if (value != null)
					{
						// Components are stored unchanged in IC, so the getter sees the same count
						// and maps back to the same colour space.
						if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						{
							throw new ArgumentOutOfRangeException("value", "Color should be Gray or Rgb or Cmyk.");
						}
						double[] comps = value.Components;
						this.DataSource[PdfNames.IC] = new PdfCosArray(comps);
					}
					else
					{
						this.DataSource[PdfNames.IC] = null;
					}
					this.ToggleStream(true);
				}
			}
		}
		/// <summary>
		/// Gets or sets PdfAnnotationBorder. It should be initialized or null.
		/// </summary>
		public PdfAnnotationBorder Border
		{
			get
			{
				return this.border;
			}
			set
			{
				// A non-null border is written to BS and the appearance rebuilt; null removes the
				// BS entry through UpdatePane without rebuilding the appearance.
				this.border = value;
				if (this.border != null)
				{
					this.DataSource[PdfNames.BS] = this.border.GetDictionary();
					this.border.SelectSolution = this;
					this.ToggleStream(true);
				}
				else
				{
					this.DataSource.UpdatePane("BS");
				}
			}
		}
		/// <summary>
		/// Replays points assigned before a page was attached, now that view-to-page conversion is
		/// possible.
		/// </summary>
		protected override void OnPageUpdated(PdfPage page)
		{
			if (this.dataHeader != null)
			{
				this.UpdateVertices(this.dataHeader);
			}
		}
		/// <summary>
		/// Converts each non-null point to page space, appends its x and y, and tracks the bounds,
		/// starting from ±999999 sentinels. Example: page points (10,20) and (50,5) with border
		/// width 2 give padding 2 and Rect [8, 3, 52, 22].
		/// </summary>
		private void UpdateVertices(PdfPoint[] points)
		{
			double xmin = 999999;
			double ymin = 999999;
			double xmax = -999999;
			double ymax = -999999;
			bool validation = false;
			PdfCosArray array = new PdfCosArray();
			// Vertices is replaced before the loop, so an array of only nulls leaves an empty
			// Vertices while Rect keeps its old value.
			this.DataSource[PdfNames.Vertices] = array;
			for (int i = 0; i < points.Length; i++)
			{
				if (points[i] != null)
				{
					PdfPoint p = Operations.FromViewSpace(points[i], this.Page);
					array.Add(new PdfCosNumber(p.X));
					array.Add(new PdfCosNumber(p.Y));
					if (p.X < xmin)
					{
						xmin = p.X;
					}
					if (p.X > xmax)
					{
						xmax = p.X;
					}
					if (p.Y < ymin)
					{
						ymin = p.Y;
					}
					if (p.Y > ymax)
					{
						ymax = p.Y;
					}
					validation = true;
				}
			}
			if (validation)
			{
				double borderWidth = this.border != null ? this.border.Width : 1;
				if (this.padding < borderWidth)
				{
					this.padding = borderWidth;
				}
				this.DataSource[PdfNames.Rect] = new PdfCosArray(new double[] { xmin - this.padding, ymin - this.padding, xmax + this.padding, ymax + this.padding });
			}
			this.ToggleStream(true);
		}
		/// <summary>
		/// Builds the normal appearance as a Form XObject: resources and optional transparency,
		/// BBox and Matrix, stroke and fill colours, line width and dash, then the path and its
		/// paint operator, Flate-compressed and stored as AP /N.
		/// </summary>
		internal override void ToggleStream(bool updateStream)
		{
			// Skipped while the annotation is still initializing.
			if (this.isInitialization)
			{
				return;
			}
			PdfCosStream cosStream = new PdfCosStream();
			cosStream[PdfNames.Type] = PdfNames.XObject;
			cosStream[PdfNames.Subtype] = PdfNames.Form;
			cosStream[PdfNames.FormType] = new PdfCosNumber(1);

			// Resources
			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;

			string graphicsStateOperator = "";
			// Opacity in [0, 1) adds ExtGState G0 setting both stroke (CA) and fill (ca) alpha,
			// and the stream begins with "/G0 gs"; at 1 no state is set.
			if (this.Opacity < 1 && this.Opacity >= 0)
			{
				PdfCosDictionaryContainer extGState = new PdfCosDictionaryContainer();
				extGState[PdfNames.Type] = PdfNames.ExtGState;
				extGState[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				extGState[PdfNames.ca] = new PdfCosNumber(this.Opacity);

				PdfCosDictionary gs = new PdfCosDictionary();
				gs["G0"] = extGState;

				resources[PdfNames.ExtGState] = gs;
				graphicsStateOperator = "/G0 gs\n";
			}

			cosStream[PdfNames.Resources] = resources;

			cosStream.InternalStream = new PdfBlockStream();

			cosStream.InternalStream.PluginSelection(graphicsStateOperator);

			// The form's size comes from this rectangle, and its lower-left corner is later
			// subtracted from every vertex.
			PdfStandardRectangle rect = this.action;
			double width = rect.Width;
			double height = rect.Height;

			int rotate = this.Rotation;
			// For quarter-turn rotations the box dimensions swap and a scale-only cm is written
			// with operands nScaleY, 0, 0, nScaleX; e.g. a 100 by 50 rectangle gives width 50,
			// height 100, nScaleX 2, nScaleY 0.5.
			if (rotate == 90 || rotate == -90 || rotate == 270 || rotate == -270)
			{
				width = rect.Height;
				height = rect.Width;
				double nScaleX = rect.Width / width;
				double nScaleY = rect.Height / height;
				cosStream.InternalStream.SyncStream(nScaleY, 0, 0, nScaleX);
				cosStream.InternalStream.PluginSelection("0 0 cm\n");
			}
			double[] bBox = new double[] { 0, 0, width, height };
			cosStream[PdfNames.BBox] = new PdfCosArray(bBox);

			// Matrix is derived from the box and the rotation angle.
			double[] matrix = PluginFactory.SyncStream(bBox, rotate);
			cosStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			string[] fillAndStroke = new string[] { "", "f\n", "S\n", "b\n" };

			int satusLine = 0;

			double lineWidth = 0;
			PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
			double[] dashPattern = null;

			if (this.border != null)
			{
				lineWidth = this.border.Width;
				borderStyle = this.border.Style;
				dashPattern = this.border.DashPattern;
			}

			// Without a border lineWidth stays 0, so no stroke colour or width is written and the
			// path can at most be filled.
			PdfColor c = this.RebuildResource();
			if (c != null && lineWidth > 0)
			{
				// doubleBuffer is shared scratch space; len tells how many values the colour wrote
				// into it.
				int len = c.ConnectMemory(this.doubleBuffer, 0);
				cosStream.InternalStream.AppendSelection(this.doubleBuffer, 0, len, true);
				satusLine = 2;
			}
			if (this.InteriorColor != null)
			{
				int len = this.InteriorColor.ConnectMemory(this.doubleBuffer, 0);
				cosStream.InternalStream.AppendSelection(this.doubleBuffer, 0, len, false);
				satusLine++;
			}
			if (lineWidth > 0)
			{
				cosStream.InternalStream.SyncStream(lineWidth);
				cosStream.InternalStream.PluginSelection("w\n");
			}
			if (borderStyle == PdfAnnotationBorderStyle.Dashed)
			{
				if (dashPattern == null)
				{
					// Dashed style without a pattern defaults to equal dash and gap of three line
					// widths, e.g. width 2 gives [6 6] with phase 0.
					dashPattern = new double[] { 3 * lineWidth, 3 * lineWidth };
				}
				cosStream.InternalStream.PluginSelection("[");
				cosStream.InternalStream.SyncStream(dashPattern);
				cosStream.InternalStream.PluginSelection("] 0 d\n");
			}

			PdfCosArray arr = this.DataSource[PdfNames.Vertices] as PdfCosArray;
			if (arr != null)
			{
				if (arr.Length > 0)
				{
					double[] commands = arr.ExtractCommand();
					if (commands.Length > 1)
					{
						// The first pair becomes a moveto and each later pair a lineto, shifted so
						// the path sits in the form's own coordinates starting at the rectangle's
						// corner.
						double nXCmd = commands[0] - rect.LLX;
						double nYCmd = commands[1] - rect.LLY;
						cosStream.InternalStream.SyncStream(nXCmd, nYCmd);
						cosStream.InternalStream.PluginSelection("m\n");
					}
					for (int i = 2; i < commands.Length; i += 2)
					{

						double nXCmd = commands[i] - rect.LLX;
						double nYCmd = commands[i + 1] - rect.LLY;
						cosStream.InternalStream.SyncStream(nXCmd, nYCmd);
						cosStream.InternalStream.PluginSelection("l\n");
					}
					// A paint operator is emitted only for two or more points; a Polygon type also
					// closes the path with h, while a polyline stays open.
					if (commands.Length > 3)
					{
						if (this.annotationType == PdfAnnotationType.Polygon)
						{
							cosStream.InternalStream.PluginSelection("h\n");
						}
						// Paint operator is picked by satusLine: 0 nothing, 1 fill only, 2 stroke
						// only, 3 close then stroke and fill. A stroke colour with positive
						// width adds 2 and an interior colour adds 1; for example both set gives
						// "b".
						cosStream.InternalStream.PluginSelection(fillAndStroke[satusLine]);
					}
				}
			}
			// The content is compressed and Filter is set to FlateDecode to match.
			cosStream.InternalStream = Filter.FindComponent(cosStream.InternalStream);
			cosStream[PdfNames.Filter] = PdfNames.FlateDecode;

			// A new AP dictionary replaces any previous one, so only the /N appearance remains.
			PdfCosDictionary AP = new PdfCosDictionary();
			AP[PdfNames.N] = cosStream;
			this.DataSource[PdfNames.AP] = AP;
			this.appearance = new PdfAnnotationAppearance(cosStream);
		}
		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("polyline");
			return true;
		}
		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);
			PdfColor cl = this.InteriorColor;
			if (cl != null)
			{
				xtw.WriteAttributeString("interior-color", cl.ToRgbColor().InternalString());
			}
			if (this.border != null)
			{
				PdfColor borsercolor = this.border.Color;
				if (borsercolor != null)
				{
					xtw.WriteAttributeString("color", borsercolor.ToRgbColor().InternalString());
				}
				xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", this.border.Width));
				double[] dashPattern = this.border.DashPattern;
				if (dashPattern != null)
				{
					StringBuilder str = new StringBuilder();
					for (int i=0; i < dashPattern.Length; i++)
					{
						str.AppendFormat(CultureInfo.InvariantCulture, "{0},", dashPattern[i]);
					}
					xtw.WriteAttributeString("dashes", str.ToString());
				}
				bool isBeveled = false;
				PdfCosDictionary ds = this.DataSource[PdfNames.BE] as PdfCosDictionary;
				if (ds != null)
				{
					isBeveled = ds.SplitCommand(PdfNames.I, -1) > 0;
				}
				if (!isBeveled)
				{
					xtw.WriteAttributeString("style", this.border.Style.ToString().ToLower());
				}
			}
		}
		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);
			PdfCosArray arr = this.DataSource[PdfNames.Vertices] as PdfCosArray;
			if (arr != null)
			{
				xtw.WriteStartElement("vertices");
				// Writes stored page-space pairs as "x,y;" each, e.g. "10,20;50,5;"; an odd
				// trailing number is dropped.
				double[] comm = arr.ExtractCommand();
				for (int i = 0; i < comm.Length / 2; i++)
				{
					xtw.WriteString(string.Format(CultureInfo.InvariantCulture, "{0},{1};", comm[2 * i], comm[2 * i + 1]));
				}
				xtw.WriteEndElement();
			}
		}
		/// <summary>
		/// Reads the attributes and vertices written by the XFDF writers above. Border is always
		/// replaced by a new one, even if no border attributes exist; an unparsable width or dash
		/// value becomes 0, and a missing or unknown style keeps the new border's default.
		/// </summary>
		internal override void ShowSelection(XmlNode node, XmlNameCache nameCache)
		{
			base.ShowSelection(node, nameCache);
			string attr;
			if (node.Attributes.TryGetValue(nameCache.GetName("interior-color"), out attr))
			{
				this.InteriorColor = PdfRgbColor.RemoveAssistant(attr);
			}
			this.Border = new PdfAnnotationBorder();
			if (node.Attributes.TryGetValue(nameCache.GetName("color"), out attr))
			{
				this.Border.Color = PdfRgbColor.RemoveAssistant(attr);
			}
			if (node.Attributes.TryGetValue(nameCache.GetName("width"), out attr))
			{
				double wd;
				bool parsed = double.TryParse(attr, NumberStyles.Float, CultureInfo.InvariantCulture, out wd);
				this.Border.Width = wd;
			}
			if (node.Attributes.TryGetValue(nameCache.GetName("dashes"), out attr))
			{
				string[] commands = attr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				double[] array = new double[commands.Length];
				for (int i = 0; i < commands.Length; i++)
				{
					double.TryParse(commands[i], NumberStyles.Float, CultureInfo.InvariantCulture, out array[i]);
				}
				this.Border.DashPattern = array;
			}
			node.Attributes.TryGetValue(nameCache.GetName("style"), out attr);
			switch (attr)
			{
				case "solid": this.Border.Style = PdfAnnotationBorderStyle.Solid; break;
				case "dashed": this.Border.Style = PdfAnnotationBorderStyle.Dashed; break;
				case "beveled": this.Border.Style = PdfAnnotationBorderStyle.Beveled; break;
				case "inset": this.Border.Style = PdfAnnotationBorderStyle.Inset; break;
				case "underline": this.Border.Style = PdfAnnotationBorderStyle.Underline; break;
				default: break;
			}

			// Vertices go straight into the Vertices array in page space, bypassing Points, so
			// neither Rect nor dataHeader is updated; a point missing its y gets 0, e.g.
			// "10,20;50" yields 10, 20, 50, 0.
			XmlNode vs = node.SelectSingleNode("vertices");
			if (vs != null)
			{
				PdfCosArray vsArray = new PdfCosArray();
				this.DataSource[PdfNames.Vertices] = vsArray;
				string[] points = vs.Content.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string point in points)
				{
					string[] cd = point.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					double x = 0;
					double y = 0;
					if (cd.Length > 0)
					{
						double.TryParse(cd[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
					}
					if (cd.Length > 1)
					{
						double.TryParse(cd[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
					}
					vsArray.Add(new PdfCosNumber(x));
					vsArray.Add(new PdfCosNumber(y));
				}
			}

		}
	}
}
