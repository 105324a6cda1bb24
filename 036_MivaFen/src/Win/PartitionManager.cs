/*
 * Base reader over a stream: single bytes and byte blocks come straight from it, while the integer
 * readers return fixed values (-1 or 0) unless a subclass such as CommandLoader overrides them.
 */
using System;
using System.IO;

namespace MivaFen.Win
{
	internal class PartitionManager
	{
		protected Stream wrapperSet;

		internal PartitionManager (Stream stream)
		{
			wrapperSet = stream;
		}

		internal Stream ProcessResource
		{
			get { return wrapperSet; }
		}

		internal virtual int IncreaseStream ()
		{
			return wrapperSet.ReadByte ();
		}

		/// <summary>
		/// Uses a single Read call, so fewer than count bytes may come back: count 8 with 5 read
		/// gives a 5-byte array. When nothing is read, null is returned rather than an empty array.
		/// </summary>
		internal byte [] DetachPane (int count)
		{
			byte [] result = new byte [count];
			int n = wrapperSet.Read (result, 0, result.Length);
			if (n <= 0)
			{
				return null;
			}

			if (n != count)
			{
				byte [] buffer = new byte [n];
				Buffer.BlockCopy (result, 0, buffer, 0, n);
				result = buffer;
			}

			return result;
		}

		internal virtual short SortTeltanex ()
		{
			return -1;
		}

		internal virtual ushort CloneStore ()
		{
			return 0;
		}

		internal virtual int SearchQueue ()
		{
			return -1;
		}

		internal virtual uint InsertOutline ()
		{
			return 0;
		}
	}
}
