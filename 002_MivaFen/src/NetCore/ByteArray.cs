/*
 * Holds bytes in an array that doubles when full, tracking the used length separately from the
 * allocated capacity.
 */
using System;

namespace MivaFen.NetCore
{
	/// <summary>
	/// A growable array of bytes.
	/// </summary>
	sealed class ByteArray
	{
		private const int minimumCapacity = 32;
		private byte[] bytes;
		private int size;

		internal ByteArray()
		{
			// bytes stays null until AppendByte or Reserve allocates it.
			this.bytes = null;
			this.size = 0;
		}

		internal ByteArray(int length)
		{
			// Starts with length zeroed bytes already counted as used.
			this.bytes = new byte[length];
			this.size = length;
		}

		internal ByteArray(byte[] data)
		{
			// Keeps the caller's array itself, so later Set calls write into it.
			this.bytes = data;
			this.size = bytes.Length;
		}

		internal int At(int index)
		{
			// Masks to 0..255 so bytes above 127 are not returned as negative values.
			return this.bytes[index] & 0xff;
		}

		internal void Set(int index, int t)
		{
			this.bytes[index] = (byte)t;
		}

		internal int Size()
		{
			return this.size;
		}

		internal bool IsEmpty()
		{
			return this.size == 0;
		}

		internal void AppendByte(int value)
		{
			if (this.size == 0 || this.size >= this.bytes.Length)
			{
				// Example: a full 32-byte array grows to 64; an empty one reserves 32, and Reserve
				// keeps an existing array that is already large enough.
				int newLength = Math.Max(ByteArray.minimumCapacity, this.size << 1);
				this.Reserve(newLength);
			}
			this.bytes[this.size] = (byte)value;
			this.size++;
		}

		internal void Reserve(int capacity)
		{
			if (this.bytes == null || this.bytes.Length < capacity)
			{
				byte[] newArray = new byte[capacity];
				if (this.bytes != null)
				{
					Array.Copy(this.bytes, 0, newArray, 0, this.bytes.Length);
				}
				this.bytes = newArray;
			}
		}

		internal void Set(byte[] src, int offset, int count)
		{
			// Drops the previous contents and capacity, replacing them with a fresh copy of count
			// bytes from src starting at offset.
			this.bytes = new byte[count];
			this.size = count;

			for (int i = 0; i < count; i++)
			{
				this.bytes[i] = src[offset + i];
			}
		}
	}
}
