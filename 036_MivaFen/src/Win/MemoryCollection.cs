/*
 * Holds five integers and three four-slot arrays, one of booleans and two of integers, with no
 * methods.
 */
namespace MivaFen.Win
{
	internal class MemoryCollection
	{
		internal int nextUri;

		internal int outputID = 0;

		internal int containerSet;

		internal int activeVariable;

		internal int currentQuery;

		internal bool[] namesList = new bool[4];

		internal int[] nameInstance = new int[4];

		internal int[] lineHeader = new int[4];
    }
}
