/*
 * Pairs the current item with an earlier one and records the offset between two points taken from
 * lookup tables. CheckNode finds the current item in DeleteSelection, scans backward for the
 * nearest earlier item the stream accepts, and looks that item up in InsertBuilder. The static
 * InsertXmlFile then writes a PaneDesigner entry pointing back to the earlier item and advances
 * SearchDatabase. The scan position is cached in the SelectionEditor's OpenTreeNode and
 * UnregisterOptions, so repeated calls only look at entries added since the previous call.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class DriveProvider : DiskStream
	{
		private QueueProvider activeOptions;

		internal DriveProvider(QueueProvider activeOptions)
			: base(TreeNodeService.ClearVector(82876))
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
			int searchDatabase;
			for (searchDatabase = pageEditor.SearchDatabase; searchDatabase > activeOptions.OpenTreeNode; searchDatabase--)
			{
				MenuInfo.TeltanexContext match = stream.OrderProcess(pageEditor.OpenTreeNode[searchDatabase - 1]);
				// An entry the stream accepts is still passed over when DisableComponent returns
				// false for it and InsertBuilder has no entry for it.
				if ((int)match == 0 && !this.DisableComponent(pageEditor, searchDatabase - 1) && -1 == this.activeOptions.InsertBuilder.IncreaseDrive(pageEditor.OpenTreeNode[searchDatabase - 1].ClearBookmark))
				{
					match = MenuInfo.TeltanexContext.messageCount;
				}
				if ((int)match == 0)
				{
					activeOptions.UnregisterOptions = searchDatabase - 1;
					break;
				}
			}
			// If this scan finds nothing, UnregisterOptions keeps the value from an earlier call,
			// and that earlier entry is used.
			activeOptions.OpenTreeNode = pageEditor.SearchDatabase;
			if (activeOptions.UnregisterOptions == -1)
			{
				// With no candidate, the span from 0 through the current item goes to
				// HideRegistry.
				pageEditor.HideRegistry(0, pageEditor.SearchDatabase + 1);
				return false;
			}
			int unregisterOptions = activeOptions.UnregisterOptions;
			int secondIndex = this.activeOptions.InsertBuilder.IncreaseDrive(pageEditor.OpenTreeNode[unregisterOptions].ClearBookmark);
			if (secondIndex == -1)
			{
				pageEditor.HideRegistry(unregisterOptions, pageEditor.SearchDatabase + 1);
				return false;
			}
			DialogProvider extractCommand = this.activeOptions.FreeBookmark[firstIndex];
			int anchorIndex = extractCommand.ExtractCommand;
			ActionManager backgroundComponent = this.activeOptions.PublishVector(secondIndex, anchorIndex);
			return InsertXmlFile(activeOptions, extractCommand, backgroundComponent, this.activeOptions.DisableRegistry, unregisterOptions);
		}

		/// <summary>
		/// Returns false only when all of these hold: the entry is not at index 0; it and the
		/// previous entry pass CloseToolbox; the previous entry fails PublishStore; both share
		/// PublishBitmap; and the entry's nonzero DisconnectAssistant is one more than the previous
		/// entry's.
		/// </summary>
		private bool DisableComponent(FormScope activeOptions, int parentFilter)
		{
			if (activeOptions.OpenTreeNode[parentFilter].CloseToolbox() && activeOptions.OpenTreeNode[parentFilter].DisconnectAssistant() != 0 && parentFilter != 0 && !activeOptions.OpenTreeNode[parentFilter - 1].PublishStore() && activeOptions.OpenTreeNode[parentFilter - 1].CloseToolbox() && activeOptions.OpenTreeNode[parentFilter].PublishBitmap() == activeOptions.OpenTreeNode[parentFilter - 1].PublishBitmap() && activeOptions.OpenTreeNode[parentFilter].DisconnectAssistant() == activeOptions.OpenTreeNode[parentFilter - 1].DisconnectAssistant() + 1)
			{
				return false;
			}
			return true;
		}

		private bool InsertXmlFile(SelectionEditor activeOptions, int parentFilter, int messageCount, int cancelID, int versionPosition)
		{
			FormScope pageEditor = activeOptions.DetachQueue;
			DialogProvider extractCommand = this.activeOptions.FreeBookmark[parentFilter];
			int anchorIndex = extractCommand.ExtractCommand;
			ActionManager detachEmulator = extractCommand.DetachEmulator;
			ActionManager markAnchor = this.activeOptions.PublishVector(messageCount, anchorIndex);
			if (markAnchor == null)
			{
				return false;
			}
			pageEditor.ConnectDialog(versionPosition, pageEditor.SearchDatabase + 1);
			double x;
			double y;
			detachEmulator.ToggleBuilder(activeOptions.ExtractFile, out x, out y);
			double x2;
			double y2;
			markAnchor.ToggleBuilder(activeOptions.ExtractFile, out x2, out y2);
			PaneDesigner paneDesigner = pageEditor.AddMemory();
			paneDesigner.RebuildSolution = (int)Math.Round(x2 - x);
			paneDesigner.DisableComponent = (int)Math.Round(y2 - y);
			paneDesigner.PrintXmlFile = 1;
			paneDesigner.InsertXmlFile = (short)(versionPosition - pageEditor.SearchDatabase);
			pageEditor.uriCount |= 8;
			FormScope formScope = pageEditor;
			int searchDatabase = pageEditor.SearchDatabase;
			formScope.SearchDatabase = searchDatabase + 1;
			return true;
		}

		/// <summary>
		/// Reads both points through ToggleBuilder, stores their rounded difference in the current
		/// item's PaneDesigner and links it back by a negative offset. Example: earlier item 3,
		/// SearchDatabase 5, DetachEmulator point (100.4, 20.0) and messageCount point (250.6,
		/// 30.0) give RebuildSolution 150, DisableComponent 10 and InsertXmlFile -2. Math.Round
		/// rounds halves to even.
		/// </summary>
		internal static bool InsertXmlFile(SelectionEditor activeOptions, DialogProvider parentFilter, ActionManager messageCount, int cancelID, int versionPosition)
		{
			FormScope pageEditor = activeOptions.DetachQueue;
			int extractCommand = parentFilter.ExtractCommand;
			ActionManager detachEmulator = parentFilter.DetachEmulator;
			// A null point from the table returns false before any state changes.
			if (messageCount == null)
			{
				return false;
			}
			pageEditor.ConnectDialog(versionPosition, pageEditor.SearchDatabase + 1);
			double x;
			double y;
			detachEmulator.ToggleBuilder(activeOptions.ExtractFile, out x, out y);
			double x2;
			double y2;
			messageCount.ToggleBuilder(activeOptions.ExtractFile, out x2, out y2);
			PaneDesigner paneDesigner = pageEditor.AddMemory();
			paneDesigner.RebuildSolution = (int)Math.Round(x2 - x);
			paneDesigner.DisableComponent = (int)Math.Round(y2 - y);
			paneDesigner.PrintXmlFile = 1;
			paneDesigner.InsertXmlFile = (short)(versionPosition - pageEditor.SearchDatabase);
			pageEditor.uriCount |= 8;
			FormScope formScope = pageEditor;
			int searchDatabase = pageEditor.SearchDatabase;
			// The current item is consumed, so the cursor moves past it.
			formScope.SearchDatabase = searchDatabase + 1;
			return true;
		}
	}
}
