/*
 * Loads one embedded manifest resource, unpacks it through FormInvoker into a static byte table,
 * and returns length-prefixed UTF-16 strings from that table by offset, interning each result.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class PathType
	{
		internal readonly static byte[] addressDisposed;

		static PathType()
        {
			if (addressDisposed == null)
            {
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuU2tpYSQ=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                // The resource name is kept Base64-encoded and is decoded as UTF-8 before the
                // lookup.
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                addressDisposed = FormInvoker.InsertXmlFile(97L, stream);
            }
        }

		/// <summary>
		/// The length prefix is one byte when the high bit is clear, two bytes with 14 bits when
		/// the top bits are 10, and four bytes with 30 bits otherwise. For example, 0x81 0x02 gives
		/// 258 bytes read from offset+2.
		/// </summary>
		internal static string OrderProcess(int offset)
		{
            int length = 0;
			if ((addressDisposed[offset] & 0x80) == 0)
			{
				length = addressDisposed[offset];
				offset++;
			}
			else if ((addressDisposed[offset] & 0x40) == 0)
			{
				length = (addressDisposed[offset] & ~0x80) << 8;
				length = length | addressDisposed[offset + 1];
				offset += 2;
			}
			else
			{                
				length = (addressDisposed[offset] & ~0xc0) << 24;
				length = length | addressDisposed[offset + 1] << 16;
				length = length | addressDisposed[offset + 2] << 8;
				length = length | addressDisposed[offset + 3];

				offset += 4;
			} 
			if (length < 1)
			{ 
				return string.Empty;
			}   
			string text	=Encoding.Unicode.GetString(addressDisposed, offset, length);
			return string.Intern(text);
		}
	}
}
