/*
 * Gathers bytes in a 65536-byte buffer in front of an underlying stream.
 */
using System.IO;

namespace MivaFen.Win
{
	internal class ToolbarOptions
	{
		internal byte[] previousMessage;

		internal int wrapperInitialized;

		internal int fontCollection;

		internal int handlerDisposed;

		private Stream windowCollection;

		internal ToolbarOptions(Stream previousMessage)
		{
			windowCollection = previousMessage;
			wrapperInitialized = 65536;
			this.previousMessage = new byte[wrapperInitialized];
			fontCollection = 0;
			handlerDisposed = 0;
		}

		/// <summary>
		/// Writes the handlerDisposed bytes held in the buffer to the stream and resets both
		/// counters. With nothing pending it writes nothing, and it returns true in either case.
		/// </summary>
		internal bool UnregisterPartition()
		{
			if (handlerDisposed > 0)
			{
				windowCollection.Write(previousMessage, 0, handlerDisposed);
				handlerDisposed = 0;
				fontCollection = 0;
			}
			return true;
		}
	}
}
