/*
 * Builds a PDF JPEG image that keeps reading from the caller's stream instead of copying it into
 * memory. A ContextProvider wrapping the stream becomes the image's stream object. Its namesCount
 * event is wired to WriteImageData, which passes the data on when the image is written. At load
 * time only the JPEG header is parsed, and the stream position is then restored so the later write
 * starts from the same place. ApplyFilter is overridden to refuse every call.
 */
using System;
using System.IO;
using System.Drawing;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.Mac;
using CoreGraphics;
using MivaFen;

namespace MivaFen.Graphics
{
	public class PdfXLJpegImage : PdfImage
	{
		/// <summary>
		/// Passes false for disposeStream.
		/// </summary>
		public PdfXLJpegImage(Stream stream)
			: this(stream, false)
		{
        }

        public PdfXLJpegImage(Stream stream, bool disposeStream)
		{
			if(stream == null)
                throw new ArgumentNullException(FileCollection.DetachQueue(71633));

		    this.LoadImage(stream, disposeStream);
        }

        private void LoadImage(Stream stream, bool disposeStream)
        {
            // The stream must support Position. The header parse below moves it, and it is put
            // back afterwards so the deferred write begins at the image's first byte.
            long startPosition = stream.Position;
            ContextProvider jpegXLHandlerTmp = new ContextProvider(stream, disposeStream);
            // The handler is attached before the wrapper becomes the template, so writing the
            // template later reaches WriteImageData.
            jpegXLHandlerTmp.namesCount += new ReferenceTree(this.WriteImageData);
            this.BatchBuildTemplate = jpegXLHandlerTmp;

            this.BatchBuildTemplate[PdfNames.Subtype] = PdfNames.Image;
            this.BatchBuildTemplate[PdfNames.Filter] = PdfNames.DCTDecode;

            DatabaseSerializer jpegHandlerTmp = new DatabaseSerializer(stream);
            // Unlike PdfJpegImage, a false result here raises no exception; only the Width and
            // Height setters below still reject non-positive values.
            jpegHandlerTmp.EditActivator();
            stream.Position = startPosition;

            int jpegMin = 0;
            int jpegMax = 1;

            // Same Decode rule as PdfJpegImage: 0,1 per component, or 1,0 when DetachConnection is
            // set and there are four components.
            if(jpegHandlerTmp.DetachConnection)
            {
                if(jpegHandlerTmp.AttachTreeNode == 4)
                {
                    jpegMin = 1;
                    jpegMax = 0;
                }
            }

            PdfCosArray decodeArray = new PdfCosArray();
            for(int i = 0; i < jpegHandlerTmp.AttachTreeNode; i++)
            {
                decodeArray.Add(new PdfCosNumber(jpegMin));
                decodeArray.Add(new PdfCosNumber(jpegMax));
            }

            this.BatchBuildTemplate[PdfNames.Decode] = decodeArray;

            this.Orientation = (PdfImageOrientation)jpegHandlerTmp.DeployActivity;
            this.Width = jpegHandlerTmp.Allocate;
            this.Height = jpegHandlerTmp.DisconnectSymbol;
            this.BatchBuildTemplate[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            switch(jpegHandlerTmp.AttachTreeNode)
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

        private void WriteImageData(Stream outputStream, QueueInvoker invoker, long length)
        {
            // Runs through the namesCount event of the ContextProvider set up in LoadImage and
            // hands the writing to QuoteImage, with the requested length narrowed to int.
            invoker.DisconnectCommand.QuoteImage(outputStream, invoker.BuildActivity, (int)length, 0);
        }

        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            // Every call throws NotSupportedException, so no filter can be applied to this image.
            throw new System.NotSupportedException(FileCollection.DetachQueue(71524));
        }
	}
}
