using System.Linq;

namespace SeldaZo
{
	/// <summary>
	/// Holds runs of values that are looked up by index.
	/// </summary>
	internal class PluginAttribute
	{
		internal uint first;
		internal ushort[] positions;
		internal ushort[] values;
		// the last index that may be read from values.
		internal uint last;

		public PluginAttribute()
		{
		}

		/// <summary>
		/// Look up a value; indexes past the last valid entry
		/// give zero.
		/// </summary>
		/// <param name="index">the index of the value to return.</param>
		/// <returns>the value at the given index, or zero.</returns>
		internal ushort SearchPage(ushort index)
		{
			ushort v = 0;
			// Indexes above last return 0 without touching values, so values needs at least last +
			// 1 entries.
			if (index <= this.last)
			{
				v = this.values[index];
			}
			return v;
		}
	}

	/// <summary>
	/// Holds intermediate values shared by the rendering code.
	/// </summary>
	internal class OptionsLayout
	{
		internal double[] sa, ca;
		internal double[] si, ci;
		internal double esq;
		internal int shearSx;
		internal int shearSy;
		internal int transX;
		internal int transY;
		internal double[] tcx, tcy;
		internal double scale;
		internal double avg;
		internal int columns;
		internal int rows;
		internal double num;
		internal int count;
		internal uint flags;
		internal int start;
		internal int end;

		internal OptionsLayout()
		{
		}
	}
}
