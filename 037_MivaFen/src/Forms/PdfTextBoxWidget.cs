/*
 * Draws a text box widget's normal appearance stream from its field's text, font and flags. Align
 * finds the Q entry on the widget or its nearest ancestor that has one. ShowNode regenerates the
 * whole appearance: it sizes the box, writes the padded inner rectangle and draws comb separators.
 * It then records the font in DR and DA, picks the font and auto-sizes it when Font.Size is 0.
 * Finally it computes the first baseline and writes the text either one character per comb cell or
 * line by line. Field data comes through InsertDomain, the field cast to PdfTextBoxField.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents the PDF text box widget, which is an annotation.
	/// </summary>
	public class PdfTextBoxWidget : PdfFieldWidget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextBoxWidget"/> class.
		/// </summary>
		public PdfTextBoxWidget()
		{
		}

		internal PdfTextBoxWidget(PdfCosDictionary dictionary, bool isLoaded)
			: base(dictionary, isLoaded)
		{
		}

		internal PdfTextBoxField InsertDomain
		{
			get
			{
				return Field as PdfTextBoxField;
			}
		}

		/// <summary>
		/// Determines text align.
		/// </summary>
		public PdfStringHorizontalAlign Align
		{
			get
			{
				// Walks up the Parent chain until some dictionary holds a Q entry, stopping if a
				// parent points to itself, and returns 0 when none does. Example: the widget has
				// no Q and its parent has 2, so the result is (PdfStringHorizontalAlign)2.
				PdfCosDictionary parent = SearchConnection[PdfNames.Parent] as PdfCosDictionary;
				int q = SearchConnection.AddQueue(PdfNames.Q, -1);
				while (q == -1 && parent != null)
				{
					q = parent.AddQueue(PdfNames.Q, -1);
					if (parent == parent[PdfNames.Parent])
					{
						break;
					}
					parent = parent[PdfNames.Parent] as PdfCosDictionary;
				}
				if (q == -1)
				{
					q = 0;
				}
				return (PdfStringHorizontalAlign)q;
			}
			set
			{
				// The comparison uses the inherited value, so setting what a parent already
				// supplies writes nothing. Otherwise the entry goes on the widget itself and the
				// appearance is redrawn.
				if (value != Align)
				{
					SearchConnection[PdfNames.Q] = new PdfCosNumber((double)(int)value);
					ShowNode(true);
				}
			}
		}

		internal override void ShowNode(bool compress)
		{
			if (RemoveContext.AttachEmulator)
			{
				return;
			}

			PdfStandardRectangle rect = RemoveContext;
			int rotation = Rotation;
			double w = rect.Width;
			double h = rect.Height;

			// For quarter-turn rotations the box is built in unrotated space. A 100 by 20
			// rectangle at 90 degrees gives w 20 and h 100, while 180 keeps the sides.
			switch (rotation)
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
			hasStandardAppearance = true;
			NormalAppearance.Graphics.AttachEmulator();
			PdfCosArray matrix = CleanConfig();
			appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			HideVector(appearance);
			// The returned insets are used as left, bottom, right and top. Padding 1,1,1,1 in a
			// 100 by 20 box yields a 98 by 18 inner rectangle at 1,1.
			double[] padding = BuildMethod(appearance, false);
			PathManager.BuildRegistry(appearance.Graphics.CloseConnection.InternalStream, padding[0], padding[1], w - padding[0] - padding[2], h - padding[1] - padding[3], 0D);
			PathManager.EnableContext(appearance.Graphics.CloseConnection.InternalStream);

			double w0 = 0;
			// Comb cell width is w divided by MaxLength: w 100 and MaxLength 5 give 20, with
			// separators at 20, 40, 60 and 80. The separators are drawn only when the looked-up
			// entry exists and the left padding is positive.
			if (InsertDomain.Comb)
			{
				if (InsertDomain.MaxLength > 0)
				{
					w0 = w / InsertDomain.MaxLength;
					if (InsertDomain.OpenToolbar[MemoryInfo.BatchBuildMethod(138546)] != null && padding[0] > 0)
					{
						PdfPen pen = new PdfPen(BorderColor, 1);
						for (int i = 1; i < InsertDomain.MaxLength; i++)
						{
							appearance.Graphics.DrawLine(pen, i * w0, 0, i * w0, h);
						}
					}
				}
			}

			// Without a font, the appearance holds only the box and comb lines, with no DA, DR or
			// text.
			if (Font == null)
			{
				return;
			}

			PdfCosDictionary dr = SearchConnection[PdfNames.DR] as PdfCosDictionary;
			if (dr == null)
			{
				dr = new PdfCosDictionary();
				SearchConnection[PdfNames.DR] = dr;
			}
			PdfCosDictionary drFont = new PdfCosDictionary();
			dr[PdfNames.Font] = drFont;
			drFont[Font.SelectStore] = Font.CosFont;
			string da = DetachIcon(Font, Font.SelectStore, TextColor);
			SearchConnection[PdfNames.DA] = new PdfCosString(da);

			string dtext = (InsertDomain.Text ?? "");
			PdfFont f = appearanceFont;
			if (f == null)
			{
				f = Font;
				PdfTrueTypeFont trueTypeFont = f as PdfTrueTypeFont;
				// When a simple TrueType font cannot encode the text, a substitute font from
				// ViewTeltanex is used instead.
				if (trueTypeFont != null && !(trueTypeFont is PdfUnicodeTrueTypeFont))
				{
					if (!trueTypeFont.SelectFunction.CloneDevice(dtext))
					{
						f = trueTypeFont.ViewTeltanex();
					}
				}
			}
			f.BatchBuildXmlFile(dtext);

			EmulatorDictionary layout = EmulatorDictionary.OpenDevice(dtext, f, Field.TextDirection);
			appearance.ContentStreamContainer[PdfCustomNames.outputInstance] = PdfCustomNames.variableInstance;

			PdfCosDictionary drAppearance = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (drAppearance == null)
			{
				drAppearance = new PdfCosDictionary();
				appearance.ContentStreamContainer[PdfNames.Resources] = drAppearance;
			}
			PdfCosDictionary drAppearanceFont = drAppearance[PdfNames.Font] as PdfCosDictionary;
			if (drAppearanceFont == null)
			{
				drAppearanceFont = new PdfCosDictionary();
				drAppearance[PdfNames.Font] = drAppearanceFont;
			}
			string fontName = MemoryInfo.BatchBuildMethod(138557) + GetHashCode().ToString();
			drAppearanceFont[fontName] = f.CosFont;

			PdfCosArray ca = new PdfCosArray();
			ca.Add(PdfNames.PDF); ca.Add(PdfNames.Text); ca.Add(PdfNames.ImageC); ca.Add(PdfNames.ImageB); ca.Add(PdfNames.ImageI);
			drAppearance[PdfNames.ProcSet] = ca;

			PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(138564));
			string daEmulator = DetachIcon(f, fontName, TextColor);
			double textTopOffSet = 1.2F;

			PdfTextLineCollection lines = null;
			// A size of 0 means auto-size. Layout starts at 10 and stays there when the text is
			// empty.
			bool autoSize = Font.Size == 0;
			PdfStringLayoutOptions options = new PdfStringLayoutOptions();
			if (autoSize)
			{
				f.Size = 10;
				if (dtext != "")
				{
					if (InsertDomain.Multiline)
					{
						if (Field.Form == null || Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
						{
							options.Width = w-4;
						}
						else
						{
							options.Width = w - 4;
						}
						options.ForceLongWordsWrap = true;
						bool autoSizeLimit = false;
						lines = layout.CloseConnection(options);
						// Shrinks by 0.25 and re-lays out until the lines fit h or the size
						// reaches 4. Example: h 30 with 3 lines at size 10 needs 36, and if the
						// count stays 3 the loop stops at 8.25, needing 29.7.
						while (lines.Count * f.Size * textTopOffSet > h && !autoSizeLimit)
						{
							f.Size -= 0.25F;
							if (f.Size <= 4)
							{
								f.Size = 4;
								autoSizeLimit = true;
							}
							lines = layout.CloseConnection(options);
						}
					}
					else
					{
						// Scales size 10 by (w - 4) over the measured width, floored at 4. If the
						// bounding-box height then reaches h, the size is cut to 80% of h: size 15
						// with a 1000-unit box and h 12 becomes 9.6.
						double textMesaure = layout.CheckBuilder();
						double sizeMesaure = (w - 4) / textMesaure;
						f.Size = f.Size * sizeMesaure;
						if (f.Size < 4)
						{
							f.Size = 4;
						}

						double fontAscender = (f.Metrics.BoundingBox.URY - f.Metrics.BoundingBox.LLY) * f.Size / 1000;
						if (fontAscender >= h)
						{
							f.Size = f.Size * ((0.8) * h) / fontAscender;
						}
					}
				}
				daEmulator = DetachIcon(f, fontName, TextColor);
			}
			PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, daEmulator);
			PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24582));
			
			bool hasXfa = Field.Form != null ? Field.Form.CosDictionary[PdfNames.XFA] != null : false;
			double y = 0;
			if (InsertDomain.Multiline)
			{
				if (Field.Form == null || Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
				{
					options.Width = w-4;
				}
				else
				{
					options.Width = w - 4;
				}
				options.ForceLongWordsWrap = true;
				if (!hasXfa)
				{
					// Sets the top baseline for multiline text. With h 50 at size 10, it is 36
					// when padding is on and auto-size is off, otherwise 40. XFA forms use
					// ToggleAspect instead.
					if (Field.Form == null || (Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !autoSize))
					{
						y = h - 2 - (f.Size * textTopOffSet);
					}					
					else
					{
						y = h - f.Size;
					}
				}
				else
				{
					y = h - 1 - (f.ToggleAspect);
				}
			}
			else
			{
				// A single line is not wrapped and is centered vertically, but the baseline is
				// raised when the descent needs more room. Example: h 10, size 12, Descent -200
				// and Ascent 800 give y2 2.4 and y1 9.6. Since their sum 12 exceeds 10, y becomes
				// 2.
				options.Width = 999999;
				y = (h - f.ToggleAspect) / 2;
				if (f.Metrics != null)
				{
					double y2 = -f.Size * f.Metrics.Descent / 1000;
					if (y2 > y)
					{
						y = y2;
						double y1 = f.Size * f.Metrics.Ascent / 1000;
						if (y1 + y2 > h)
						{
							y = h * y2 / (y1 + y2);
						}
					}
				}
			}
			if (InsertDomain.Multiline && options.Width > 0)
			{
				lines = layout.CloseConnection(options);
			}
			else
			{
				lines = new PdfTextLineCollection(new List<PdfTextLine>() { layout.SelectAssistant() });
			}

			if (y < 0)
			{
				y = 1;
			}
			double dy = y;
			double x = padding[0] * 2;
			double currentX = 0;
			bool combWritten = false;
			if (InsertDomain.Comb)
			{
				if (InsertDomain.MaxLength > 0)
				{
					int z = 0;
					// Right alignment starts at cell MaxLength minus the text length, so 6 and
					// "123" give cell 3. Other alignments start at cell 0.
					switch (Align)
					{
						case PdfStringHorizontalAlign.Left:
							z = 0;
							break;
						case PdfStringHorizontalAlign.Right:
							z = InsertDomain.MaxLength - dtext.Length;
							break;
					}
					double lastX = 0;
					for (int i = 0; i < dtext.Length; i++)
					{
						string tc = InsertDomain.Text.Substring(i, 1);
						double ws = f.ChangeEditor(tc);
						// Each character is centered in its cell, and the move is relative to the
						// previous character. With w0 20, z 0 and an 8-wide second character, wc
						// is 26. dy applies only before the first character.
						double wc = ((z + i) * w0) + ((w0 - ws) / 2);
						double dx = wc - lastX;
						PackageInvoker.GenerateIcon((Stream)appearance.Graphics.CloseConnection.InternalStream, new double[] { dx, dy });
						PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24737));
						byte[] str = f.ToggleQueue(dtext.Substring(i, 1), false);
						appearance.Graphics.CloseConnection.InternalStream.Write(str, 0, str.Length); 
						PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(138607));
						lastX = wc;
						dy = 0;
					}
					// Set only when MaxLength is positive, so a comb field without a limit falls
					// back to line layout.
					combWritten = true;
				}
			}

			if (!combWritten)
			{
				if (autoSize)
				{
					if (InsertDomain.Multiline)
					{
						// This value is the height of the text block. If it exceeds h, the size
						// scales by h over it (4 lines at 8 is 38.4, so h 30 gives 6.25), and the
						// font is re-selected and the first baseline recomputed.
						double textWidth = lines.Count * f.Size * textTopOffSet;
						if (textWidth > h)
						{
							f.Size = (f.Size * h) / textWidth;
							daEmulator = DetachIcon(f, fontName, TextColor);
							PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, daEmulator);
							PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24582));

							if (Field.Form == null || (Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !autoSize))
							{
								dy = h - 2 - (f.Size * textTopOffSet);
							}
							else
							{
								dy = h - f.Size;
							}
						}
					}
				}

				for (int cln = 0; cln < lines.Count; cln++)
				{
					// Offsets are relative: x minus the previous line's x. dy is the baseline for
					// the first line, then one line step down for each later line.
					switch (Align)
					{
						case PdfStringHorizontalAlign.Left:
						case PdfStringHorizontalAlign.Justified:
							x = Math.Max(padding[0] * 2, 2);
							break;
						case PdfStringHorizontalAlign.Center:
							x = (w - lines[cln].CheckBuilder) / 2;
							break;
						case PdfStringHorizontalAlign.Right:
							x = w - (padding[2] + 2) - lines[cln].CheckBuilder;
							break;
					}
					PackageInvoker.GenerateIcon((Stream)appearance.Graphics.CloseConnection.InternalStream, new double[] { x - currentX, dy });
					PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24737));
					lines[cln].SelectAssistant(appearance.Graphics.CloseConnection.InternalStream, appearance.Graphics.LoadDisk, appearance.Graphics.ConnectPath, 0);
					currentX = x;
					dy = -f.Size * textTopOffSet;
				}
			}

			if (autoSize)
			{
				// Restores size 0 on the field's own font so the next redraw auto-sizes again. A
				// substitute font keeps its computed size.
				if (Font == f)
				{
					Font.Size = 0;
				}
			}
			PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(134982));

			if (compress)
			{
				appearance.Graphics.CompressAndClose();
			}
		}
	}
}
