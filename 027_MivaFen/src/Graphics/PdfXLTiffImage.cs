using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    #region Class: PdfXLTiffImage
    /// <summary>
    /// Represents TIFF image used when defining optimized image content.
    /// This class is used when TiffEncode filter is applied on the data.
    /// Several computer graphics file formats, known as Tag Image File Format, TIFF, store multi-level bitmap images along with associated meta data. TiffEncode filter and XLTiffImage object explore the capabilities of this format by allowing more than one TIFF image to be stored in the same document.
    /// </summary>
    public class PdfXLTiffImage : PdfImage
    {
        #region Private members
        private ControlConverter handlerID;
        private Int32 nodeInstance; //index of the image
        private Int32 firstNode;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an instance of TIFF image used when defining optimized image content.
        /// This constructor uses first image from TIFF image for PDF XLTiff image object.
        /// Several computer graphics file formats, known as Tag Image File Format, TIFF, store multi-level bitmap images along with associated meta data. TiffEncode filter and XLTiffImage object explore the capabilities of this format by allowing more than one TIFF image to be stored in the same document.
        /// </summary>
        /// <param name="stream">
        /// Stream with TIFF image.
        /// </param>
        public PdfXLTiffImage(Stream stream)
            : this(stream, 0)
        {
        }

        /// <summary>
        /// Creates an instance of TIFF image used when defining optimized image content.
        /// This constructor uses first image from TIFF image for PDF XLTiff image object.
        /// Several computer graphics file formats, known as Tag Image File Format, TIFF, store multi-level bitmap images along with associated meta data. TiffEncode filter and XLTiffImage object explore the capabilities of this format by allowing more than one TIFF image to be stored in the same document.
        /// </summary>
        /// <param name="stream">
        /// Stream with TIFF image.
        /// </param>
        /// <param name="disposeStream">
        /// True to dispose source stream.
        /// </param>
        public PdfXLTiffImage(Stream stream, Boolean disposeStream)
            : this(stream, 0, disposeStream)
        {
        }

        /// <summary>
        /// Creates an instance of TIFF image used when defining optimized image content.
        /// Several computer graphics file formats, known as Tag Image File Format, TIFF, store multi-level bitmap images along with associated meta data. TiffEncode filter and XLTiffImage object explore the capabilities of this format by allowing more than one TIFF image to be stored in the same document.
        /// </summary>
        /// <param name="stream">
        /// Stream with TIFF image.
        /// </param>
        /// <param name="frameIndex">
        /// Zero based index of a frame to use for the image.
        /// </param>
        public PdfXLTiffImage(Stream stream, Int32 frameIndex)
            : this(stream, frameIndex, false)
        {
        }

        /// <summary>
        /// Creates an instance of TIFF image used when defining optimized image content.
        /// Several computer graphics file formats, known as Tag Image File Format, TIFF, store multi-level bitmap images along with associated meta data. TiffEncode filter and XLTiffImage object explore the capabilities of this format by allowing more than one TIFF image to be stored in the same document.
        /// </summary>
        /// <param name="stream">
        /// Stream with TIFF image.
        /// </param>
        /// <param name="frameIndex">
        /// Zero based index of a frame to use for the image.
        /// </param>
        /// <param name="disposeStream">
        /// True to dispose source stream.
        /// </param>
        public PdfXLTiffImage(Stream stream, Int32 frameIndex, Boolean disposeStream)
        {
            UncheckNode(stream, frameIndex, disposeStream);
        }

        /// <summary>
        /// Parses every frame of the TIFF up front, records the frame count, and then builds the
        /// image object from the requested frame.
        /// </summary>
        private void UncheckNode(Stream syncObjectHandle, Int32 firstNode, Boolean nodeInstance)
        {
            handlerID = new MivaFen.Mono.ControlConverter();
            handlerID.Register(syncObjectHandle, 0, false, true);
            this.firstNode = handlerID.CloneDirectory.Count;
            FindPlugin(firstNode, nodeInstance);
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets total number of frames in TIFF image of this object.
        /// </summary>
        public Int32 FrameCount
        {
            get
            {
                return firstNode;
            }
        }

        /// <summary>
        /// Gets horizontal dpi resolution (pixels per logical inch) as specified in the TIFF header.
        /// </summary>
        public Double SourceXResolution
        {
            get
            {
                // Reads from the frame chosen after clamping, not from the index the caller
                // passed.
                return handlerID.CloneDirectory[nodeInstance].TestAction;
            }
        }

        /// <summary>
        /// Gets vertical dpi resolution (pixels per logical inch) as specified in the TIFF header.
        /// </summary>
        public Double SourceYResolution
        {
            get
            {
                return handlerID.CloneDirectory[nodeInstance].ListBuilder;
            }
        }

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
        private void FindPlugin(Int32 syncObjectHandle, Boolean firstNode)
        {
            // An out-of-range index is clamped instead of rejected. With 3 frames, index 7 gives
            // frame 2 and -1 gives frame 0. An empty frame list still fails at the lookup.
            if (syncObjectHandle > handlerID.CloneDirectory.Count - 1)
            {
                syncObjectHandle = handlerID.CloneDirectory.Count - 1; //return last frame index
            }
            if (syncObjectHandle < 0)
            {
                syncObjectHandle = 0;
            }
            nodeInstance = syncObjectHandle;
            MivaFen.Mono.OutlineService frame = handlerID.CloneDirectory[syncObjectHandle];
            if (frame.ReplaceGroup.ContainsKey(MivaFen.Mono.TreeNodeLoader.lastCaption))
            {
                TiffCompression compression = (TiffCompression)(Int32)frame.ReplaceGroup[MivaFen.Mono.TreeNodeLoader.lastCaption].DisposeMethod;
                // JPEG and PackBits compression are rejected because this image type cannot pass
                // them through.
                if (compression == TiffCompression.JPEG || compression == TiffCompression.JPEG2 || compression == TiffCompression.PackBits)
                {
                    throw new TiffDecodeException(ClientSettings.CloneDirectory(71145));
                }
            }
            Int32 imageHeight = frame.ExitActivity;
            Int32 imageWidth = frame.CloneReference;
            // A zero width or height is rejected before the image object is built. The check uses
            // the product, so large dimensions could overflow Int32.
            if (imageHeight * imageWidth == 0)
            {
                throw new TiffDecodeException(ClientSettings.CloneDirectory(71232));
            }

            // The colour space is taken from the built stream's ColorSpace entry, so it always
            // matches what the frame wrote.
            ExitActivity = frame.HideTeltanex(firstNode);
            colorSpace = PdfColorSpace.CreateFromCosColorSpace(ExitActivity[PdfNames.ColorSpace]);
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// This method is not supported for this type of image.
        /// </summary>
        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            throw new NotSupportedException(ClientSettings.CloneDirectory(71321));
        }
        #endregion
    }
    #endregion
}
