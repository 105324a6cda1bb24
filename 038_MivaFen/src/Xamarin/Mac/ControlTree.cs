/*
 * Builds a PDF content stream in memory as a doubly linked chain of byte blocks. The chain
 * optionally opens with a prefix of q/Q operators and a replaceable block, and always closes with
 * a Q trailer. Write fills 1024-byte data blocks between them and inserts new blocks ahead of the
 * trailer as needed. Length counts the prefix, replaceable block, data and trailer together.
 * WriteTo, Encrypt and FindRegistry walk the chain from its first block, passing each block's used
 * bytes on in order. Read needs Seek from the beginning first, since that call places the read
 * cursor.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Mac
{
	class ControlTree : PdfStream
	{
		/// <summary>
		/// One link of the chain; data may be larger than length, and only the first length bytes
		/// are content.
		/// </summary>
		private class Block
		{
			internal byte[] data;
			internal int length;
			internal ControlTree.Block previous;
			internal ControlTree.Block next;
		}

		/// <summary>
		/// PDF graphics-state operators used as the optional prefix (q, or Q then q) and as the
		/// trailer (Q, or Q then q), each ending in a newline; the trailer forms start with a space
		/// to separate Q from preceding content.
		/// </summary>
		static readonly byte[] SaveStateOperator = new byte[] { (byte)'q', Convert.ToByte('\n') };
		static readonly byte[] RestoreSaveStateOperators = new byte[] { (byte)'Q', Convert.ToByte('\n'), (byte)'q', Convert.ToByte('\n') };
		static readonly byte[] RestoreOperator = new byte[] { (byte)' ', (byte)'Q', Convert.ToByte('\n') };
		static readonly byte[] RestoreSaveOperators = new byte[] { (byte)' ', (byte)'Q', Convert.ToByte('\n'), (byte)'q', Convert.ToByte('\n') };

		internal bool PublishStore
		{
			get { return m_DoRestoreState; }
		}

		/// <summary>
		/// Replaces the replaceable block's content with a copy of messageCount bytes from
		/// activeOptions starting at parentFilter, and corrects Length by the size difference, so
		/// swapping 0 bytes for 12 raises Length by 12. Does nothing on a stream built without the
		/// prefix, because that block then doesn't exist.
		/// </summary>
		internal void ViewMemory(byte[] activeOptions, int parentFilter, int messageCount)
		{
			if (m_Info != null)
			{
				m_Length -= m_Info.length;

				m_Info.data = new byte[messageCount];
				m_Info.length = messageCount;

				Buffer.BlockCopy(activeOptions, parentFilter, m_Info.data, 0, messageCount);

				m_Length += messageCount;
			}
		}

		/// <summary>
		/// Cuts the chain after the last data block, so WriteTo, Encrypt and FindRegistry then stop
		/// before the trailer.
		/// </summary>
		internal void JoinFile()
		{
			m_SeekBlockPrevious.next = null;
		}

		protected long m_Length;
		protected long m_Position;

		internal const int activeLock = 1024;

		byte[] m_ReadByteBuffer;

		/// <summary>
		/// Optional prefix block; when it is null, every traversal starts at m_SeekBlock instead.
		/// </summary>
		ControlTree.Block m_Head;
		ControlTree.Block m_Info;

		ControlTree.Block m_Tail;

		int m_TailOffset;
		ControlTree.Block m_Trailer;

		ControlTree.Block m_ReadBlockPrevious;
		int m_ReadBlockOffset;

		/// <summary>
		/// First data block; m_SeekBlockPrevious is the last one, and new blocks are inserted after
		/// it, ahead of the trailer.
		/// </summary>
		ControlTree.Block m_SeekBlock;
		/// <summary>
		/// Capacity of all allocated data blocks, a multiple of 1024; Write compares m_Position
		/// with it to decide when the chain must grow.
		/// </summary>
		long m_CurrentEndLocation;
		ControlTree.Block m_SeekBlockPrevious;

		bool m_DoRestoreState;

		/// <summary>
		/// Links the prefix, the replaceable block, one empty data block and the trailer in that
		/// order. useLongFormOid picks the Q-then-q prefix over plain q, and doRestoreState picks
		/// the longer trailer. Length starts at prefix plus trailer, e.g. 2 + 3 = 5 for q and plain
		/// Q.
		/// </summary>
		internal ControlTree(bool useOpMode, bool doRestoreState, bool useLongFormOid)
		{
			m_ReadByteBuffer = new byte[1];

			m_SeekBlock = new ControlTree.Block();

			m_SeekBlock.data = new byte[ControlTree.activeLock];
			m_SeekBlock.length = 0;

			m_SeekBlockPrevious = m_SeekBlock;
			m_Tail = m_SeekBlock;

			m_Position = 0;
			m_Length = 0;
			m_TailOffset = 0;
			m_CurrentEndLocation = ControlTree.activeLock;

			if (useOpMode)
			{
				byte[] b = (useLongFormOid) ? ControlTree.RestoreSaveStateOperators : ControlTree.SaveStateOperator;

				m_Head = new ControlTree.Block();

				m_Head.data = b;
				m_Head.length = b.Length;

				m_Length = b.Length;

				m_Info = new ControlTree.Block();

				m_Info.data = new byte[0];
				m_Info.length = 0;

				m_Info.previous = m_Head;

				m_Head.next = m_Info;

				m_Info.next = m_SeekBlock;

				m_SeekBlock.previous = m_Info;
			}

			m_DoRestoreState = doRestoreState;

			byte[] tmp = (m_DoRestoreState) ? ControlTree.RestoreSaveOperators : ControlTree.RestoreOperator;

			m_Trailer = new ControlTree.Block();

			m_Trailer.data = tmp;
			m_Trailer.length = tmp.Length;

			m_Length += tmp.Length;

			m_Trailer.previous = m_SeekBlock;

			m_SeekBlock.next = m_Trailer;
		}

		/// <summary>
		/// Copies cursors and counters but shares the same Block objects, so writes through either
		/// stream change content both see.
		/// </summary>
		internal ControlTree(ControlTree original)
		{
			m_Head = original.m_Head;
			m_Trailer = original.m_Trailer;

			m_SeekBlock = original.m_SeekBlock;
			m_SeekBlockPrevious = original.m_SeekBlockPrevious;

			m_Tail = original.m_Tail;
			m_TailOffset = original.m_TailOffset;

			m_ReadBlockPrevious = original.m_ReadBlockPrevious;
			m_ReadBlockOffset = original.m_ReadBlockOffset;

			m_Length = original.m_Length;
			m_Position = original.m_Position;

			m_ReadByteBuffer = new byte[1];
		}

		public override long Length
		{
			get { return m_Length; }
		}

		public override long Position
		{
			get { return m_Position; }
			set { long newPosition = this.Seek(value, System.IO.SeekOrigin.Begin); }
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
		/// Copies min(remaining, count) bytes across blocks. For example, take a 2-byte prefix, an
		/// empty replaceable block, 10 data bytes and a 3-byte trailer, and read 5 bytes from 0.
		/// The read takes 2 bytes from the prefix, skips the empty block with a zero-length copy,
		/// and takes 3 data bytes. The cursor then ends on the data block at offset 3.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if ((m_Length == 0) || (m_Position == m_Length))
			{
				return 0;
			}

			int bytesRead = (int)Math.Min(m_Length - m_Position, (long)count);

			if (bytesRead <= (m_ReadBlockPrevious.length - m_ReadBlockOffset))
			{
				Array.Copy(m_ReadBlockPrevious.data, m_ReadBlockOffset, buffer, offset, bytesRead);

				m_ReadBlockOffset += bytesRead;
			}
			else
			{
				int bytesCopy = (m_ReadBlockPrevious.length - m_ReadBlockOffset);

				Array.Copy(m_ReadBlockPrevious.data, m_ReadBlockOffset, buffer, offset, bytesCopy);

				offset += bytesCopy;

				m_ReadBlockPrevious = m_ReadBlockPrevious.next;
				m_ReadBlockOffset = 0;

				ControlTree.Block previous = null;

				int bytesToCopy = bytesRead - bytesCopy;
				int copy = 0;

				while (bytesToCopy > 0)
				{
					copy = Math.Min(bytesToCopy, m_ReadBlockPrevious.length);

					Array.Copy(m_ReadBlockPrevious.data, 0, buffer, offset, copy);
					offset += copy;

					m_ReadBlockOffset = copy;

					previous = m_ReadBlockPrevious;
					m_ReadBlockPrevious = m_ReadBlockPrevious.next;

					bytesToCopy -= copy;
				}

				// The loop leaves the cursor on the block after the last one copied from; step
				// back onto that block unless it was fully consumed, in which case stay at offset
				// 0 of the next one.
				if (m_ReadBlockPrevious == null)
				{
					if (m_ReadBlockOffset < previous.length)
					{
						m_ReadBlockPrevious = previous;
					}
				}
				else if (copy != 0)
				{
					if (copy == m_ReadBlockPrevious.previous.length)
					{
						m_ReadBlockOffset = 0;
					}
					else
					{
						m_ReadBlockPrevious = m_ReadBlockPrevious.previous;
					}
				}
			}

			m_Position += bytesRead;

			return bytesRead;
		}

		public override int ReadByte()
		{
			if (this.Read(m_ReadByteBuffer, 0, 1) != 0)
			{
				return (int)m_ReadByteBuffer[0];
			}
			else
			{
				return -1;
			}
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (count <= 0)
			{
				return;
			}

			// Grow when this write would pass capacity: position 1000 with 3000 bytes against 1024
			// is 2976 over, so ceil(2976/1024) = 3 new blocks and capacity becomes 4096.
			if ((m_Position + count) > m_CurrentEndLocation)
			{
				long bytesToAdjust = m_Position + count - m_CurrentEndLocation;

				if (bytesToAdjust > count)
				{
					bytesToAdjust = count;
				}

				long extraBlocks = ((bytesToAdjust + ControlTree.activeLock - 1) / ControlTree.activeLock);

				for (int i = 0; i < extraBlocks; i++)
				{
					ControlTree.Block tmp = new ControlTree.Block();

					tmp.data = new byte[ControlTree.activeLock];

					tmp.previous = m_SeekBlockPrevious;
					tmp.next = m_SeekBlockPrevious.next;
					m_SeekBlockPrevious.next = tmp;

					m_SeekBlockPrevious = tmp;

					m_Trailer.previous = m_SeekBlockPrevious;

					m_CurrentEndLocation += ControlTree.activeLock;
				}
			}

			if (count <= (m_Tail.data.Length - m_TailOffset))
			{
				Array.Copy(buffer, offset, m_Tail.data, m_TailOffset, count);
				m_TailOffset += count;
				m_Tail.length = m_TailOffset;
			}
			else
			{
				int bytesCopy = (m_Tail.data.Length - m_TailOffset);

				Array.Copy(buffer, offset, m_Tail.data, m_TailOffset, bytesCopy);
				m_Tail.length = (m_TailOffset + bytesCopy);

				offset += bytesCopy;

				m_Tail = m_Tail.next;

				m_TailOffset = 0;
				int bytesToCopy = count - bytesCopy;

				int copy = 0;

				while (bytesToCopy > 0)
				{
					copy = Math.Min(bytesToCopy, m_Tail.data.Length);

					Array.Copy(buffer, offset, m_Tail.data, 0, copy);
					m_Tail.length = copy;

					offset += copy;

					m_Tail = m_Tail.next;

					m_TailOffset = copy;

					bytesToCopy -= copy;
				}

				// Growth above ends the chain at the last block filled, so the walk normally stops
				// on the trailer; stepping back keeps later writes in the last data block at
				// m_TailOffset.
				if (m_Tail == m_Trailer)
				{
					m_Tail = m_Tail.previous;
				}
			}

			m_Position += count;

			m_Length += count;
		}

		public override void WriteByte(byte value)
		{
			m_ReadByteBuffer[0] = value;
			this.Write(m_ReadByteBuffer, 0, 1);
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			//Seek Relative to the Beginning

			if (origin == System.IO.SeekOrigin.Begin)
			{
				m_Position = offset;

				m_ReadBlockPrevious = m_Head;

				if (m_ReadBlockPrevious == null)
				{
					m_ReadBlockPrevious = m_SeekBlock;
				}

				// Subtracts each block's length, passing over empty blocks, until the offset falls
				// inside one; the value returned is that in-block offset, not the absolute
				// position.
				while (offset >= m_ReadBlockPrevious.length)
				{
					offset -= m_ReadBlockPrevious.length;
					m_ReadBlockPrevious = m_ReadBlockPrevious.next;
				}

				m_ReadBlockOffset = (int)offset;

				return offset;
			}

			//Seek Current with -1 offset

			if ((origin == System.IO.SeekOrigin.Current) && (offset == -1))
			{
				--m_ReadBlockOffset;

				if (m_ReadBlockOffset < 0)
				{
					m_ReadBlockPrevious = m_ReadBlockPrevious.previous;
					m_ReadBlockOffset = m_ReadBlockPrevious.length - 1;
				}

				--m_Position;

				return offset;
			}

			//Seek End 0

			if ((origin == System.IO.SeekOrigin.End) && (offset == 0))
			{
				return offset;
			}

			throw new System.NotSupportedException();
		}

		public override int Peek()
		{
			throw new System.NotSupportedException();
		}

		public override void WriteTo(System.IO.Stream stream)
		{
			ControlTree.Block b = m_Head;

			if (b == null)
			{
				b = m_SeekBlock;
			}

			while (b != null)
			{
				stream.Write(b.data, 0, b.length);

				b = b.next;
			}
		}

		public override PdfStream Clone()
		{
			return new ControlTree(this);
		}

		public override byte[] ToArray()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Calls ReplaceBitmap with the object and generation numbers. It then passes every block's
		/// used bytes in chain order to SavePane, targeting a new block stream, and finally calls
		/// PublishCommand. The new stream is returned.
		/// </summary>
		public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
		{
			PdfBlockStream encryptedStream = new PdfBlockStream();

			securityHandler.ReplaceBitmap(objectNumber, generationNumber);

			ControlTree.Block current = m_Head;

			if (current == null)
			{
				current = m_SeekBlock;
			}

			while (current != null)
			{
				securityHandler.SavePane(current.data, 0, current.length, encryptedStream);

				current = current.next;
			}

			securityHandler.PublishCommand(encryptedStream);

			return encryptedStream;
		}

		/// <summary>
		/// Feeds every block's used bytes in chain order into a CommandType over a new block
		/// stream, calls CheckNode after the last one, and returns that stream.
		/// </summary>
		public PdfStream FindRegistry()
		{
			PdfBlockStream blockStream = new PdfBlockStream();

			CommandType b = new CommandType(blockStream);

			ControlTree.Block current = m_Head;

			if (current == null)
			{
				current = m_SeekBlock;
			}

			while (current != null)
			{
				b.IncreaseDevice(current.data, 0, current.length);

				current = current.next;
			}

			b.CheckNode();

			return blockStream;
		}
	}
}
