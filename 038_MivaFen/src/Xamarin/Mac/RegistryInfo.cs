/*
 * Decodes an encoded image on macOS and writes its pixel rows into a PDF stream, keeping some
 * entries from the matching PDF image dictionary. The constructor reads the ColorSpace, Height and
 * DecodeParms ColorTransform entries into fields. ConvertImage decodes through AppKit's NSImage,
 * reads the CGImage's pixel data one stored row at a time and writes each row to a PdfStream. Rows
 * are either packed (one byte per pixel for 8-bit images, otherwise the first three of every four
 * bytes) or, when WriteRawData is set, copied whole. The Stream-only overload allocates a
 * PdfBlockStream as the target and returns it.
 */
using System;
using System.IO;
using AppKit;
using CoreGraphics;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    class RegistryInfo
    {

        private PdfCosDictionary m_dictionary;

        private bool m_cmyk;
        private int m_height;
        private int m_colorTransform;

        internal bool WriteRawData { get; set; }

        internal RegistryInfo(PdfCosDictionary dictionary)
        {
            m_dictionary = dictionary;

            // ColorTransform stays -1 when there is no dictionary or when its DecodeParms entry is
            // not a dictionary.
            m_colorTransform = -1;

            if (m_dictionary != null)
            {
                string type = dictionary.UpdateSolution(PdfNames.Type, "");
                m_cmyk = this.IsCmyk(m_dictionary);
                m_height = m_dictionary.AddPlugin(PdfNames.Height, -1);

                PdfCosDictionary decodeParms = m_dictionary[PdfNames.DecodeParms] as PdfCosDictionary;
                if (decodeParms != null)
                {
                    m_colorTransform = decodeParms.AddPlugin(PdfNames.ColorTransform, -1);
                }
            }
        }

        internal PdfStream ConvertImage(Stream stream, bool ligatures, bool preserveStream)
        {
            PdfBlockStream blockStream = new PdfBlockStream();
            this.ConvertImage(stream, blockStream, ligatures, preserveStream);
            return blockStream;
        }

        internal void ConvertImage(Stream stream, PdfStream dictionary, bool ligatures, bool direction)
        {
            NSImage image = NSImage.FromStream(stream);
            var cgImage = image.CGImage;
            var cgImageProvider = cgImage.DataProvider;
            var imageStream = cgImageProvider.CopyData();
            var imageDataStream = imageStream.AsStream();

            // The buffer holds one full stored row, so each Read call consumes BytesPerRow bytes
            // even when fewer are written.
            byte[] buffer = new byte[cgImage.BytesPerRow];
            int checkingRows = (int)cgImage.Height;
            int checkingColumns = (int)cgImage.Width;
            if (!WriteRawData)
            {
                // Rows with 8 bits per pixel are copied without their padding.
                if (cgImage.BitsPerPixel == 8)
                {
                    for (int rowIndex = 0; rowIndex < checkingRows; rowIndex++)
                    {
                        int wasRead = imageDataStream.Read(buffer, 0, buffer.Length);
                        dictionary.Write(buffer, 0, checkingColumns);
                    }
                }
                else
                {
                    for (int rowIndex = 0; rowIndex < checkingRows; rowIndex++)
                    {
                        int wasRead = imageDataStream.Read(buffer, 0, buffer.Length);

                        // Packs 4-byte pixels into 3 bytes in place, dropping each pixel's fourth
                        // byte. Column 0 already sits at bytes 0-2, so the loop starts at 1.
                        // Working upward is sound because the target bytes 3c..3c+2 always lie
                        // below the next source, 4(c+1). Example, width 2: R0 G0 B0 X0 R1 G1 B1 X1
                        // becomes R0 G0 B0 R1 G1 B1, and 6 bytes are written.
                        for (int columnIndex = 1; columnIndex < checkingColumns; columnIndex++)
                        {
                            buffer[3 * columnIndex] = buffer[4 * columnIndex];
                            buffer[3 * columnIndex + 1] = buffer[4 * columnIndex + 1];
                            buffer[3 * columnIndex + 2] = buffer[4 * columnIndex + 2];
                        }

                        dictionary.Write(buffer, 0, checkingColumns * 3);
                    }
                }
            }
            else
            {
                for (int rowIndex = 0; rowIndex < checkingRows; rowIndex++)
                {
                    int wasRead = imageDataStream.Read(buffer, 0, buffer.Length);
                    // Raw mode writes every byte of each stored row, without repacking or
                    // trimming.
                    dictionary.Write(buffer, 0, buffer.Length);
                }
            }

            // The managed stream is released first, then the copied data, the CGImage and the
            // NSImage it came from.
            imageDataStream.Dispose();
            imageStream.Dispose();
            cgImage.Dispose();
            image.Dispose();
        }

        /// <summary>
        /// Returns true for a DeviceCMYK or CMYK name, or for an Indexed array whose second element
        /// is a stream with an N entry of 4. Any other shape, including a missing ColorSpace, gives
        /// false.
        /// </summary>
        private bool IsCmyk(PdfCosDictionary dictionary)
        {
            bool cmyk = false;

            PdfCosName colorSpaceName = dictionary[PdfNames.ColorSpace] as PdfCosName;
            if (colorSpaceName != null)
            {
                cmyk = (colorSpaceName.Value == "DeviceCMYK" || colorSpaceName.Value == "CMYK");
            }
            else
            {
                PdfCosArray colorSpaceArray = dictionary[PdfNames.ColorSpace] as PdfCosArray;
                if (colorSpaceArray != null)
                {
                    if (colorSpaceArray.Length > 0)
                    {
                        colorSpaceName = colorSpaceArray[0] as PdfCosName;

                        if (colorSpaceName != null)
                        {
                            if (colorSpaceName.Value == "Indexed")
                            {
                                PdfCosStream paletteStream = colorSpaceArray[1] as PdfCosStream;
                                if (paletteStream != null)
                                {
                                    cmyk = paletteStream.AddPlugin(PdfNames.N, 0) == 4;
                                }
                            }
                        }
                    }
                }
            }

            return cmyk;
        }
    }
}
