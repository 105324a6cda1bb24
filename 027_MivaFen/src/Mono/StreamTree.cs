using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
	internal class StreamTree
    {
		// use this class to decode or encode streams in chunks

		// codec result codes
		private const int ResultSuccess = 0;
		private const int ResultStreamEnd = 1;
		private const int ResultBufferError = -5;

		// codec state
		PluginEditor mCodec;
		// indicate task: encode/decode 
		bool mDecoding;
		// size of working buffer
		int mOutGeneralBufferSize = 16384;
		// underlying stream, read when decoding and written when processing input
		Stream mSrc;
		// working buffer
		byte[] mDecodedData;

		internal StreamTree(Stream encoder, ImageToken destinationImage, ComponentSerializer logger)
		{
			mFlushMode = TemplateStream.syncObjectHandle;
			mSrc = encoder;
			// Decoding is chosen only for ImageToken.firstNode; every other value means encoding.
			mDecoding = destinationImage == ImageToken.firstNode;
			mGlobalsWrapper = logger;
			// Touching Codec here creates and initializes the codec eagerly and starts with no
			// pending input.
			Codec.nodeInstance = 0;
		}


		// codec interface
		private PluginEditor Codec
		{
			get
			{
				// Created lazily once; the setup call differs between decoding and encoding.
				if ( mCodec == null )
				{
					mCodec = new PluginEditor();
					if ( mDecoding )
					{
						mCodec.FindPlugin( true  );
					}
					else
					{
						mCodec.childWrapper = mChildWrapper;
						int result = mCodec.CloneReference(mGlobalsWrapper, true);
					}
				}

				return mCodec;
			}
		}


		// working buffer
		byte[] WorkBuffer
		{
			get
			{
				if(mDecodedData == null)
					mDecodedData= new byte[mOutGeneralBufferSize];

				return mDecodedData;
			}
		}
		

		// process data
		internal int DeleteNode(byte[] src, int off, int len)
		{
			// nothing to unpack
			if (len == 0)
				return 0;
			
			// validate input
			if ( mFinished && mDecoding && mStreamEnded )
				return 0;
			
			// The argument checks run after the early returns, so a zero length or a finished
			// decoder returns 0 even for a null source.
			if ( src == null )
				throw new System.ArgumentNullException("src - null source");
			
			/// Validate buffer dimensions.
			if ( len  < 0 )
				throw new System.ArgumentOutOfRangeException("len - off + len > source length");
				
			/// Validate buffer dimensions.
			if (off < src.GetLowerBound(0))
				throw new System.ArgumentOutOfRangeException("off - starting offset is less than source buffer lower bound (0)");

			/// Validate buffer dimensions.
			if (off + len > src.GetLength(0))
				throw new System.ArgumentOutOfRangeException("off - off + len > source length");				

			int retval = 0;
    
			
			// The caller's buffer is the output target and WorkBuffer holds input refilled from
			// the underlying stream.
			mCodec.nodeID		= src;
			mCodec.lastCaption	= off;
			mCodec.optionsLength	= len;
			mCodec.syncObjectHandle	= WorkBuffer;

			// repeat decoding/encoding until desired length is produced or we reach EOF
			do
			{
				// Refills input only once the previous chunk is fully consumed; a Read of 0 marks
				// the source finished.
				if ( mCodec.nodeInstance == 0 && mFinished == false )
				{
					mCodec.firstNode = 0;
					mCodec.nodeInstance = mSrc.Read(mDecodedData, 0, mDecodedData.Length);
					if ( mCodec.nodeInstance == 0 )
					{
						mFinished = true;
					}
				}

				if ( mDecoding )
					retval = mCodec.ListBuilder(mFlushMode);
				else
					retval = mCodec.DisableDevice(mFlushMode);

                // A buffer error after the source ended means no more progress is possible, so it
                // ends without output.
                if (mFinished && retval == ResultBufferError)
                    return 0;
                if (retval != ResultSuccess && retval != ResultStreamEnd)
                    return 0;
                if (retval == ResultStreamEnd)
                    mStreamEnded = true;

				// get out of the loop
				if ( (mFinished || retval == ResultStreamEnd) && mCodec.optionsLength == len)
					break;

            }
            while (mCodec.optionsLength > 0 && (mFinished == false && retval == ResultSuccess));

			// Output is still short after the source ended, so one final flush pass squeezes out
			// what the decoder holds.
			if ( mCodec.optionsLength > 0 )
			{
                if (mFinished && mDecoding)
                {
                    retval = mCodec.ListBuilder(TemplateStream.nodeID);
                    if (retval != ResultSuccess && retval != ResultStreamEnd)
                        return 0;
                    if (retval == ResultStreamEnd)
                        mStreamEnded = true;
                }
			}
			// calculate number of written bytes
			return len - mCodec.optionsLength;
		}
		

		// process input data and write the result to the stream
		internal int CloneTextFile(byte[] src, int off, int len)
		{
			// nothing to process
			if ( len == 0 )
				return 0;

			// Input comes from the caller's buffer and output goes to WorkBuffer, the reverse of
			// DeleteNode.
			Codec.syncObjectHandle = src;
			mCodec.firstNode = off;
			mCodec.nodeInstance = len;

		    bool done = false;

			// repeat decoding/encoding until the input is consumed
			do
			{
				// use internal working buffer
				mCodec.nodeID		= WorkBuffer;
				mCodec.lastCaption	= 0;
				mCodec.optionsLength	= mDecodedData.Length;

				int retval = 0;
				if ( mDecoding )
					retval = mCodec.ListBuilder(mFlushMode);
				else
					retval = mCodec.DisableDevice(mFlushMode);

				if (retval != ResultSuccess && retval != ResultStreamEnd)
					return 0;
			
				// write processed data to out
				mSrc.Write(mDecodedData, 0, mDecodedData.Length - mCodec.optionsLength);
				// Stops when the input is used up and the buffer was not filled, or when a pass
				// produced nothing; a full buffer means more output may be pending.
				done = (mCodec.nodeInstance == 0 && mCodec.optionsLength != 0) || mDecodedData.Length - mCodec.optionsLength == 0;	
			
			}while (!done);

			// return number of unprocessed input bytes
			return mCodec.nodeInstance;
		}


		// indicate that no more input is available
		internal void ReplaceGroup()
		{
			// Nothing to flush if the codec was never created.
			if ( mCodec == null )
				return;
			bool done = false;
			// repeat coding/decoding until all pending output is written
			do
			{
				// use internal working buffer
				mCodec.nodeID		= WorkBuffer;
				mCodec.lastCaption	= 0;
				mCodec.optionsLength	= mDecodedData.Length;

				int retval = 0;
				if ( mDecoding )
					retval = mCodec.ListBuilder(TemplateStream.nodeID);
				else
					retval = mCodec.DisableDevice(TemplateStream.nodeID);
			
				if (retval != ResultStreamEnd && retval != ResultSuccess)
					return;
			
				if (mDecodedData.Length - mCodec.optionsLength > 0)
				{
					// write pending output
					mSrc.Write(mDecodedData, 0, mDecodedData.Length - mCodec.optionsLength);
				}

				// Loops while each pass fills the whole working buffer, because the codec may hold
				// more pending output.
				done = (mCodec.nodeInstance == 0 && mCodec.optionsLength != 0 ) || mDecodedData.Length - mCodec.optionsLength == 0;
			
			}while (!done);
		}		


		// release codec
		internal void ResolveActivity()
		{
			// Reading Codec recreates the codec when it was already released, so this check never
			// returns early.
			if ( Codec == null )
				return;

			if (mDecoding)
			{
				int retval = mCodec.NavigatePage();
			}
			else
			{
				int retval = mCodec.NavigateLine();
			}

			// set to null
			mCodec = null;
		}
		// flush mode used while processing
		private TemplateStream mFlushMode;
		// indicate that source is finished
		bool mFinished = false;
		// indicate that the decoder reported the end of the stream
		bool mStreamEnded = false;
		// child wrapper passed to the encoder
        ImageCollection mChildWrapper;
		// encoding mode
        ComponentSerializer mGlobalsWrapper;
    }
}
