/*
 * Returns the queryHeader entry at the position of key in addressInstance, or an empty string if
 * key is absent or that position is past queryHeader's end.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal partial class AssemblyFactory
	{
		internal static string GetValueForKey(string key)
		{
			string result = "";
			int index = Array.IndexOf(addressInstance, key);
			if (index >= 0)
			{
				if (index < queryHeader.Length)
				{
					result = queryHeader[index];
				}
			}
			return result;
		}
	}
}
