/*
 * Puts JPEG data into a PDF image without buffering it. The source stream is wrapped in a
 * DatabaseStream that becomes ExitActivity, and that wrapper's nodePosition event is routed to
 * UncheckGroup. A marker parse on the same stream supplies the Decode array, orientation, size and
 * colour space, after which the stream is moved back to where it started. ApplyFilter throws
 * NotSupportedException.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    #region Class: PdfXLJpegImage
    /// <summary>
    /// Represents baseline jpeg image with no filters (Jpeg direct).
    /// </summary>
    public class PdfXLJpegImage : PdfImage
    {
        #region Constructors
        /// <summary>
        /// Creates an instance of baseline jpeg image with no filters (Jpeg direct).
        /// </summary>
        /// <param name="stream">
        /// Image stream.
        /// </param>
        public PdfXLJpegImage(Stream stream)
            : this(stream, false)
        {
        }

        /// <summary>
        /// Creates an instance of baseline jpeg image with no filters (Jpeg direct).
        /// </summary>
        /// <param name="stream">
        /// Image stream.
        /// </param>
        /// <param name="disposeStream">
        /// True to dispose source stream.
        /// </param>
        public PdfXLJpegImage(Stream stream, Boolean disposeStream)
        {
            // A null stream is rejected here, before any wrapper is built.
            if (stream == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(71132));
            }
            UncheckNode(stream, disposeStream);

        }

        private void UncheckNode(Stream syncObjectHandle, Boolean firstNode)
        {
            // Remembered so the stream can be moved back after the marker parse has read ahead.
            Int64 position = syncObjectHandle.Position;
            // The disposeStream flag is passed to DatabaseStream, which decides whether the source
            // is disposed along with it.
            DatabaseStream pdfDecodeStream = new DatabaseStream(syncObjectHandle, firstNode);
            // Subscribed before the wrapper is stored in ExitActivity; each raised event is
            // forwarded to UncheckGroup.
            pdfDecodeStream.nodePosition += new MivaFen.Mono.ProjectHelper(UncheckGroup);
            ExitActivity = pdfDecodeStream;
            ExitActivity[PdfNames.Subtype] = PdfNames.Image;
            ExitActivity[PdfNames.Filter] = PdfNames.DCTDecode;

            MivaFen.Mono.AssistantFactory jpegMarkerProvider = new MivaFen.Mono.AssistantFactory(syncObjectHandle);
            Boolean hasHeader = jpegMarkerProvider.ViewDomain();
            // Restores the start position so the wrapped stream still begins at the original first
            // byte; the source must therefore be seekable.
            syncObjectHandle.Position = position;
            Int32 transOne = 0;
            Int32 transTwo = 1;
            // As in the buffered JPEG image, only a four-component image with InsertEmulator set
            // gets [1 0] pairs, and all others get [0 1] for each component.
            if (jpegMarkerProvider.InsertEmulator)
            {
                if(jpegMarkerProvider.HideQueue == 4)
                {
                    transOne = 1;
                    transTwo = 0;
                }               
            }
            PdfCosArray decode = new PdfCosArray();
            for (Int32 i = 0; i < jpegMarkerProvider.HideQueue; ++i)
            {
                decode.Add(new PdfCosNumber(transOne));
                decode.Add(new PdfCosNumber(transTwo));
            }
            ExitActivity[PdfNames.Decode] = decode;
            Orientation = (PdfImageOrientation)jpegMarkerProvider.ClearControl;
            // The setters reject sizes of 0 or below with ArgumentOutOfRangeException, so a parser
            // result of 0 stops construction here.
            Width = jpegMarkerProvider.SplitSymbol;
            Height = jpegMarkerProvider.DisconnectToolbar;
            ExitActivity[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            switch (jpegMarkerProvider.HideQueue)
            {
                case 1:
                    ColorSpace = PdfGrayColorSpace.Instance;
                    break;
                // Two components fall through without a colour space, as do counts other than 1, 3
                // and 4.
                case 2:
                    
                    break;
                case 3:
                    ColorSpace = PdfRgbColorSpace.Instance;
                    break;
                case 4:
                    ColorSpace = PdfCmykColorSpace.Instance;
                    break;
            }            
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets horizontal dimension of the image.
        /// </summary>
        public override Int32 Width
        {
            get
            {
                return ExitActivity.ChangeConnection(ClientSettings.CloneDirectory(25537), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(13075), ClientSettings.CloneDirectory(70723));
                }
                ExitActivity[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets vertical dimension of the image in pixels.
        /// </summary>
        public override Int32 Height
        {
            get
            {
                return ExitActivity.ChangeConnection(ClientSettings.CloneDirectory(25550), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(13086), ClientSettings.CloneDirectory(70810));
                }
                ExitActivity[PdfNames.Height] = new PdfCosNumber(value);
            }
        }
        #endregion

        #region Private methods
        private void UncheckGroup(Stream syncObjectHandle, MivaFen.Mono.FunctionContext firstNode, Int64 nodeInstance)
        {
            // Passes the event's stream, the context's SelectTreeNode and the Int64 argument
            // narrowed to Int32 to ResolveAspect on the context's UncheckNode, with 0 as the last
            // argument.
            firstNode.UncheckNode.ResolveAspect(syncObjectHandle, firstNode.SelectTreeNode, (Int32)nodeInstance, 0);
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// This method is not supported for this type of image.
        /// </summary>
        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            // Throws for every filter type.
            throw new NotSupportedException(ClientSettings.CloneDirectory(71023));
        }
        #endregion
    }
    #endregion
}
