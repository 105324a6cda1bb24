/*
 * Builds the normal appearance stream of a form text field widget from the field's text, font,
 * alignment and rotation. GenerateAppearance writes the content in order: background and border, a
 * clip to the area inside the border, comb divider lines, font resources, then one text object
 * with lines or single comb characters placed by relative Td moves. A font size of zero means auto
 * size: a size is set for drawing and put back to zero afterwards so the next generation sizes
 * again. The Align property reads the Q value up the parent chain, and setting it to a new value
 * regenerates the appearance.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents PDF text box widget.
	/// </summary>
	public class PdfTextBoxWidget : PdfFieldWidget
	{
		/// <summary>
		/// Creates a new instance of PdfTextBoxWidget class.
		/// </summary>
		public PdfTextBoxWidget()
		{
		}

		internal PdfTextBoxWidget(PdfCosDictionary cosDictionary)
			: base(cosDictionary)
		{
		}

		internal PdfTextBoxField TextBoxField
		{
			get { return this.Field as PdfTextBoxField; }
		}


		/// <summary>
		/// Gets or sets the horizontal text alignment.
		/// </summary>
		public PdfStringHorizontalAlign Align
		{
			get
			{
				// Q is looked up on the widget first, then on each parent in turn; the first value
				// found wins, and with none the alignment is 0.
				PdfCosDictionary d = (this.CosAnnotation[PdfNames.Parent] as PdfCosDictionary);
				int align = this.CosAnnotation.GetKeyValueAsInteger(PdfNames.Q, -1);
				while (align == -1 && d != null)
				{
					align = d.GetKeyValueAsInteger(PdfNames.Q, -1);
					d = d[PdfNames.Parent] as PdfCosDictionary;
				}
				if (align == -1)
				{
					align = 0;
				}
				return (PdfStringHorizontalAlign)align;
			}

			set
			{
				// Only a changed value writes Q and rebuilds the appearance.
				if (value != this.Align)
				{
					this.CosAnnotation[PdfNames.Q] = new PdfCosNumber((int)value);
					this.GenerateAppearance();
				}
			}
		}


		internal override void GenerateAppearance()
		{
			// An empty rectangle leaves the current appearance untouched.
			if (this.StandardRectangle.IsEmpty)
			{
				return;
			}

			PdfStandardRectangle voff = StandardRectangle;

			int rot = this.Rotation;
			double w = voff.Width;
			double h = voff.Height;
			// For quarter-turn rotations width and height swap: a 100 by 20 rectangle rotated by
			// 90 gives a 20 by 100 appearance box.
			switch (rot)
			{
				case 90:
				case 270:
				case -90:
				case -270:
					double u = w;
					w = h;
					h = u;
					break;
			}

			this.NormalAppearance = new Annotations.PdfAnnotationAppearance(w, h);
			this.NormalAppearance.Graphics.ClearContent();

			// The array from GetRotationMatrix is stored under the appearance stream's Matrix key, so
			// the drawn content follows the widget's rotation.
			PdfCosArray bboxArray = this.GetRotationMatrix();
			this.appearance.ContentStreamContainer[PdfNames.Matrix] = bboxArray;
			this.CreateBackgroundAppearance(this.appearance);

			// AddBorder returns four insets used as left, bottom, right and top: the rectangle
			// below spans from the first two to w and h minus the last two, and the clip keeps all
			// later drawing inside it.
			double[] inWakeupProcess = this.AddBorder(this.appearance, false);
			NetCore.ContentOperatorWriter.Rectangle(this.appearance.Graphics.ContentStream.InternalStream,
				inWakeupProcess[0], inWakeupProcess[1], w - inWakeupProcess[0] - inWakeupProcess[2], h - inWakeupProcess[1] - inWakeupProcess[3], 0);
            NetCore.ContentOperatorWriter.Clip(this.appearance.Graphics.ContentStream.InternalStream);
            
            double charWidth = 0;
			if (this.TextBoxField.Comb)
			{
				// Each comb cell takes an equal share of the width: a width of 100 with MaxLength
				// 10 gives cells of 10 points.
				charWidth = (w / this.TextBoxField.MaxLength);
				// Divider lines are drawn only when the field dictionary has an entry under that
				// key and the left inset is positive; MaxLength cells give MaxLength - 1 lines.
				if (this.TextBoxField.FieldDictionary["/XFld"] != null && inWakeupProcess[0] > 0)
				{
					PdfPen borderPen = new PdfPen(this.BorderColor, 1);
					for (int i = 1; i < this.TextBoxField.MaxLength; i++)
					{
						this.appearance.Graphics.DrawLine(borderPen, (i * charWidth), 0, (i * charWidth), h);
					}
				}
			}

			// Without a font the appearance ends after background, border and comb lines, with no
			// text.
			if (this.Font == null)
			{
				return;
			}

			PdfCosDictionary f = this.CosAnnotation[PdfNames.DR] as PdfCosDictionary;
			if (f == null)
			{
				f = new PdfCosDictionary();
				this.CosAnnotation[PdfNames.DR] = f;
			}
			// The default resources get a new font dictionary holding only this font, replacing
			// any earlier font entries, and DA records the font and color.
			PdfCosDictionary fedit = new PdfCosDictionary();
			f[PdfNames.Font] = fedit;
			fedit[this.Font.TrimmedBaseFont] = this.Font.FontDictionary;
			string DA = this.CreateDAContent(this.Font, this.TextColor);
			this.CosAnnotation[PdfNames.DA] = new PdfCosString(DA);

			string text1 = this.TextBoxField.Text ?? "";

			PdfFont currentPdfFont = this.appearanceFont;
			if (currentPdfFont == null)
			{
				currentPdfFont = this.Font;
				PdfTrueTypeFont ttf = currentPdfFont as PdfTrueTypeFont;
				if (ttf != null)
				{
					// A TrueType font is swapped for the font from CreateSubset when the text has
					// a character above 0xFF, or when the check on Encoding rejects the
					// text. The glyphs used are then passed to CollectText.
					bool big = false;
					for (int i = 0; i < text1.Length; i++)
					{
						if (text1[i] > 0xFF)
						{
							big = true;
							break;
						}
					}
					if (big || !ttf.Encoding.CanEncode(text1))
					{
						currentPdfFont = ttf.CreateSubset();
						currentPdfFont.CollectText(text1);
					}
				}
			}
			else
			{
				currentPdfFont.CollectText(text1);
			}

			// The appearance stream's own resources name the font actually drawn with, which may
			// be the subset or appearance font rather than Font.
			PdfCosDictionary ao = this.appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (ao == null)
			{
				ao = new PdfCosDictionary();
				this.appearance.ContentStreamContainer[PdfNames.Resources] = ao;
			}
			PdfCosDictionary fonto = ao[PdfNames.Font] as PdfCosDictionary;
			if (fonto == null)
			{
				fonto = new PdfCosDictionary();
				ao[PdfNames.Font] = fonto;
			}
			fonto[currentPdfFont.TrimmedBaseFont] = currentPdfFont.FontDictionary;

			PdfCosArray procset = new PdfCosArray();
			procset.Add(PdfNames.PDF);
			procset.Add(PdfNames.Text);
			procset.Add(PdfNames.ImageC);
			procset.Add(PdfNames.ImageB);
			procset.Add(PdfNames.ImageI);
			ao[PdfNames.ProcSet] = procset;
			// Opens the marked content and the text object with fill rendering (Tr 0) and zero
			// character spacing (Tc 0); both are closed by ET and EMC at the end.
			NetCore.ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "/Tx BMC\nBT\n0 Tr\n0 Tc\n");
			string fo = this.CreateDAContent(currentPdfFont, this.TextColor);

			// Multiline text is drawn at size 10; single-line text is scaled to fill the width
			// less 4 and shrunk again if too tall.
			bool setFontSize = this.Font.Size == 0d;
			if (setFontSize)
			{
				currentPdfFont.Size = 10d;
				if (!this.TextBoxField.Multiline)
				{
					if (text1 != "")
					{
						double textwidth = currentPdfFont.CalculateTextWidth(text1);
						// Example: w of 104 and a text width of 200 at size 10 give a factor of
						// 0.5, so size 5; below 4 the size is raised to 4.
						double fontSize = ((w - 4) / textwidth);
						currentPdfFont.Size = (currentPdfFont.Size * fontSize);
						if (currentPdfFont.Size < 4)
						{
							currentPdfFont.Size = 4;
						}
						// Height of the font bounding box at this size in points, since the
						// metrics are per 1000 units.
						double textHeightSum = (currentPdfFont.Metrics.BoundingBox.URY - currentPdfFont.Metrics.BoundingBox.LLY) * currentPdfFont.Size / 1000;
						if (textHeightSum >= h)
						{
							// If that height reaches h, the size is cut so the box fills 80
							// percent of h: a box of 7.5 in h of 6 scales the size by 0.64.
							currentPdfFont.Size = (currentPdfFont.Size * 0.8 * (h) / textHeightSum);
						}
					}
				}
				fo = this.CreateDAContent(currentPdfFont, this.TextColor);
			}
			NetCore.ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, fo);
			NetCore.ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "\n");

			bool xfa = (this.Field.Form == null) ? false : this.Field.Form.CosDictionary[PdfNames.XFA] != null;
			List<string> lineTexts = null;
			double textY = 0;
			double lineSpacing = 1.2000000476837158;

			if (this.TextBoxField.Multiline)
			{
				PdfStringLayoutOptions opts = new PdfStringLayoutOptions();
				if (this.Field.Form == null || this.Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
				{
					opts.Width = w - 4;
				}
				else
				{
					opts.Width = w - 4;
				}
				opts.ForceLongWordsWrap = true;
				// Lines are wrapped to w - 4, and words longer than a line are broken.
				lineTexts = NetCore.TextLayoutHelper.SplitTextIntoLines(text1, currentPdfFont, opts);
				if (!xfa)
				{
					// The first baseline sits below the top: with padding, 2 plus one line advance
					// (size times lineSpacing); without it, one font size; in an XFA form, 1 plus
					// the cap height.
					if (this.Field.Form == null || this.Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
					{
						textY = h - 2 - (currentPdfFont.Size * lineSpacing);
					}
					else
					{
						textY = h - currentPdfFont.Size;
					}
				}
				else
				{
					textY = h - 1 - currentPdfFont.CapHeight;
				}
			}
			else
			{
				lineTexts = new List<string>();
				lineTexts.Add(text1);

				// vertical padding
				textY = (h - currentPdfFont.CapHeight) / 2;

				// ensure the text fits the visible area
				// descent is negative
				if (currentPdfFont.Metrics != null)
				{
					// pd is the descent depth in points. If the centered baseline would let
					// descenders pass the bottom, the baseline rises to pd; if ascent plus descent
					// exceeds h it is scaled down: h 10, pd 3 and ascent 9 give a baseline of 2.5.
					double pd = -((currentPdfFont.Size * currentPdfFont.Metrics.Descent) / 1000);
					if (pd > textY)
					{
						textY = pd;
						double ph = ((currentPdfFont.Size * currentPdfFont.Metrics.Ascent) / 1000);
						if (ph + pd > h)
						{
							textY = h * pd / (ph + pd);
						}
					}
				}
			}

			// A negative baseline is replaced by 1.
			if (textY < 0)
			{
				textY = 1;
			}

			double startY = textY;

			// horizontal padding
			double textX = inWakeupProcess[0] * 2;

			double t1x = 0;
			if (!this.TextBoxField.Comb)
			{
				for (int i = 0; i < lineTexts.Count; i++)
				{
					// Alignment is read for each line. Left and Justified start at twice the left
					// inset but no less than 2; Right ends 2 points inside the right inset.
					PdfStringHorizontalAlign align = this.Align;
					switch (align)
					{
						case PdfStringHorizontalAlign.Left:
						case PdfStringHorizontalAlign.Justified:
							textX = Math.Max(inWakeupProcess[0] * 2, 2);
							break;
						case PdfStringHorizontalAlign.Center:
							textX = (w - currentPdfFont.CalculateTextWidth(lineTexts[i])) / 2;
							break;
						case PdfStringHorizontalAlign.Right:
							textX = (w - (inWakeupProcess[2] + 2) - currentPdfFont.CalculateTextWidth(lineTexts[i]));
							break;
					}
					// Td moves are relative to the previous line start, so the x step is this
					// line's x minus the last one, and each later line drops by size times
					// lineSpacing.
					NetCore.ContentStreamWriter.WriteNumbers(this.appearance.Graphics.ContentStream.InternalStream,
						new double[] { textX - t1x, startY });
					NetCore.ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "Td\n");
					byte[] b = currentPdfFont.EncodeText(lineTexts[i].TrimEnd('\r', '\n'), false);
					this.appearance.Graphics.ContentStream.InternalStream.Write(b, 0, b.Length);
					NetCore.ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, " Tj\n");
					t1x = textX;
					startY = -currentPdfFont.Size * lineSpacing;
				}
			}
			else
			{
				// comb mode

				int j = 0;
				PdfStringHorizontalAlign align = this.Align;
				switch (align)
				{
					case PdfStringHorizontalAlign.Left:
						j = 0;
						break;
					case PdfStringHorizontalAlign.Right:
						// Right alignment shifts the text into the last cells: MaxLength 10 and 4
						// characters start at cell 6. Any other alignment starts at cell 0.
						j = this.TextBoxField.MaxLength - text1.Length;
						break;
				}

				double prev = 0;
				for (int i = 0; i < text1.Length; i++)
				{
					string ch = this.TextBoxField.Text.Substring(i, 1);
					double size = currentPdfFont.CalculateTextWidth(ch);
					// Each character is centered in its cell: cell width 10, glyph width 6 and
					// cell 2 give x = 22; Td then moves by the difference from the previous x,
					// with no vertical move after the first.
					double x = ((j + i) * charWidth) + (charWidth - size) / 2;
					double loc = x - prev;
					NetCore.ContentStreamWriter.WriteNumbers(this.appearance.Graphics.ContentStream.InternalStream, new double[] { loc, startY });
					NetCore.ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "Td\n");
					byte[] b = currentPdfFont.EncodeText(text1.Substring(i, 1), false);
					this.appearance.Graphics.ContentStream.InternalStream.Write(b, 0, b.Length);
					NetCore.ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, " Tj\n");
					prev = x;
					startY = 0;
				}
			}

			// Putting the size back to zero keeps auto size for the next generation; a separate
			// subset or appearance font keeps the size computed here.
			if (setFontSize && this.Font == currentPdfFont)
			{
				this.Font.Size = 0;
			}

			NetCore.ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "ET\nEMC\n");
			this.appearance.Graphics.CompressAndClose();
		}
	}
}
