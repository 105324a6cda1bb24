/*
 * Holds a 64 KB buffer that outside code fills and counts through the internal fields, and writes
 * it to the constructor's stream on flush.
 */
using System.IO;
using System.Security.Cryptography;


namespace MivaFen.Xamarin.iOS
{
	internal class ProcessHelper
	{
		internal ProcessHelper(Stream stream)
		{
			checksumStream = stream;
			keyGenBufferSize = (1 << 16); //64K
			keyGenBuffer = new byte[keyGenBufferSize];
			bytesInKeyGenBuffer = 0;
			totalKeyBytesInBuffer = 0;

		}

		internal byte[] keyGenBuffer;
		internal int keyGenBufferSize;
		internal int bytesInKeyGenBuffer;
		internal int totalKeyBytesInBuffer;

		private Stream checksumStream;


		/// <summary>
		/// Writes only totalKeyBytesInBuffer bytes, then resets both counters; it returns true
		/// whether or not anything was written.
		/// </summary>
		internal bool FlushBuffer()
		{
			if (totalKeyBytesInBuffer > 0)
			{
				checksumStream.Write(keyGenBuffer, 0, totalKeyBytesInBuffer);
				totalKeyBytesInBuffer = 0;
				bytesInKeyGenBuffer = 0;
			}
			return true;
		}
	}
}
