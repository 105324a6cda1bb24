/*
 * Loads a byte table once from an embedded resource, whose name is held in Base64, and reads
 * UTF-16 strings from it by offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class StringTable
	{
		static internal byte[] data;

		static StringTable ()
		{
			if (data == null)
			{
				String a  = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
				var e = Convert.FromBase64String (a);
				a = Encoding.UTF8.GetString (e, 0, e.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream (a);
				data = ResourceDecoder.Decode (97, stream);
			}
		}

		/// <summary>
		/// Top bit clear means a one-byte length. The pattern 10 means a two-byte length with 14
		/// bits. The pattern 11 means a four-byte length with 30 bits. The length counts bytes, so
		/// a prefix of 6 yields three characters.
		/// </summary>
		static internal String GetString (int offset)
		{
			int length = 0;
			if ((StringTable.data [offset] & 0x80) == 0)
			{
				length = StringTable.data [offset];
				offset++;
			}
			else if ((StringTable.data [offset] & 0x40) == 0)
			{
				length = (StringTable.data [offset] & ~0x80) << 8;
				length |= StringTable.data [offset + 1];
				offset += 2;
			}
			else
			{
				length = (StringTable.data [offset] & ~0xC0) << 24;
				length |= (StringTable.data [offset + 1] << 16);
				length |= (StringTable.data [offset + 2] << 8);
				length |= StringTable.data [offset + 3];
				offset += 4;
			}
			if (length < 1)
				return String.Empty;
			string result = System.Text.Encoding.Unicode.GetString (StringTable.data, offset, length);
			return result;
		}
	}
}
