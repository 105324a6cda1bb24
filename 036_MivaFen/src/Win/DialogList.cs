/*
 * Segment for one shaped glyph run of a TrueType font: it measures the run from per-glyph advances
 * and writes its glyph IDs into a stream. Glyphs without a vertical offset are batched into one
 * hex string with numeric adjustments between them. A glyph with a vertical offset flushes that
 * batch and is drawn alone between a move out and a move back.
 */
using System.IO;
using MivaFen;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
namespace MivaFen.Win
{
	internal class DialogList : StreamConverter
	{
		private OutlineQueue shapedRun;
		internal DialogList(string text, OutlineQueue run, MivaFen.Graphics.PdfFont font) : base(text, font)
		{
			this.shapedRun = run;
			this.colorAvailable = run.FindFunction != TeltanexToken.nextReason ? PdfTextDirection.RightToLeft : PdfTextDirection.LeftToRight;
			caption = ActionContext.colorAvailable;
		}
		internal OutlineQueue ProcessTeltanex
		{
			get
			{
				return shapedRun;
			}
		}
		internal override double TestProcess(bool includeTrailing)
		{
			double width = 0d;
			double offsets = 0d;
			MivaFen.Graphics.PdfUnicodeTrueTypeFont trueTypeFont = (MivaFen.Graphics.PdfUnicodeTrueTypeFont)parentReason;
			double scale = 1000d / trueTypeFont.OpenPackage;
			// Advances are summed for every glyph, but x offsets only for glyphs that advance, and
			// those offsets are subtracted when trailing content is excluded. Example: Size 10,
			// OpenPackage 1000, advances 500 and 500 give 1000 * 10 / 1000 = 10.
			for (int i = 0; i < shapedRun.DisconnectControl.Length; i++)
			{
				width = width + shapedRun.TestProcess[i].ConnectToolbox;
				if (shapedRun.TestProcess[i].ConnectToolbox != 0)
				{
					offsets = offsets + shapedRun.TestProcess[i].TestProcess;
				}
			}
			if (!includeTrailing)
			{
				width = width - offsets;
			}
			return width * scale * parentReason.Size / 1000d;
		}
		internal override bool ViewFunction(System.IO.Stream stream, byte[] buffer, byte[] scratch, double width)
		{
			MivaFen.Graphics.PdfUnicodeTrueTypeFont trueTypeFont = (MivaFen.Graphics.PdfUnicodeTrueTypeFont)parentReason;
			double pendingAdvance = 0d;
			double yOffset = 0d;
			double scale = parentReason.Size / trueTypeFont.OpenPackage;
			int position = 0;
			MivaFen.Core.Cos.PdfCosDictionary properties;
			if (shapedRun.ProcessTeltanex)
			{
				properties = new MivaFen.Core.Cos.PdfCosDictionary();
				// The text held in @lock is stored under ActualText; the matching FreeNode is
				// issued after the glyphs in both end branches.
				properties[MivaFen.Core.PdfNames.ActualText] = new MivaFen.Core.Cos.PdfCosString(@lock);
				ProjectSite.ConnectAspect(stream, ImageEditor.HideConnection(81821), properties);
			}
			for (int g = 0; g < shapedRun.DisconnectControl.Length; g++)
			{
				int codePoint = shapedRun.ConnectToolbox[g];
				switch (codePoint)
				{
				case 8204:
					break;
				case 8205:
					break;
				default:
					// These code points, like 8204 and 8205 above, emit nothing and add no
					// advance.
					if (codePoint != 8206 && codePoint != 8207 && codePoint != 8234 && codePoint != 8235 && codePoint != 8236 && codePoint != 8237 && codePoint != 8238 && codePoint != 8294 && codePoint != 8295 && codePoint != 8296 && codePoint != 8297)
					{
						trueTypeFont.ReplaceResource(shapedRun.DisconnectControl[g], new int[] {codePoint});
						if (shapedRun.TestProcess[g].ExitStub != 0)
						{
							// Any open batch is closed with '>' (62) and written, then
							// pendingAdvance is applied as a move so the lone glyph lands after
							// the batched ones.
							if (position > 0)
							{
								buffer[position++] = 62;
								ProjectSite.FormatDeployment(stream, buffer, position);
								ProjectSite.QuoteDeployment(stream, pendingAdvance * scale, yOffset * scale);
								position = 0;
								pendingAdvance = 0;
							}
							ProjectSite.QuoteDeployment(stream, shapedRun.TestProcess[g].TestProcess * scale, shapedRun.TestProcess[g].ExitStub * scale);
							// A lone glyph is '<', four hex digits from HideConnection and '>',
							// six bytes in all; moving back by the offset restores the pen before
							// the advance is applied.
							buffer[0] = 60;
							buffer[5] = 62;
							SelectionConverter.HideConnection(shapedRun.DisconnectControl[g], buffer, 1);
							ProjectSite.FormatDeployment(stream, buffer, 6);
							ProjectSite.QuoteDeployment(stream, -shapedRun.TestProcess[g].TestProcess * scale, -shapedRun.TestProcess[g].ExitStub * scale);
							if (shapedRun.TestProcess[g].ConnectToolbox > 0)
							{
								ProjectSite.QuoteDeployment(stream, shapedRun.TestProcess[g].ConnectToolbox * scale, shapedRun.TestProcess[g].DisconnectControl * scale);
							}
						}
						else
						{
							if (position == 0)
							{
								buffer[position++] = 60;
							}
							// Offset in thousandths of OpenPackage, rounded by adding 0.5: an x
							// offset of 100 with OpenPackage 2048 gives 48.83 + 0.5, which
							// truncates to 49.
							int offset = (int)(shapedRun.TestProcess[g].TestProcess * 1000d / trueTypeFont.OpenPackage + 0.5);
							if (shapedRun.TestProcess[g].TestProcess != 0)
							{
								buffer[position++] = 62;
								position = SelectionConverter.ConnectToolbox(-offset, buffer, position, scratch);
								buffer[position++] = 60;
							}
							SelectionConverter.HideConnection(shapedRun.DisconnectControl[g], buffer, position);
							position += 4;
							// An adjustment is written when the glyph is shifted or its shaped
							// advance differs from ExtractOutline, and -adjustment + offset also
							// takes back the earlier shift. Example: OpenPackage 1000, advance
							// 600, ExtractOutline 500 and no offset write -100.
							if (offset != 0 || shapedRun.TestProcess[g].ConnectToolbox != shapedRun.TestProcess[g].ExtractOutline)
							{
								int adjustment = (int)((shapedRun.TestProcess[g].ConnectToolbox - shapedRun.TestProcess[g].ExtractOutline) * 1000d / trueTypeFont.OpenPackage + 0.5);
								buffer[position++] = 62;
								position = SelectionConverter.ConnectToolbox(-adjustment + offset, buffer, position, scratch);
								buffer[position++] = 60;
							}
							pendingAdvance = pendingAdvance + shapedRun.TestProcess[g].ConnectToolbox;
						}
					}
					break;
				}
			}
			if (position > 0)
			{
				buffer[position++] = 62;
				ProjectSite.FormatDeployment(stream, buffer, position);
				if (shapedRun.ProcessTeltanex)
				{
					ProjectSite.FreeNode(stream);
				}
				ProjectSite.QuoteDeployment(stream, pendingAdvance * scale, yOffset * scale);
			}
			else
			{
				if (shapedRun.ProcessTeltanex)
				{
					ProjectSite.FreeNode(stream);
				}
			}
			return true;
		}
	}
}
