/*
 * Loads an embedded resource once into a byte table and returns interned strings read from
 * length-prefixed UTF-16 runs in it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class StringTable
	{
		internal static readonly byte[] data;
		
		static StringTable()
		{
			if (data == null)
			{
				
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				// The resource stream is passed through ContextStack.SavePane, and the result is
				// kept as the table.
				data = ContextStack.SavePane(0x61, resourceStream);
			}
		}
        
		internal static string GetString(int offset)
		{
			int size = 0;

			// The first byte sets the prefix size: a clear top bit gives a 7-bit length in one
			// byte, bits 10 give 14 bits over two bytes (0x85 0x02 is 1282), and bits 11 give 30
			// bits over four.
			if ((StringTable.data[offset] & 0x80) == 0)
			{
				size = (int)StringTable.data[offset];
				offset += 1;
			}
			else if ((StringTable.data[offset] & 0x40) == 0)
			{
				size = (int)(StringTable.data[offset] & ~0x80) << 8;
				size = size | (int)(StringTable.data[offset + 1]);
				offset += 2;
			}
			else
			{
				size = (int)(StringTable.data[offset] & ~0xC0) << 24;
				size = size | (int)(StringTable.data[offset + 1]) << 16;
				size = size | (int)(StringTable.data[offset + 2]) << 8;
				size = size | (int)(StringTable.data[offset + 3]);
				offset += 4;
			}

			if (size < 1)
			{
				return String.Empty;
			}

			string result;
			
			// size counts bytes, not characters.
			result = Encoding.Unicode.GetString(StringTable.data, offset, size);
			return String.Intern(result);
		}
	}
}
