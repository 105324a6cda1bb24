/*
 * Attaches the current item to an earlier item found by the stream, after checking that the two
 * belong together. Both items are looked up, the current one in GenerateTextFile and the earlier
 * one in SplitLine. The earlier item must also pass PublishStore and the group and component test.
 * The resulting point pair goes to DriveProvider.InsertXmlFile.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class QueueResolver : DiskStream
	{
		private ContextManager activeOptions;

		internal QueueResolver(ContextManager activeOptions)
			: base(TreeNodeService.ClearVector(82917))
		{
			this.activeOptions = activeOptions;
		}

		public override bool CheckNode(SelectionEditor activeOptions)
		{
			FormScope pageEditor = activeOptions.DetachQueue;
			int firstIndex = this.activeOptions.GenerateTextFile.IncreaseDrive(pageEditor.FreeAddin().ClearBookmark);
			if (firstIndex == -1)
			{
				return false;
			}
			MenuInfo stream = activeOptions.UnregisterAddin;
			stream.InsertXmlFile(pageEditor.SearchDatabase);
			// -15 clears bits 1 to 3 (value 14) of SavePane and keeps the rest.
			stream.NavigateGroup(activeOptions.SavePane & -15);
			int[] skipped = new int[1];
			if (!stream.ClearMenu(skipped))
			{
				pageEditor.HideRegistry(skipped[0], pageEditor.SearchDatabase + 1);
				return false;
			}
			if (!pageEditor.OpenTreeNode[stream.CheckVector].PublishStore())
			{
				pageEditor.HideRegistry(stream.CheckVector, pageEditor.SearchDatabase + 1);
				return false;
			}
			int checkVector = stream.CheckVector;
			int firstGroup = pageEditor.FreeAddin().PublishBitmap();
			int secondGroup = pageEditor.OpenTreeNode[checkVector].PublishBitmap();
			int firstComponent = pageEditor.FreeAddin().DisconnectAssistant();
			int secondComponent = pageEditor.OpenTreeNode[checkVector].DisconnectAssistant();
			// An equal nonzero group needs equal components, and group 0 on both sides matches.
			// Different groups match when either side has a nonzero group with component 0.
			// Example: group 4 component 2 against group 4 component 1 is rejected, while group 3
			// component 0 against group 5 component 2 is accepted.
			bool matches = false;
			if (firstGroup == secondGroup)
			{
				if (firstGroup == 0)
				{
					matches = true;
				}
				else if (firstComponent == secondComponent)
				{
					matches = true;
				}
			}
			else if ((firstGroup > 0 && firstComponent == 0) || (secondGroup > 0 && secondComponent == 0))
			{
				matches = true;
			}
			if (!matches)
			{
				pageEditor.HideRegistry(stream.CheckVector, pageEditor.SearchDatabase + 1);
				return false;
			}
			// The earlier item needs its own entry in SplitLine; otherwise the span from it
			// through the current item goes to HideRegistry.
			int secondIndex = this.activeOptions.SplitLine.IncreaseDrive(pageEditor.OpenTreeNode[checkVector].ClearBookmark);
			if (secondIndex == -1)
			{
				pageEditor.HideRegistry(stream.CheckVector, pageEditor.SearchDatabase + 1);
				return false;
			}
			DialogProvider extractCommand = this.activeOptions.SearchProject[firstIndex];
			int anchorIndex = extractCommand.ExtractCommand;
			ActionManager backgroundComponent = this.activeOptions.ResolveControl(secondIndex, anchorIndex);
			return DriveProvider.InsertXmlFile(activeOptions, extractCommand, backgroundComponent, this.activeOptions.QuoteNetwork[0].Length, checkVector);
		}
	}
}
