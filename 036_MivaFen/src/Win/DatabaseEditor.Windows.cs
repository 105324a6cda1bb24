/*
 * Builds a write-mostly byte stream as a doubly linked chain of nodes: an optional fixed prefix
 * node followed by a replaceable middle node, then a run of 1024-byte body nodes that Write fills
 * and extends, then a fixed suffix node. Writes move a write cursor through the body and link new
 * body nodes after the last one when capacity runs out. Reading needs a Seek from the beginning
 * first, which walks the chain to place a separate read cursor. WriteTo, Encrypt and
 * DisableSelection each walk the chain from its first node and pass on only the used bytes of
 * every node.
 */
namespace MivaFen.Win
{
	using System;
	using System.IO;
	using MivaFen.Core;
	using MivaFen.Core.Security;

	internal class DatabaseEditor : PdfStream
	{
		/// <summary>
		/// Two-byte prefix content, used when the constructor asks for a prefix and its third
		/// argument is false.
		/// </summary>
		private static readonly Byte[] lockEnabled = new Byte[] { 0x71, 0x0A };

		/// <summary>
		/// Four-byte prefix content, used when the third constructor argument is true.
		/// </summary>
		private static readonly Byte[] versionEnabled = new Byte[] { 0x51, 0x0A, 0x71, 0x0A };

		/// <summary>
		/// Three-byte suffix content, used when the second constructor argument is false.
		/// </summary>
		private static readonly Byte[] userDataCollection = new Byte[] { 0x20, 0x51, 0x0A };

		/// <summary>
		/// Five-byte suffix content, used when the second constructor argument is true.
		/// </summary>
		private static readonly Byte[] lastManager = new Byte[] { 0x20, 0x51, 0x0A, 0x71, 0x0A };

		/// <summary>
		/// One-byte scratch buffer shared by ReadByte and WriteByte; every instance, clones
		/// included, gets its own.
		/// </summary>
		private Byte[] sessionPosition;

		/// <summary>
		/// Prefix node; null when no prefix was requested, so traversals fall back to
		/// versionHandle.
		/// </summary>
		private WindowInvoker fontInitialized;

		private WindowInvoker currentReason;

		/// <summary>
		/// Middle node between prefix and body, whose bytes SortBookmark replaces; null without a
		/// prefix.
		/// </summary>
		private WindowInvoker lineHandle;

		private Boolean idID;

		/// <summary>
		/// Write cursor node; parentId is the write offset inside it.
		/// </summary>
		private WindowInvoker syncObject;

		private Int32 parentId;

		/// <summary>
		/// Read cursor node, unset until Seek with SeekOrigin.Begin runs; messageSet is the read
		/// offset inside it.
		/// </summary>
		private WindowInvoker queryToken;

		private Int32 messageSet;

		/// <summary>
		/// First body node; cancelList is the last body node, after which new nodes are linked.
		/// </summary>
		private WindowInvoker versionHandle;

		private WindowInvoker cancelList;

		/// <summary>
		/// Total byte capacity of all body nodes, compared against Position to decide when Write
		/// must grow the chain.
		/// </summary>
		private Int64 nextNames;

		/// <summary>
		/// Size in bytes of every body node buffer.
		/// </summary>
		internal const Int32 userData = 1024;

		/// <summary>
		/// Stream length: prefix, middle, suffix and written body bytes together.
		/// </summary>
		protected Int64 wrapperCount;

		protected Int64 propStoreHeader;

		/// <summary>
		/// With no prefix the chain is body then suffix; with one it is prefix, middle, body,
		/// suffix. Example: true, false, true gives a 4-byte prefix and 3-byte suffix, so Length
		/// starts at 7.
		/// </summary>
		internal DatabaseEditor(Boolean lastFont, Boolean lastPath, Boolean wrapperCount)
		{
			this.sessionPosition = new Byte[1];
			this.versionHandle = new WindowInvoker();
			this.versionHandle.lastFont = new Byte[userData];
			this.versionHandle.lastPath = 0;
			this.cancelList = this.versionHandle;
			this.syncObject = this.versionHandle;
			this.propStoreHeader = 0L;
			this.wrapperCount = 0L;
			this.parentId = 0;
			this.nextNames = (Int64)userData;
			if (lastFont)
			{
				var lastManager = wrapperCount ? versionEnabled : lockEnabled;
				this.fontInitialized = new WindowInvoker();
				this.fontInitialized.lastFont = lastManager;
				this.fontInitialized.lastPath = lastManager.Length;
				this.wrapperCount = lastManager.Length;
				this.lineHandle = new WindowInvoker();
				this.lineHandle.lastFont = new Byte[0];
				this.lineHandle.lastPath = 0;
				this.lineHandle.wrapperCount = this.fontInitialized;
				this.fontInitialized.propStoreHeader = this.lineHandle;
				this.lineHandle.propStoreHeader = this.versionHandle;
				this.versionHandle.wrapperCount = this.lineHandle;
			}
			this.idID = lastPath;
			var userDataCollection = lastPath ? lastManager : DatabaseEditor.userDataCollection;
			this.currentReason = new WindowInvoker();
			this.currentReason.lastFont = userDataCollection;
			this.currentReason.lastPath = userDataCollection.Length;
			this.wrapperCount = this.wrapperCount + userDataCollection.Length;
			this.currentReason.wrapperCount = this.versionHandle;
			this.versionHandle.propStoreHeader = this.currentReason;
		}

		/// <summary>
		/// The copy gets its own cursors and scratch byte but refers to the same node objects, so
		/// writes through either instance land in the shared buffers.
		/// </summary>
		internal DatabaseEditor(DatabaseEditor lastFont)
		{
			this.fontInitialized = lastFont.fontInitialized;
			this.currentReason = lastFont.currentReason;
			this.versionHandle = lastFont.versionHandle;
			this.cancelList = lastFont.cancelList;
			this.syncObject = lastFont.syncObject;
			this.parentId = lastFont.parentId;
			this.queryToken = lastFont.queryToken;
			this.messageSet = lastFont.messageSet;
			this.wrapperCount = lastFont.wrapperCount;
			this.propStoreHeader = lastFont.propStoreHeader;
			this.nextNames = lastFont.nextNames;
			this.lineHandle = lastFont.lineHandle;
			this.idID = lastFont.idID;
			this.sessionPosition = new Byte[1];
		}

		internal bool SelectToolbar
		{
			get
			{
				return this.idID;
			}
		}

		/// <summary>
		/// Replaces the middle node's bytes with count bytes copied from the given offset, taking
		/// the old byte count out of Length and adding the new one; does nothing when no prefix was
		/// built.
		/// </summary>
		internal void SortBookmark(Byte[] lastFont, Int32 lastPath, Int32 wrapperCount)
		{
			if (this.lineHandle != null)
			{
				this.wrapperCount = this.wrapperCount - this.lineHandle.lastPath;
				this.lineHandle.lastFont = new Byte[(Int32)wrapperCount];
				this.lineHandle.lastPath = wrapperCount;
				Buffer.BlockCopy(lastFont, lastPath, this.lineHandle.lastFont, 0, (Int32)wrapperCount);
				this.wrapperCount += wrapperCount;
			}
		}

		/// <summary>
		/// Ends the chain after the last body node, so traversals stop before the suffix node.
		/// </summary>
		internal void DeployLine()
		{
			this.cancelList.propStoreHeader = null;
		}

		#region Stream overrides

		public override Int64 Length
		{
			get
			{
				return this.wrapperCount;
			}
		}

		public override Int64 Position
		{
			get
			{
				return this.propStoreHeader;
			}
			set
			{
				this.Seek(value, SeekOrigin.Begin);
			}
		}

		public override bool CanRead
		{
			get
			{
				return false;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return true;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return false;
			}
		}

		public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
		{
			if (this.wrapperCount == 0 || this.propStoreHeader == this.wrapperCount)
			{
				return 0;
			}
			// Example: Length 10, Position 7, count 5 reads 3 bytes.
			var availableLength = (Int32)Math.Min(this.wrapperCount - this.propStoreHeader, (Int64)count);
			if (availableLength <= (this.queryToken.lastPath - this.messageSet))
			{
				Array.Copy(this.queryToken.lastFont, this.messageSet, buffer, offset, availableLength);
				this.messageSet += availableLength;
			}
			else
			{
				// The request spans nodes: take the rest of the current one, then whole or partial
				// following nodes.
				var currentBufferAvailableLength = this.queryToken.lastPath - this.messageSet;
				Array.Copy(this.queryToken.lastFont, this.messageSet, buffer, offset, currentBufferAvailableLength);
				offset += currentBufferAvailableLength;
				this.queryToken = this.queryToken.propStoreHeader;
				this.messageSet = 0;
				WindowInvoker lastViewed = null;
				var remaining = availableLength - currentBufferAvailableLength;
				var chunk = 0;
				while (remaining > 0)
				{
					chunk = Math.Min(remaining, this.queryToken.lastPath);
					Array.Copy(this.queryToken.lastFont, 0, buffer, offset, chunk);
					offset += chunk;
					this.messageSet = chunk;
					lastViewed = this.queryToken;
					this.queryToken = this.queryToken.propStoreHeader;
					remaining -= chunk;
				}
				// The loop leaves the cursor one node past the last node read; these steps move it
				// back when that node still has unread bytes.
				if (this.queryToken == null)
				{
					// Running off the chain end with bytes left in the last node returns the
					// cursor to that node.
					if (this.messageSet < lastViewed.lastPath)
					{
						this.queryToken = lastViewed;
					}
				}
				else
				{
					if (chunk > 0)
					{
						// The node just read was consumed fully, so the cursor stays on the next
						// node at offset 0; otherwise it steps back to the partly read node,
						// keeping messageSet at chunk.
						if (chunk == this.queryToken.wrapperCount.lastPath)
						{
							this.messageSet = 0;
						}
						else
						{
							this.queryToken = this.queryToken.wrapperCount;
						}
					}
				}
			}
			this.propStoreHeader += availableLength;
			return availableLength;
		}

		public override Int32 ReadByte()
		{
			return this.Read(this.sessionPosition, 0, 1) == 0 ? -1 : this.sessionPosition[0];
		}

		public override void Write(Byte[] buffer, Int32 offset, Int32 count)
		{
			if (count <= 0)
			{
				return;
			}
			// Grow by enough 1024-byte nodes to hold the overflow, capped at count. Example:
			// capacity 1024, Position 1000, count 100 gives an overflow of 76, one new node,
			// capacity 2048.
			if ((this.propStoreHeader + count) > this.nextNames)
			{
				var size = (this.propStoreHeader + count) - this.nextNames;
				if (size > count)
				{
					size = count;
				}
				var segments = (size + userData - 1) / userData;
				for (var index = 0; index < segments; index++)
				{
					var last = new WindowInvoker();
					last.lastFont = new Byte[userData];
					// Each new node goes between the last body node and its successor, and the
					// suffix's back link is moved to it.
					last.wrapperCount = this.cancelList;
					last.propStoreHeader = this.cancelList.propStoreHeader;
					this.cancelList.propStoreHeader = last;
					this.cancelList = last;
					currentReason.wrapperCount = this.cancelList;
					this.nextNames += userData;
				}
			}
			if (count <= ((int)this.syncObject.lastFont.Length - this.parentId))
			{
				Array.Copy(buffer, offset, syncObject.lastFont, this.parentId, count);
				this.parentId += count;
				this.syncObject.lastPath = this.parentId;
			}
			else
			{
				// Fill what is left of the current node, then spill into following nodes, each
				// copy setting that node's used count.
				var available = syncObject.lastFont.Length - this.parentId;
				Array.Copy(buffer, offset, this.syncObject.lastFont, this.parentId, available);
				this.syncObject.lastPath = this.parentId + available;
				offset += available;
				this.syncObject = this.syncObject.propStoreHeader;
				this.parentId = 0;
				var remaining = count - available;
				var chunk = 0;
				while (remaining > 0)
				{
					chunk = Math.Min(remaining, syncObject.lastFont.Length);
					Array.Copy(buffer, offset, syncObject.lastFont, 0, chunk);
					this.syncObject.lastPath = chunk;
					offset += chunk;
					this.syncObject = this.syncObject.propStoreHeader;
					this.parentId = chunk;
					remaining -= chunk;
				}
				// When the last chunk filled the final body node, advancing landed on the suffix;
				// stepping back keeps the next Write in the body node at offset parentId.
				if (this.syncObject == this.currentReason)
				{
					this.syncObject = syncObject.wrapperCount;
				}
			}
			// Position and Length grow together, so writing only appends.
			this.propStoreHeader += count;
			this.wrapperCount += count;
		}

		public override void WriteByte(Byte value)
		{
			this.sessionPosition[0] = value;
			this.Write(this.sessionPosition, 0, 1);
		}

		public override void SetLength(Int64 value)
		{
			throw new NotSupportedException();
		}

		public override void Flush()
		{
		}

		public override Int64 Seek(Int64 offset, SeekOrigin origin)
		{
			if (origin == SeekOrigin.Begin)
			{
				// Walks from the first node, subtracting used counts until the offset falls inside
				// a node; zero-length nodes such as an empty middle node are skipped. Example: a
				// 4-byte prefix and empty middle node with offset 6 lands at offset 2 in the first
				// body node.
				this.propStoreHeader = offset;
				this.queryToken = this.fontInitialized ?? this.versionHandle;
				while (offset >= this.queryToken.lastPath)
				{
					offset -= this.queryToken.lastPath;
					this.queryToken = this.queryToken.propStoreHeader;
				}
				this.messageSet = (Int32)offset;
				return offset;
			}
			else if ((origin == SeekOrigin.Current) && (offset == -1))
			{
				// Steps back one byte, moving to the last byte of the previous node when the
				// offset drops below zero.
				--this.messageSet;
				if (this.messageSet < 0)
				{
					this.queryToken = this.queryToken.wrapperCount;
					this.messageSet = this.queryToken.lastPath - 1;
				}
				--this.propStoreHeader;
				return offset;
			}
			else if ((origin == SeekOrigin.End) && (offset == 0))
			{
				// Seeking to the end is accepted but moves neither cursor.
				return offset;
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		public override Int32 Peek()
		{
			throw new NotSupportedException();
		}

		public override void WriteTo(Stream stream)
		{
			// Emits only the used bytes of each node in chain order.
			WindowInvoker current = this.fontInitialized ?? this.versionHandle;
			while (current != null)
			{
				stream.Write(current.lastFont, 0, current.lastPath);
				current = current.propStoreHeader;
			}
		}

		public override PdfStream Clone()
		{
			return new DatabaseEditor(this);
		}

		public override Byte[] ToArray()
		{
			throw new NotSupportedException();
		}

		public override PdfStream Encrypt(PdfSecurityHandler securityHandler, Int32 objectNumber, Int32 generationNumber)
		{
			var stream = new PdfBlockStream();
			// The handler is attached first, fed each node's used bytes in chain order, and
			// finished with ListComponent before the new stream is returned.
			securityHandler.AttachStream(objectNumber, generationNumber);
			
			{
				WindowInvoker current = this.fontInitialized ?? this.versionHandle;
				while (current != null)
				{
					securityHandler.SortControl(current.lastFont, 0, current.lastPath, stream);
					current = current.propStoreHeader;
				}
			}
			securityHandler.ListComponent(stream);
			return stream;
		}

		public PdfStream DisableSelection()
		{
			var buffer = new PdfBlockStream();
			var writer = new TextFileTree(buffer);
			{
				WindowInvoker current = this.fontInitialized ?? this.versionHandle;
				while (current != null)
				{
					writer.OrderDockingPane(current.lastFont, 0, current.lastPath);
					current = current.propStoreHeader;
				}
			}
			// Called once after every node has been passed to the writer, before the buffer is
			// returned.
			writer.SelectSolution();
			return buffer;
		}

		#endregion // !Stream overrides

		/// <summary>
		/// Chain node: buffer, count of used bytes, previous node and next node.
		/// </summary>
		private class WindowInvoker
		{
			internal Byte[] lastFont;
			internal Int32 lastPath;
			internal WindowInvoker wrapperCount;
			internal WindowInvoker propStoreHeader;
		}
	}
}
