/*
 * Loads a manifest resource once, in the static constructor, through ResourceDecoder, and keeps
 * the bytes in data. GetString then reads a length-prefixed UTF-16 string at a given offset.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

namespace MivaFen.View.Xamarin.Android 
{
	internal class ResourceStrings
	{
		internal static byte[] data;

        static ResourceStrings()
		{
			if (data == null)
			{
				String base64 = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
				byte[] bytes = System.Convert.FromBase64String(@base64);
				@base64 = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream file = Assembly.GetExecutingAssembly().GetManifestResourceStream(@base64);
				data = ResourceDecoder.Decode(97L, file);
			}
		}

		/// <summary>
		/// The big-endian prefix gives a length in bytes. A top bit of 0 means one length byte, 10
		/// means two bytes and 11 means four, with the marker bits masked off. Example: bytes 0x81
		/// 0x02 give 0x102 = 258 bytes, which is 129 characters.
		/// </summary>
		internal static string GetString(int offset)
		{
			int num = 0;
			if ((data[offset] & 0x80) == 0)
			{
				num = data[offset];
				offset++;
			}
			else if ((data[offset] & 0x40) == 0)
			{
				num = (data[offset] & -129) << 8;
				num |= data[offset + 1];
				offset += 2;
			}
			else
			{
				num = (data[offset] & -193) << 24;
				num |= data[offset + 1] << 16;
				num |= data[offset + 2] << 8;
				num |= data[offset + 3];
				offset += 4;
			}
			if (num < 1)
			{
				return String.Empty;
			}
			String result = System.Text.Encoding.Unicode.GetString(data, offset, num);
			return result;
		}
	}
}
