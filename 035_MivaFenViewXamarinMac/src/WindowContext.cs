/*
 * In the static constructor, loads a byte table once from an embedded resource whose name is
 * stored Base64-encoded, passing it through PathSettings.JoinBookmark. ShowComponent reads a
 * length-prefixed UTF-16 string at a given offset in that table.
 */
using System;
using System.Text;
using System.IO;
using MivaFen.IO;
using MivaFen.Parsing;

namespace MivaFen.View.Xamarin.Mac
{
	class WindowContext
	{
		internal static byte[] encoded;

		static WindowContext()
		{
			if (encoded == null)
			{
				string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream resource = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				encoded = PathSettings.JoinBookmark(0x61, resource);
			}
		}

		/// <summary>
		/// In the prefix, top bit 0 means a one-byte length of 0–127, top bits 10 a 14-bit length
		/// in two bytes, and top bits 11 a 30-bit length in four bytes. Example: 0x81 0x00 gives
		/// 256 bytes, or 128 characters.
		/// </summary>
		internal static string ShowComponent(int i)
		{
			int length = 0;
			if ((encoded[i] & 0x80) == 0)
			{
				length = encoded[i];
				i++;
			}
			else if ((encoded[i] & 0x40) == 0)
			{
				length = ((encoded[i] & 0x7F) << 8);
				length |= (int)(encoded[i + 1]);
				i += 2;
			}
			else
			{
				length = ((encoded[i] & 0x3F) << 24);
				length |= ((int)(encoded[i + 1]) << 16);
				length |= ((int)(encoded[i + 2]) << 8);
				length |= (int)encoded[i + 3];
				i += 4;
			}
		    if (length < 1)
			{
				return string.Empty;
			}
			string returnString;
			returnString = Encoding.Unicode.GetString(encoded, i, length);
			return returnString;
		}
	}
}
