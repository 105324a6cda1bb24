/*
 * Tags the entries of a SymbolLayout one segment at a time, where RemovePackage(i) returns the
 * index at which the next segment starts. UncheckTemplate runs the whole pass: DisposeDialog, one
 * ConnectAssembly call per segment, then LoadDialog and FindClient, which both OR flag bits into
 * each entry's ResolveReference. BatchBuildAction packs a counter and an option into EnableAction,
 * and FindClient reads its low four bits.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    partial class VectorConverter : FunctionEditor
    {
        public VectorConverter()
        {
        }

		#region Ot

		public Boolean UncheckTemplate(ConfigTable sessionCount, OtfFont activePath, SymbolLayout filterInitialized)
		{
			DisposeDialog(filterInitialized);
			int activated = filterInitialized.RebuildSelection;
			int i = 0;
			// An empty layout never calls RemovePackage; otherwise oldStatus starts as the end of
			// the first segment.
			int oldStatus = activated != 0 ? filterInitialized.RemovePackage(0) : 0;
			while (i < activated)
			{
				filterInitialized.ConnectAssembly(i, oldStatus);
				i = oldStatus;
				oldStatus = filterInitialized.RemovePackage(i);
			}
			LoadDialog(sessionCount, filterInitialized);
			FindClient(sessionCount, filterInitialized);
			return false;
		}

		private int BatchBuildAction(SelectionList[] sessionCount, DeviceInvoker activePath, DeviceInvoker filterInitialized, int parentQuery, int optionsCollection)
		{
			for (int bytesPageRepeat = activePath.AttachServer.UncheckTemplate; bytesPageRepeat < filterInitialized.AttachServer.UncheckTemplate; ++bytesPageRepeat)
				sessionCount[bytesPageRepeat].EnableAction = (Byte)(parentQuery << 4 | optionsCollection);
			// The counter wraps from 15 to 1, never 0, so it always fits the high four bits of the
			// byte; passing 15 returns 1.
			if (++parentQuery == 16) parentQuery = 1;
			return parentQuery;
		}

		private void LoadDialog(ConfigTable sessionCount, SymbolLayout activePath)
		{
			int onStart = ((NodeService) sessionCount.DisableTreeNode).sessionCount;
			// A zero flag would change no bits, so the pass is skipped.
			if (onStart == 0) return;
			SelectionList[] deviceOffsetData = activePath.BuildSymbol;
			int x = activePath.RebuildSelection;
			int i = 0;
			int oldStatus = x != 0 ? activePath.RemovePackage(0) : 0;
			while (i < x)
			{
				// If a segment's first entry has BuildSymbol 18, only that entry is flagged;
				// otherwise up to three leading entries are, e.g. entries 0 to 2 of a 5-entry
				// segment, or both of a 2-entry one.
				int blockSortType = deviceOffsetData[i].BuildSymbol == 18 ? 1 : Math.Min(3, oldStatus - i);
				for (int y = i; y < i + blockSortType; ++y)
					deviceOffsetData[y].ResolveReference |= onStart;
				i = oldStatus;
				oldStatus = activePath.RemovePackage(i);
			}
		}

		private void FindClient(ConfigTable sessionCount, SymbolLayout activePath)
		{
			if (((NodeService) sessionCount.DisableTreeNode).activePath != null) return;
			int[] calls = new int[4];
			int overlays = 0;
			for (int index = 0; index < 4; ++index)
			{
				calls[index] = sessionCount.EditDevice.ReduceMenu((LineCollection)(int) OptionsStream.childLine[index]);
				// A lookup equal to EnableForm counts as no value, so it adds no bits.
				if (calls[index] == sessionCount.EditDevice.EnableForm) calls[index] = 0;
				overlays |= calls[index];
			}
			if (overlays == 0) return;
			// This mask clears every bit any of the four values can set before one is ORed in.
			int saturating = ~overlays;
			int propertyIndex = 0;
			int state = 4;
			SelectionList[] acknowledgeState = activePath.BuildSymbol;
			int offIndex = activePath.RebuildSelection;
			int count = 0;
			int symbol = offIndex != 0 ? activePath.RemovePackage(0) : 0;
			while (count < offIndex)
			{
				int copySize = acknowledgeState[count].EnableAction & 15;
				switch (copySize)
				{
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 7:
						// State 0 or 3 means the previous segment got calls[0] or calls[3]; that
						// segment is retagged with calls[1] or calls[2], and the current one gets
						// calls[3]. Three consecutive segments end up with calls[1], calls[2],
						// calls[3]; a lone one keeps calls[0].
						Boolean useCommands = state == 3 || state == 0;
						if (useCommands)
						{
							state = state == 3 ? 2 : 1;
							for (int i = propertyIndex; i < count; ++i)
								acknowledgeState[i].ResolveReference = acknowledgeState[i].ResolveReference & saturating | calls[state];
						}
						state = useCommands ? 3 : 0;
						for (int m = count; m < symbol; ++m)
							acknowledgeState[m].ResolveReference = acknowledgeState[m].ResolveReference & saturating | calls[state];
						break;
					// Codes 6 and 8 break the run, so the next segment restarts at calls[0]; codes
					// 9 to 15 change neither state nor tags.
					case 6:
					case 8:
						state = 4;
						break;
				}
				// Keeps the previous segment's start so it can be retagged.
				propertyIndex = count;
				count = symbol;
				symbol = activePath.RemovePackage(count);
			}
		}

		#endregion
	}
}
