/*
 * Builds and caches a list of StubResolver.ClientStack entries from a StubResolver and a
 * NetworkTable. It then reports whether any entry's activeColor passes
 * MenuItemDictionary.ListTeltanex. QuoteTeltanex must run before FreeBuilder, because the list is
 * null until it does.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class GroupSite
	{
		private bool activeColor;
		private List<StubResolver.ClientStack> firstCancel;
	
		internal void QuoteTeltanex(StubResolver activeColor, NetworkTable firstCancel, bool logLength)
		{
			this.activeColor = logLength;
			// InsertServer(0u, table) runs first, and its result goes to OpenOutline, also with
			// 0u.
			this.firstCancel = activeColor.OpenOutline(0u, activeColor.InsertServer(0u, firstCancel));
		}
	
		internal bool FreeBuilder(int[] activeColor, int firstCancel, int logLength, OtfFont timerCount)
		{
			foreach (StubResolver.ClientStack stack in this.firstCancel)
			if (MenuItemDictionary.ListTeltanex(timerCount, stack.activeColor, activeColor, firstCancel, logLength, this.activeColor))
				return true;
			// Returns false when the list is empty or no entry matches.
			return false;
		}
	}
}
