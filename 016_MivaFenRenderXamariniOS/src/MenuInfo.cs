/*
 * Bounded lookup table: CloneClient returns namesCount[value] only when value is at most
 * handlerCollection, and 0 otherwise.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class MenuInfo
	{
		internal uint keywordsAvailable;
		internal ushort[] lastUserData;
		internal ushort[] namesCount;
		internal uint handlerCollection;

		public MenuInfo() { }

		internal ushort CloneClient(ushort value)
		{
			ushort retVal = 0;
			// The bound is inclusive, so namesCount needs handlerCollection + 1 entries.
			if (value <= this.handlerCollection)
				retVal = this.namesCount[value];
			return retVal;
		}

	}
}
