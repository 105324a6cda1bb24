/*
 * Stream and error helpers shared by the GIF block readers. They read exact byte counts,
 * length-prefixed sub-block chains and RGB color tables, and build the AspectInfo exceptions that
 * the readers throw for truncated data, unknown labels and bad block sizes.
 */
using System;
using System.IO;
using System.Text;

namespace MivaFen.View.Wpf
{
    static class IconDesigner
    {
        /// <summary>
        /// Reads exactly length bytes and decodes them as ASCII; throws if the stream ends first.
        /// </summary>
        public static string DisableSolution(Stream stream, int length)
        {
            byte[] buffer = new byte[length];
            stream.UnregisterBitmap(buffer, 0, length);
            return System.Text.Encoding.ASCII.GetString(buffer);
        }

        /// <summary>
        /// Reads sub-blocks, each one a length byte and that many bytes, until a zero length byte
        /// or end of stream. For bytes 3,a,b,c,0 it returns [a,b,c]. With skipData the bytes are
        /// still read to advance the stream but discarded, and null is returned; using on a null
        /// store is permitted.
        /// </summary>
        public static byte[] EnableMenuItem(Stream stream, bool skipData)
		{
			MemoryStream store = skipData ? null : new MemoryStream();
			using (store)
			{
				int length;
				while ((length = stream.ReadByte()) > 0)
				{
					byte[] buffer = new byte[length];
					stream.UnregisterBitmap(buffer, 0, length);
					store?.Write(buffer, 0, length);
				}
				if (store != null)
				{
					return store.ToArray();
				}
				return null;
			}
		}

        /// <summary>
        /// Reads count three-byte entries in red, green, blue order in one call; a count of 0
        /// yields an empty array.
        /// </summary>
        public static ViewInfo[] CloseAssistant(Stream stream, int count)
		{
			int length = 3 * count;
			byte[] buffer = new byte[length];

			stream.UnregisterBitmap(buffer, 0, length);
            ViewInfo[] colors = new ViewInfo[count];

			for (int i = 0; i < count; i++)
			{
				byte red = buffer[3 * i];

				byte green = buffer[3 * i + 1];

				byte blue = buffer[3 * i + 2];

				colors[i] = new ViewInfo(red, green, blue);
			}

			return colors;
		}

        public static bool LoadImage(ToolboxStream extension)
		{
			return extension.ApplicationIdentifier == PaneStream.EnableMenuItem(7683) && System.Text.Encoding.ASCII.GetString(extension.AuthenticationCode) == PaneStream.EnableMenuItem(7700);
		}

        /// <summary>
        /// Returns the 16-bit value in bytes 1 and 2 of Data, converted in machine byte order, or 1
        /// when Data has fewer than three bytes.
        /// </summary>
        public static ushort ResolveNode(ToolboxStream extension)
		{
			if (extension.Data.Length >= 3)
			{
				return BitConverter.ToUInt16(extension.Data, 1);
			}
			return 1;
		}

        public static Exception ProcessReference() { return new AspectInfo(PaneStream.EnableMenuItem(7707)); }

        /// <summary>
        /// The id is appended after formatting with a format string from PaneStream.
        /// </summary>
        public static Exception RebuildStore(int blockId) { return new AspectInfo(PaneStream.EnableMenuItem(7818) + blockId.ToString(PaneStream.EnableMenuItem(7863))); }

        public static Exception ExtractReference(int label) { return new AspectInfo(PaneStream.EnableMenuItem(7868) + label.ToString(PaneStream.EnableMenuItem(7863))); }

        public static Exception ProcessMemory(string blockName, int expected, int actual) { return new AspectInfo(string.Format(PaneStream.EnableMenuItem(7921), blockName, expected, actual)); }

        public static Exception EnableQueue(string value) { return new AspectInfo(PaneStream.EnableMenuItem(8028) + value); }

        public static Exception FormatAssistant(string value) { return new AspectInfo(PaneStream.EnableMenuItem(8077) + value); }

        /// <summary>
        /// Stream.Read can return fewer bytes than asked for, so this loops until count bytes have
        /// arrived and throws the truncation exception when a read returns nothing.
        /// </summary>
        public static void UnregisterBitmap(this Stream stream, byte[] buffer, int offset, int count)
        {
            int total = 0;
            while (total < count)
            {
                int read = stream.Read(buffer, offset + total, count - total);
                if (read <= 0)
                {
                    throw ProcessReference();
                }
                total += read;
            }
        }
	}
}
