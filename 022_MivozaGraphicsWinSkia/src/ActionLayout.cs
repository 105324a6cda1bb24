/*
 * Reads an embedded manifest resource once in the static constructor and decodes it through
 * StreamFactory.Decode into a shared byte table. ConnectConfig then reads length-prefixed UTF-16
 * strings from that table by offset and interns them.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Skia
{
	internal class ActionLayout
	{
		internal static readonly byte[] stringTable;

		static ActionLayout()
		{
			if (stringTable == null)
			{
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				stringTable = StreamFactory.Decode(97L, resource);
			}
		}

		public ActionLayout()
		{
		}

		internal static string ConnectConfig(int offset)
		{
			int length = 0;
			// When the high bit is clear, the byte itself is the length, from 0 to 127.
			if ((stringTable[offset] & 128) == 0)
			{
				length = stringTable[offset];
				offset++;
			}
			else if ((stringTable[offset] & 64) == 0)
			{
				// When the top bits are 10, clearing bit 7 leaves a 14-bit length over two bytes,
				// so 0x81 0x02 gives 0x102, which is 258 bytes or 129 UTF-16 characters.
				length = ((stringTable[offset] & -129) << 8);
				length |= stringTable[offset + 1];
				offset += 2;
			}
			else
			{
				// When the top bits are 11, both are cleared and four bytes give a 30-bit length.
				length = ((stringTable[offset] & -193) << 24);
				length |= (stringTable[offset + 1] << 16);
				length |= (stringTable[offset + 2] << 8);
				length |= stringTable[offset + 3];
				offset += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			string text = Encoding.Unicode.GetString(stringTable, offset, length);
			return string.Intern(text);
		}
	}
}
