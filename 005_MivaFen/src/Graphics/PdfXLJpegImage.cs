/*
 * Wraps a JPEG held in a caller-supplied stream as a PDF image stream. Unlike PdfJpegImage, it
 * doesn't copy the bytes: the stream itself goes to TemplateService, which becomes
 * ConnectDeployment. Its parentCancel event is handled by WriteImageData, which hands the given
 * stream and length to the writer's UpdateOptions. The header is parsed once at load to fill the
 * Decode array, orientation, size, bit depth and colour space.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	public class PdfXLJpegImage : PdfImage
	{
		public PdfXLJpegImage(Stream stream) : this(stream, false)
		{
		}

		public PdfXLJpegImage(Stream stream, bool disposeStream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}

			LoadImage(stream, disposeStream);
		}

		void LoadImage(Stream stream, bool disposeStream)
		{
			// The position is saved so the stream returns there after FormContext reads the
			// header, leaving the image data readable from its starting point later.
			long position = stream.Position;
			var pdfStream = new TemplateService(stream, disposeStream);
			pdfStream.parentCancel += WriteImageData;
			ConnectDeployment = pdfStream;
			ConnectDeployment[PdfNames.Subtype] = PdfNames.Image;
			ConnectDeployment[PdfNames.Filter] = PdfNames.DCTDecode;
			var jpegHeaderReader = new FormContext(stream);
			bool check = jpegHeaderReader.ResolveAssistant();
			stream.Position = position;
			int decodeMin = 0;
			int decodeMax = 1;

			// Same rule as in PdfJpegImage: four components with the flag set give four pairs of 1
			// 0; otherwise each component gets 0 1.
			if (jpegHeaderReader.CheckFunction)
			{
				if (jpegHeaderReader.ExtractDirectory == 4)
				{
					decodeMin = 1;
					decodeMax = 0;
				}
			}

			var decodeArray = new PdfCosArray();

			for (int i = 0; i < jpegHeaderReader.ExtractDirectory; i++)
			{
				decodeArray.Add(new PdfCosNumber(decodeMin));
				decodeArray.Add(new PdfCosNumber(decodeMax));
			}

			ConnectDeployment[PdfNames.Decode] = decodeArray;
			Orientation = (PdfImageOrientation) jpegHeaderReader.UncheckGroup;
			// Both go through the setters, so a zero dimension from the header throws.
			Width = jpegHeaderReader.SortCondition;
			Height = jpegHeaderReader.OpenNetwork;
			ConnectDeployment[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			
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

		void WriteImageData(Stream stream, NodeInvoker writer, long length)
		{
			// The length arrives as a long and is narrowed to int for ReplaceStub, together with
			// the writer's BatchBuildTreeNode.
			writer.UpdateOptions.ReplaceStub(stream, writer.BatchBuildTreeNode, (int) length, 0);
		}

		/// <summary>
		/// Every call throws, so the filter can't be changed through this method and the DCTDecode
		/// setting from load stays.
		/// </summary>
		public override void ApplyFilter(PdfFilterType pdfFilter)
		{
			throw new NotSupportedException("Compression is not supported on this stream.");
		}
	}
}
