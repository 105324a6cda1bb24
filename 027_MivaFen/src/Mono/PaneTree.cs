/*
 * Links the glyph at the cursor of glyphs to the next glyph found by the iterator, using the
 * current glyph's entry anchor and the next glyph's exit anchor from table. CheckToolbox returns
 * false without moving any glyph when either glyph has no coverage index or no filled slot, or
 * when no next glyph is found. On success it shifts the pair along the axis chosen by the
 * direction, stores a relative link with an offset on one glyph, sets bit 8 of versionPosition and
 * steps the cursor. ResetChain reverses an older chain before a new link replaces it.
 */
using System;

namespace MivaFen.Mono
{
	internal class PaneTree : DriveInfo
	{
		private DatabaseManager table;

		internal PaneTree(DatabaseManager table)
			: base(SymbolSerializer.PrintGroup(81759))
		{
			this.table = table;
		}

		public override bool CheckToolbox(ActionOptions context)
		{
			XmlFileService glyphs = context.ReduceMethod;
			int num = table.ReduceDomain.ProcessResource(glyphs.ProcessRegistry().PrintClient);
			// Slot 2 × index holds entry data and slot 2 × index + 1 holds exit data, so the entry
			// check needs the even slot to exist and be non-null.
			if (num == -1 || 2 * num >= table.FreePlugin.Length || table.FreePlugin[2 * num] == null)
			{
				return false;
			}
			EmulatorSet entryAnchors = table.FreePlugin[2 * num];
			ProcessDesigner iterator = context.PublishDatabase;
			iterator.BatchBuildDrive(glyphs.DisconnectLine);
			int[] array = new int[1];
			// When no next glyph is found, TestOptions is called with the index the iterator
			// reported and the position after the cursor.
			if (!iterator.HideStub(array))
			{
				glyphs.TestOptions(array[0], glyphs.DisconnectLine + 1);
				return false;
			}
			// The next glyph is looked up by its own coverage index, and only its odd (exit) slot
			// is used.
			int num2 = table.ReduceDomain.ProcessResource(glyphs.BuildCondition[iterator.CloneDirectory].PrintClient);
			if (num2 == -1 || (2 * num2 + 1 >= table.FreePlugin.Length || table.FreePlugin[2 * num2 + 1] == null))
			{
				glyphs.TestOptions(iterator.CloneDirectory, glyphs.DisconnectLine + 1);
				return false;
			}
			EmulatorSet exitAnchors = table.FreePlugin[2 * num2 + 1];
			int num3 = iterator.CloneDirectory;
			int num4 = glyphs.DisconnectLine;
			glyphs.PublishConfig(num3, num4 + 1);
			// Each QuoteProject call yields the anchor's horizontal and vertical values for the
			// context's FindSymbol.
			exitAnchors.QuoteProject(context.FindSymbol, out double hAdjust, out double vAdjust);
			entryAnchors.QuoteProject(context.FindSymbol, out var width, out var num5);
			DeploymentHelper[] editMethod = glyphs.EditMethod;
			PageEditor selectMemory = context.SelectMemory;
			// The first two cases change the horizontal pair (ToggleGroup, AttachPage), the next
			// two change the vertical pair (DisableAddin, LoadActivity), and
			// PageEditor.parentUserData leaves both untouched. Example for urlEnabled: hAdjust 3.4
			// and AttachPage 10 on num3 give ToggleGroup 13. Math.Round rounds halves to even, so
			// 2.5 becomes 2.
			switch (selectMemory)
			{
			case PageEditor.urlEnabled:
				editMethod[num3].ToggleGroup = (int)Math.Round(hAdjust) + editMethod[num3].AttachPage;
				num = (int)Math.Round(width) + editMethod[num4].AttachPage;
				editMethod[num4].ToggleGroup -= num;
				editMethod[num4].AttachPage -= num;
				break;
			case PageEditor.categoryHeader:
				num = (int)Math.Round(hAdjust) + editMethod[num3].AttachPage;
				editMethod[num3].ToggleGroup -= num;
				editMethod[num3].AttachPage -= num;
				editMethod[num4].ToggleGroup = (int)Math.Round(width) + editMethod[num4].AttachPage;
				break;
			case PageEditor.propStoreHeader:
				editMethod[num3].DisableAddin = (int)Math.Round(vAdjust) + editMethod[num3].LoadActivity;
				num = (int)Math.Round(num5) + editMethod[num4].LoadActivity;
				editMethod[num4].DisableAddin -= num;
				editMethod[num4].LoadActivity -= num;
				break;
			case PageEditor.childSyncObject:
				num = (int)Math.Round(vAdjust) + editMethod[num3].LoadActivity;
				editMethod[num3].DisableAddin -= num;
				editMethod[num3].LoadActivity -= num;
				editMethod[num4].DisableAddin = (int)Math.Round(num5);
				break;
			case PageEditor.parentUserData:
				break;
			}
			int index = num3;
			int num6 = num4;
			// Anchor-to-anchor offsets: width 120.4 and hAdjust 20.2 give round(100.2) = 100.
			int num7 = (int)Math.Round(width - hAdjust);
			int num8 = (int)Math.Round(num5 - vAdjust);
			// By default the later glyph at num3 holds the link back to the current glyph. When
			// bit 0 is clear the roles swap and both offsets change sign, for example 100 becomes
			// -100.
			if ((context.CheckStream & 1) == 0)
			{
				int num9 = index;
				index = num6;
				num6 = num9;
				num7 = -num7;
				num8 = -num8;
			}
			// An older chain starting at index is reversed first, so index can take the new link
			// without losing the glyphs already tied to it.
			ResetChain(editMethod, index, context.SelectMemory, num6);
			editMethod[index].BatchBuildClient = 2;
			// The link is stored as a signed distance, with flag 2 in BatchBuildClient marking it
			// as set. For example, index 5 linking to 3 stores -2.
			editMethod[index].BatchBuildDrive = (short)(num6 - index);
			glyphs.versionPosition |= 8;
			// Only the offset on the axis picked by TeltanexInvoker.AttachPage for this direction
			// is written.
			if (TeltanexInvoker.AttachPage(context.SelectMemory))
			{
				editMethod[index].LoadActivity = num8;
			}
			else
			{
				editMethod[index].AttachPage = num7;
			}
			// If the other glyph already links straight back to index, that link and its offset
			// are cleared so the two glyphs do not point at each other.
			if (editMethod[num6].BatchBuildDrive == -editMethod[index].BatchBuildDrive)
			{
				editMethod[num6].BatchBuildDrive = 0;
				if (TeltanexInvoker.AttachPage(context.SelectMemory))
				{
					editMethod[num6].LoadActivity = 0;
				}
				else
				{
					editMethod[num6].AttachPage = 0;
				}
			}
			glyphs.DisconnectLine++;
			return true;
		}

		/// <summary>
		/// Follows relative links from index, clearing each one. On the way back out of the
		/// recursion it makes each target point at its predecessor, with the negated offset and the
		/// same flags. The walk ends at stopIndex, which is left unchanged, or at a glyph whose
		/// link is zero or whose flag 2 is clear. Recursion depth equals the chain length.
		/// </summary>
		private void ResetChain(DeploymentHelper[] positions, int index, PageEditor direction, int stopIndex)
		{
			int num = positions[index].BatchBuildDrive;
			int num2 = positions[index].BatchBuildClient;
			if (num == 0 || (num2 & 2) == 0)
			{
				return;
			}
			positions[index].BatchBuildDrive = 0;
			int num3 = index + num;
			if (num3 != stopIndex)
			{
				ResetChain(positions, num3, direction, stopIndex);
				if (TeltanexInvoker.AttachPage(direction))
				{
					positions[num3].LoadActivity = -positions[index].LoadActivity;
				}
				else
				{
					positions[num3].AttachPage = -positions[index].AttachPage;
				}
				positions[num3].BatchBuildDrive = (short)(-num);
				positions[num3].BatchBuildClient = (byte)num2;
			}
		}
	}
}
