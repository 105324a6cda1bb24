/*
 * Links the glyph at the current position to a candidate glyph by pairing an anchor from each. It
 * adjusts advance and offset along the axis that the context direction selects, then records a
 * signed parent link in the position records. ExitCondition holds two anchors per table index:
 * even slots for the current glyph and odd slots for the candidate. Before the new link is
 * written, ReverseCursiveChain turns around any link already leaving the child. On success the
 * buffer position moves on by one.
 */
namespace MivaFen.Win
{
	using Graphics.Fonts.Otf;
	using System;

	internal class MethodSet : PluginEditor
	{
		internal MethodSet(StubAttribute lookup) : base(DeploymentList.DeleteControl(82117))
		{
			this.lookup = lookup;
		}

		public override bool FormatGroup(FunctionInvoker context)
		{
			MethodSerializer buffer = context.EnableDevice;
			int currentIndex = this.lookup.SortQueue.SplitNode(buffer.DeleteRegistry().ViewSelection);
			// Index 3 reads slot 6; a missing entry, an out-of-range slot or a null anchor all
			// reject with no buffer change.
			if (currentIndex == -1 || 2 * currentIndex >= this.lookup.ExitCondition.Length || this.lookup.ExitCondition[2 * currentIndex] == null)
			{
				return false;
			}
			DeviceInfo entryAnchor = this.lookup.ExitCondition[2 * currentIndex];
			ConditionFactory iterator = context.LoadPath;
			iterator.CheckSelection(buffer.FreePartition);
			int[] unsafeTo = new int[1];
			if (!iterator.AddDomain(unsafeTo))
			{
				buffer.FormatVector(unsafeTo[0], buffer.FreePartition + 1);
				return false;
			}
			int previousIndex = this.lookup.SortQueue.SplitNode(buffer.JoinForm[iterator.Allocate].ViewSelection);
			// The candidate uses the odd slot, so index 3 reads slot 7.
			if (previousIndex == -1 || 2 * previousIndex + 1 >= this.lookup.ExitCondition.Length || this.lookup.ExitCondition[2 * previousIndex + 1] == null)
			{
				buffer.FormatVector(iterator.Allocate, buffer.FreePartition + 1);
				return false;
			}
			DeviceInfo exitAnchor = this.lookup.ExitCondition[2 * previousIndex + 1];
			int previous = iterator.Allocate;
			int current = buffer.FreePartition;
			buffer.CloneCondition(previous, current + 1);
			double exitX;
			double exitY;
			exitAnchor.FindIcon(context.AttachResource, out exitX, out exitY);
			double entryX;
			double entryY;
			entryAnchor.FindIcon(context.AttachResource, out entryX, out entryY);
			ViewSettings[] positions = buffer.ViewMemory;
			ClientSettings direction = context.DeployTextFile;
			int delta;
			// The two horizontal cases change EnableEmulator and UncheckConnection from X. The two
			// vertical cases change CloseTextFile and DeployDirectory from Y. An unlisted
			// direction changes nothing here.
			switch (direction)
			{
				case ClientSettings.nextUri:
					// Example: exitX 100.4 and an offset of 10 set the previous value to 110. Then
					// entryX 20 and an offset of 5 give delta 25, which is taken from both current
					// fields.
					positions[previous].EnableEmulator = (int)Math.Round(exitX) + positions[previous].UncheckConnection;
					delta = (int)Math.Round(entryX) + positions[current].UncheckConnection;
					positions[current].EnableEmulator -= delta;
					positions[current].UncheckConnection -= delta;
					break;
				case ClientSettings.nameInstance:
					delta = (int)Math.Round(exitX) + positions[previous].UncheckConnection;
					positions[previous].EnableEmulator -= delta;
					positions[previous].UncheckConnection -= delta;
					positions[current].EnableEmulator = (int)Math.Round(entryX) + positions[current].UncheckConnection;
					break;
				case ClientSettings.lineHeader:
					positions[previous].CloseTextFile = (int)Math.Round(exitY) + positions[previous].DeployDirectory;
					delta = (int)Math.Round(entryY) + positions[current].DeployDirectory;
					positions[current].CloseTextFile -= delta;
					positions[current].DeployDirectory -= delta;
					break;
				case ClientSettings.outputID:
					delta = (int)Math.Round(exitY) + positions[previous].DeployDirectory;
					positions[previous].CloseTextFile -= delta;
					positions[previous].DeployDirectory -= delta;
					positions[current].CloseTextFile = (int)Math.Round(entryY);
					break;
			}
			int child = previous;
			int parent = current;
			// For example, entryX 20 and exitX 100 give offsetX -80.
			int offsetX = (int)Math.Round(entryX - exitX);
			int offsetY = (int)Math.Round(entryY - exitY);
			// When bit 1 is clear the current glyph becomes the child, and the offsets change sign
			// to match.
			if ((context.FindProcess & 1) == 0)
			{
				int swap = child;
				child = parent;
				parent = swap;
				offsetX = -offsetX;
				offsetY = -offsetY;
			}
			this.ReverseCursiveChain(positions, child, context.DeployTextFile, parent);
			positions[child].EnableWindow = 2;
			// The parent is stored as a signed distance: child 3 with parent 5 stores 2.
			positions[child].CheckSelection = (short)(parent - child);
			buffer.uriCollection |= 8;
			if (ResourceScope.UncheckConnection(context.DeployTextFile))
			{
				positions[child].DeployDirectory = offsetY;
			}
			else
			{
				positions[child].UncheckConnection = offsetX;
			}
			// If the parent points straight back at the child (2 and -2), the parent's link and
			// its offset on that axis are cleared.
			if (positions[parent].CheckSelection == -positions[child].CheckSelection)
			{
				positions[parent].CheckSelection = 0;
				if (ResourceScope.UncheckConnection(context.DeployTextFile))
				{
					positions[parent].DeployDirectory = 0;
				}
				else
				{
					positions[parent].UncheckConnection = 0;
				}
			}
			buffer.FreePartition = buffer.FreePartition + 1;
			return true;
		}

		/// <summary>
		/// Walks the link chain that starts at index and reverses it. It stops at a zero link, at a
		/// type without bit 2, or on reaching newParent. The recursion runs before next is
		/// overwritten, so the far end of the chain is handled first. Example: index 4 with link +2
		/// leaves glyph 6 with link -2 and the negated offset.
		/// </summary>
		private void ReverseCursiveChain(ViewSettings[] positions, int index, ClientSettings direction, int newParent)
		{
			int chain = positions[index].CheckSelection;
			int type = (int)positions[index].EnableWindow;
			if (chain == 0 || (type & 2) == 0)
			{
				return;
			}
			positions[index].CheckSelection = 0;
			int next = index + chain;
			if (next == newParent)
			{
				return;
			}
			this.ReverseCursiveChain(positions, next, direction, newParent);
			if (ResourceScope.UncheckConnection(direction))
			{
				positions[next].DeployDirectory = -positions[index].DeployDirectory;
			}
			else
			{
				positions[next].UncheckConnection = -positions[index].UncheckConnection;
			}
			positions[next].CheckSelection = (short)(-chain);
			positions[next].EnableWindow = (byte)type;
		}

		private StubAttribute lookup;
	}
}
