/*
 * Turns a JPEG into a PDF image stream whose compressed bytes are kept unchanged and marked for
 * DCTDecode. LoadImage builds a fresh PdfCosStream, copies or adopts the source bytes, and runs
 * GroupContext over them to read the header. From that header it fills the Decode array,
 * orientation, Width, Height, bits per component and colour space. IsJpegStream is a separate
 * signature test that leaves the stream where it found it.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{    
    public class PdfJpegImage : PdfImage
    {
        /// <summary>
        /// The file is opened with FileShare.Read, so other readers are allowed. It is closed as
        /// soon as LoadImage returns, which is fine because a FileStream is never a PdfBlockStream
        /// and so its bytes are copied.
        /// </summary>
        public PdfJpegImage(string fileName)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.LoadImage(fileStream);
            }
        }

        public PdfJpegImage(Stream stream)
        {
            this.LoadImage(stream);
        }

        private void LoadImage(Stream stream)
        {
            this.ReplaceFile = new PdfCosStream();
            this.ReplaceFile[PdfNames.Subtype] = PdfNames.Image;

            // A PdfBlockStream is used as the image data directly, so the caller's stream becomes
            // the image's content and must not be closed or reused afterwards.
            var blockStream = stream as PdfBlockStream;
            if (blockStream != null)
            {
                this.ReplaceFile.InternalStream = blockStream;
            }
            else
            {
                // Any other stream is copied into a new PdfBlockStream in 64 KiB chunks until Read
                // returns 0.
                byte[] readBuffer = new byte[65536];

                this.ReplaceFile.InternalStream = new PdfBlockStream();

                for (var bytesCount = stream.Read(readBuffer, 0, readBuffer.Length); bytesCount > 0; bytesCount = stream.Read(readBuffer, 0, readBuffer.Length))
                {
                    this.ReplaceFile.InternalStream.Write(readBuffer, 0, bytesCount);
                }

                // The copy leaves the position at the end, so it is rewound for the decoder below,
                // which reads from the current position.
                this.ReplaceFile.InternalStream.Position = 0;
            }

            // The JPEG bytes are stored as they are, so the stream is tagged with the JPEG filter
            // instead of being decoded to pixels.
            this.ReplaceFile[PdfNames.Filter] = PdfNames.DCTDecode;

            GroupContext jpegDecoder = new GroupContext(this.ReplaceFile.InternalStream);

            // A header that GroupContext cannot parse stops construction with JpegDecodeException.
            if (!jpegDecoder.BuildActivator())
            {
                throw new JpegDecodeException(MemoryInfo.BatchBuildMethod(75548));
            }

            // Each component gets a Decode pair of [0 1]. The pair becomes [1 0] only when
            // CloneView is set and there are four components.
            int defaultValue = 0;
            int maxValue = 1;

            if (jpegDecoder.CloneView)
            {
                if (jpegDecoder.UncheckPane == 4)
                {
                    defaultValue = 1;
                    maxValue = 0;
                }
            }

            PdfCosArray decodeArray = new PdfCosArray();

            // One pair is added per component. Three components give [0 1 0 1 0 1], and four
            // components with CloneView set give [1 0 1 0 1 0 1 0].
            for (int i = 0; i < jpegDecoder.UncheckPane; i++)
            {
                decodeArray.Add(new PdfCosNumber(defaultValue));
                decodeArray.Add(new PdfCosNumber(maxValue));
            }

            this.ReplaceFile[PdfNames.Decode] = decodeArray;

            // The Width and Height setters reject values of zero or less, so a header reporting a
            // zero dimension throws ArgumentOutOfRangeException here.
            this.Orientation = (PdfImageOrientation)jpegDecoder.DeleteDialog;
            this.Width = jpegDecoder.OrderTeltanex;
            this.Height = jpegDecoder.SavePackage;
            this.ReplaceFile[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // Only 1, 3 and 4 components pick a colour space; any other count leaves ColorSpace as
            // it was.
            switch (jpegDecoder.UncheckPane)
            {
                case 1:
                    this.ColorSpace = PdfGrayColorSpace.Instance;
                    break;
                case 3:
                    this.ColorSpace = PdfRgbColorSpace.Instance;
                    break;
                case 4:
                    this.ColorSpace = PdfCmykColorSpace.Instance;
                    break;
            }
        }

        /// <summary>
        /// The getter reads back through AddQueue with 0 as its second argument. The setter stores
        /// a positive value under PdfNames.Width.
        /// </summary>
        public override int Width
        {
            get
            {
                return this.ReplaceFile.AddQueue(MemoryInfo.BatchBuildMethod(24812), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(13624), MemoryInfo.BatchBuildMethod(75285));
                }
                this.ReplaceFile[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get
            {
                return this.ReplaceFile.AddQueue(MemoryInfo.BatchBuildMethod(24825), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(13635), MemoryInfo.BatchBuildMethod(75372));
                }
                this.ReplaceFile[PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// The stream must be seekable. It reads ten bytes and then steps back ten from the current
        /// position, so the caller's position is restored after the test.
        /// </summary>
        internal static bool IsJpegStream(Stream stream)
        {
            byte[] bytes = new byte[10];
            stream.Read(bytes, 0, bytes.Length);
            stream.Seek(-bytes.Length, SeekOrigin.Current);

            // The bytes must match one of two fixed ten-byte patterns. The second pattern ignores
            // bytes 4 and 5, so those may hold any value.
            return ((bytes[0] == 0xff) && (bytes[1] == 0xd8) && (bytes[2] == 0xff) && (bytes[3] == 0xe0) && (bytes[4] == 0x00) && (bytes[5] == 0x10) && (bytes[6] == 0x4a) && (bytes[7] == 0x46) && (bytes[8] == 0x49) && (bytes[9] == 0x46))
            || ((bytes[0] == 0xff) && (bytes[1] == 0xd8) && (bytes[2] == 0xff) && (bytes[3] == 0xe1) && (bytes[6] == 0x45) && (bytes[7] == 0x78) && (bytes[8] == 0x69) && (bytes[9] == 0x66));
        }
    }
}
