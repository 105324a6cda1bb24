/*
 * Turns a per-code byte program, fetched from the LineTree through CloseActivator, into one
 * outline inside a GlyphDefinition. SplitClient opens the path with ReduceMenu and lets
 * UncheckTemplate replay the program as path calls. It then finishes with NavigateAction, scales
 * by 1/PrintStream and stores what DisableTreeNode returns.
 */
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Services;
using MivaFen.Core.IO;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Forms;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core.Color;
using MivaFen.Rendering.Core.ImageDecoders;
using MivaFen.Rendering.Core.Transparency;

namespace MivaFen.Render.Xamarin.iOS
{
	class DockingPaneStack
	{
		LineTree sessionCount;

		internal DockingPaneStack(LineTree sessionCount)
		{
			this.sessionCount = sessionCount;
		}

		internal GlyphDefinition SplitClient(int sessionCount, ExtensibleGraphicPath activePath)
		{
			GlyphDefinition retVal = new GlyphDefinition ();

			// Only codes below 256 are looked up. Larger codes, and a missing or empty program,
			// yield a GlyphDefinition with no outlines.
			if (sessionCount >= 0x100)
				return retVal;

			byte[] glyphExec = this.sessionCount.CloseActivator (sessionCount);

			if (glyphExec == null || glyphExec.Length == 0)
				return retVal;
				
			//Process glyph using instructions 
			activePath.ReduceMenu ();

			UncheckTemplate (glyphExec, activePath);

			activePath.NavigateAction ();

			// This is a uniform scale by the reciprocal of PrintStream: with a value of 1000, a
			// program coordinate of 500 ends up as 0.5.
			PdfMatrix fontRender = new PdfMatrix (1.0 / this.sessionCount.PrintStream, 0, 0, 1.0 / this.sessionCount.PrintStream, 0, 0);
            activePath.FindClient(fontRender);

            retVal.SplitClient.Add(activePath.DisableTreeNode());

			return retVal;
		}

		void UncheckTemplate (byte[] sessionCount, ExtensibleGraphicPath activePath)
		{
			int i = 0;
			// Each command byte is followed by its operands. An unknown byte, or a command whose
			// operands would run past the array, ends decoding and keeps whatever path was built
			// so far.
			while (i < sessionCount.Length) {
				switch (sessionCount [i]) {
                    case 109://m
					{
						if (i + 5 > sessionCount.Length)
							return;
						// Operands are big-endian signed 16-bit values: bytes 0xFF, 0x38 give
						// 65336, which the short cast turns into -200.
						double x = (short)(sessionCount [i + 1] * 256 + sessionCount [i + 2]);
						double y = (short)(sessionCount [i + 3] * 256 + sessionCount [i + 4]);
						activePath.SplitLine(x, y);
						i += 5;
						break;
					}
                    case 108://l
					{
						if (i + 5 > sessionCount.Length)
							return;
						double x = (short)(sessionCount [i + 1] * 256 + sessionCount [i + 2]);
						double y = (short)(sessionCount [i + 3] * 256 + sessionCount [i + 4]);

						activePath.EditVector(x, y);
						i += 5;
						break;
					}
                    case 99://c
					{
						if (i + 13 > sessionCount.Length)
							return;
						double x1 = (short)(sessionCount [i + 1] * 256 + sessionCount [i + 2]);
						double y1 = (short)(sessionCount [i + 3] * 256 + sessionCount [i + 4]);

						double x2 = (short)(sessionCount [i + 5] * 256 + sessionCount [i + 6]);
						double y2 = (short)(sessionCount [i + 7] * 256 + sessionCount [i + 8]);

						double x3 = (short)(sessionCount [i + 9] * 256 + sessionCount [i + 10]);
						double y3 = (short)(sessionCount [i + 11] * 256 + sessionCount [i + 12]);

						activePath.OpenView(x1, y1, x2, y2, x3, y3);

						i += 13;
						break;
					}
                    case 104://h
					{
						activePath.BatchBuildAction();			
						i++;
						break;
					}
                    default:
						return;
				}
			}
		}
	}
}
