/*
 * Links the current item to an earlier one through a pair of points from FindEditor, which holds
 * two slots per index: the even slot for the current item's point and the odd slot for the earlier
 * item's. CheckNode finds the earlier item with the stream and aligns the two OpenPane entries
 * along the axis chosen by ReduceSymbol. It then makes one entry point to the other, first
 * reversing any chain leaving the child with RebuildSolution. The low bit of SavePane decides
 * which entry becomes the child.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class DriveStream : DiskStream
	{
		private Stub activeOptions;

		internal DriveStream(Stub activeOptions)
			: base(TreeNodeService.ClearVector(82841))
		{
			this.activeOptions = activeOptions;
		}

		public override bool CheckNode(SelectionEditor activeOptions)
		{
			FormScope pageEditor = activeOptions.DetachQueue;
			int firstIndex = this.activeOptions.ViewNetwork.IncreaseDrive(pageEditor.FreeAddin().ClearBookmark);
			// Bounds and null checks on the even slot reject an index past half the table.
			if (firstIndex == -1 || 2 * firstIndex >= this.activeOptions.FindEditor.Length || this.activeOptions.FindEditor[2 * firstIndex] == null)
			{
				return false;
			}
			ActionManager frame = this.activeOptions.FindEditor[2 * firstIndex];
			MenuInfo stream = activeOptions.UnregisterAddin;
			stream.InsertXmlFile(pageEditor.SearchDatabase);
			int[] skipped = new int[1];
			// ClearMenu finds the earlier item; on failure skipped[0] holds where the search
			// stopped.
			if (!stream.ClearMenu(skipped))
			{
				pageEditor.HideRegistry(skipped[0], pageEditor.SearchDatabase + 1);
				return false;
			}
			int secondIndex = this.activeOptions.ViewNetwork.IncreaseDrive(pageEditor.OpenTreeNode[stream.CheckVector].ClearBookmark);
			if (secondIndex == -1 || 2 * secondIndex + 1 >= this.activeOptions.FindEditor.Length || this.activeOptions.FindEditor[2 * secondIndex + 1] == null)
			{
				pageEditor.HideRegistry(stream.CheckVector, pageEditor.SearchDatabase + 1);
				return false;
			}
			ActionManager am = this.activeOptions.FindEditor[2 * secondIndex + 1];
			int checkVector = stream.CheckVector;
			int searchDatabase = pageEditor.SearchDatabase;
			pageEditor.ConnectDialog(checkVector, searchDatabase + 1);
			double x;
			double y;
			double x2;
			double y2;
			am.ToggleBuilder(activeOptions.ExtractFile, out x2, out y2);
			frame.ToggleBuilder(activeOptions.ExtractFile, out x, out y);
			PaneDesigner[] openPane = pageEditor.OpenPane;
			int deltaX;
			int deltaY;
			// Each case sets an extent on one entry and moves the other by its point, so the two
			// points meet along one axis; the activeOptions case changes nothing here.
			switch (activeOptions.ReduceSymbol)
			{
			case AssemblyConverter.parentFilter:
				openPane[checkVector].NavigateGroup = (int)Math.Round(x2) + openPane[checkVector].RebuildSolution;
				deltaX = (int)Math.Round(x) + openPane[searchDatabase].RebuildSolution;
				openPane[searchDatabase].NavigateGroup -= deltaX;
				openPane[searchDatabase].RebuildSolution -= deltaX;
				break;
			case AssemblyConverter.messageCount:
				deltaX = (int)Math.Round(x2) + openPane[checkVector].RebuildSolution;
				openPane[checkVector].NavigateGroup -= deltaX;
				openPane[checkVector].RebuildSolution -= deltaX;
				openPane[searchDatabase].NavigateGroup = (int)Math.Round(x) + openPane[searchDatabase].RebuildSolution;
				break;
			case AssemblyConverter.cancelID:
				openPane[checkVector].FindPane = (int)Math.Round(y2) + openPane[checkVector].DisableComponent;
				deltaY = (int)Math.Round(y) + openPane[searchDatabase].DisableComponent;
				openPane[searchDatabase].FindPane -= deltaY;
				openPane[searchDatabase].DisableComponent -= deltaY;
				break;
			case AssemblyConverter.versionPosition:
				deltaY = (int)Math.Round(y2) + openPane[checkVector].DisableComponent;
				openPane[checkVector].FindPane -= deltaY;
				openPane[checkVector].DisableComponent -= deltaY;
				openPane[searchDatabase].FindPane = (int)Math.Round(y);
				break;
			case AssemblyConverter.activeOptions:
				break;
			}
			int child = checkVector;
			int parent = searchDatabase;
			int offsetX = (int)Math.Round(x - x2);
			int offsetY = (int)Math.Round(y - y2);
			// With bit 0 clear, the current item becomes the child and the offsets are negated.
			// Example: x 40 and x2 10 give offsetX 30 for the earlier child, or -30 after the
			// swap.
			if ((activeOptions.SavePane & 1) == 0)
			{
				int swap = child;
				child = parent;
				parent = swap;
				offsetX = -offsetX;
				offsetY = -offsetY;
			}
			// Before the new link is written, any chain already leaving child is reversed, so each
			// entry keeps a single outgoing link.
			RebuildSolution(openPane, child, activeOptions.ReduceSymbol, parent);
			openPane[child].PrintXmlFile = 2;
			openPane[child].InsertXmlFile = (short)(parent - child);
			pageEditor.uriCount |= 8;
			// Only the cross-axis offset is written: when ConfigResolver.RebuildSolution is true,
			// the vertical field is set, otherwise the horizontal one.
			if (ConfigResolver.RebuildSolution(activeOptions.ReduceSymbol))
			{
				openPane[child].DisableComponent = offsetY;
			}
			else
			{
				openPane[child].RebuildSolution = offsetX;
			}
			// If the parent already links back to the child, that link and its offset are cleared
			// so the two do not point at each other.
			if (openPane[parent].InsertXmlFile == -openPane[child].InsertXmlFile)
			{
				openPane[parent].InsertXmlFile = 0;
				if (ConfigResolver.RebuildSolution(activeOptions.ReduceSymbol))
				{
					openPane[parent].DisableComponent = 0;
				}
				else
				{
					openPane[parent].RebuildSolution = 0;
				}
			}
			FormScope formScope = pageEditor;
			int position = pageEditor.SearchDatabase;
			formScope.SearchDatabase = position + 1;
			return true;
		}

		/// <summary>
		/// Reverses a chain of links that starts at parentFilter and stops at cancelID. It clears
		/// the entry's link, recurses to the target first, then makes the target point back with
		/// the negated offset and the copied flags. An entry with no link or without flag value 2
		/// ends the walk. Example: 4→6→9 with stop 9 becomes 6→4, with 9 unchanged.
		/// </summary>
		private void RebuildSolution(PaneDesigner[] activeOptions, int parentFilter, AssemblyConverter messageCount, int cancelID)
		{
			int offset = activeOptions[parentFilter].InsertXmlFile;
			int flags = activeOptions[parentFilter].PrintXmlFile;
			if (offset == 0 || (flags & 2) == 0)
			{
				return;
			}
			activeOptions[parentFilter].InsertXmlFile = 0;
			int target = parentFilter + offset;
			if (target != cancelID)
			{
				RebuildSolution(activeOptions, target, messageCount, cancelID);
				if (ConfigResolver.RebuildSolution(messageCount))
				{
					activeOptions[target].DisableComponent = -activeOptions[parentFilter].DisableComponent;
				}
				else
				{
					activeOptions[target].RebuildSolution = -activeOptions[parentFilter].RebuildSolution;
				}
				activeOptions[target].InsertXmlFile = (short)(-offset);
				activeOptions[target].PrintXmlFile = (byte)flags;
			}
		}
	}
}
