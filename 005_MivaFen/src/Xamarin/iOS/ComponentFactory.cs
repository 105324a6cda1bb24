/*
 * Measures and writes a shaped glyph run as PDF text. Both methods walk the run's glyph array
 * alongside its per-glyph position records, which hold an advance plus horizontal and vertical
 * offsets. FreeDisk turns those records into a width at the font size. ResolveReference streams
 * the glyphs as hex strings with numeric adjustments between them, and moves the text position
 * around glyphs that have a vertical offset.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ComponentFactory : DeploymentTree
	{
		BitmapDesigner glyphRun;

		internal ComponentFactory(string text, BitmapDesigner layout, MivaFen.Graphics.PdfFont font)
			: base(text, font)
		{
			this.glyphRun = layout;
			// The direction is 0 when the run's ShowQueue equals Partition.activeLock, otherwise
			// 1.
			this.rootSession = (MivaFen.Graphics.Text.PdfTextDirection)(layout.ShowQueue == Partition.activeLock ? 0 : 1);
			this.firstColor = OptionsHelper.rootSession;
		}

		internal BitmapDesigner AttachConfig
		{
			get
			{
				return this.glyphRun;
			}
		}

		internal override double FreeDisk(bool includeOffsets)
		{
			double totalAdvance = 0;
			double offsetSum = 0;
			MivaFen.Graphics.PdfUnicodeTrueTypeFont unicodeFont = (MivaFen.Graphics.PdfUnicodeTrueTypeFont)this.lastPath;
			// Together with the return line this gives totalAdvance * Size / PrintDatabase: 2048
			// units at size 12 with a PrintDatabase of 2048 gives 12.
			double scale = 1000d / unicodeFont.PrintDatabase;
			for (int index = 0; index < this.glyphRun.RegisterAssembly.Length; index++)
			{
				totalAdvance += this.glyphRun.FreeDisk[index].RebuildTextFile;
				// Offsets count only for glyphs with a nonzero advance, so zero-advance glyphs
				// never change the width.
				if ((this.glyphRun.FreeDisk[index].RebuildTextFile != 0))
				{
					offsetSum += this.glyphRun.FreeDisk[index].FreeDisk;
				}
			}
			if (!(includeOffsets))
			{
				totalAdvance -= offsetSum;
			}
			return totalAdvance * scale * this.lastPath.Size / 1000d;
		}

		internal override bool ResolveReference(System.IO.Stream stream, byte[] buffer, byte[] numberBuffer, double fontSize)
		{
			MivaFen.Graphics.PdfUnicodeTrueTypeFont unicodeFont = (MivaFen.Graphics.PdfUnicodeTrueTypeFont)this.lastPath;
			double scale = 1000d / unicodeFont.PrintDatabase;
			double pendingAdvance = 0;
			double pendingVertical = 0;
			// Replaces the 1000-based scale, because moves are given at the font size: an advance
			// of 500 with a PrintDatabase of 1000 at size 12 moves 6.
			scale = (this.lastPath.Size / unicodeFont.PrintDatabase);
			int length = 0;
			// Opens a dictionary carrying the original text as ActualText, which is closed by the
			// RemovePackage call after the loop.
			if (this.glyphRun.AttachConfig)
			{
				MivaFen.Core.Cos.PdfCosDictionary properties = new MivaFen.Core.Cos.PdfCosDictionary();
				properties[MivaFen.Core.PdfNames.ActualText] = new MivaFen.Core.Cos.PdfCosString(this.nextCategory);
				MivaFen.Xamarin.iOS.XmlFileService.ResolveDisk(stream, MivaFen.Xamarin.iOS.MethodContext.EditConnection(82023), properties);
			}
			for (int index = 0; index < this.glyphRun.RegisterAssembly.Length; index++)
			{
				int codePoint = this.glyphRun.RebuildTextFile[index];
				// Skips the zero-width joiner and non-joiner, the directional marks and the
				// bidirectional embedding and isolate controls.
				if (!(codePoint == 8204 || codePoint == 8205 || codePoint == 8206 || codePoint == 8207 || codePoint == 8234 || codePoint == 8235 || codePoint == 8236 || codePoint == 8237 || codePoint == 8238 || codePoint == 8294 || codePoint == 8295 || codePoint == 8296 || codePoint == 8297))
				{
					unicodeFont.CloseDomain(this.glyphRun.RegisterAssembly[index], new int[] { codePoint });
					// A vertically offset glyph can't stay in the open string. The string is
					// flushed with its pending advance, then the glyph is written alone between a
					// move to its offset and a move back.
					if ((this.glyphRun.FreeDisk[index].BatchBuildMethod != 0))
					{
						if (length > 0)
						{
							buffer[length++] = 0x3e;
							MivaFen.Xamarin.iOS.XmlFileService.CopyConfig(stream, buffer, length);
							MivaFen.Xamarin.iOS.XmlFileService.NavigateTreeNode(stream, pendingAdvance * scale, pendingVertical * scale);
							length = 0;
							pendingAdvance = 0;
						}
						MivaFen.Xamarin.iOS.XmlFileService.NavigateTreeNode(stream, this.glyphRun.FreeDisk[index].FreeDisk * scale, this.glyphRun.FreeDisk[index].BatchBuildMethod * scale);
						// Builds a one-glyph string: '<' at index 0, four hex bytes from index 1,
						// and '>' at index 5.
						buffer[0] = 0x3c;
						buffer[5] = 0x3e;
						MivaFen.Xamarin.iOS.ActionLayout.EditConnection(this.glyphRun.RegisterAssembly[index], buffer, 1);
						MivaFen.Xamarin.iOS.XmlFileService.CopyConfig(stream, buffer, 6);
						MivaFen.Xamarin.iOS.XmlFileService.NavigateTreeNode(stream, -(this.glyphRun.FreeDisk[index].FreeDisk * scale), -(this.glyphRun.FreeDisk[index].BatchBuildMethod * scale));
						if ((this.glyphRun.FreeDisk[index].RebuildTextFile > 0))
						{
							MivaFen.Xamarin.iOS.XmlFileService.NavigateTreeNode(stream, this.glyphRun.FreeDisk[index].RebuildTextFile * scale, this.glyphRun.FreeDisk[index].RegisterAssembly * scale);
						}
					}
					else
					{
						if (length == 0)
						{
							buffer[length++] = 0x3c;
						}
						// Converts the offset to thousandths of an em, rounded by adding 0.5: an
						// offset of 100 with a PrintDatabase of 2048 gives 49, which is written
						// negated before the glyph.
						int horizontalOffset = (int)((this.glyphRun.FreeDisk[index].FreeDisk * 1000d) / unicodeFont.PrintDatabase + 0.5);
						if ((this.glyphRun.FreeDisk[index].FreeDisk != 0))
						{
							buffer[length++] = 0x3e;
							length = MivaFen.Xamarin.iOS.ActionLayout.RebuildTextFile(-horizontalOffset, buffer, length, numberBuffer);
							buffer[length++] = 0x3c;
						}
						MivaFen.Xamarin.iOS.ActionLayout.EditConnection(this.glyphRun.RegisterAssembly[index], buffer, length);
						length += 4;
						// A number after the glyph corrects for the difference from RebuildAddin
						// and undoes the offset, so the next glyph lands at the shaped advance.
						if (((horizontalOffset != 0) || (this.glyphRun.FreeDisk[index].RebuildTextFile != this.glyphRun.FreeDisk[index].RebuildAddin)))
						{
							int adjustment = (int)(((this.glyphRun.FreeDisk[index].RebuildTextFile - this.glyphRun.FreeDisk[index].RebuildAddin) * 1000d) / unicodeFont.PrintDatabase + 0.5);
							buffer[length++] = 0x3e;
							length = MivaFen.Xamarin.iOS.ActionLayout.RebuildTextFile(-adjustment + horizontalOffset, buffer, length, numberBuffer);
							buffer[length++] = 0x3c;
						}
						pendingAdvance += this.glyphRun.FreeDisk[index].RebuildTextFile;
					}
				}
			}
			// Closes and flushes the open string, then moves past the advance accumulated since
			// the last flush.
			if (length > 0)
			{
				buffer[length++] = 0x3e;
				MivaFen.Xamarin.iOS.XmlFileService.CopyConfig(stream, buffer, length);
				if (this.glyphRun.AttachConfig)
				{
					MivaFen.Xamarin.iOS.XmlFileService.RemovePackage(stream);
				}
				MivaFen.Xamarin.iOS.XmlFileService.NavigateTreeNode(stream, pendingAdvance * scale, pendingVertical * scale);
			}
			else if (this.glyphRun.AttachConfig)
			{
				MivaFen.Xamarin.iOS.XmlFileService.RemovePackage(stream);
			}
			return true;
		}
	}
}
