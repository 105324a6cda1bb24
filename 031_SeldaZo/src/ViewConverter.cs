/*
 * Holds two ushort tables and two counts. InsertAspect returns currentNames[code] when code is at
 * most nextTimer, and 0 otherwise.
 */
namespace SeldaZo
{
	internal class ViewConverter
	{
		internal uint queryToken;

		internal ushort[] dataInitialized;

		internal ushort[] currentNames;

		internal uint nextTimer;

		public ViewConverter()
		{
		}

		internal ushort InsertAspect(ushort code)
		{
			ushort value = 0;
			if (code <= nextTimer)
			{
				value = currentNames[code];
			}
			return value;
		}
	}
}
