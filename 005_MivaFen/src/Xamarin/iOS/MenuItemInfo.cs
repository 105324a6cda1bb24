/*
 * Holds a font, an int array, two ints and a flag, all passed once to the constructor, and exposes
 * each through a read-only property whose name does not match its field. No member changes these
 * fields after construction, but the array is kept by reference, so writes to the caller's array
 * show through BatchBuildAction.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class MenuItemInfo
	{
		private MivaFen.Graphics.Fonts.Otf.OtfFont font;
		private int[] values;
		private int firstValue;
		private int secondValue;
		private bool enabled;

		internal MenuItemInfo(MivaFen.Graphics.Fonts.Otf.OtfFont font, int[] values, int firstValue, int secondValue, bool enabled)
		{
			this.font = font;
			this.values = values;
			this.firstValue = firstValue;
			this.secondValue = secondValue;
			this.enabled = enabled;
		}

		internal MivaFen.Graphics.Fonts.Otf.OtfFont DisposeDialog
		{
			get
			{
				return font;
			}
		}

		internal int[] BatchBuildAction
		{
			get
			{
				return values;
			}
		}

		internal int LoadDialog
		{
			get
			{
				return firstValue;
			}
		}

		internal int FindClient
		{
			get
			{
				return secondValue;
			}
		}

		internal bool OpenAddin
		{
			get
			{
				return enabled;
			}
		}
	}
}
