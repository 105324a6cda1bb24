/*
 * Lookup table where QuoteTemplate returns values[x] for x up to maxIndex and 0 beyond it.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class DomainSite
	{
		internal uint maxValue;
		internal ushort[] alpha;
		internal ushort[] values;
		internal uint maxIndex;

		public DomainSite()
		{
		}

		internal ushort QuoteTemplate(ushort x)
		{
			ushort fIndex = 0;

			if (x <= this.maxIndex)
			{
				fIndex = this.values[x];
			}

			return fIndex;
		}
	}
}
