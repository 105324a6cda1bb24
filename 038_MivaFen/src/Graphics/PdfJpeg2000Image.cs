/*
 * Builds a PDF image object from JPEG 2000 data. The whole input is copied into an in-memory block
 * stream, which becomes the image's stream data under the JPXDecode filter. A probe of that data
 * then fills Width, Height, BitsPerComponent and ColorSpace. Both constructors only decide where
 * the bytes come from and then hand off to LoadImage. PrintActivity is a separate static test that
 * peeks at the first eight bytes and leaves the stream position where it was.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	public class PdfJpeg2000Image : PdfImage
	{
		public PdfJpeg2000Image(string fileName)
		{
			// The file is opened read-only and closed as soon as LoadImage returns, which is
			// possible because LoadImage copies every byte into memory.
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

        public PdfJpeg2000Image(Stream stream)
        {
            // Reads from the stream's current position to its end; the caller's stream is not
            // disposed here.
            this.LoadImage(stream);
        }

        private void LoadImage(Stream stream)
        {
            byte[] buffer = new byte[65536];
            // Unlike PdfJpegImage, no new template is created here; the existing
            // BatchBuildTemplate only gets a fresh in-memory stream.
            this.BatchBuildTemplate.InternalStream = new PdfBlockStream();
            int bytesReaded = stream.Read(buffer, 0, buffer.Length);
            while (bytesReaded > 0)
            {
                this.BatchBuildTemplate.InternalStream.Write(buffer, 0, bytesReaded);
                bytesReaded = stream.Read(buffer, 0, buffer.Length);
            }
            // Rewinds so the probe below reads from the first byte.
            this.BatchBuildTemplate.InternalStream.Position = 0;

            MemorySerializer jpxHandlerTemp = new MemorySerializer();
            int width = 0;
            int height = 0;
            int componentsCount = 3;
            // If JoinPlugin throws, the failure is swallowed and whatever width, height and
            // componentsCount then hold is used; they start as 0, 0 and 3.
            try
            {
                jpxHandlerTemp.JoinPlugin(this.BatchBuildTemplate.InternalStream, out width, out height, out componentsCount);
            }
            catch { }
            // Rewinds again so the stored data is later written out from its start.
            this.BatchBuildTemplate.InternalStream.Position = 0;

            this.BatchBuildTemplate[PdfNames.Filter] = PdfNames.JPXDecode;
            // Width and Height are written straight into the dictionary rather than through the
            // setters below, so a zero left by a failed probe is stored without an exception.
            this.BatchBuildTemplate[PdfNames.Width] = new PdfCosNumber(width);
            this.BatchBuildTemplate[PdfNames.Height] = new PdfCosNumber(height);
            this.BatchBuildTemplate[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // A component count other than 1, 3 or 4 leaves ColorSpace unset.
            switch (componentsCount)
            {
				case 1:
					this.BatchBuildTemplate[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case 3:
					this.BatchBuildTemplate[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case 4:
					this.BatchBuildTemplate[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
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
				// Zero and negative sizes throw ArgumentOutOfRangeException before anything is
				// stored.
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
        /// Detects JPEG2000 stream by examining of JP2 signature box presence in the beginning of the stream.
        /// </summary>
        /// <param name="stream">Stream to be examined.</param>
        /// <returns>Whether stream is JPEG2000 stream.</returns>
        internal static bool PrintActivity(Stream stream)
        {
            bool isJpeg2000 = false;
            // Only streams longer than eight bytes are examined, so a stream of exactly eight
            // bytes returns false; the stream must support Length and Seek.
            if (stream.Length > 8)
            {
                byte[] bytesHeader = new byte[8];
                stream.Read(bytesHeader, 0, 8);
                // Seeks back eight bytes so the caller's position is unchanged after the peek.
                long newPosition = stream.Seek(-8, SeekOrigin.Current);

                // Bytes 0 to 3 are not checked; bytes 4 to 7 are compared with the signature box
                // type, and byte 6 may take either of two values.
                if (bytesHeader[4] == 0x6a &&
                bytesHeader[5] == 0x50 &&
                    (bytesHeader[6] == 0x32 || bytesHeader[6] == 0x20) &&
                bytesHeader[7] == 0x20)
                {
                    isJpeg2000 = true;
                }
            }

            return isJpeg2000;
        }
    }
}
