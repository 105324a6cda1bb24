/*
 * Matches the current entry against rule sets held in a FunctionStream. ShowSymbol first checks
 * the entry with RebuildPath, then picks the rule set by the entry's class from
 * ResolveProject.PrintDialog. ReduceTreeNode tries that set's rules in order through the inherited
 * PublishCommand.
 */
namespace MivaFen.Wpf
{
	internal class PartitionDesigner : ImageTree
	{
		private FunctionStream rootReason;

		internal PartitionDesigner(FunctionStream urlPosition)
		{
			rootReason = urlPosition;
		}

		public override bool ShowSymbol(DomainOptions urlPosition)
		{
			if (!rootReason.RebuildPath(urlPosition.PublishCommand.ChangeAddin().FormatPane))
			{
				return false;
			}

			ImageTree.RegistryEditor card = new ImageTree.RegistryEditor();

			// The three class tables share one RegistryEditor instance.
			AspectCollection extensions = new AspectCollection(card, rootReason.FormatVector, card, rootReason.ResolveProject, card, rootReason.PublishConnection);

			int count = rootReason.ResolveProject.PrintDialog(urlPosition.PublishCommand.ChangeAddin().FormatPane);

			// A class number with no rule set counts as no match.
			if (count >= rootReason.SortDomain.Length)
			{
				return false;
			}

			TextFileService[] items = rootReason.SortDomain[count];

			return ReduceTreeNode(items, urlPosition, extensions);
		}

		private bool ReduceTreeNode(TextFileService[] urlPosition, DomainOptions filterEnabled, AspectCollection rootReason)
		{
			// The first rule that applies wins; later rules are not tried.
			for (int versionID = 0; versionID < urlPosition.Length; versionID++)
			{
				if (PublishCommand(filterEnabled, urlPosition[versionID].CheckForm.Length, urlPosition[versionID].CheckForm, 0, urlPosition[versionID].PublishAspect, urlPosition[versionID].PublishAspect.Length, urlPosition[versionID].SortGroup, urlPosition[versionID].SortGroup.Length, urlPosition[versionID].FreeImage, rootReason))
				{
					return true;
				}
			}

			return false;
		}
	}
}
