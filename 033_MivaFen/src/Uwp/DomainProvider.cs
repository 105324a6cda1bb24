/*
 * Copies the three sections of a PFB font stream into a PdfBlockStream, checking each section's
 * header and leaving the headers out of the output. It also reports the length each header
 * declares.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    internal class DomainProvider
    {
        public DomainProvider()
        {
        }

        /// <summary>
        /// Reads the three sections of a PFB font stream into a block stream and returns the section lengths
        /// </summary>
        internal static PdfBlockStream ChangePage(System.IO.Stream input, out int[] sectionLengthsl)
        {
            // Casts the stream length to int, so inputs over int.MaxValue bytes are not supported.
            int streamLength = (int)input.Length;
            int sectionLength = 0;
            PdfBlockStream pdfFontFileOutputStream = new PdfBlockStream();
            sectionLengthsl = new int[3];
            // Expected section types in order: 1 marks an ASCII section and 2 a binary section,
            // giving ASCII, binary, ASCII.
            byte[] presentSectionTypes = new byte[3] { 1, 2, 1 };

            for (int i = 0; i < 3; i++)
            {
                // reads PFB section marker
                if (input.ReadByte() != 128)
                {
                    throw new Exception("Section " + i.ToString() + " identifier is invalid in PDF stream");
                }

                // verify the marker type
                if (input.ReadByte() != presentSectionTypes[i])
                {
                    throw new Exception("Section " + i.ToString() + " type is invalid in PFB stream");
                }

                // Builds the declared length from four little-endian bytes; for example 0x10,
                // 0x02, 0x00, 0x00 gives 0x0210 = 528.
                sectionLength = input.ReadByte();
                sectionLength = sectionLength + (input.ReadByte() << 8);
                sectionLength = sectionLength + (input.ReadByte() << 16);
                sectionLength = sectionLength + (input.ReadByte() << 24);

                sectionLengthsl[i] = sectionLength;
                int lengthToRead = sectionLength;

                if (i == 2)
                {
                    // The last section's declared length is recorded but not used for reading; all
                    // remaining bytes are taken instead. The 18 is three 6-byte headers (marker,
                    // type, four length bytes), so a 1000-byte stream with sections of 300 and 500
                    // reads 182 bytes here.
                    lengthToRead = streamLength - 18 - sectionLengthsl[0] - sectionLengthsl[1];
                }

                // Rejects a negative length or one that would run past the end of the stream.
                if (lengthToRead < 0 || lengthToRead > streamLength - input.Position)
                {
                    throw new Exception("Section " + i.ToString() + " length is invalid in PFB stream");
                }

                byte[] newBytes = new byte[lengthToRead];

                input.Read(newBytes, 0, newBytes.Length);

                pdfFontFileOutputStream.Write(newBytes, 0, lengthToRead);
            }

            return pdfFontFileOutputStream;
        }
    }
}
