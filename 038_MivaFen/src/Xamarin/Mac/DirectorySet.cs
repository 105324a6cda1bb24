/*
 * Passive record of two unsigned and four signed integers plus a byte array, with no behavior.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class DirectorySet
	{
		internal UInt32 dataAvailable;

		internal int wrapperEnabled;

		internal int timerList;

		internal UInt32 syncObjectCollection;

		internal int variableCollection;

		internal byte[] queryID;

		internal int firstReason;
	}
}
