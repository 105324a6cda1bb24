/*
 * Buffers bytes in a 64 KiB array in front of a wrapped stream. Other code fills versionCache and
 * sets cancelEnabled to the byte count, then ExtractDisk writes that many bytes and rewinds both
 * counters.
 */
using System.IO;

namespace MivaFen.Xamarin.Android
{
	internal class SelectionSerializer
	{
		internal byte[] versionCache;

		internal int rootContainer;

		internal int containerCache;

		internal int cancelEnabled;

		private Stream stream;

		internal SelectionSerializer(Stream stream)
		{
			this.stream = stream;
			rootContainer = 65536;
			this.versionCache = new byte[rootContainer];
			containerCache = 0;
			cancelEnabled = 0;
		}

		internal bool ExtractDisk()
		{
			if (cancelEnabled > 0)
			{
				stream.Write(versionCache, 0, cancelEnabled);
				cancelEnabled = 0;
				containerCache = 0;
			}
			return true;
		}
	}
}
