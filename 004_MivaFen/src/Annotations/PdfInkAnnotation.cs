/*
 * Models an ink annotation whose strokes live in the InkList entry of the underlying COS
 * dictionary, with one flat array of x,y numbers per stroke. Points reads those arrays and maps
 * each pair to visual coordinates through the page when one is attached. Setting Points keeps the
 * array in a field and, once a page exists, CalculateRectangleAndInkList converts the points back
 * to PDF space, rewrites InkList, pads Rect and rebuilds the appearance. RefreshAppearance strokes
 * each path into a Flate-compressed form stored under AP/N, and the XFDF methods write and read
 * the same strokes as "x,y;x,y" gesture text.
 */
using System;
using System.Globalization;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents PDF markup annotation defined by a freehand “scribble” composed of one or more disjoint paths.
	/// </summary>
	public class PdfInkAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Points from the last Points assignment, in visual coordinates, kept so OnPageUpdated can
		/// write them once a page is attached; the getter reads InkList instead of this field.
		/// </summary>
		private PdfPoint[][] points;
		/// <summary>
		/// Border whose color, width, style and dash pattern drive the stroking in
		/// RefreshAppearance; it stays null for a loaded dictionary that has neither a BS nor a C
		/// entry.
		/// </summary>
		private PdfAnnotationBorder ink;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfInkAnnotation"/> class.
		/// </summary>
		public PdfInkAnnotation()
		{
			cosAnnotation[PdfNames.Subtype] = PdfNames.Ink;
			// Starts with an empty stroke list and a 1 by 1 Rect, both replaced once points and a
			// page are present.
			cosAnnotation[PdfNames.InkList] = new PdfCosArray();
			cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			cosAnnotation[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });

			annotationType = PdfAnnotationType.Ink;

			//create border and attach it to this annotation
			ink = new PdfAnnotationBorder();
			// The border's dictionary is not stored under BS here; only the Ink setter writes that
			// entry.
			ink.Owner = this;
		}

		internal PdfInkAnnotation(PdfCosDictionary cos_annotation)
			: base(cos_annotation)
		{
			annotationType = PdfAnnotationType.Ink;

			//create border and attach it to this annotation
			PdfCosDictionary cos_border = cos_annotation[PdfNames.BS] as PdfCosDictionary;
			// With neither entry present, ink stays null and RefreshAppearance emits no strokes.
			if (cos_border != null || cos_annotation[PdfNames.C] != null)
			{
				// A missing BS entry still yields a default border, so a color alone is enough to
				// get one.
				ink = cos_border == null ? new PdfAnnotationBorder() : new PdfAnnotationBorder(cos_border);
				ink.Owner = this;
			}
		}

		/// <summary>
		/// Gets or sets points object
		/// </summary>
		public PdfPoint[][] Points
		{
			// Each stroke array holds flat x,y pairs and Length / 2 drops a trailing odd number:
			// the stroke [10 20 30 40 50] gives (10,20) and (30,40). A missing or empty InkList
			// returns null rather than an empty array, and a non-array entry leaves null at its
			// index.
			get
			{
				PdfPoint[][] result = null;
				PdfCosArray cos_inklist = cosAnnotation[PdfNames.InkList] as PdfCosArray;
				if (cos_inklist != null)
				{
					if (cos_inklist.Length > 0)
					{
						result = new PdfPoint[cos_inklist.Length][];
						for (int index_a = 0; index_a < result.Length; index_a++)
						{
							PdfCosArray cos_points = cos_inklist[index_a] as PdfCosArray;
							if (cos_points != null)
							{
								result[index_a] = new PdfPoint[cos_points.Length / 2];
								for (int index_b = 0; index_b < result[index_a].Length; index_b++)
								{
									double x = cos_points.GetElementAsNumber(2 * index_b);
									double y = cos_points.GetElementAsNumber(2 * index_b + 1);

									// With a page, each PDF-space pair goes through the page's
									// conversion to visual coordinates; without one the raw
									// numbers are returned.
									if (this.Page != null)
										result[index_a][index_b] = this.Page.GetVisualPointFromPdfPoint(new PdfPoint(x, y));
									else
										result[index_a][index_b] = new PdfPoint(x, y);
								}
							}
						}
					}
				}

				return result;
			}
			set
			{
				// Stored even without a page so that OnPageUpdated can apply the points later.
				this.points = value;

				if (value == null)
				{
					cosAnnotation[PdfNames.InkList] = null;
				}
				else
				{
					//set rectangle and inkList if page is not null

					if (this.page != null)
						this.CalculateRectangleAndInkList(this.points);
				}
			}
		}

		/// <summary>
		/// Gets border.
		/// </summary>
		public PdfAnnotationBorder Ink
		{
			get { return ink; }
			// A non-null border is stored under BS and the appearance is redrawn; assigning null
			// only removes BS, leaving the current appearance stream in place.
			set
			{
				ink = value;

				if (ink != null)
				{
					cosAnnotation[PdfNames.BS] = ink.CosDictionary;
					ink.Owner = this;

					//set appearance
					this.RefreshAppearance(true);
				}
				else
				{
					cosAnnotation.Remove(PdfNames.BS);
				}
			}
		}

		/// <summary>
		/// Gets or sets visual retangle annotation resides.
		/// </summary>
		public override PdfVisualRectangle VisualRectangle
		{
			get
			{
				return base.VisualRectangle;
			}
			// Moves the annotation by shifting every point by the offset between the new and
			// current top-left corners and reassigning Points, which recomputes Rect through the
			// setter. With current Left 100, Top 50 and new Left 130, Top 40, each point moves by
			// (+30, -10). The new width and height are not used, and nothing changes when there
			// are no strokes.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("VisualRectangle");
				}

				double x1 = value.Left - base.VisualRectangle.Left;
				double y1 = value.Top - base.VisualRectangle.Top;

				PdfPoint[][] pts = this.Points;
				if (pts == null)
					return;
				for (int index_a = 0; index_a < pts.Length; index_a++)
				{
					for (int index_b = 0; index_b < pts[index_a].Length; index_b++)
					{
						pts[index_a][index_b].X = pts[index_a][index_b].X + x1;
						pts[index_a][index_b].Y = pts[index_a][index_b].Y + y1;
					}
				}
				this.Points = pts;
			}
		}


		/// <summary>
		/// This method is called when page is set. It can be overridden in the derived classes to set page contents.
		/// </summary>
		protected override void OnPageUpdated(PdfPage page)
		{
			// Applies points that were assigned before a page was attached; conversion uses
			// this.Page rather than the argument.
			if (points != null)
			{
				this.CalculateRectangleAndInkList(points);
			}
		}

		/// <summary>
		/// Needs this.Page to be set, since every point is converted to PDF space through it. Null
		/// or empty strokes are skipped; null points are skipped, but their stroke is still added.
		/// Rect becomes the bounding box padded by 25 on each side: points (100,200) and (150,260)
		/// give [75 175 175 285]. With no point at all Rect is left as it was, but the appearance
		/// is still rebuilt.
		/// </summary>
		private void CalculateRectangleAndInkList(PdfPoint[][] pts)
		{
			double min_x = 999999;
			double min_y = 999999;
			double max_x = -999999;
			double max_y = -999999;
			bool b_atleast_one_point = false;
			PdfCosArray cos_inklist = new PdfCosArray();
			// A fresh array replaces InkList before filling, so earlier strokes are discarded.
			this.cosAnnotation[PdfNames.InkList] = cos_inklist;
			for (int index_a = 0; index_a < pts.Length; index_a++)
			{
				if (pts[index_a] != null)
				{
					if (pts[index_a].Length > 0)
					{
						PdfCosArray cos_points = new PdfCosArray();
						for (int index_b = 0; index_b < pts[index_a].Length; index_b++)
						{
							if (pts[index_a][index_b] != null)
							{
								PdfPoint cos_point = this.Page.GetPdfPointFromVisualPoint(pts[index_a][index_b]);

								cos_points.Add(new PdfCosNumber(cos_point.X));
								cos_points.Add(new PdfCosNumber(cos_point.Y));

								if (cos_point.X < min_x)
									min_x = cos_point.X;

								if (cos_point.X > max_x)
									max_x = cos_point.X;

								if (cos_point.Y < min_y)
									min_y = cos_point.Y;

								if (cos_point.Y > max_y)
									max_y = cos_point.Y;

								b_atleast_one_point = true;
							}
						}

						cos_inklist.Add(cos_points);
					}
				}
			}

			if (b_atleast_one_point)
			{
				//make default box
				double default_increase = 25;

				cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[]
				{
					min_x - default_increase,
					min_y - default_increase,
					max_x + default_increase,
					max_y + default_increase
				});
			}

			//make appearance
			this.RefreshAppearance(true);
		}

		/// <summary>
		/// Scans InkList in raw PDF space, with no page conversion, for the bounding box of all
		/// strokes. Only when there is no AP entry, and only if a corner of that box lies outside
		/// the current Rect, is Rect replaced by the box padded by 25. For example, Rect [0 0 1 1]
		/// with strokes spanning (10,10) to (40,30) becomes [-15 -15 65 55].
		/// </summary>
		internal void EditTemplate()
		{
			double min_x = 999999;
			double min_y = 999999;
			double max_x = -999999;
			double max_y = -999999;
			double x1, y1;
			bool b_atleast_one_point = false;
			PdfCosArray cos_inklist = this.cosAnnotation[PdfNames.InkList] as PdfCosArray;
			if (cos_inklist != null)
			{
				if (cos_inklist.Length > 0)
				{
					for (int index_a = 0; index_a < cos_inklist.Length; index_a++)
					{
						PdfCosArray cos_points = cos_inklist[index_a] as PdfCosArray;
						if (cos_points != null)
						{
							int point_count = cos_points.Length / 2;
							for (int index_b = 0; index_b < point_count; index_b++)
							{
								x1 = cos_points.GetElementAsNumber(2 * index_b);
								y1 = cos_points.GetElementAsNumber(2 * index_b + 1);

								if (x1 < min_x)
									min_x = x1;

								if (x1 > max_x)
									max_x = x1;

								if (y1 < min_y)
									min_y = y1;

								if (y1 > max_y)
									max_y = y1;

								b_atleast_one_point = true;
							}
						}
					}
				}
			}

			if (this.cosAnnotation[PdfNames.AP] == null)
			{
				//set rect to have inkList fit
				PdfStandardRectangle annot_rect = this.StandardRectangle;
				if (b_atleast_one_point && (!annot_rect.IsPointInRectangle(min_x, min_y) || !annot_rect.IsPointInRectangle(max_x, max_y)))
				{
					//make default box
					double default_increase = 25;

					this.cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[]
					{
						min_x - default_increase,
						min_y - default_increase,
						max_x + default_increase,
						max_y + default_increase
					});
				}
			}
		}

		internal override void RefreshAppearance(bool refreshState)
		{
			// Nothing is rebuilt while the annotation is initializing.
			if (isInitialization)
				return;

			PdfCosStream cos_template = new PdfCosStream();
			cos_template[PdfNames.Type] = PdfNames.XObject;
			cos_template[PdfNames.Subtype] = PdfNames.Form;
			cos_template[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosArray cos_procset = new PdfCosArray();
			cos_procset.Add(PdfNames.PDF);

			PdfCosDictionary cos_resources = new PdfCosDictionary();
			cos_resources[PdfNames.ProcSet] = cos_procset;

			//transparency gstate
			string transparencyOperators = "";
			// Opacity in [0, 1) adds an ExtGState named 1, with CA and ca both set to the opacity,
			// and invokes it with "/1 gs"; otherwise an empty line is written.
			if (this.Opacity < 1.0 && this.Opacity >= 0.0)
			{
				PdfCosDictionaryContainer cos_extgstate = new PdfCosDictionaryContainer();
				cos_extgstate[PdfNames.Type] = PdfNames.ExtGState;
				cos_extgstate[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				cos_extgstate[PdfNames.ca] = new PdfCosNumber(this.Opacity);

				PdfCosDictionary cos_gstate = new PdfCosDictionary();
				cos_gstate["1"] = cos_extgstate;

				cos_resources[PdfNames.ExtGState] = cos_gstate;
				transparencyOperators = "/1 gs\r\n";
			}

			cos_template[PdfNames.Resources] = cos_resources;

			//generate content
			cos_template.InternalStream = new PdfBlockStream();
			StreamHelper.WriteLine(cos_template.InternalStream, transparencyOperators);

			PdfStandardRectangle annot_rect = this.StandardRectangle;
			double width = annot_rect.Width;
			double height = annot_rect.Height;

			int r_angle = this.Rotation;
			// For quarter-turn rotations the BBox swaps width and height, and the two ratios are
			// written with SendZones ahead of the strokes. A Rect 200 wide and 100 tall gives BBox
			// [0 0 100 200] and values [0.5 0 0 2]; 180 is not in this list and keeps the original
			// sizes.
			if (r_angle == 90 || r_angle == -90 || r_angle == 270 || r_angle == -270 )
			{
				width = annot_rect.Height;
				height = annot_rect.Width;

				double scale_width = annot_rect.Width / width;
				double scale_height = annot_rect.Height / height;

				StreamHelper.SendZones(cos_template.InternalStream, new[] { scale_height, 0, 0, scale_width });
				StreamHelper.WriteLine(cos_template.InternalStream, "");
			}

			double[] bbox = { 0, 0, width, height };
			cos_template[PdfNames.BBox] = new PdfCosArray(bbox);

			// The form matrix is derived from the BBox and the same rotation angle.
			double[] matrix = PdfMatrix.GetFormMatrixFromMediaRectAndRotation(bbox, r_angle);
			cos_template[PdfNames.Matrix] = new PdfCosArray(matrix);

			double color_width = ink != null ? ink.Width : 0;

			// Strokes are emitted only for a border with a color and a positive width; otherwise
			// the form holds at most the transparency line.
			if (ink != null && ink.Color != null && color_width > 0)
			{
				int color_len = ink.Color.WritePoints(doubleBuffer, 0);
				StreamHelper.WriteLevelImage(cos_template.InternalStream, doubleBuffer, 0, color_len, true);

				StreamHelper.SendZones(cos_template.InternalStream, new[] { color_width });
				StreamHelper.WriteLine(cos_template.InternalStream, "");
				StreamHelper.WriteLine(cos_template.InternalStream, "w");

				//set dash pattern if border is dashed
				if (ink.Style == PdfAnnotationBorderStyle.Dashed)
				{
					double[] pattern = ink.DashPattern;

					// A dashed border without its own pattern uses on and off lengths of three
					// times the width, so width 2 gives [6 6].
					if (pattern == null)
						pattern = new[] { 3 * color_width, 3 * color_width };

					StreamHelper.WriteLine(cos_template.InternalStream, "[");
					StreamHelper.SendZones(cos_template.InternalStream, pattern);
					StreamHelper.WriteLine(cos_template.InternalStream, "] 0 d");
				}

				PdfCosArray cos_inklist = this.cosAnnotation[PdfNames.InkList] as PdfCosArray;
				if (cos_inklist != null)
				{
					for (int index_a = 0; index_a < cos_inklist.Length; index_a++)
					{
						PdfCosArray cos_points = cos_inklist[index_a] as PdfCosArray;
						if (cos_points != null)
						{
							if (cos_points.Length > 0)
							{
								double[] numbers = cos_points.ToNumberArray();
								if (numbers.Length > 1)
								{
									// Points are made relative to the Rect's lower-left corner to
									// match the BBox origin: LLX 75, LLY 175 turns (100,200) into
									// 25 25 m.
									double x1 = numbers[0] - annot_rect.LLX;
									double y1 = numbers[1] - annot_rect.LLY;

									StreamHelper.SendZones(cos_template.InternalStream, new[] { x1, y1 });
									StreamHelper.WriteLine(cos_template.InternalStream, " m");
								}

								int point_count = numbers.Length / 2;
								for (int index_b = 1; index_b < point_count; index_b++)
								{
									double x1 = numbers[2 * index_b] - annot_rect.LLX;
									double y1 = numbers[2 * index_b + 1] - annot_rect.LLY;
									StreamHelper.SendZones(cos_template.InternalStream, new[] { x1, y1 });
									StreamHelper.WriteLine(cos_template.InternalStream, " l");
								}

								// A single-point stroke gets a moveto but no S, so it draws
								// nothing.
								if (point_count > 1)
								{
									StreamHelper.WriteLine(cos_template.InternalStream, "S");
								}
							}
						}
					}
				}
			}

			// The stream is compressed, and AP is replaced by a dictionary holding only the normal
			// appearance, which is also cached in this.appearance.
			cos_template.InternalStream = Filter.FlateEncode(cos_template.InternalStream);
			cos_template[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary cos_ap = new PdfCosDictionary();
			cos_ap[PdfNames.N] = cos_template;
			cosAnnotation[PdfNames.AP] = cos_ap;

			this.appearance = new PdfAnnotationAppearance(cos_template);
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("ink");
			return true;
		}
		/// <summary>
		/// Color is written as a hex RGB string only when the border has one; width is always
		/// written with the invariant culture.
		/// </summary>
		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);
			
			PdfColor color = this.ink.Color;

			if (color != null)
			{
				xtw.WriteAttributeString("color", color.ToRgbColor().ToHexString());
			}
			
			xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, 
				"{0}", this.ink.Width));
		}


		/// <summary>
		/// Each stroke becomes a gesture element of raw PDF-space pairs joined by semicolons, so
		/// [10 20 30 40] is written as "10,20;30,40". An empty or missing InkList writes no inklist
		/// element, and non-array entries write no gesture.
		/// </summary>
		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			PdfCosArray cos_inklist = this.cosAnnotation[PdfNames.InkList] as PdfCosArray;
			if (cos_inklist != null)
			{
				if (cos_inklist.Length > 0)
				{
					xtw.WriteStartElement("inklist");
					for (int index_a = 0; index_a < cos_inklist.Length; index_a++)
					{
						PdfCosArray cos_points = cos_inklist[index_a] as PdfCosArray;
						if (cos_points != null)
						{
							double[] numbers = cos_points.ToNumberArray();

							xtw.WriteStartElement("gesture");
							int point_count = numbers.Length / 2;
							for (int index_b = 0; index_b < point_count; index_b++)
							{
								xtw.WriteString(string.Format(
									CultureInfo.InvariantCulture,
									index_b > 0 ? ";{0},{1}" : "{0},{1}",
									new object[] { numbers[2 * index_b + 0],
									numbers[2 * index_b + 1] }));
							}
							xtw.WriteEndElement();
						}
					}
					xtw.WriteEndElement();
				}
			}
				
		}

		internal override void ShowAspect(XmlNode node, XmlNameCache xmlResolver)
		{
			base.ShowAspect(node, xmlResolver);
			String color;
			if (node.Attributes.TryGetValue(xmlResolver.GetName("color"), out color))
			{
				this.ink.Color = PdfRgbColor.Create(color);
			}
	
			String width; 
			if (node.Attributes.TryGetValue(xmlResolver.GetName("width"), out width)) 
			{
				double dWidth;
				// A failed parse leaves dWidth at 0, which then suppresses stroking in
				// RefreshAppearance.
				Double.TryParse(width, NumberStyles.Float, CultureInfo.InvariantCulture, out dWidth);
				this.ink.Width = dWidth;
			}


			// InkList is replaced only when an inklist child exists, and every child node becomes
			// one stroke whatever its name.
			XmlNode inklist = node.SelectSingleNode(new string[] { "inklist" });
			if (inklist != null)
			{
				PdfCosArray cos_inklist = new PdfCosArray();
				this.cosAnnotation[PdfNames.InkList] = cos_inklist;
				
				var xmlAttrList = inklist.ChildNodes;
				for (int index_a = 0; index_a < xmlAttrList.Count; index_a++)
				{
					var points = xmlAttrList[index_a];
					// Empty entries are dropped, so "10,20;;30,40" yields two points.
					var pts = points.Content.Split(new Char[] { ';' },
						StringSplitOptions.RemoveEmptyEntries);

					var cos_points = new PdfCosArray();

					for (int j=0; j<pts.Length; ++j)
					{
						var xy = pts[j].Split(new Char[] { ',' },
							StringSplitOptions.RemoveEmptyEntries);

						// A missing or unparsable coordinate stays 0, so the entry "15" becomes
						// the point (15,0).
						double x = 0;
						double y = 0;

						if (xy.Length > 0)
						{
							double.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
						}

						if (xy.Length > 1)
						{
							double.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
						}

						cos_points.Add(new PdfCosNumber(x));
						cos_points.Add(new PdfCosNumber(y));
					}

					cos_inklist.Add(cos_points);
				}
			}
		}
	}
}
