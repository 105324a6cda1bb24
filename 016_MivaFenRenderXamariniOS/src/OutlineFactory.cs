/*
 * Holds two ushort tables and two uint values; LoadConfig reads urlCount at a position no greater
 * than rootQuery and returns 0 otherwise.
 */
using MivaFen.Functions;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class OutlineFactory
	{
		internal uint wrapperHeader;
		internal ushort[] syncObjectCollection;
		internal ushort[] urlCount;
		internal uint rootQuery;

		public OutlineFactory()
		{
		}

		internal ushort LoadConfig(ushort wrapperHeader)
		{
			ushort page = 0;

			if (wrapperHeader <= rootQuery)
			{
				page = urlCount[wrapperHeader];
			}

			return (page);
		}
	}
}
