/*
 * Loads a manifest resource once, in the static constructor, and decodes it through IconService
 * into a byte table. OrderCondition reads one length-prefixed UTF-16 string from that table at a
 * given byte offset.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.View.Win
{
	internal class TextFileQueue
	{
		static TextFileQueue()
		{
			if (outputAvailable == null)
			{
				// The resource name is kept Base64-encoded and turned into text as UTF-8 before
				// the lookup.
				string toInflate = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
				byte[] aCharArray = Convert.FromBase64String(toInflate);
				toInflate = System.Text.Encoding.UTF8.GetString(aCharArray, 0, aCharArray.Length);

				System.IO.Stream inputStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(toInflate);

				outputAvailable = IconService.ReduceProcess(97L, inputStream);
			}
		}


		/// <summary>
		/// Reads a length prefix at the index. With the high bit clear it is one byte. With 10 as
		/// the top bits it is 14 bits over two bytes. With 11 it is 30 bits over four bytes. For
		/// example, 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 = 258. The count is in bytes and
		/// decoded as UTF-16, so 258 bytes are 129 characters.
		/// </summary>
		internal static string OrderCondition(int index)
		{
			int count = 0;

			if ((TextFileQueue.outputAvailable[index] & 0x80) == 0)
			{
				count = TextFileQueue.outputAvailable[index];
				index++;
			}
			else if ((TextFileQueue.outputAvailable[index] & 0x40) == 0)
			{
				count = ((TextFileQueue.outputAvailable[index] & ~0x80) << 8);
				count |= TextFileQueue.outputAvailable[index + 1];
				index += 2;
			}
			else
			{
				count = ((TextFileQueue.outputAvailable[index] & ~0xC0) << 24);
				count |= TextFileQueue.outputAvailable[index + 1] << 16;
				count |= TextFileQueue.outputAvailable[index + 2] << 8;
				count |= TextFileQueue.outputAvailable[index + 3];
				index += 4;
			}

			// A zero length returns an empty string without reading further.
			if (count < 1)
				return String.Empty;

			var result = Encoding.Unicode.GetString(TextFileQueue.outputAvailable, index, count);

			// The string is interned, so repeated lookups share one instance.
			return String.Intern(result); 
		}

		internal static readonly byte[] outputAvailable;
	}
}
