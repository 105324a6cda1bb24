/*
 * Holds plain fields: a 4-entry bool array, two 4-entry int arrays and five ints.
 */
namespace MivaFen.Wpf
{
	internal  class RegistryLoader
	{
		internal bool[] handlerHeader = new bool[4];
		internal int timerID;
		internal int[] uriMap = new int[4];
		internal int[] reasonHeader = new int[4];
		internal int messageToken;
		internal int firstVersion;
		internal int outputInstance;
		internal int variableInstance;
	}
}
