/*
 * Keeps a push-button widget's look in its own dictionary (DetachDialog): AP /R and /D for the
 * rollover and down streams, MK for caption, icon and layout, Q for alignment and an H entry for
 * highlighting. Setters that change the rendered face call UnregisterAddin(true). Unless
 * LoadDialog.JoinPlugin is set, it makes a new NormalAppearance sized to the rotated rectangle.
 * DrawAppearance then lays out caption and icon from IconLayout and Align, and DrawIcon writes
 * each icon placement. FormatTeltanex rebuilds the cached appearance, rollover, down and icon
 * objects from the dictionary after loading.
 */
using System;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents PDF push button field widget.
	/// </summary>
	public class PdfPushButtonWidget : PdfFieldWidget
	{
		/// <summary>
		/// These fields cache the AP /R and /D streams and the MK /I stream. They are refilled from
		/// the dictionary in FormatTeltanex when a document is loaded.
		/// </summary>
		private PdfAnnotationAppearance rolloverAppearance;
		private PdfAnnotationAppearance downAppearance;
		private PdfFormXObject icon;
		/// <summary>
		/// Not stored in the dictionary; it is taken from the icon's own size only while unset, and
		/// is the size the icon is scaled to in DrawIcon.
		/// </summary>
		private PdfSize iconSize;

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Forms.PdfPushButtonWidget"/> class.
		/// </summary>
		public PdfPushButtonWidget()
		{
			// Only new widgets get this default; the loading constructor keeps whatever the
			// dictionary holds.
			BackgroundColor = PdfRgbColor.LightGray;
		}

		internal PdfPushButtonWidget(PdfCosDictionary widgetDictionary, bool loaded)
			: base(widgetDictionary, loaded)
		{
		}

		internal PdfPushButtonField ResolveDirectory
		{
			// Null when the owning field is not a push-button field.
			get { return Field as PdfPushButtonField; }
		}

		/// <summary>
		/// Gets or sets an appearance stream to be used when the field is in the rollover state. When <c>null</c> normal annotation appearance will be used.
		/// </summary>
		public PdfAnnotationAppearance RolloverAppearance
		{
			get { return rolloverAppearance; }
			set
			{
				// Reference comparison: assigning the same object again writes nothing.
				if (rolloverAppearance != value)
				{
					rolloverAppearance = value;
					PdfCosDictionary appearanceDictionary;
					if (rolloverAppearance != null)
					{
						appearanceDictionary = DetachDialog[PdfNames.AP] as PdfCosDictionary;
						if (appearanceDictionary == null)
						{
							appearanceDictionary = new PdfCosDictionary();
							DetachDialog[PdfNames.AP] = appearanceDictionary;
						}
						appearanceDictionary[PdfNames.R] = rolloverAppearance.ContentStreamContainer;
					}
					else
					{
						appearanceDictionary = DetachDialog[PdfNames.AP] as PdfCosDictionary;
						if (appearanceDictionary != null)
						{
							// Clearing R may leave AP empty, in which case AP itself is removed
							// instead of leaving an empty dictionary behind. No new face is drawn
							// here.
							appearanceDictionary[PdfNames.R] = null;

							if (appearanceDictionary.Count == 0)
							{
								DetachDialog[PdfNames.AP] = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets an appearance stream to be used when the field is in the down state. When <c>null</c> normal annotation appearance will be used.
		/// </summary>
		public PdfAnnotationAppearance DownAppearance
		{
			get { return downAppearance; }
			set
			{
				if (downAppearance != value)
				{
					downAppearance = value;
					PdfCosDictionary appearanceDictionary;
					if (downAppearance != null)
					{
						appearanceDictionary = DetachDialog[PdfNames.AP] as PdfCosDictionary;
						if (appearanceDictionary == null)
						{
							appearanceDictionary = new PdfCosDictionary();
							DetachDialog[PdfNames.AP] = appearanceDictionary;
						}
						appearanceDictionary[PdfNames.D] = downAppearance.ContentStreamContainer;
					}
					else
					{
						appearanceDictionary = DetachDialog[PdfNames.AP] as PdfCosDictionary;
						if (appearanceDictionary != null)
						{
							// Same cleanup as RolloverAppearance, but for the D entry.
							appearanceDictionary[PdfNames.D] = null;

							if (appearanceDictionary.Count == 0)
							{
								DetachDialog[PdfNames.AP] = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets push button highlight mode.
		/// </summary>
		public PdfPushButtonHighlightMode HighlightMode
		{
			get
			{
				var mode = PdfPushButtonHighlightMode.None;
				// A missing entry reads as an empty string and ends as None. Three recognized
				// strings map to Invert, Outline and Push; any other value also gives None.
				var highlight = DetachDialog.AddDomain(FileCollection.DetachQueue(26430), "");
				if (highlight == FileCollection.DetachQueue(78213))
				{
					mode = PdfPushButtonHighlightMode.Invert;
				}
				else if (highlight == FileCollection.DetachQueue(12787))
				{
					mode = PdfPushButtonHighlightMode.Outline;
				}
				else if (highlight == FileCollection.DetachQueue(820))
				{
					mode = PdfPushButtonHighlightMode.Push;
				}
				return mode;
			}
			// Appends the first letter of the enum member name to a fixed prefix, so Invert adds
			// "I" and Outline adds "O". The value is written whether or not it differs, and no
			// face is redrawn.
			set { DetachDialog[PdfNames.H] = new PdfCosName(FileCollection.DetachQueue(131) + value.ToString().Substring(0, 1)); }
		}

		/// <summary>
		/// Gets or sets the caption to be displayed on the push button.
		/// </summary>
		public string Caption
		{
			get
			{
				string captionText = "";
				var characteristics = DetachDialog[PdfNames.MK] as PdfCosDictionary;
				if (characteristics != null)
				{
					// Returns the empty string when MK or its caption entry is absent, never null.
					captionText = characteristics.AddDomain(FileCollection.DetachQueue(17273), "");
				}

				return captionText;
			}
			set
			{
				// Null and empty both remove the caption entry. MK is dropped when that leaves it
				// empty.
				if (!String.IsNullOrEmpty(value))
				{
					var characteristics = DetachDialog[PdfNames.MK] as PdfCosDictionary;
					if (characteristics == null)
					{
						characteristics = new PdfCosDictionary();
						DetachDialog[PdfNames.MK] = characteristics;
					}
					characteristics[PdfNames.CA] = new PdfCosString(value);
				}
				else
				{
					var characteristics = DetachDialog[PdfNames.MK] as PdfCosDictionary;
					if (characteristics != null)
					{
						characteristics[PdfNames.CA] = null;
						if (characteristics.Count == 0)
						{
							DetachDialog[PdfNames.MK] = null;
						}
					}
				}
				// Unlike the other setters, this redraws on every assignment, even when the
				// caption is unchanged.
				UnregisterAddin(true);
			}
		}

		/// <summary>
		/// Gets or sets the icon to be displayed on the push button.
		/// </summary>
		public PdfFormXObject Icon
		{
			get { return icon; }
			set
			{
				if (icon != value)
				{
					icon = value;
					if (icon != null)
					{
						// The size is taken from the new icon only when none is set or it is 0 by
						// 0. A later icon keeps an earlier nonzero size; set IconSize to change
						// it.
						if (iconSize == null || (iconSize.Height == 0 && iconSize.Width == 0))
						{
							iconSize = new PdfSize(icon.Width, icon.Height);
						}

						var characteristics = DetachDialog[PdfNames.MK] as PdfCosDictionary;
						if (characteristics == null)
						{
							characteristics = new PdfCosDictionary();
							DetachDialog[PdfNames.MK] = characteristics;
						}
						characteristics[PdfNames.I] = value.ContentStreamContainer;

					}
					else
					{
						var characteristics = DetachDialog[PdfNames.MK] as PdfCosDictionary;
						if (characteristics != null)
						{
							characteristics[PdfNames.I] = null;

							if (characteristics.Count == 0)
							{
								DetachDialog[PdfNames.MK] = null;
							}
						}
					}
					// A redraw happens only when a different icon object is assigned.
					UnregisterAddin(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the icon to be rendered on the push button face.
		/// </summary>
		public PdfSize IconSize
		{
			get { return iconSize; }
			set
			{
				if (iconSize != value)
				{
					iconSize = value;
					UnregisterAddin(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates icon placement in push button.
		/// </summary>
		public PdfPushButtonIconLayout IconLayout
		{
			get
			{
				var layout = PdfPushButtonIconLayout.NoIcon;
				var characteristics = DetachDialog[PdfNames.MK] as PdfCosDictionary;
				if (characteristics != null)
				{
					// Falls back to 0 when MK exists without the entry, and to NoIcon when MK is
					// missing.
					layout = (PdfPushButtonIconLayout)characteristics.OrderStub(FileCollection.DetachQueue(137796), 0);
				}
				return layout;
			}
			set
			{
				// Compares against the stored value so an unchanged layout writes and redraws
				// nothing. A real change creates MK if needed.
				if (IconLayout != value)
				{
					var characteristics = DetachDialog[PdfNames.MK] as PdfCosDictionary;
					if (characteristics == null)
					{
						characteristics = new PdfCosDictionary();
						DetachDialog[PdfNames.MK] = characteristics;
					}
					characteristics[PdfNames.TP] = new PdfCosNumber((Int32)value);

					UnregisterAddin(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates an alignment of the push button caption.
		/// </summary>
		public PdfStringHorizontalAlign Align
		{
			// When the entry is absent, the value 1 is cast to the alignment enum.
			get { return (PdfStringHorizontalAlign)DetachDialog.OrderStub(FileCollection.DetachQueue(137803), 1); }
			set
			{
				if (value != Align)
				{
					DetachDialog[PdfNames.Q] = new PdfCosNumber((Int32)value);
					UnregisterAddin(true);
				}
			}
		}

		internal override void FormatTeltanex()
		{
			// Base state is loaded first; each cached object below is replaced only when its
			// stream exists, otherwise the earlier value stays.
			base.FormatTeltanex();

			// get rollover and down appearance.
			var appearanceDictionary = DetachDialog[PdfNames.AP] as PdfCosDictionary;
			if (appearanceDictionary != null)
			{
				var normalStream = appearanceDictionary[PdfNames.N] as PdfCosStream;
				if (normalStream != null)
				{
					appearance = new PdfAnnotationAppearance(normalStream);
				}

				var rolloverStream = appearanceDictionary[PdfNames.R] as PdfCosStream;
				if (rolloverStream != null)
				{
					rolloverAppearance = new PdfAnnotationAppearance(rolloverStream);
				}

				var downStream = appearanceDictionary[PdfNames.D] as PdfCosStream;
				if (downStream != null)
				{
					downAppearance = new PdfAnnotationAppearance(downStream);
				}
			}

			var buttonIcon = DetachDialog[PdfNames.MK] as PdfCosDictionary;
			if (buttonIcon != null)
			{
				var iconStream = buttonIcon[PdfNames.I] as PdfCosStream;
				if (iconStream != null)
				{
					icon = new PdfFormXObject(iconStream);
					// Unlike the Icon setter, this fills the size only when it is null, so a 0 by
					// 0 size is kept.
					if (iconSize == null)
					{
						iconSize = new PdfSize(icon.Width, icon.Height);
					}
				}
			}
		}

		internal override void UnregisterAddin(bool force)
		{
			// When LoadDialog.JoinPlugin is true, no appearance is produced and the existing one
			// stays.
			if (!LoadDialog.JoinPlugin)
			{
				var cosRectangle = LoadDialog;
				var rotation = Rotation;

				var width = cosRectangle.Width;
				var height = cosRectangle.Height;
				// For quarter turns the face is drawn in the unrotated frame: a 100 by 20
				// rectangle at rotation 90 gives a 20 by 100 appearance. Other angles keep the
				// rectangle's size.
				switch (rotation)
				{
					case 90:
					case 270:
					case -90:
					case -270:
						var temp = width;
						width = height;
						height = temp;
						break;
				}
				NormalAppearance = new PdfAnnotationAppearance(width, height);
				NormalAppearance.Graphics.JoinPlugin();

				var matrix = DisableAddin();
				appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
				DrawAppearance(appearance, FileCollection.DetachQueue(16535));
				hasStandardAppearance = true;
			}
		}

		private void DrawAppearance(PdfAnnotationAppearance targetAppearance, string appearanceState)
		{
			var width = targetAppearance.Width;
			var height = targetAppearance.Height;
			EditActivator(targetAppearance);
			// margins holds four values used as left, bottom, right and top: a 100 by 20 face with
			// all margins 2 passes a 96 by 16 area at (2, 2).
			var margins = BuildSolution(targetAppearance, appearanceState == FileCollection.DetachQueue(24223));
			DirectoryDictionary.TestAssistant(targetAppearance.Graphics.ProcessLine.InternalStream, margins[0], margins[1], width - margins[0] - margins[2], height - margins[1] - margins[3], 0);
			DirectoryDictionary.ReduceMenu(targetAppearance.Graphics.ProcessLine.InternalStream);

			var captionText = Caption;
			if (IconLayout != PdfPushButtonIconLayout.IconOnly)
			{
				// Without a font or caption no text is drawn for text layouts, so only the icon is
				// drawn, centered, and the Graphics object is closed on this path.
				if (Font == null || String.IsNullOrEmpty(captionText))
				{
					if (icon != null && IconLayout != PdfPushButtonIconLayout.NoIcon && iconSize.Width > 0 && iconSize.Height > 0)
					{
						var tempIconName = targetAppearance.TestAssistant(icon.CosDictionary);
						DrawIcon(targetAppearance.Graphics.ProcessLine.InternalStream, tempIconName, (targetAppearance.Width - iconSize.Width) / 2, (targetAppearance.Height - iconSize.Height) / 2, iconSize.Width, iconSize.Height);
					}
					targetAppearance.Graphics.CompressAndClose();
					return;
				}
			}

			var fieldHeight = 0.0;
			var indentX = 0.0;
			double textWidth = 0;
			DialogType formattedText = null;

			// appearanceFont, when set, wins over Font for measuring and resource naming.
			var tempFont = appearanceFont != null ? appearanceFont : Font;
			if (tempFont != null)
			{
				if (IconLayout != PdfPushButtonIconLayout.IconOnly)
				{
					tempFont.ReduceMenu(captionText);

					var tempResource = targetAppearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (tempResource == null)
					{
						tempResource = new PdfCosDictionary();
						targetAppearance.ContentStreamContainer[PdfNames.Resources] = tempResource;
					}

					var fonts = tempResource[PdfNames.Font] as PdfCosDictionary;
					if (fonts == null)
					{
						fonts = new PdfCosDictionary();
						tempResource[PdfNames.Font] = fonts;
					}
					// Registers the font under its resource name so the text operators can refer
					// to it.
					fonts[tempFont.FormatConfig] = tempFont.CosFont;

					var procSet = new PdfCosArray();
					procSet.Add(PdfNames.PDF);
					procSet.Add(PdfNames.Text);
					procSet.Add(PdfNames.ImageC);
					procSet.Add(PdfNames.ImageB);
					procSet.Add(PdfNames.ImageI);
					tempResource[PdfNames.ProcSet] = procSet;

					Resource.DetachQueue(targetAppearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(25342));
					var colorOp = OrderStub(tempFont, null, TextColor);
					// A font size of 0 is forced to 10 and the color and font operator is rebuilt,
					// so the caption always gets a fixed size.
					if (tempFont.Size == 0)
					{
						tempFont.Size = 10;
						colorOp = OrderStub(tempFont, null, TextColor);
					}
					Resource.DetachQueue(targetAppearance.Graphics.ProcessLine.InternalStream, colorOp + FileCollection.DetachQueue(25235));
					// Vertical text position: height 20 with 10 from Font.AllocateReference gives
					// 5. A negative result is clamped to 1.
					fieldHeight = (height - Font.AllocateReference) / 2;
					if (fieldHeight < 0)
					{
						fieldHeight = 1;
					}

					formattedText = DialogType.ToggleForm(captionText, tempFont, field.TextDirection);
					textWidth = formattedText.ConnectActivity();
					// Starting guess; every listed alignment replaces it. For Center, width 100
					// and text width 40 give 30. For Right with a right margin of 1, they give 100
					// - 3 - 40 = 57.
					indentX = (width - (margins[0] + 2) - (margins[1] + 2) - textWidth) / 2;
					switch (Align)
					{
						case PdfStringHorizontalAlign.Left:
						case PdfStringHorizontalAlign.Justified:
							// Left and Justified use twice the left margin, with a floor of 2.
							indentX = Math.Max(margins[0] * 2, 2);
							break;
						case PdfStringHorizontalAlign.Center:
							indentX = (width - textWidth) / 2;
							break;
						case PdfStringHorizontalAlign.Right:
							indentX = width - (margins[2] + 2) - textWidth;
							break;
					}
				}
			}

			// Reaching here with a layout other than IconOnly means Font and caption exist, so
			// formattedText is set for the text output at the end.
			if (icon != null)
			{
				if (iconSize.Width > 0 && iconSize.Height > 0)
				{
					switch (IconLayout)
					{
						case PdfPushButtonIconLayout.IconTop:
							{
								var tempName = targetAppearance.TestAssistant(icon.CosDictionary);
								var captionHeight = Font.AllocateReference;
								// With height 60, caption height 10 and a 20-high icon, iconY is
								// 15 and the caption baseline below becomes 36.
								var iconY = (height - captionHeight - iconSize.Height) / 2;
								DrawIcon(targetAppearance.Graphics.ProcessLine.InternalStream, tempName, (targetAppearance.Width - iconSize.Width) / 2, iconY, iconSize.Width, iconSize.Height);
								fieldHeight = (iconY + iconSize.Height) + 1;
							}
							break;
						case PdfPushButtonIconLayout.IconBottom:
							{
								var tempName = targetAppearance.TestAssistant(icon.CosDictionary);
								var captionHeight = Font.AllocateReference;
								// Same numbers give iconY 26 and a caption baseline of 16.
								var iconY = ((height - captionHeight - iconSize.Height) / 2 + captionHeight) + 1;
								DrawIcon(targetAppearance.Graphics.ProcessLine.InternalStream, tempName, (targetAppearance.Width - iconSize.Width) / 2, iconY, iconSize.Width, iconSize.Height);
								fieldHeight = iconY - captionHeight;
							}
							break;
						case PdfPushButtonIconLayout.IconLeft:
							{
								var tempName = targetAppearance.TestAssistant(icon.CosDictionary);
								var iconY = (height - iconSize.Height) / 2;
								switch (Align)
								{
									case PdfStringHorizontalAlign.Left:
									case PdfStringHorizontalAlign.Justified:
										DrawIcon(targetAppearance.Graphics.ProcessLine.InternalStream, tempName, indentX, iconY, iconSize.Width, iconSize.Height);
										// Left: the icon takes the text's start and the text moves
										// right by the icon width plus 1.
										indentX += (iconSize.Width + 1);
										break;
									case PdfStringHorizontalAlign.Center:
										DrawIcon(targetAppearance.Graphics.ProcessLine.InternalStream, tempName, indentX - (iconSize.Width / 2), iconY, iconSize.Width, iconSize.Height);
										// Center: the icon is centered on the text start and the
										// text moves right by half the icon width plus 1. Right:
										// the icon ends 1 unit before the text, which stays in
										// place.
										indentX += ((iconSize.Width / 2) + 1);
										break;
									case PdfStringHorizontalAlign.Right:
										DrawIcon(targetAppearance.Graphics.ProcessLine.InternalStream, tempName, indentX - iconSize.Width - 1, iconY, iconSize.Width, iconSize.Height);
										break;
								}
							}
							break;
						case PdfPushButtonIconLayout.IconRight:
							{
								var tempName = targetAppearance.TestAssistant(icon.CosDictionary);
								var iconY = (height - iconSize.Height) / 2;
								switch (Align)
								{
									case PdfStringHorizontalAlign.Left:
									case PdfStringHorizontalAlign.Justified:
										DrawIcon(targetAppearance.Graphics.ProcessLine.InternalStream, tempName, indentX + textWidth + 1, iconY, iconSize.Width, iconSize.Height);
										break;
									case PdfStringHorizontalAlign.Center:
										// The text shifts left by half (Center) or all (Right) of
										// the icon width so text and icon share the space; the
										// icon follows 1 unit after the text.
										indentX -= iconSize.Width / 2;
										DrawIcon(targetAppearance.Graphics.ProcessLine.InternalStream, tempName, indentX + textWidth + 1, iconY, iconSize.Width, iconSize.Height);
										break;
									case PdfStringHorizontalAlign.Right:
										indentX -= iconSize.Width;
										DrawIcon(targetAppearance.Graphics.ProcessLine.InternalStream, tempName, indentX + textWidth + 1, iconY, iconSize.Width, iconSize.Height);
										break;
								}
							}
							break;
						case PdfPushButtonIconLayout.IconOnly:
						case PdfPushButtonIconLayout.IconOverlay:
							var tempLocalName = targetAppearance.TestAssistant(icon.CosDictionary);
							// IconOnly and IconOverlay center the icon; for IconOverlay the
							// caption is written afterward at its computed position.
							DrawIcon(targetAppearance.Graphics.ProcessLine.InternalStream, tempLocalName, (targetAppearance.Width - iconSize.Width) / 2, (targetAppearance.Height - iconSize.Height) / 2, iconSize.Width, iconSize.Height);
							break;
					}
				}
			}

			if (IconLayout != PdfPushButtonIconLayout.IconOnly)
			{
				// Moves to (indentX, fieldHeight) before writing the formatted caption between two
				// fixed operator strings.
				Resource.ExtractWindow(targetAppearance.Graphics.ProcessLine.InternalStream, new double[] { indentX, fieldHeight });
				Resource.DetachQueue(targetAppearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(25390));
				formattedText.DisconnectCommand(targetAppearance.Graphics.ProcessLine.InternalStream, targetAppearance.Graphics.PrintDockingPane, targetAppearance.Graphics.ChangeNode, 0);
				Resource.DetachQueue(targetAppearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(25404));
			}
			targetAppearance.Graphics.CompressAndClose();
		}

		private void DrawIcon(Stream stream, string iconName, double x, double y, double width, double height)
		{
			Resource.DetachQueue(stream, FileCollection.DetachQueue(25192));
			// First matrix translates to (x, y). The second scales from the form's own size to the
			// target size: a 32 by 32 form drawn at 16 by 16 gets 0.5 on both axes.
			Resource.ExtractWindow(stream, new double[] { 1, 0, 0, 1, x, y });
			Resource.DetachQueue(stream, FileCollection.DetachQueue(24956));
			Resource.ExtractWindow(stream, new double[] { width / icon.Width, 0, 0, height / icon.Height, 0, 0 });
			Resource.DetachQueue(stream, FileCollection.DetachQueue(24956));
			// The icon is invoked by the resource name returned from TestAssistant, with a fixed
			// suffix.
			Resource.DetachQueue(stream, iconName + FileCollection.DetachQueue(24965));
			Resource.DetachQueue(stream, FileCollection.DetachQueue(24974));
		}
	}
}
