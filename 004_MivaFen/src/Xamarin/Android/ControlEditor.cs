/*
 * Collects written bytes in a doubly linked chain of 1024-byte blocks that sits between an
 * optional fixed prefix block and a fixed suffix block, so content grows without reallocating one
 * array. Write appends at the end of the last data block and inserts new blocks before the suffix
 * as needed, keeping Length as the sum of every block's used bytes. Seek with SeekOrigin.Begin
 * places a separate read cursor that Read, ReadByte and one-byte backward seeks then advance.
 * WriteTo, Encrypt and UncheckComponent each walk the chain from its first block, passing only
 * each block's used bytes.
 */
using System;
using System.IO;

using MivaFen;

namespace MivaFen.Xamarin.Android
{
	internal class ControlEditor:MivaFen.Core.PdfStream
	{
		/// <summary>
		/// One-byte scratch array that lets ReadByte and WriteByte go through Read and Write.
		/// </summary>
		private byte[] idPosition;

		/// <summary>
		/// Capacity of every data block; Write relies on this when it computes how many blocks to
		/// add.
		/// </summary>
		internal const int categoryInitialized = 1024;

		/// <summary>
		/// Optional prefix block, created only when the constructor's first flag is true; when
		/// null, every walk starts at reasonEnabled.
		/// </summary>
		private ControlEditor.ImageContext sessionList;

		/// <summary>
		/// Suffix block that ends the chain until SearchClient detaches it; new data blocks are
		/// inserted just before it.
		/// </summary>
		private ControlEditor.ImageContext addressEnabled;
		/// <summary>
		/// Initially empty block between the prefix and the first data block, whose bytes
		/// ChangeGroup replaces; null when there is no prefix.
		/// </summary>
		private ControlEditor.ImageContext categoryEnabled;
		private ControlEditor.ImageContext reasonEnabled;
		/// <summary>
		/// Last data block; Write links new blocks after it.
		/// </summary>
		private ControlEditor.ImageContext nextWrapper;
		/// <summary>
		/// Block currently receiving writes, with lineMap as the offset inside it.
		/// </summary>
		private ControlEditor.ImageContext childUserData;
		/// <summary>
		/// Read cursor block, with propStorePosition as the offset inside it; only Seek with
		/// SeekOrigin.Begin sets it.
		/// </summary>
		private ControlEditor.ImageContext uriHeader;

		private bool keywordsAvailable;

		private int lineMap;
		private int propStorePosition;

		/// <summary>
		/// Total capacity of all data blocks, starting at one block.
		/// </summary>
		private long wrapperInitialized;
		/// <summary>
		/// Used bytes over the whole chain, prefix and suffix included; returned by Length.
		/// </summary>
		protected long previousReason;
		/// <summary>
		/// Position value, advanced by both Read and Write.
		/// </summary>
		protected long fontHeader;

		private static readonly byte[] activeReason = new byte[2] { (byte)0x71, (byte)0x0a }; // q\n
		private static readonly byte[] messageID = new byte[4] { (byte)0x51, (byte)0x0A, (byte)0x71, (byte)0x0A }; // Q\nq\n
		private static readonly byte[] dataCount = new byte[3] { (byte)0x20, (byte)0x51, (byte)0x0A }; // " Q\n"
		private static readonly byte[] previousSession = new byte[5] { (byte)0x20, (byte)0x51, (byte)0x0A, (byte)0x71, (byte)0x0A }; // " Q\nq\n"

		/// <summary>
		/// With handlerID true the chain is prefix, empty replaceable block, first data block,
		/// suffix; otherwise first data block, suffix. Example: handlerID and previousReason true
		/// with wrapperHandle false gives Length 4 + 3 = 7.
		/// </summary>
		internal ControlEditor( bool handlerID, bool wrapperHandle, bool previousReason )
		{
			idPosition = new byte[1];
			reasonEnabled = new ControlEditor.ImageContext();
			reasonEnabled.handlerID = new byte[categoryInitialized];
			reasonEnabled.wrapperHandle = 0;
			nextWrapper = reasonEnabled;
			childUserData = reasonEnabled;
			fontHeader = 0L;
		
			this.previousReason = 0L;
			lineMap = 0;
			wrapperInitialized = categoryInitialized;

			if( handlerID )
			{
				byte[] bytes = previousReason ? ControlEditor.messageID : ControlEditor.activeReason;
				sessionList = new ControlEditor.ImageContext();
                sessionList.handlerID = bytes;
                sessionList.wrapperHandle = bytes.Length;
				this.previousReason = bytes.Length;

				categoryEnabled = new ControlEditor.ImageContext();
				categoryEnabled.handlerID = new byte[0];
				categoryEnabled.wrapperHandle = 0;
				// Links prefix, replaceable block and first data block in both directions.
				categoryEnabled.previousReason = sessionList;
				sessionList.fontHeader = categoryEnabled;
				categoryEnabled.fontHeader = reasonEnabled;
				reasonEnabled.previousReason = categoryEnabled;
			}

			keywordsAvailable = wrapperHandle;

			byte[] bytes2 = wrapperHandle ? ControlEditor.previousSession : ControlEditor.dataCount;

			addressEnabled = new ControlEditor.ImageContext();
            addressEnabled.handlerID = bytes2;
            addressEnabled.wrapperHandle = bytes2.Length;
			// Suffix bytes count toward Length from the start, before any Write.
			this.previousReason += bytes2.Length;
			addressEnabled.previousReason = reasonEnabled;
			reasonEnabled.fontHeader = addressEnabled;
		}

		/// <summary>
		/// Copies the block references, so the clone and the source share the same block objects;
		/// categoryEnabled, wrapperInitialized and keywordsAvailable keep their defaults, so
		/// ChangeGroup on the clone does nothing.
		/// </summary>
		internal ControlEditor( ControlEditor handlerID )
		{
			sessionList = handlerID.sessionList;
			addressEnabled = handlerID.addressEnabled;
			reasonEnabled = handlerID.reasonEnabled;
			nextWrapper = handlerID.nextWrapper;
			childUserData = handlerID.childUserData;
			lineMap = handlerID.lineMap;
			uriHeader = handlerID.uriHeader;
			propStorePosition = handlerID.propStorePosition;
			previousReason = handlerID.previousReason;
			fontHeader = handlerID.fontHeader;
			idPosition = new byte[1];
		}

		internal bool ExitOptions
		{
			get { return keywordsAvailable; }
		}

		/// <summary>
		/// Replaces the replaceable block with a copy of previousReason bytes from handlerID
		/// starting at wrapperHandle, taking the old size off Length and adding the new one;
		/// without a prefix block it does nothing.
		/// </summary>
		internal void ChangeGroup( byte[] handlerID, int wrapperHandle, int previousReason )
		{
			if( categoryEnabled != null )
			{
				this.previousReason -= categoryEnabled.wrapperHandle;
				categoryEnabled.handlerID = new byte[previousReason];
				categoryEnabled.wrapperHandle = previousReason;
				Buffer.BlockCopy( handlerID, wrapperHandle, categoryEnabled.handlerID, 0, previousReason );			
				this.previousReason += previousReason;
			}
		}

		/// <summary>
		/// Unlinks whatever follows the last data block; when that is still the suffix its size
		/// comes off Length, so WriteTo, Encrypt and UncheckComponent end at the data.
		/// </summary>
		internal void SearchClient()
		{
			if( nextWrapper.fontHeader == addressEnabled )
			{
				previousReason -= addressEnabled.wrapperHandle;
			}
			nextWrapper.fontHeader = null;
		}

		public override long Length
		{
			get { return previousReason; }
		}

		public override long Position
		{
			get
			{
				return fontHeader;
			}
			set
			{
				Seek( value, SeekOrigin.Begin );
			}
		}

		public override bool CanRead
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		/// <summary>
		/// Copies up to count bytes from the read cursor, limited to Length minus Position; Seek
		/// must have set the cursor first. Returns 0 when Length is zero or Position has reached
		/// it.
		/// </summary>
		public override int Read( byte[] buffer, int offset, int count )
		{
			if( previousReason == 0L || fontHeader == previousReason )
			{
				return 0;
			}

			int _count = (int) Math.Min( previousReason - fontHeader, count );
			// Fast path: the bytes fit in the rest of the cursor block. The cursor may end exactly
			// at the used count, and the next call then copies zero bytes here and moves on.
			if( _count <= uriHeader.wrapperHandle - propStorePosition )
			{
				Array.Copy( uriHeader.handlerID, propStorePosition, buffer, offset, _count );						
				propStorePosition += _count;
			}
			else
			{
				int currentWriteCount = uriHeader.wrapperHandle - propStorePosition;
				Array.Copy( uriHeader.handlerID, propStorePosition, buffer, offset, currentWriteCount );						
				offset += currentWriteCount;
			
				uriHeader = uriHeader.fontHeader;
				propStorePosition = 0;

				ControlEditor.ImageContext currentBlock = null;

				// Each loop pass leaves the cursor on the following block with propStorePosition
				// equal to the bytes just taken.
				int remainingCount = _count - currentWriteCount;
				int copyCount = 0;
				while( remainingCount > 0 )
				{
					copyCount = Math.Min( remainingCount, uriHeader.wrapperHandle );
					Array.Copy( uriHeader.handlerID, 0, buffer, offset, copyCount );						
					offset += copyCount;
					propStorePosition = copyCount;
				
					currentBlock = uriHeader;
					uriHeader = uriHeader.fontHeader;

					remainingCount -= copyCount;
				}

				// Having run past the last block, step back to it if it still has unread bytes.
				if( uriHeader == null )
				{
					if( propStorePosition < currentBlock.wrapperHandle )
					{
						uriHeader = currentBlock;
					}
				}
				else
				{
					if( copyCount != 0 )
					{
						// A fully consumed block leaves the cursor at the start of the following
						// one; otherwise return to the partly read block, whose offset is already
						// in propStorePosition.
						if( copyCount == uriHeader.previousReason.wrapperHandle )
						{
							propStorePosition = 0;
						}
						else
						{
							uriHeader = uriHeader.previousReason;
						}
					}
				}
			}
			fontHeader += _count;
			return _count;
		}

		public override int ReadByte()
		{
			int bytesRead = Read( idPosition, 0, 1 );
			if( bytesRead != 0 )
			{
				return idPosition[0];
			}
			else
			{
				return -1;
			}
		}

		public override void Write( byte[] buffer, int offset, int count )
		{
			if( count <= 0 )
			{
				return;
			}

			// Offset inside the data blocks, taking childUserData as the last data block: that
			// block's start plus lineMap.
			long writePosition = this.wrapperInitialized - categoryInitialized + lineMap;
			if( writePosition + count > this.wrapperInitialized )
			{
				long count2 = writePosition + count - this.wrapperInitialized;

				if( count2 > count )
				{
					count2 = count;
				}

				// New blocks needed, rounded up. Example: lineMap 1000 in one block and count 100
				// gives writePosition 1000, overflow 76, one block; 24 bytes fill the current
				// block and 76 go to the new one, leaving lineMap 76.
				long num2 = ( count2 + 1024L - 1L ) / 1024L;
				long num = 0L;
				while( num < num2 )
				{
					// Each new block is spliced between the last data block and its successor, and
					// the suffix's back link follows the new last block.
					ControlEditor.ImageContext current = new ControlEditor.ImageContext();
					current.handlerID = new byte[categoryInitialized];
					current.previousReason = nextWrapper;
					current.fontHeader = nextWrapper.fontHeader;
					nextWrapper.fontHeader = current;
					nextWrapper = current;
					addressEnabled.previousReason = nextWrapper;
					wrapperInitialized += categoryInitialized;
					num += 1L;
				}
			}

			// An exact fill leaves lineMap at the block size; the next write then takes the else
			// branch with zero bytes for this block.
			if( count <= childUserData.handlerID.Length - lineMap )
			{
				Array.Copy( buffer, offset, childUserData.handlerID, lineMap, count );
				lineMap += count;
				childUserData.wrapperHandle = lineMap;
			}
			else
			{
				int currentCount = childUserData.handlerID.Length - lineMap;
				Array.Copy( buffer, offset, childUserData.handlerID, lineMap, currentCount );
				childUserData.wrapperHandle = lineMap + currentCount;
				offset += currentCount;
			
				childUserData = childUserData.fontHeader;

				lineMap = 0;

				int remainingCount = count - currentCount; 
				int copyCount = 0;
				while( remainingCount > 0 )
				{
					copyCount = Math.Min( remainingCount, childUserData.handlerID.Length );
					Array.Copy( buffer, offset, childUserData.handlerID, 0, copyCount );
					childUserData.wrapperHandle = copyCount;
					offset += copyCount;
	
					childUserData = childUserData.fontHeader;

					lineMap = copyCount;
					remainingCount -= copyCount;
				}

				// The loop always moves past the block it just filled; if that was the last data
				// block, step back so the next write continues in it.
				if( childUserData == addressEnabled )
				{
					childUserData = childUserData.previousReason;
				}
			}

			fontHeader += count;
			previousReason += count;
		}

		public override void WriteByte( byte value )
		{
			idPosition[0] = value;
			Write( idPosition, 0, 1 );
		}

		public override void SetLength( long value )
		{
			throw new NotSupportedException();
		}

		public override void Flush()
		{
		}

		/// <summary>
		/// Only absolute seeks, a one-byte step back and a seek to the end with offset 0 are
		/// handled; others throw. SeekOrigin.Begin returns the offset left inside the landing
		/// block, not the absolute position.
		/// </summary>
		public override long Seek( long offset, SeekOrigin origin )
		{
			if( origin == SeekOrigin.Begin )
			{
				fontHeader = offset; // store new position

				// Offsets count prefix bytes too. Example: a 2-byte prefix and offset 5 skip the
				// prefix and the empty block, landing at offset 3 of the first data block if it
				// holds more than 3 bytes.
				uriHeader = sessionList;
				if( uriHeader == null )
				{
					uriHeader = reasonEnabled;
				}

				// Walks blocks by their used byte counts; an offset at or past the end stops on
				// the last block.
				while( uriHeader.fontHeader != null && offset >= uriHeader.wrapperHandle )
				{
					offset -= uriHeader.wrapperHandle;
					uriHeader = uriHeader.fontHeader;
				}
			
				propStorePosition = (int) offset;

				return offset;
			}
			else if( origin == SeekOrigin.Current && offset == -1 )
			{
				// Going below zero moves to the last used byte of the previous block.
				propStorePosition--;
				if( propStorePosition < 0 )
				{
					uriHeader = uriHeader.previousReason;
					propStorePosition = uriHeader.wrapperHandle - 1;
				}
				fontHeader--;
				return offset;
			}
			else if( origin == SeekOrigin.End && offset == 0 )
			{
				return offset;
			}

			throw new NotSupportedException();
		}

		public override int Peek()
		{
			throw new NotSupportedException();
		}

		public override void WriteTo( Stream stream )
		{
			ControlEditor.ImageContext current = sessionList;
			if( current == null )
			{
				current = reasonEnabled;
			} 

			while( current != null )
			{
				stream.Write( current.handlerID, 0, current.wrapperHandle );
				current = current.fontHeader;
			}
		}

		public override Core.PdfStream Clone()
		{
			return new ControlEditor( this );
		}

		public override byte[] ToArray()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Sets the object and generation numbers on the handler, feeds each block's used bytes in
		/// chain order into a new PdfBlockStream, then calls FindSolution once after the last
		/// block.
		/// </summary>
		public override Core.PdfStream Encrypt( Core.Security.PdfSecurityHandler securityHandler, int objectNumber, int generationNumber )
		{
			Core.PdfBlockStream encryptedStream = new Core.PdfBlockStream();
			
			securityHandler.EnableSymbol( objectNumber, generationNumber );

			ControlEditor.ImageContext current = sessionList;
			if( current == null )
			{
				current = reasonEnabled;
			} 

			while( current != null )
			{
				securityHandler.CopyOutline( current.handlerID, 0, current.wrapperHandle, encryptedStream );
				current = current.fontHeader;
			}

			securityHandler.FindSolution( encryptedStream );

			return encryptedStream;
		}

		/// <summary>
		/// Feeds each block's used bytes in chain order to a NetworkSettings writing into a new
		/// PdfBlockStream, then calls ProcessVector once after the last block.
		/// </summary>
		public Core.PdfStream UncheckComponent()
		{
			Core.PdfBlockStream uncompressed = new Core.PdfBlockStream();

			NetworkSettings inflater = new NetworkSettings( uncompressed );

			ControlEditor.ImageContext current = sessionList;
			if( current == null )
			{
				current = reasonEnabled;
			}

			while( current != null )
			{
				inflater.ExitTreeNode( current.handlerID, 0, current.wrapperHandle );
				current = current.fontHeader;
			}

			inflater.ProcessVector();

			return uncompressed;
		}

		/// <summary>
		/// Chain node: handlerID is the buffer, wrapperHandle the used bytes at its start,
		/// previousReason and fontHeader the back and forward links.
		/// </summary>
		private class ImageContext
		{
			internal byte[] handlerID;
			internal int wrapperHandle;
			internal ControlEditor.ImageContext previousReason;
			internal ControlEditor.ImageContext fontHeader;
		}

	}
}
