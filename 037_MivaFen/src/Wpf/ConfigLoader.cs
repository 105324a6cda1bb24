/*
 * Plain holder of five integer fields, with no behaviour of its own.
 */
namespace MivaFen.Wpf
{
	internal class ConfigLoader
	{
		internal int lastPropStore;

		internal int userDataSet;

		internal int nextFilter;

		internal int generatorID;

		internal int variableLength;
	}
}
