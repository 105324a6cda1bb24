using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// The base class for all rendering surfaces.
    /// </summary>
    public abstract class PdfRenderingSurface : IImageDataProvider
    {
        #region Fields

        /// <summary>
        /// One entry per index handed out by AttachPartition; subclasses fill the array in
        /// ExtractMethod, so it stays null until that runs.
        /// </summary>
        internal StubSerializer[] activeCancel;

        /// <summary>
        /// The surface type.
        /// </summary>
        protected PdfRenderingSurfaceType type;

        /// <summary>
        /// The number of channels.
        /// </summary>
        protected int channelCount;

        /// <summary>
        /// The bounds of the surface.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public BoundingBox Bounds;

        private bool splitPicture;

        /// <summary>
        /// Indicates whether the surface has an alpha channel.
        /// </summary>
        protected bool hasAlphaChannel;

        private bool isIsolated;

        private bool isKnockout;

        private double alpha;

        /// <summary>
        /// The surface that holds the actual data.
        /// </summary>
        protected PdfRenderingSurface baseSurface;

        private GCHandle pinHandle;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PdfRenderingSurface class.
        /// </summary>
        public PdfRenderingSurface()
        {
            // A plain surface holds its own data; wrappers replace this with the inner surface so
            // that size and type questions are forwarded to it.
            this.baseSurface = this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the type of the rendering surface.
        /// </summary>
        public PdfRenderingSurfaceType Type
        {
            get
            {
                return this.type;
            }
        }

        internal ReferenceTable DisposeIcon
        {
            get
            {
                // Any type not listed below throws, so this starting value is never returned as it
                // stands.
                ReferenceTable format = ReferenceTable.containerCache;

                switch (this.type)
                {
                    // Int-backed four-channel layouts share one table, byte-backed four-channel
                    // layouts share another, and all the three-, one-channel and black-and-white
                    // layouts share the third.
                    case PdfRenderingSurfaceType.ArgbInt:
                    case PdfRenderingSurfaceType.RgbaInt:
                    case PdfRenderingSurfaceType.BgraInt:
                        format = ReferenceTable.versionCache;
                        break;
                    case PdfRenderingSurfaceType.ArgbByte:
                    case PdfRenderingSurfaceType.RgbaByte:
                    case PdfRenderingSurfaceType.BgraByte:
                        format = ReferenceTable.rootContainer;
                        break;
                    case PdfRenderingSurfaceType.RgbByte:
                    case PdfRenderingSurfaceType.BgrByte:
                    case PdfRenderingSurfaceType.Gray8:
                    case PdfRenderingSurfaceType.BlackWhite:
                        format = ReferenceTable.containerCache;
                        break;
                    default:
                        throw new NotSupportedException();
                }

                return format;
            }
        }

        /// <summary>
        /// Gets the X location of the surface.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int X
        {
            get
            {
                return this.Bounds.X1;
            }
        }

        /// <summary>
        /// Gets the Y location of the surface.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int Y
        {
            get
            {
                return this.Bounds.Y1;
            }
        }

        /// <summary>
        /// Gets the width of the surface.
        /// </summary>
        public virtual int Width
        {
            get
            {
                return this.Bounds.Width;
            }
        }

        /// <summary>
        /// Gets the height of the surface.
        /// </summary>
        public virtual int Height
        {
            get
            {
                return this.Bounds.Height;
            }
        }

        /// <summary>
        /// Gets the number of channels.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual int FreeConfig
        {
            get
            {
                return this.channelCount;
            }
            internal set
            {
                this.channelCount = value;
            }
        }

        internal virtual long NavigateDrive
        {
            get
            {
                // Element count of the raster, not a byte count for int surfaces: a 100x50 RGB
                // surface gives 100 * 50 * 3 = 15000. The product is done in int before widening,
                // so very large surfaces overflow before the conversion to long.
                return this.Bounds.Width * this.Bounds.Height * this.FreeConfig;
            }
        }

        internal virtual bool SplitTeltanex
        {
            get
            {
                return this.splitPicture;
            }
            set
            {
                this.splitPicture = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the surface has an alpha channel.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool HasAlphaChannel
        {
            get
            {
                return this.hasAlphaChannel;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the surface is isolated.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsIsolated
        {
            get
            {
                return this.isIsolated;
            }
            set
            {
                this.isIsolated = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the surface is knockout.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsKnockout
        {
            get
            {
                return this.isKnockout;
            }
            set
            {
                this.isKnockout = value;
            }
        }

        /// <summary>
        /// Gets or sets the alpha value of the surface.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public double Alpha
        {
            get
            {
                return this.alpha;
            }
            set
            {
                this.alpha = value;
            }
        }

        /// <summary>
        /// Gets the surface that holds the actual data.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfRenderingSurface BaseSurface
        {
            get
            {
                return this.baseSurface;
            }
        }

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Sets the size of the surface.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetSize(int width, int height)
        {
            // Always resets the origin to (0, 0); call SetLocation afterwards to move the resized
            // surface.
            this.OpenReference(0, 0, width, height);
        }

        /// <summary>
        /// Sets the location of the surface.
        /// </summary>
        /// <param name="x">The x location.</param>
        /// <param name="y">The y location.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetLocation(int x, int y)
        {
            // The far edges are moved first, while X1 and Y1 still hold the old origin, so width
            // and height are kept. Bounds (10,10)-(110,60) moved to (0,0) becomes (0,0)-(100,50).
            this.Bounds.X2 = x + (this.Bounds.X2 - this.Bounds.X1);
            this.Bounds.Y2 = y + (this.Bounds.Y2 - this.Bounds.Y1);
            this.Bounds.X1 = x;
            this.Bounds.Y1 = y;
        }

        /// <summary>
        /// Sets the color for opaque pixels.
        /// </summary>
        /// <param name="argb">The color.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void SetColorForOpaquePixels(int argb)
        {
        }

        /// <summary>
        /// Sets the color for opaque pixels in the native format of the surface.
        /// </summary>
        /// <param name="argb">The color.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void SetColorForOpaquePixelsInNativeFormat(int argb)
        {
        }

        /// <summary>
        /// Adjusts the alpha channel.
        /// </summary>
        /// <param name="alpha">The alpha value.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void AdjustAlpha(byte alpha)
        {
        }

        /// <summary>
        /// Converts the surface data from BGRA format.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void ConvertFromBgra()
        {
        }

        /// <summary>
        /// Converts the surface data from RGBA format.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void ConvertFromRgba()
        {
        }

        /// <summary>
        /// Flips the surface vertically.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void FlipVertical()
        {
        }

        /// <summary>
        /// Pins the surface data in memory.
        /// </summary>
        /// <returns>The address of the pinned data.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SecuritySafeCriticalAttribute]
        public IntPtr Pin()
        {
            // Only one handle is kept here; pinning again through this overload overwrites it, and
            // the earlier pin can then no longer be released by Unpin().
            return this.Pin(out this.pinHandle);
        }

        /// <summary>
        /// Pins the surface data in memory.
        /// </summary>
        /// <param name="handle">The handle of the pinned data.</param>
        /// <returns>The address of the pinned data.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SecuritySafeCriticalAttribute]
        public IntPtr Pin(out GCHandle handle)
        {
            Array data = null;
            // Only byte- and int-backed surfaces are recognised; any other type reaches the int
            // branch with a null cast result.
            PdfByteRenderingSurface byteSurface = this as PdfByteRenderingSurface;

            if (byteSurface != null)
            {
                data = byteSurface.Bitmap;
            }
            else
            {
                PdfIntRenderingSurface intSurface = this as PdfIntRenderingSurface;
                data = intSurface.Bitmap;
            }

            // The array stays pinned, and the returned address stays valid, only until the handle
            // is freed through Unpin; the caller owns that release.
            handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            // Points at element 0 of the raster, so the native side sees the whole buffer in its
            // stored layout, starting at its first element.
            return Marshal.UnsafeAddrOfPinnedArrayElement(data, 0);
        }

        /// <summary>
        /// Releases the pinned surface data.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SecuritySafeCriticalAttribute]
        public void Unpin()
        {
            // The IsAllocated check makes a second Unpin, or an Unpin with no earlier Pin, do
            // nothing instead of throwing.
            if (this.pinHandle.IsAllocated)
            {
                this.pinHandle.Free();
            }
        }

        /// <summary>
        /// Releases the pinned surface data.
        /// </summary>
        /// <param name="handle">The handle of the pinned data.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SecuritySafeCriticalAttribute]
        public void Unpin(GCHandle handle)
        {
            if (handle.IsAllocated)
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Creates new rendering surface with the specified width and height on top of the current rendering surface.
        /// </summary>
        /// <param name="x">The X offset.</param>
        /// <param name="y">The Y offset.</param>
        /// <param name="width">the width.</param>
        /// <param name="height">The height.</param>
        /// <returns>Newly created rendering surface.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height)
        {
            return this.CreateCompatibleSurface(x, y, width, height, false);
        }

        /// <summary>
        /// Creates new rendering surface with the specified width and height on top of the current rendering surface.
        /// </summary>
        /// <param name="x">The X offset.</param>
        /// <param name="y">The Y offset.</param>
        /// <param name="width">the width.</param>
        /// <param name="height">The height.</param>
        /// <param name="copyData">Indicates whether raster data must be copied to new surface.</param>
        /// <returns>Newly created rendering surface.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Fills the entire raster with the specified ARGB color.
        /// </summary>
        /// <param name="color">The color.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void Clear(int color)
        {
            // The int is read as ARGB: bits 24-31 are alpha, 16-23 red, 8-15 green and 0-7 blue.
            // For example, 0x80FF0000 gives r=255, g=0, b=0, a=128.
            this.Clear((byte)((color >> 16) & 0xFF), (byte)((color >> 8) & 0xFF), (byte)(color & 0xFF), (byte)((color >> 24) & 0xFF));
        }

        /// <summary>
        /// Fills the entire raster with the specified color components.
        /// </summary>
        /// <param name="r">Red component.</param>
        /// <param name="g">Green component.</param>
        /// <param name="b">Blue component.</param>
        /// <param name="a">Alpha component.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void Clear(byte r, byte g, byte b, byte a)
        {
        }

        /// <summary>
        /// Saves the surface to a file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="format">The image format.</param>
        public void Save(string fileName, PdfPageImageFormat format)
        {
            this.Save(fileName, (PdfRendererSettings)null, format);
        }

        /// <summary>
        /// Saves the surface to a file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="settings">The renderer settings.</param>
        /// <param name="format">The image format.</param>
        public void Save(string fileName, PdfRendererSettings settings, PdfPageImageFormat format)
        {
            // File.Create truncates an existing file. The using block closes the stream even if
            // encoding throws, which can leave a partly written file.
            using (FileStream fileStream = File.Create(fileName))
            {
                this.Save(fileStream, settings, format);
                fileStream.Flush();
            }
        }

        /// <summary>
        /// Saves the surface to a stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <param name="format">The image format.</param>
        public void Save(Stream stream, PdfPageImageFormat format)
        {
            this.Save(stream, (PdfRendererSettings)null, format);
        }

        /// <summary>
        /// Saves the surface to a stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <param name="settings">The renderer settings.</param>
        /// <param name="format">The image format.</param>
        public void Save(Stream stream, PdfRendererSettings settings, PdfPageImageFormat format)
        {
            switch (format)
            {
                case PdfPageImageFormat.Png:
                    this.SavePng(this, settings, stream);
                    return;
                case PdfPageImageFormat.Tiff:
                case PdfPageImageFormat.TiffZipCompressed:
                case PdfPageImageFormat.TiffLzwCompressed:
                    this.SaveTiff(this, settings, stream, (int)format);
                    return;
                case PdfPageImageFormat.Raw:
                default:
                    // Raw and every unrecognised format value fall through to the subclass's raw
                    // dump, so an unknown format never throws here.
                    this.SortContext(stream);
                    return;
            }
        }

        /// <summary>
        /// Converts the surface to a soft mask.
        /// </summary>
        /// <param name="luminosity">Indicates whether the luminosity is used.</param>
        /// <returns>The soft mask.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Stores the image data of a processed image line in the specified byte array.
        /// </summary>
        /// <param name="y">The index of a processed image line for which to read data.</param>
        /// <param name="buffer">The image data.</param>
        /// <param name="offset">The image data offset.</param>
        /// <param name="count">The amount of bytes to read from the processed image line starting at <paramref name="offset"/> position.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Internal

        internal virtual void OpenReference(int x, int y, int width, int height)
        {
        }

        internal virtual void ExtractMethod(int count)
        {
        }

        internal StubSerializer AttachPartition(int index)
        {
            return this.activeCancel[index];
        }

        internal virtual void AttachDatabase()
        {
        }

        internal virtual IMaskRenderingSurface AllocateDevice(int x, int y, int width, int height)
        {
            return new PdfGray8RenderingSurface(x, y, width, height);
        }

        internal virtual PdfRenderingSurface DisableOptions(int x, int y, int width, int height)
        {
            return new PdfArgbIntRenderingSurface(x, y, width, height);
        }

        internal virtual void SortContext(Stream stream)
        {
        }

        internal virtual ControlService PrintCommand()
        {
            return null;
        }

        internal virtual bool SearchView(int width, int height)
        {
            throw new NotSupportedException();
        }

        internal virtual void AttachAspect(object data)
        {
        }

        internal virtual int SplitXmlFile()
        {
            return this.Bounds.Height;
        }

        internal virtual int EditFunction()
        {
            return this.Bounds.Height * this.Bounds.Width * 4;
        }

        internal virtual void SortCommand(Stream stream, int[] stripOffsets, int[] stripByteCounts)
        {
        }

        internal virtual void RegisterTreeNode(Stream stream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
        {
        }

        #endregion

        #region Private

        private void SavePng(PdfRenderingSurface surface, PdfRendererSettings settings, Stream stream)
        {
            int bitsPerComponent = 8;

            // A black-and-white surface in the settings forces a 1-bit PNG: the page is binarised
            // into that surface, and the surface is then encoded in place of this one.
            if (settings != null && settings.RenderingSurface != null && settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
            {
                bitsPerComponent = 1;
                PdfBlackWhiteRenderingSurface blackWhiteSurface = settings.RenderingSurface as PdfBlackWhiteRenderingSurface;
                if (blackWhiteSurface != null)
                {
                    // The cast yields null when this surface is not byte-backed; what the filter
                    // then does is up to its own code.
                    blackWhiteSurface.BinarizationFilter.ExtractDisk(surface as PdfByteRenderingSurface, blackWhiteSurface);
                    surface = blackWhiteSurface;
                }
                else
                {
                    PdfBlackWhiteStripRenderingSurface blackWhiteStripSurface = settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface;
                    if (blackWhiteStripSurface != null)
                    {
                        blackWhiteStripSurface.BinarizationFilter.ExtractDisk(surface as PdfGray8StripRenderingSurface, blackWhiteStripSurface);
                        surface = blackWhiteStripSurface;
                    }
                }
            }

            // The encoder pulls rows through IImageDataProvider, so the ReadProcessedImageLine
            // override of the surface actually encoded decides the pixel layout.
            PngEncoder encoder = new PngEncoder(surface.Width, surface.Height, (IImageDataProvider)surface, surface.NavigateDrive);
            ((ImageEncoder)encoder).BitsPerComponent = bitsPerComponent;
            ((ImageEncoder)encoder).Encode(stream);
        }

        /// <summary>
        /// The value in compression is the PdfPageImageFormat value cast to int and passed straight
        /// to the encoder, so those enum values must match what EncodeFrame expects.
        /// </summary>
        private void SaveTiff(PdfRenderingSurface surface, PdfRendererSettings settings, Stream stream, int compression)
        {
            // Colour output is the default. A Gray8 surface switches this to the grey value, and a
            // surface of any other type keeps the colour value.
            short photometricInterpretation = 2;
            int bitsPerComponent = 8;
            PdfStream ccittData = null;
            int dpiX = 96;
            int dpiY = 96;

            if (surface.Type == PdfRenderingSurfaceType.Gray8)
            {
                photometricInterpretation = 1;
            }

            if (settings != null && settings.RenderingSurface != null && settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
            {
                bitsPerComponent = 1;
                Stream blackWhiteData;

                if (settings.RenderingSurface is PdfBlackWhiteStripRenderingSurface)
                {
                    PdfBlackWhiteStripRenderingSurface stripSurface = settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface;
                    // A target that is too small for the page is replaced, and the new one is
                    // written back into settings so later saves can reuse it.
                    if (!stripSurface.SearchView(surface.Width, surface.Height))
                    {
                        stripSurface = new PdfBlackWhiteStripRenderingSurface(surface.Width, surface.Height);
                        settings.RenderingSurface = stripSurface;
                    }
                    stripSurface.BinarizationFilter.ExtractDisk(surface as PdfGray8StripRenderingSurface, stripSurface);
                    blackWhiteData = stripSurface.PrintCommand();
                    (blackWhiteData as VectorSettings).AttachPartition = (surface.Width + 7) / 8;
                    surface = stripSurface;
                }
                else
                {
                    PdfBlackWhiteRenderingSurface blackWhiteSurface = settings.RenderingSurface as PdfBlackWhiteRenderingSurface;
                    if (!blackWhiteSurface.SearchView(surface.Width, surface.Height))
                    {
                        blackWhiteSurface = new PdfBlackWhiteRenderingSurface(surface.Width, surface.Height);
                        settings.RenderingSurface = blackWhiteSurface;
                    }
                    // Bounds are reset every time because a reused target may be larger than this
                    // page, and binarisation must cover only the page area.
                    blackWhiteSurface.Bounds = new BoundingBox(0, 0, surface.Width, surface.Height);
                    blackWhiteSurface.BinarizationFilter.ExtractDisk(surface as PdfByteRenderingSurface, blackWhiteSurface);
                    blackWhiteData = blackWhiteSurface.PrintCommand();
                    surface = blackWhiteSurface;
                }

                // Fax-compressed data is built here, so the requested compression is replaced by 0
                // below and the encoder takes the ready-made stream instead of raw rows.
                CcittEncoder ccittEncoder = new CcittEncoder(surface.Width, surface.Height, blackWhiteData, true);
                ccittData = ccittEncoder.Encode();
                compression = 0;
                // Resolution is read from settings only on this black-and-white path; every other
                // TIFF is tagged 96 by 96 DPI.
                dpiX = (int)settings.InfoDpiX;
                dpiY = (int)settings.InfoDpiY;
            }

            TiffEncoder encoder = null;
            if (ccittData != null)
            {
                encoder = new TiffEncoder(surface.Width, surface.Height, ccittData);
            }
            else
            {
                encoder = new TiffEncoder(surface.Width, surface.Height, (IImageDataProvider)surface, surface.NavigateDrive);
            }

            encoder.DpiX = dpiX;
            encoder.DpiY = dpiY;
            encoder.PhotometricInterpretation = photometricInterpretation;
            // This is read from the surface actually being encoded, which may be the
            // black-and-white target substituted above.
            encoder.IncludeAlphaChannel = surface.HasAlphaChannel;
            ((ImageEncoder)encoder).BitsPerComponent = bitsPerComponent;
            encoder.EncodeFrame(stream, 3, compression, 0);
        }

        #endregion

        #endregion
    }
}
