/*
 * Maps a key to a string through two parallel static arrays.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal partial class VectorEventArgs
	{
		private static string[] firstGenerator;

		private static string[] childData;

		/// <summary>
		/// Returns "" when the key is absent or childData is too short to have an entry at the
		/// key's index.
		/// </summary>
		internal static string OpenDrive(string key)
		{
			string result = "";
			int index = Array.IndexOf(VectorEventArgs.firstGenerator, key);
			if (index >= 0)
			{
				if (index < VectorEventArgs.childData.Length)
				{
					result = VectorEventArgs.childData[index];
				}
			}
			return result;
		}
	}
}
