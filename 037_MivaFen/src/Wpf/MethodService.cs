/*
 * Attaches the current entry of a SelectionHelper to an earlier entry found by a backward scan,
 * using lookup tables held in a ToolboxStack. DomainOptions.ReplaceGroup and FreeConfig keep the
 * last scanned end and the found index between calls, so each call scans only newer entries. Every
 * early exit returns false, most after BatchBuildWindow on the span up to the current entry;
 * otherwise PartitionSet.ShowReference gives the result.
 */
using System;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class MethodService : QueueConverter
	{
		private ToolboxStack urlPosition;

		internal MethodService(ToolboxStack urlPosition) : base(MenuProvider.SearchPackage(81797))
		{
			this.urlPosition = urlPosition;
		}

		public override bool ShowSymbol(DomainOptions urlPosition)
		{
			SelectionHelper usageNode = urlPosition.PublishCommand;

			int usageNodeCount = this.urlPosition.DeployOutline.EnableBookmark(usageNode.ChangeAddin().FormatPane);

			if (usageNodeCount < 0)
			{
				return false;
			}

			IconOptions usageNodeElement = urlPosition.ReduceTreeNode;

			usageNodeElement.FormatStub(8);

			// A cached end past the current position means the entries changed, so the cache is
			// dropped and the scan starts over.
			if (urlPosition.ReplaceGroup > usageNode.HideDomain)
			{
				urlPosition.ReplaceGroup = 0;
				urlPosition.FreeConfig = -1;
			}

			int lookAheadUsageNodeCount = usageNode.HideDomain;

			// Scans backward from the current position down to the cached end and stops at the
			// first entry PrintProcess reports as 0; if none is found, FreeConfig keeps its
			// earlier value.
			while (lookAheadUsageNodeCount > urlPosition.ReplaceGroup)
			{
				if ((int) usageNodeElement.PrintProcess(usageNode.ReplaceGroup[lookAheadUsageNodeCount - 1]) == 0)
				{
					urlPosition.FreeConfig = lookAheadUsageNodeCount - 1;
					break;
				}

				lookAheadUsageNodeCount--;
			}

			urlPosition.ReplaceGroup = usageNode.HideDomain;

			if (urlPosition.FreeConfig == -1)
			{
				usageNode.BatchBuildWindow(0, usageNode.HideDomain + 1);
				return false;
			}

			int registerFileId = urlPosition.FreeConfig;

			int registerComponentId = this.urlPosition.EditPath.EnableBookmark(usageNode.ReplaceGroup[registerFileId].FormatPane);

			if (registerComponentId == -1)
			{
				usageNode.BatchBuildWindow(registerFileId, usageNode.HideDomain + 1);
				return false;
			}

			int usageCount = this.urlPosition.RemoveMemory[registerComponentId].Length;

			if (usageCount == 0)
			{
				usageNode.BatchBuildWindow(registerFileId, usageNode.HideDomain + 1);
				return false;
			}

			int usage0 = usageNode.ReplaceGroup[registerFileId].ResolveCommand();

			int usage1 = usageNode.ChangeAddin().ResolveCommand();

			int usageResult = usageNode.ChangeAddin().ChangeTemplate();

			int value;

			// Example: three components, equal nonzero ResolveCommand values and ChangeTemplate 2
			// pick index 1; otherwise the last, index 2.
			if (usage0 != 0 && usage0 == usage1 && usageResult > 0)
			{
				value = Math.Min(usageCount, usageNode.ChangeAddin().ChangeTemplate()) - 1;
			}
			else
			{
				value = usageCount - 1;
			}

			// Indexed by the current entry's position in DeployOutline; its FormatSolution is
			// passed to BuildReference.
			GroupLayout registerComponent = this.urlPosition.SortSymbol[usageNodeCount];

			int cardinal = registerComponent.FormatSolution;

			DirectoryDictionary references = this.urlPosition.BuildReference(registerComponentId, value, cardinal);

			return PartitionSet.ShowReference(urlPosition, registerComponent, references, this.urlPosition.OpenAddin, registerFileId);
		}
	}
}
