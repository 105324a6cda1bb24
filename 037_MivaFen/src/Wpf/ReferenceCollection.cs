/*
 * Reorders entries of a SelectionHelper in place, one segment at a time, where RegisterSolution(i)
 * ends the segment starting at i. OrderActivity returns only the result of
 * VectorType.ShowDatabase. A segment is handled only when the low four bits of its first entry's
 * CloneBuilder are 0 or 1. ViewImage then tags entries with masks from the DockingPaneFactory's
 * CommandCollection and moves two kinds of entry to the segment start: a FreeConfig 4 entry
 * followed by 15, or a FreeConfig 22 entry.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ReferenceCollection : PageScope
	{
		public ReferenceCollection()
		{
		}

		public bool OrderActivity(DockingPaneFactory urlPosition, OtfFont filterEnabled, SelectionHelper rootReason)
		{
			bool usageNodeNested = false;

			if (VectorType.ShowDatabase(filterEnabled, rootReason, 1, 11, -1, -1))
			{
				usageNodeNested = true;
			}

			int usageNodeCount = rootReason.DeleteDirectory;

			int usageNodeIndex = 0;

			int lookAheadUsageNodeCount = usageNodeCount != 0 ? rootReason.RegisterSolution(0) : 0;

			while (usageNodeIndex < usageNodeCount)
			{
				OpenPackage(urlPosition, filterEnabled, rootReason, usageNodeIndex, lookAheadUsageNodeCount);
				usageNodeIndex = lookAheadUsageNodeCount;
				lookAheadUsageNodeCount = rootReason.RegisterSolution(usageNodeIndex);
			}

			return usageNodeNested;
		}

		private void OpenPackage(DockingPaneFactory urlPosition, OtfFont filterEnabled, SelectionHelper rootReason, int current, int end)
		{
			int usageNode = rootReason.ReplaceGroup[current].CloneBuilder & 15;

			if ((uint) usageNode > 1u)
			{
				return;
			}

			ViewImage(urlPosition, filterEnabled, rootReason, current, end);
		}

		private void ViewImage(DockingPaneFactory urlPosition, OtfFont filterEnabled, SelectionHelper rootReason, int versionID, int keywordsInstance)
		{
			CommandCollection usageNodeReferenceCollection = (CommandCollection) urlPosition.DetachOutline;

			ControlEditor[] usageNodeCollection = rootReason.ReplaceGroup;

			// Masks 1 to 3 are combined and applied to every entry after the first in the segment.
			int usageNode = usageNodeReferenceCollection.SearchPackage[1] | usageNodeReferenceCollection.SearchPackage[2] | usageNodeReferenceCollection.SearchPackage[3];

			int usageNodeIndex;

			for (usageNodeIndex = versionID + 1; usageNodeIndex < keywordsInstance; usageNodeIndex++)
			{
				usageNodeCollection[usageNodeIndex].ShowComponent |= usageNode;
			}

			int lookAheadUsageNodeNested = 0;

			for (int lookAheadUsageNodeIndex = versionID + 1; lookAheadUsageNodeIndex < keywordsInstance; lookAheadUsageNodeIndex++)
			{
				// The counter lets at most three FreeConfig 4 entries be examined; a 4 not
				// followed by 15 still uses one up.
				if (usageNodeCollection[lookAheadUsageNodeIndex].FreeConfig == 4 && lookAheadUsageNodeNested <= 2 && (lookAheadUsageNodeIndex + 1) < keywordsInstance)
				{
					lookAheadUsageNodeNested++;

					if (usageNodeCollection[lookAheadUsageNodeIndex + 1].FreeConfig == 15)
					{
						int glyphIndex;
						for (glyphIndex = 0; glyphIndex < 2; glyphIndex++)
						{
							usageNodeCollection[lookAheadUsageNodeIndex + glyphIndex].ShowComponent |= usageNodeReferenceCollection.SearchPackage[0];
						}

						rootReason.ResolveToolbar(versionID, lookAheadUsageNodeIndex + 2);

						ControlEditor trackItem = usageNodeCollection[lookAheadUsageNodeIndex];
						ControlEditor runData = usageNodeCollection[lookAheadUsageNodeIndex + 1];

						// Copies from the highest index down, so each entry is read before it is
						// overwritten. Example: segment [a,b,X,Y,c] at 0 with X=4 and Y=15 becomes
						// [X,Y,a,b,c].
						for (int packageIndex = lookAheadUsageNodeIndex - versionID - 1; packageIndex >= 0; packageIndex--)
						{
							usageNodeCollection[packageIndex + versionID + 2] = usageNodeCollection[packageIndex + versionID];
						}

						usageNodeCollection[versionID] = trackItem;
						usageNodeCollection[versionID + 1] = runData;

						// Mask 4 is applied only when nonzero, to the entries after the moved
						// pair.
						if (usageNodeReferenceCollection.SearchPackage[4] != 0)
						{
							for (int fileIndex = lookAheadUsageNodeIndex + 2; fileIndex < keywordsInstance; fileIndex++)
							{
								usageNodeCollection[fileIndex].ShowComponent |= usageNodeReferenceCollection.SearchPackage[4];
							}
						}

						// Setting the counter to 2 leaves room for only one more FreeConfig 4
						// check.
						lookAheadUsageNodeNested = 2;
					}
				}
				else if (usageNodeCollection[lookAheadUsageNodeIndex].FreeConfig == 22)
				{
					// Called over the span from the segment start through this entry, before the
					// move.
					rootReason.ResolveToolbar(versionID, lookAheadUsageNodeIndex + 1);

					ControlEditor trackItem = usageNodeCollection[lookAheadUsageNodeIndex];

					// The same shift by one: the entry moves to the segment start and the entries
					// before it move right.
					for (int packageIndex = lookAheadUsageNodeIndex - versionID - 1; packageIndex >= 0; packageIndex--)
					{
						usageNodeCollection[packageIndex + versionID + 1] = usageNodeCollection[packageIndex + versionID];
					}

					usageNodeCollection[versionID] = trackItem;
				}
			}
		}
	}
}
