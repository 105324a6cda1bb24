/*
 * Keeps a byte array with a count of used bytes. SplitBookmark appends and grows the array through
 * ReplaceFile, while the indexed getter and setter use the array directly without checking count.
 */
using System;

/// @cond NONE 
namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// A growable buffer of bytes.
	/// </summary>
	internal sealed class PaneCollection
	{
		private const int MinimumCapacity = 32;
		private byte[] buffer;
		private int count;

		internal PaneCollection()
		{
			buffer = null;
			count = 0;
		}

		/// <summary>
		/// Count equals size, so the buffer starts as size zero bytes rather than empty.
		/// </summary>
		internal PaneCollection(int size)
		{
			this.buffer = new byte[size];
			this.count = size;
		}

		internal PaneCollection(byte[] bytes)
		{
			this.buffer = bytes;
			this.count = this.buffer.Length;
		}

		internal int ResolveServer(int index)
		{
			return buffer[index] & 0xFF;
		}

		internal void EditAspect(int index, int value)
		{
			this.buffer[index] = (byte)value;
		}

		internal int DeleteAddin()
		{
			return count;
		}

		internal bool BuildPage()
		{
			return count == 0;
		}

		internal void SplitBookmark(int value)
		{
			// Growth doubles the count with a floor of 32: count 32 in a 32-byte array grows to
			// 64, and a null or empty buffer gets 32.
			if (count == 0 || count >= buffer.Length)
			{
				int newLength = Math.Max(MinimumCapacity, count << 1);
				ReplaceFile(newLength);
			}
			buffer[count] = (byte)value;
			count++;
		}

		internal void ReplaceFile(int capacity)
		{
			if (buffer == null || buffer.Length < capacity)
			{
				byte[] temp = new byte[capacity];
				if (buffer != null)
				{
					System.Array.Copy(this.buffer, 0, temp, 0, this.buffer.Length);
				}
				this.buffer = temp;
			}
		}

		/// <summary>
		/// Replaces the contents with a new copy of source[offset, offset + length), dropping any
		/// earlier bytes.
		/// </summary>
		internal void EditAspect(byte[] source, int offset, int length)
		{
			this.buffer = new byte[length];
			this.count = length;
			for (int i = 0; i < length; i++)
			{
				this.buffer[i] = source[offset + i];
			}
		}
	}
}
