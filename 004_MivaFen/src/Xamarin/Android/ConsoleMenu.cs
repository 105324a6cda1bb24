/*
 * Replaces the selected code of a ThemeQueue using the rule held in a CollectionMenu. When the
 * code is not in the coverage table, SwitchScene returns false and changes nothing. Otherwise it
 * computes a replacement according to the format, writes it to SelectedCode and returns true.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts;

namespace MivaFen.Xamarin.Android
{
	class ConsoleMenu : DataMenu
	{
		CollectionMenu lastCaption;

		internal ConsoleMenu( CollectionMenu limit )
		{
			lastCaption = limit;

		}

		/// <summary>
		/// int.MaxValue &gt;&gt; 15 gives 0xFFFF, so format 1 sums wrap into 16 bits: 65530 + 10 =
		/// 65540, which becomes 4.
		/// </summary>
		private int GetMask()
		{
			return int.MaxValue >> ( 31 - 16 );
		}

		public override bool SwitchScene( ThemeQueue counter, ref ushort[] bytes )
		{
			bool result = false;

			System.Nullable<int> glyphIndex = counter.SelectedCode.GetGlyphIndexTag();

			int offset = lastCaption.AssignmentorStyle.GetCoverageIndex( counter.SelectedCode );

			if ( offset != -1 )
			{
				int tag = -1;

				switch ( lastCaption.Format )
				{
					case 1:
						int deltaGlyphIndex = lastCaption.AddPanel;
						int mask = GetMask();
						tag = ( int ) ( glyphIndex + deltaGlyphIndex ) & mask;
						break;
					case 2:
						if ( offset >= 0 )
						{
							if ( offset < lastCaption.TabGroup.Length )
								tag = lastCaption.TabGroup[ offset ];
						}
						break;
				}

				// Reached when the format 2 index falls outside TabGroup or when the format is
				// neither 1 nor 2.
				if ( tag == -1 )
					tag = ( int ) OtfFeatureTag.NotDef;

				if ( tag > UInt16.MaxValue )
				{
					counter.SelectedCode = glyphIndex.Value;
				}
				else
				{
					counter.SelectedCode = tag;
				}

				result = true;
			}

			return result;
		}
	}
}
