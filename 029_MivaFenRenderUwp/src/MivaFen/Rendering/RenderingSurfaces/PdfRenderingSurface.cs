using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Imaging.Tiff;
using MivaFen.Imaging.Png;
using MivaFen.Imaging;
using MivaFen.Content;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;
using MivaFen.Render.Uwp;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Provides encapsulation of platform dependent drawing implementations.
    /// Enables rendering PDF on all availbale in framework platforms with unified implementation.
    /// </summary>
    public abstract class PdfRenderingSurface: IImageDataProvider
    {    
        /// <summary>
        /// Filled by CreateRenderers overrides. GetRenderer indexes it directly, so an index must be
        /// below the count given to CreateRenderers.
        /// </summary>
        internal SurfaceRenderer[] renderers;

        /// <summary>
        /// Type of rendering surface.
        /// </summary>
        protected PdfRenderingSurfaceType type;

        /// <summary>
        /// Rendering surface color depth(number of bytes required to represent one pixel)
        /// </summary>
        protected int channelCount;

        /// <summary>
        /// Surface bounding box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox Bounds;

        private bool isNativeFormat; //using native format for pixel data?

        /// <summary>
        /// Whether this surface has alpha channel?
        /// </summary>
        protected bool hasAlphaChannel;

        private bool isIsolated; //is isolated group transparency flag.
        private bool isKnockout; //knockout group transparency flag.
        private double groupAlpha; //alpha value from group rendering.
        
        /// <summary>
        /// A surface that holds actual pixel data
        /// It may be different for mask surface contained in group, which is doing rendering.
        /// </summary>
        protected PdfRenderingSurface baseSurface;

        /// <summary>
        /// Holds the handle from the parameterless Pin(). Only the latest one is kept, so each
        /// Pin() needs its Unpin() before the next call.
        /// </summary>
        private GCHandle pinHandle;

        /// <summary>
        /// Creates surface, which holds its own pixel data.
        /// </summary>
        public PdfRenderingSurface()
        {
            // By default a surface owns its pixels. Wrappers such as the generic RGBA surface
            // point this at another surface, which then supplies size and bitmap.
            baseSurface = this;
        }

        /// <summary>
        /// Surface type
        /// </summary>
        public PdfRenderingSurfaceType Type
        {
            get { return type; }
        }

        /// <summary>
        /// X coordinate for the left edge.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int X
        {
            get { return Bounds.X1; }
        }

        /// <summary>
        /// Y coordinate for the top edge.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int Y
        {
            get { return Bounds.Y1; }
        }

        /// <summary>
        /// Width in pixels.
        /// </summary>
        public virtual int Width
        {
            get
            {
                return (Bounds.Width);
            }
        }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public virtual int Height
        {
            get
            {
                return (Bounds.Height);
            }
        }

        /// <summary>
        /// Number of bytes used to represent single pixel.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual int EditToolbar
        {
            get { return channelCount; }
            internal set
            {
                channelCount = value;
            }
        }

        /// <summary>
        /// Number of elements in underlying array, which holds bitmap data.
        /// </summary>
        internal virtual long BitmapLength
        {
            // Computed in long so that large pages do not overflow. For example, 30000 x 30000 x 4
            // is 3.6 billion, which is above int.MaxValue.
            get { return ((((long)Bounds.Width) * ((long)Bounds.Height)) * EditToolbar); }
        }

        /// <summary>
        /// When filter renders to image, if it is set to true, filter assumes that pixes contained on this surface 
        /// are native and are in same format as destination surface.
        /// </summary>
        internal virtual bool IsNativeFormat
        {
            get
            {
                return isNativeFormat;
            }
            set
            {
                isNativeFormat = value;
            }
        }

        /// <summary>
        /// Whether this surface has alpha channel?
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool HasAlphaChannel
        {
            get { return hasAlphaChannel; }
        }

        /// <summary>
        /// Is it transparency group isolated flag
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsIsolated
        {
            get { return isIsolated; }
            set
            {
                isIsolated = value;
            }
        }

        /// <summary>
        /// Is this surface a transparency knockout group?
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsKnockout
        {
            get { return isKnockout; }
            set { isKnockout = value; }
        }


        /// <summary>
        /// Alpha value from group rendering extended state.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public double Alpha
        {
            get { return groupAlpha; }
            set
            {
                groupAlpha = value;
            }
        }

        /// <summary>
        /// Surface that presents actual pixel data. It may be different, if surface
        /// is rendering surface for transparent group.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfRenderingSurface BaseSurface
        {
            get { return baseSurface; }
        }

        /// <summary>
        /// Sets new width and height for surface and allocates underlying buffer to contain
        /// appropriate number of bytes(width * height * number of bytes per pixel).
        /// </summary>
        /// <param name="width">Surface width</param>
        /// <param name="height">Surface height</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetSize(int width, int height)
        {
            // Passes origin 0,0. An override that rebuilds Bounds from these arguments, as the RGB
            // surface does, also moves the surface back to the origin and drops its pixels.
            AllocateBitmap(0, 0, width, height);
        }

        /// <summary>
        /// Sets left and top edge coordinates for surface
        /// </summary>
        /// <param name="x">X coordinate for the left edge</param>
        /// <param name="y">Y coordinate for the rop edge</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetLocation(int x, int y)
        {
            // X2 and Y2 must be moved first, because the width and height come from the old X1 and
            // Y1. Bounds 10..110 moved to x = 0 give X2 = 0 + 100 = 100.
            Bounds.X2 = x + (Bounds.X2 - Bounds.X1);
            Bounds.Y2 = y + (Bounds.Y2 - Bounds.Y1);
            Bounds.X1 = x;
            Bounds.Y1 = y;
        }

        /// <summary>
        /// This method is used by binarization filter to handle images with alpha channels.
        /// At first it configures surface filling with background color, and then sets 
        /// this color for all pixels, wich are fully opaque(alpha == 255). Filter sets
        /// platform indepenedent color.
        /// </summary>
        /// <param name="argb">Color in ARGB or ARGB little endian integer format: 0xAARRGGBB</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void SetColorForOpaquePixels(int argb)
        {

        }

        /// <summary>
        /// This method is used by binarization filter to handle images with alpha channels.
        /// At first it configures surface filling with background color, and then sets 
        /// this color for all pixels, wich are fully opaque(alpha == 255). Filter sets
        /// platform indepenedent color.
        /// </summary>
        /// <param name="argb">Color in ARGB or ARGB little endian integer format: 0xAARRGGBB</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void SetColorForOpaquePixelsInNativeFormat(int argb)
        {

        }

        internal virtual void AllocateBitmap(int x, int y, int width, int height)
        {

        }

        /// <summary>
        /// Multiples all pixel values by alpha value.
        /// </summary>
        /// <param name="alpha">Alpha value to use.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void AdjustAlpha(byte alpha)
        {
        }

        internal virtual void CreateRenderers(int count)
        {

        }

        /// <summary>
        /// No range check here; the index must lie within the array built by CreateRenderers.
        /// </summary>
        internal SurfaceRenderer GetRenderer(int index)
        {
            return renderers[index];
        }

        internal virtual void PostProcess()
        {

        }

        /// <summary>
        /// The method converts native BGRA pixels to RGBA pixel byte array.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void ConvertFromBgra()
        {

        }

        /// <summary>
        /// The method converts RGBA pixels to native pixel format.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void ConvertFromRgba()
        {

        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void FlipVertical()
        {

        }

        /// <summary>
        /// Creates mask surface with the specified bounds.
        /// </summary>
        /// <returns>Mask surface</returns>
        internal virtual IMaskRenderingSurface CreateMaskSurface(int x, int y, int width, int height)
        {
            return new PdfGray8RenderingSurface(x, y, width, height);
        }

        internal virtual PdfRenderingSurface CreateArgbSurface(int x, int y, int width, int height)
        {
            return new PdfArgbIntRenderingSurface(x, y, width, height);
        }

        /// <summary>
        /// To get bitmap data form the surface it can be pinned by GC from being relocated and we can access 
        /// it without any copying by unsafe code.
        /// This method pins array used by surface to store bitmap data to disable garbage collector
        /// form relocating this array, and thus gives unsafe acces to it. If pinning succeeded than you
        /// must call Unpin() method to allow this array be relocated by garbage collector. 
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [System.Security.SecuritySafeCritical]
        public IntPtr Pin()
        {
            // The handle is stored so that Unpin() can free it. A second call before Unpin()
            // replaces the stored handle.
            return Pin(out pinHandle);
        }

        /// <summary>
        /// To get bitmap data form the surface it can be pinned by GC from being relocated and we can access 
        /// it without any copying by unsafe code.
        /// This method pins array used by surface to store bitmap data to disable garbage collector
        /// form relocating this array, and thus gives unsafe acces to it. If pinning succeeded than you
        /// must call Unpin() method to allow this array be relocated by garbage collector. 
        /// </summary>
        /// <returns>Returns pointer to array start.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [System.Security.SecuritySafeCritical]
        public IntPtr Pin(out GCHandle handle)
        {
            Array array = null;

            // Byte and int surfaces keep their arrays in different classes, so the array is looked
            // up by type.
            PdfByteRenderingSurface sf = this as PdfByteRenderingSurface;

            if (sf != null)
            {
                array = sf.Bitmap;
            }
            else
            {
                PdfIntRenderingSurface sfi = this as PdfIntRenderingSurface;
                array = sfi.Bitmap;
            }

            // The array stays fixed in memory until the handle is freed. The returned address
            // points at element 0 and is valid only for that time.
            handle = GCHandle.Alloc(array, GCHandleType.Pinned);
            return Marshal.UnsafeAddrOfPinnedArrayElement(array, 0);
        }

        /// <summary>
        /// After pinning with Pin() method, working with surface data and is done it
        /// necessary to call Unpin() method to allow garbage collector relocate surface underlying array.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [System.Security.SecuritySafeCritical]
        public void Unpin()
        {
            // Allow gc to move the memory buffer again.
            if (this.pinHandle.IsAllocated)
                this.pinHandle.Free();
        }

        /// <summary>
        /// After pinning with Pin() method, working with surface data and is done it
        /// necessary to call Unpin() method to allow garbage collector relocate surface underlying array.
        /// </summary>
        /// <param name="handle">GCHandle which was returned by Pin() method</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [System.Security.SecuritySafeCritical]
        public void Unpin(GCHandle handle)
        {
            // Allow gc to move the memory buffer again.
            if (handle.IsAllocated)
                handle.Free();
        }

        /// <summary>
        /// Creates compatible surface.
        /// </summary>
        /// <param name="x">Surface cordinates relative to parent.</param>
        /// <param name="y">Surface cordinates relative to parent.</param>
        /// <param name="width">Surface width.</param>
        /// <param name="height">Surface height.</param>
        /// <returns>Surface.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height)
        {
            // Without copyData the new surface gets the requested bounds, but no pixels are copied
            // from this one.
            return CreateCompatibleSurface(x, y, width, height, false);
        }

        /// <summary>
        /// Creates compatible surface.
        /// </summary>
        /// <param name="x">Surface cordinates relative to parent.</param>
        /// <param name="y">Surface cordinates relative to parent.</param>
        /// <param name="width">Surface width.</param>
        /// <param name="height">Surface height.</param>
        /// <returns>Surface.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clears drawing surface by specified color
        /// </summary>
        /// <param name="color">ARGB color with alpha.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void Clear(int color)
        {
            // Unpacks 0xAARRGGBB. Each byte cast keeps only the low 8 bits of its shift, so sign
            // bits from a negative color are dropped. For example, 0x80FF2010 gives r = 0xFF, g =
            // 0x20, b = 0x10 and a = 0x80.
            byte r = (byte)(color >> 16);
            byte g = (byte)(color >> 8);
            byte b = (byte)(color);
            byte a = (byte)(color >> 24);
            Clear(r, g, b, a);
        }

        /// <summary>
        /// Clears drawing surface by specified color
        /// </summary>
        /// <param name="r">Color red component.</param>
        /// <param name="g">Color green component.</param>
        /// <param name="b">Color blue component.</param>
        /// <param name="a">Color alpha component.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void Clear(byte r, byte g, byte b, byte a)
        {

        }

        internal virtual void WriteRaw(Stream stream)
        {

        }

        /// <summary>
        /// A method to export rendering result to a stream with the specefied picture format.
        /// </summary>
        /// <param name="fileName">File name to create.</param>
        /// <param name="format">Picture format.</param>
        public void Save(string fileName, PdfPageImageFormat format)
        {
            Save(fileName, null, format);
        }

        /// <summary>
        /// A method to export rendering result to a stream with the specefied picture format.
        /// </summary>
        /// <param name="fileName">File name to create.</param>
        /// <param name="settings">Rendering settngs.</param>
        /// <param name="format">Picture format.</param>
        public void Save(string fileName, PdfRendererSettings settings, PdfPageImageFormat format)
        {
            // File.Create overwrites an existing file. The stream is flushed before disposal
            // closes it.
            using (System.IO.FileStream fs = File.Create(fileName))
            {
                this.Save(fs, settings, format);
                fs.Flush();
            }
        }

        /// <summary>
        /// A method to export rendering result to a stream with the specefied picture format.
        /// </summary>
        /// <param name="stream">Output stream.</param>
        /// <param name="format">Picture format.</param>
        public void Save(Stream stream, PdfPageImageFormat format)
        {
            Save(stream, null, format);
        }

        /// <summary>
        /// A method to export rendering result to a stream with the specefied picture format.
        /// </summary>
        /// <param name="stream">Output stream.</param>
        /// <param name="settings">Rendering settngs.</param>
        /// <param name="format">Picture format.</param>
        public void Save(Stream stream, PdfRendererSettings settings, PdfPageImageFormat format)
        {
            switch (format)
            {
                case PdfPageImageFormat.Png:
                    {
                        SavePng(this, settings, stream);
                        break;
                    }
                case PdfPageImageFormat.Tiff:
                case PdfPageImageFormat.TiffZipCompressed:
                case PdfPageImageFormat.TiffLzwCompressed:
                    {
                        // The format's numeric value is passed on and reaches EncodeFrame.
                        // Black-and-white output replaces it with 0.
                        SaveTiff(this, settings, stream, (int)format);
                        break;
                    }
                default:
                    // Any other format writes the raw pixel buffer with no image header. The base
                    // WriteRaw writes nothing.
                    WriteRaw(stream);
                    break;
            }
        }

        internal virtual RenderingSurfaceStream CreateStream()
        {
            return null;
        }

        internal virtual bool CanReuseBuffer(int width, int height)
        {
            throw new NotImplementedException();
        }

        internal virtual void SetBitmap(object data)
        {
        }

        /// <summary>
        /// Converts current surface to soft mask.
        /// </summary>
        /// <param name="luminosity">Use luminosity?</param>
        /// <returns>Mask surface</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            throw new NotImplementedException();
        }

        internal virtual int GetRowsPerStrip()
        {
            return (this.Bounds.Height);
        }

        internal virtual int GetImageByteCount()
        {
            // Assumes four bytes per pixel whatever the channel count. The RGB surface overrides
            // this with three.
            return (this.Bounds.Height * this.Bounds.Width * 4);
        }

        internal virtual void WriteTiffStrips(Stream stream, int[] stripOffsets, int[] stripByteCounts)
        {
        }

        internal virtual void WriteCompressedTiffStrips(Stream stream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
        {
        }

        /// <summary>
        /// This method is used by encoders to read bytes from surface buffer.
        /// Method is marked as public, to allow codeplex and other developers to implement their own encoders.
        /// </summary>
        /// <param name="y">Scanline.</param>
        /// <param name="buffer">Destination buffer.</param>
        /// <param name="offset">Index into destination buffer where to start placing bytes.</param>
        /// <param name="count">Byte count.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Encodes PNG at 8 bits per component, unless the settings name a black-and-white
        /// rendering surface.
        /// </summary>
        private void SavePng(PdfRenderingSurface surface, PdfRendererSettings settings, Stream stream)
        {
            int bitsPerChannel = 8;
            if (settings != null)
            {
                if (settings.RenderingSurface != null)
                {
                    if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
                    {
                        // The black-and-white target first receives the binarized pixels of this
                        // surface. That target is then encoded at 1 bit per component instead of
                        // the source.
                        bitsPerChannel = 1;
                        PdfBlackWhiteRenderingSurface bwSurface = settings.RenderingSurface as PdfBlackWhiteRenderingSurface;
                        if (bwSurface != null)
                        {
                            bwSurface.BinarizationFilter.Binarize(surface as PdfByteRenderingSurface, bwSurface);
                            surface = (bwSurface);
                        }
                        else
                        {
                            PdfBlackWhiteStripRenderingSurface bwSurface1 = settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface;
                            if (bwSurface1 != null)
                            {
                                bwSurface1.BinarizationFilter.Binarize(surface as PdfGray8StripRenderingSurface,
                                    bwSurface1);
                                surface = (bwSurface1);
                            }
                        }
                    }
                }
            }

            // Size and element count are read from the surface actually encoded, which may be the
            // black-and-white one.
            PngEncoder encoder = new PngEncoder(surface.Width, surface.Height, surface, surface.BitmapLength);
            encoder.BitsPerComponent = (bitsPerChannel);
            encoder.Encode(stream);
        }

        /// <summary>
        /// Writes one TIFF frame. format, the format value from Save, reaches
        /// EncodeFrame unchanged, except for black-and-white output.
        /// </summary>
        private void SaveTiff(PdfRenderingSurface surface, PdfRendererSettings settings, Stream stream, int format)
        {
            // TIFF PhotometricInterpretation 2 is RGB, and Gray8 switches it to 1, BlackIsZero.
            // Resolution stays at 96 dpi unless the black-and-white path takes it from the
            // settings.
            short photometricInterpretation = 2;
            int bitsPerChannel = 8;
            PdfStream cpitt = null;
            int dpix = 96;
            int dpiy = 96;

            if (surface.Type == PdfRenderingSurfaceType.Gray8)
            {
                photometricInterpretation = 1;
            }


            /*The compression tag has defined values for popular image compression schemes. Applications should be prepared to receive files using any of the services defined here. However, applications need not be prepared to receive all of the services.
            Code Compression scheme
            1 No compression
            2 CCITT Group 3 1D Modified Huffman run length encoding
            3 Fax - CCITT Group 3 fax encoding
            4 Fax - CCITT Group 4 fax encoding
            5 LZW
            6 JPEG
            32946 Deflate
            32773: PackBits compression*/

            if (settings != null)
            {
                if (settings.RenderingSurface != null)
                {
                    if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
                    {
                        bitsPerChannel = 1;

                        System.IO.Stream destination;

                        if (settings.RenderingSurface is PdfBlackWhiteStripRenderingSurface)
                        {
                            PdfBlackWhiteStripRenderingSurface bwSurface1 = settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface;

                            // An existing black-and-white surface is reused only if CanReuseBuffer says
                            // it can hold width x height. Otherwise a new one is created and
                            // stored back in the settings, so later pages reuse it.
                            if (!bwSurface1.CanReuseBuffer(surface.Width, surface.Height))
                            {
                                bwSurface1 = new PdfBlackWhiteStripRenderingSurface(surface.Width, surface.Height);
                                settings.RenderingSurface = bwSurface1;
                            }

                            bwSurface1.BinarizationFilter.Binarize(surface as PdfGray8StripRenderingSurface, bwSurface1);
                            // Its row stride is then set to bytes per row at 1 bit per pixel,
                            // rounded up. Width 100 gives (100 + 7) / 8 = 13.
                            destination = bwSurface1.CreateStream();
                            (destination as PdfStripMemoryStream).RowLength = ((surface.Width + 7) / 8);
                            surface = bwSurface1;
                        }
                        else
                        {
                            PdfBlackWhiteRenderingSurface bwSurface = settings.RenderingSurface as PdfBlackWhiteRenderingSurface;

                            if (!bwSurface.CanReuseBuffer(surface.Width, surface.Height))
                            {
                                bwSurface = new PdfBlackWhiteRenderingSurface(surface.Width, surface.Height);
                                settings.RenderingSurface = bwSurface;
                            }

                            // A reused surface may be larger than this page, so its bounds are
                            // reset to the source size. The Width and Height read below come from
                            // these bounds.
                            bwSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, surface.Width, surface.Height);
                            bwSurface.BinarizationFilter.Binarize(surface as PdfByteRenderingSurface, bwSurface);
                            destination = bwSurface.CreateStream();
                            surface = bwSurface;
                        }

                        CcittEncoder ccitt34ef = new CcittEncoder(surface.Width, surface.Height,
                            destination, true);
                        cpitt = ccitt34ef.Encode();
                        // Overrides the format value from Save for the CCITT-encoded output.
                        format = 0;
                        // Only the black-and-white path takes resolution from the settings.
                        dpix = (int)settings.InfoDpiX;
                        dpiy = (int)settings.InfoDpiY;
                    }
                }
            }

            TiffEncoder encoder = null;

            // Already encoded CCITT data uses the stream constructor. Otherwise the encoder is
            // given the surface itself and its element count.
            if (cpitt != null)
            {
                encoder = new TiffEncoder(surface.Width, surface.Height, cpitt);
            }
            else
            {
                encoder = new TiffEncoder(surface.Width, surface.Height, surface, surface.BitmapLength);
            }

            encoder.DpiX = (dpix);
            encoder.DpiY = (dpiy);
            encoder.PhotometricInterpretation = (photometricInterpretation);
            // Alpha follows the surface finally encoded, not necessarily the source.
            encoder.IncludeAlphaChannel = (surface.HasAlphaChannel);
            encoder.BitsPerComponent = (bitsPerChannel);
            encoder.EncodeFrame(stream, 3, format, 0);
        }
    }
}
