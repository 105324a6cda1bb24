/*
 * Looks up a ushort in activeTimer by index, returning 0 whenever the index is greater than
 * optionsCount.
 */
namespace MivaFen.Render.Xamarin.Android
{
    class TemplateStack
    {
		internal uint versionCache;
		internal ushort[] currentHandler;
		internal ushort[] activeTimer;
		internal uint optionsCount;

		internal ushort ChangePage(ushort versionCache)
		{
			ushort result = 0;
			if (versionCache <= optionsCount)
			{
				result = activeTimer[(int)versionCache];
			}
			return result;
		}
	}
}
