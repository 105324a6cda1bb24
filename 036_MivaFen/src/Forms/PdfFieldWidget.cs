/*
 * Exposes a form field's widget annotation by reading and writing entries of its underlying
 * annotation dictionary: border style and width under BS, border and background colours and
 * rotation under MK, text font and colour as an operator string under DA with the font placed
 * under DR, focus and blur actions under AA, and visibility flags under F. Most setters that
 * change how the widget looks call ToggleStream(true) after editing the dictionary. When a widget
 * is loaded, the font is rebuilt by parsing the inherited DA string, and the focus and blur
 * actions are read back from AA. DrawBkgr and DrawBorder write fill and stroke commands into an
 * appearance stream, and DrawBorder returns the inset the border takes up on each side.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Security;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Win;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a widget that provides a visual representation of a field
    /// <para>Supported: Always</para>
	/// </summary>
	public class PdfFieldWidget : PdfAnnotation
	{
		#region Fields

		/// <summary>
		/// Field this widget belongs to; Flatten uses it to decide between removing the whole field
		/// from the page and detaching only this widget.
		/// </summary>
		protected PdfField field;
		/// <summary>
		/// Cached focus and blur actions, filled from the AA dictionary by ClearEditor and written
		/// back to AA by the Focus and Blur setters.
		/// </summary>
		private PdfAction focusAction;
		private PdfAction blurAction;
        /// <summary>
        /// Font parsed from the DA string by LoadFont or assigned through Font; SetFont turns it
        /// into the Tf part of DA.
        /// </summary>
        private PdfFont font;
        /// <summary>
        /// Only stored by AppearanceFont; it is never written into the annotation dictionary here.
        /// </summary>
        protected PdfFont appearanceFont;

        #endregion Fields

		#region .ctor

		/// <summary>
		/// New widgets start with Subtype Widget and a BS dictionary for a solid border of width 1,
		/// which matches the defaults the BorderStyle and BorderWidth getters return when BS is
		/// missing.
		/// </summary>
		internal PdfFieldWidget()
		{
			cosAnnotation[PdfNames.Subtype] = PdfNames.Widget;

			PdfCosDictionary defaultBorderStyle = new PdfCosDictionary();
			defaultBorderStyle[PdfNames.S] = PdfNames.S; //solid
            defaultBorderStyle[PdfNames.W] = new PdfCosNumber(1);
			cosAnnotation[PdfNames.BS] = defaultBorderStyle;

			this.annotationType = PdfAnnotationType.Widget;
			this.hasStandardAppearance = true;
		}

		/// <summary>
		/// Wraps an existing annotation dictionary. LoadFont rebuilds the font from DA, then
		/// ClearEditor reloads the Fo and Bl actions from AA.
		/// </summary>
		internal PdfFieldWidget(PdfCosDictionary cosAnnotation, bool loaded)
			: base(cosAnnotation, loaded)
		{
			this.annotationType = PdfAnnotationType.Widget;
			
			LoadFont();
			ClearEditor();
		}

		#endregion .ctor

        internal override PdfStandardRectangle DeleteToolbox
        {
            get
            {
                return base.DeleteToolbox;
            }
            set
            {
                // Runs the base setter and then calls ToggleStream(true), as the
                // appearance-related setters below do.
                base.DeleteToolbox = value;

                ToggleStream(true);
            }
        }

        /// <summary>
        /// Gets the field that is associated with this widget annotation
		/// <para>Supported: Always</para>
        /// </summary>
        public PdfField Field
        {
            get { return field; }
            internal set { field = value; }
        }

		/// <summary>
		/// Gets or sets an action to be performed when the widget gets the focus
		/// <para>Supported: Always</para>
		/// </summary>
		public PdfAction Focus
		{
			get
			{
				return focusAction;
			}
			set
			{
				focusAction = value;

				// Stores the action under the Fo key of the AA dictionary; Blur does the same
				// under Bl.
				UpdateAdditionalAction("Fo", focusAction);
			}
		}

		/// <summary>
        /// Gets or sets an action to be performed when the widget loses the focus
		/// <para>Supported: Always</para>
		/// </summary>
		public PdfAction Blur
		{
			get
			{
				return blurAction;
			}
			set
			{
				blurAction = value;

				UpdateAdditionalAction("Bl", blurAction);
			}
		}

		/// <summary>
        /// Gets or sets the border color that is used to draw the border of the widget
		/// <para>Supported: Always</para>
		/// </summary>
		public PdfColor BorderColor
		{
			get
			{
				PdfColor borderColor = null;

				PdfCosDictionary appearanceCharacter = cosAnnotation[PdfNames.MK] as PdfCosDictionary;

				if (appearanceCharacter != null)
				{
					// BC holds one component for gray, three for RGB or four for CMYK. Any other
					// length leaves the result null.
					PdfCosArray cosBorderColorArray = appearanceCharacter.GetValue(PdfNames.BC, null) as PdfCosArray;

					if (cosBorderColorArray != null)
					{
						double[] colorComponents = cosBorderColorArray.ToArray();

						switch (colorComponents.Length)
						{
							case 1:

								borderColor = new PdfGrayColor(colorComponents[0]);
								break;

							case 3:

								// Each RGB component is scaled from 0..1 to a byte and rounded
								// with +0.5, so 0.5 becomes (byte)128.0 = 128.
								borderColor = new PdfRgbColor((byte)(255 * colorComponents[0] + 0.5), (byte)(255 * colorComponents[1] + 0.5), (byte)(255 * colorComponents[2] + 0.5));
								break;

							case 4:

								borderColor = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
								break;

							default:

								break;
						}
					}
				}

				return borderColor;
			}
			set
			{
				if (value != null)
				{
					// Only gray, RGB and CMYK can be stored, because the getter rebuilds the
					// colour from the number of components alone.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("value", "For widget annotation border color only Gray, RGB or CMYK color space is supported.");
					}

					PdfCosDictionary appearanceCharacter = cosAnnotation[PdfNames.MK] as PdfCosDictionary;

					if (appearanceCharacter == null)
					{
						appearanceCharacter = new PdfCosDictionary();
						cosAnnotation[PdfNames.MK] = appearanceCharacter;
					}

					PdfCosArray borderColor = new PdfCosArray(value.ColorComponents);

					appearanceCharacter[PdfNames.BC] = borderColor;
				}
				else
				{
					// A null value drops BC, and MK itself is dropped once it has no entries left,
					// so an empty MK dictionary is never left behind.
					PdfCosDictionary appearanceCharacter = cosAnnotation[PdfNames.MK] as PdfCosDictionary;

					if (appearanceCharacter != null)
					{
						appearanceCharacter[PdfNames.BC] = null;

						if (appearanceCharacter.Count == 0)
						{
							cosAnnotation[PdfNames.MK] = null;
						}
					}
				}

				ToggleStream(true);
			}
		}

		/// <summary>
		/// Gets or sets the border width
		/// <para>Supported: Always</para>
		/// </summary>
		public double BorderWidth
		{
			get
			{
				// Falls back to 1 when BS is absent and also when BS has no W entry.
				double borderWidth = 1;

				PdfCosDictionary borderStyle = cosAnnotation[PdfNames.BS] as PdfCosDictionary;

				if (borderStyle != null)
				{
					borderWidth = borderStyle.GetValue(PdfNames.W, 1);
				}

				return borderWidth;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				// An unchanged width returns early, so no dictionary is created and ToggleStream
				// is not called.
				if (value != this.BorderWidth)
				{
					PdfCosDictionary borderStyle = cosAnnotation[PdfNames.BS] as PdfCosDictionary;

					if (borderStyle == null)
					{
						borderStyle = new PdfCosDictionary();
						cosAnnotation[PdfNames.BS] = borderStyle;
						// A BS dictionary created here also gets the solid style S, the same as
						// the parameterless constructor sets.
						borderStyle[PdfNames.S] = PdfNames.S;
					}

					borderStyle[PdfNames.W] = new PdfCosNumber(value);

					ToggleStream(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the border style
		/// <para>Supported: Always</para>
		/// </summary>
		public PdfAnnotationBorderStyle BorderStyle
		{
			get
			{
				PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;

				PdfCosDictionary cosBorderStyleDictionary = cosAnnotation[PdfNames.BS] as PdfCosDictionary;

				if (cosBorderStyleDictionary != null)
				{
					// A missing S or an unknown style name falls back to Solid.
					string style = cosBorderStyleDictionary.GetKeyValueAsString(PdfNames.S, "");

					switch (style)
					{
						case "S":
							borderStyle = PdfAnnotationBorderStyle.Solid;
							break;
						case "D":
							borderStyle = PdfAnnotationBorderStyle.Dashed;
							break;
						case "B":
							borderStyle = PdfAnnotationBorderStyle.Beveled;
							break;
						case "I":
							borderStyle = PdfAnnotationBorderStyle.Inset;
							break;
						case "U":
							borderStyle = PdfAnnotationBorderStyle.Underline;
							break;
					}
				}

				return borderStyle;
			}
			set
			{
				// Enum values without a case keep the initial "S", so they are stored as solid.
				string style = "S";

				switch (value)
				{
					case PdfAnnotationBorderStyle.Solid:
						style = "S";
						break;
					case PdfAnnotationBorderStyle.Dashed:
						style = "D";
						break;
					case PdfAnnotationBorderStyle.Beveled:
						style = "B";
						break;
					case PdfAnnotationBorderStyle.Inset:
						style = "I";
						break;
					case PdfAnnotationBorderStyle.Underline:
						style = "U";
						break;
				}

				PdfCosDictionary cosBorderStyleDictionary = cosAnnotation[PdfNames.BS] as PdfCosDictionary;

				if (cosBorderStyleDictionary == null)
				{
					cosBorderStyleDictionary = new PdfCosDictionary();
					cosAnnotation[PdfNames.BS] = cosBorderStyleDictionary;
				}

				cosBorderStyleDictionary[PdfNames.S] = new PdfCosName(style);

				ToggleStream(true);
			}
		}

		/// <summary>
		/// Gets or sets the border dash pattern
		/// <para>Supported: Always</para>
		/// </summary>
		public double[] BorderDashPattern
		{
			get
			{
				double[] dashPattern = null;

				PdfCosDictionary cosBorderStyleDictionary = cosAnnotation[PdfNames.BS] as PdfCosDictionary;

				if (cosBorderStyleDictionary != null)
				{
					PdfCosArray cosDashPattern = cosBorderStyleDictionary[PdfNames.D] as PdfCosArray;

					if (cosDashPattern != null)
					{
						dashPattern = cosDashPattern.ToArray();
					}
				}

				return dashPattern;
			}
			set
			{
				// BS is created even when the value is null; null then removes the D entry,
				// leaving the border with no explicit dash pattern.
				PdfCosDictionary cosBorderStyleDictionary = cosAnnotation[PdfNames.BS] as PdfCosDictionary;

				if (cosBorderStyleDictionary == null)
				{
					cosBorderStyleDictionary = new PdfCosDictionary();
					cosAnnotation[PdfNames.BS] = cosBorderStyleDictionary;
				}

				if (value != null)
				{
					cosBorderStyleDictionary[PdfNames.D] = new PdfCosArray(value);
				}
				else
				{
					cosBorderStyleDictionary.Remove("D");
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color that is used to fill the background of the widget
		/// <para>Supported: Always</para>
		/// </summary>
		public PdfColor BackgroundColor
		{
			get
			{
				PdfColor backgroundColor = null;

				PdfCosDictionary appearanceCharacter = cosAnnotation[PdfNames.MK] as PdfCosDictionary;

				if (appearanceCharacter != null)
				{
					// Decoded the same way as BorderColor: one component for gray, three for RGB
					// (rounded to bytes) and four for CMYK.
					PdfCosArray bgcolor = appearanceCharacter.GetValue(PdfNames.BG, null) as PdfCosArray;

					if (bgcolor != null)
					{
						double[] colorComponents = bgcolor.ToArray();

						switch (colorComponents.Length)
						{
							case 1:

								backgroundColor = new PdfGrayColor(colorComponents[0]);
								break;

							case 3:

								backgroundColor = new PdfRgbColor((byte)(255 * colorComponents[0] + 0.5), (byte)(255 * colorComponents[1] + 0.5), (byte)(255 * colorComponents[2] + 0.5));
								break;

							case 4:

								backgroundColor = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
								break;

							default:

								break;
						}
					}
				}

				return backgroundColor;
			}
			set
			{
				if (value != null)
				{
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("value", "For widget annotation background color only Gray, RGB or CMYK color space is supported.");
					}

					PdfCosDictionary appearanceCharacter = cosAnnotation[PdfNames.MK] as PdfCosDictionary;

					if (appearanceCharacter == null)
					{
						appearanceCharacter = new PdfCosDictionary();
						cosAnnotation[PdfNames.MK] = appearanceCharacter;
					}

					PdfCosArray bgcolor = new PdfCosArray(value.ColorComponents);

					appearanceCharacter[PdfNames.BG] = bgcolor;
				}
				else
				{
					PdfCosDictionary appearanceCharacter = cosAnnotation[PdfNames.MK] as PdfCosDictionary;

					if (appearanceCharacter != null)
					{
						appearanceCharacter[PdfNames.BG] = null;

						if (appearanceCharacter.Count == 0)
						{
							cosAnnotation[PdfNames.MK] = null;
						}
					}
				}

				ToggleStream(true);
			}
		}

		/// <summary>
		/// Gets or sets the field text color
		/// <para>Supported: Always</para>
		/// </summary>
		public PdfColor TextColor
		{
			get
			{
				PdfColor textColor = null;

				// DA is looked up through FormEncoder.GetInheritedValueAsString, so the value may
				// come from the widget or from higher in the form hierarchy; an empty string means
				// no colour.
				string defaultAppearance = FormEncoder.GetInheritedValueAsString(cosAnnotation);

				if (defaultAppearance != "")
				{
					string[] operators = defaultAppearance.Split(new char[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

					// Tokens are scanned from the end, so the last colour operator in DA wins. For
					// "/Helv 12 Tf 0 0 1 rg", "rg" is met first, its three preceding tokens give
					// red 0, green 0 and blue 1, and the result is RGB(0,0,255).
					for (int i = operators.Length - 1; i >= 0; i--)
					{
						string op = operators[i];

						switch (op)
						{
							#region case "g"

							case "g":
								{
									textColor = new PdfGrayColor(Double.Parse(operators[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture));

									break;
								}

							#endregion case "g"

							#region case "rg"

							case "rg":
								{
									double blue = Double.Parse(operators[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
									double green = Double.Parse(operators[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture);

									textColor = new PdfRgbColor((byte)(Double.Parse(operators[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture) * 255 + 0.5), (byte)(green * 255 + 0.5), (byte)(blue * 255 + 0.5));

									break;
								}

							#endregion case "rg"

							#region case "k"

							case "k":
								{
									double black = Double.Parse(operators[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
									double yellow = Double.Parse(operators[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
									double magenta = Double.Parse(operators[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture);
									double cyan = Double.Parse(operators[i - 4], NumberStyles.Float, CultureInfo.InvariantCulture);

									textColor = new PdfCmykColor(cyan, magenta, yellow, black);

									break;
								}

							#endregion case "k"

							#region default

							default:
								{
									// For any other token, the run of numeric tokens just before
									// it is gathered (inserted at the front so the original order
									// is kept) and turned into gray, RGB or CMYK by its length.
									// Runs of any other length give no colour, and the scan goes
									// on.
									List<double> components = new List<double>();

									for (int j = i - 1; j >= 0; j--)
									{
										double num = 0;

										if (!Double.TryParse(operators[j], out num))
										{
											break;
										}
										else
										{
											components.Insert(0, num);
										}
									}

									switch (components.Count)
									{
										case 1:
											textColor = new PdfGrayColor(components[0]);
											break;
										case 3:
											textColor = new PdfRgbColor((byte)(components[0] * 255 + 0.5), (byte)(components[1] * 255 + 0.5), (byte)(components[2] * 255 + 0.5));
											break;
										case 4:
											textColor = new PdfCmykColor(components[0], components[1], components[2], components[3]);
											break;
									}

									break;
								}

							#endregion default
						}

						// Stops at the first token, counting from the end, that produced a colour.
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
				if (value != null)
				{
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("value", "For widget annotation field text color only Gray, RGB or CMYK color space is supported.");
					}
				}

				// DA is rebuilt from the current font plus the new colour, so the font part is
				// kept. A null value writes DA with no colour operator.
				SetFont(font, value);

				ToggleStream(true);
			}
		}

		/// <summary>
		/// Gets or sets the field rotation value in degrees.
		/// <para>Supported: Always</para>
		/// </summary>
		public override int Rotation
		{
			get
			{
				//according to the spec, the value of this entry shall be a multiple of 90
				int rotation = 0;

				PdfCosDictionary appearanceCharacter = cosAnnotation[PdfNames.MK] as PdfCosDictionary;

				if (appearanceCharacter != null)
				{
					rotation = appearanceCharacter.GetValueAsInt(PdfNames.R, 0);
				}

				return rotation;
			}
			set
			{
				if (value != 0 && value != 90 && value != 180 && value != 270)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				if (value != Rotation)
				{
					PdfCosDictionary appearanceCharacter = cosAnnotation[PdfNames.MK] as PdfCosDictionary;

					if (appearanceCharacter == null)
					{
						appearanceCharacter = new PdfCosDictionary();
						cosAnnotation[PdfNames.MK] = appearanceCharacter;
					}

					appearanceCharacter[PdfNames.R] = new PdfCosNumber(value);

					ToggleStream(true);
				}
			}
		}

		/// <summary>
        /// Gets or sets the field font.
        /// <para>Supported: Always</para>
		/// </summary>
		public PdfFont Font
		{
			get
			{
				return font;
			}
			set
			{
				font = value;

				// TrueType fonts have subsetting switched off before they are written into the
				// widget's resources.
				PdfTrueTypeFont trueTypeFont = font as PdfTrueTypeFont;

				if (trueTypeFont != null)
				{
					trueTypeFont.EnableFontSubset = false;
				}

				// TextColor is read from the current DA before SetFont overwrites it, so the
				// existing text colour survives a font change.
				SetFont(font, TextColor);

				ToggleStream(true);
			}
		}

        /// <summary>
        /// Gets or sets the field font when in appearance.
        /// <para>Supported: Always</para>
        /// </summary>
        public PdfFont AppearanceFont
        {
            get
            {
                return appearanceFont;
            }
            set
            {
                appearanceFont = value;
            }
        }

		/// <summary>
		/// Gets or sets the widget visibility.
		/// <para>Supported: Always</para>
		/// </summary>
		public PdfFieldWidgetVisibility Visibility
		{
			get
			{
				PdfFieldWidgetVisibility visibility = PdfFieldWidgetVisibility.Visible;

                // Flags are checked in the order Hidden, NoView, Print. Hidden wins over
                // everything else, and a widget that is neither hidden nor NoView is Visible only
                // when Print is set; otherwise it is VisibleNonPrintable.
                int state = 3;

				if (this.Hidden)
				{
                    state = 0;
				}
				else if (this.NoView)
				{
					state = 1;
				}
				else if (this.Print)
				{
                    state = 3;
				}
				else
				{
                    state = 2;
				}

                switch (state)
                {
                    case 3:
					    visibility = PdfFieldWidgetVisibility.Visible;
					    break;
                    case 2:
                        visibility = PdfFieldWidgetVisibility.VisibleNonPrintable;
					    break;
				    case 1:
					    visibility = PdfFieldWidgetVisibility.HiddenPrintable;
					    break;
				    case 0:
					    visibility = PdfFieldWidgetVisibility.Hidden;
					    break;
                }

				return visibility;
			}
			set
			{
				// The enum's numeric value replaces the whole F entry, so any other flag bits that
				// were in F are lost.
				cosAnnotation[PdfNames.F] = new PdfCosNumber((int)value); 
			}
		}

        /// <summary>
        /// Gets or sets the order in which widget annotations are visited when the 'Tab' key is pressed.
        /// <para>Supported: Always</para>
        /// </summary>
        public int TabOrder
        {
            get
            {
                // Starts at -1 and adds one for each widget up to and including this one, so the
                // first widget on the page gets 0. For annotations [Link, WidgetA, Text, WidgetB],
                // WidgetB gets 1. Without a page the result stays -1.
                int tabOrder = -1;

                if (page != null)
                {
                    int widgetIndex = 0;

                    while (widgetIndex < page.Annotations.Count)
                    {
                        if (page.Annotations[widgetIndex].Type == PdfAnnotationType.Widget)
                        {
                            tabOrder += 1;
                        }

                        if (page.Annotations[widgetIndex] == this)
                        {
                            break;
                        }

                        widgetIndex += 1;
                    }
                }

                return tabOrder;
            }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                int oldTabOrder = this.TabOrder;

                if (oldTabOrder != value && page != null)
                {
                   // count is how many widgets this one must pass, and moveStep is how many
                   // annotation slots (widgets or not) it moves. Example: [W0, Link, W1, this]
                   // with old order 2 and new order 0 gives count -2. Walking back, W1 brings
                   // count to -1 with moveStep -1, Link makes moveStep -2, and W0 brings count to
                   // 0 with moveStep -3, so the widget moves to index 0.
                   int count = value - oldTabOrder;
                   int moveStep = 0;
                   int annotationIndex = page.Annotations.IndexOf(this);

                   if (count < 0)
                   {
                        for (int i = annotationIndex - 1; i >= 0; i--)
                        {
                            moveStep--;

                            if (page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                count += 1;
                            }

                            if (count == 0)
                            {
                                break;
                            }
                        }
                   }
                   else
                   {
                       int nextIndex = annotationIndex + 1;

                       // Moving later works the same way forwards. If the target is past the last
                       // widget, the loop runs to the end of the list and moveStep covers every
                       // remaining annotation.
                       while (nextIndex < page.Annotations.Count)
                       {
                            moveStep += 1;

                            if (page.Annotations[nextIndex].Type == PdfAnnotationType.Widget)
                            {
                                count -= 1;
                            }

                            if (count == 0)
                            {
                                break;
                            }

                            nextIndex += 1;
                       }
                   }

                   bool result = page.Annotations.MoveAnnotation(this, moveStep);
                }
            }
        }

		/// <summary>
		/// Flattens the widget
		/// <para>Supported: Always</para>
		/// </summary>
		/// <param name="structureElement">The logical structure element to which this flattened annotation will belong</param>
		public override void Flatten(MivaFen.LogicalStructure.PdfStructureElement structureElement)
		{
			// The page is captured before base.Flatten, which the existing comment notes sets page
			// to null, and is restored only for the field removal below.
			PdfPage parentPage = this.Page;

			base.Flatten(structureElement);

			//the page is set to null in the base.Flatten() - the annot should not be removed from the page in this case...
			page = parentPage;

			// When this is the field's only widget, the whole field is removed from the page;
			// otherwise only this widget is detached from the field.
			if (this.Field.Widgets.Count == 1)
			{
				bool result = parentPage.Fields.Remove(this.Field);
			}
			else
			{
				this.Field.Widgets.Remove(this);
			}

			page = null;
		}

        internal override void ToggleOptions()
        {
            base.ToggleOptions();
        }

		/// <summary>
		/// Splitting on '/' as well as whitespace turns "/Helv 12 Tf 0 g" into Helv, 12, Tf, 0 and
		/// g. The name two tokens before Tf gets its slash back, and the token just before Tf is
		/// the size.
		/// </summary>
		internal void LoadFont()
		{
			string fontName = "";
            double fontSize = 0;

            string defaultAppearance = FormEncoder.GetInheritedValueAsString(cosAnnotation);

			if (defaultAppearance != "")
			{
				string[] operators = defaultAppearance.Split(new char[] { ' ', '\r', '\n', '/' }, StringSplitOptions.RemoveEmptyEntries);

				// The loop does not break, so when DA holds several Tf operators the earliest one
				// in the string is the one kept. If the size fails to parse, TryParse leaves it at
				// 0.
				for (int i = operators.Length - 1; i >= 0; i--)
				{
					if (operators[i] == "Tf")
					{
						if (i - 2 >= 0)
						{
							fontName = "/" + operators[i - 2];
						}

						Double.TryParse(operators[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize);
					}
				}
			}

			if (fontName != "")
			{
				// The font name is resolved through inherited resources. No font is set when no
				// matching dictionary is found or when LoadPdfFont returns null.
				PdfCosDictionary fontDictionary = FormEncoder.GetInheritedValueAsDictionary(cosAnnotation, fontName);

                if (fontDictionary != null)
                {
                    font = PdfFont.LoadPdfFont(fontDictionary);
                    if (font != null)
                    {
                        font.Size = fontSize;
                    }
				}
			}
		}

		internal override void ClearEditor()
		{
			base.ClearEditor();

			PdfCosDictionary cosAdditionalActionDictionary = cosAnnotation[PdfNames.AA] as PdfCosDictionary;

			if (cosAdditionalActionDictionary != null)
			{
                InitAdditionalAction(cosAdditionalActionDictionary, "Fo", ref focusAction);
                InitAdditionalAction(cosAdditionalActionDictionary, "Bl", ref blurAction);
			}
		}

		/// <summary>
		/// Builds a DA fragment such as "/Helv 12 Tf 0 0 1 rg ". When lastFont is null the font's
		/// own Name is used. The colour operator (g, rg or k) is chosen by how many components
		/// GetColorComponents writes into doubleBuffer; any other count adds no colour.
		/// </summary>
		internal virtual string ConcludeCmd(PdfFont lastFontUsed, string lastFont, PdfColor lastFontColor)
		{
            string fontToApply = "";

			if (lastFontUsed != null)
			{
				if (lastFont == null)
				{
					lastFont = lastFontUsed.Name;
				}

                fontToApply = string.Format(CultureInfo.InvariantCulture, "/{0} {1} Tf ", PdfConvert.ToPdfRepresentation(lastFont, true), lastFontUsed.Size);
			}

            string fontColor = "";

			if (lastFontColor != null)
			{
				switch (lastFontColor.GetColorComponents(doubleBuffer, 0))
				{
					case 1:
                        fontColor = string.Format(CultureInfo.InvariantCulture, "{0} g ", doubleBuffer[0]);
						break;
					case 3:
						fontColor = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} rg ", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2]);
						break;
					case 4:
						fontColor = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} k ", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2], doubleBuffer[3]);
						break;
				}
			}

			return fontToApply + fontColor;
		}

        internal void SetFont(PdfFont pdfFont, PdfColor pdfColor)
        {
            // DA is always overwritten, and becomes an empty string when both the font and the
            // colour are null.
            string defaultAppearance = ConcludeCmd(pdfFont, null, pdfColor);

            cosAnnotation[PdfNames.DA] = new PdfCosString(defaultAppearance);

            if (pdfFont != null)
            {
                PdfCosDictionary resourceDictionary = cosAnnotation[PdfNames.DR] as PdfCosDictionary;

                if (resourceDictionary == null)
                {
                    resourceDictionary = new PdfCosDictionary();
                    cosAnnotation[PdfNames.DR] = resourceDictionary;
                }

                // A new font dictionary holding only this font replaces DR's Font entry, so fonts
                // previously listed there are dropped.
                PdfCosDictionary fontsDictionary = new PdfCosDictionary();

                fontsDictionary[pdfFont.Name] = pdfFont.CosFont;

                resourceDictionary[PdfNames.Font] = fontsDictionary;
            }
        }

        /// <summary>
        /// Fills a closed path with corners (0,0), (width,0), (width,height) and (0,height)
        /// covering the whole appearance box. For a 100x20 appearance these are (0,0), (100,0),
        /// (100,20) and (0,20). Nothing is drawn without a background colour.
        /// </summary>
        internal virtual void DrawBkgr(PdfAnnotationAppearance appearance)
        {
            PdfColor backgroundColor = this.BackgroundColor;

            if (backgroundColor != null)
            {
                double appearanceWidth = appearance.Width;
                double appearanceHeight = appearance.Height;

                ContentEncoder.BeginPath(appearance.Graphics.CommandAgent.InternalStream, 0, 0);
                ContentEncoder.DrawLine(appearance.Graphics.CommandAgent.InternalStream, appearanceWidth, 0);
                ContentEncoder.DrawLine(appearance.Graphics.CommandAgent.InternalStream, appearanceWidth, appearanceHeight);
                ContentEncoder.DrawLine(appearance.Graphics.CommandAgent.InternalStream, 0, appearanceHeight);
                ContentEncoder.ClosePath(appearance.Graphics.CommandAgent.InternalStream);
                // The colour space is selected before filling, and the colour components are taken
                // from doubleBuffer.
                ContentEncoder.SetNonStrokingSpace(appearance.Graphics.CommandAgent.InternalStream, backgroundColor.ColorSpace.SelectShelf);
                
                int numOfComponents = backgroundColor.GetColorComponents(doubleBuffer, 0);

                ContentEncoder.FillPath(appearance.Graphics.CommandAgent.InternalStream, backgroundColor.ColorSpace, doubleBuffer, 0, numOfComponents);
                ContentEncoder.EndPath(appearance.Graphics.CommandAgent.InternalStream);
            }
        }

        /// <summary>
        /// Draws nothing and returns zero insets unless there is a border colour and the width is
        /// above 0.
        /// </summary>
        internal virtual double[] DrawBorder(PdfAnnotationAppearance appearance, bool onlyCoords)
        {
            PdfColor borderColor = this.BorderColor;
            double borderWidth = this.BorderWidth;
            PdfAnnotationBorderStyle borderStyle = this.BorderStyle;
            double[] dashPattern = this.BorderDashPattern;

            double leftPart = 0;
            double rightPart = 0;
            double topPart = 0;
            double bottomPart = 0;

            if (borderColor != null)
            {
                if (borderWidth > 0)
                {
                    int numOfComponents = borderColor.GetColorComponents(doubleBuffer, 0);
                    ContentWriter.SetStrokingColor(appearance.Graphics.CommandAgent.InternalStream, doubleBuffer, 0, numOfComponents, true);

                    ContentWriter.WriteNumbers(appearance.Graphics.CommandAgent.InternalStream, new double[] { borderWidth });
                    ContentWriter.WriteOperator(appearance.Graphics.CommandAgent.InternalStream, "w\n");

                    if (borderStyle == PdfAnnotationBorderStyle.Dashed)
                    {
                        if (dashPattern == null)
                        {
                            // Dashed borders without an explicit pattern use dashes and gaps three
                            // times the width, so width 2 gives [6 6].
                            dashPattern = new double[] { 3 * borderWidth, 3 * borderWidth };
                        }

                        ContentWriter.WriteOperator(appearance.Graphics.CommandAgent.InternalStream, "\n");
                        ContentWriter.WriteOperator(appearance.Graphics.CommandAgent.InternalStream, "[");
                        ContentWriter.WriteNumbers(appearance.Graphics.CommandAgent.InternalStream, dashPattern);
                        ContentWriter.WriteOperator(appearance.Graphics.CommandAgent.InternalStream, "] 0 d\n");
                    }

                    // The rectangle is inset by half the width so the stroke stays inside the box.
                    // Width 2 on a 100x20 box strokes a 98x18 rectangle at (1,1), whose outer edge
                    // lands exactly on 0..100 and 0..20.
                    ContentEncoder.Rectangle(appearance.Graphics.CommandAgent.InternalStream, borderWidth / 2, borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth, 0);
                    ContentWriter.WriteOperator(appearance.Graphics.CommandAgent.InternalStream, "S\n");

                    double borderRightAndBottom = borderWidth;
                    bottomPart = borderRightAndBottom;
                    rightPart = borderRightAndBottom;
                    topPart = borderRightAndBottom;
                    leftPart = borderRightAndBottom;
                }
            }

            // Insets are returned in the order left, top, right, bottom, each equal to the border
            // width when a border was drawn.
            return new double[] { leftPart, topPart, rightPart, bottomPart };
        }
	}
}
