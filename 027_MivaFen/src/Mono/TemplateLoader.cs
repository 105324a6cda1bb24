/*
 * Acts as the text action for one shaped glyph run in a Unicode TrueType font, measuring the run
 * from its positions and writing it as hex glyph strings with number adjustments. It moves by hand
 * around glyphs with a vertical offset. When the run asks for actual text, the output is wrapped
 * in a block carrying the action's text.
 */
namespace MivaFen.Mono
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;

	internal class TemplateLoader : ActionDictionary
	{
		private ReferenceTable run;

		internal TemplateLoader(string text, ReferenceTable run, PdfFont font) : base(text, font)
		{
			this.run = run;
			// Any run direction other than EditorStack.captionCollection becomes RightToLeft.
			this.nextWrapper = ((run.CloneView != EditorStack.captionCollection) ? PdfTextDirection.RightToLeft : PdfTextDirection.LeftToRight);
			this.lockHandle = ImageInvoker.nextWrapper;
		}

		internal ReferenceTable EnableDirectory
		{
			get
			{
				return this.run;
			}
		}

		/// <summary>
		/// Units convert as units * Size / SortFile; with SortFile 2048, an advance total of 1024
		/// and size 12 that gives 6. Offsets count only on glyphs with a nonzero advance and are
		/// removed when includeOffsets is false.
		/// </summary>
		internal override double ReplacePane(bool includeOffsets)
		{
			double totalAdvance = 0;
			double totalOffset = 0;
			var font = (PdfUnicodeTrueTypeFont)this.messageMap;
			double scale = 1000 / (double)font.SortFile;
			for (int i = 0; i < this.run.AllocateProject.Length; i++)
			{
				totalAdvance += (double)this.run.ReplacePane[i].SearchBitmap;
				if (this.run.ReplacePane[i].SearchBitmap != 0)
				{
					totalOffset += (double)this.run.ReplacePane[i].ReplacePane;
				}
			}
			if (!includeOffsets)
			{
				totalAdvance -= totalOffset;
			}
			return totalAdvance * scale * (double)this.messageMap.Size / 1000;
		}

		internal override bool ShowBuilder(System.IO.Stream stream, byte[] buffer, byte[] scratch, double offset)
		{
			var font = (PdfUnicodeTrueTypeFont)this.messageMap;
			double scale = 1000 / (double)font.SortFile;
			double pendingX = 0;
			double pendingY = 0;
			// Overwrites the value above; positions become text-space moves as units * Size /
			// SortFile.
			scale = this.messageMap.Size / (double)font.SortFile;
			int count = 0;
			if (this.run.EnableDirectory)
			{
				var properties = new PdfCosDictionary();
				properties[PdfNames.ActualText] = new PdfCosString(this.queryHandle);
				ComponentTable.CloseOutline(stream, ResourceList.FindBuilder(81573), properties);
			}
			for (int i = 0; i < this.run.AllocateProject.Length; i++)
			{
				int character = this.run.SearchBitmap[i];
				// Joiners, directional marks, embeddings, overrides and isolates produce no
				// output.
				if (character != 0x200C && character != 0x200D && character != 0x200E && character != 0x200F && character != 0x202A && character != 0x202B && character != 0x202C && character != 0x202D && character != 0x202E && character != 0x2066 && character != 0x2067 && character != 0x2068 && character != 0x2069)
				{
					font.ResolvePane(this.run.AllocateProject[i], new int[]
					{
						character
					});
					// A glyph with a vertical offset is written alone: pending glyphs are flushed,
					// the position moves by the offset, the glyph is written, the move is undone
					// and the advance applied.
					if (this.run.ReplacePane[i].ConnectDrive != 0)
					{
						if (count > 0)
						{
							// 60 and 62 are the ASCII '<' and '>' delimiting the hex string.
							buffer[count++] = 62;
							ComponentTable.UpdateStub(stream, buffer, count);
							ComponentTable.AllocateForm(stream, pendingX * scale, pendingY * scale);
							count = 0;
							pendingX = 0;
						}
						ComponentTable.AllocateForm(stream, this.run.ReplacePane[i].ReplacePane * scale, this.run.ReplacePane[i].ConnectDrive * scale);
						buffer[0] = 60;
						buffer[5] = 62;
						AssistantStack.FindBuilder(this.run.AllocateProject[i], buffer, 1);
						ComponentTable.UpdateStub(stream, buffer, 6);
						ComponentTable.AllocateForm(stream, -this.run.ReplacePane[i].ReplacePane * scale, -this.run.ReplacePane[i].ConnectDrive * scale);
						if (this.run.ReplacePane[i].SearchBitmap > 0)
						{
							ComponentTable.AllocateForm(stream, this.run.ReplacePane[i].SearchBitmap * scale, this.run.ReplacePane[i].AllocateProject * scale);
						}
					}
					else
					{
						if (count == 0)
						{
							buffer[count++] = 60;
						}
						// Example with SortFile 1000, x offset 50, advance 520 over an original
						// 500: -50 is written before the glyph and -20 + 50 = 30 after, so the
						// glyph shifts by its offset while the following text shifts only by the
						// advance change.
						int adjust = (int)(this.run.ReplacePane[i].ReplacePane * 1000 / (double)font.SortFile + 0.5);
						if (this.run.ReplacePane[i].ReplacePane != 0)
						{
							buffer[count++] = 62;
							count = AssistantStack.SearchBitmap(-adjust, buffer, count, scratch);
							buffer[count++] = 60;
						}
						AssistantStack.FindBuilder(this.run.AllocateProject[i], buffer, count);
						count += 4;
						if (adjust != 0 || this.run.ReplacePane[i].SearchBitmap != this.run.ReplacePane[i].NavigateImage)
						{
							int advanceAdjust = (int)((this.run.ReplacePane[i].SearchBitmap - this.run.ReplacePane[i].NavigateImage) * 1000 / (double)font.SortFile + 0.5);
							buffer[count++] = 62;
							count = AssistantStack.SearchBitmap(-advanceAdjust + adjust, buffer, count, scratch);
							buffer[count++] = 60;
						}
						// Advances of glyphs in the open string accumulate here and are applied as
						// one move when the string is flushed.
						pendingX += this.run.ReplacePane[i].SearchBitmap;
					}
				}
			}
			if (count > 0)
			{
				buffer[count++] = 62;
				ComponentTable.UpdateStub(stream, buffer, count);
				if (this.run.EnableDirectory)
				{
					ComponentTable.GenerateNetwork(stream);
				}
				ComponentTable.AllocateForm(stream, pendingX * scale, pendingY * scale);
			}
			else if (this.run.EnableDirectory)
			{
				ComponentTable.GenerateNetwork(stream);
			}
			return true;
		}
	}
}
