/*
 * Keeps the lookups a table selects for one feature and reports whether any of them applies to a
 * glyph run, stopping at the first match. IncreaseTreeNode must run before UnregisterConfig, which
 * reads the list it fills.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
	internal class SymbolHelper
	{
		private bool zeroContext;

		private List<ServerConverter.MenuSettings> lookups;

		internal void IncreaseTreeNode(ServerConverter table, DeviceHelper feature, bool zeroContext)
		{
			this.zeroContext = zeroContext;
			this.lookups = table.OrderBuilder(0U, table.SplitVector(0U, feature));
		}

		internal bool UnregisterConfig(int[] glyphs, int start, int length, MivaFen.Graphics.Fonts.Otf.OtfFont font)
		{
			using (List<ServerConverter.MenuSettings>.Enumerator enumerator = this.lookups.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					if (OutlineFactory.PublishIcon(font, enumerator.Current.previousFilter, glyphs, start, length, this.zeroContext))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
