/*
 * Turns a string into shaped runs for a Unicode TrueType font, then into words. The constructor
 * normalizes the string and splits its code points into segments. It uses the GroupSerializer path
 * when QueueConverter.NavigateProcess accepts them; otherwise one left-to-right segment holds them
 * all. It then groups the segments into lines and shapes one run per line. SplitBookmark splits
 * each run into PackageDictionary words, pairing runs[i] with lines[i].
 */
using MivaFen.Core;
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class StoreTree : TextFileQueue
	{
		private List<NodeFactory> lines;
		private List<SolutionSite> runs;

		internal StoreTree(string str, PdfFont font, PdfTextDirection direction)
            : base(str, font)
		{
			containerSet = direction;

            string p = str.Replace(SelectionResolver.NavigateProcess(82325), SelectionResolver.NavigateProcess(25235)).Replace(SelectionResolver.NavigateProcess(75000), "").Replace(SelectionResolver.NavigateProcess(25676), SelectionResolver.NavigateProcess(82330));

			List<DiskQueue> st = null;

			int[] m = ConditionTable.DisconnectForm(p);

			if (QueueConverter.NavigateProcess(m))
			{
                GroupSerializer pp = GroupSerializer.OpenPath(m, direction == PdfTextDirection.RightToLeft ? PathToken.nextData : PathToken.nodeInitialized);
                QueueConverter.ResolveServer(pp);

                st = QueueConverter.DisconnectForm(pp, direction);
			}
			else
			{
				DiskQueue segment = new DiskQueue();
				segment.childId = PdfTextDirection.LeftToRight;
				segment.sessionLength = m;

				st = new List<DiskQueue>();
				st.Add(segment);
			}

			// Throws InvalidCastException for any font that is not a PdfUnicodeTrueTypeFont.
			PdfUnicodeTrueTypeFont font2 = (PdfUnicodeTrueTypeFont)font;
			runs = new List<SolutionSite>();
			ViewQueue runBuilder = new ViewQueue();

			lines = ConfigToken.BatchBuildLine(st);

			for (int j = 0; j < lines.Count; j++)
			{
				SolutionSite run = runBuilder.BatchBuildLine(lines[j].DisconnectForm, font2, lines[j].ResolveServer.nextData, lines[j].ResolveServer.EditAspect);
				runs.Add(run);
			}

			sessionLength = PathTable.sessionLength;
		}

		internal override List<TextFileQueue> SplitBookmark()
		{
			List<TextFileQueue> wrds = new List<TextFileQueue>();

			for (int i = 0; i < lines.Count; i++)
			{
				List<SolutionSite> lineRuns = runs[i].BuildFile();
				NodeFactory line = lines[i];
				string[] grps = line.EditAspect();

				// For lines of this direction, the text pieces are reversed so they pair with the
				// runs in order; for example, a, b, c becomes c, b, a.
				if (line.ResolveServer.nextData == AddinToken.childId)
				{
					string[] r = new string[grps.Length];
					for (int j = grps.Length - 1; j >= 0; j--)
						r[grps.Length - j - 1] = grps[j];
					grps = r;
				}

				int stringCounter = 0;

				for (int j = 0; j < lineRuns.Count; j++)
				{
					PackageDictionary x;
					// Separator runs get a fixed string and a kind: a run starting with code point
					// 32 gets PathTable.nodeInitialized, and any other gets PathTable.nextData,
					// which ActionSet.ReplaceFile treats as a line break. Every other run takes
					// the next text piece, so their count must not exceed the number of pieces.
					if (lineRuns[j].DisconnectPartition)
					{
                        x = new PackageDictionary(lineRuns[j].SplitBookmark[0] == 32 ? SelectionResolver.NavigateProcess(18973) : SelectionResolver.NavigateProcess(25235), lineRuns[j], userDataHeader);
                        x.BuildFile = lineRuns[j].SplitBookmark[0] == 32 ? PathTable.nodeInitialized : PathTable.nextData;
					}
					else
					{
						x = new PackageDictionary(grps[stringCounter], lineRuns[j], userDataHeader);
						stringCounter++;
					}

                    x.ExitGroup = line.ResolveServer.nextData == AddinToken.nextData ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
					wrds.Add(x);
				}
			}

			return wrds;
		}

		/// <summary>
		/// Removes leading runs made of exactly one nonzero code point, stopping at the first run
		/// that is longer, empty or holds zero; the argument is not read.
		/// </summary>
		internal override void ReplaceFile(char[] m)
		{
			while (runs.Count > 0)
			{
				if (runs[0].SplitBookmark.Length != 1)
					break;
				else if (runs[0].SplitBookmark[0] == 0)
					break;
				runs.RemoveAt(0);
			}
		}

		internal override void BatchBuildTreeNode(char[] m)
		{
			while (runs.Count > 0)
			{
				if (runs[runs.Count - 1].SplitBookmark.Length != 1)
					break;
				else if (runs[runs.Count - 1].SplitBookmark[0] == 0)
					break;
				runs.RemoveAt(runs.Count - 1);
			}
		}

		/// <summary>
		/// Sums the run widths in font units and scales them by size and horizontal scaling; bp is
		/// not read. Example: 2000 units, DetachActivator 1000, size 10 and scaling 50 give 2000 *
		/// 1 * 10 / 1000 * 0.5 = 10.
		/// </summary>
		internal override double UpdateOptions(bool bp)
		{
			double length = 0;
			PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)userDataHeader;
            double ufs = 1000.0 / font.DetachActivator;

			for (int j = 0; j < runs.Count; j++)
				length += runs[j].DisableDrive;

			return length * ufs * userDataHeader.Size / 1000.0 * userDataHeader.HorizontalScaling / 100.0;
		}
	}
}
