/*
 * The static constructor loads an embedded resource once, using a name decoded from Base64 at
 * runtime, and passes the stream through DirectoryType.PublishDevice. It keeps the resulting bytes
 * in data. ListMethod reads a length-prefixed UTF-16 string starting at a byte offset in that
 * table.
 */
using System;

namespace MivaFen.View.Xamarin.Android
{
	class TemplateLayout
	{
			internal static readonly byte[] data = null;
			static TemplateLayout()
			{
				if (data == null)
				{
					string Ucrmgjm = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
					var Ugrjgvm = Convert.FromBase64String(Ucrmgjm);
					Ucrmgjm = System.Text.Encoding.UTF8.GetString(Ugrjgvm, 0, Ugrjgvm.Length);
					var UkireeV = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Ucrmgjm);
					data = MivaFen.View.Xamarin.Android.DirectoryType.PublishDevice(97L, UkireeV);
				}
			}

			internal static string ListMethod(int offset)
			{
				int strLen = 0;

				// The prefix size depends on the top bits. Pattern 0xxxxxxx is a one-byte length,
				// 10xxxxxx is 14 bits over two bytes, and 11xxxxxx is 30 bits over four bytes. For
				// example, 0x81 0x02 gives 258.
				if ((TemplateLayout.data[offset] & 0x80) == 0)
				{
					strLen = TemplateLayout.data[offset]; offset++;
				}
				else if ((TemplateLayout.data[offset] & 0x40) == 0)
				{
					strLen = ((TemplateLayout.data[offset] & 0x7f)) << 8; strLen |= TemplateLayout.data[offset + 1];
					offset += 2;
				}
				else
				{
					strLen = ((TemplateLayout.data[offset] & 0x3f)) << 24; strLen |= TemplateLayout.data[offset + 1] << 16; strLen |= TemplateLayout.data[offset + 2] << 8; strLen |= TemplateLayout.data[offset + 3];
					offset += 4;
				}

				if (strLen < 1) return string.Empty;

				// The length counts bytes, so n characters need a length of 2n.
				string ret = System.Text.Encoding.Unicode.GetString(TemplateLayout.data, offset, strLen);
				return ret;
			}
	}
}
