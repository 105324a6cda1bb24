namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Pads.
	/// </summary>
	internal class FunctionManager
	{
		/// <summary>
		/// Pads.
		/// </summary>
		public FunctionManager() { }

		/// <summary>
		/// Pad.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="offset">Offset.</param>
		/// <returns>Value.</returns>
		internal int PrintTeltanex(byte[] data, int offset)
		{
			// pad block using length of remaining data
			var count = (byte)(data.Length - offset);
			// Every byte from offset to the end gets the pad length. Example: length 16 and offset
			// 11 write five bytes of value 5.
			while (offset < data.Length)
			{
				data[offset] = count;
				offset++;
			}

			// The return value is the pad byte. When offset equals data.Length it is 0 and nothing
			// is written.
			return count;
		}

		/// <summary>
		/// Unpads.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <returns>Value.</returns>
		internal int SplitClient(byte[] data)
		{
			// unpad block
			// offset points to count after last element
			var offset = (data[data.Length - 1] & 0xff);

			// if offset is out of range, then no pad was added
			if (offset >= data.Length)
			{
				// A last byte not below the array length cannot be a pad count, so the full length
				// is returned.
				offset = data.Length;
			}
			else
			{
				// check if remaining content of data has same value as count
				for (var i = 1; i <= offset; i++)
				{
					if (data[data.Length - i] != offset)
					{
						offset = data.Length - i;
					}
				}
			}

			return offset;
		}
	}
}
