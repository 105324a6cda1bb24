/*
 * Holds a 64 KiB byte buffer shared with the coder. lockHandle is the working position and
 * nextPath the count of valid bytes. DeleteNetwork writes those bytes to the output stream and
 * resets both counters.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class ActionContext
	{
		internal int lockHandle;

		internal int firstValues;

		private Stream output;

		internal int nextPath;

		internal byte[] previousFilter;

		internal ActionContext(Stream output)
		{
			this.output = output;
			this.firstValues = 65536;
			this.previousFilter = new byte[firstValues];
			this.lockHandle = 0;
			this.nextPath = 0;
		}

		internal bool DeleteNetwork()
		{
			if (this.nextPath > 0)
			{
				this.output.Write(this.previousFilter, 0, this.nextPath);
				this.nextPath = 0;
				this.lockHandle = 0;
			}

			return true;
		}
	}
}
