/*
 * Like DriveProvider, pairs the current item with the nearest earlier item the stream accepts,
 * using the same cached scan on the SelectionEditor. Here the earlier item's table entry is a
 * list, and one element of it is chosen. The list comes from ExtractPackage through
 * SearchCondition, and DriveProvider.InsertXmlFile writes the final point pair.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class TeltanexProvider : DiskStream
	{
		private SolutionStream activeOptions;

		internal TeltanexProvider(SolutionStream activeOptions)
			: base(TreeNodeService.ClearVector(83020))
		{
			this.activeOptions = activeOptions;
		}

		public override bool CheckNode(SelectionEditor activeOptions)
		{
			FormScope pageEditor = activeOptions.DetachQueue;
			int firstIndex = this.activeOptions.DeleteSelection.IncreaseDrive(pageEditor.FreeAddin().ClearBookmark);
			if (firstIndex < 0)
			{
				return false;
			}
			MenuInfo stream = activeOptions.UnregisterAddin;
			stream.NavigateGroup(8);
			// A cached position past the current one is stale, so the cache is reset before
			// scanning.
			if (activeOptions.OpenTreeNode > pageEditor.SearchDatabase)
			{
				activeOptions.OpenTreeNode = 0;
				activeOptions.UnregisterOptions = -1;
			}
			int position;
			for (position = pageEditor.SearchDatabase; position > activeOptions.OpenTreeNode; position--)
			{
				// Unlike DriveProvider, any entry the stream accepts ends the scan.
				if ((int)stream.OrderProcess(pageEditor.OpenTreeNode[position - 1]) == 0)
				{
					activeOptions.UnregisterOptions = position - 1;
					break;
				}
			}
			activeOptions.OpenTreeNode = pageEditor.SearchDatabase;
			if (activeOptions.UnregisterOptions == -1)
			{
				pageEditor.HideRegistry(0, pageEditor.SearchDatabase + 1);
				return false;
			}
			int unregisterOptions = activeOptions.UnregisterOptions;
			int secondIndex = this.activeOptions.SearchCondition.IncreaseDrive(pageEditor.OpenTreeNode[unregisterOptions].ClearBookmark);
			if (secondIndex == -1)
			{
				pageEditor.HideRegistry(unregisterOptions, pageEditor.SearchDatabase + 1);
				return false;
			}
			int count = this.activeOptions.ExtractPackage[secondIndex].Length;
			// An empty list for the earlier item rejects the match and hides the span.
			if (count == 0)
			{
				pageEditor.HideRegistry(unregisterOptions, pageEditor.SearchDatabase + 1);
				return false;
			}
			int componentIndex;
			int ligatureId = pageEditor.OpenTreeNode[unregisterOptions].PublishBitmap();
			int markId = pageEditor.FreeAddin().PublishBitmap();
			int markComponent = pageEditor.FreeAddin().DisconnectAssistant();
			// When both items share a nonzero PublishBitmap value and the current one has a
			// positive DisconnectAssistant, that value picks the element, capped at count;
			// otherwise the last element is used. Example: with count 3, value 2 gives index 1 and
			// value 5 gives index 2.
			if (ligatureId != 0 && ligatureId == markId && markComponent > 0)
			{
				componentIndex = Math.Min(count, pageEditor.FreeAddin().DisconnectAssistant()) - 1;
			}
			else
			{
				componentIndex = count - 1;
			}
			DialogProvider extractCommand = this.activeOptions.FreeBookmark[firstIndex];
			int anchorIndex = extractCommand.ExtractCommand;
			ActionManager backgroundComponent = this.activeOptions.PublishBuilder(secondIndex, componentIndex, anchorIndex);
			return DriveProvider.InsertXmlFile(activeOptions, extractCommand, backgroundComponent, this.activeOptions.DisableRegistry, unregisterOptions);
		}
	}
}
