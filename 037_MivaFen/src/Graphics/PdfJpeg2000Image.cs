/*
 * Wraps JPEG 2000 data as a PDF image without re-encoding it. The bytes are copied into the image
 * stream and tagged with the JPXDecode filter, and a header probe supplies the width, height and
 * color space entries. DeletePath is the signature check PdfImage.Load runs before choosing this
 * class.
 */
using System;
using System.IO;

namespace MivaFen.Graphics
{
	public class PdfJpeg2000Image : PdfImage
	{
		public PdfJpeg2000Image(string fileName)
		{
			using (System.IO.Stream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
			{
				LoadImage(fileStream);
			}
		}

		public PdfJpeg2000Image(System.IO.Stream stream)
		{
			LoadImage(stream);
		}

		private void LoadImage(System.IO.Stream stream)
		{
			// Copies the whole source in 64 KiB chunks until Read returns 0, so a short read only
			// means another pass of the loop.
			byte[] buffer = new byte[65536];
			ReplaceFile.InternalStream = new MivaFen.Core.PdfBlockStream();
			int bytesRead = stream.Read(buffer, 0, buffer.Length);
			while (bytesRead > 0)
			{
				ReplaceFile.InternalStream.Write(buffer, 0, bytesRead);
				bytesRead = stream.Read(buffer, 0, buffer.Length);
			}
			// Rewinding before the probe lets it read from the start. Rewinding after it leaves
			// the stored data positioned at its beginning.
			ReplaceFile.InternalStream.Position = 0;
			Wpf.NetworkSettings jpegInfo = new Wpf.NetworkSettings();
			int width = 0, height = 0, numberOfColorComps = 3;
			// If the probe throws, the error is swallowed and the defaults stay: width 0, height 0
			// and three components, which maps to DeviceRGB.
			try
			{
				jpegInfo.ConnectTemplate(ReplaceFile.InternalStream, out width, out height, out numberOfColorComps);
			}
			catch
			{
			}
			ReplaceFile.InternalStream.Position = 0;
			ReplaceFile[Core.PdfNames.Filter] = Core.PdfNames.JPXDecode;
			ReplaceFile[Core.PdfNames.Width] = new Core.Cos.PdfCosNumber(width);
			ReplaceFile[Core.PdfNames.Height] = new Core.Cos.PdfCosNumber(height);
			ReplaceFile[Core.PdfNames.BitsPerComponent] = new Core.Cos.PdfCosNumber(8);
			// Component counts other than 1, 3 and 4 leave ColorSpace unset.
			switch (numberOfColorComps)
			{
				case 1:
					ReplaceFile[Core.PdfNames.ColorSpace] = Core.PdfNames.DeviceGray;
					break;


				case 3:
					ReplaceFile[Core.PdfNames.ColorSpace] = Core.PdfNames.DeviceRGB;
					break;


				case 4:
					ReplaceFile[Core.PdfNames.ColorSpace] = Core.PdfNames.DeviceCMYK;
					break;
			}
		}

		public override int Width
		{
			get
			{
				return ReplaceFile.AddQueue(Wpf.MemoryInfo.BatchBuildMethod(24812), 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException(Wpf.MemoryInfo.BatchBuildMethod(13624), Wpf.MemoryInfo.BatchBuildMethod(75285));
				}
				ReplaceFile[Core.PdfNames.Width] = new Core.Cos.PdfCosNumber(value);
			}
		}

		public override int Height
		{
			get
			{
				return ReplaceFile.AddQueue(Wpf.MemoryInfo.BatchBuildMethod(24825), 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException(Wpf.MemoryInfo.BatchBuildMethod(13635), Wpf.MemoryInfo.BatchBuildMethod(75372));
				}
				ReplaceFile[Core.PdfNames.Height] = new Core.Cos.PdfCosNumber(value);
			}
		}

		internal static bool DeletePath(System.IO.Stream stream)
		{
			bool isJpeg2000 = false;
			// Streams of eight bytes or fewer are rejected without reading. Otherwise eight bytes
			// are read and the position is moved back eight so the next check sees the same start.
			if (stream.Length > 8)
			{
				var buffer = new byte[8];
				int read = stream.Read(buffer, 0, 8);
				var position = stream.Seek(-8, System.IO.SeekOrigin.Current);
				// Bytes 4, 5 and 7 must match fixed values, and byte 6 may be either of two.
				isJpeg2000 = (buffer[4] == 0x6A) && (buffer[5] == 0x50) && ((buffer[6] == 0x32) || (buffer[6] == 0x20)) && (buffer[7] == 0x20);
			}
			return isJpeg2000;
		}
	}
}
