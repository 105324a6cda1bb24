/*
 * Declares six integer constants, 0 through 5; the class has no fields, state or logic of its own.
 */
namespace MivaFen.Xamarin.iOS
{
	class AspectContext
	{
		internal const int activeValues = 0;

		internal const int urlDisposed = 1;

		internal const int keywordsMap = 2;

		internal const int versionSet = 3;

		internal const int valuesLength = 4;

		internal const int nextData = 5;

		public AspectContext()
		{
		}
	}
}
