/*
 * A plain mutable record of number arrays, scalars and counters, with no behaviour of its own.
 * Callers read and write the internal fields directly, and the constructor leaves each field at
 * its default: null arrays and zeros.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class XmlFileStream
	{
		internal double[] versionCache;
		internal double[] rootContainer;
		internal double[] containerCache;
		internal double[] cancelEnabled;
		internal double outputList;
		internal int activeCancel;
		internal int optionsMap;
		internal int reasonHeader;
		internal int pathEnabled;
		internal double[] lastName;
		internal double[] parentValues;
		internal double nextOptions;
		internal double nextManager;
		internal int messageCount;
		internal int lastGenerator;
		internal double address;
		internal int nodeID;
		internal uint colorAvailable;
		internal int generatorEnabled;
		internal int namePosition;

		internal XmlFileStream ()
		{
		}
	}
}
