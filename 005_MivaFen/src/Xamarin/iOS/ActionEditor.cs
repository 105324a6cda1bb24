/*
 * Plain holder for five integer fields and three four-element arrays; no code in this file acts on
 * them.
 */
namespace MivaFen.Xamarin.iOS
{
	class ActionEditor
	{
		internal int firstColor;
		internal int nextCategory;
		internal int managerCollection;
		internal int cancelHandle;
        internal int addressID;

		internal bool[] previousMessage = new bool[4];
		internal int[] generatorList = new int[4];
		internal int[] queryInstance = new int[4];
	}
}
