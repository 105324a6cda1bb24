/*
 * Builds a PDF circle (ellipse) annotation and keeps its drawn appearance in step with its
 * dictionary. The public constructor writes a default 1x1 rect and a red C color. The interior
 * color, border and rect setters each write to DetachDialog and then call UnregisterAddin(true),
 * which rebuilds a Form XObject under AP/N that draws the ellipse with four Bézier curves. The
 * XFDF methods write a "circle" element with interior color and border attributes, and
 * InsertDatabase reads them back through the same property setters, so each attribute it applies
 * also regenerates the appearance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents circle annotation object.
	/// </summary>
	public class PdfCircleAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Stays null until Border is set or a BS dictionary is found; while null, UnregisterAddin
		/// uses border width 0, so nothing is stroked.
		/// </summary>
		private PdfAnnotationBorder _border;

		/// <summary>
		/// Creates new instance of the PdfCircleAnnotation class.
		/// </summary>
		public PdfCircleAnnotation()
		{
			// Subtype, a unit rect and a red C entry make the dictionary complete before any
			// property is set, so the appearance built below has real values to draw.
			this.DetachDialog[PdfNames.Subtype] = PdfNames.Circle;
			this.DetachDialog[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			this.DetachDialog[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
			this.annotationType = PdfAnnotationType.Circle;
			this.UnregisterAddin(true);
		}

		/// <summary>
		/// Creates new instance of the PdfCircleAnnotation class.
		/// </summary>
		internal PdfCircleAnnotation(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			this.annotationType = PdfAnnotationType.Circle;
			// A BS entry in a loaded dictionary becomes the border object; binding it to this
			// annotation makes its Color read and write the annotation's own color.
			PdfCosDictionary borderDictionary = dictionary[PdfNames.BS] as PdfCosDictionary;
			if (borderDictionary != null)
			{
				_border = new PdfAnnotationBorder(borderDictionary);
				_border.Annotation = this;
			}
		}

		/// <summary>
		/// Gets or sets the interior color.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor result = null;
				PdfCosArray icArray = this.DetachDialog[PdfNames.IC] as PdfCosArray;
				if (icArray != null)
				{
					double[] icValues = icArray.SelectDialog();
					// The component count picks the color space: 1 is gray, 3 is RGB and 4 is
					// CMYK; any other length returns null. RGB components are scaled to bytes with
					// rounding, e.g. 0.5 gives 255*0.5+0.5 = 128.
					switch (icValues.Length)
					{
						case 1:
							result = new PdfGrayColor(icValues[0]);
							break;
						case 3:
							result = new PdfRgbColor((byte)(255 * icValues[0] + 0.5), (byte)(255 * icValues[1] + 0.5), (byte)(255 * icValues[2] + 0.5));
							break;
						case 4:
							result = new PdfCmykColor(icValues[0], icValues[1], icValues[2], icValues[3]);
							break;
					}
				}
				return result;
			}
			set
			{
				// When the stored color equals value under the != operator, nothing is written and
				// the appearance is not rebuilt.
				if (this.InteriorColor != value)
				{
					if (value != null)
					{
						// Only these three spaces are accepted because IC stores raw components,
						// and the getter maps them back by count alone.
						if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
							value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
							value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						{
							throw new ArgumentOutOfRangeException("value", "Invalid color space. Valid types are Gray, Rgb, Cmyk");
						}

						double[] icArray = value.ProcessMenu;

						this.DetachDialog[PdfNames.IC] = new PdfCosArray(icArray);
					}
					else
					{
						// Clearing IC removes the fill from the next appearance.
						this.DetachDialog[PdfNames.IC] = null;
					}
					this.UnregisterAddin(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets metadata that represents the characteristics of the border.
		/// </summary>
		public PdfAnnotationBorder Border
		{
			get { return _border; }
			set
			{
				_border = value;
				if (_border != null)
				{
					// The border shares its dictionary object with BS, so later changes to the
					// border's width, style or dash are written straight into the annotation.
					this.DetachDialog[PdfNames.BS] = _border.Dictionary;
					_border.Annotation = this;
					this.UnregisterAddin(true);
				}
				else
				{
					this.DetachDialog.BuildSolution("BS");
				}
			}
		}

		/// <summary>
		/// Gets or sets the rectangle of the annotation.
		/// </summary>
		internal override PdfStandardRectangle LoadDialog
		{
			get { return base.LoadDialog; }
			set
			{
				base.LoadDialog = value;
				this.UnregisterAddin(true);
			}
		}

		/// <summary>
		/// Updates annotation appearance.
		/// </summary>
		internal override void UnregisterAddin(bool onHold)
		{
			// While isInitialization is set, the appearance is left as it is.
			if (isInitialization)
			{
				return;
			}

			//Create annotation appearance
			PdfCosStream appearanceStream = new PdfCosStream();
			appearanceStream[PdfNames.Type] = PdfNames.XObject;
			appearanceStream[PdfNames.Subtype] = PdfNames.Form;
			appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);
			PdfCosArray procSetArray = new PdfCosArray();
			procSetArray.Add(PdfNames.PDF);
			PdfCosDictionary resourceDictionary = new PdfCosDictionary();
			resourceDictionary[PdfNames.ProcSet] = procSetArray;

			string appearanceResourceName = "";
			// Only an opacity in [0, 1) adds an ExtGState named FormAnnotationGS that sets both
			// stroke (CA) and fill (ca) alpha, and prefixes its gs operator to the content. A
			// value of 1 or more, or a negative one, adds nothing.
			if (this.Opacity < 1)
			{
				if (this.Opacity >= 0)
				{
					//Add opacity into resource dictionary
					PdfCosDictionaryContainer egs = new PdfCosDictionaryContainer();
					egs[PdfNames.Type] = PdfNames.ExtGState;
					egs[PdfNames.CA] = new PdfCosNumber(this.Opacity);
					egs[PdfNames.ca] = new PdfCosNumber(this.Opacity);

					PdfCosDictionary egsContainer = new PdfCosDictionary();
					egsContainer["FormAnnotationGS"] = egs;

					resourceDictionary[PdfNames.ExtGState] = egsContainer;
					appearanceResourceName = "/FormAnnotationGS gs ";
				}
			}

			appearanceStream[PdfNames.Resources] = resourceDictionary;

			PdfStandardRectangle rect = this.LoadDialog;
			double width = rect.Width;
			double height = rect.Height;
			int rotation = this.Rotation;
			// For quarter turns the box is drawn unrotated with swapped sides, e.g. a 100x50 rect
			// at 90 gives a BBox of 0 0 50 100; bbox and rotation then produce the Matrix entry.
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				width = rect.Height;
				height = rect.Width;
			}

			double[] bbox = new double[] { 0, 0, width, height };
			appearanceStream[PdfNames.BBox] = new PdfCosArray(bbox);

			double[] matrix = DirectoryDictionary.ExtractWindow(bbox, rotation);
			appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			appearanceStream.InternalStream = new PdfBlockStream();

			Resource.DetachQueue(appearanceStream.InternalStream, appearanceResourceName);

			// The index is built below as stroke 2 plus fill 1: 0 paints nothing, 1 fills (f), 2
			// strokes (S), 3 fills and strokes (B).
			string[] appearanceTypeOperators = new string[] { "", "f", "S", "B" };

			int appearanceType = 0;
			double borderWidth = 0;
			PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
			double[] dash = null;
			if (_border != null)
			{
				borderWidth = _border.Width;
				borderStyle = _border.Style;
				dash = _border.DashPattern;
			}

			PdfColor borderColor = this.ClearOutline();
			// Stroking needs both a color and a positive width; the true flag passed below marks
			// this as the stroke color, and the interior call passes false.
			if (borderColor != null && borderWidth > 0)
			{
				int colorSpaceResourceId = borderColor.AllocateReference(doubleBuffer, 0);
				Resource.GeneratePlugin(appearanceStream.InternalStream, doubleBuffer, 0, colorSpaceResourceId, true);
				appearanceType = 2;
			}

			PdfColor interiorColor = this.InteriorColor;
			if (interiorColor != null)
			{
				int colorSpaceResourceId = interiorColor.AllocateReference(doubleBuffer, 0);
				Resource.GeneratePlugin(appearanceStream.InternalStream, doubleBuffer, 0, colorSpaceResourceId, false);
				appearanceType += 1;
			}

			if (borderWidth > 0)
			{
				Resource.ExtractWindow(appearanceStream.InternalStream, new double[] { borderWidth });
				Resource.DetachQueue(appearanceStream.InternalStream, "w");
			}

			// With no explicit pattern, the dash is three times the border width for both dash and
			// gap, e.g. width 2 gives [6 6] 0 d.
			if (borderStyle == PdfAnnotationBorderStyle.Dashed)
			{
				if (dash == null)
				{
					dash = new double[] { 3 * borderWidth, 3 * borderWidth };
				}
				Resource.DetachQueue(appearanceStream.InternalStream, "[");
				Resource.DetachQueue(appearanceStream.InternalStream, " ");
				Resource.ExtractWindow(appearanceStream.InternalStream, dash);
				Resource.DetachQueue(appearanceStream.InternalStream, "] 0 d ");
			}

			// c scales how far each curve's control points sit from its end points along the
			// ellipse's axes.
			double c = 0.552299976348877;
			double xc = width / 2;
			double yc = height / 2;
			// Each radius shrinks by half the border width plus 1 so the stroke stays inside the
			// box, e.g. width 100 and border 2 give r1 = 48, so the path spans x 2..98 and the
			// stroke spans 1..99.
			double r1 = (width - borderWidth) / 2 - 1;
			double r2 = (height - borderWidth) / 2 - 1;

			// The path starts at the rightmost point and goes counterclockwise through the top,
			// left and bottom points back to the start.
			Resource.ExtractWindow(appearanceStream.InternalStream, new double[] { xc + r1, yc });
			Resource.DetachQueue(appearanceStream.InternalStream, "m");

			Resource.ExtractWindow(appearanceStream.InternalStream, new double[] { xc + r1, yc + r2 * c, xc + r1 * c, yc + r2, xc, yc + r2 });
			Resource.DetachQueue(appearanceStream.InternalStream, "c");

			Resource.ExtractWindow(appearanceStream.InternalStream, new double[] { xc - r1 * c, yc + r2, xc - r1, yc + r2 * c, xc - r1, yc });
			Resource.DetachQueue(appearanceStream.InternalStream, "c");

			Resource.ExtractWindow(appearanceStream.InternalStream, new double[] { xc - r1, yc - r2 * c, xc - r1 * c, yc - r2, xc, yc - r2 });
			Resource.DetachQueue(appearanceStream.InternalStream, "c");

			Resource.ExtractWindow(appearanceStream.InternalStream, new double[] { xc + r1 * c, yc - r2, xc + r1, yc - r2 * c, xc + r1, yc });
			Resource.DetachQueue(appearanceStream.InternalStream, "c");

			// The painting operator chosen above ends the path, followed by Q.
			Resource.DetachQueue(appearanceStream.InternalStream, appearanceTypeOperators[appearanceType] + " Q");

			// The content is passed through Filter.BuildActivity and marked FlateDecode, so the
			// filter name and the encoding must match.
			appearanceStream.InternalStream = Filter.BuildActivity(appearanceStream.InternalStream);
			appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary appearanceNameDictionary = new PdfCosDictionary();
			appearanceNameDictionary[PdfNames.N] = appearanceStream;

			// A new AP dictionary holding only N replaces any earlier one each time, and the
			// appearance field wraps the same stream.
			this.DetachDialog[PdfNames.AP] = appearanceNameDictionary;
			this.appearance = new PdfAnnotationAppearance(appearanceStream);
		}

		/// <summary>
		/// Writes XFDF start xml element.
		/// </summary>
		/// <param name="xtw">XML text writer.</param>
		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("circle");
			return true;
		}

		/// <summary>
		/// Writes XFDF element attributes.
		/// </summary>
		/// <param name="xtw">XML text writer.</param>
		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			PdfColor interiorColor = this.InteriorColor;
			if (interiorColor != null)
			{
				// Colors are always written as RGB, so gray or CMYK colors come back as RGB after
				// an XFDF round trip.
				xtw.WriteAttributeString("interior-color", interiorColor.ToRgbColor().EnableMemory());
			}

			if (_border != null)
			{
				// Because the border is bound to this annotation, this reads the annotation's
				// color rather than a value kept by the border.
				PdfColor borderColor = _border.Color;
				if (borderColor != null)
				{
					xtw.WriteAttributeString("color", borderColor.ToRgbColor().EnableMemory());
				}

				xtw.WriteAttributeString("width", String.Format(CultureInfo.InvariantCulture, "{0}", _border.Width));

				double[] borderDashPattern = _border.DashPattern;
				if (borderDashPattern != null)
				{
					StringBuilder patternBuilder = new StringBuilder();
					for (int i = 0; i < borderDashPattern.Length; i++)
					{
						// Each value is followed by a comma, e.g. {3, 2} gives "3,2,"; the reader
						// splits with RemoveEmptyEntries, so the trailing comma is dropped.
						patternBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0},", borderDashPattern[i]);
					}
					xtw.WriteAttributeString("dashes", patternBuilder.ToString());
				}

				// The lowercased enum name matches the cases InsertDatabase switches on.
				xtw.WriteAttributeString("style", _border.Style.ToString().ToLower());
			}
		}

		/// <summary>
		/// Fills annotation properties using specified XML node and name cache.
		/// </summary>
		/// <param name="node">XML node.</param>
		/// <param name="cache">Name cache.</param>
		internal override void InsertDatabase(XmlNode node, XmlNameCache cache)
		{
			base.InsertDatabase(node, cache);

			string str;
			if (node.Attributes.TryGetValue(cache.GetName("interior-color"), out str))
			{
				this.InteriorColor = PdfRgbColor.CloseResource(str);
			}
			// A fresh border is always set, even when the element has no border attributes, so
			// after a load Border is never null.
			this.Border = new PdfAnnotationBorder();

			if (node.Attributes.TryGetValue(cache.GetName("color"), out str))
			{
				this.Border.Color = PdfRgbColor.CloseResource(str);
			}

			if (node.Attributes.TryGetValue(cache.GetName("width"), out str))
			{
				double width;
				// The parse result is ignored; an unreadable value leaves width at 0, and the
				// Width setter throws on negative numbers.
				bool result = double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
				this.Border.Width = width;
			}

			if (node.Attributes.TryGetValue(cache.GetName("dashes"), out str))
			{
				string[] dashesArray = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				double[] dashes = new double[dashesArray.Length];
				for (int i = 0; i < dashesArray.Length; i++)
				{
					// Any entry that does not parse becomes 0 in the pattern.
					bool result = double.TryParse(dashesArray[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashes[i]);
				}
				this.Border.DashPattern = dashes;
			}

			// With no style attribute str is null, no case matches, and the new border's getter
			// reports Solid.
			bool value = node.Attributes.TryGetValue(cache.GetName("style"), out str);
			switch (str)
			{
				case "solid":
					this.Border.Style = PdfAnnotationBorderStyle.Solid;
					break;
				case "dashed":
					this.Border.Style = PdfAnnotationBorderStyle.Dashed;
					break;
				case "beveled":
					this.Border.Style = PdfAnnotationBorderStyle.Beveled;
					break;
				case "inset":
					this.Border.Style = PdfAnnotationBorderStyle.Inset;
					break;
				case "underline":
					this.Border.Style = PdfAnnotationBorderStyle.Underline;
					break;
			}
		}
	}
}
