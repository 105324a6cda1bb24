/*
 * Loads a byte table from an embedded resource once, then reads length-prefixed UTF-16 strings
 * from it by offset.
 */
using System;
using System.Reflection;
using System.IO;
using System.Text;

namespace MivaFen.View.Xamarin.Mac
{
	internal class StreamInvoker
	{
		internal static byte[] addressInstance;
		static StreamInvoker()
		{
			if (addressInstance == null)
			{
				// The resource name is stored as Base64 and decoded as UTF-8 before the lookup.
				string text = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
				byte[] bytes = Convert.FromBase64String(text);
				text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				addressInstance = PaneDesigner.GeneratePlugin(97L, manifestResourceStream);
			}
		}

		public StreamInvoker()
		{
		}

		internal static string DetachQueue(int offset)
		{
			int length = 0;
			// The top two bits of the first byte choose a one-, two- or four-byte length prefix;
			// the bytes 0x81 0x20 form a two-byte prefix giving length 0x120.
			if ((StreamInvoker.addressInstance[offset] & 128) == 0)
			{
				length = StreamInvoker.addressInstance[offset];
				offset++;
			}
			else if ((StreamInvoker.addressInstance[offset] & 64) == 0)
			{
				length = (StreamInvoker.addressInstance[offset] & -129) << 8;
				length |= StreamInvoker.addressInstance[offset + 1];
				offset += 2;
			}
			else
			{
				length = (StreamInvoker.addressInstance[offset] & -193) << 24;
				length |= StreamInvoker.addressInstance[offset + 1] << 16;
				length |= StreamInvoker.addressInstance[offset + 2] << 8;
				length |= StreamInvoker.addressInstance[offset + 3];
				offset += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			// The length counts bytes, so a length of 10 yields 5 characters.
			string text = Encoding.Unicode.GetString(StreamInvoker.addressInstance, offset, length);
			return text;
		}
	}
}
