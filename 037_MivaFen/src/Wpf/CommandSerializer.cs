/*
 * Scans a SelectionHelper segment by segment, where RegisterSolution(i) ends the segment starting
 * at i. Entries are walked while their ShowComponent shares a bit with the ContextTable flag; the
 * first whose ChangeFile() is true gets DetachOutline 18 and ends that segment. It always returns
 * false.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class CommandSerializer : PageScope
	{
		public CommandSerializer()
		{
		}

		public bool OrderActivity(DockingPaneFactory urlPosition, OtfFont filterEnabled, SelectionHelper rootReason)
		{
			int usageNodeFlag = ((ContextTable) urlPosition.DetachOutline).urlPosition;

			if (usageNodeFlag == 0)
			{
				return false;
			}

			ControlEditor[] usageNodeCollection = rootReason.ReplaceGroup;

			int usageNodeCount = rootReason.DeleteDirectory;

			int usageNodeIndex = 0;

			int lookAheadUsageNodeCount = usageNodeCount != 0 ? rootReason.RegisterSolution(0) : 0;

			while (usageNodeIndex < usageNodeCount)
			{
				int lookAheadUsageNodeIndex = usageNodeIndex;

				while (lookAheadUsageNodeIndex < lookAheadUsageNodeCount && (usageNodeCollection[lookAheadUsageNodeIndex].ShowComponent & usageNodeFlag) != 0)
				{
					if (usageNodeCollection[lookAheadUsageNodeIndex].ChangeFile())
					{
						usageNodeCollection[lookAheadUsageNodeIndex].DetachOutline = 18;
						break;
					}

					lookAheadUsageNodeIndex++;
				}

				// Progress depends on RegisterSolution returning an index beyond the current one.
				usageNodeIndex = lookAheadUsageNodeCount;
				lookAheadUsageNodeCount = rootReason.RegisterSolution(usageNodeIndex);
			}

			return false;
		}
	}
}
