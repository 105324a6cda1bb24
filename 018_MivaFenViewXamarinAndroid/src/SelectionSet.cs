/*
 * Loads a byte array once, in the static constructor, from an embedded resource whose name is a
 * Base64 constant read as UTF-8. GetString reads length-prefixed UTF-16 strings from that array at
 * a given offset. PdfStreamHelper.ReadFully skips three header bytes and then reads one flag byte.
 * It returns the rest of the stream and inverts every byte when bit 0x20 of that flag byte is
 * clear.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Views;

using MivaFen;

namespace MivaFen.View.Xamarin.Android
{
	class SelectionSet
	{
		internal static byte[] data;

		static SelectionSet()
		{
			if (SelectionSet.data == null)
			{
				string b64_bytes = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";

				byte[] bytes = Convert.FromBase64String(b64_bytes);

				b64_bytes = (Encoding.UTF8.GetString(bytes, 0, bytes.Length));

				Stream source = Assembly.GetExecutingAssembly().GetManifestResourceStream(b64_bytes);

				SelectionSet.data = PdfStreamHelper.ReadFully(97, source);
			}
		}

		internal static string GetString(int pIndex)
		{
			int len = 0;

			// The top bits of the first byte choose the prefix size. A clear top bit gives a
			// one-byte length of 0 to 127, binary 10 gives 14 bits over two bytes, and binary 11
			// gives 30 bits over four bytes. Example: bytes 0x81 0x02 give 258.
			if ((SelectionSet.data[pIndex] & 0x80) == 0)
			{
				len = SelectionSet.data[pIndex]; pIndex++;
			}
			else if ((SelectionSet.data[pIndex] & 0x40) == 0)
			{
				len = (SelectionSet.data[pIndex] & ~0x80) << 8;
				len |= SelectionSet.data[pIndex + 1];
				pIndex += 2;
			}
			else
			{
				len = (SelectionSet.data[pIndex] & ~0xC0) << 24;
				len |= (SelectionSet.data[pIndex + 1]) << 16;
				len |= (SelectionSet.data[pIndex + 2]) << 8;
				len |= SelectionSet.data[pIndex + 3];
				pIndex += 4;
			}
			
			if (len < 1)
			{ 
				return string.Empty;
			}

			// len counts bytes, so 258 bytes decode as 129 UTF-16 characters.
			string message = Encoding.Unicode.GetString(SelectionSet.data, pIndex, len);

			return message;
		}
	}

	class PdfStreamHelper
	{
		internal static byte[] ReadFully(long version, Stream stream)
		{
			int i;

			for(i = 1;  i < 4; i++)
			{
				int t = stream.ReadByte();
			}
			
			ushort version_swap = (ushort)stream.ReadByte();

			version_swap = (ushort)~version_swap;

			// The buffer covers only the bytes left after the four-byte header.
			byte[] b1 = new byte[stream.Length - stream.Position];

			int r = stream.Read(b1, 0, b1.Length);

			if ((version_swap & 0x20) != 0)
			{
				for (int n = 0; n < b1.Length; n++)
				{
					b1[n] = (byte)~(b1[n]);
				}
			}

			return b1;
		}
	}
}
