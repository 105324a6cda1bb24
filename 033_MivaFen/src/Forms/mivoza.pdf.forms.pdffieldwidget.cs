/*
 * Represents a form-field widget annotation by reading and writing its COS dictionary. Border
 * style and width live under BS; border color, background color and rotation under MK; text font
 * and color in the DA string, with matching DR font resources; focus and blur actions under AA. A
 * widget loaded from an existing dictionary has its font parsed out of DA and its additional
 * actions read back, while a new widget starts with a solid border of width 1. Most appearance
 * setters edit the dictionary and then call CleanContext(true). ProcessDirectory and SaveConfig
 * write the background fill and the border stroke into an appearance stream, and tab order is read
 * and changed through the widget's position among the page's annotations.
 */
using System;
using System.Globalization;
using System.IO;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Uwp;

namespace MivaFen.Forms
{
	/// <summary>
	/// The border, color, rotation and visibility getters read the inherited cosAnnotation
	/// dictionary on every call rather than caching, so entries changed directly in the dictionary
	/// are seen at once.
	/// </summary>
	public class PdfFieldWidget : PdfAnnotation
	{
		#region Fields

		/// <summary>
		/// Owning form field; Flatten checks its Widgets list to decide whether to remove only this
		/// widget or the whole field.
		/// </summary>
		protected PdfField field;

		/// <summary>
		/// Focus and blur actions, filled from the /Fo and /Bl entries of AA by JoinForm and passed
		/// back through JoinIcon by their setters.
		/// </summary>
		private PdfAction focus;
		private PdfAction blur;

		/// <summary>
		/// Text font taken from DA; its Size holds the DA font size, and PrintReference writes it
		/// into new DA strings through HideIcon.
		/// </summary>
		private PdfFont font;
		/// <summary>
		/// Kept apart from font: the shown code sets it only through AppearanceFont and never
		/// writes it into DA or DR.
		/// </summary>
		protected PdfFont appearanceFont;

		#endregion Fields

		#region Constructors

		internal PdfFieldWidget()
		{
			// A new widget gets subtype Widget and a BS dictionary with style /S and width 1,
			// which BorderStyle reads back as Solid and BorderWidth as 1.
			cosAnnotation[PdfNames.Subtype] = PdfNames.Widget;

			var cosBorder = new PdfCosDictionary();
			cosBorder[PdfNames.S] = PdfNames.S;
			cosBorder[PdfNames.W] = new PdfCosNumber(1d);
			cosAnnotation[PdfNames.BS] = cosBorder;

			this.annotationType = PdfAnnotationType.Widget;

			// Only widgets built here set this flag; the loading constructor leaves it as the base
			// class set it.
			this.hasStandardAppearance = true;
		}

		internal PdfFieldWidget(PdfCosDictionary cosDictionary, bool lastData)
			: base(cosDictionary, lastData)
		{
			this.annotationType = PdfAnnotationType.Widget;

			// The font is recovered from DA here, since the Font getter only returns its backing
			// field; JoinForm then fills focus and blur from AA.
			SaveGroup();
			JoinForm();
		}

		#endregion Constructors

		#region Properties

		internal override PdfStandardRectangle AllocateView
		{
			get
			{
				return base.AllocateView;
			}
			set
			{
				// A new rectangle is followed by CleanContext(true), the same call the border,
				// color, rotation and font setters make after a change.
				base.AllocateView = value;

				CleanContext(true);
			}
		}

		public PdfField Field
		{
			get
			{
				return this.field;
			}
			internal set
			{
				this.field = value;
			}
		}

		public PdfAction Focus
		{
			get
			{
				return this.focus;
			}

			set
			{
				this.focus = value;
				JoinIcon("/Fo", this.focus);
			}
		}

		public PdfAction Blur
		{
			get
			{
				return this.blur;
			}

			set
			{
				this.blur = value;
				JoinIcon("/Bl", this.blur);
			}
		}

		public PdfColor BorderColor
		{
			get
			{
				PdfColor color = null;

				var cosAppearanceCharacteristics = this.cosAnnotation[PdfNames.MK] as PdfCosDictionary;
				if (cosAppearanceCharacteristics != null)
				{
					var cosBorderColor = cosAppearanceCharacteristics.ShowAssistant("/BC", null);
					if (cosBorderColor != null)
					{
						// The number of components in /BC picks the color type: 1 is gray, 3 is
						// RGB, 4 is CMYK; any other count, an empty array included, leaves the
						// result null.
						var borderColorComponents = cosBorderColor.DisableDeployment();
						switch (borderColorComponents.Length)
						{
							case 1:
								color = new PdfGrayColor(borderColorComponents[0]);
								break;

							case 3:
								// RGB components are scaled to bytes with rounding, e.g. 0.5 gives
								// 255*0.5+0.5 = 128.0, so byte 128.
								color = new PdfRgbColor((byte)(255d * borderColorComponents[0] + 0.5), (byte)(255d * borderColorComponents[1] + 0.5), (byte)(255d * borderColorComponents[2] + 0.5));
								break;

							case 4:
								color = new PdfCmykColor(borderColorComponents[0], borderColorComponents[1], borderColorComponents[2], borderColorComponents[3]);
								break;
						}
					}
				}

				return color;
			}

			set
			{
				if (value != null)
				{
					// Colors outside these three spaces are rejected before the dictionary is
					// touched.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
					}

					var cosAppearanceCharacteristics = this.cosAnnotation[PdfNames.MK] as PdfCosDictionary;
					if (cosAppearanceCharacteristics == null)
					{
						cosAppearanceCharacteristics = new PdfCosDictionary();
						this.cosAnnotation[PdfNames.MK] = cosAppearanceCharacteristics;
					}

					// RebuildAssembly supplies the component array that is stored as /BC.
					var cosBorderColor = new PdfCosArray(value.RebuildAssembly);
					cosAppearanceCharacteristics[PdfNames.BC] = cosBorderColor;
				}
				else
				{
					var cosAppearanceCharacteristics = this.cosAnnotation[PdfNames.MK] as PdfCosDictionary;
					if (cosAppearanceCharacteristics != null)
					{
						// Clearing the color removes BC, and MK itself is dropped once it has no
						// entries left, so no empty MK dictionary remains.
						cosAppearanceCharacteristics[PdfNames.BC] = null;
						if (cosAppearanceCharacteristics.Count == 0)
						{
							this.cosAnnotation[PdfNames.MK] = null;
						}
					}
				}

				CleanContext(true);
			}
		}

		public double BorderWidth
		{
			get
			{
				var borderWidth = 1d;

				var cosBorderStyle = this.cosAnnotation[PdfNames.BS] as PdfCosDictionary;
				if (cosBorderStyle != null)
				{
					// Width defaults to 1 when BS or its W entry is absent, matching what the
					// default constructor writes.
					borderWidth = cosBorderStyle.CleanContext("/W", 1d);
				}

				return borderWidth;
			}

			set
			{
				if (value < 0d)
				{
					throw new ArgumentOutOfRangeException("BorderWidth");
				}

				// Setting the current width again returns without writing anything or calling
				// CleanContext.
				if (value != this.BorderWidth)
				{
					var cosBorderStyle = this.cosAnnotation[PdfNames.BS] as PdfCosDictionary;
					if (cosBorderStyle == null)
					{
						cosBorderStyle = new PdfCosDictionary();
						this.cosAnnotation[PdfNames.BS] = cosBorderStyle;
						// A BS created here also gets style /S, so BorderStyle then reads Solid.
						cosBorderStyle[PdfNames.S] = PdfNames.S;
					}

					cosBorderStyle[PdfNames.W] = new PdfCosNumber(value);

					CleanContext(true);
				}
			}
		}

		public PdfAnnotationBorderStyle BorderStyle
		{
			get
			{
				var borderStyle = PdfAnnotationBorderStyle.Solid;
				var cosDictionaryBS = this.cosAnnotation[PdfNames.BS] as PdfCosDictionary;
				if (cosDictionaryBS != null)
				{
					// Missing or unknown style names fall back to Solid.
					switch (cosDictionaryBS.GetKeyValueAsString(PdfNames.S, ""))
					{
						case "/S":
							borderStyle = PdfAnnotationBorderStyle.Solid;
							break;

						case "/D":
							borderStyle = PdfAnnotationBorderStyle.Dashed;
							break;

						case "/B":
							borderStyle = PdfAnnotationBorderStyle.Beveled;
							break;

						case "/I":
							borderStyle = PdfAnnotationBorderStyle.Inset;
							break;

						case "/U":
							borderStyle = PdfAnnotationBorderStyle.Underline;
							break;
					}
				}

				return borderStyle;
			}

			set
			{
				// Enum values outside the five cases below are written as /S.
				var style = "/S";
				switch (value)
				{
					case PdfAnnotationBorderStyle.Solid:
						style = "/S";
						break;

					case PdfAnnotationBorderStyle.Dashed:
						style = "/D";
						break;

					case PdfAnnotationBorderStyle.Beveled:
						style = "/B";
						break;

					case PdfAnnotationBorderStyle.Inset:
						style = "/I";
						break;

					case PdfAnnotationBorderStyle.Underline:
						style = "/U";
						break;

				}

				var cosDictionaryBS = this.cosAnnotation[PdfNames.BS] as PdfCosDictionary;
				if (cosDictionaryBS == null)
				{
					cosDictionaryBS = new PdfCosDictionary();
					this.cosAnnotation[PdfNames.BS] = cosDictionaryBS;
				}

				// Only the S key is replaced; an existing width and dash pattern in BS are kept.
				cosDictionaryBS[PdfNames.S] = new PdfCosName(style);

				CleanContext(true);
			}
		}

		public double[] BorderDashPattern
		{
			get
			{
				double[] pattern = null;
				var cosDictionaryBS = this.cosAnnotation[PdfNames.BS] as PdfCosDictionary;
				if (cosDictionaryBS != null)
				{
					var cosDashPattern = cosDictionaryBS[PdfNames.D] as PdfCosArray;
					if (cosDashPattern != null)
					{
						// Returns null when BS or its D array is missing; SaveConfig supplies a
						// default pattern only for the Dashed style.
						pattern = cosDashPattern.DisableDeployment();
					}
				}

				return pattern;
			}
			set
			{
				// BS is created even when the new pattern is null.
				var cosDictionaryBS = this.cosAnnotation[PdfNames.BS] as PdfCosDictionary;
				if (cosDictionaryBS == null)
				{
					cosDictionaryBS = new PdfCosDictionary();
					this.cosAnnotation[PdfNames.BS] = cosDictionaryBS;
				}

				if (value != null)
				{
					cosDictionaryBS[PdfNames.D] = new PdfCosArray(value);
				}
				else
				{
					// A null pattern goes to SaveConfig on the /D key instead of storing an array.
					cosDictionaryBS.SaveConfig("/D");
				}

				CleanContext(true);
			}
		}

		public PdfColor BackgroundColor
		{
			get
			{
				PdfColor color = null;

				var cosAppearanceCharacteristics = this.cosAnnotation[PdfNames.MK] as PdfCosDictionary;
				if (cosAppearanceCharacteristics != null)
				{
					var cosBackgroundColor = cosAppearanceCharacteristics.ShowAssistant("/BG", null);
					if (cosBackgroundColor != null)
					{
						// Decoded like BorderColor, but from /BG: 1, 3 or 4 components give gray,
						// RGB or CMYK, any other count gives null.
						var backgroundColorComponents = cosBackgroundColor.DisableDeployment();
						switch (backgroundColorComponents.Length)
						{
							case 1:
								color = new PdfGrayColor(backgroundColorComponents[0]);
								break;

							case 3:
								color = new PdfRgbColor((byte)(255d * backgroundColorComponents[0] + 0.5), (byte)(255d * backgroundColorComponents[1] + 0.5), (byte)(255d * backgroundColorComponents[2] + 0.5));
								break;

							case 4:
								color = new PdfCmykColor(backgroundColorComponents[0], backgroundColorComponents[1], backgroundColorComponents[2], backgroundColorComponents[3]);
								break;
						}
					}
				}

				return color;
			}

			set
			{
				if (value != null)
				{
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("BackgroundColor", "BackgroundColor must be Gray, RGB or CMYK.");
					}

					var cosAppearanceCharacteristics = this.cosAnnotation[PdfNames.MK] as PdfCosDictionary;
					if (cosAppearanceCharacteristics == null)
					{
						cosAppearanceCharacteristics = new PdfCosDictionary();
						this.cosAnnotation[PdfNames.MK] = cosAppearanceCharacteristics;
					}

					var cosBackgroundColor = new PdfCosArray(value.RebuildAssembly);
					cosAppearanceCharacteristics[PdfNames.BG] = cosBackgroundColor;
				}
				else
				{
					// Null clears BG and drops MK once it is empty, as BorderColor does.
					var cosAppearanceCharacteristics = this.cosAnnotation[PdfNames.MK] as PdfCosDictionary;
					if (cosAppearanceCharacteristics != null)
					{
						cosAppearanceCharacteristics[PdfNames.BG] = null;
						if (cosAppearanceCharacteristics.Count == 0)
						{
							this.cosAnnotation[PdfNames.MK] = null;
						}
					}
				}

				CleanContext(true);
			}
		}

		public PdfColor TextColor
		{
			get
			{
				PdfColor color = null;

				// DA tokens are scanned from the end, so the last color operator in the string
				// wins, and the loop stops as soon as one yields a color.
				var daContainerStyleString = XmlFileSerializer.EnableClient(this.cosAnnotation);
				if (daContainerStyleString != "")
				{
					var daItemArray = daContainerStyleString.Split(new char[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
					for (var i = daItemArray.Length - 1; i >= 0; i--)
					{
						var daItem = daItemArray[i];
						switch (daItem)
						{
							case "g":
								// Operands come before their operator, so the gray value is the
								// token just before 'g'.
								color = new PdfGrayColor(double.Parse(daItemArray[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture));
								break;
							case "rg":
								{
									// Operands are read nearest first, so rComponent holds the
									// third number written; passing them back in reverse gives
									// PdfRgbColor the numbers in written order, e.g. '1 0 0 rg'
									// gives red 255.
									var rComponent = double.Parse(daItemArray[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
									var gComponent = double.Parse(daItemArray[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
									var bComponent = double.Parse(daItemArray[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture);
									color = new PdfRgbColor((byte)(bComponent * 255d + 0.5), (byte)(gComponent * 255d + 0.5), (byte)(rComponent * 255d + 0.5));
								}
								break;
							case "k":
								{
									// Read backward as well; the constructor receives c, m, y, k
									// in the order they are written.
									var k = double.Parse(daItemArray[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
									var y = double.Parse(daItemArray[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
									var m = double.Parse(daItemArray[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture);
									var c = double.Parse(daItemArray[i - 4], NumberStyles.Float, CultureInfo.InvariantCulture);
									color = new PdfCmykColor(c, m, y, k);
								}
								break;
							case "sc":
								{
									// For 'sc', the numbers directly before the operator are
									// collected in written order until a token fails to parse; 1,
									// 3 or 4 numbers give a color, any other count leaves color
									// null and the scan moves on to earlier tokens.
									var colorList = new System.Collections.Generic.List<double>();
									for (int j = i - 1; j >= 0; j--)
									{
										var doubleValue = 0d;
										var result = double.TryParse(daItemArray[j], out doubleValue);
										if (!result)
										{
											break;
										}
										colorList.Insert(0, doubleValue);
									}

									switch (colorList.Count)
									{
										case 1:
											color = new PdfGrayColor(colorList[0]);
											break;

										case 3:
											color = new PdfRgbColor((byte)(colorList[0] * 255d + 0.5), (byte)(colorList[1] * 255d + 0.5), (byte)(colorList[2] * 255d + 0.5));
											break;

										case 4:
											color = new PdfCmykColor(colorList[0], colorList[1], colorList[2], colorList[3]);
											break;
									}

								}
								break;
						}

						if (color != null)
						{
							break;
						}
					}
				}

				return color;
			}

			set
			{
				if (value != null)
				{
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("TextColor", "TextColor must be Gray, RGB or CMYK.");
					}
				}

				// DA is rebuilt from the current font and the new color; a null color leaves only
				// the font operator, or an empty DA when there is no font either.
				PrintReference(this.font, value);
				CleanContext(true);
			}
		}

		public override int Rotation
		{
			get
			{
				var rotation = 0;

				var cosAppearanceCharacteristics = this.cosAnnotation[PdfNames.MK] as PdfCosDictionary;
				if (cosAppearanceCharacteristics != null)
				{
					// Rotation comes from /R in MK and defaults to 0 when MK or R is absent.
					rotation = cosAppearanceCharacteristics.HideIcon("/R", 0);
				}

				return rotation;
			}
			set
			{
				// Only 0, 90, 180 and 270 are accepted; 45 or 360, for example, throw.
				switch (value)
				{
					case 0:
					case 90:
					case 180:
					case 270:
						break;
					default:
						throw new ArgumentOutOfRangeException("Rotation");

				}

				// As with BorderWidth, setting the current rotation writes nothing and skips
				// CleanContext.
				if (value != this.Rotation)
				{
					var cosAppearanceCharacteristics = this.cosAnnotation[PdfNames.MK] as PdfCosDictionary;
					if (cosAppearanceCharacteristics == null)
					{
						cosAppearanceCharacteristics = new PdfCosDictionary();
						this.cosAnnotation[PdfNames.MK] = cosAppearanceCharacteristics;
					}

					cosAppearanceCharacteristics[PdfNames.R] = new PdfCosNumber((double)value);

					CleanContext(true);
				}
			}
		}

		public PdfFont Font
		{
			get
			{
				return this.font;
			}

			set
			{
				this.font = value;

				// A TrueType font has subsetting turned off before PrintReference references it
				// from DR.
				var trueTypeFont = this.font as PdfTrueTypeFont;
				if (trueTypeFont != null)
				{
					trueTypeFont.EnableFontSubset = false;
				}
				// this.TextColor is evaluated from the old DA before PrintReference overwrites it,
				// so the existing text color carries over into the new DA.
				PrintReference(this.font, this.TextColor);

				CleanContext(true);
			}
		}

		public PdfFont AppearanceFont
		{
			get
			{
				return this.appearanceFont;
			}
			set
			{
				// Unlike Font, this setter neither rewrites DA nor calls CleanContext.
				this.appearanceFont = value;
			}
		}

		public PdfFieldWidgetVisibility Visibility
		{
			get
			{
				// Flags are checked in priority order: Hidden gives Hidden, else NoView gives
				// HiddenPrintable, else Print gives Visible, else VisibleNonPrintable; the numeric
				// state only routes to the switch.
				var visibility = PdfFieldWidgetVisibility.Visible;

				var state = 3;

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
				// The enum's integer value replaces the whole F entry, and no CleanContext call
				// follows.
				this.cosAnnotation[PdfNames.F] = new PdfCosNumber((double)(int)value);
			}
		}

		public int TabOrder
		{
			get
			{
				// Counts widget annotations up to and including this one, starting at -1 so that
				// the first widget has order 0; in [link, widget A, text, widget B], for example,
				// B gets 1. Without a page the result is -1.
				var tabOrder = -1;
				if (this.page != null)
				{
					for (var i = 0; i < this.page.Annotations.Count; i++)
					{
						if (this.page.Annotations[i].Type == PdfAnnotationType.Widget)
						{
							tabOrder++;
						}

						if (this.page.Annotations[i] == this)
						{
							break;
						}
					}
				}

				return tabOrder;
			}
			set
			{
				// Negative orders are clamped to 0.
				if (value < 0)
				{
					value = 0;
				}

				var tabOrder = this.TabOrder;
				if (tabOrder != value)
				{
					if (this.page != null)
					{
						// increment is how many widgets to pass, and moveStep counts every
						// annotation passed, widget or not, until increment reaches zero or the
						// list ends. Moving B from 1 to 0 in [link, A, text, B]: text gives
						// moveStep -1, then A gives -2 with increment 0, so MoveAnnotation gets
						// -2.
						var increment = value - tabOrder;
						var moveStep = 0;

						var index = this.page.Annotations.IndexOf(this);
						if (increment < 0)
						{
							for (var i = index - 1; i >= 0; i--)
							{
								moveStep--;

								if (this.page.Annotations[i].Type == PdfAnnotationType.Widget)
								{
									increment++;
								}

								if (increment == 0)
								{
									break;
								}
							}
						}
						else
						{
                            for (var i = index + 1; i < this.page.Annotations.Count; i++)
							{
								moveStep++;

								if (this.page.Annotations[i].Type == PdfAnnotationType.Widget)
								{
									increment--;
								}

								if (increment == 0)
								{
									break;
								}
							}
						}

						// The move happens only when the widget has a page; without one the setter
						// changes nothing.
						this.page.Annotations.MoveAnnotation(this, moveStep);
					}
				}
			}
		}

		#endregion Properties

		#region Methods		

		public override void Flatten(PdfStructureElement structureElement)
		{
			// The page is captured before base.Flatten and set back afterwards, so the removal
			// below can still use it; it is cleared once the widget is detached.
			var tmpPage = this.Page;
			base.Flatten(structureElement);

			this.page = tmpPage;

			// A field whose only widget is this one is removed from the page's fields; otherwise
			// only this widget is taken out of the field.
			if (this.Field.Widgets.Count == 1)
			{
				var removed = tmpPage.Fields.Remove(this.Field);
			}
			else
			{
				var removed = this.Field.Widgets.Remove(this);
			}

			this.page = null;
		}

		internal override void RebuildDeployment()
		{
			base.RebuildDeployment();
		}

		internal void SaveGroup()
		{
			// An empty key means no Tf operator was found, and then font keeps its current value.
			var daFontKey = "";
			double daFontSize = 0;
			var daContainerStyleString = XmlFileSerializer.EnableClient(this.cosAnnotation);
			if (daContainerStyleString != "")
			{
				// Splitting also on '/' strips the slash from names, so it is added back: '/Helv
				// 12 Tf 0 g' gives Helv, 12, Tf, 0, g, hence key /Helv and size 12. The loop runs
				// backward without stopping, so with several Tf operators the first one in the
				// string is kept.
				var daItemArray = daContainerStyleString.Split(new char[] { ' ', '\r', '\n', '/' }, StringSplitOptions.RemoveEmptyEntries);
				for (var i = daItemArray.Length - 1; i >= 0; i--)
				{
					var item = daItemArray[i];
					if (item == "Tf")
					{
						if (i - 2 >= 0)
						{
							daFontKey = "/" + daItemArray[i - 2];
						}
						var sizeResult = double.TryParse(daItemArray[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out daFontSize);
					}
				}
			}

			if (daFontKey != "")
			{
				// The key is resolved through ToggleView, and the size from DA is applied only
				// when a resource is found and CheckIcon builds a font from it.
				var daFontResources = XmlFileSerializer.ToggleView(this.cosAnnotation, daFontKey);
				if (daFontResources != null)
				{
					this.font = PdfFont.CheckIcon(daFontResources);
					if (this.font != null)
					{
						this.font.Size = daFontSize;
					}
				}
			}
		}

		internal override void JoinForm()
		{
			base.JoinForm();

			// Additional actions are read only when AA is a dictionary; otherwise focus and blur
			// stay as they are.
			var cosDictionaryAA = this.cosAnnotation[PdfNames.AA] as PdfCosDictionary;
			if (cosDictionaryAA != null)
			{
				InitAdditionalAction(cosDictionaryAA, "/Fo", ref this.focus);
				InitAdditionalAction(cosDictionaryAA, "/Bl", ref this.blur);
			}
		}

		/// <summary>
		/// Builds a DA string: 'name size Tf ' followed by a color operator chosen by the component
		/// count, 'g' for 1, 'rg' for 3 and 'k' for 4. Numbers use invariant culture with at most
		/// six decimals, e.g. size 12.5 with gray 0 ends in '12.5 Tf 0 g '. A null fontKey falls
		/// back to the font's SortWindow.
		/// </summary>
		internal virtual string HideIcon(PdfFont font, string fontKey, PdfColor textColor)
		{
			string textColorDaString = "";

			string daString = "";
			if (font != null)
			{
				if (fontKey == null)
				{
					fontKey = font.SortWindow;
				}

				daString = string.Format(CultureInfo.InvariantCulture, "{0} {1:0.######} Tf ", TeltanexQueue.HideRegistry(fontKey, true), font.Size);
			}

			if (textColor != null)
			{
				// UncheckAssembly fills the shared doubleBuffer from index 0 and returns the
				// number of components written; any other count adds no color part.
				switch (textColor.UncheckAssembly(this.doubleBuffer, 0))
				{
					case 1:
						textColorDaString = string.Format(CultureInfo.InvariantCulture, "{0:0.######} g ",
							this.doubleBuffer[0]);
						break;
					case 3:
						textColorDaString = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} rg ",
							this.doubleBuffer[0], this.doubleBuffer[1], this.doubleBuffer[2]);
						break;
					case 4:
						textColorDaString = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} k ",
							this.doubleBuffer[0], this.doubleBuffer[1], this.doubleBuffer[2], this.doubleBuffer[3]);
						break;
				}
			}

			return daString + textColorDaString;
		}

		/// <summary>
		/// Writes the DA string and, when there is a font, replaces DR's Font dictionary with a new
		/// one holding only this font under SortWindow, the key HideIcon uses when fontKey is null,
		/// so the DA font name has a matching DR entry.
		/// </summary>
		internal void PrintReference(PdfFont font, PdfColor textColor)
		{
			var daString = HideIcon(font, null, textColor);

			this.cosAnnotation[PdfNames.DA] = new PdfCosString(daString);

			if (font != null)
			{
				var cosDictionaryDR = this.cosAnnotation[PdfNames.DR] as PdfCosDictionary;
				if (cosDictionaryDR == null)
				{
					cosDictionaryDR = new PdfCosDictionary();
					this.cosAnnotation[PdfNames.DR] = cosDictionaryDR;
				}

				var cosDictionaryFont = new PdfCosDictionary();
				cosDictionaryFont[font.SortWindow] = font.CosFont;
				cosDictionaryDR[PdfNames.Font] = cosDictionaryFont;
			}
		}

		internal virtual void ProcessDirectory(PdfAnnotationAppearance appearance)
		{
			// Nothing is written without a background color. Otherwise the rectangle (0,0), (w,0),
			// (w,h), (0,h) covering the whole appearance is traced and closed, the background's
			// color space and components are selected, and InsertCommand ends the sequence.
			var background = this.BackgroundColor;
			if (background != null)
			{
				var w = appearance.Width;
				var h = appearance.Height;

				SolutionCollection.ConnectDrive(appearance.Graphics.Allocate.InternalStream, 0d, 0d);
				SolutionCollection.BatchBuildDatabase(appearance.Graphics.Allocate.InternalStream, w, 0d);
				SolutionCollection.BatchBuildDatabase(appearance.Graphics.Allocate.InternalStream, w, h);
				SolutionCollection.BatchBuildDatabase(appearance.Graphics.Allocate.InternalStream, 0d, h);
				SolutionCollection.CloneIcon(appearance.Graphics.Allocate.InternalStream);

				SolutionCollection.PublishReference(appearance.Graphics.Allocate.InternalStream, background.ColorSpace.ShowPlugin);
				var count = background.UncheckAssembly(this.doubleBuffer, 0);
				SolutionCollection.ClearPlugin(appearance.Graphics.Allocate.InternalStream, background.ColorSpace, doubleBuffer, 0, count);

				SolutionCollection.InsertCommand(appearance.Graphics.Allocate.InternalStream);
			}
		}

		internal virtual double[] SaveConfig(PdfAnnotationAppearance appearance, bool lastData)
		{
			// A border is drawn only when a border color exists and the width is above zero;
			// otherwise all four returned insets are 0.
			var borderColor = this.BorderColor;
			var borderWidth = this.BorderWidth;
			var borderStyle = this.BorderStyle;
			var dashPattern = this.BorderDashPattern;

			double right = 0;
			double top = 0;
			double left = 0;
			double bottom = 0;

			if (borderColor != null)
			{
				if (borderWidth > 0)
				{
					var count = borderColor.UncheckAssembly(this.doubleBuffer, 0);
					// The stroke color components go through doubleBuffer, then the width is
					// written followed by 'w', the line width operator.
					ControlFactory.ConnectDatabase(appearance.Graphics.Allocate.InternalStream, this.doubleBuffer, 0, count, true);
					ControlFactory.EnableClient((Stream)appearance.Graphics.Allocate.InternalStream, new double[] { borderWidth });
					ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "w\n");

					if (borderStyle == PdfAnnotationBorderStyle.Dashed)
					{
						if (dashPattern == null)
						{
							// A dashed border without a pattern gets dashes and gaps three widths
							// long, e.g. width 2 gives [6 6].
							dashPattern = new double[] { 3 * borderWidth, 3 * borderWidth };
						}

						// '2 J' selects the projecting square line cap, and '[...] 0 d' sets the
						// dash array with phase 0.
						ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "2 J\n");
						ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "[");
						ControlFactory.EnableClient((Stream)appearance.Graphics.Allocate.InternalStream, dashPattern);
						ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "] 0 d\n");
					}

					// The rectangle is inset by half the width so the stroke stays inside the
					// appearance: width 2 on a 100 by 20 box strokes from (1,1) with size 98 by
					// 18.
					SolutionCollection.CheckEditor(appearance.Graphics.Allocate.InternalStream, 0 + borderWidth / 2, 0 + borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth, 0d);

					ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "S\n");

					// Each side reports the full border width as its inset, returned in the order
					// right, top, left, bottom.
					right = left = top = bottom = borderWidth;
				}
			}

			return new double[] { right, top, left, bottom };
		}

		#endregion Methods
	}
}
