/*
 * Pads a buffer by filling its tail with the count of bytes filled, e.g. 5 bytes of 5, and reads
 * such padding back from its last byte.
 */
namespace MivaFen.Win
{
	internal class IconInvoker
	{
		internal int InsertMethod(byte[] data, int offset)
		{
			byte padding = (byte)(data.Length - offset);
			while (offset < data.Length)
			{
				data[offset] = padding;
				offset++;
			}
			return (int)padding;
		}

		internal int ConnectActivity(byte[] data)
		{
			int length = (int)(data[data.Length - 1] & byte.MaxValue);
			if (length < data.Length)
			{
				for (int i = 1; i <= length; i++)
				{
					if (data[data.Length - i] != length)
					{
						length = data.Length - i;
					}
				}
			}
			else
			{
				length = data.Length;
			}
			return length;
		}
	}
}
