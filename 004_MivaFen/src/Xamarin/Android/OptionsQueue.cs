/*
 * Strips the framing from a stream made of three marked segments. It returns their bodies joined
 * in one PdfBlockStream, along with the declared length of each segment.
 */
namespace MivaFen.Xamarin.Android
{
    using System;
    using System.IO;
    using Core;

    internal class OptionsQueue
    {
        public OptionsQueue() { }

        /// <summary>
        /// Each segment starts with byte 128, then a type byte expected to be 1, 2 and 1 in turn,
        /// then a four-byte length. A mismatch throws an exception naming the segment index.
        /// Reading starts at the current position, but the stream's total length is used.
        /// </summary>
        internal static PdfBlockStream PublishDevice(Stream stream, out int[] segmentLengths)
        {
            int streamLength = (int)stream.Length;

            int segmentLength = 0;

            PdfBlockStream output = new PdfBlockStream();

            segmentLengths = new int[3];

            byte[] segmentTypes = new byte[] { 1, 2, 1 };

            for (int segment = 0; segment < 3; segment++)
            {
                if (stream.ReadByte() != 128)
                {
                    throw new Exception(TemplateToken.ListMethod(69745) + segment.ToString() + TemplateToken.ListMethod(69762));
                }

                if (stream.ReadByte() != segmentTypes[segment])
                {
                    throw new Exception(TemplateToken.ListMethod(69745) + segment.ToString() + TemplateToken.ListMethod(69835));
                }

                // The length is little-endian: bytes 16, 39, 0, 0 give 16 + 39·256 = 10000.
                segmentLength = stream.ReadByte();

                segmentLength += stream.ReadByte() << 8;

                segmentLength += stream.ReadByte() << 16;

                segmentLength += stream.ReadByte() << 24;

                segmentLengths[segment] = segmentLength;

                int readLength = segmentLength;

                // The third body takes everything left after the three six-byte headers and the
                // first two bodies (18 + L0 + L1 bytes). Its declared length is ignored here but
                // still reported in segmentLengths[2].
                if (segment == 2)
                {
                    readLength = streamLength - 18 - segmentLengths[0] - segmentLengths[1];
                }

                // Negative lengths, or lengths longer than the bytes remaining, raise
                // EndOfStreamException.
                if (readLength < 0 || readLength > stream.Length - stream.Position)
                {
                    throw new EndOfStreamException();
                }

                byte[] buffer = new byte[readLength];

                stream.Read(buffer, 0, buffer.Length);

                output.Write(buffer, 0, readLength);
            }

            return output;
        }
    }
}
