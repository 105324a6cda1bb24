/*
 * Keeps a font, an int array with a start and count, and a flag, returned unchanged by read-only
 * properties. The array is stored by reference, so changes made to it elsewhere show through
 * BatchBuildOutline.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ToolboxHelper
	{
		private MivaFen.Graphics.Fonts.Otf.OtfFont font;
		private int[] values;
		private int start;
		private int count;
		private bool enabled;

		internal ToolboxHelper(MivaFen.Graphics.Fonts.Otf.OtfFont font, int[] values, int start, int count, bool enabled)
		{
			this.font = font;
			this.values = values;
			this.start = start;
			this.count = count;
			this.enabled = enabled;
		}

		internal MivaFen.Graphics.Fonts.Otf.OtfFont UnregisterLine
		{
			get
			{
				return font;
			}
		}

		internal int[] BatchBuildOutline
		{
			get
			{
				return values;
			}
		}

		internal int IncreasePartition
		{
			get
			{
				return start;
			}
		}

		internal int UnregisterOptions
		{
			get
			{
				return count;
			}
		}

		internal bool RemoveActivity
		{
			get
			{
				return enabled;
			}
		}
	}
}
