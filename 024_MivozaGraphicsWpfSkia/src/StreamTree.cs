/*
 * Loads a resource from the executing assembly once, unpacks it into a shared byte table, and
 * reads length-prefixed UTF-16 strings out of that table by offset.
 */
using System;
using System.Text;

namespace Mivoza.Graphics.Wpf.Skia
{
	/// <summary>
	/// This is internal class that is required for proper operation of Mivoza product.
	/// </summary>
	internal class StreamTree
	{
		/// <summary>
		/// Filled once, on first use of the class; TextFileContext.UncheckBookmark skips the
		/// resource's header and may decrypt and inflate the rest.
		/// </summary>
		internal static readonly byte[] dataPosition = TextFileContext.UncheckBookmark(97, System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("WGZpbml1bS5HcmFwaGljcy5XcGYuU2tpYSQ="))));

		internal static string CloseTeltanex(int dataPosition)
		{
			var readBookmark = 0;
			// The length prefix takes one byte when the top bit is clear, covering 0 to 127; e.g.
			// 0x05 gives 5 bytes.
			if ((StreamTree.dataPosition[dataPosition] & (byte)0x80) == 0)
			{
				readBookmark = StreamTree.dataPosition[dataPosition];
				dataPosition += 1;
			}
			else if ((StreamTree.dataPosition[dataPosition] & (byte)0x40) == 0)
			{
				// Top bits 10: a 14-bit length over two bytes, e.g. 0x81 0x02 gives (1 << 8) | 2 =
				// 258.
				readBookmark = (StreamTree.dataPosition[dataPosition] & ~(byte)0x80) << 8;
				readBookmark |= StreamTree.dataPosition[dataPosition + 1];
				dataPosition += 2;
			}
			else
			{
				// Top bits 11: the remaining 30 bits over four bytes form the length.
				readBookmark = (StreamTree.dataPosition[dataPosition] & ~(byte)0xC0) << 24;
				readBookmark |= StreamTree.dataPosition[dataPosition + 1] << 16;
				readBookmark |= StreamTree.dataPosition[dataPosition + 2] << 8;
				readBookmark |= StreamTree.dataPosition[dataPosition + 3];
				dataPosition += 4;
			}
			// A zero length yields an empty string without decoding anything.
			if (readBookmark < 1)
			{
				return string.Empty;
			}
			// The length counts bytes, not characters, because Encoding.Unicode decodes UTF-16LE;
			// interning makes equal results share one instance.
			var retval = Encoding.Unicode.GetString(StreamTree.dataPosition, dataPosition, readBookmark);
			return string.Intern(retval);
		}
	}
}
