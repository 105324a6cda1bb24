/*
 * Orders ProcessAttribute items ascending by versionHandle, so 2 sorts before 5 and equal values
 * compare as 0.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
	internal class ClientInvoker : IComparer<ProcessAttribute>
	{
		public int Compare(ProcessAttribute x, ProcessAttribute y)
		{
			if (x.versionHandle < y.versionHandle)
				return -1;
			if (x.versionHandle > y.versionHandle)
				return 1;
			return 0;
		}
	}
}
