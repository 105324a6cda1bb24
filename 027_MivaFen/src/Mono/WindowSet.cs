/*
 * Read-only holder for a font, an int array, two ints and a flag, all set in the constructor.
 */
namespace MivaFen.Mono
{
	internal class WindowSet
	{
		private MivaFen.Graphics.Fonts.Otf.OtfFont font;
		private int[] values;
		private int first;
		private int second;
		private bool flag;
		
		internal WindowSet (MivaFen.Graphics.Fonts.Otf.OtfFont font, int[] values, int first, int second, bool flag)
		{
			this.font = font;
			this.values = values;
			this.first = first;
			this.second = second;
			this.flag = flag;
		}
		internal MivaFen.Graphics.Fonts.Otf.OtfFont ListPage
		{
			get
			{
				return font;
			}
		}
		internal int[] DisconnectFile
		{
			get
			{
				// Returns the same array passed to the constructor, so any change through it shows
				// up for every holder.
				return values;
			}
		}
		internal int DisposeMethod
		{
			get
			{
				return first;
			}
		}
		internal int SelectTreeNode
		{
			get
			{
				return second;
			}
		}
		internal bool UncheckNode
		{
			get
			{
				return flag;
			}
		}
	}
}
