/*
 * Maps a message to the nextOptions entry at the index the message holds in optionsDisposed,
 * giving an empty string when it is absent.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal partial class DeviceDictionary
	{
		internal static string BatchBuildSelection(string message)
		{
			string result = "";
			int index = Array.IndexOf(DeviceDictionary.optionsDisposed, message);
			if (index >= 0 && index < DeviceDictionary.nextOptions.Length)
			{
				result = DeviceDictionary.nextOptions[index];
			}
			return result;
		}
	}
}
