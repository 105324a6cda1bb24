/*
 * Wraps a stream to read single bytes and byte runs. The numeric readers return fixed values, -1
 * or 0, unless a subclass overrides them.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class ResourceEditor
	{
		protected Stream nextOptions;

		internal Stream SplitAspect => nextOptions;

		internal ResourceEditor(Stream stream)
		{
			nextOptions = stream;
		}

		internal virtual int SelectProcess()
		{
			return nextOptions.ReadByte();
		}

		internal byte[] ExtractStore(int count)
		{
			byte[] array = new byte[count];
			// A single Read call may return fewer than count bytes. Zero bytes gives null, and a
			// short read gives an array trimmed to the bytes read.
			int read = nextOptions.Read(array, 0, array.Length);
			if (read <= 0)
			{
				return null;
			}
			if (read != count)
			{
				byte[] array2 = new byte[read];
				Buffer.BlockCopy(array, 0, array2, 0, read);
				array = array2;
			}
			return array;
		}

		internal virtual short BatchBuildSelection()
		{
			return -1;
		}

		internal virtual ushort PrintStore()
		{
			return 0;
		}

		internal virtual int Attach()
		{
			return -1;
		}

		internal virtual uint UpdateOptions()
		{
			return 0u;
		}
	}
}
