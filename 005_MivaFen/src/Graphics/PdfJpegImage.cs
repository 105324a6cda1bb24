/*
 * Embeds a JPEG as a PDF image stream with the DCTDecode filter, keeping the compressed bytes
 * unchanged. The data lands in ConnectDeployment's internal stream, and FormContext parses its
 * header. The parsed values fill the Decode array, orientation, size, bit depth and colour space.
 * ExitGroup checks the first ten bytes for a JFIF or Exif start without moving the stream.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	public class PdfJpegImage : PdfImage
	{
		public PdfJpegImage(string fileName)
		{
			using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				LoadImage(stream);
			}
		}

		public PdfJpegImage(Stream stream)
		{
			LoadImage(stream);
		}

		void LoadImage(Stream stream)
		{
			ConnectDeployment = new PdfCosStream();
			ConnectDeployment[PdfNames.Subtype] = PdfNames.Image;
			var blockStream = stream as PdfBlockStream;
			
			// A PdfBlockStream input is adopted instead of copied, so the image holds the caller's
			// own stream and the header read starts at its current position.
			if (blockStream != null)
			{
				ConnectDeployment.InternalStream = blockStream;
			}
			else
			{
				var buffer = new byte[65536];
				ConnectDeployment.InternalStream = new PdfBlockStream();
				int read = stream.Read(buffer, 0, buffer.Length); 
				
				while (read > 0)
				{
					ConnectDeployment.InternalStream.Write(buffer, 0, read);
					read = stream.Read(buffer, 0, buffer.Length);
				}

				// The copy is rewound so the header reader sees the data from its first byte.
				ConnectDeployment.InternalStream.Position = 0;
			}
			
			ConnectDeployment[PdfNames.Filter] = PdfNames.DCTDecode;
			var jpegHeaderReader = new FormContext(ConnectDeployment.InternalStream);

			if (!jpegHeaderReader.ResolveAssistant())
			{
				throw new JpegDecodeException("JPEG decode failed.");
			}
			
			int decodeMin = 0;
			int decodeMax = 1;

			// When the CheckFunction flag is set and there are four components, the ranges flip to
			// 1 0, giving [1 0 1 0 1 0 1 0]; three components give [0 1 0 1 0 1].
			if (jpegHeaderReader.CheckFunction && (jpegHeaderReader.ExtractDirectory == 4))
			{
				decodeMin = 1;
				decodeMax = 0;
			}

			var decodeArray = new PdfCosArray();

			for (int i = 0; i < jpegHeaderReader.ExtractDirectory; i++)
			{
				decodeArray.Add(new PdfCosNumber(decodeMin));
				decodeArray.Add(new PdfCosNumber(decodeMax));
			}

			ConnectDeployment[PdfNames.Decode] = decodeArray;
			Orientation = (PdfImageOrientation) jpegHeaderReader.UncheckGroup;
			// These go through the setters, so a header reporting zero width or height throws
			// ArgumentOutOfRangeException.
			Width = jpegHeaderReader.SortCondition;
			Height = jpegHeaderReader.OpenNetwork;
			ConnectDeployment[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			
			// Component counts other than 1, 3 or 4 leave ColorSpace unassigned.
			switch (jpegHeaderReader.ExtractDirectory)
			{
				case 1:
					ColorSpace = PdfGrayColorSpace.Instance;
					break;
				case 3:
					ColorSpace = PdfRgbColorSpace.Instance;
					break;
				case 4:
					ColorSpace = PdfCmykColorSpace.Instance;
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

		internal static bool ExitGroup(Stream stream)
		{
			var buffer = new byte[10];
			int read = stream.Read(buffer, 0, buffer.Length);
			// Seeking back all ten bytes leaves the position unchanged. Either marker pattern is
			// accepted, and bytes 4 and 5 are checked only in the JFIF branch.
			long seek = stream.Seek(-buffer.Length, SeekOrigin.Current);
// ReSharper disable RedundantLogicalConditionalExpressionOperand
			return (buffer[0] == 0xFF) && ((buffer[1] == 0xD8) && (buffer[2] == 0xFF) && (buffer[3] == 0xE0) && (buffer[4] == 0x00) && (buffer[5] == 0x10) && (buffer[6] == 'J') && (buffer[7] == 'F') && (buffer[8] == 'I') && (buffer[9] == 'F')) || ((buffer[0] == 0xFF) && (buffer[1] == 0xD8) && (buffer[2] == 0xFF) && (buffer[3] == 0xE1) && (buffer[6] == 'E') && (buffer[7] == 'x') && (buffer[8] == 'i') && (buffer[9] == 'f'));
// ReSharper restore RedundantLogicalConditionalExpressionOperand
		}
	}
}
