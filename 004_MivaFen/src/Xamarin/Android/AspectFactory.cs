/*
 * Bit-flag constants meant to be combined with bitwise OR and tested with AND.
 */
namespace MivaFen.Xamarin.Android
{
	internal class AspectFactory
	{
		internal const int One = (1 << 0);

		internal const int Two = (1 << 1);

		internal const int Three = (1 << 2);

		internal const int Four = (1 << 3);

		/// <summary>
		/// Union of Two, Three and Four: 2 + 4 + 8 = 14.
		/// </summary>
		internal const int Five = Two | Three | Four;

		internal const int Six = (1 << 4);

		internal const int Seven = (1 << 5) | (1 << 6) | (1 << 7);

		internal const int Eight = (1 << 8) | (1 << 9) | (1 << 10) | (1 << 11) | (1 << 12) | (1 << 13) | (1 << 14) | (1 << 15);

		public AspectFactory()
		{
		}
	}
}
