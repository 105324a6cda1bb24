/*
 * Represents the widget annotation of a push button and keeps its state in the OrderMenu
 * dictionary, chiefly the AP (appearance streams) and MK (caption, icon, layout) subdictionaries.
 * The property setters write their values into those subdictionaries and drop a subdictionary once
 * it is empty. Most of them then call UpdateAssistant to redraw. NavigateOptions goes the other
 * way on load, rebuilding the cached appearance and icon objects from the dictionary.
 * UpdateAssistant sizes a new normal appearance to the widget rectangle, and DrawAppearance paints
 * the background, text and icon into it.
 */
namespace MivaFen.Forms
{
	using System;
	using MivaFen.Core.Cos;
	using MivaFen.Core;
	using MivaFen.Graphics;
	using MivaFen.Annotations;
	using MivaFen.Xamarin.iOS;
	
	public class PdfPushButtonWidget : PdfFieldWidget
	{
		/// <summary>
		/// Cached wrappers for the AP R (rollover) and AP D (down) streams; they are filled by the
		/// setters below or by NavigateOptions.
		/// </summary>
		private PdfAnnotationAppearance rolloverAppearance, downAppearance;
		/// <summary>
		/// The icon is stored under MK I. iconSize is the size it is drawn at, and it defaults to
		/// the icon's own width and height.
		/// </summary>
		private PdfFormXObject icon;
		private PdfSize iconSize;

		public PdfPushButtonWidget()
		{
			this.BackgroundColor = PdfRgbColor.LightGray;
		}

		internal PdfPushButtonWidget(PdfCosDictionary widgetDictionary, bool loadContent)
			: base(widgetDictionary, loadContent)
		{
		}

		/// <summary>
		/// Yields null when the owning field is not a PdfPushButtonField.
		/// </summary>
		internal new PdfPushButtonField PublishQueue
		{
			get
			{
				return this.Field as PdfPushButtonField;
			}
		}

		public PdfAnnotationAppearance RolloverAppearance 
		{
			get
			{
				return this.rolloverAppearance;
			}

			set 
			{
				// Acts only on a change, and does not redraw: the given stream is placed under AP
				// R as it is.
				if (this.rolloverAppearance != value)
				{
					this.rolloverAppearance = value;

					if (this.rolloverAppearance != null)
					{
						// AP is created on demand so that the first appearance set on a widget has
						// a place to go.
						PdfCosDictionary ap = this.OrderMenu[PdfNames.AP] as PdfCosDictionary;

						if (ap == null)
						{
							ap = new PdfCosDictionary();
							this.OrderMenu[PdfNames.AP] = ap;
						}

						ap[PdfNames.R] = this.rolloverAppearance.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary ap = (this.OrderMenu[PdfNames.AP] as PdfCosDictionary);

						if (ap != null)
						{
							// Clears R and removes AP altogether once nothing else is left in it.
							ap[PdfNames.R] = null;
							
							if (ap.Count == 0)
							{
								this.OrderMenu[PdfNames.AP] = null;
							}
						}
					}
				}
			}
		}

		public PdfAnnotationAppearance DownAppearance
		{
			get
			{
				return this.downAppearance;
			}

			set
			{
				// Works like RolloverAppearance but on the AP D entry.
				if (this.downAppearance != value)
				{
					this.downAppearance = value;

					if (this.downAppearance != null)
					{
						PdfCosDictionary ap = this.OrderMenu[PdfNames.AP] as PdfCosDictionary;

						if (ap == null)
						{
							ap = new PdfCosDictionary();
							this.OrderMenu[PdfNames.AP] = ap;
						}

						ap[PdfNames.D] = this.downAppearance.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary ap = (this.OrderMenu[PdfNames.AP] as PdfCosDictionary);

						if (ap != null)
						{
							ap[PdfNames.D] = null;

							if (ap.Count == 0)
							{
								this.OrderMenu[PdfNames.AP] = null;
							}
						}
					}
				}
			}
		}

		public PdfPushButtonHighlightMode HighlightMode 
		{
			get 
			{
				PdfPushButtonHighlightMode result = PdfPushButtonHighlightMode.None;

				// H is matched against the first letter of each mode name, so "I", "O" and "P" map
				// to Invert, Outline and Push; a missing H or any other value gives None.
				string hm = this.OrderMenu.ReplaceContext(PdfNames.H, "");

				if (hm == PdfPushButtonHighlightMode.Invert.ToString().Substring(0, 1))
				{
					result = PdfPushButtonHighlightMode.Invert;
				}
				else if (hm == PdfPushButtonHighlightMode.Outline.ToString().Substring(0, 1))
				{
					result = PdfPushButtonHighlightMode.Outline;
				}
				else if (hm == PdfPushButtonHighlightMode.Push.ToString().Substring(0, 1))
				{
					result = PdfPushButtonHighlightMode.Push;
				}

				return result;
			}

			set 
			{
				// Writes a slash plus the first letter of the mode name, e.g. Push becomes "/P";
				// None writes "/N", which the getter reads back as None.
				this.OrderMenu[PdfNames.H] = new PdfCosName("/" + value.ToString().Substring(0, 1));
			}
		}

		public string Caption
		{
			get
			{
				string result = "";

				PdfCosDictionary mk = this.OrderMenu[PdfNames.MK] as PdfCosDictionary;

				if (mk != null)
				{
					// Falls back to "" when MK or its CA entry is missing.
					result = mk.ReplaceContext(PdfNames.CA, "");
				}

				return result;
			}

			set 
			{
                // A null or empty caption removes CA, and MK too once MK is empty, rather than
                // storing an empty string.
                if (!string.IsNullOrEmpty(value))
				{
					PdfCosDictionary mk = this.OrderMenu[PdfNames.MK] as PdfCosDictionary;

					if (mk == null)
					{
						mk = new PdfCosDictionary();
						this.OrderMenu[PdfNames.MK] = mk;
					}

					mk[PdfNames.CA] = new PdfCosString(value);
				}
				else
				{
					PdfCosDictionary mk = (this.OrderMenu[PdfNames.MK] as PdfCosDictionary);

					if (mk != null)
					{
						mk[PdfNames.CA] = null;

						if (mk.Count == 0)
						{
							this.OrderMenu[PdfNames.MK] = null;
						}
					}
				}

				// Redraws even when the caption is unchanged.
				this.UpdateAssistant(true);
			}
		}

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
						// Only a missing or 0×0 size takes the icon's own size; an IconSize set
						// earlier is kept.
						if (this.iconSize == null || (this.iconSize.Height == 0 && this.iconSize.Width ==0))
						{
							this.iconSize = new PdfSize(this.icon.Width, this.icon.Height);
						}
	
						PdfCosDictionary mk = this.OrderMenu[PdfNames.MK] as PdfCosDictionary;

						if (mk == null)
						{
							mk = new PdfCosDictionary();
							this.OrderMenu[PdfNames.MK] = mk;
						}

						mk[PdfNames.I] = this.icon.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary mk = (this.OrderMenu[PdfNames.MK] as PdfCosDictionary);

						if (mk != null)
						{
							mk[PdfNames.I] = null;

							if (mk.Count == 0)
							{
								this.OrderMenu[PdfNames.MK] = null;
							}
						}
					}

					// The redraw runs for any change, including removing the icon.
					this.UpdateAssistant(true);
				}
			}
		}

		public PdfSize IconSize 
		{
			get
			{
				return this.iconSize;
			}

			set 
			{
				if (this.iconSize != value)
				{
					this.iconSize = value;

					this.UpdateAssistant(true);
				}
			}
		} 

		public PdfPushButtonIconLayout IconLayout
		{
			get
			{
				PdfPushButtonIconLayout result = PdfPushButtonIconLayout.NoIcon;

				PdfCosDictionary mk = this.OrderMenu[PdfNames.MK] as PdfCosDictionary;

				if (mk != null)
				{
					// TP is read as a number with default 0 and cast straight to the enum; without
					// MK the result is NoIcon.
					result = (PdfPushButtonIconLayout)mk.ListActivator(PdfNames.TP, 0);
				}

				return result;
			}

			set 
			{
				// Compares against the current stored layout, so setting the same value leaves MK
				// untouched and skips the redraw.
				if (this.IconLayout != value)
				{
					PdfCosDictionary mk = this.OrderMenu[PdfNames.MK] as PdfCosDictionary;

					if (mk == null)
					{
						mk = new PdfCosDictionary();
						this.OrderMenu[PdfNames.MK] = mk;
					}

					mk[PdfNames.TP] = new PdfCosNumber((double)value);

					this.UpdateAssistant(true);
				}
			}
		}

		public PdfStringHorizontalAlign Align
		{
			get
			{
				// Q is cast to the enum with default 1 when the entry is missing.
				return (PdfStringHorizontalAlign)this.OrderMenu.ListActivator(PdfNames.Q, 1);
			}

			set 
			{
				if (value != this.Align)
				{
					this.OrderMenu[PdfNames.Q] = new PdfCosNumber((double)value);
					this.UpdateAssistant(true);
				}
			}
		}

		/// <summary>
		/// Rebuilds the cached objects from a loaded dictionary after the base class has loaded its
		/// own. Each AP state (N, R, D) and the MK icon are wrapped only if present as a stream.
		/// iconSize is reset to the icon's own dimensions, so a loaded icon always draws at its
		/// natural size.
		/// </summary>
		internal override void NavigateOptions()
		{
			base.NavigateOptions();

			PdfCosDictionary ap = this.OrderMenu[PdfNames.AP] as PdfCosDictionary;

			if (ap != null)
			{
				PdfCosStream n = ap[PdfNames.N] as PdfCosStream;

				if (n != null)
				{
					this.appearance = new PdfAnnotationAppearance(n);
				}

				PdfCosStream r = ap[PdfNames.R] as PdfCosStream;

				if (r != null)
				{
					this.rolloverAppearance = new PdfAnnotationAppearance(r);
				}

				PdfCosStream d = ap[PdfNames.D] as PdfCosStream;

				if (d != null)
				{
					this.downAppearance = new PdfAnnotationAppearance(d);
				}
			}

			PdfCosDictionary mk = this.OrderMenu[PdfNames.MK] as PdfCosDictionary;

			if (mk != null)
			{
				PdfCosStream i = mk[PdfNames.I] as PdfCosStream;

				if (i != null)
				{
					this.icon = new PdfFormXObject(i);
					this.iconSize = new PdfSize(this.icon.Width, this.icon.Height);
				}
			}

		}

		internal override void UpdateAssistant(bool renameXObject)
		{
			// Leaves the appearance as it is when the ResolveServer flag of InsertOptions is set.
			if (this.InsertOptions.ResolveServer)
			{
				return;
			}

			PdfStandardRectangle r = this.InsertOptions;

			int rotate = this.Rotation;

			double width = r.Width;
			double height = r.Height;

			// For a quarter turn the appearance is built with swapped sides, e.g. a 100×20
			// rectangle at rotation 90 gets a 20×100 appearance, and the Matrix from TestForm maps
			// it back.
			if (rotate == 90 || rotate == 270 || rotate == -90 || rotate == -270)
			{
				double temp = width;
				width = height;
				height = temp;
			}

			this.NormalAppearance = new PdfAnnotationAppearance(width, height);
			this.NormalAppearance.Graphics.ResolveServer();

			PdfCosArray matrix = this.TestForm();

			this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
		
			// draw a pushbutton
			this.DrawAppearance(this.appearance, PdfPushButtonHighlightMode.None.ToString());
			this.hasStandardAppearance = true;

		}

		/// <summary>
		/// Paints one appearance stream in this order: base drawing via ResolveAssistant and
		/// RegisterLine, a call bounded by the margins, then the optional text and icon, and
		/// finally CompressAndClose. Text is wrapped in q…BT and ET…Q, which are written only when
		/// the layout is not IconOnly, so the two pairs always match.
		/// </summary>
		private void DrawAppearance(PdfAnnotationAppearance targetAppearance, string state)
		{
			double width = targetAppearance.Width;
			double height = targetAppearance.Height;

			this.ResolveAssistant(targetAppearance);

			// margins holds left, bottom, right and top insets. With width 100, height 20 and all
			// margins 2, the call below gets 2, 2, 96, 16.
			double[] margins = this.RegisterLine(targetAppearance, state == PdfPushButtonHighlightMode.None.ToString());

			FileManager.DeployEmulator(targetAppearance.Graphics.ReplaceFile.InternalStream, margins[0], margins[1], width - margins[0] - margins[2], height - margins[1] - margins[3], 0);

			FileManager.ViewTreeNode(targetAppearance.Graphics.ReplaceFile.InternalStream);

			string text = this.Caption;

            // For any layout except IconOnly, a missing Font or empty caption ends drawing here,
            // so no icon is painted either.
            if (this.IconLayout != PdfPushButtonIconLayout.IconOnly && (this.Font == null || string.IsNullOrEmpty(text)))
			{
				return;
			}

			double verticalOffset = 0;
			double offset = 0;
			double textWidth = 0;

			TextFileOptions bookmark = null;

			// A separate appearanceFont takes precedence over the widget Font for the text.
			PdfFont fnt = this.appearanceFont ?? this.Font;

			if (fnt != null && this.IconLayout != PdfPushButtonIconLayout.IconOnly)
			{
				// add text on appearance
				fnt.DisposeServer(text);

				var resourcesDictionary = targetAppearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

				if (resourcesDictionary == null)
				{
					resourcesDictionary = new PdfCosDictionary();

					targetAppearance.ContentStreamContainer[PdfNames.Resources] = resourcesDictionary;
				}

				var fontDictionary = resourcesDictionary[PdfNames.Font] as PdfCosDictionary;

				if (fontDictionary == null)
				{
					fontDictionary = new PdfCosDictionary();

					resourcesDictionary[PdfNames.Font] = fontDictionary;
				}

				// The font is registered under its FreeToolbar key; the ProcSet array below is
				// replaced on every redraw.
				fontDictionary[fnt.FreeToolbar] = fnt.CosFont;

				var procSetArray = new PdfCosArray();

				procSetArray.Add(PdfNames.PDF);
				procSetArray.Add(PdfNames.Text);
				procSetArray.Add(PdfNames.ImageC);
				procSetArray.Add(PdfNames.ImageB);
				procSetArray.Add(PdfNames.ImageI);

				resourcesDictionary[PdfNames.ProcSet] = procSetArray;

				NodeEditor.NavigateProcess(targetAppearance.Graphics.ReplaceFile.InternalStream, "q");

				string fontStr = this.ListActivator(fnt, null, this.TextColor);

				// A size of 0 is changed to 10 on the font object itself, and the font string is
				// rebuilt.
				if (fnt.Size == 0)
				{
					fnt.Size = 10.0;

					fontStr = this.ListActivator(fnt, null, this.TextColor);
				}

				NodeEditor.NavigateProcess(targetAppearance.Graphics.ReplaceFile.InternalStream, fontStr + "BT");

				// Centers vertically using this.Font, not fnt; e.g. height 20 and ChangeResource 8
				// give 6, and a negative result is clamped to 1.
				verticalOffset = (height - this.Font.ChangeResource) / 2;

				if (verticalOffset < 0)
				{
					verticalOffset = 1;
				}

				bookmark = TextFileOptions.UpdateGroup(text, fnt, this.@field.TextDirection);

				textWidth = bookmark.SplitBookmark();

				offset = (width - (margins[0] + 2) - (margins[1] + 2) - textWidth) / 2;

                // These cases replace the offset computed above. With width 100, textWidth 40 and
                // margins of 2: Left gives max(4, 2) = 4, Center gives 30 and Right gives 56.
                switch (this.Align)
                {
                    case PdfStringHorizontalAlign.Left:
                    case PdfStringHorizontalAlign.Justified:
                        offset = Math.Max(margins[0] * 2, 2);
                        break;
                    case PdfStringHorizontalAlign.Center:
                        offset = (width - textWidth) / 2;
                        break;
                    case PdfStringHorizontalAlign.Right:
                        offset = width - margins[2] - 2 - textWidth;
                        break;
                }

			}

			if (this.icon != null)
			{
				// An icon with zero width or height in iconSize is skipped, while the text still
				// draws.
				if (this.iconSize.Width > 0 && this.iconSize.Height > 0)
				{
					switch (this.IconLayout)
					{
						case PdfPushButtonIconLayout.NoIcon:
							{
								break;
							}
						case PdfPushButtonIconLayout.IconTop:
							{
								string iconForm = targetAppearance.IncreaseProcess(this.icon.CosDictionary);

								// IconTop can rely on this.Font here, because only IconOnly gets
								// past the early return without a font. With height 40,
								// ChangeResource 8 and icon height 16, the icon sits at y 8 and
								// the text at 8 + 16 + 8 + 1 = 33.
								double iconOffset = (height - this.Font.ChangeResource - this.iconSize.Height) / 2;

								this.DrawIcon(targetAppearance.Graphics.ReplaceFile.InternalStream, iconForm, (targetAppearance.Width - this.iconSize.Width) / 2, iconOffset, this.iconSize.Width, this.iconSize.Height);

								verticalOffset = iconOffset + this.iconSize.Height + this.Font.ChangeResource + 1;
								break;

							}
						case PdfPushButtonIconLayout.IconBottom:
							{
								string iconForm = targetAppearance.IncreaseProcess(this.icon.CosDictionary);

								// Same numbers as above: the icon moves to 8 + 8 + 1 = 17 and the
								// text to 17 - 8 = 9.
								double iconOffset = (height - this.Font.ChangeResource - this.iconSize.Height) / 2 + this.Font.ChangeResource + 1;

								this.DrawIcon(targetAppearance.Graphics.ReplaceFile.InternalStream, iconForm, (targetAppearance.Width - this.iconSize.Width) / 2, iconOffset, this.iconSize.Width, this.iconSize.Height);

								verticalOffset = iconOffset - this.Font.ChangeResource;

								break;
							}
						case PdfPushButtonIconLayout.IconLeft:
							{
                                string iconForm = targetAppearance.IncreaseProcess(this.icon.CosDictionary);
	
								double iconOffset = (height - this.iconSize.Height) / 2;

                                // The icon is centered vertically. For Left it takes the text's
                                // place and pushes the text right by its width + 1. For Center
                                // both shift by half the icon width. For Right the text stays and
                                // the icon goes 1 unit before it.
                                switch (this.Align)
                                {
                                    case PdfStringHorizontalAlign.Left:
                                    case PdfStringHorizontalAlign.Justified:
                                        // new offset - icon padding 1
                                        this.DrawIcon(targetAppearance.Graphics.ReplaceFile.InternalStream, iconForm, offset, iconOffset, this.iconSize.Width, this.iconSize.Height);
					                    offset = offset + this.iconSize.Width + 1;

                                        break;
                                    case PdfStringHorizontalAlign.Center:
                                        this.DrawIcon(targetAppearance.Graphics.ReplaceFile.InternalStream, iconForm, offset - this.iconSize.Width / 2, iconOffset, this.iconSize.Width, this.iconSize.Height);
                                        offset = offset + this.iconSize.Width / 2 + 1;
                                        break;
                                    case PdfStringHorizontalAlign.Right:
                                        this.DrawIcon(targetAppearance.Graphics.ReplaceFile.InternalStream, iconForm, offset - this.iconSize.Width - 1, iconOffset, this.iconSize.Width, this.iconSize.Height);

                                        break;
                                }

				
								break;
							}
						case PdfPushButtonIconLayout.IconRight:
							{
								string iconForm = targetAppearance.IncreaseProcess(this.icon.CosDictionary);

								double iconOffset = (height - this.iconSize.Height) / 2;

                                // The icon is drawn 1 unit after the text's end. For Center and
                                // Right the text is first moved left by half or all of the icon
                                // width so the pair keeps that alignment.
                                switch (this.Align)
                                {
                                    case PdfStringHorizontalAlign.Left:
                                    case PdfStringHorizontalAlign.Justified:
                                        // new offset - icon padding 1
                                        this.DrawIcon(targetAppearance.Graphics.ReplaceFile.InternalStream, iconForm, offset + textWidth + 1, iconOffset, this.iconSize.Width, this.iconSize.Height);
                                        break;
                                    case PdfStringHorizontalAlign.Center:
                                        offset -= this.iconSize.Width / 2;
                                        this.DrawIcon(targetAppearance.Graphics.ReplaceFile.InternalStream, iconForm, offset + textWidth + 1, iconOffset, this.iconSize.Width, this.iconSize.Height);
                                        break;
                                    case PdfStringHorizontalAlign.Right:
                                        offset -= this.iconSize.Width;
                                        this.DrawIcon(targetAppearance.Graphics.ReplaceFile.InternalStream, iconForm, offset + textWidth + 1, iconOffset, this.iconSize.Width, this.iconSize.Height);
                                        break;
                                }

								break;
							}
						case PdfPushButtonIconLayout.IconOnly:
						case PdfPushButtonIconLayout.IconOverlay:
							{
								string iconForm = targetAppearance.IncreaseProcess(this.icon.CosDictionary);

								// Both layouts center the icon in the whole appearance;
								// IconOverlay then draws the text over it.
								this.DrawIcon(targetAppearance.Graphics.ReplaceFile.InternalStream, iconForm, (targetAppearance.Width - this.iconSize.Width) / 2, (targetAppearance.Height - this.iconSize.Height) / 2, this.iconSize.Width, this.iconSize.Height);

								break;
							}
					}
				}

			}

			if (this.IconLayout != PdfPushButtonIconLayout.IconOnly)
			{
				// The text position is written from the final offset and verticalOffset, after any
				// icon layout has moved them.
				NodeEditor.DisconnectForm(targetAppearance.Graphics.ReplaceFile.InternalStream, new double[] { offset, verticalOffset });

				// Text is written before the ET operator, using the matrix and offset set above.
				var result = bookmark.UpdateOptions(targetAppearance.Graphics.ReplaceFile.InternalStream, targetAppearance.Graphics.EditAspect, targetAppearance.Graphics.DeleteAddin, 0);

				// ET and Q close the BT and q written in the text block.
				NodeEditor.NavigateProcess(targetAppearance.Graphics.ReplaceFile.InternalStream, "ET");

				NodeEditor.NavigateProcess(targetAppearance.Graphics.ReplaceFile.InternalStream, "Q");
			}

			targetAppearance.Graphics.CompressAndClose();
		}

		/// <summary>
		/// Paints the named form XObject with "Do" inside q/Q. The first cm translates to (x, y),
		/// and the second scales the icon's own size to width×height; e.g. a 32×32 icon drawn at
		/// 16×16 is scaled by 0.5. Translating first keeps x and y in unscaled appearance units.
		/// </summary>
		private void DrawIcon(System.IO.Stream stream, string iconName, double x, double y, double width, double height)
		{
			NodeEditor.NavigateProcess(stream, "q");

			NodeEditor.DisconnectForm(stream, new double[] { 1, 0, 0, 1, x, y });

			NodeEditor.NavigateProcess(stream, "cm");

			NodeEditor.DisconnectForm(stream, new double[] { width / this.icon.Width, 0, 0, height / this.icon.Height, 0, 0 });

			NodeEditor.NavigateProcess(stream, "cm");

			NodeEditor.NavigateProcess(stream, iconName + " Do");

			NodeEditor.NavigateProcess(stream, "Q");
		}

	}
}
