/*
 * Models a free-text annotation: a box on the page that shows text, with an optional border and
 * interior fill, and that reads and writes XFDF. Its state lives in the annotation's COS
 * dictionary: the default appearance string DA holds the font and text color, the DR entry holds
 * font resources, and the BS entry holds the border color and width. Most setters write to that
 * dictionary and then call UpdateAppearance, which rebuilds the normal appearance stream. The
 * steps are border, clip, fill, then the text lines. LoadProperties and LoadXFDF take the same
 * state back out of an existing dictionary or an XFDF node.
 */
namespace MivaFen.Annotations
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Xml;

	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Xml;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;
	using MivaFen.Win;

	using XmlNode = MivaFen.Core.Xml.XmlNode;

	public class PdfFreeTextAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Sets the line order for layout and the alignment in UpdateAppearance: left-aligned for
		/// LeftToRight, otherwise right-aligned.
		/// </summary>
		private PdfTextDirection textDirection;
		/// <summary>
		/// Font named in DA and registered under DR; LoadProperties rebuilds it from the font
		/// resource that DA names.
		/// </summary>
		private PdfFont font;
		/// <summary>
		/// When set, it measures and draws the appearance text in place of Font, and the automatic
		/// Unicode fallback is skipped; DA still names Font.
		/// </summary>
		protected PdfFont appearanceFont;

		#region CONSTRUCTOR

		public PdfFreeTextAnnotation()
		{
			// Each later setter call redraws the appearance. The Font setter rewrites this DA
			// string to name Courier 12 and keeps the gray 0 color that TextColor parses from "0
			// g".
			Dictionary[PdfNames.Subtype] = PdfNames.FreeText;
			Dictionary[PdfNames.DA] = new PdfCosString("/Helv 12 Tf 0 g");
			BorderColor = new PdfRgbColor(0, 0, 0);
			BorderWidth = 1;
			Font = new PdfStandardFont(PdfStandardFontFace.Courier, 12);
			annotationType = PdfAnnotationType.FreeText;
		}

		/// <summary>
		/// Wraps an existing dictionary and reads the font back out of its DA string instead of
		/// applying the constructor defaults.
		/// </summary>
		internal PdfFreeTextAnnotation(PdfCosDictionary cosDictionary)
			: base(cosDictionary)
		{
			annotationType = PdfAnnotationType.FreeText;
			LoadProperties();
		}

		#endregion

		#region PROPERTIES

		/// <summary>
		/// Gets or sets annotation text.
		/// </summary>
		public override String Contents
		{
			get
			{
				return base.Contents;
			}

			set
			{
				// Setting the same text again does not trigger a redraw.
				if (value != Contents)
				{
					if (value != null)
						Dictionary[PdfNames.Contents] = new PdfCosString(value);
					else
						Dictionary[PdfNames.Contents] = null;

					UpdateAppearance(true);
				}
			}
		}


		public PdfFont AppearanceFont
		{
			get { return appearanceFont; }
			set { appearanceFont = value; }
		}

		/// <summary>
		/// Gets or sets the text direction used to lay out the annotation text.
		/// </summary>
		public PdfTextDirection TextDirection
		{
			// This setter, unlike the others, does not redraw; the new direction is used at the
			// next UpdateAppearance.
			get { return textDirection; }
			set { textDirection = value; }
		}


		/// <summary>
		/// Gets or sets the annotation interior color.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor pdfColor = null;

				// Only arrays with 1, 3 or 4 numbers map to gray, RGB or CMYK; any other length
				// returns null.
				PdfCosArray array = Dictionary[PdfNames.C] as PdfCosArray;

				if (array != null)
				{
					double[] value = array.ToArray();

					switch (value.Length)
					{
						case 1:
							pdfColor = new PdfGrayColor(value[0]);
							break;

						case 3:
							// RGB components are scaled to bytes with rounding, e.g. 0.5 * 255 +
							// 0.5 = 128.
							pdfColor = new PdfRgbColor((byte)((value[0] * 255) + 0.5), (byte)((value[1] * 255) + 0.5), (byte)((value[2] * 255) + 0.5));
							break;

						case 4:
							pdfColor = new PdfCmykColor(value[0], value[1], value[2], value[3]);
							break;
					}
				}

				return pdfColor;
			}

			set
			{
				if (value != null)
				{
					// Only gray, RGB and CMYK are accepted, so that the getter can map the array
					// back by its length.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						throw new ArgumentOutOfRangeException("pdfInteriorColor", "Interior color support only gray, rgb and cmyk colors.");

					double[] value2 = value.Components;

					Dictionary[PdfNames.C] = new PdfCosArray(value2);
				}
				else
					Dictionary[PdfNames.C] = null;

				UpdateAppearance(true);
			}
		}

		/// <summary>
		/// Gets or sets the annotation border color.
		/// </summary>
		public PdfColor BorderColor
		{
			get
			{
				PdfColor pdfColor = null;

				PdfCosDictionary borderDictionary = Dictionary[PdfNames.BS] as PdfCosDictionary;

				if (borderDictionary != null)
				{
					PdfCosArray array = borderDictionary[PdfNames.BC] as PdfCosArray;

					if (array != null)
					{
						double[] value = array.ToArray();

						switch (value.Length)
						{
							case 1:
								pdfColor = new PdfGrayColor(value[0]);
								break;

							case 3:
								pdfColor = new PdfRgbColor((byte)((value[0] * 255) + 0.5), (byte)((value[1] * 255) + 0.5), (byte)((value[2] * 255) + 0.5));
								break;

							case 4:
								pdfColor = new PdfCmykColor(value[0], value[1], value[2], value[3]);
								break;
						}
					}
				}

				return pdfColor;
			}

			set
			{
				PdfCosDictionary borderDictionary = Dictionary[PdfNames.BS] as PdfCosDictionary;

				if (borderDictionary == null)
				{
					// The BS dictionary is created on demand; the S key is stored as the style
					// entry.
					borderDictionary = new PdfCosDictionary();
					Dictionary[PdfNames.BS] = borderDictionary;
					borderDictionary[PdfNames.S] = PdfNames.S;
				}

				if (value != null)
				{
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						throw new ArgumentOutOfRangeException("borderColor", "Border color support only gray, rgb and cmyk colors.");

					double[] value2 = value.Components;

					borderDictionary[PdfNames.BC] = new PdfCosArray(value2);
				}
				else
					borderDictionary[PdfNames.BC] = null;

				UpdateAppearance(true);
			}
		}

		/// <summary>
		/// Gets or sets the annotation border width.
		/// </summary>
		public double BorderWidth
		{
			get
			{
				// Falls back to 1 when there is no BS dictionary or it has no W entry.
				double result = 1;

				PdfCosDictionary borderDictionary = Dictionary[PdfNames.BS] as PdfCosDictionary;

				if (borderDictionary != null)
					result = borderDictionary.GetValueAsNumber("W", 1);

				return result;
			}

			set
			{
				// Negative widths throw. A width equal to the current one is a no-op, so nothing
				// is redrawn.
				if (value < 0)
					throw new ArgumentOutOfRangeException("borderWidth");

				if (value != BorderWidth)
				{
					PdfCosDictionary borderDictionary = Dictionary[PdfNames.BS] as PdfCosDictionary;

					if (borderDictionary == null)
					{
						borderDictionary = new PdfCosDictionary();
						Dictionary[PdfNames.BS] = borderDictionary;
						borderDictionary[PdfNames.S] = PdfNames.S;
					}

					borderDictionary[PdfNames.W] = new PdfCosNumber(value);
					UpdateAppearance(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets font used to draw text in the annotation.
		/// </summary>
		public PdfFont Font
		{
			get { return font; }
			set
			{
				font = value;
				// Rewrites DA and DR using the current TextColor, so setting a font keeps the
				// color that is already in DA.
				SetTextProperties(font, TextColor);
				UpdateAppearance(true);
			}
		}

		public PdfColor TextColor
		{
			get
			{
				PdfColor textColor = null;

				string defaultAppearance = PdfCosDictionaryHelper.GetDefaultAppearance(Dictionary);

				if (defaultAppearance != "")
				{
					string[] parts = defaultAppearance.Split(new char[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

					// Scans the DA tokens from the end, so the last color operator in the string
					// wins. E.g. "/Helv 12 Tf 0 g" gives the tokens /Helv, 12, Tf, 0, g; "g" is
					// found at index 4 and "0" before it gives gray 0.
					for (int k = parts.Length - 1; k >= 0; k--)
					{
						string instruction = parts[k];

						if (instruction == "g")
						{
							Double value1;
							Boolean result1 = Double.TryParse(parts[k - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value1);
							textColor = new PdfGrayColor(value1);
						}
						else if (instruction == "rg")
						{
							Double value1;
							Boolean result1 = Double.TryParse(parts[k - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value1);
							Double value2;
							Boolean result2 = Double.TryParse(parts[k - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out value2);
							Double value3;
							Boolean result3 = Double.TryParse(parts[k - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out value3);

							// Operands come before the operator, so parts[k-3] is the red value,
							// and the arguments are passed back in stream order.
							textColor = new PdfRgbColor((byte)((value3 * 255) + 0.5), (byte)((value2 * 255) + 0.5), (byte)((value1 * 255) + 0.5));
						}
						else if (instruction == "k")
						{
							Double value1;
							Boolean result1 = Double.TryParse(parts[k - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value1);
							Double value2;
							Boolean result2 = Double.TryParse(parts[k - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out value2);
							Double value3;
							Boolean result3 = Double.TryParse(parts[k - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out value3);
							Double value4;
							Boolean result4 = Double.TryParse(parts[k - 4], NumberStyles.Float, CultureInfo.InvariantCulture, out value4);

							textColor = new PdfCmykColor(value4, value3, value2, value1);
						}
						else if (instruction == "DA")
						{
							// Collects the numbers that directly precede the DA token, stopping at
							// the first token that is not a number; the count then picks gray, RGB
							// or CMYK.
							List<Double> values = new List<Double>();

							for (int j = k - 1; j >= 0; j--)
							{
								Double value = 0;

								if (!Double.TryParse(parts[j], out value))
									break;

								values.Insert(0, value);
							}

							switch (values.Count)
							{
								case 1:
									textColor = new PdfGrayColor(values[0]);
									break;

								case 3:
									textColor = new PdfRgbColor((byte)((values[0] * 255) + 0.5), (byte)((values[1] * 255) + 0.5), (byte)((values[2] * 255) + 0.5));
									break;

								case 4:
									textColor = new PdfCmykColor(values[0], values[1], values[2], values[3]);
									break;
							}
						}

						// Stops at the first token, counted from the end, that yields a color.
						if (textColor != null)
						{
							break;
						}
					}

				}

				return textColor;
			}

			set
			{
				if (value != null && value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					throw new ArgumentOutOfRangeException("textColor", "Only gray, RGB and CMYK colors are supported for text color.");

				// A null color leaves only the font command in DA.
				SetTextProperties(font, value);
				UpdateAppearance(true);
			}
		}

		internal override PdfStandardRectangle Rectangle
		{
			get
			{
				return base.Rectangle;
			}

			set
			{
				base.Rectangle = value;
				// A new rectangle changes the appearance size, so the stream is rebuilt.
				UpdateAppearance(true);
			}
		}

		#endregion

		#region METHODS

		internal override void LoadProperties()
		{
			base.LoadProperties();

			string name = "";
			double size = 0;

			String defaultAppearance = PdfCosDictionaryHelper.GetDefaultAppearance(Dictionary);

			if (defaultAppearance != "")
			{
				// Splitting on '/' as well as spaces strips the slash from the font name, e.g.
				// "/Helv 12 Tf" gives Helv, 12, Tf, so name becomes "/Helv" and size becomes 12.
				String[] daParts = defaultAppearance.Split(new char[] { ' ', '/' }, StringSplitOptions.RemoveEmptyEntries);

				// The scan does not break, so when DA holds several Tf operators the name and size
				// of the first one in the string are kept.
				for (int k = daParts.Length - 1; k >= 0; k--)
				{
					if (daParts[k] == "Tf")
					{
						if (k - 2 >= 0)
							name = "/" + daParts[k - 2];

						Double.TryParse(daParts[k - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out size);
					}
				}
			}

			if (name != "")
			{
				// font
				PdfCosDictionary fontDictionary = PdfCosDictionaryHelper.GetFontResource(Dictionary, name);

				if (fontDictionary != null)
				{
					this.font = PdfFont.From(fontDictionary);

					if (this.font != null)
					{
						// size
						this.font.Size = size;
					}
				}
			}
		}

		private void SetTextProperties(PdfFont font, PdfColor color)
		{
			// DA is always replaced, even when both arguments are null, in which case it becomes
			// an empty string.
			String textFontColor = GetDefaultAppearanceString(font, color);

			Dictionary[PdfNames.DA] = new PdfCosString(textFontColor);

			if (font != null)
			{
				// DR
				PdfCosDictionary drCosDictionary = Dictionary[PdfNames.DR] as PdfCosDictionary;

				if (drCosDictionary == null)
				{
					drCosDictionary = new PdfCosDictionary();
					Dictionary[PdfNames.DR] = drCosDictionary;
				}

				// A fresh Font sub-dictionary replaces any existing one, so DR ends up with only
				// this font.
				PdfCosDictionary fontCosDictionary = new PdfCosDictionary();
				drCosDictionary[PdfNames.Font] = fontCosDictionary;
				fontCosDictionary[font.ResourceName] = font.CosFont;
			}
		}

		private String GetDefaultAppearanceString(PdfFont font, PdfColor color)
		{
			String fontCommand = "";
			String colorCommand = "";

			if (font != null)
				fontCommand = String.Format(CultureInfo.InvariantCulture, "/{0} {1} Tf ", font.ResourceName, font.Size);

			if (color != null)
			{
				double[] colors = color.Components;

				switch (colors.Length)
				{
					case 1:
						colorCommand = String.Format(CultureInfo.InvariantCulture, "{0} g ", colors[0]);
						break;

					case 3:
						colorCommand = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} rg", colors[0], colors[1], colors[2]);
						break;

					case 4:
						colorCommand = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} k", colors[0], colors[1], colors[2], colors[3]);
						break;
				}
			}

			return fontCommand + colorCommand;
		}

		internal override void UpdateAppearance(Boolean isForDerived)
		{
			// The rebuild is skipped while isInitialization is set, and also when the rectangle is
			// empty.
			if (isInitialization)
				return;

			PdfStandardRectangle rectangle = Rectangle;

			if (rectangle.IsEmpty)
				return;

			int annotationRotation = Rotation;

			double w = rectangle.Width;
			double h = rectangle.Height;

			// For quarter-turn rotations the appearance box takes the rectangle's height as its
			// width, so the text is laid out across the rotated box.
			switch (annotationRotation)
			{
				case 90:
				case 270:
				case -90:
				case -270:
					double tmp = w;
					w = h;
					h = tmp;
					break;
			}

			NormalAppearance = new PdfAnnotationAppearance(w, h);
			NormalAppearance.Graphics.Reset();

			// set base matrix
			PdfCosArray matrix = GetAppearanceMatrix();

			// The matrix from GetAppearanceMatrix is placed on the appearance stream, which maps
			// the unrotated box onto the page.
			appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

			// set/create annotation appearance resources
			PdfCosDictionary resourceDictionary = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			if (resourceDictionary == null)
			{
				resourceDictionary = new PdfCosDictionary();
				appearance.ContentStreamContainer[PdfNames.Resources] = resourceDictionary;
			}

			// PROC SET

			PdfCosArray procSetArray = new PdfCosArray();

			procSetArray.Add(PdfNames.PDF);
			procSetArray.Add(PdfNames.Text);
			procSetArray.Add(PdfNames.ImageC);
			procSetArray.Add(PdfNames.ImageB);
			procSetArray.Add(PdfNames.ImageI);

			resourceDictionary[PdfNames.ProcSet] = procSetArray;

			// set transparency
			if (Opacity < 1)
				if (Opacity >= 0)
				{
					// An ExtGState named GSBlend sets both the stroke (CA) and fill (ca) alpha to
					// Opacity. It is selected before anything is drawn, so border, fill and text
					// all use it. Opacity values of 1 or more, or below 0, add no state.
					PdfCosDictionaryContainer gstateDictionaryContainer = new PdfCosDictionaryContainer();
					gstateDictionaryContainer[PdfNames.Type] = PdfNames.ExtGState;
					gstateDictionaryContainer[PdfNames.CA] = new PdfCosNumber(Opacity);
					gstateDictionaryContainer[PdfNames.ca] = new PdfCosNumber(Opacity);

					PdfCosDictionary gsDictionary = new PdfCosDictionary();
					gsDictionary["GSBlend"] = gstateDictionaryContainer;
					resourceDictionary[PdfNames.ExtGState] = gsDictionary;
					PdfStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "/GSBlend gs\n");
				}

			// BORDER
			double[] margin = DrawBorder(appearance, false);

			// INTERIOR
			PdfContentOperators.AppendRectangle(appearance.Graphics.ContentStream.InternalStream, margin[0], margin[1], w - margin[0] - margin[2], h - margin[1] - margin[3], 0);
			// Clips to the area inside the border, so the full-box fill in FillInterior leaves the
			// stroked border visible.
			PdfContentOperators.Clip(appearance.Graphics.ContentStream.InternalStream);

			PdfColor interiorColor = InteriorColor;

			if (interiorColor != null)
				FillInterior(appearance, interiorColor);

			// Without a font, the appearance holds only the border and the fill.
			if (Font == null)
				return;

			// DR
			PdfCosDictionary drCosDictionary = Dictionary[PdfNames.DR] as PdfCosDictionary;

			if (drCosDictionary == null)
			{
				drCosDictionary = new PdfCosDictionary();
				Dictionary[PdfNames.DR] = drCosDictionary;
			}

			PdfCosDictionary fontCosDictionary = new PdfCosDictionary();
			drCosDictionary[PdfNames.Font] = fontCosDictionary;
			fontCosDictionary[Font.ResourceName] = Font.CosFont;

			// DA

			String tcColor = GetDefaultAppearanceString(Font, TextColor);

			Dictionary[PdfNames.DA] = new PdfCosString(tcColor);

			string text = Contents;

			PdfFont measureFont = appearanceFont;

			if (measureFont == null)
			{
				measureFont = Font;

				// If a non-Unicode TrueType font cannot encode the text, a Unicode version of it
				// is used for this appearance only; Font and DA are left unchanged.
				if (measureFont is PdfTrueTypeFont && !(measureFont is PdfUnicodeTrueTypeFont))
				{
					PdfTrueTypeFont ttf = (measureFont) as PdfTrueTypeFont;

					if (!ttf.CharacterMap.CanEncode(text))
					{
						measureFont = ttf.CreateUnicodeVersion();
					}
				}
			}

			// The text is registered with the font that actually draws it, then laid out with that
			// font.
			measureFont.RegisterUsedText(text);

			PdfTextLayout textLayout = PdfTextLayout.Create(text, measureFont, textDirection);

			PdfCosDictionary fontResources = resourceDictionary[PdfNames.Font] as PdfCosDictionary;

			if (fontResources == null)
			{
				fontResources = new PdfCosDictionary();
				resourceDictionary[PdfNames.Font] = fontResources;
			}

			// The drawing font is added to the appearance stream's own resources, so the Tf
			// operator written below can be resolved.
			fontResources[measureFont.ResourceName] = measureFont.CosFont;


			// The text is wrapped in a /DC marked-content section and a saved graphics state, and
			// closed in reverse order at the end.
			PdfStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "/DC BDC\nq\nBT\n");
			String fontCommands = GetDefaultAppearanceString(measureFont, TextColor);

			PdfStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, fontCommands);
			PdfStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "\n");


			// TEXT

			double y = 0;
			double lineHeightFactor = 1.2f;

			PdfStringLayoutOptions options = new PdfStringLayoutOptions();
			options.Width = w;
			options.TextDirection = textDirection;

			PdfTextLineCollection lines = textLayout.LayoutLines(options);

			// The first baseline is one font size below the top of the box, e.g. h 50 and size 12
			// give 38; a box shorter than the font starts at 1.
			y = h - measureFont.Size;

			if (y < 0)
				y = 1;

			double x = margin[0] * 2;
			double lastWidth = 0;

			for (int k = 0; k < lines.Count; k++)
			{
				// Left-to-right lines start at twice the left margin, and at least 2. Other
				// directions are right-aligned: the line's width is subtracted from the inner
				// right edge.
				x = textDirection == PdfTextDirection.LeftToRight ? Math.Max(margin[0] * 2, 2) : w - (margin[2] + 2) - lines[k].LayoutWidth;

				// Td moves relative to the previous line start, so lastWidth holds that start's x
				// and cancels it. Each line after the first moves down 1.2 times the size, e.g.
				// 14.4 for 12 points.
				PdfStreamWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, new double[] { x - lastWidth, y });
				PdfStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "Td\r\n");
				lines[k].DrawTo(appearance.Graphics.ContentStream.InternalStream, appearance.Graphics.GraphicsState, appearance.Graphics.Resources, 0);

				lastWidth = x;
				y = -measureFont.Size * lineHeightFactor;
			}

			PdfStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "\nET\nQ\nEMC ");
			appearance.Graphics.CompressAndClose();
		}

		/// <summary>
		/// Returns the left, bottom, right and top margins: each equals the border width when a
		/// border is stroked, and all four are 0 when the color is null or the width is 0.
		/// </summary>
		double[] DrawBorder(PdfAnnotationAppearance appearance, Boolean isForDerived)
		{
			PdfColor borderColor = BorderColor;

			double borderWidth = BorderWidth;

			double b_left = 0;
			double b_bottom = 0;
			double b_right = 0;
			double b_top = 0;

			if (borderColor != null && borderWidth > 0)
			{
				double width = appearance.Width;
				double height = appearance.Height;

				// The path runs along the middle of the stroke, so the full line width stays
				// inside the box.
				PdfContentOperators.MoveTo(appearance.Graphics.ContentStream.InternalStream, borderWidth / 2, borderWidth / 2);
				PdfContentOperators.LineTo(appearance.Graphics.ContentStream.InternalStream, width - borderWidth / 2, borderWidth / 2);
				PdfContentOperators.LineTo(appearance.Graphics.ContentStream.InternalStream, width - borderWidth / 2, height - borderWidth / 2);
				PdfContentOperators.LineTo(appearance.Graphics.ContentStream.InternalStream, borderWidth / 2, height - borderWidth / 2);
				PdfContentOperators.ClosePath(appearance.Graphics.ContentStream.InternalStream);
				PdfContentOperators.SetStrokeColorSpace(appearance.Graphics.ContentStream.InternalStream, borderColor.ColorSpace.CosName);
				int numberOfComponent = borderColor.GetComponents(doubleBuffer, 0);
				PdfContentOperators.SetStrokeColor(appearance.Graphics.ContentStream.InternalStream, borderColor.ColorSpace, doubleBuffer, 0, numberOfComponent);
				PdfContentOperators.SetLineWidth(appearance.Graphics.ContentStream.InternalStream, borderWidth);
				PdfContentOperators.Stroke(appearance.Graphics.ContentStream.InternalStream);

				b_left = b_right = b_top = b_bottom = borderWidth;
			}

			return new double[] { b_left, b_bottom, b_right, b_top };
		}

		/// <summary>
		/// Fills the whole appearance box; the earlier clip limits the paint to the area inside the
		/// border.
		/// </summary>
		private void FillInterior(PdfAnnotationAppearance appearance, PdfColor interiorColor)
		{
			double width = appearance.Width;
			double height = appearance.Height;

			PdfContentOperators.MoveTo(appearance.Graphics.ContentStream.InternalStream, 0, 0);
			PdfContentOperators.LineTo(appearance.Graphics.ContentStream.InternalStream, width, 0);
			PdfContentOperators.LineTo(appearance.Graphics.ContentStream.InternalStream, width, height);
			PdfContentOperators.LineTo(appearance.Graphics.ContentStream.InternalStream, 0, height);
			PdfContentOperators.ClosePath(appearance.Graphics.ContentStream.InternalStream);
			PdfContentOperators.SetFillColorSpace(appearance.Graphics.ContentStream.InternalStream, interiorColor.ColorSpace.CosName);
			int numberOfComponent = interiorColor.GetComponents(doubleBuffer, 0);
			PdfContentOperators.SetFillColor(appearance.Graphics.ContentStream.InternalStream, interiorColor.ColorSpace, doubleBuffer, 0, numberOfComponent);
			PdfContentOperators.Fill(appearance.Graphics.ContentStream.InternalStream);
		}

		#endregion

		#region XFDF

		protected override Boolean WriteXFDFStartElement(XmlWriter xtw)
		{
			// Returning true tells the caller that a start element was written.
			xtw.WriteStartElement("freetext");

			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			PdfColor c = InteriorColor;

			if (c != null)
			{
				// The interior color is always written as an RGB XFDF color, whatever its color
				// space.
				xtw.WriteAttributeString("interior-color", c.ToRgbColor().ToXfdfColor());
			}

			// Up to four decimals, e.g. 1.5 gives "1.5" and 2 gives "2".
			xtw.WriteAttributeString("width", String.Format(CultureInfo.InvariantCulture, "{0:0.####}", BorderWidth));
			xtw.WriteAttributeString("rotation", Rotation.ToString());
		}

		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			xtw.WriteStartElement("defaultappearance");
			// A missing DA or DS entry is written as an empty element.
			String defaultAppearance = Dictionary.GetKeyValueAsString(PdfNames.DA, "");
			xtw.WriteString(defaultAppearance);
			xtw.WriteEndElement();

			xtw.WriteStartElement("defaultstyle");
			String defaultStyle = Dictionary.GetKeyValueAsString(PdfNames.DS, "");
			xtw.WriteString(defaultStyle);
			xtw.WriteEndElement();
		}

		internal override void LoadXFDF(XmlNode node, XmlNameCache nameCache)
		{
			base.LoadXFDF(node, nameCache);

			String attrValue;

			if (node.Attributes.TryGetValue(nameCache.GetName("interior-color"), out attrValue))
			{
				// Each property assignment here goes through its setter, so each one rebuilds the
				// appearance.
				InteriorColor = PdfRgbColor.FromXfdfColor(attrValue);
			}

			if (node.Attributes.TryGetValue(nameCache.GetName("width"), out attrValue))
			{
				double w;
				// A width that fails to parse leaves w at 0, which sets a zero border width.
				Double.TryParse(attrValue, NumberStyles.Float, CultureInfo.InvariantCulture, out w);

				BorderWidth = w;
			}

			if (node.Attributes.TryGetValue(nameCache.GetName("rotation"), out attrValue))
			{
				int r;
				// NumberStyles.Float lets a value such as 90.0 parse as 90; a failed parse sets
				// the rotation to 0.
				Int32.TryParse(attrValue, NumberStyles.Float, CultureInfo.InvariantCulture, out r);

				Rotation = r;
			}

			for (int k = 0; k < node.ChildNodes.Count; k++)
			{
				if (node.ChildNodes[k].Name.Value == "defaultappearance")
				{
					// DA and DS are written straight into the dictionary, so the font field is not
					// reloaded and no redraw happens.
					Dictionary[PdfNames.DA] = new PdfCosString(node.ChildNodes[k].Content);
				}

				if (node.ChildNodes[k].Name.Value == "defaultstyle")
				{
					Dictionary[PdfNames.DS] = new PdfCosString(node.ChildNodes[k].Content);
				}
			}
		}
		#endregion
	}
}
