/*
 * Holds a font, an int array, two ints and a flag, all fixed at construction, and exposes each
 * through a read-only property. The array is handed out as the same reference, so a caller that
 * writes into it changes what other readers of this object see.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
	internal class NetworkTable
	{
		private readonly OtfFont font;
		private readonly int[] values;
		private readonly int first;
		private readonly int second;
		private readonly bool flag;
		internal NetworkTable(OtfFont font, int[] values, int first, int second, bool flag)
		{
			this.font = font;
			this.values = values;
			this.first = first;
			this.second = second;
			this.flag = flag;
		}
		internal OtfFont ShowCondition
		{
			get
			{
				return font;
			}
		}
		internal int[] ProcessAssistant
		{
			get
			{
				return values;
			}
		}
		internal int PublishComponent
		{
			get
			{
				return first;
			}
		}
		internal int BatchBuildPage
		{
			get
			{
				return second;
			}
		}
		internal bool SelectControl
		{
			get
			{
				return flag;
			}
		}
	}
}
