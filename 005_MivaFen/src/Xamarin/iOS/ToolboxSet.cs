/*
 * Holds the lookups a font lists for one feature and tests whether any applies at a glyph
 * position. ShowVector must run before AttachNode, which stops at the first matching lookup and
 * returns false for an empty list.
 */
namespace MivaFen.Xamarin.iOS
{
	#region Using Directives

	using System.Collections.Generic;

	#endregion

	internal class ToolboxSet
	{
		#region Fields
		private bool _strict;
		private List<ActivityProvider.DriveToken> _lookups;
		#endregion

		#region Constructors
		public ToolboxSet()
		{
		}
		#endregion

		internal void ShowVector(ActivityProvider font, PaneSet feature, bool strict)
		{
			_strict = strict;

			_lookups = font.CleanQueue(0u, font.AddMethod(0u, feature));
		}

		internal bool AttachNode(int[] glyphs, int count, int index, MivaFen.Graphics.Fonts.Otf.OtfFont font)
		{
			foreach (ActivityProvider.DriveToken lookup in _lookups)
			{
				if (ToolbarInfo.EditMethod(font, lookup.previousMessage, glyphs, count, index, _strict))
				{
					return true;
				}
			}

			return false;
		}
	}
}
