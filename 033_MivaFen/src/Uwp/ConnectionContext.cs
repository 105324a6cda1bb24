/*
 * Measures and writes one run of shaped glyphs held in a ClientContext, using a
 * PdfUnicodeTrueTypeFont. CheckEmulator adds up the per-glyph advances and scales them from font
 * units to the font size. DeployAddin walks the same glyph arrays in parallel and skips
 * directional control characters. It passes each glyph and its character to the font, then buffers
 * glyph codes into a run that it flushes to the stream whenever a glyph with a nonzero
 * ExtractSelection offset must be written on its own, and again at the end. When the
 * ClientContext's SplitTemplate flag is set, the output is wrapped in a Span that carries the run
 * text as ActualText.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	class ConnectionContext : PaneStream
	{
		private ClientContext manager;

		internal ConnectionContext(string activeCategory, ClientContext nextLine, PdfFont manager) :
			base(activeCategory, manager)
		{
			this.manager = nextLine;
			// The run direction is PdfTextDirection.nextLine when the ClientContext's
			// NavigateEditor equals FormContext.nextLine, and PdfTextDirection.manager otherwise.
			this.userDataToken = (nextLine.NavigateEditor == FormContext.nextLine ? PdfTextDirection.nextLine : PdfTextDirection.manager);
			idToken = BuilderInfo.userDataToken;
		}

		internal ClientContext SplitTemplate
		{
			get
			{
				return manager;
			}
		}

		internal override double CheckEmulator(bool activeCategory)
		{
			double retVal = 0;

			double accSpaceWidth = 0.0d;

			PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)captionMap;
			// The scale factor is 1000 divided by the font's ResolveAction, and the size scaling
			// comes at the return. Example: an advance sum of 2048 with ResolveAction 2048 gives
			// 2048 × 0.488 ≈ 1000, then 1000 × 12 / 1000 = 12 at size 12.
			double wRatio = 1000.0d / font.ResolveAction;

			for (int i = 0; i < manager.CopyImage.Length; i++)
			{
				retVal += manager.CheckEmulator[i].JoinToolbox;

				// The CheckEmulator offsets of glyphs that have a nonzero advance are collected
				// here. They are subtracted from the total only when the caller passes false.
				if (manager.CheckEmulator[i].JoinToolbox != 0)
				{
					accSpaceWidth += manager.CheckEmulator[i].CheckEmulator;
				}
			}

			if (!activeCategory)
			{
				retVal -= accSpaceWidth;
			}

			return (retVal * wRatio) * captionMap.Size / 1000.0d;
		}

		internal override bool DeployAddin(System.IO.Stream libraryLocation, byte[] information, byte[] activeDevice, double category)
		{
			PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)captionMap;
			double wRatio = 1000.0d / font.ResolveAction;

			double accSpaceWidth = 0.0d;
			double prevWidth = 0.0d;

			// This replaces the ratio with Size / ResolveAction, so every offset written below
			// goes straight from font units to text-space units. Example: size 12 with
			// ResolveAction 2048 gives about 0.00586 per unit.
			wRatio = captionMap.Size / font.ResolveAction;

			int index = 0;
			if (manager.SplitTemplate)
			{
				PdfCosDictionary dictProperty = new PdfCosDictionary();
				dictProperty[PdfNames.ActualText] = new PdfCosString(lastReason);
				OptionsAttribute.ClearSelection(libraryLocation, "/Span", dictProperty);
			}

			for (int i = 0; i < manager.CopyImage.Length; i++)
			{
				// The value is cast through uint before int, so a value typed as a wider or signed
				// integer keeps its low 32 bits.
				int v_ch = (int)(uint)(manager.JoinToolbox[i]);

				if (// BIDI characters.
					v_ch == 0x200C ||
					v_ch == 0x200D ||
					v_ch == 0x200E ||
					v_ch == 0x200F ||
					v_ch == 0x202A ||
					v_ch == 0x202B ||
					v_ch == 0x202C ||
					v_ch == 0x202D ||
					v_ch == 0x202E ||
					v_ch == 0x2066 ||
					v_ch == 0x2067 ||
					v_ch == 0x2068 ||
					v_ch == 0x2069)
				{
					continue;
				}

				font.ViewFunction(manager.CopyImage[i], new int[] { v_ch });

				// A glyph with a nonzero ExtractSelection offset is written on its own. Any
				// pending run is flushed first. Then the position moves by the glyph's offsets,
				// the glyph is written, the position moves back by the same offsets, and it
				// finally moves by the advance when that advance is positive.
				if (manager.CheckEmulator[i].ExtractSelection != 0)
				{
					if (index > 0)
					{
						information[index++] = 0x3E;
						OptionsAttribute.FindDisk(libraryLocation, information, index);

						OptionsAttribute.AddStore(libraryLocation, accSpaceWidth * wRatio, prevWidth * wRatio);
						index = 0;
						accSpaceWidth = 0.0d;
					}

					OptionsAttribute.AddStore(libraryLocation, manager.CheckEmulator[i].CheckEmulator * wRatio, manager.CheckEmulator[i].ExtractSelection * wRatio);

					// The standalone glyph takes six bytes: the 0x3C byte at index 0, four code
					// bytes written by LoadDrive from index 1, and the 0x3E byte at index 5.
					information[0] = 0x3C;
					information[5] = 0x3E;

					BuilderTree.LoadDrive(manager.CopyImage[i], information, 1);
					OptionsAttribute.FindDisk(libraryLocation, information, 6);

					OptionsAttribute.AddStore(libraryLocation, -manager.CheckEmulator[i].CheckEmulator * wRatio, -manager.CheckEmulator[i].ExtractSelection * wRatio);

					if (manager.CheckEmulator[i].JoinToolbox > 0)
					{
						OptionsAttribute.AddStore(libraryLocation, manager.CheckEmulator[i].JoinToolbox * wRatio, manager.CheckEmulator[i].CopyImage * wRatio);
					}
				}
				else
				{
					if (index == 0)
					{
						information[index++] = 0x3C;
					}

					// The offset is converted to thousandths of the ResolveAction unit and rounded
					// by adding 0.5 before truncating. Example: 100 × 1000 / 2048 = 48.8, which
					// becomes 49. Negative values truncate toward zero instead of rounding.
					int adjustment = (int)(manager.CheckEmulator[i].CheckEmulator * 1000.0d / font.ResolveAction + 0.5d);

					if (manager.CheckEmulator[i].CheckEmulator != 0)
					{
						information[index++] = 0x3E;

						// The run is closed, the negated adjustment is written by
						// BuilderTree.JoinToolbox, and a new run is opened.
						// BuilderTree.JoinToolbox returns the next free index in the buffer.
						index = BuilderTree.JoinToolbox(-adjustment, information, index, activeDevice);

						information[index++] = 0x3C;
					}

					BuilderTree.LoadDrive(manager.CopyImage[i], information, index);
					// LoadDrive fills four bytes for each glyph code, so the index moves by four.
					index += 4;

					// The difference between the JoinToolbox and FreeQueue advances is converted
					// the same way and combined with the leading adjustment. This keeps the pen
					// position consistent after the glyph.
					if (adjustment != 0 ||
						manager.CheckEmulator[i].JoinToolbox != manager.CheckEmulator[i].FreeQueue)
					{
						int adjustment2 = (int)((manager.CheckEmulator[i].JoinToolbox -
							manager.CheckEmulator[i].FreeQueue) * 1000.0d / font.ResolveAction + 0.5d);

						information[index++] = 0x3E;

						index = BuilderTree.JoinToolbox((-adjustment2 + adjustment),
							information, index, activeDevice);

						information[index++] = 0x3C;
					}

					accSpaceWidth += manager.CheckEmulator[i].JoinToolbox;
				}
			}

			// A run that is still open is closed and written. Its accumulated advance is then
			// emitted as one move, after the Span is closed when SplitTemplate is set.
			if (index > 0)
			{
				information[index++] = 0x3E;
				OptionsAttribute.FindDisk(libraryLocation, information, index);

				if (manager.SplitTemplate)
				{
					OptionsAttribute.ReduceView(libraryLocation);
				}

				OptionsAttribute.AddStore(libraryLocation, accSpaceWidth * wRatio, prevWidth * wRatio);
			}
			else if (manager.SplitTemplate)
			{
				OptionsAttribute.ReduceView(libraryLocation);
			}

			return true;
		}
	}
}
