/*
 * Low-level helpers for reading GIF data from a stream, plus factories that build ContextTree
 * exceptions from ReferenceList messages. The factories return the exception rather than throwing
 * it, so callers write "throw TemplateCollection.X(...)". Every fixed-length read goes through the
 * SelectGroup extension, which reads exactly the requested byte count.
 */
#region

using System;
using System.IO;
using System.Linq;

#endregion

namespace MivaFen.View.Wpf
{
    internal static class TemplateCollection
    {
        public static string OrderMemory(Stream stream, int length)
        {
            // Reads exactly length bytes and decodes them as ASCII; a stream that ends early
            // raises EndOfStreamException.
            var co_section = new byte[length];
            stream.SelectGroup(co_section, 0, length);
            return System.Text.Encoding.ASCII.GetString(co_section);
        }

        /// <summary>
        /// Reads data sub-blocks, each a length byte followed by that many bytes, until a zero
        /// length. The bytes 03 a b c 02 d e 00 give abcde. A -1 from ReadByte at end of stream
        /// also ends the loop. When discard is true the blocks are still read so the stream moves
        /// past them, but the result is null.
        /// </summary>
        public static byte[] ViewDomain(Stream stream, bool discard)
        {
            var qu_dataHolder = discard ? null : new MemoryStream();
            // A using block on a null variable is allowed in C# and disposes nothing.
            using (qu_dataHolder)
            {
                int qu_blockLength;
                while ((qu_blockLength = stream.ReadByte()) > 0)
                {
                    var qu_data = new byte[qu_blockLength];
                    stream.SelectGroup(qu_data, 0, qu_blockLength);
                    if (qu_dataHolder != null)
                    {
                        qu_dataHolder.Write(qu_data, 0, qu_blockLength);
                    }
                }
                return qu_dataHolder != null ? qu_dataHolder.ToArray() : null;
            }
        }

        public static VectorStream[] SearchTextFile(Stream stream, int colorCount)
        {
            // Each color table entry is three bytes in red, green, blue order, so 256 colors need
            // 768 bytes.
            int byteCount = 3 * colorCount;

            var atd_bytes = new byte[byteCount];
            stream.SelectGroup(atd_bytes, 0, byteCount);
            var dfd_colors = new VectorStream[colorCount];
            for (int color_index = 0; color_index < colorCount; color_index++)
            {
                byte red = atd_bytes[3 * color_index];
                byte green = atd_bytes[3 * color_index + 1];
                byte blue = atd_bytes[3 * color_index + 2];
                dfd_colors[color_index] = new VectorStream(red, green, blue);
            }
            return dfd_colors;
        }

        public static bool ExtractIcon(LineDictionary extension)
        {
            return extension.ApplicationIdentifier == ReferenceList.ViewDomain(8462) && System.Text.Encoding.ASCII.GetString(extension.AuthenticationCode) == ReferenceList.ViewDomain(8479);
        }

        public static ushort AddDatabase(LineDictionary extension)
        {
            // With fewer than three data bytes the result is 1. Otherwise it is the 16-bit value
            // at offset 1, read in the platform's byte order by BitConverter.
            return extension.Data.Length >= 3 ? BitConverter.ToUInt16(extension.Data, 1) : (ushort)1;
        }

        public static Exception ChangeGroup()
        {
            return new ContextTree(ReferenceList.ViewDomain(8486));
        }

        public static Exception CloneXmlFile(int value)
        {
            return new ContextTree(ReferenceList.ViewDomain(8597) + value.ToString(ReferenceList.ViewDomain(8642)));
        }

        public static Exception HideActivity(int value)
        {
            return new ContextTree(ReferenceList.ViewDomain(8647) + value.ToString(ReferenceList.ViewDomain(8642)));
        }

        public static Exception BatchBuildForm(string blockName, int expectedSize, int actualSize)
        {
            return new ContextTree(String.Format(ReferenceList.ViewDomain(8700), blockName, expectedSize, actualSize));
        }

        public static Exception Build(string message)
        {
            return new ContextTree(ReferenceList.ViewDomain(8807) + message);
        }

        public static Exception ExitView(string message)
        {
            return new ContextTree(ReferenceList.ViewDomain(8856) + message);
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than asked, so this loops until count bytes arrive. A
        /// return of zero or less means the stream ended and throws EndOfStreamException.
        /// </summary>
        public static void SelectGroup(this Stream stream, byte[] buffer, int offset, int count)
        {
            int it_totalBytesRead = 0;
            while (it_totalBytesRead < count)
            {
                int bytesRead = stream.Read(buffer, offset + it_totalBytesRead, count - it_totalBytesRead);
                if (bytesRead <= 0)
                {
                    throw new EndOfStreamException();
                }
                it_totalBytesRead += bytesRead;
            }
        }
    }
}
