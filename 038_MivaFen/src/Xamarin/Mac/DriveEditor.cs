/*
 * Attaches the glyph at the buffer's current position to a glyph found by the iterator, using an
 * entry anchor from the current glyph's record and an exit anchor from the other glyph's record.
 * FreePane checks both records, adjusts advances along the direction axis and stores a relative
 * link. ReverseAttachment flips an existing chain so a glyph can take a new parent. On success the
 * current position advances by one.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class DriveEditor : AssistantCollection
	{
		private ContextManager subtable;

		internal DriveEditor(ContextManager subtable) : base(MemoryContext.AttachToolbar(82841))
		{
			this.subtable = subtable;
		}

		public override bool FreePane(XmlFileLayout context)
		{
			int entryIndex = this.subtable.ProcessAddin.SplitMemory(context.ChangeDrive.UnregisterVector().InsertResource);
			// SplitMemory gives -1 for a glyph it does not cover. The bounds and null checks also
			// reject a record with no entry anchor at 2*i, and the buffer is left untouched.
			if (entryIndex == -1 || 2 * entryIndex >= this.subtable.DisposeEditor.Length || this.subtable.DisposeEditor[2 * entryIndex] == null)
			{
				return false;
			}
			ReferenceToken entryAnchor = this.subtable.DisposeEditor[2 * entryIndex];
			CommandList iterator = context.GeneratePlugin;
			ConnectionList buffer = context.ChangeDrive;
			iterator.ProcessBookmark(buffer.SearchOutline);
			int[] unsafeEnd = new int[1];
			if (!iterator.OrderServer(unsafeEnd))
			{
				buffer.UpdateConnection(unsafeEnd[0], buffer.SearchOutline + 1);
				return false;
			}
			int exitIndex = this.subtable.ProcessAddin.SplitMemory(buffer.OrderSymbol[iterator.InsertNetwork].InsertResource);
			if (exitIndex == -1 || 2 * exitIndex + 1 >= this.subtable.DisposeEditor.Length || this.subtable.DisposeEditor[2 * exitIndex + 1] == null)
			{
				buffer.UpdateConnection(iterator.InsertNetwork, buffer.SearchOutline + 1);
				return false;
			}
			ReferenceToken exitAnchor = this.subtable.DisposeEditor[2 * exitIndex + 1];
			int next = iterator.InsertNetwork;
			int current = buffer.SearchOutline;
			buffer.DeployProcess(next, current + 1);
			double entryX;
			double entryY;
			double exitX;
			double exitY;
			exitAnchor.EnableOptions(context.ResolveMenu, out exitX, out exitY);
			entryAnchor.EnableOptions(context.ResolveMenu, out entryX, out entryY);
			PageResolver[] positions = buffer.OpenOutline;
			// Example for firstValues: exitX 120.4 plus a DisconnectPartition of 5 on next gives
			// SearchDeployment 125. Then entryX 10 plus 3 on current gives delta 13, so current's
			// SearchDeployment drops by 13 and its DisconnectPartition goes from 3 to -10. The two
			// Y cases do the same with ClonePackage and DisposeMenuItem.
			switch (context.ChangeMenu)
			{
			case EmulatorToken.firstValues:
				{
					positions[next].SearchDeployment = (int)Math.Round(exitX) + positions[next].DisconnectPartition;
					int delta = (int)Math.Round(entryX) + positions[current].DisconnectPartition;
					positions[current].SearchDeployment -= delta;
					positions[current].DisconnectPartition -= delta;
					break;
				}
			case EmulatorToken.lockHandle:
				{
					int delta = (int)Math.Round(exitX) + positions[next].DisconnectPartition;
					positions[next].SearchDeployment -= delta;
					positions[next].DisconnectPartition -= delta;
					positions[current].SearchDeployment = (int)Math.Round(entryX) + positions[current].DisconnectPartition;
					break;
				}
			case EmulatorToken.nextPath:
				{
					positions[next].ClonePackage = (int)Math.Round(exitY) + positions[next].DisposeMenuItem;
					int delta = (int)Math.Round(entryY) + positions[current].DisposeMenuItem;
					positions[current].ClonePackage -= delta;
					positions[current].DisposeMenuItem -= delta;
					break;
				}
			case EmulatorToken.childManager:
				{
					int delta = (int)Math.Round(exitY) + positions[next].DisposeMenuItem;
					positions[next].ClonePackage -= delta;
					positions[next].DisposeMenuItem -= delta;
					positions[current].ClonePackage = (int)Math.Round(entryY);
					break;
				}
			}
			int child = next;
			int parent = current;
			int offsetX = (int)Math.Round(entryX - exitX);
			int offsetY = (int)Math.Round(entryY - exitY);
			// When bit 0 of AllocateVector is clear, the roles swap so current hangs from next,
			// and both offsets are negated so they still measure from parent to child.
			if ((context.AllocateVector & 1) == 0)
			{
				int swap = child;
				child = parent;
				parent = swap;
				offsetX = -offsetX;
				offsetY = -offsetY;
			}
			// The child may already head a chain of its own. Reversing it first makes the glyphs
			// it pointed to point back toward it, so they still reach the new parent.
			this.ReverseAttachment(positions, child, context.ChangeMenu, parent);
			positions[child].PublishIcon = 2;
			positions[child].ProcessBookmark = (short)(parent - child);
			buffer.propStorePosition |= 8;
			if (NetworkType.DisconnectPartition(context.ChangeMenu))
			{
				positions[child].DisposeMenuItem = offsetY;
			}
			else
			{
				positions[child].DisconnectPartition = offsetX;
			}
			// If the parent links straight back to the child, that link and its offset are cleared
			// so the two glyphs never point at each other.
			if (positions[parent].ProcessBookmark == -positions[child].ProcessBookmark)
			{
				positions[parent].ProcessBookmark = 0;
				if (NetworkType.DisconnectPartition(context.ChangeMenu))
				{
					positions[parent].DisposeMenuItem = 0;
				}
				else
				{
					positions[parent].DisconnectPartition = 0;
				}
			}
			buffer.SearchOutline++;
			return true;
		}

		/// <summary>
		/// Follows relative links from index, clearing each one; as the recursion unwinds, each
		/// later glyph is made to point back at the one before it with its offset negated. It stops
		/// at a glyph with no link, a glyph without bit 2 in PublishIcon, or when the next glyph is
		/// newParent.
		/// </summary>
		private void ReverseAttachment(PageResolver[] positions, int index, EmulatorToken direction, int newParent)
		{
			int chain = (int)positions[index].ProcessBookmark;
			int type = (int)positions[index].PublishIcon;
			if (chain == 0 || (type & 2) == 0)
			{
				return;
			}
			positions[index].ProcessBookmark = 0;
			int target = index + chain;
			if (target == newParent)
			{
				return;
			}
			this.ReverseAttachment(positions, target, direction, newParent);
			if (NetworkType.DisconnectPartition(direction))
			{
				positions[target].DisposeMenuItem = -positions[index].DisposeMenuItem;
			}
			else
			{
				positions[target].DisconnectPartition = -positions[index].DisconnectPartition;
			}
			positions[target].ProcessBookmark = (short)(-chain);
			positions[target].PublishIcon = (byte)type;
		}
	}
}
