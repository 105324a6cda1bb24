/*
 * Holds lookup tables; GetValue returns IUQ_Table[x] when x is at most UsedFilterEntries, and 0
 * otherwise.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ProcessSettings
	{
		internal uint TableSize;
		internal ushort[] UIQ_Table;
		internal ushort[] IUQ_Table;
		internal uint UsedFilterEntries;

		public ProcessSettings()
		{
		}

		internal ushort GetValue(ushort x)
		{
			ushort y = 0;
			
			if (x <= UsedFilterEntries)
			{
				y = IUQ_Table[x];
			}

			return y;
		}
	}
}
