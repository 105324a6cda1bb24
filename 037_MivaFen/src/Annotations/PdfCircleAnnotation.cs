/*
 * Implements a circle (ellipse) markup annotation. It stores its interior colour and border in the
 * annotation dictionary, and when the colour, the border or the rectangle changes, ShowNode
 * rebuilds a normal appearance stream that draws an ellipse inside the rectangle. That stream
 * applies opacity, stroke and fill colours, line width and dashing, then four Bézier curves, and
 * it replaces the AP entry. The class also writes and reads XFDF circle elements; loading always
 * creates a fresh border and fills it from the attributes.
 */
using System;
using System.Xml;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Wpf;
using System.Text;

namespace MivaFen.Annotations
{
	public class PdfCircleAnnotation : PdfMarkupAnnotation
	{
		private PdfAnnotationBorder border;

		public PdfCircleAnnotation()
		{
			this.SearchConnection[PdfNames.Subtype] = PdfNames.Circle;
			// A new circle starts with a 1 by 1 rectangle and a red stroke colour, and builds its
			// appearance at once.
			this.SearchConnection[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			this.SearchConnection[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
			this.annotationType = PdfAnnotationType.Circle;
			ShowNode(true);
		}

		internal PdfCircleAnnotation(PdfCosDictionary dictionary) : base(dictionary)
		{
			annotationType = PdfAnnotationType.Circle;
			// A loaded border dictionary is wrapped and linked back, so its colour maps to this
			// annotation.
			var borderDictionary = dictionary[PdfNames.BS] as PdfCosDictionary;
			if (borderDictionary != null)
			{
				this.border = new PdfAnnotationBorder(borderDictionary);
				this.border.LoadDisk = this;
			}
		}

		public PdfColor InteriorColor
		{
			get
			{
				PdfColor color = null;

				PdfCosArray ic = this.SearchConnection[PdfNames.IC] as PdfCosArray;
				if (ic != null)
				{
					double[] icc = ic.CloneView();

					// The component count picks the colour space, and any other length gives null.
					// RGB values in 0..1 are scaled and rounded, so 0.5 becomes (byte)128.0 = 128.
					switch (icc.Length)
					{
						case 1:
							color = new PdfGrayColor(icc[0]);
							break;
						case 3:
							{
								color = new PdfRgbColor((byte)(255 * icc[0] + 0.5), (byte)(255 * icc[1] + 0.5), (byte)(255 * icc[2] + 0.5));
								break;
							}
						case 4:
							{
								color = new PdfCmykColor(icc[0], icc[1], icc[2], icc[3]);
								break;
							}
					}
				}
				return color;
			}
			set
			{
				// A null value removes IC; in both branches the appearance is rebuilt afterwards.
				if (this.InteriorColor != value)
				{
					if (value != null)
					{
						// Only gray, RGB and CMYK fit the 1, 3 or 4 component forms that the
						// getter reads back.
						if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						{
							throw new ArgumentOutOfRangeException("color", "Invalid color type.");
						}

						var components = value.HideDialog;
						this.SearchConnection[PdfNames.IC] = new PdfCosArray(components);
					}
					else
					{
						this.SearchConnection[PdfNames.IC] = null;
					}

					ShowNode(true);
				}
			}
		}

		public PdfAnnotationBorder Border
		{
			get
			{
				return border;
			}
			set
			{
				this.border = value;
				// The border's dictionary becomes the BS entry itself, so later border edits
				// change this annotation's dictionary directly. Clearing removes BS without
				// regenerating.
				if (this.border != null)
				{
					this.SearchConnection[PdfNames.BS] = this.border.AttachEmulator;
					this.border.LoadDisk = this;
					ShowNode(true);
				}
				else
				{
					this.SearchConnection.BuildActivator("BS");
				}
			}
		}

		//overriden
		internal override PdfStandardRectangle RemoveContext
		{
			get
			{
				return base.RemoveContext;
			}
			set
			{
				// Moving or resizing the rectangle redraws the appearance to fit.
				base.RemoveContext = value;
				ShowNode(true);
			}
		}

		//overriden
		internal override void ShowNode(bool regenerate)
		{
			// Nothing is built while isInitialization is true, and the existing AP stays as it is.
			if (isInitialization)
			{
				return;
			}

			PdfCosStream form = new PdfCosStream();
			form[PdfNames.Type] = PdfNames.XObject;
			form[PdfNames.Subtype] = PdfNames.Form;
			form[PdfNames.FormType] = new PdfCosNumber(1);
			var procset = new PdfCosArray();
			procset.Add(PdfNames.PDF);
			var resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procset;

			//opacity
			string extGStatePrefix = "";
			// An opacity below 1 adds a named ExtGState with both stroke and fill alpha, and the
			// stream starts with a gs operator. A value of 1, or one outside 0..1, adds nothing.
			if (Opacity < 1 && Opacity >= 0)
			{
				var gstate = new PdfCosDictionaryContainer();
				gstate[PdfNames.Type] = PdfNames.ExtGState;
				gstate[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				gstate[PdfNames.ca] = new PdfCosNumber(this.Opacity);
				var gstates = new PdfCosDictionary();
				gstates["opacgstate"] = gstate;
				resources[PdfNames.ExtGState] = gstates;
				extGStatePrefix = "/opacgstate gs ";
			}

			form[PdfNames.Resources] = resources;

			PdfStandardRectangle rectangle = this.RemoveContext;
			var width = rectangle.Width;
			var height = rectangle.Height;
			int rotation = Rotation;
			// A quarter-turn swaps the box sides, so a 100 by 40 rectangle at 90 gets BBox [0 0 40
			// 100].
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				width = rectangle.Height;
				height = rectangle.Width;
			}

			var bbox = new double[] { 0.0, 0.0, width, height };

			form[PdfNames.BBox] = new PdfCosArray(bbox);
			var matrix = PathManager.GenerateIcon(bbox, rotation);
			form[PdfNames.Matrix] = new PdfCosArray(matrix);

			form.InternalStream = new PdfBlockStream();
			PackageInvoker.BatchBuildMethod(form.InternalStream, extGStatePrefix);

			const string strokeCommand = "S";
			const string fillCommand = "f";
			const string fillStrokeCommand = "B";
			string[] outlineOpDictionary = { "", strokeCommand, fillCommand, fillStrokeCommand };
			// Painting operator index: 0 none, 1 stroke, 2 fill, 3 fill and stroke; the stroke
			// colour sets 1 and a fill adds 2.
			int psc = 0;

			double borderWidth = 0;
			var borderStyle = PdfAnnotationBorderStyle.Solid;
			double[] dashArray = null;
			if (this.border != null)
			{
				borderWidth = this.border.Width;
				borderStyle = this.border.Style;
				dashArray = this.border.DashPattern;
			}
			var bordersColor = JoinActivator();
			// The stroke colour is set only when a border of positive width exists; psc then
			// starts at 1 for stroking.
			if (bordersColor != null && borderWidth > 0)
			{
				var weights = bordersColor.ToggleAspect(this.doubleBuffer, 0);
				PackageInvoker.ConnectTemplate(form.InternalStream, this.doubleBuffer, 0, weights, true);
				psc = 1;
			}

			// A fill colour adds 2, so with both colours the operator is B, and with fill only it
			// is f.
			if (this.InteriorColor != null)
			{
				var filters = this.InteriorColor.ToggleAspect(this.doubleBuffer, 0);
				PackageInvoker.ConnectTemplate(form.InternalStream, this.doubleBuffer, 0, filters, false);
				psc += 2;
			}



			if (borderWidth > 0)
			{
				PackageInvoker.GenerateIcon(form.InternalStream, new double[] { borderWidth });
				PackageInvoker.BatchBuildMethod(form.InternalStream, "w ");
			}

			//dash
			if (borderStyle == PdfAnnotationBorderStyle.Dashed)
			{
				if (dashArray == null)
				{
					// Without a stored pattern, dashes and gaps are three times the border width;
					// for example, width 2 gives [6 6].
					dashArray = new double[] { 3 * borderWidth, 3 * borderWidth };
				}

				PackageInvoker.BatchBuildMethod(form.InternalStream, "[");
				PackageInvoker.BatchBuildMethod(form.InternalStream, " ");
				PackageInvoker.GenerateIcon(form.InternalStream, dashArray);
				PackageInvoker.BatchBuildMethod(form.InternalStream, "] 0 d ");

			}

			// c scales the control points so each of the four curves below follows one quarter of
			// the ellipse, counterclockwise from the right-hand point.
			const double c = 0.552299976348877;
			double x = width / 2.0;
			double y = height / 2.0;
			// Radii are cut by half the border width plus 1, so the stroke stays inside the box.
			// For example, width 100 and border 2 give rx 48, and the outer edge reaches 50+48+1 =
			// 99.
			double rx = (width - borderWidth) / 2.0 - 1;
			double ry = (height - borderWidth) / 2.0 - 1;

			PackageInvoker.GenerateIcon(form.InternalStream, new double[] { x + rx, y });
			PackageInvoker.BatchBuildMethod(form.InternalStream, "m ");
			PackageInvoker.GenerateIcon(form.InternalStream, new double[] { x + rx, y + (ry * c), x + (rx * c), y + ry, x, y + ry });
			PackageInvoker.BatchBuildMethod(form.InternalStream, "c ");
			PackageInvoker.GenerateIcon(form.InternalStream, new double[] { x - (rx * c), y + ry, x - rx, y + (ry * c), x - rx, y });
			PackageInvoker.BatchBuildMethod(form.InternalStream, "c ");
			PackageInvoker.GenerateIcon(form.InternalStream, new double[] { x - rx, y - (ry * c), x - (rx * c), y - ry, x, y - ry });
			PackageInvoker.BatchBuildMethod(form.InternalStream, "c ");
			PackageInvoker.GenerateIcon(form.InternalStream, new double[] { x + (rx * c), y - ry, x + rx, y - (ry * c), x + rx, y });
			PackageInvoker.BatchBuildMethod(form.InternalStream, "c ");
			// When psc is 0 no painting operator is written, so the path is left unpainted.
			PackageInvoker.BatchBuildMethod(form.InternalStream, outlineOpDictionary[psc] + "\n");

			// The stream is replaced by the result of Filter.SelectAssistant and declared as
			// FlateDecode.
			form.InternalStream = Filter.SelectAssistant(form.InternalStream);
			form[PdfNames.Filter] = PdfNames.FlateDecode;

			// A new AP dictionary holding only N replaces any earlier one, and the appearance
			// field wraps the same stream.
			var ap = new PdfCosDictionary();
			ap[PdfNames.N] = form;
			SearchConnection[PdfNames.AP] = ap;

			appearance = new PdfAnnotationAppearance(form);
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("circle");
			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);
			var v = InteriorColor;
			if (v != null)
			{
				// A colour in any colour space is written as RGB.
				xtw.WriteAttributeString("interior-color", v.ToRgbColor().ToggleQueue());
			}

			// Border colour, width, dashes and style are written only when a border object exists.
			if (border != null)
			{
				PdfColor pc = border.Color;
				if (pc != null)
				{
					xtw.WriteAttributeString("color", pc.ToRgbColor().ToggleQueue());
				}

				xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", this.border.Width));
				double[] pattern = border.DashPattern;
				if (pattern != null)
				{
					StringBuilder sb = new StringBuilder();
					for (int i = 0; i < pattern.Length; i++)
					{
						// Each dash value gets at most one decimal and a trailing space; for
						// example, 3.0 gives "3 " and 1.5 gives "1.5 ".
						sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#} ", pattern[i]);
					}

					xtw.WriteAttributeString("dashes", sb.ToString());
				}
				// The lower-cased enum name matches the style strings that SplitPartition accepts.
				xtw.WriteAttributeString("style", border.Style.ToString().ToLower());
			}
		}

		//overriden
		internal override void SplitPartition(XmlNode node, XmlNameCache names)
		{
			base.SplitPartition(node, names);
			string attr;
			if (node.Attributes.TryGetValue(names.GetName("interior-color"), out attr))
			{
				InteriorColor = PdfRgbColor.EnableContext(attr);
			}

			// A fresh border replaces any current one even when no border attributes are present,
			// and setting Border rebuilds the appearance before the attributes below are read.
			Border = new PdfAnnotationBorder();
			if (node.Attributes.TryGetValue(names.GetName("color"), out attr))
			{
				Border.Color = PdfRgbColor.EnableContext(attr);
			}

			if (node.Attributes.TryGetValue(names.GetName("width"), out attr))
			{
				double weight;
				var res = double.TryParse(attr, NumberStyles.Float, CultureInfo.InvariantCulture, out weight);
				// A width that fails to parse leaves weight at 0, so the border becomes zero
				// width; a negative value throws from the Width setter.
				Border.Width = weight;
			}

			if (node.Attributes.TryGetValue(names.GetName("dashes"), out attr))
			{
				// Dashes are split on commas or spaces here; a value that does
				// not parse becomes 0.
				var attrs = attr.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
				double[] weights = new double[attrs.Length];
				for (int i = 0; i < attrs.Length; i++)
				{
					var res = double.TryParse(attrs[i], NumberStyles.Float, CultureInfo.InvariantCulture, out weights[i]);
				}
				Border.DashPattern = weights;
			}

			// A missing style leaves attr null, which matches no case, so the border's S stays
			// unset and reads as Solid.
			node.Attributes.TryGetValue(names.GetName("style"), out attr);
			switch (attr)
			{
				case "solid":
					{
						Border.Style = PdfAnnotationBorderStyle.Solid;
						break;
					}
				case "dashed":
					{
						Border.Style = PdfAnnotationBorderStyle.Dashed;
						break;
					}
				case "beveled":
					{
						Border.Style = PdfAnnotationBorderStyle.Beveled;
						break;
					}
				case "inset":
					{
						Border.Style = PdfAnnotationBorderStyle.Inset;
						break;
					}
				case "underline":
					{
						Border.Style = PdfAnnotationBorderStyle.Underline;
						break;
					}
			}
		}
	}
}
