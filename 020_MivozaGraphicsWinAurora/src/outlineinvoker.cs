/*
 * Loads an embedded resource into a static byte table once, then returns length-prefixed UTF-16
 * strings from it by offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class OutlineInvoker
	{
		internal static readonly byte[] valuesCount;

		static OutlineInvoker()
		{
			if (OutlineInvoker.valuesCount == null)
			{
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
				byte[] resourceNameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);

				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				OutlineInvoker.valuesCount = QueueSerializer.QuotePage(97L, resourceStream);
			}
		}

		/// <summary>
		/// The prefix gives a length in bytes. With the top bit clear it is one byte (0 to 127).
		/// With the top bits 10 it is 14 bits over two bytes, so 0x81 0x02 means 258. With 11 it is
		/// 30 bits over four bytes. Zero gives an empty string; any other length is decoded and
		/// interned.
		/// </summary>
		internal static string RebuildFunction(int offset)
		{
			int length = 0;

			if ((OutlineInvoker.valuesCount[offset] & 0x80) == 0)
			{
				length = OutlineInvoker.valuesCount[offset];
				offset++;
			}
			else if ((OutlineInvoker.valuesCount[offset] & 0x40) == 0)
			{
				length = (OutlineInvoker.valuesCount[offset] & ~0x80) << 8;
				length |= OutlineInvoker.valuesCount[offset + 1];
				offset += 2;
			}
			else
			{
				length = (OutlineInvoker.valuesCount[offset] & ~0xC0) << 24;
				length |= OutlineInvoker.valuesCount[offset + 1] << 16;
				length |= OutlineInvoker.valuesCount[offset + 2] << 8;
				length |= OutlineInvoker.valuesCount[offset + 3];
				offset += 4;
			}

			if (length < 1)
				return string.Empty;

			string text = Encoding.Unicode.GetString(OutlineInvoker.valuesCount, offset, length);
			return string.Intern(text);
		}
	}
}
