/*
 * Represents one word built from a glyph run of a Unicode TrueType font. It reports the run's
 * width scaled to the font size and writes the run's glyphs as hex strings into a content stream.
 * Glyphs with a nonzero DisableDrive offset are written one at a time between position moves. The
 * other glyphs are gathered into one hex string, with numeric adjustments for offsets and advance
 * differences. The font must be a PdfUnicodeTrueTypeFont, or the casts fail.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class PackageDictionary : TextFileQueue
	{
		private SolutionSite tree;

        internal PackageDictionary(string str, SolutionSite run, PdfFont font)
			: base(str, font)
		{
			tree = run;
            containerSet = run.BuildPage == AddinToken.nextData ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
			sessionLength = PathTable.containerSet;
		}

		internal SolutionSite CloseMenuItem
		{
			get { return tree; }
		}

		/// <summary>
		/// Sums the glyph advances in font units; when bp is false, it subtracts the UpdateOptions
		/// value of each glyph with a nonzero advance. Example: a sum of 1000, DetachActivator 2000
		/// and size 12 give 1000 * 0.5 * 12 / 1000 = 6.
		/// </summary>
		internal override double UpdateOptions(bool bp)
		{
			double length = 0;
			double swss = 0;
			PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)userDataHeader;
            double ufs = 1000.0 / font.DetachActivator;

			for (int j = 0; j < tree.BatchBuildTreeNode.Length; j++)
			{
				length += tree.UpdateOptions[j].ReplaceFile;
				if (tree.UpdateOptions[j].ReplaceFile != 0)
					swss += tree.UpdateOptions[j].UpdateOptions;
			}

			if (!bp)
				length -= swss;

			return length * ufs * userDataHeader.Size / 1000.0;
		}

		internal override bool DisconnectPartition(Stream contentStream, byte[] hexTable, byte[] chunkBuffer, double wordSpacing)
		{
			PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)userDataHeader;
            double ufs = 1000.0 / font.DetachActivator;
			double x = 0;
			double y = 0;

			ufs = userDataHeader.Size / font.DetachActivator;

			int dl = 0;

			// With CloseMenuItem set, the glyphs are enclosed in a sequence whose properties carry
			// the word text as ActualText, and ReduceWindow closes that sequence at the end in
			// either branch.
			if (tree.CloseMenuItem)
			{
				PdfCosDictionary properties = new PdfCosDictionary();
                properties[PdfNames.ActualText] = new PdfCosString(syncObjectSet);

                FileManager.ExitWindow(contentStream, SelectionResolver.NavigateProcess(82339), properties);
			}


			for (int j = 0; j < tree.BatchBuildTreeNode.Length; j++)
			{
				int ch = tree.ReplaceFile[j];

				// Unicode joiners, direction marks and the bidirectional embedding, override and
				// isolate controls are not drawn.
				if (ch == 0x200C || ch == 0x200D || ch == 0x200E || ch == 0x200F ||
					  ch == 0x202A || ch == 0x202B || ch == 0x202C || ch == 0x202D || ch == 0x202E ||
					  ch == 0x2066 || ch == 0x2067 || ch == 0x2068 || ch == 0x2069)
					continue;

				font.ExtractDockingPane(tree.BatchBuildTreeNode[j], new int[] { ch });

				if (tree.UpdateOptions[j].DisableDrive != 0)
				{
					if (dl > 0)
					{
						hexTable[dl++] = (byte)'>';

						FileManager.TestPackage(contentStream, hexTable, dl);

						FileManager.JoinView(contentStream, x * ufs, y * ufs);
						dl = 0;
						x = 0;
					}

					FileManager.JoinView(contentStream, tree.UpdateOptions[j].UpdateOptions * ufs, tree.UpdateOptions[j].DisableDrive * ufs);
					// A lone glyph takes six bytes: '<', four hex digits and '>'.
					hexTable[0] = (byte)'<';
					hexTable[5] = (byte)'>';
					ConditionTable.NavigateProcess(tree.BatchBuildTreeNode[j], hexTable, 1);
					FileManager.TestPackage(contentStream, hexTable, 6);
					FileManager.JoinView(contentStream, -tree.UpdateOptions[j].UpdateOptions * ufs, -tree.UpdateOptions[j].DisableDrive * ufs);

					if (tree.UpdateOptions[j].ReplaceFile > 0)
						FileManager.JoinView(contentStream, tree.UpdateOptions[j].ReplaceFile * ufs, tree.UpdateOptions[j].BatchBuildTreeNode * ufs);
				}
				else
				{
					if (dl == 0)
						hexTable[dl++] = (byte)'<';

					// Converts the glyph offset to thousandths of the font scale, rounding by
					// adding 0.5 before the cast. Example: an offset of 100 with DetachActivator
					// 2048 gives 49, written as -49 between the string parts.
					int xi = (int)(tree.UpdateOptions[j].UpdateOptions * 1000.0 / font.DetachActivator + 0.5);
					if (tree.UpdateOptions[j].UpdateOptions != 0)
					{
						hexTable[dl++] = (byte)'>';
						dl = ConditionTable.ReplaceFile(-xi, hexTable, dl, chunkBuffer);
						hexTable[dl++] = (byte)'<';
					}

					ConditionTable.NavigateProcess(tree.BatchBuildTreeNode[j], hexTable, dl);
					dl += 4;

					// A second adjustment undoes the offset and corrects an advance that differs
					// from SplitBookmark, so later glyphs stay in place.
					if (xi != 0 || tree.UpdateOptions[j].ReplaceFile != tree.UpdateOptions[j].SplitBookmark)
					{
						int delta = (int)((tree.UpdateOptions[j].ReplaceFile - tree.UpdateOptions[j].SplitBookmark) * 1000.0 / font.DetachActivator + 0.5);
						hexTable[dl++] = (byte)'>';
						dl = ConditionTable.ReplaceFile(-delta + xi, hexTable, dl, chunkBuffer);
						hexTable[dl++] = (byte)'<';
					}

					x += tree.UpdateOptions[j].ReplaceFile;
				}
			}

			if (dl > 0)
			{
				hexTable[dl++] = (byte)'>';
				FileManager.TestPackage(contentStream, hexTable, dl);
				if (tree.CloseMenuItem)
					FileManager.ReduceWindow(contentStream);
				FileManager.JoinView(contentStream, x * ufs, y * ufs);
			}
			else if (tree.CloseMenuItem)
			{
				FileManager.ReduceWindow(contentStream);
			}

			return true;
		}
	}
}
