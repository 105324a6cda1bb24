/*
 * Helper whose static FindView fills a run of bytes in an array with one value; a count of zero or
 * less writes nothing.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class PartitionInvoker
	{
		public PartitionInvoker()
		{
			
		}

		internal static void FindView(byte[] previousOutput, int activeLock, byte lastNames, int firstColor)
		{
			for (int a = 0; a < firstColor; ++a)
				previousOutput[activeLock + a] = lastNames;
		}
	}
}
