/*
 * Builds and reads the widget dictionary of a push button: appearance streams under AP (normal N,
 * rollover R, down D), caption, icon and layout under MK, alignment in Q and highlight mode in H.
 * Each visual setter writes its dictionary entry and then calls GenerateStandardAppearances(true),
 * which rebuilds only the normal appearance from the current rectangle, rotation, border, caption,
 * font and icon. ToggleOptions goes the other way: it rebuilds the cached appearance and icon
 * objects from streams already in the dictionary. The icon size exists only in memory and decides
 * whether and how large the icon is drawn.
 */
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Win;
using System;
using System.IO;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents interactive form push button widget annotation, which is visual representation of the form field in the document. Single push button field can have from 0 to n push button widget annotations.
	/// </summary>
	public class PdfPushButtonWidget : PdfFieldWidget
	{
		#region Members

		/// <summary>
		/// Cached wrappers for the AP R and D streams; the matching setters keep these fields and
		/// the dictionary entries in step.
		/// </summary>
		private PdfAnnotationAppearance rollover;
		private PdfAnnotationAppearance down;

		private PdfFormXObject icon;
		private PdfSize iconSize;

		#endregion

		#region Ctors

		/// <summary>
		/// Creates PdfPushButtonWidget instance.
		/// </summary>
		public PdfPushButtonWidget()
		{
			// Only widgets created from scratch get the light gray background; the internal
			// constructor keeps whatever the supplied dictionary holds.
			this.BackgroundColor = PdfRgbColor.LightGray;
		}

		/// <summary>
		/// Creates field widget.
		/// </summary>
		internal PdfPushButtonWidget(PdfCosDictionary dictionary, bool createDictionary) : base(dictionary, createDictionary)
		{
		}

		#endregion

		#region Internal methods
		
		/// <summary>
		/// Push button field the widget belongs to.
		/// </summary>
		internal PdfPushButtonField PushButtonField
		{
			get
			{
				// Yields null when the owning field is not a push button field.
				return this.Field as PdfPushButtonField;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Rollover appearance of the widget annotation.
		/// </summary>
		public PdfAnnotationAppearance RolloverAppearance
		{
			get
			{
				return this.rollover;
			}

			set
			{
				// Assigning the same appearance again does nothing, so AP is not touched.
				if (this.rollover != value)
				{
					this.rollover = value;
					PdfCosDictionary cosAP;

					if (this.rollover != null)
					{
						// AP is created on demand so a rollover can be added to a widget that had
						// no appearance dictionary yet.
						cosAP = this.CosDictionary[PdfNames.AP] as PdfCosDictionary;

						if (cosAP == null)
						{
							cosAP = new PdfCosDictionary();
							this.CosDictionary[PdfNames.AP] = cosAP;
						}

						cosAP[PdfNames.R] = this.rollover.ContentStreamContainer;
					}
					else
					{
						cosAP = this.CosDictionary[PdfNames.AP] as PdfCosDictionary;
	
						if (cosAP != null)
						{
							// Clears R; if that leaves AP with no entries, the AP entry itself is
							// cleared so no empty dictionary remains.
							cosAP[PdfNames.R] = null;

							if (cosAP.Count == 0)
							{
								this.CosDictionary[PdfNames.AP] = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Down appearance of the widget annotation.
		/// </summary>
		public PdfAnnotationAppearance DownAppearance
		{
			get
			{
				return this.down;
			}

			set
			{
				// Same pattern as RolloverAppearance, but for the D (down) entry of AP.
				if (this.down != value)
				{
					this.down = value;
					PdfCosDictionary cosAP;

					if (this.down != null)
					{
						cosAP = this.CosDictionary[PdfNames.AP] as PdfCosDictionary;

						if (cosAP == null)
						{
							cosAP = new PdfCosDictionary();
							this.CosDictionary[PdfNames.AP] = cosAP;
						}

						cosAP[PdfNames.D] = this.down.ContentStreamContainer;
					}
					else
					{
						cosAP = this.CosDictionary[PdfNames.AP] as PdfCosDictionary;
	
						if (cosAP != null)
						{
							// Clears D and drops AP once it holds nothing else.
							cosAP[PdfNames.D] = null;

							if (cosAP.Count == 0)
							{
								this.CosDictionary[PdfNames.AP] = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Visual effect to use when the mouse button is pressed down inside the annotation’s active area.
		/// </summary>
		public PdfPushButtonHighlightMode HighlightMode
		{
			get
			{
				PdfPushButtonHighlightMode highlightMode = PdfPushButtonHighlightMode.None;

				// A missing H entry falls back to an empty name, which matches no case and reads
				// as None.
				string m = CosDictionary.GetValue<PdfCosName>(PdfNames.H, "").Value;

				switch (m)
				{
					case "I" : highlightMode = PdfPushButtonHighlightMode.Invert; break;
					case "O" : highlightMode = PdfPushButtonHighlightMode.Outline; break;
					case "P" : highlightMode = PdfPushButtonHighlightMode.Push; break;
				}
				
				return highlightMode;
			}

			set
			{
				// Builds the name from the first letter of the enum member, e.g. Push gives "/P";
				// None gives "/N", which the getter does not match and so reads back as None.
				CosDictionary[PdfNames.H] = new PdfCosName("/" + value.ToString().Substring(0, 1));
			}
		}

		/// <summary>
		/// Button text to be displayed on the push button.
		/// </summary>
		public string Caption
		{
			get
			{
				string caption = "";

				PdfCosDictionary mkDictionary = CosDictionary[PdfNames.MK] as PdfCosDictionary;

				if (mkDictionary != null)
				{
					// Reads MK CA; with no MK dictionary or no CA entry the caption is the empty
					// string.
					caption = mkDictionary.GetValue<PdfCosString>(PdfNames.CA, "");
				}

				return caption;
			}
			set
			{
				// A null or empty caption removes CA, and MK too once it is empty, rather than
				// storing an empty string.
				if (!string.IsNullOrEmpty(value))
				{
					PdfCosDictionary mkDictionary = CosDictionary[PdfNames.MK] as PdfCosDictionary;

					if (mkDictionary == null)
					{
						mkDictionary = new PdfCosDictionary();
						CosDictionary[PdfNames.MK] = mkDictionary;
					}

					mkDictionary[PdfNames.CA] = new PdfCosString(value);
				}
				else
				{
					PdfCosDictionary mkDictionary = CosDictionary[PdfNames.MK] as PdfCosDictionary;
					
					if (mkDictionary != null)
					{
						mkDictionary[PdfNames.CA] = null;

						if (mkDictionary.Count == 0)
						{
							CosDictionary[PdfNames.MK] = null;
						}
					}
				}

				// Unlike the other setters, this regenerates the appearance even when the caption
				// did not change.
				GenerateStandardAppearances(true);
			}
		}

		/// <summary>
		/// Icon to be displayed on the push button. If both a caption and an icon are specified, the icon scale and position are determined by IconLayout.
		/// </summary>
		public PdfFormXObject Icon
		{
			get
			{
				return this.icon;
			}
			set
			{
				if (this.icon != value)
				{
					this.icon = value;

					if (this.icon != null)
					{
						// The icon's own width and height become the draw size only when no size
						// was set or it is 0 by 0, so an explicit IconSize survives swapping
						// icons.
						if (this.iconSize == null || (this.iconSize.Height == 0 && this.iconSize.Width == 0))
						{
							this.iconSize = new PdfSize(this.icon.Width, this.icon.Height);
						}

						PdfCosDictionary mkDictionary = CosDictionary[PdfNames.MK] as PdfCosDictionary;

						if (mkDictionary == null)
						{
							mkDictionary = new PdfCosDictionary();
							CosDictionary[PdfNames.MK] = mkDictionary;
						}

						mkDictionary[PdfNames.I] = value.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary mkDictionary = CosDictionary[PdfNames.MK] as PdfCosDictionary;
					
						if (mkDictionary != null)
						{
							mkDictionary[PdfNames.I] = null;

							if (mkDictionary.Count == 0)
							{
								CosDictionary[PdfNames.MK] = null;
							}
						}
					}

					GenerateStandardAppearances(true);
				}
			}
		}

		/// <summary>
		/// Icon image size.
		/// </summary>
		public PdfSize IconSize
		{
			get
			{
				return this.iconSize;
			}
			set
			{
				// Regenerates only when the size actually changes; the size is used to scale the
				// icon in AppendIconCommand.
				if (this.iconSize != value)
				{
					this.iconSize = value;
					GenerateStandardAppearances(true);
				}
			}
		}

		/// <summary>
		/// How to position the text and icon within the annotation rectangle.
		/// </summary>
		public PdfPushButtonIconLayout IconLayout
		{
			get
			{
				PdfPushButtonIconLayout layout = PdfPushButtonIconLayout.NoIcon;

				PdfCosDictionary mkDictionary = CosDictionary[PdfNames.MK] as PdfCosDictionary;
				if (mkDictionary != null)
				{
					// With no MK the layout is NoIcon; with MK but no TP the stored number 0 is
					// cast to the enum.
					layout = (PdfPushButtonIconLayout)(mkDictionary.GetValue<PdfCosNumber>(PdfNames.TP, 0));
				}

				return layout;
			}
			set
			{
				// Compares against the stored layout, so writing the current value leaves MK and
				// the appearance unchanged.
				if (this.IconLayout != value)
				{
					PdfCosDictionary mkDictionary = CosDictionary[PdfNames.MK] as PdfCosDictionary;

					if (mkDictionary == null)
					{
						mkDictionary = new PdfCosDictionary();
						CosDictionary[PdfNames.MK] = mkDictionary;
					}

					mkDictionary[PdfNames.TP] = new PdfCosNumber((int)value);

					GenerateStandardAppearances(true);
				}
			}
		}

        /// <summary>
        /// Caption and Icon position alignment
        /// </summary>
        public PdfStringHorizontalAlign Align
		{
			get
			{
				// A missing Q entry reads as the number 1 cast to the alignment enum.
				return (PdfStringHorizontalAlign)CosDictionary.GetValue<PdfCosNumber>(PdfNames.Q, 1);
			}
			set
			{
				if (value != this.Align)
				{
					CosDictionary[PdfNames.Q] = new PdfCosNumber((int)value);
					GenerateStandardAppearances(true);
				}
			}
		}

		#endregion
		
		#region Internal methods

		/// <summary>
		/// Rebuilds in-memory objects from a loaded dictionary after the base class has done its
		/// part; iconSize is not restored here.
		/// </summary>
		internal override void ToggleOptions()
		{
			base.ToggleOptions();

			PdfCosDictionary cosAP = this.CosDictionary[PdfNames.AP] as PdfCosDictionary;
			if (cosAP != null)
			{
				// The N stream becomes the normal appearance held in the base field; R and D fill
				// the rollover and down caches.
				PdfCosStream cosDownStream = cosAP[PdfNames.N] as PdfCosStream;
				if (cosDownStream != null)
				{
					this.appearance = new PdfAnnotationAppearance(cosDownStream);
				}

				PdfCosStream cosRolloverStream = cosAP[PdfNames.R] as PdfCosStream;
				if (cosRolloverStream != null)
				{
					this.rollover = new PdfAnnotationAppearance(cosRolloverStream);
				}

				PdfCosStream cosDownRolloverStream = cosAP[PdfNames.D] as PdfCosStream;
				if (cosDownRolloverStream != null)
				{
					this.down = new PdfAnnotationAppearance(cosDownRolloverStream);
				}
			}

			PdfCosDictionary mkDictionary = this.CosDictionary[PdfNames.MK] as PdfCosDictionary;

			if (mkDictionary != null)
			{
				PdfCosStream icon = mkDictionary[PdfNames.I] as PdfCosStream;
				if (icon != null)
				{
					this.icon = new PdfFormXObject(icon);
				}
			}
		}

		internal override void GenerateStandardAppearances(bool force)
		{
			// An empty rectangle leaves the existing appearance and the hasStandardAppearance flag
			// as they were.
			if (this.Rectangle.IsEmpty)
			{
				return;
			}

			PdfStandardRectangle widgetRectangle = this.Rectangle;

			double width = widgetRectangle.Width;
			double height = widgetRectangle.Height;

			// For quarter turns the box is swapped, e.g. a 100 by 20 widget at rotation 90 gets a
			// 20 by 100 appearance, and CalculateMatrix supplies the turn.
			switch (this.Rotation)
			{
				case 90:
				case -270:
				case 270:
				case -90:
					double temp = width;
					width = height;
					height = temp;
					break;
			}

			// Only the normal (Off) appearance is regenerated here; rollover and down streams keep
			// whatever they held.
			this.NormalAppearance = new PdfAnnotationAppearance(width, height);
			this.NormalAppearance.Graphics.Save();

			// The matrix is stored on the stream dictionary, so drawing inside the appearance
			// stays in unrotated coordinates.
			PdfCosArray matrix = this.CalculateMatrix();
			this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

			GeneratePushButtonAppearance(this.appearance, PdfGeneratePushButtonStates.Off);

			this.hasStandardAppearance = true;
		}

		private void GeneratePushButtonAppearance(PdfAnnotationAppearance annotationAppearance, PdfGeneratePushButtonStates state)
		{
			double width = annotationAppearance.Width;
			double height = annotationAppearance.Height;
		
			// The border is drawn first so the caption and icon are painted over it.
			this.CreateAnnotationBorderCommands(annotationAppearance);
			
			// The insets are used as left, bottom, right and top in the clip that follows; the
			// Down state can give different insets.
			double[] collapse = this.CalculateAnnotationBorderWidth(annotationAppearance, state == PdfGeneratePushButtonStates.Down);
			PdfGraphicsProvider.AppendAppearanceText(annotationAppearance.Graphics.InternalStream, collapse[0], collapse[1], width - collapse[0] - collapse[2], height - collapse[1] - collapse[3], 0);

			PdfGraphicsProvider.InsertCloseAppearanceGraphicsStateCommand(annotationAppearance.Graphics.InternalStream);
			
			string caption = this.Caption;

			// For any layout other than IconOnly, a missing font or empty caption ends here with
			// just the border, so no icon is drawn either.
			if (this.IconLayout != PdfPushButtonIconLayout.IconOnly && (this.Font == null || string.IsNullOrEmpty(caption)))
			{
				annotationAppearance.Graphics.CompressAndClose();
				return;
			}

			double textY = 0;
			double textX = 0;
			double textWidth = 0;
			PdfTextAppearanceWrapper textWrapper = null;

			// A separate appearance font, when set, overrides Font for drawing the caption.
			PdfFont appearanceFont = this.appearanceFont != null ? this.appearanceFont : this.Font;

			if (appearanceFont != null)
			{
				if (this.IconLayout != PdfPushButtonIconLayout.IconOnly)
				{
					// Registers the caption's characters with the font before it is written as a
					// resource.
					appearanceFont.AddString(caption);

					PdfCosDictionary resourcesDictionary = annotationAppearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resourcesDictionary == null)
					{
						resourcesDictionary = new PdfCosDictionary();
						annotationAppearance.ContentStreamContainer[PdfNames.Resources] = resourcesDictionary;
					}

					PdfCosDictionary fontResourcesDictionary = resourcesDictionary[PdfNames.Font] as PdfCosDictionary;
					if (fontResourcesDictionary == null)
					{
						fontResourcesDictionary = new PdfCosDictionary();
						resourcesDictionary[PdfNames.Font] = fontResourcesDictionary;
					}

					// The font is listed under its registration name so the default appearance
					// string can refer to it.
					fontResourcesDictionary[appearanceFont.Registration] = appearanceFont.CosFont;

					PdfCosArray procSetArray = new PdfCosArray();
					procSetArray.Add(PdfNames.PDF);
					procSetArray.Add(PdfNames.Text);
					procSetArray.Add(PdfNames.ImageC);
					procSetArray.Add(PdfNames.ImageB);
					procSetArray.Add(PdfNames.ImageI);
					resourcesDictionary[PdfNames.ProcSet] = procSetArray;

					PdfGraphicsProvider.AppendBeginAppearanceText(annotationAppearance.Graphics.InternalStream);

					string defaultAppearanceString = this.CreateDefaultAppearanceString(appearanceFont, null, this.TextColor);

					// A font size of 0 is replaced by 10 and the appearance string rebuilt, so the
					// caption is drawn at a fixed size.
					if (appearanceFont.Size == 0)
					{
						appearanceFont.Size = 10;
						defaultAppearanceString = this.CreateDefaultAppearanceString(appearanceFont, null, this.TextColor);					
					}

					PdfGraphicsProvider.AppendAppearanceText(annotationAppearance.Graphics.InternalStream, defaultAppearanceString);

					// Centres one line vertically, e.g. height 20 and line height 12 give 4; a
					// negative result falls back to 1.
					textY = (height - this.Font.LineHeight) / 2;
					if (textY < 0)
					{
						textY = 1;
					}

					textWrapper = new PdfTextAppearanceWrapper(caption, appearanceFont, this.field.TextDirection);
					textWidth = textWrapper.CalculateWidthP();
					// This starting value is kept only for an alignment not listed below; the four
					// listed cases replace it.
					textX = (width - (collapse[0] + 2) - (collapse[1] + 2) - textWidth) / 2;
					  

					// With width 100, text width 40 and insets of 1: Left gives max(2, 2) = 2,
					// Center gives 30, Right gives 100 - 2 - 1 - 40 = 57.
					switch (this.Align)
					{
						case PdfStringHorizontalAlign.Left:
						case PdfStringHorizontalAlign.Justified:
							textX = Math.Max(collapse[0] * 2, 2);
							break;
						case PdfStringHorizontalAlign.Center:
							textX = (width - textWidth) / 2;
							break;
						case PdfStringHorizontalAlign.Right:
							textX = width - 2 - collapse[2] - textWidth;
							break;
					}
				}
			}

			// The icon is drawn only when both it and a size are set and both dimensions are
			// positive.
			if (this.icon != null && this.iconSize != null)
			{
				if (this.iconSize.Width > 0)
				{
					if (this.iconSize.Height > 0)
					{
						switch (this.IconLayout)
						{
							case PdfPushButtonIconLayout.NoIcon:
								break;
							case PdfPushButtonIconLayout.IconTop:
							{
								string registration = annotationAppearance.AppendResources(this.icon.CosDictionary);
								// The icon is centred horizontally; with height 60, line height 12
								// and icon height 20 it sits at y 14 and the text at 35.
								double imageY = (height - this.Font.LineHeight - this.iconSize.Height) / 2;

								this.AppendIconCommand(annotationAppearance.Graphics.InternalStream, registration, (annotationAppearance.Width - this.iconSize.Width)/2, imageY, this.iconSize.Width, this.iconSize.Height);

								// The text baseline sits 1 point above the top of the icon.
								textY = imageY + this.iconSize.Height + 1;

								break;
							}
							case PdfPushButtonIconLayout.IconBottom:
							{
								string registration = annotationAppearance.AppendResources(this.icon.CosDictionary);
								// With the same numbers the icon sits at y 14 + 12 + 1 = 27 and
								// the text baseline at 15.
								double imageY = (height - this.Font.LineHeight - this.iconSize.Height) / 2 + this.Font.LineHeight + 1;

								this.AppendIconCommand(annotationAppearance.Graphics.InternalStream, registration, (annotationAppearance.Width - this.iconSize.Width)/2, imageY, this.iconSize.Width, this.iconSize.Height);

								textY = imageY - this.Font.LineHeight;

								break;
							}
							case PdfPushButtonIconLayout.IconLeft:
							{
								string registration = annotationAppearance.AppendResources(this.icon.CosDictionary);
								double imageY = (height - this.iconSize.Height)/2;

								// Uses the text position computed above: Left puts the icon at it
								// and moves the text right, Center splits the icon across it,
								// Right places the icon just before the unchanged text.
								switch (this.Align)
								{
									case PdfStringHorizontalAlign.Left:
									case PdfStringHorizontalAlign.Justified:
										this.AppendIconCommand(annotationAppearance.Graphics.InternalStream, registration, textX, imageY, this.iconSize.Width, this.iconSize.Height);
										textX = textX + this.iconSize.Width + 1;
										break;
									case PdfStringHorizontalAlign.Center:
										this.AppendIconCommand(annotationAppearance.Graphics.InternalStream, registration, textX - (this.iconSize.Width / 2), imageY, this.iconSize.Width, this.iconSize.Height);
										textX = textX + (this.iconSize.Width / 2) + 1;
										break;
									case PdfStringHorizontalAlign.Right:
										this.AppendIconCommand(annotationAppearance.Graphics.InternalStream, registration, textX - this.iconSize.Width - 1, imageY, this.iconSize.Width, this.iconSize.Height);
										break;
								}

								break;
							}
							case PdfPushButtonIconLayout.IconRight:
							{
								string registration = annotationAppearance.AppendResources(this.icon.CosDictionary);
								double imageY = (height - this.iconSize.Height)/2;

								switch (this.Align)
								{
									case PdfStringHorizontalAlign.Left:
									case PdfStringHorizontalAlign.Justified:
										// The icon follows the end of the text with a 1 point gap;
										// Center and Right first move the text left by half or all
										// of the icon width.
										this.AppendIconCommand(annotationAppearance.Graphics.InternalStream, registration, textX + textWidth + 1, imageY, this.iconSize.Width, this.iconSize.Height);
										break;
									case PdfStringHorizontalAlign.Center:
										textX -= this.iconSize.Width / 2;
										this.AppendIconCommand(annotationAppearance.Graphics.InternalStream, registration, textX + textWidth + 1, imageY, this.iconSize.Width, this.iconSize.Height);
										break;
									case PdfStringHorizontalAlign.Right:
										textX -= this.iconSize.Width;
										this.AppendIconCommand(annotationAppearance.Graphics.InternalStream, registration, textX + textWidth + 1, imageY, this.iconSize.Width, this.iconSize.Height);
										break;
								}
								break;
							}
							case PdfPushButtonIconLayout.IconOnly:
							case PdfPushButtonIconLayout.IconOverlay:
							{
								string registration = annotationAppearance.AppendResources(this.icon.CosDictionary);

								// Both layouts centre the icon in the appearance box; for
								// IconOverlay the caption is then written over it below.
								this.AppendIconCommand(annotationAppearance.Graphics.InternalStream, registration, (annotationAppearance.Width - this.iconSize.Width)/2, (annotationAppearance.Height - this.iconSize.Height)/2, this.iconSize.Width, this.iconSize.Height);
								break;
							}
						}
					}
				}
			}

			// Reached for non-IconOnly layouts only when a font and a caption were present, so
			// textWrapper was created above.
			if (this.IconLayout != PdfPushButtonIconLayout.IconOnly)
			{
				PdfGraphicsProvider.AppendStartText(annotationAppearance.Graphics.InternalStream, textX, textY);
				bool isIdentity = textWrapper.AnalyzeOnGraphics(annotationAppearance.Graphics.InternalStream, annotationAppearance.Graphics.Matrix, annotationAppearance.Graphics.ClippingRectangle.Width, 0);
				PdfGraphicsProvider.AppendEndText(annotationAppearance.Graphics.InternalStream);
			}

			annotationAppearance.Graphics.CompressAndClose();
		}
		
		/// <summary>
		/// The first matrix moves the origin to left, top; the second scales the form from its own
		/// size, e.g. a 40 by 40 icon with size 20 by 20 is drawn at 0.5.
		/// </summary>
		private void AppendIconCommand(Stream stream, string registration, double left, double top, double width, double height)
		{
			// The save and restore around the drawing keep the translation and scaling from
			// leaking into the caption commands that follow.
			PdfGraphicsProvider.AppendOpenAppearanceGraphicsStateSaveBlock(stream);
			
			PdfGraphicsProvider.AppendMatrix(stream, new double[6] { 1, 0, 0, 1, left, top });
			PdfGraphicsProvider.AppendMatrix(stream, new double[6] { width / this.icon.Width, 0, 0, height / this.icon.Height, 0, 0 });
			PdfGraphicsProvider.AppendDrawObject(stream, registration);

			PdfGraphicsProvider.AppendCloseAppearanceGraphicsStateSaveBlock(stream);
		}

		#endregion
	}
}
