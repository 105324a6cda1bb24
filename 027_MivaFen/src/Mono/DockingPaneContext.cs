using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class DockingPaneContext
    {
	// target data stream
		Stream mSourceStream;
		// stream decoder/encoder
		StreamTree mDecoderEncoder;
		// input buffer
		byte[] mJavaInput = new byte[16384];
		
		internal DockingPaneContext(Stream dataStream)
		{
			mSourceStream = dataStream;
			mDecoderEncoder = new StreamTree(dataStream, ImageToken.syncObjectHandle, ComponentSerializer.nodePosition);
		}
		
		
		// process all data read from the given stream
		internal void DeployDatabase(Stream sourceStream)
		{
			// Reads in chunks of the 16384-byte input buffer until Read returns 0, so any stream
			// length is accepted.
			int length = sourceStream.Read(mJavaInput, 0, mJavaInput.Length);
			while (length > 0)
			{
				mDecoderEncoder.CloneTextFile(mJavaInput, 0, length);
				length = sourceStream.Read(mJavaInput, 0, mJavaInput.Length);
			}
		}
		
		
		// process data from buffer
		internal void DeployDatabase(byte[] inputStream, int off, int length)
		{
			// The count of unconsumed input bytes is discarded here.
			int retval = mDecoderEncoder.CloneTextFile(inputStream, off, length);
		}


		// finish processing and rewind the target stream
		internal void AddOutline()
		{
			// The codec must be flushed before it is released; after release the target stream is
			// rewound for reading.
			mDecoderEncoder.ReplaceGroup();
			mDecoderEncoder.ResolveActivity();
			mSourceStream.Position = 0;
		}
	}
}
