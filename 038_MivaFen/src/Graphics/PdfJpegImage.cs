/*
 * Builds a PDF image object from JPEG data, which is stored unchanged under the DCTDecode filter.
 * LoadImage puts the bytes in an in-memory block stream and asks a DatabaseSerializer to parse the
 * header. From the parsed header it fills the Decode array, orientation, size, bit depth and color
 * space. Width and Height keep their values in the template dictionary and reject non-positive
 * sizes, so a header with a zero dimension makes loading fail. TestStub is a static check that
 * recognises JFIF and Exif headers and leaves the stream position unchanged.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using System.IO;
using System.Drawing;
using MivaFen.Xamarin.Mac;
using CoreGraphics;

namespace MivaFen.Graphics
{
	public class PdfJpegImage : PdfImage
	{
		public PdfJpegImage(string fileName)
		{
            // Opened read-only and closed after loading, since LoadImage has copied or adopted the
            // bytes by then.
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
			try
			{
				this.LoadImage(fs);
			}
			finally
			{
				if(fs != null)
				{
					((IDisposable)fs).Dispose();
				}
			}
		}

		public PdfJpegImage(Stream stream)
		{
			this.LoadImage(stream);
        }

        private void LoadImage(Stream stream)
        {
            this.BatchBuildTemplate = new PdfCosStream();
            this.BatchBuildTemplate[PdfNames.Subtype] = PdfNames.Image;

            PdfBlockStream blockStream = stream as PdfBlockStream;
            if(blockStream != null)
            {
                // A PdfBlockStream is adopted as is rather than copied, so the image shares that
                // object with the caller.
                this.BatchBuildTemplate.InternalStream = blockStream;
            }
            else
            {
                // Any other stream is copied in 64 KiB chunks from its current position to its
                // end, then rewound.
                byte[] buffer = new byte[65536];
                this.BatchBuildTemplate.InternalStream = new PdfBlockStream();
                int bytesReaded = stream.Read(buffer, 0, buffer.Length);
                while(bytesReaded > 0)
                {
                    this.BatchBuildTemplate.InternalStream.Write(buffer, 0, bytesReaded);
                    bytesReaded = stream.Read(buffer, 0, buffer.Length);
                }
                this.BatchBuildTemplate.InternalStream.Position = 0;
            }

			this.BatchBuildTemplate[PdfNames.Filter] = PdfNames.DCTDecode;
			DatabaseSerializer jpegHandler = new DatabaseSerializer(this.BatchBuildTemplate.InternalStream);
			// A failed header parse stops construction with JpegDecodeException.
			if(!jpegHandler.EditActivator())
                throw new JpegDecodeException(FileCollection.DetachQueue(71487));

			int jpegMin = 0;
			int jpegMax = 1;

			// Decode pairs default to 0,1 per component and become 1,0, inverting each channel,
			// only when DetachConnection is set and there are four components. Example: four
			// components with the flag give [1 0 1 0 1 0 1 0]; three components give [0 1 0 1 0
			// 1].
			if(jpegHandler.DetachConnection)
			{
				if(jpegHandler.AttachTreeNode == 4)
				{
					jpegMin = 1;
					jpegMax = 0;
				}
			}

			PdfCosArray decodeArray = new PdfCosArray();
			for(int i = 0; i < jpegHandler.AttachTreeNode; i++)
			{
				decodeArray.Add(new PdfCosNumber(jpegMin));
				decodeArray.Add(new PdfCosNumber(jpegMax));
            }

            this.BatchBuildTemplate[PdfNames.Decode] = decodeArray;

			this.Orientation = (PdfImageOrientation)jpegHandler.DeployActivity;
			// Goes through the setters, so a zero or negative dimension from the header throws
			// ArgumentOutOfRangeException.
			this.Width = jpegHandler.Allocate;
			this.Height = jpegHandler.DisconnectSymbol;
			this.BatchBuildTemplate[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			// Component counts other than 1, 3 or 4 leave ColorSpace unchanged.
			switch(jpegHandler.AttachTreeNode)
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

        public override int Width
        {
            get
            {
                return this.BatchBuildTemplate.OrderStub(FileCollection.DetachQueue(25679), 0);
            }
            set
            {
                if(value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(13075), FileCollection.DetachQueue(71224));
                }
                this.BatchBuildTemplate[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get
            {
                return this.BatchBuildTemplate.OrderStub(FileCollection.DetachQueue(25692), 0);
            }
            set
            {
                if(value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(13086), FileCollection.DetachQueue(71311));
                }
                this.BatchBuildTemplate[PdfNames.Height] = new PdfCosNumber(value);
			}
		}

        /// <summary>
        /// Detects JPEG stream by examining of APP0 marker segment presence in the beginning of the stream.
        /// </summary>
        /// <param name="stream">Stream to be examined.</param>
        /// <returns>Whether stream is JPEG stream.</returns>
        internal static bool TestStub(Stream stream)
        {
            byte[] bytesApp0Header = new byte[10];
            // Seeking back by the count actually read restores the position even when fewer than
            // ten bytes were available.
            int bytesRead = stream.Read(bytesApp0Header, 0, bytesApp0Header.Length);
            stream.Seek(-bytesRead, SeekOrigin.Current);

			// Two headers are accepted: start of image followed by a JFIF APP0 segment of length
			// 16, or start of image followed by an APP1 Exif segment, whose length bytes 4 and 5
			// are not checked. A stream shorter than ten bytes fails both tests, because unread
			// buffer bytes stay zero and byte 9 must be nonzero.
			return (
				bytesApp0Header[0] == 0xff && // start
				bytesApp0Header[1] == 0xd8 && // soi

				bytesApp0Header[2] == 0xff && // marker
				bytesApp0Header[3] == 0xe0 && // jfif marker
				bytesApp0Header[4] == 0x00 && // jfif length
				bytesApp0Header[5] == 0x10 && // jfif length
				bytesApp0Header[6] == 0x4a && // j
				bytesApp0Header[7] == 0x46 && // f
				bytesApp0Header[8] == 0x49 && // i
				bytesApp0Header[9] == 0x46	  // f
				) ||
                (
                bytesApp0Header[0] == 0xff && // start
                bytesApp0Header[1] == 0xd8 && // soi

                bytesApp0Header[2] == 0xff && // marker
                bytesApp0Header[3] == 0xe1 && // jpeg-exif marker
                bytesApp0Header[6] == 0x45 && // e
                bytesApp0Header[7] == 0x78 && // x
                bytesApp0Header[8] == 0x69 && // i
                bytesApp0Header[9] == 0x66    // f
                );
		}
	}
}
