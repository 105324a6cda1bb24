/*
 * Describes a range by start and count, together with a TeltanexQueue and a 16-bit tag.
 * DisconnectFile gives the end just past the range, and UncheckNode orders entries by start.
 */
namespace MivaFen.Render.Mono
{
	class StreamList
	{
		private ushort start;
		private ushort count;
		private TeltanexQueue queue;
		private ushort tag;
		
		internal StreamList()
		{
		}

		internal StreamList(ushort start, ushort count, TeltanexQueue queue, ushort tag)
		{
			this.start = start;
			this.count = count;
			this.queue = queue;
			this.tag = tag;
		}
		
		internal ushort AddOutline
		{
			get
			{
				return start;
			}
			set
			{
				start = value;
			}
		}

		internal ushort ListPage
		{
			get
			{
				return count;
			}
			set
			{
				count = value;
			}
		}

		internal ushort DisconnectFile
		{
			get
			{
				// Start 10 and count 5 give 15; the sum is cast back to ushort, so it wraps above
				// 65535.
				return (ushort)(start + count);
			}
		}

		internal TeltanexQueue DisposeMethod
		{
			get
			{
				return queue;
			}
			set
			{
				queue = value;
			}
		}

		internal ushort SelectTreeNode
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}
		
		internal static int UncheckNode(StreamList left, StreamList right)
		{
			// The ushorts widen to int before subtracting, so the result is negative, zero or
			// positive without overflow.
			return left.AddOutline - right.AddOutline;
		}
	}
}
