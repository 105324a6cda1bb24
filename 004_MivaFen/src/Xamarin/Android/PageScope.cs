/*
 * Bit-flag constants One (1) and Two (2), with None and Zero both 0.
 */
namespace MivaFen.Xamarin.Android
{
	internal class PageScope
	{
		internal const int One = (1 << 0);

		internal const int Two = (1 << 1);

		internal const int None = 0;

		internal const int Zero = 0;

		public PageScope()
		{
		}
	}
}
