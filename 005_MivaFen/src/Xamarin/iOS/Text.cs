/*
 * Writes shaped glyph runs to a PDF content stream and measures how wide they are. FileAttribute
 * holds a token whose parallel arrays give, for each glyph, an id, a code point and a position
 * record. It divides by the font's SelectTextFile value to turn font units into text-space
 * distances. PackageOptions is a text line that builds its own run from a string and a font, and
 * hands stream writing on to that run with the caller's shared buffers.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Core.Cos;
namespace MivaFen.Xamarin.iOS
{
    internal class FileAttribute : BitmapOptions
    {
        private TemplateToken textToken;
        
        internal FileAttribute(string text, TemplateToken token, PdfFont font)
        :
            base(text, font)
        {
            this.textToken = token;
            // Only an AddIcon equal to TreeNodeList.lastUserData gives left-to-right; every other
            // value gives right-to-left.
            propStoreHeader = token.AddIcon == TreeNodeList.lastUserData ? PdfTextDirection.Ltr : PdfTextDirection.Rtl;
            handlerCollection = ActivatorCollection.propStoreHeader;
        }
        
        internal TemplateToken SortDevice
        {
            get { return textToken; }
        }
        
        internal override double FreeDomain(bool includeOffsets)
        {
            double advance = 0d;
            double offsets = 0d;
            PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)filterID;
            double scale = 1000d / font.SelectTextFile;
            int index = 0;
            // The loop runs over the glyph id array, so the FreeDomain position array must be at
            // least as long.
            while (index < textToken.DisableTemplate.Length)
            {
                advance += textToken.FreeDomain[index].ToggleToolbox;
                // Offsets are summed only for glyphs that advance, so glyphs with zero advance add
                // nothing to the offset total.
                if (textToken.FreeDomain[index].ToggleToolbox != 0)
                {
                    offsets += textToken.FreeDomain[index].FreeDomain;
                }
                index++;
            }
            if (!includeOffsets)
            {
                advance -= offsets;
            }
            // This equals advance times Size over SelectTextFile: a sum of 1024 with
            // SelectTextFile 2048 at size 12 gives 6.
            return advance * scale * filterID.Size / 1000;
        }
        
        internal override bool PublishBitmap(Stream stream, byte[] buffer, byte[] numberBuffer, double factor)
        {
			PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)filterID;
			double scale = 1000.0 / font.SelectTextFile;
			double advance = 0d;
			double offsetY = 0d;
			// The scale used for every move below is Size divided by SelectTextFile, which
			// converts font units to text space.
			scale = filterID.Size / font.SelectTextFile;
			int length = 0;
			// When SortDevice is set, the glyphs are wrapped in a marked-content section carrying
			// parentData as ActualText, and the FindComponent call at the end closes that section.
			if (this.textToken.SortDevice)
			{
				PdfCosDictionary properties = new PdfCosDictionary();
				properties[PdfNames.ActualText] = new PdfCosString(parentData);
				DomainOptions.BatchBuildTemplate(stream, DirectoryOptions.FreeControl(82023), properties);
			}
			for (int index = 0; index < this.textToken.DisableTemplate.Length; index++)
			{
				int codePoint = this.textToken.ToggleToolbox[index];
				if (codePoint != 8204)
				{
					if (codePoint != 8205 && codePoint != 8206 && codePoint != 8207 && codePoint != 8234 && codePoint != 8235 && codePoint != 8236 && codePoint != 8237 && codePoint != 8238 && codePoint != 8294 && codePoint != 8295 && codePoint != 8296 && codePoint != 8297)
					{
						// Each glyph that is kept is registered on the font with its code point
						// before it is written.
						font.NavigateMemory(this.textToken.DisableTemplate[index], new int[]
						{
							codePoint
						});
						// A nonzero CleanTemplate cannot join the pending group, so the glyph is
						// placed by explicit moves instead.
						if (this.textToken.FreeDomain[index].CleanTemplate != 0)
						{
							// This flushes the pending group and moves past its collected advance
							// so that the next glyph starts in the right place; advance then
							// restarts at zero.
							if (length > 0)
							{
								buffer[length++] = 62;
								DomainOptions.NavigateQueue(stream, buffer, length);
								DomainOptions.DisconnectMenu(stream, advance * scale, offsetY * scale);
								length = 0;
								advance = 0f;
							}
							// The code moves to the glyph's offset, writes the glyph as a lone
							// six-byte group (60, four id bytes, 62), and then moves back by the
							// same offset.
							DomainOptions.DisconnectMenu(stream, this.textToken.FreeDomain[index].FreeDomain * scale, this.textToken.FreeDomain[index].CleanTemplate * scale);
							buffer[0] = 60;
							buffer[5] = 62;
							WindowSettings.FreeControl(this.textToken.DisableTemplate[index], buffer, 1);
							DomainOptions.NavigateQueue(stream, buffer, 6);
							DomainOptions.DisconnectMenu(stream, -this.textToken.FreeDomain[index].FreeDomain * scale, -this.textToken.FreeDomain[index].CleanTemplate * scale);
							// Only a positive advance is applied, with ToggleToolbox used
							// horizontally and DisableTemplate vertically.
							if (this.textToken.FreeDomain[index].ToggleToolbox > 0)
							{
								DomainOptions.DisconnectMenu(stream, this.textToken.FreeDomain[index].ToggleToolbox * scale, this.textToken.FreeDomain[index].DisableTemplate * scale);
							}
						}
						else
						{
							if (length == 0)
							{
								buffer[length++] = 60;
							}
							// The offset is converted to thousandths and rounded: 100 units with
							// SelectTextFile 2048 gives 48.8 plus 0.5, which truncates to 49.
							int offsetX = (int)(this.textToken.FreeDomain[index].FreeDomain * 1000.0 / font.SelectTextFile + 0.5);
							// The group is closed so that the number -offsetX can be written
							// between groups, and then it is reopened.
							if (this.textToken.FreeDomain[index].FreeDomain != 0)
							{
								buffer[length++] = 62;
								length = WindowSettings.ToggleToolbox(-offsetX, buffer, length, numberBuffer);
								buffer[length++] = 60;
							}
							WindowSettings.FreeControl(this.textToken.DisableTemplate[index], buffer, length);
							// Each glyph id takes four bytes in the buffer.
							length += 4;
							if (offsetX != 0 || this.textToken.FreeDomain[index].ToggleToolbox != this.textToken.FreeDomain[index].InsertMenu)
							{
								// The value written undoes the offset shift and corrects the
								// advance: ToggleToolbox 1100, InsertMenu 1000 and SelectTextFile
								// 2048 give 49, so with offsetX 49 the number written is 0.
								int advanceAdjustment = (int)((this.textToken.FreeDomain[index].ToggleToolbox - this.textToken.FreeDomain[index].InsertMenu) * 1000.0 / font.SelectTextFile + 0.5);
								buffer[length++] = 62;
								length = WindowSettings.ToggleToolbox(-advanceAdjustment + offsetX, buffer, length, numberBuffer);
								buffer[length++] = 60;
							}
							// Only grouped glyphs add to advance, and it is applied as a single
							// move when the group is flushed.
							advance += this.textToken.FreeDomain[index].ToggleToolbox;
						}
					}
				}
			}
			if (length > 0)
			{
				buffer[length++] = 62;
				DomainOptions.NavigateQueue(stream, buffer, length);
				// Marked content is closed after the last group is written but before the final
				// move.
				if (this.textToken.SortDevice)
				{
					DomainOptions.FindComponent(stream);
				}
				DomainOptions.DisconnectMenu(stream, advance * scale, offsetY * scale);
			}
			else if (this.textToken.SortDevice)
			{
				DomainOptions.FindComponent(stream);
			}
			return true;
        }
    }

    internal class PackageOptions : PdfTextLine
    {
        private ContextConverter textRun;

        internal PackageOptions(string text, PdfFont font, PdfVisualRectangle bounds)
        :
            base(bounds)
        {
            
            textRun = new ContextConverter(text, font);
        }

        public override string Text
        {
            get { return textRun.EnableXmlFile; }
        }

        internal override double InsertMenu
        {
            // The run's FindQueue computes this from the text with trailing white space removed,
            // so trailing spaces do not count.
            get { return textRun.FindQueue.HideReference(textRun.EnableXmlFile.TrimEnd()); }
        }

        internal override bool ToggleToolbox
        {
            // This is true when the text ends with either of two strings fetched from
            // DirectoryOptions.FreeControl.
            get { return Text.EndsWith(DirectoryOptions.FreeControl(74684)) || Text.EndsWith(DirectoryOptions.FreeControl(24919)); }
        }

        internal override void DisableTemplate(Stream stream, byte[] buffer, byte[] numberBuffer, double factor)
        {
            // Writing is handed to the run with the caller's buffers and factor passed unchanged.
            bool written = textRun.PublishBitmap(stream, buffer, numberBuffer, factor);
        }
    }

}
