/*
 * Maps characters to bytes through two parallel tables: the character at position i of
 * encodingList pairs with byte systemLine[i]. Encoding looks a character up in encodingList and
 * emits the paired byte. Decoding finds a byte in systemLine and returns the paired character.
 * Every lookup uses the first match.
 */
using System;
using System.Linq;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS
{
	internal class PlatformIOSEncodingDeleter:PdfEncoding
	{
		protected string encodingList;
		protected byte[] systemLine;

		#region constructors

		internal PlatformIOSEncodingDeleter()
		{
			// Starts as 256 zero bytes; encodingList stays null until it is assigned, so it must
			// be set before any lookup.
			systemLine = new byte[256];
		}

		#endregion

		#region methods

		internal override void OpenAddin(int wrapperPosition, string managerHeader)
		{
            // The code is cut to a byte, so 300 matches 44. The character at the first matching
            // position is replaced by the whole managerHeader string, and a code with no match
            // changes nothing.
            int index = Array.IndexOf(systemLine, (byte)wrapperPosition);

			if (index != -1)
			{
				string s1 = encodingList.Substring(0, index);

				string s2 = encodingList.Substring(index + 1);

				encodingList = s1 + managerHeader + s2;
			}
		}

		internal override int ConnectDevice(char wrapperPosition)
		{
			return encodingList.IndexOf(wrapperPosition);
		}


		internal override char[] CloneConnection( int wrapperPosition)
		{
			int index = Array.IndexOf(systemLine, (byte)wrapperPosition);

			return new char[] { encodingList[index] };
		}

		internal override byte[] ChangeOutline(string wrapperPosition)
		{
			if (wrapperPosition == null)
			{
				return null;
			}

			byte[] result = new byte[wrapperPosition.Length];

			for (int i = 0; i < wrapperPosition.Length; i++)
			{
				int index = encodingList.IndexOf(wrapperPosition[i]);

				// A character missing from the table keeps its code if it fits in a byte, so 'é'
				// gives 0xE9; otherwise it becomes 32, as '€' does.
				result[i] = index >= 0 ? systemLine[index] : wrapperPosition[i] <= 255 ? (byte)wrapperPosition[i] : (byte)32;
			}

			return result;
		}

        internal override int ChangeOutline(string wrapperPosition, byte[] managerHeader, int nodeAvailable)
		{
			if (string.IsNullOrEmpty(wrapperPosition))
			{
				return 0;
			}

			// Writes only what fits after the offset: 10 characters into an 8-byte buffer at
			// offset 3 writes and returns 5.
			int result = Math.Min(wrapperPosition.Length, managerHeader.Length - nodeAvailable);

			for (int i = 0; i < result; i++)
			{
				int index = encodingList.IndexOf(wrapperPosition[i]);

				managerHeader[nodeAvailable + i] = index < 0 ? (wrapperPosition[i] <= 255 ? (byte)wrapperPosition[i] : (byte)32) : systemLine[index];
			}

			return result;
		}

        internal override string UnregisterActivator(byte[] wrapperPosition, int managerHeader, int nodeAvailable)
		{
			if (wrapperPosition == null)
			{
				return null;
			}

			char[] chars = new char[nodeAvailable];

			// Reads nodeAvailable bytes starting at managerHeader and maps each one back through
			// its first matching systemLine position.
			for (int i = managerHeader; i < managerHeader + nodeAvailable; i++)
			{
                int index = Array.IndexOf(systemLine, wrapperPosition[i]);

				chars[i - managerHeader] = encodingList[index];
			}

			return new string(chars);
		}

		internal override bool AttachDeployment(string wrapperPosition)
		{
			// A null or empty string counts as fully encodable.
			if (wrapperPosition != null)
			{
				for (int i = 0; i < wrapperPosition.Length; i++)
				{
					if (encodingList.IndexOf(wrapperPosition[i]) == -1)
					{
						return false;
					}
				}
			}

			return true;
		}

		#endregion
	}
}
