/*
 * Models a square markup annotation whose entries (subtype, rectangle, colors, border style) live
 * in the underlying COS dictionary, and rebuilds a Form XObject appearance stream when a visible
 * property changes. The InteriorColor and non-null Border setters, and the rectangle setter, call
 * PublishPartition. PublishPartition reads opacity, rotation, border width, style and dash
 * pattern, and both colors, then writes one rectangle path, compresses it and stores it as the
 * normal appearance. XFDF export writes a "square" element with these values as attributes, and
 * import reads the same attribute names back through the property setters.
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
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents Square type of PDF annotation.
	/// </summary>
	public class PdfSquareAnnotation : PdfMarkupAnnotation
	{
		#region Constructors...

		/// <summary>
		/// Creates new instance of PdfSquareAnnotation class.
		/// </summary>
		public PdfSquareAnnotation()
		{
			// Defaults are a 1x1 rectangle at the origin and an RGB red stroke color (C = 1 0 0).
			GenerateTreeNode[PdfNames.Subtype] = PdfNames.Square;
			GenerateTreeNode[PdfNames.Rect] = new PdfCosArray(new double[] { 0d, 0d, 1d, 1d });
			GenerateTreeNode[PdfNames.C] = new PdfCosArray(new double[] { 1d, 0d, 0d });
			annotationType = PdfAnnotationType.Square;
			// Runs last so the generated appearance sees the defaults set above; it returns early
			// while isInitialization is set.
			PublishPartition(true);
		}

		/// <summary>
		/// Loading constructor: it builds no appearance and only wraps an existing BS dictionary in
		/// a border object linked back to this annotation.
		/// </summary>
		internal PdfSquareAnnotation(PdfCosDictionary cosDict) : base(cosDict)
		{
			annotationType = PdfAnnotationType.Square;
			var borderStyleDictionary = cosDict[PdfNames.BS] as PdfCosDictionary;

			if (borderStyleDictionary != null)
			{
				border = new PdfAnnotationBorder(borderStyleDictionary);
				border.QuoteSolution = this;
			}
		}
		#endregion Constructors...

		/// <summary>
		/// Gets or sets the color of the interior when filling annotation.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor color = null;
				var colorComponents = GenerateTreeNode[PdfNames.IC] as PdfCosArray;

				if (colorComponents != null)
				{
					var comps = colorComponents.DeleteBuilder();

					// The component count selects the color space: 1 is gray, 3 is RGB and 4 is
					// CMYK; any other count, like a missing IC entry, yields null.
					switch (comps.Length)
					{
						case 1:
							color = new PdfGrayColor(comps[0]);
							break;
						case 3:
							// RGB components in the 0..1 range are scaled to bytes with rounding,
							// so 0.5 becomes (byte)(127.5 + 0.5) = 128.
							color = new PdfRgbColor((byte)((255d * comps[0]) + 0.5), (byte)((255d * comps[1]) + 0.5), (byte)((255d * comps[2]) + 0.5));
							break;
						case 4:
							color = new PdfCmykColor(comps[0], comps[1], comps[2], comps[3]);
							break;
					}
				}

				return color;
			}
			set
			{
				// Equal values skip both the dictionary write and the appearance rebuild.
				if (InteriorColor != value)
				{
					if (value != null)
					{
						// Only the three color spaces that the getter can read back are accepted.
						if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
							throw new ArgumentOutOfRangeException("value", "Color of this type is not supported for this annotation.");

						double[] colorComponents = value.RegisterTreeNode;
						GenerateTreeNode[PdfNames.IC] = new PdfCosArray(colorComponents);
					}
					else
					{
						GenerateTreeNode[PdfNames.IC] = null;
					}
					PublishPartition(true);
				}
			}
		}

		protected PdfAnnotationBorder border;

		/// <summary>
		/// Gets or sets annotation border style.
		/// </summary>
		public PdfAnnotationBorder Border
		{
			get
			{
				return border;
			}
			set
			{
				// A null border takes the else branch, which calls EnableSymbol with the BS key
				// and does not rebuild the appearance.
				border = value;
				if (border != null)
				{
					GenerateTreeNode[PdfNames.BS] = border.OrderMenuItem;
					border.QuoteSolution = this;
					PublishPartition(true);
				}
				else
					GenerateTreeNode.EnableSymbol("BS");
			}
		}

		internal override PdfStandardRectangle NavigateControl
		{
			get
			{
				return base.NavigateControl;
			}
			set
			{
				// The bounding box is derived from this rectangle, so any change needs a new
				// appearance.
				base.NavigateControl = value;
				PublishPartition(true);
			}
		}

		internal override void PublishPartition(bool partitionWantsTile)
		{
			if (isInitialization)
				return;

			PdfCosStream stream = new PdfCosStream();

			stream[PdfNames.Type] = PdfNames.XObject;
			stream[PdfNames.Subtype] = PdfNames.Form;
			stream[PdfNames.FormType] = new PdfCosNumber(1d);
			PdfCosArray procSetArray = new PdfCosArray();
			procSetArray.Add(PdfNames.PDF);
			PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
			resourcesDictionary[PdfNames.ProcSet] = procSetArray;

			string CMD = "";
			// Opacity in [0, 1) adds an ExtGState resource named GS that sets both stroke (CA) and
			// fill (ca) alpha, and CMD changes from an empty string to a line break.
			if (Opacity < 1 && Opacity >= 0)
			{
				PdfCosDictionaryContainer gsDictionary = new PdfCosDictionaryContainer();
				gsDictionary[PdfNames.Type] = PdfNames.ExtGState;
				gsDictionary[PdfNames.CA] = new PdfCosNumber(Opacity);
				gsDictionary[PdfNames.ca] = new PdfCosNumber(Opacity);
				PdfCosDictionary egsDictionary = new PdfCosDictionary();
				egsDictionary["GS"] = gsDictionary;
				resourcesDictionary[PdfNames.ExtGState] = egsDictionary;
				CMD = "\r\n";
			}

			stream[PdfNames.Resources] = resourcesDictionary;

			var rect = NavigateControl;
			var width = rect.Width;
			var height = rect.Height;

			// Quarter turns swap the box sides: a 100x50 rectangle with Rotation 90 gets BBox 0 0
			// 50 100, and the matrix from the rotation maps it back.
			if (Rotation == 90 || Rotation == -90 || Rotation == 270 || Rotation == -270)
			{
				width = rect.Height;
				height = rect.Width;
			}

			double[] bbox = { 0, 0, width, height };
			stream[PdfNames.BBox] = new PdfCosArray(bbox);
			var matrix = ActivityContext.NavigateMenuItem(bbox, Rotation);
			stream[PdfNames.Matrix] = new PdfCosArray(matrix);
			stream.InternalStream = new PdfBlockStream();
			ActionDictionary.OpenNode(stream.InternalStream, CMD);
			string[] operators = { "", "S", "B", "f" };
			// The steps below raise this index, and operators[operatorIndex] is appended before "
			// Q" at the end of the path.
			int operatorIndex = 0;
			double lineWidth = 0;
			PdfAnnotationBorderStyle lineStyle = PdfAnnotationBorderStyle.Solid;
			double[] dashArray = null;

			if (border != null)
			{
				lineWidth = border.Width;
				lineStyle = border.Style;
				dashArray = border.DashPattern;
			}

			var color = FindSolution();

			// The border color is written only when a color exists and the line width is positive,
			// since a zero-width border draws nothing.
			if (color != null && lineWidth > 0)
			{
				var colorOperands = color.AttachAspect(doubleBuffer, 0);
				ActionDictionary.FreeDialog(stream.InternalStream, doubleBuffer, 0, colorOperands, true);
				operatorIndex = 2;
			}

			if (InteriorColor != null)
			{
				var colorOperands = InteriorColor.AttachAspect(doubleBuffer, 0);
				ActionDictionary.FreeDialog(stream.InternalStream, doubleBuffer, 0, colorOperands, false);
				operatorIndex++;
			}

			// A positive width is written with the PDF " w" line width operator.
			if (lineWidth > 0)
			{
				ActionDictionary.NavigateMenuItem(stream.InternalStream, new double[] { lineWidth });
				ActionDictionary.OpenNode(stream.InternalStream, " w");
			}

			if (lineStyle == PdfAnnotationBorderStyle.Dashed)
			{
				// Dashed style without a pattern uses dash and gap of three line widths: width 2
				// gives [6 6] 0 d.
				if (dashArray == null)
				{
					dashArray = new double[2];
					dashArray.SetValue(lineWidth * 3, 0);
					dashArray.SetValue(lineWidth * 3, 1);
				}

				ActionDictionary.OpenNode(stream.InternalStream, "\r\n");
				ActionDictionary.OpenNode(stream.InternalStream, "[");
				ActionDictionary.NavigateMenuItem(stream.InternalStream, dashArray);
				ActionDictionary.OpenNode(stream.InternalStream, "] 0 d");
			}

			// The rectangle is inset by half the line width so the stroke stays inside the BBox: a
			// 100x50 box with width 4 gives 2 2 96 46 re.
			ActionDictionary.NavigateMenuItem(stream.InternalStream, new double[] { lineWidth / 2, lineWidth / 2, width - lineWidth, height - lineWidth });
			ActionDictionary.OpenNode(stream.InternalStream, " re");
			ActionDictionary.OpenNode(stream.InternalStream, operators[operatorIndex] + " Q");
			// The content is compressed, and the Filter entry is set to FlateDecode to match.
			stream.InternalStream = Filter.RemoveStream(stream.InternalStream);
			stream[PdfNames.Filter] = PdfNames.FlateDecode;
			PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
			// The stream becomes the normal (N) appearance and is also cached in the appearance
			// field.
			appearanceDictionary[PdfNames.N] = stream;
			GenerateTreeNode[PdfNames.AP] = appearanceDictionary;
			appearance = new PdfAnnotationAppearance(stream);
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("square");
			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);
			var interiorColor = InteriorColor;

			if (interiorColor != null)
			{
				// Colors are converted to RGB before writing, so gray or CMYK interior colors are
				// exported as RGB.
				xtw.WriteAttributeString("interior-color", interiorColor.ToRgbColor().SplitTeltanex());
			}

			if (border != null)
			{
				var borderColor = border.Color;

				if (borderColor != null)
				{
					xtw.WriteAttributeString("color", borderColor.ToRgbColor().SplitTeltanex());
				}

				xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", border.Width));
				var dashes = border.DashPattern;

				if (dashes != null)
				{
					StringBuilder sb = new StringBuilder();

					// Every value gets a trailing comma, so [3, 2] becomes "3,2,"; import splits
					// with RemoveEmptyEntries, which drops the final empty entry.
					for (int i = 0; i < dashes.Length; i++)
					{
						sb.AppendFormat(CultureInfo.InvariantCulture, "{0},", dashes[i]);
					}

					xtw.WriteAttributeString("dashes", sb.ToString());
				}

				bool styleWritten = false;
				var borderEffectDictionary = GenerateTreeNode[PdfNames.BE] as PdfCosDictionary;

				if (borderEffectDictionary != null)
				{
					styleWritten = borderEffectDictionary.PublishPartition(PdfNames.I, -1) > 0;
				}

				if (!styleWritten)
					xtw.WriteAttributeString("style", border.Style.ToString().ToLower());
			}
		}

		internal override void ShowAspect(MivaFen.Core.Xml.XmlNode node, XmlNameCache cache)
		{
			base.ShowAspect(node, cache);
			string interiorColor;
			if (node.Attributes.TryGetValue(cache.GetName("interior-color"), out interiorColor))
			{
				InteriorColor = PdfRgbColor.EditFunction(interiorColor);
			}

			// A new border is always assigned, even when no border attributes are present, and its
			// setter rebuilds the appearance; the assignments below change this same object.
			Border = new PdfAnnotationBorder();
			string color;
			if (node.Attributes.TryGetValue(cache.GetName("color"), out color))
			{
				Border.Color = PdfRgbColor.EditFunction(color);
			}

			string lineWidth;
			if (node.Attributes.TryGetValue(cache.GetName("width"), out lineWidth))
			{
				double value;
				// A failed parse leaves value at 0, so an unreadable width becomes 0.
				double.TryParse(lineWidth, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
				Border.Width = value;
			}

			string dashes;
			if (node.Attributes.TryGetValue(cache.GetName("dashes"), out dashes))
			{
				var comps = dashes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				double[] dashArray = new double[comps.Length];

				for (int i = 0; i < comps.Length; i++)
				{
					// Unparsable entries stay 0 in the dash array.
					double.TryParse(comps[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashArray[i]);
				}

				Border.DashPattern = dashArray;
			}

			string style;
			bool styleExists = node.Attributes.TryGetValue(cache.GetName("style"), out style);
			// A missing attribute leaves style null, and unknown names match no case, so the new
			// border keeps its default style.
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
	}
}
