/*
 * Maps a key to the string at the same index in a parallel array; a missing key or an index past
 * that array gives an empty string.
 */
using System;

namespace MivaFen.Uwp
{
	internal partial class AssistantStream
	{
		static string[] captionPosition;
		static string[] syncObject;

		internal static string BuildStub(string key)
		{
			string result = "";
			int index = System.Array.IndexOf(AssistantStream.captionPosition, key);
			if (index >= 0)
			{
				if (index < syncObject.Length)
				{
					result = syncObject[index];
				}
			}
			return result;
		}
	}
}
