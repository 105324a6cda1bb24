/*
 * Reads big-endian 16- and 32-bit integers from the wrapped stream through a reusable buffer,
 * replacing PartitionManager's placeholder readers.
 */
using System.IO;

namespace MivaFen.Win
{
	internal class CommandLoader : PartitionManager
	{
		private byte[] buffer;

		internal CommandLoader (Stream stream)
			: base (stream)
		{
			this.buffer = new byte [8];
		}

		internal override short SortTeltanex ()
		{
			int n = wrapperSet.Read (buffer, 0, 2);
			// The first byte is the high byte: 01 02 gives 258, and for the signed version FF FE
			// gives 65534, which casts to -2.
			return (short) (buffer [1] + buffer [0] * 256);
		}

		internal override ushort CloneStore ()
		{
			int n = wrapperSet.Read (buffer, 0, 2);
			return (ushort) (buffer [1] + buffer [0] * 256);
		}

		internal override int SearchQueue ()
		{
			int count = wrapperSet.Read (buffer, 0, 4);
			return buffer [3] + buffer [2] * 256 + buffer [1] * 256 * 256 + buffer [0] * 256 * 256 * 256;
		}

		internal override uint InsertOutline ()
		{
			int count = wrapperSet.Read (buffer, 0, 4);
			return buffer [3] + buffer [2] * 256u + buffer [1] * 256u * 256u + buffer [0] * 256u * 256u * 256u;
		}
	}
}
