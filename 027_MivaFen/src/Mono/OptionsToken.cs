/*
 * A text run with a font that measures itself by the font's whole-string width, wraps into lines,
 * writes encoded bytes to a stream, and splits into word and separator tokens. New instances are
 * tagged DatabaseLayout.nodeInstance, the same tag the splitter gives word runs. Separator tokens
 * get other tags, which PackageSet.UncheckGroup reads. Trimming changes the stored text, so it
 * affects every later measure, layout or write.
 */
namespace MivaFen.Mono
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;

	internal class OptionsToken: PackageSet
	{
		internal OptionsToken(string text, PdfFont font)
			: base(text, font)
		{
			this.handlerID = DatabaseLayout.nodeInstance;
		}

		internal override void DisposeMethod(char[] trimChars)
		{
			this.lastCaption = this.lastCaption.TrimStart(trimChars);
		}

		internal override void SelectTreeNode(char[] trimChars)
		{
			this.lastCaption = this.lastCaption.TrimEnd(trimChars);
		}

		internal override double UncheckNode(bool flag)
		{
			return this.optionsLength.NavigatePage(this.lastCaption);
		}

		internal override PdfTextLineCollection DeleteNode(PdfStringLayoutOptions layoutOptions)
		{
			if(layoutOptions == null)
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(81584));
			}

			if(layoutOptions.Width <= 0.0)
			{
				throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(81643));
			}

			List<PdfTextLine> lines = new List<PdfTextLine>();
			List<String> strL = RegistryOptions.AddOutline(this.lastCaption, this.optionsLength, layoutOptions);
			for(int i = 0; i < strL.Count; i++)
			{
				PdfTextLine line = new AspectEditor(strL[i], this.optionsLength, new PdfVisualRectangle(0, 0, this.optionsLength.NavigatePage(strL[i]), this.optionsLength.NavigateLine));
				lines.Add(line);
			}

			return new PdfTextLineCollection(lines);
		}

		internal override bool CloneTextFile(System.IO.Stream stream, byte[] startBytes, byte[] endBytes, double spacing)
		{
			byte[] buffer = null;
			// Only trailing whitespace is removed; leading spaces are kept and written.
			string txtS = this.lastCaption.TrimEnd();
			if(spacing > 0)
			{
				buffer = this.optionsLength.TestAction(txtS, spacing, this.optionsLength.ListBuilder);
			}
			else
			{
				buffer = this.optionsLength.CloneReference(txtS, this.optionsLength.ListBuilder);
			}
			VectorLoader.UncheckDomain(stream, buffer);

			return false;
		}

		internal override List<PackageSet> DisconnectFile()
		{
			List<PackageSet> textValues = new List<PackageSet>();
			OptionsToken optt;
			int startI = 0;
			int txtL = 0;
			// Walks the text once and collects runs of other characters by start and length. Each
			// space or newline first flushes the pending run, then becomes a one-character token
			// of its own.
			for(int i = 0; i < this.lastCaption.Length; i++)
			{
				if(this.lastCaption[i] == ' ' || this.lastCaption[i] == '\n')
				{
					if(txtL > 0)
					{
						optt = new OptionsToken(this.lastCaption.Substring(startI, txtL), this.optionsLength);
						optt.ResolveActivity = DatabaseLayout.nodeInstance;
						textValues.Add(optt);
						txtL = 0;
					}
					optt = new OptionsToken(this.lastCaption.Substring(i, 1), this.optionsLength);
					// A space is tagged ServerOperation and a newline baseUrl, so "ab c\n" gives
					// "ab", " ", "c", "\n".
					optt.ResolveActivity = (this.lastCaption[i] == ' ' ? DatabaseLayout.ServerOperation : DatabaseLayout.baseUrl);
					textValues.Add(optt);
				}
				else
				{
					if(txtL == 0)
					{
						startI = i;
					}
					txtL = txtL + 1;
				}
			}

			// Flushes a final run that no separator ended; an empty text yields an empty list.
			if(txtL > 0)
			{
				optt = new OptionsToken(this.lastCaption.Substring(startI, txtL), this.optionsLength);
				optt.ResolveActivity = DatabaseLayout.nodeInstance;
				textValues.Add(optt);
			}

			return textValues;
		}
	}
}
