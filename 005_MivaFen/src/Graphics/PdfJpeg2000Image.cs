/*
 * Wraps a JPEG 2000 file as a PDF image without decoding its pixels. The bytes are copied into a
 * PdfBlockStream on ConnectDeployment, and ReferenceStack reads the size and component count from
 * them. The dictionary is then marked with the JPXDecode filter so the data is stored as-is.
 * UpdateGroup tests fixed header bytes to detect the format.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	public class PdfJpeg2000Image : PdfImage
	{
		public PdfJpeg2000Image(string fileName)
		{
			using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				LoadImage(stream);
			}
		}

		public PdfJpeg2000Image(Stream stream)
		{
			LoadImage(stream);
		}

		void LoadImage(Stream stream)
		{
			// The whole input is copied in 64 KiB chunks until Read returns 0, so only reading is
			// needed and the source need not be seekable.
			var buffer = new byte[65536];
			ConnectDeployment.InternalStream = new PdfBlockStream();
			int read = stream.Read(buffer, 0, buffer.Length); 
			
			while (read > 0)
			{
				ConnectDeployment.InternalStream.Write(buffer, 0, read);
				read = stream.Read(buffer, 0, buffer.Length);
			}

			// The copy is rewound twice: once here so the header reader starts at byte 0, and
			// again afterwards so the stored data begins at its start.
			ConnectDeployment.InternalStream.Position = 0;
			var reader = new ReferenceStack();
			int width = 0;
			int height = 0;
			int numComponents = 3;

			// A failing header read is swallowed. Values written before the failure stay;
			// otherwise width and height remain 0 and the component count 3. These values are
			// stored directly, bypassing the Width and Height setters that reject zero.
			try
			{
				reader.ResolveServer(ConnectDeployment.InternalStream, out width, out height, out numComponents);
			}
// ReSharper disable EmptyGeneralCatchClause
			catch (Exception)
			{ // method can throw on invalid file
			}
// ReSharper restore EmptyGeneralCatchClause

			ConnectDeployment.InternalStream.Position = 0;
			ConnectDeployment[PdfNames.Filter] = PdfNames.JPXDecode;
			ConnectDeployment[PdfNames.Width] = new PdfCosNumber(width);
			ConnectDeployment[PdfNames.Height] = new PdfCosNumber(height);
			ConnectDeployment[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

			// Component counts other than 1, 3 or 4 leave no ColorSpace entry.
			switch (numComponents)
			{
				case 1:
					ConnectDeployment[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case 3:
					ConnectDeployment[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case 4:
					ConnectDeployment[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
					break;
			}
		}

		public override int Width
		{
			get
			{
				return (int) ConnectDeployment.ListActivator(PdfNames.Width, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", "Value must be greater then zero.");
				}

				ConnectDeployment[PdfNames.Width] = new PdfCosNumber(value);
			}
		}

		public override int Height
		{
			get
			{
				return (int) ConnectDeployment.ListActivator(PdfNames.Height, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", "Value must be greater then zero.");
				}

				ConnectDeployment[PdfNames.Height] = new PdfCosNumber(value);
			}
		}

		internal static bool UpdateGroup(Stream stream)
		{
			bool result = false;
			// Only streams longer than 8 bytes are tested, and the 8 bytes read are sought back so
			// the position is unchanged.
			if (stream.Length > 8)
			{
				var buffer = new byte[8];
				stream.Read(buffer, 0, 8);
				stream.Seek(-buffer.Length, SeekOrigin.Current);
				result = ((buffer[4] == 0x6A) && (buffer[5] == 0x50) && ((buffer[6] == 0x32) || (buffer[6] == 0x20)) && (buffer[7] == 0x20));
			}
			
			return result;
		}

	}
}
