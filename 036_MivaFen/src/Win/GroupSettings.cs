/*
 * Splits text items into runs of a single script. JoinLine classifies each item's code points with
 * ApplyComponet and starts a new AddinTable whenever a classified code point differs from the run
 * in progress, while unclassified ones join whatever run is open. Runs never cross item
 * boundaries, and each run is tagged Server for right-to-left items and Client otherwise.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
	internal class GroupSettings
	{
		internal static List<AddinTable> JoinLine(List<MenuItemSettings> layoutTextItemInfo)
		{
			List<AddinTable> result = new List<AddinTable>();
			// None means no script has been seen yet in the current item, so the first code points
			// are accepted whatever they are.
			ComponentTree currentRun = ComponentTree.None;

			List<int> buffer = new List<int>();
			for (int j = 0; j < layoutTextItemInfo.Count; j++)
			{
				var treeNodes = layoutTextItemInfo[j].TreeNodes;
				for (int i = 0; i < treeNodes.Length; i++)
				{
					ComponentTree newRun = ApplyComponet(treeNodes[i], layoutTextItemInfo[j].RightToLeft);
					// Example in a left-to-right item: a, b and space all classify as
					// LatinOrGreek; 1488 classifies as Hebrew and differs, so a, b and space are
					// flushed as one LatinOrGreek run and 1488 starts the next.
					if (newRun == ComponentTree.None || currentRun == ComponentTree.None || currentRun == newRun)
					{
						buffer.Add(treeNodes[i]);
					}
					else
					{
						// The flushed run is tagged with currentRun, the script of the buffered
						// text, not with newRun.
						EmulatorDictionary glyphAnalysis = new EmulatorDictionary(layoutTextItemInfo[j].RightToLeft == PdfTextDirection.RightToLeft ? AddinSite.Server : AddinSite.Client, currentRun, string.Empty);
						AddinTable gmp = new AddinTable(buffer.ToArray(), glyphAnalysis);
						result.Add(gmp);
						buffer.Clear();
						buffer.Add(treeNodes[i]);
					}

					// Neutral code points never change currentRun, so Arabic, None, Arabic stays
					// one run.
					if (newRun != ComponentTree.None)
					{
						currentRun = newRun;
					}
				}

				// Flushed even when the buffer is empty, so an item with no tree nodes still
				// yields an AddinTable with an empty array and script None.
				EmulatorDictionary glyphAnalysis2 = new EmulatorDictionary(layoutTextItemInfo[j].RightToLeft == PdfTextDirection.RightToLeft ? AddinSite.Server : AddinSite.Client, currentRun, string.Empty);

				AddinTable gmp2 = new AddinTable(buffer.ToArray(), glyphAnalysis2);

				result.Add(gmp2);
				buffer.Clear();
				currentRun = ComponentTree.None;
			}

			return result;
		}

		/// <summary>
		/// The first matching range wins, and anything outside the listed ranges, negative values
		/// included, returns None.
		/// </summary>
		internal static ComponentTree ApplyComponet(int categories, PdfTextDirection rightToLeft)
		{
			ComponentTree result = ComponentTree.None;
			// 0 to 591 counts as LatinOrGreek only in left-to-right items; in right-to-left items
			// it returns None, so these code points attach to the surrounding run.
			if (categories >= 0 && categories <= 591)
			{
				if (rightToLeft == PdfTextDirection.RightToLeft)
				{
					result = ComponentTree.None;
				}
				else
				{
					result = ComponentTree.LatinOrGreek;
				}
			}
			else if (categories >= 1424 && categories <= 1535 || categories >= 64256 && categories <= 64335)
			{
				result = ComponentTree.Hebrew;
			}
			else if (categories >= 1536 && categories <= 1791 ||
				categories >= 2160 && categories <= 2207 ||
				categories >= 2208 && categories <= 2303 ||
				categories >= 64336 && categories <= 65023 ||
				categories >= 65136 && categories <= 65279 ||
				categories >= 69312 && categories <= 69375)
			{
				result = ComponentTree.Arabic;
			}
			else if (categories >= 2304 && categories <= 2431 || categories >= 43232 && categories <= 43263 || categories >= 72448 && categories <= 72543)
			{
				result = ComponentTree.Devanagari;
			}
			else if (categories >= 2432 && categories <= 2559)
			{
				result = ComponentTree.Bengali;
			}
			else if (categories >= 2560 && categories <= 2687)
			{
				result = ComponentTree.Gurmukhi;
			}
			else if (categories >= 2688 && categories <= 2815)
			{
				result = ComponentTree.Gujarati;
			}
			else if (categories >= 2816 && categories <= 2943)
			{
				result = ComponentTree.Oriya;
			}
			else if (categories >= 2944 && categories <= 3071)
			{
				result = ComponentTree.Tamil;
			}
			else if (categories >= 3072 && categories <= 3199)
			{
				result = ComponentTree.Telugu;
			}
			else if (categories >= 3200 && categories <= 3327)
			{
				result = ComponentTree.Kannada;
			}
			else if (categories >= 3328 && categories <= 3455)
			{
				result = ComponentTree.Malayalam;
			}
			else if (categories >= 3584 && categories <= 3711)
			{
				result = ComponentTree.Thai;
			}
			else if (categories >= 3712 && categories <= 3839)
			{
				result = ComponentTree.Lao;
			}

			else if (categories >= 4096 && categories <= 4255 || categories >= 43616 && categories <= 43647 || categories >= 43488 && categories <= 43519)
			{
				result = ComponentTree.Myanmar;
			}
			else if (categories >= 6016 && categories <= 6143 || categories >= 6624 && categories <= 6655)
			{
				result = ComponentTree.Khmer;
			}

			return result;
		}
	}
}
