/*
 * Wraps a stream for byte reading. The base class reads single bytes or chunks, and its typed
 * reads return fixed values (-1 or 0) until a subclass overrides them.
 */
using System;
using System.IO;

namespace MivaFen.Uwp
{
	internal class DirectoryFactory
	{
		protected Stream lastData;

		internal DirectoryFactory(Stream stream)
		{
			lastData = stream;
		}

		internal Stream RegisterView
		{
			get 
			{
				return lastData;
			}
		}

		internal virtual int RebuildActivity()
		{
			return lastData.ReadByte();
		}

		/// <summary>
		/// Returns null when Read returns nothing, including when count is zero. A short read is
		/// trimmed, so asking for 8 and getting 5 returns 5 bytes. One Read may return fewer bytes
		/// than remain.
		/// </summary>
		internal byte[] ExtractResource(int count)
		{
			byte[] bytes = new byte[count];

			int byteCount = lastData.Read(bytes, 0, bytes.Length);

			if (byteCount <= 0)
			{
				return null;
			}

			if(byteCount != count)
			{
				byte[] temp = new byte[byteCount];

				Buffer.BlockCopy(bytes, 0, temp, 0, byteCount);

				bytes = temp;
			}

			return bytes;
		}

		internal virtual short EnableClient()
		{
			return -1;
		}

		internal virtual ushort ToggleView()
		{
			return 0;
		}

		internal virtual int CloseConnection()
		{
			return -1;
		}

		internal virtual uint HideRegistry()
		{
			return 0;
		}
	}
}
