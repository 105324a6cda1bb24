/*
 * Holds a preset made of a text value, a flag and three lists, and a private static method builds
 * one such instance with fixed contents. Each list is created together with its object and has no
 * setter, so later code can only change its contents.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
	internal class MemoryService
	{
		/// <summary>
		/// A get-only list is created at construction, so callers can add to or clear it but cannot
		/// put a different list instance in its place.
		/// </summary>
		internal List<ImageAttribute> ToggleNode { get; } = new List<ImageAttribute>();
		internal List<StoreProvider> QuoteBookmark { get; } = new List<StoreProvider>();
		internal string ReplaceDockingPane { set; get; }
		internal List<ushort> EditDomain { get; } = new List<ushort>();
		internal bool DeleteProcess { set; get; }
		/// <summary>
		/// Builds a new instance on each call. The nested braces on the get-only lists call Add on
		/// the lists the constructor already made rather than assigning new ones.
		/// </summary>
		private static MemoryService CheckOutline()
		{
			// QuoteBookmark gets its entries in ascending order of their first argument, from
			// 0x2014 up to 0xffe3, and EditDomain gets its four values in the order written.
			return new MemoryService()
			{
				ReplaceDockingPane = BookmarkSet.RegisterOutline(0x974f5),
				DeleteProcess = true,
				ToggleNode = { new ImageAttribute(0, 0, 0) },
				QuoteBookmark = {
					{ new StoreProvider(0x2014, 0x0, MemoryEventArgs.OpenNode, 0x256) },
					{ new StoreProvider(0x2026, 0x0, MemoryEventArgs.OpenNode, 0x257) },
					{ new StoreProvider(0x2225, 0x0, MemoryEventArgs.OpenNode, 0x1e1c) },
					{ new StoreProvider(0x3001, 0x1, MemoryEventArgs.StandNode, 0x0) },
					{ new StoreProvider(0x3008, 0x7, MemoryEventArgs.AccessParse, 0x248) },
					{ new StoreProvider(0x3010, 0x1, MemoryEventArgs.AccessParse, 0x252) },
					{ new StoreProvider(0x3013, 0x0, MemoryEventArgs.OpenNode, 0x1e1a) },
					{ new StoreProvider(0x3014, 0x1, MemoryEventArgs.AccessParse, 0x246) },
					{ new StoreProvider(0x3016, 0x1, MemoryEventArgs.AccessParse, 0x250) },
					{ new StoreProvider(0xff01, 0x0, MemoryEventArgs.OpenNode, 0x242) },
					{ new StoreProvider(0xff08, 0x1, MemoryEventArgs.AccessParse, 0x244) },
					{ new StoreProvider(0xff0c, 0x0, MemoryEventArgs.OpenNode, 0x23d) },
					{ new StoreProvider(0xff0e, 0x0, MemoryEventArgs.OpenNode, 0x1e1b) },
					{ new StoreProvider(0xff1a, 0x1, MemoryEventArgs.AccessParse, 0x240) },
					{ new StoreProvider(0xff1d, 0x0, MemoryEventArgs.OpenNode, 0x1e1c) },
					{ new StoreProvider(0xff1f, 0x0, MemoryEventArgs.OpenNode, 0x243) },
					{ new StoreProvider(0xff3b, 0x0, MemoryEventArgs.OpenNode, 0x1e1d) },
					{ new StoreProvider(0xff3d, 0x0, MemoryEventArgs.OpenNode, 0x1e1e) },
					{ new StoreProvider(0xff3f, 0x0, MemoryEventArgs.OpenNode, 0x258) },
					{ new StoreProvider(0xff5b, 0x0, MemoryEventArgs.OpenNode, 0x254) },
					{ new StoreProvider(0xff5d, 0x1, MemoryEventArgs.StandNode, 0x2) },
					{ new StoreProvider(0xffe3, 0x0, MemoryEventArgs.OpenNode, 0x1e1f) },
				},
				EditDomain = { 0x23f,0x23e,0x255,0x1e18 }
			};
		}
	}
}
