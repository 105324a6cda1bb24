/*
 * Models a PDF form field widget annotation, and nearly every property reads or writes entries of
 * the widget's COS dictionary (cosField): the MK dictionary for colors and rotation, the BS
 * dictionary for border width, style and dash, and the DA default-appearance string for font and
 * text color. Font and text color share the single DA string, so LoadDefaultFont and the TextColor
 * getter parse DA, while the Font and TextColor setters rebuild it through BuildDefaultAppearance
 * and UpdateFontAppearence, each passing along the other's current value. DrawBackground and
 * DrawBorder turn the same properties into fill and stroke operators in an appearance's content
 * stream. Tab order is derived from, and changed by, the widget's position among the page's
 * annotations, and Flatten detaches the widget from its field after the base flattening.
 */
namespace MivaFen.Forms
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Collections.Generic;
	using System.Drawing;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Actions;
	using MivaFen.Annotations;
	using MivaFen.LogicalStructure;
	using MivaFen.Mono;

	/// <summary>
	/// Represents base class for PDF form field widgets.
	/// </summary>
	public class PdfFieldWidget : PdfAnnotation
	{
		//// Section: Public properties.

		#region Public properties

		/// <summary>
		/// Gets the form field of the widget.
		/// </summary>
		public PdfField Field
		{
			get { return field; }
			internal set { field = value; }
		}

		/// <summary>
		/// Gets or sets the action to take when the widget receives input focus.
		/// </summary>
		public PdfAction Focus
		{
			get { return focusAction; }
			set
			{
				focusAction = value;
				// The action is kept in focusAction for the getter and also handed to SetAction
				// under the Fo key, the key LoadSettings reads back from the AA dictionary.
				SetAction(PdfNames.Fo, focusAction);
			}
		}

		/// <summary>
		/// Gets or sets the action to take when the widget loses input focus.
		/// </summary>
		public PdfAction Blur
		{
			get { return blurAction; }
			set
			{
				blurAction = value;
				// Same pattern as Focus, using the Bl key.
				SetAction(PdfNames.Bl, blurAction);
			}
		}

		/// <summary>
		/// Gets or sets the annotation border line color.
		/// </summary>
		public PdfColor BorderColor
		{
			get
			{
				PdfColor result = null;
				// Border color comes from the BC array of the MK dictionary. A missing MK or BC,
				// or an array whose length is not 1, 3 or 4, leaves the result null.
				PdfCosDictionary appearanceCharacteristicsDictionary = cosField[PdfNames.MK] as PdfCosDictionary;
				if (appearanceCharacteristicsDictionary != null)
				{
					PdfCosArray borderColorArray = appearanceCharacteristicsDictionary.GetKeyValueAsArray(PdfNames.BC, null);
					if (borderColorArray != null)
					{
						double[] values = borderColorArray.ToArray();
						switch (values.Length)
						{
							case 1:
								result = new PdfGrayColor(values[0]);
								break;
							case 3:
								// RGB components are scaled to bytes with +0.5 rounding. For
								// example, 0.5 becomes 128.0 and is cast to 128, and 1.0 becomes
								// 255.5 and is cast to 255.
								result = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
								break;
							case 4:
								result = new PdfCmykColor(values[0], values[1], values[2], values[3]);
								break;
						}
					}
				}
				return result;
			}
			set
			{
				if (value != null)
				{
					// Only Gray, RGB and CMYK colors are accepted, which are the three array
					// lengths the getter can decode.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("BorderColor", "Border color should use Gray, RGB or CMYK color space.");
					}
					PdfCosDictionary appearanceCharacteristicsDictionary = cosField[PdfNames.MK] as PdfCosDictionary;
					if (appearanceCharacteristicsDictionary == null)
					{
						appearanceCharacteristicsDictionary = new PdfCosDictionary();
						cosField[PdfNames.MK] = appearanceCharacteristicsDictionary;
					}
					// The array holds the color's ComponentValues and replaces any earlier BC
					// entry. MK is created first if it is absent.
					PdfCosArray borderColorArray = new PdfCosArray(value.ComponentValues);
					appearanceCharacteristicsDictionary[PdfNames.BC] = borderColorArray;
				}
				else
				{
					PdfCosDictionary appearanceCharacteristicsDictionary = cosField[PdfNames.MK] as PdfCosDictionary;
					if (appearanceCharacteristicsDictionary != null)
					{
						// Null clears BC, and MK itself is dropped once its Count reaches zero, so
						// clearing both colors leaves no empty MK behind.
						appearanceCharacteristicsDictionary[PdfNames.BC] = null;
						if (appearanceCharacteristicsDictionary.Count == 0)
						{
							cosField[PdfNames.MK] = null;
						}
					}
				}
				SetModified(true);
			}
		}

		/// <summary>
		/// Gets or sets the border width.
		/// Value is specified in user space units.
		/// </summary>
		public double BorderWidth
		{
			get
			{
				// 1 is returned when the BS dictionary or its W entry is missing, the same width
				// the parameterless constructor writes.
				double result = 1;
				PdfCosDictionary borderStyleDictionary = cosField[PdfNames.BS] as PdfCosDictionary;
				if (borderStyleDictionary != null)
				{
					result = borderStyleDictionary.GetKeyValueAsNumber(PdfNames.W, 1);
				}
				return result;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("BorderWidth");
				}
				// Comparing with the getter skips the write when nothing changes. With no BS
				// dictionary, setting 1 therefore creates nothing and does not mark the widget
				// modified.
				if (value != BorderWidth)
				{
					PdfCosDictionary borderStyleDictionary = cosField[PdfNames.BS] as PdfCosDictionary;
					if (borderStyleDictionary == null)
					{
						borderStyleDictionary = new PdfCosDictionary();
						cosField[PdfNames.BS] = borderStyleDictionary;
						// A newly created BS dictionary gets the S style, so the width never sits
						// there without a style.
						borderStyleDictionary[PdfNames.S] = PdfNames.S;
					}
					borderStyleDictionary[PdfNames.W] = new PdfCosNumber(value);
					SetModified(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the style of the widget's border.
		/// </summary>
		public PdfAnnotationBorderStyle BorderStyle
		{
			get
			{
				PdfAnnotationBorderStyle result = PdfAnnotationBorderStyle.Solid;
				PdfCosDictionary borderStyleDictionary = cosAnnotation[PdfNames.BS] as PdfCosDictionary;
				if (borderStyleDictionary != null)
				{
					string style = borderStyleDictionary.GetKeyValueAsString(PdfNames.S, "");
					switch (style)
					{
						case "S":
							result = PdfAnnotationBorderStyle.Solid;
							break;
						case "D":
							result = PdfAnnotationBorderStyle.Dashed;
							break;
						case "B":
							result = PdfAnnotationBorderStyle.Beveled;
							break;
						case "I":
							result = PdfAnnotationBorderStyle.Inset;
							break;
						case "U":
							result = PdfAnnotationBorderStyle.Underline;
							break;
					}
				}
				return result;
			}
			set
			{
				// Style starts as S, so an enum value not listed below is written as solid.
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
				// Only the S entry is replaced. The widget is marked modified on every set, even
				// when the style does not change.
				PdfCosDictionary borderStyleDictionary = cosAnnotation[PdfNames.BS] as PdfCosDictionary;
				if (borderStyleDictionary == null)
				{
					borderStyleDictionary = new PdfCosDictionary();
					cosField[PdfNames.BS] = borderStyleDictionary;
				}
				borderStyleDictionary[PdfNames.S] = new PdfCosName(style);
				SetModified(true);
			}
		}

		/// <summary>
		/// Gets or sets the dash pattern that shall be used in drawing a dashed border.
		/// Value is specified in user space units.
		/// </summary>
		public double[] BorderDashPattern
		{
			get
			{
				double[] borderDashPattern = null;
				PdfCosDictionary borderStyleDictionary = cosAnnotation[PdfNames.BS] as PdfCosDictionary;
				if (borderStyleDictionary != null)
				{
					// Returns the numbers of the D entry, or null when BS or D is missing.
					PdfCosArray borderDashPatternArray = borderStyleDictionary[PdfNames.D] as PdfCosArray;
					if (borderDashPatternArray != null)
					{
						borderDashPattern = borderDashPatternArray.ToArray();
					}
				}
				return borderDashPattern;
			}
			set
			{
				PdfCosDictionary borderStyleDictionary = cosAnnotation[PdfNames.BS] as PdfCosDictionary;
				if (borderStyleDictionary == null)
				{
					borderStyleDictionary = new PdfCosDictionary();
					cosField[PdfNames.BS] = borderStyleDictionary;
				}
				if (value != null)
				{
					// A non-null pattern replaces D, and null removes the key, after which
					// DrawBorder falls back to its default dash.
					borderStyleDictionary[PdfNames.D] = new PdfCosArray(value);
				}
				else
				{
					borderStyleDictionary.RemoveKey(PdfNames.D);
				}
			}
		}

		/// <summary>
		/// Gets or sets the annotation background color.
		/// </summary>
		public PdfColor BackgroundColor
		{
			get
			{
				PdfColor result = null;
				// Same decoding as BorderColor, but read from the BG entry of MK.
				PdfCosDictionary appearanceCharacteristicsDictionary = cosField[PdfNames.MK] as PdfCosDictionary;
				if (appearanceCharacteristicsDictionary != null)
				{
					PdfCosArray backgroundColorArary = appearanceCharacteristicsDictionary.GetKeyValueAsArray(PdfNames.BG, null);
					if (backgroundColorArary != null)
					{
						double[] values = backgroundColorArary.ToArray();
						switch (values.Length)
						{
							case 1:
								result = new PdfGrayColor(values[0]);
								break;
							case 3:
								result = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
								break;
							case 4:
								result = new PdfCmykColor(values[0], values[1], values[2], values[3]);
								break;
						}
					}
				}
				return result;
			}
			set
			{
				if (value != null)
				{
					// Same color-space check and MK handling as BorderColor, with the components
					// stored under BG.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("BackgroundColor", "Border color should use Gray, RGB or CMYK color space.");
					}
					PdfCosDictionary appearanceCharacteristicsDictionary = cosField[PdfNames.MK] as PdfCosDictionary;
					if (appearanceCharacteristicsDictionary == null)
					{
						appearanceCharacteristicsDictionary = new PdfCosDictionary();
						cosField[PdfNames.MK] = appearanceCharacteristicsDictionary;
					}
					PdfCosArray backgroundColorArary = new PdfCosArray(value.ComponentValues);
					appearanceCharacteristicsDictionary[PdfNames.BG] = backgroundColorArary;
				}
				else
				{
					PdfCosDictionary appearanceCharacteristicsDictionary = cosField[PdfNames.MK] as PdfCosDictionary;
					if (appearanceCharacteristicsDictionary != null)
					{
						appearanceCharacteristicsDictionary[PdfNames.BG] = null;
						if (appearanceCharacteristicsDictionary.Count == 0)
						{
							cosField[PdfNames.MK] = null;
						}
					}
				}
				SetModified(true);
			}
		}

		/// <summary>
		/// Gets or sets text color.
		/// </summary>
		public PdfColor TextColor
		{
			get
			{
				PdfColor result = null;
				// The DA string comes from FieldInheritance.GetDefaultAppearance, and an empty
				// string yields null.
				string dAValue = FieldInheritance.GetDefaultAppearance(cosField);
				if (dAValue != "")
				{
					string[] dAValues = dAValue.Split(new char[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
					// Tokens are scanned from the end, so the last color operator in DA wins, and
					// its operands are the tokens just before it. For example, "/Helv 12 Tf 0 0 1
					// rg" gives r 0, g 0, b 1, read as RGB 0, 0, 255.
					for (int i = dAValues.Length - 1; i >= 0; i--)
					{
						if (dAValues[i] == "g")
						{
							result = new PdfGrayColor(double.Parse(dAValues[i - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture));
							break;
						}
						else if (dAValues[i] == "rg")
						{
							double b = double.Parse(dAValues[i - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
							double g = double.Parse(dAValues[i - 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
							double r = double.Parse(dAValues[i - 3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
							result = new PdfRgbColor((byte)(r * 255 + 0.5), (byte)(g * 255 + 0.5), (byte)(b * 255 + 0.5));
							break;
						}
						else if (dAValues[i] == "k")
						{
							double k = double.Parse(dAValues[i - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
							double y = double.Parse(dAValues[i - 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
							double m = double.Parse(dAValues[i - 3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
							double c = double.Parse(dAValues[i - 4], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
							result = new PdfCmykColor(c, m, y, k);
							break;
						}
						else if (dAValues[i] == "scn")
						{
							List<double> scnValues = new List<double>();
							// For scn, every numeric token directly before the operator is
							// collected, stopping at the first non-number, and the count chooses
							// gray, RGB or CMYK.
							for (int j = i - 1; j >= 0; j--)
							{
								double doubleValue = 0;
								if (!double.TryParse(dAValues[j], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out doubleValue))
								{
									break;
								}
								scnValues.Insert(0, doubleValue);
							}
							switch (scnValues.Count)
							{
								case 1:
									result = new PdfGrayColor(scnValues[0]);
									break;
								case 3:
									result = new PdfRgbColor((byte)(scnValues[0] * 255 + 0.5), (byte)(scnValues[1] * 255 + 0.5), (byte)(scnValues[2] * 255 + 0.5));
									break;
								case 4:
									result = new PdfCmykColor(scnValues[0], scnValues[1], scnValues[2], scnValues[3]);
									break;
							}
							// A count other than 1, 3 or 4 leaves result null, so the outer loop
							// goes on to earlier tokens.
							if (result != null)
							{
								break;
							}
						}
					}
				}
				return result;
			}
			set
			{
				if (value != null)
				{
					// Null passes this check and produces a DA with only the font part.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("TextColor", "Text color should use Gray, RGB or CMYK color space.");
					}
				}
				// The current default font is passed along, so rewriting DA keeps the font
				// operator while replacing the color.
				UpdateFontAppearence(defaultTextFont, value);
				SetModified(true);
			}
		}

		/// <summary>
		/// Gets or sets field widget annotation rotation.
		/// Must be a multiple of 90.
		/// </summary>
		public override int Rotation
		{
			get
			{
				// Rotation is read from the R entry of MK and defaults to 0.
				int rotation = 0;
				PdfCosDictionary appearanceCharacteristicsDictionary = cosField[PdfNames.MK] as PdfCosDictionary;
				if (appearanceCharacteristicsDictionary != null)
				{
					rotation = appearanceCharacteristicsDictionary.GetKeyValueAsInteger(PdfNames.R, 0);
				}
				return rotation;
			}
			set
			{
				// Only the four right-angle values are accepted. For example, 450 or -90 throws
				// instead of being normalized.
				if (value != 0 && value != 90 && value != 180 && value != 270)
				{
					throw new ArgumentOutOfRangeException("Rotation");
				}
				// An equal value is not written and does not mark the widget modified.
				if (value != Rotation)
				{
					PdfCosDictionary appearanceCharacteristicsDictionary = cosField[PdfNames.MK] as PdfCosDictionary;
					if (appearanceCharacteristicsDictionary == null)
					{
						appearanceCharacteristicsDictionary = new PdfCosDictionary();
						cosField[PdfNames.MK] = appearanceCharacteristicsDictionary;
					}
					appearanceCharacteristicsDictionary[PdfNames.R] = new PdfCosNumber(value);
					SetModified(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets widget text font.
		/// </summary>
		public PdfFont Font
		{
			get
			{
				return defaultTextFont;
			}
			set
			{
				defaultTextFont = value;
				// A TrueType font has subsetting turned off before UpdateFontAppearence places its
				// CosFont in the DR font resources.
				if (defaultTextFont is PdfTrueTypeFont)
				{
					((PdfTrueTypeFont)defaultTextFont).EnableFontSubset = false;
				}
				// TextColor is read from the existing DA before DA is rebuilt, so changing the
				// font keeps the current text color.
				UpdateFontAppearence(defaultTextFont, TextColor);
				SetModified(true);
			}
		}

		/// <summary>
		/// Gets or sets the font to use.
		/// </summary>
		public PdfFont AppearanceFont
		{
			get
			{
				return appearanceFont;
			}
			set
			{
				// The value is only stored. Unlike Font, this does not touch DA or DR and does not
				// mark the widget modified.
				appearanceFont = value;
			}
		}

		/// <summary>
		/// Gets or sets widget visibility.
		/// </summary>
		public PdfFieldWidgetVisibility Visibility
		{
			get
			{
				PdfFieldWidgetVisibility visibility = PdfFieldWidgetVisibility.Visible;
				int visibilityKey = 3;

				// Flags are checked in the order Hidden, NoView, Print, so Hidden wins over the
				// others. For example, NoView plus Print gives HiddenPrintable, and a widget with
				// none of the three set is VisibleNonPrintable.
				if (Hidden)
				{
					visibilityKey = 0;
				}
				else if (NoView)
				{
					visibilityKey = 1;
				}
				else if (Print)
				{
					visibilityKey = 3;
				}
				else
				{
					visibilityKey = 2;
				}

				switch (visibilityKey)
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
				// The enum value cast to int becomes the whole F entry, and the widget is not
				// marked modified.
				cosField[PdfNames.F] = new PdfCosNumber((int)value);
			}
		}

		/// <summary>
		/// Gets or sets the tab order of the field in the annotations array of the page.
		/// </summary>
		public int TabOrder
		{
			get
			{
				// Only widget annotations up to and including this one are counted, giving a
				// zero-based index among the page's widgets. For example, Link, Widget, Text, this
				// widget gives 1. Without a page the result is -1.
				int tabOrderValue = -1;
				if (page != null)
				{
					for (int i = 0; i < page.Annotations.Count; i++)
					{
						if (page.Annotations[i].Type == PdfAnnotationType.Widget)
						{
							tabOrderValue++;
						}
						if (object.ReferenceEquals(page.Annotations[i], this))
						{
							break;
						}
					}
				}
				return tabOrderValue;
			}
			set
			{
				// Negative values are clamped to 0.
				if (value < 0)
				{
					value = 0;
				}
				int previousTabOrder = TabOrder;
				if (previousTabOrder != value)
				{
					if (page != null)
					{
						// moveDistance counts widgets still to pass, and pageIndexDistance counts
						// every annotation passed, because MoveAnnotation shifts by position in
						// the full annotation list.
						int moveDistance = value - previousTabOrder;
						int pageIndexDistance = 0;
						int selfPageIndex = page.Annotations.IndexOf(this);
						if (moveDistance < 0)
						{
							// For example, with W0, Link, W1, this (tab order 2) and value 0,
							// moveDistance starts at -2. W1 makes it -1 and Link only moves the
							// offset, so at W0 it reaches 0 with offset -3, and the widget moves
							// to index 0.
							for (int i = selfPageIndex - 1; i >= 0; i--)
							{
								pageIndexDistance--;
								if (page.Annotations[i].Type == PdfAnnotationType.Widget)
								{
									moveDistance++;
								}
								if (moveDistance == 0)
								{
									break;
								}
							}
						}
						else
						{
							// Moving forward mirrors the backward walk. A value past the last
							// widget runs the loop to the end of the list, placing the widget
							// after every later annotation.
							for (int i = selfPageIndex + 1; i < page.Annotations.Count; i++)
							{
								pageIndexDistance++;
								if (page.Annotations[i].Type == PdfAnnotationType.Widget)
								{
									moveDistance--;
								}
								if (moveDistance == 0)
								{
									break;
								}
							}
						}
						bool success = page.Annotations.MoveAnnotation(this, pageIndexDistance);
					}
				}
			}
		}

		#endregion

		//// Section: Public methods.

		#region Public methods

		/// <summary>
		/// Flattens the widget into the page content and removes it from its field.
		/// </summary>
		public override void Flatten(PdfStructureElement structureElement)
		{
			// The page is read before the base call and written back to the page field after it,
			// so the removal below runs against the page the widget was on.
			PdfPage widgetPage = Page;
			base.Flatten(structureElement);
			page = widgetPage;
			// When this is the field's only widget, the whole field is removed from the page's
			// fields. Otherwise only this widget is detached from the field.
			if (Field.Widgets.Count == 1)
			{
				widgetPage.Fields.Remove(Field);
			}
			else
			{
				Field.Widgets.Remove(this);
			}
			// The page field is cleared last, after the removal has used it.
			page = null;
		}

		#endregion

		//// Section: Protected construct.

		#region Protected construct

		//// Constructor.

		/// <summary>
		/// Initializes a new instance of PdfFieldWidget class.
		/// </summary>
		internal PdfFieldWidget()
		{
			// A new widget starts with a BS dictionary holding solid style and width 1, matching
			// the defaults the BorderStyle and BorderWidth getters report.
			cosField[PdfNames.Subtype] = PdfNames.Widget;
			PdfCosDictionary borderStyleDictionary = new PdfCosDictionary();
			borderStyleDictionary[PdfNames.S] = PdfNames.S;
			borderStyleDictionary[PdfNames.W] = new PdfCosNumber(1);
			cosField[PdfNames.BS] = borderStyleDictionary;
			annotationType = PdfAnnotationType.Widget;
			// hasStandardAppearance is set only in this constructor and not when loading from an
			// existing dictionary.
			hasStandardAppearance = true;
		}

		//// Constructor.

		/// <summary>
		/// Used to create widget from cos widget dictionary.
		/// </summary>
		internal PdfFieldWidget(PdfCosDictionary widgetDictionary, bool loadFromDictionary)
			: base(widgetDictionary, loadFromDictionary)
		{
			// The default font is parsed from DA first, then LoadSettings loads the base settings
			// plus the focus and blur actions.
			annotationType = PdfAnnotationType.Widget;
			LoadDefaultFont();
			LoadSettings();
		}

		#endregion

		//// Section: Protected properties.

		#region Protected properties

		internal override PdfStandardRectangle InternalRectangle
		{
			get
			{
				return base.InternalRectangle;
			}
			set
			{
				// Besides storing the rectangle through the base setter, a change marks the widget
				// modified.
				base.InternalRectangle = value;
				SetModified(true);
			}
		}

		#endregion

		//// Section: Protected fields.

		#region Protected fields

		/// <summary>
		/// Widget field;
		/// </summary>
		protected PdfField field;

		/// <summary>
		/// Action to execute when widget receives input focus.
		/// </summary>
		private PdfAction focusAction;

		/// <summary>
		/// Action to execute when widget loses input focus.
		/// </summary>
		private PdfAction blurAction;

		/// <summary>
		/// Default widget font.
		/// </summary>
		private PdfFont defaultTextFont;

		/// <summary>
		/// The widget appearance font.
		/// </summary>
		protected PdfFont appearanceFont;

		#endregion

		//// Section: Protected methods.

		#region Protected methods

		//// Method.

		internal override void Prepare()
		{
			base.Prepare();
		}

		//// Method.

		/// <summary>
		/// Loads the default text font from the default appearance string.
		/// </summary>
		internal void LoadDefaultFont()
		{
			// Both values stay empty or zero when DA has no Tf operator, and in that case no font
			// is looked up.
			string fontResouceName = "";
			double fontSize = 0;
			string dAValue = FieldInheritance.GetDefaultAppearance(cosField);
			if (dAValue != "")
			{
				// Splitting on '/' as well strips the slash from the resource name, so it is added
				// back below. For example, "/Helv 12 Tf 0 g" gives Helv, 12, Tf, 0, g, and Tf at
				// index 2 yields "/Helv" and size 12.
				string[] dAValues = dAValue.Split(new char[] { ' ', '\r', '\n', '/' }, StringSplitOptions.RemoveEmptyEntries);
				// The scan does not stop at a match, so when DA holds several Tf operators, the
				// values kept come from the one that appears first in the string.
				for (int i = dAValues.Length - 1; i >= 0; i--)
				{
					if (dAValues[i] == "Tf")
					{
						if (i - 2 >= 0)
						{
							fontResouceName = "/" + dAValues[i - 2];
						}
						// A size that does not parse leaves fontSize at 0.
						double.TryParse(dAValues[i - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fontSize);
					}
				}
			}
			if (fontResouceName != "")
			{
				// The name is resolved through FieldInheritance.FindFontResource, and the font is
				// built only when that dictionary is found. The parsed size is then applied to it.
				PdfCosDictionary defaultResourcesFontDictionary = FieldInheritance.FindFontResource(cosField, fontResouceName);
				if (defaultResourcesFontDictionary != null)
				{
					defaultTextFont = PdfFont.GetFont(defaultResourcesFontDictionary);
					if (defaultTextFont != null)
					{
						defaultTextFont.Size = fontSize;
					}
				}
			}
		}

		//// Method.

		/// <summary>
		/// Loads widget settings.
		/// </summary>
		internal override void LoadSettings()
		{
			base.LoadSettings();
			// Focus and blur actions are loaded from the Fo and Bl entries of the AA dictionary,
			// when that dictionary exists.
			PdfCosDictionary additionalActionDictionary = cosField[PdfNames.AA] as PdfCosDictionary;
			if (additionalActionDictionary != null)
			{
				InitAdditionalAction(additionalActionDictionary, PdfNames.Fo, ref focusAction);
				InitAdditionalAction(additionalActionDictionary, PdfNames.Bl, ref blurAction);
			}
		}

		/// <summary>
		/// Builds the DA text as an optional font part followed by an optional color part. Either
		/// part is empty when its argument is null, and both null gives an empty string.
		/// </summary>
		internal virtual string BuildDefaultAppearance(PdfFont font, string fontResourceName, PdfColor color)
		{
			string textFontResource = "";
			if (font != null)
			{
				if (fontResourceName == null)
				{
					fontResourceName = font.ResourceName;
				}
				// A null fontResourceName falls back to the font's ResourceName. The line reads,
				// for example, "<formatted name> 12 Tf" plus CRLF for a 12-point font.
				textFontResource = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} Tf\r\n", PdfNameFormatter.Format(fontResourceName, true), font.Size);
			}

			string nonStrokingColor = "";
			if (color != null)
			{
				// GetComponents fills doubleBuffer and returns how many components it wrote, which
				// chooses the g, rg or k operator. Any other count leaves the color part empty.
				switch (color.GetComponents(doubleBuffer, 0))
				{
					case 1:
						nonStrokingColor = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} g\r\n", doubleBuffer[0]);
						break;
					case 3:
						nonStrokingColor = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2} rg\r\n", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2]);
						break;
					case 4:
						nonStrokingColor = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2} {3} k\r\n", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2], doubleBuffer[3]);
						break;
				}
			}
			return textFontResource + nonStrokingColor;
		}

		internal void UpdateFontAppearence(PdfFont font, PdfColor color)
		{
			// DA is always replaced as a whole string built with the font's own ResourceName.
			string dAValue = BuildDefaultAppearance(font, null, color);
			cosField[PdfNames.DA] = new PdfCosString(dAValue);
			if (font != null)
			{
				// A DR dictionary is created when absent, but only when a font is given. With a
				// null font, DR is left untouched.
				PdfCosDictionary defaultResourcesDictionary = cosField[PdfNames.DR] as PdfCosDictionary;
				if (defaultResourcesDictionary == null)
				{
					defaultResourcesDictionary = new PdfCosDictionary();
					cosField[PdfNames.DR] = defaultResourcesDictionary;
				}
				// A fresh Font dictionary containing only this font replaces DR's Font entry, so
				// earlier font resources under DR are no longer listed there.
				PdfCosDictionary defaultResourcesFontDictionary = new PdfCosDictionary();
				defaultResourcesFontDictionary[font.ResourceName] = font.CosFont;
				defaultResourcesDictionary[PdfNames.Font] = defaultResourcesFontDictionary;
			}
		}

		internal virtual void DrawBackground(PdfAnnotationAppearance appearance)
		{
			// Nothing is drawn when there is no background color.
			PdfColor backgroundColor = BackgroundColor;
			if (backgroundColor != null)
			{
				double width = appearance.Width;
				double height = appearance.Height;
				// The path covers the whole appearance box from the origin to Width by Height.
				StreamWrapper.MoveTo(appearance.Graphics.ContentStream.InternalStream, 0, 0);
				StreamWrapper.LineTo(appearance.Graphics.ContentStream.InternalStream, width, 0);
				StreamWrapper.LineTo(appearance.Graphics.ContentStream.InternalStream, width, height);
				StreamWrapper.LineTo(appearance.Graphics.ContentStream.InternalStream, 0, height);
				StreamWrapper.ClosePath(appearance.Graphics.ContentStream.InternalStream);
				// The fill color space is set by resource name before the components, which are
				// taken from doubleBuffer with the count GetComponents returns.
				StreamWrapper.SetFillColorSpace(appearance.Graphics.ContentStream.InternalStream, backgroundColor.ColorSpace.ResourceName);
				int numberOfComponents = backgroundColor.GetComponents(doubleBuffer, 0);
				StreamWrapper.SetFillColor(appearance.Graphics.ContentStream.InternalStream, backgroundColor.ColorSpace, doubleBuffer, 0, numberOfComponents);
				StreamWrapper.FillPath(appearance.Graphics.ContentStream.InternalStream);
			}
		}

		internal virtual double[] DrawBorder(PdfAnnotationAppearance appearance, bool flag)
		{
			// All four returned values stay 0 unless a border is actually stroked.
			double padding = 0;
			double borderText = 0;
			double paddingText = 0;
			double lastPadding = 0;
			PdfColor borderColor = BorderColor;
			double borderWidth = BorderWidth;
			PdfAnnotationBorderStyle borderStyle = BorderStyle;
			double[] borderDashPattern = BorderDashPattern;
			if (borderColor != null)
			{
				// A null border color or a zero width skips stroking entirely, so a width alone
				// draws nothing.
				if (borderWidth > 0)
				{
					int numberOfComponents = borderColor.GetComponents(doubleBuffer, 0);
					ContentWriter.WriteColorComponents(appearance.Graphics.ContentStream.InternalStream, doubleBuffer, 0, numberOfComponents, true);
					ContentWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, new double[] { borderWidth });
					ContentWriter.WriteOperator(appearance.Graphics.ContentStream.InternalStream, PdfOperators.w);
					if (borderStyle == PdfAnnotationBorderStyle.Dashed)
					{
						if (borderDashPattern == null)
						{
							// Without a stored pattern, dashes and gaps are three times the width.
							// For example, width 2 writes "[6 6] 0 d".
							borderDashPattern = new double[] { 3 * borderWidth, 3 * borderWidth };
						}
						ContentWriter.WriteOperator(appearance.Graphics.ContentStream.InternalStream, PdfOperators.L_BRACKET);
						ContentWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, borderDashPattern);
						ContentWriter.WriteOperator(appearance.Graphics.ContentStream.InternalStream, PdfOperators.R_BRACKET);
						ContentWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, new double[] { 0 });
						ContentWriter.WriteOperator(appearance.Graphics.ContentStream.InternalStream, PdfOperators.d);
					}
					// The rectangle is inset by half the width so the stroke stays inside the box.
					// For example, width 2 on a 100 by 20 box strokes a rectangle at 1,1 sized 98
					// by 18.
					StreamWrapper.AppendRectangle(appearance.Graphics.ContentStream.InternalStream, borderWidth / 2, borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth, 0);
					ContentWriter.WriteOperator(appearance.Graphics.ContentStream.InternalStream, PdfOperators.S);
					borderText = borderWidth;
					padding = borderWidth;
					lastPadding = borderWidth;
					paddingText = borderWidth;
				}
			}
			// After a stroked border, all four entries equal the border width, and callers can use
			// them as insets for their content.
			return new double[] { borderText, padding, lastPadding, paddingText };
		}

		#endregion Protected methods
	}
}
