/*
 * Provides the shared state and behaviour of a pixel surface: a bounding box, a surface type, a
 * channel count, alpha, knockout and isolation flags, and the export path. Subclasses own the
 * pixel array and override the empty or throwing virtual hooks that allocate, clear, convert and
 * stream it. Save picks a format and sends the surface to a PNG encoder, to a TIFF encoder, or to
 * ToggleForm for raw bytes. For TIFF, the settings can supply a black-and-white surface, in which
 * case the page is first binarized and CCITT-encoded. Pin and Unpin expose the pixel array to
 * native code through a pinned GCHandle, and baseSurface lets a wrapper forward to an inner
 * surface.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using MivaFen.Content;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using System.IO;
using System.ComponentModel;
using MivaFen.Core.Filters;
using MivaFen.Core;
using MivaFen.Render.Xamarin.Mac;
namespace MivaFen.Rendering.RenderingSurfaces
{
	public abstract class PdfRenderingSurface : IImageDataProvider
	{
		/// <summary>
		/// Entries are created by a subclass's ListDatabase override and read back one at a time
		/// through ListSelection; the base class itself never fills the array.
		/// </summary>
		internal StubScope[] parentManager;
		/// <summary>
		/// Set by subclasses when they size their buffer; QuoteImage and SaveTiff branch on it.
		/// </summary>
		protected PdfRenderingSurfaceType type;
		protected int channelCount;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public BoundingBox Bounds;
		private bool enableMemory;
		protected bool hasAlphaChannel;
		private bool isIsolated;
		private bool isKnockout;
		private double alpha;
		protected PdfRenderingSurface baseSurface;
		/// <summary>
		/// Holds the handle made by the parameterless Pin, so that the parameterless Unpin can free
		/// it later.
		/// </summary>
		private GCHandle pinHandle;
		public PdfRenderingSurfaceType Type
		{
			get
			{
				return this.type;
			}
		}
		internal ProjectHelper QuoteImage
		{
			get
			{
				// Groups the surface types: the four-channel byte layouts map to one value, the
				// four-channel int layouts to another, and RGB, BGR, Gray8 and bi-level to a
				// third; any other type throws NotImplementedException.
				ProjectHelper result = ProjectHelper.currentCategory;
				switch (this.type)
				{
					case PdfRenderingSurfaceType.ArgbByte:
					case PdfRenderingSurfaceType.RgbaByte:
					case PdfRenderingSurfaceType.BgraByte:
						result = ProjectHelper.queryHeader;
						break;
					case PdfRenderingSurfaceType.ArgbInt:
					case PdfRenderingSurfaceType.RgbaInt:
					case PdfRenderingSurfaceType.BgraInt:
						result = ProjectHelper.addressInstance;
						break;
					case PdfRenderingSurfaceType.RgbByte:
					case PdfRenderingSurfaceType.BgrByte:
					case PdfRenderingSurfaceType.Gray8:
					case PdfRenderingSurfaceType.BlackWhite:
						result = ProjectHelper.currentCategory;
						break;
					default:
						throw new NotImplementedException();
				}
				return result;
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public int X
		{
			get
			{
				return this.Bounds.X1;
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public int Y
		{
			get
			{
				return this.Bounds.Y1;
			}
		}
		public virtual int Width
		{
			get
			{
				return this.Bounds.Width;
			}
		}
		public virtual int Height
		{
			get
			{
				return this.Bounds.Height;
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual int ReduceMenu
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
		internal virtual long BuildConnection
		{
			get
			{
				// Total buffer size in channel units, handed to the PNG and TIFF encoders; for
				// example, a 100 x 50 RGB surface gives 100 * 50 * 3 = 15000.
				return (long)(this.Bounds.Width * this.Bounds.Height * this.ReduceMenu);
			}
		}
		internal virtual bool EnableMemory
		{
			get
			{
				return this.enableMemory;
			}
			set
			{
				this.enableMemory = value;
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool HasAlphaChannel
		{
			get
			{
				return this.hasAlphaChannel;
			}
		}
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
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfRenderingSurface BaseSurface
		{
			get
			{
				return this.baseSurface;
			}
		}
		public PdfRenderingSurface()
		{
			// A plain surface is its own base; wrappers replace this with an inner surface and
			// forward size and memory queries to it.
			this.baseSurface = this;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetSize(int width, int height)
		{
			// Resizes to width x height at origin (0, 0) through the subclass's TestStub, which in
			// the RGB surface allocates a fresh buffer, so existing pixels are not kept.
			this.TestStub(0, 0, width, height);
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetLocation(int x, int y)
		{
			// Moves the box while keeping its size, so the far corner must be computed from the
			// old X1/Y1 before they are overwritten; for example, box (10, 20)-(110, 70) moved to
			// (0, 0) becomes (0, 0)-(100, 50).
			this.Bounds.X2 = x + (this.Bounds.X2 - this.Bounds.X1);
			this.Bounds.Y2 = y + (this.Bounds.Y2 - this.Bounds.Y1);
			this.Bounds.X1 = x;
			this.Bounds.Y1 = y;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void SetColorForOpaquePixels(int argb)
		{
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void SetColorForOpaquePixelsInNativeFormat(int argb)
		{
		}
		/// <summary>
		/// Size-and-allocate hook called by SetSize and by the RGB surface's constructors; it does
		/// nothing here.
		/// </summary>
		internal virtual void TestStub(int x, int y, int width, int height)
		{
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void AdjustAlpha(byte alpha)
		{
		}
		internal virtual void ListDatabase(int count)
		{
		}
		/// <summary>
		/// Returns an entry made by ListDatabase, which must first have run with a count greater
		/// than index, or the array access fails.
		/// </summary>
		internal StubScope ListSelection(int index)
		{
			return this.parentManager[index];
		}
		internal virtual void DisconnectPlugin()
		{
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void ConvertFromBgra()
		{
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void ConvertFromRgba()
		{
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void FlipVertical()
		{
		}
		internal virtual IMaskRenderingSurface ReplaceMenuItem(int x, int y, int width, int height)
		{
			// Default factories: a Gray8 surface for masks and an ArgbInt surface for other
			// temporaries at the given bounds; subclasses may override them to pick other layouts.
			return new PdfGray8RenderingSurface(x, y, width, height);
		}
		internal virtual PdfRenderingSurface LoadImage(int x, int y, int width, int height)
		{
			return new PdfArgbIntRenderingSurface(x, y, width, height);
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never), SecuritySafeCritical]
		public IntPtr Pin()
		{
			// Stores the handle in pinHandle, so calling this a second time before Unpin()
			// replaces the stored handle, and Unpin() then frees only the newest one.
			return this.Pin(out this.pinHandle);
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never), SecuritySafeCritical]
		public IntPtr Pin(out GCHandle handle)
		{
			// Only byte-backed and int-backed surfaces are handled, and the array is taken from
			// whichever of the two this object is. Pinning stops the garbage collector from moving
			// the array, so the returned address of element 0 stays valid until the handle is
			// freed.
			Array array = null;
			PdfByteRenderingSurface pdfByteRenderingSurface = this as PdfByteRenderingSurface;
			if (pdfByteRenderingSurface != null)
			{
				array = pdfByteRenderingSurface.Bitmap;
			}
			else
			{
				array = (this as PdfIntRenderingSurface).Bitmap;
			}
			handle = GCHandle.Alloc(array, GCHandleType.Pinned);
			return Marshal.UnsafeAddrOfPinnedArrayElement(array, 0);
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never), SecuritySafeCritical]
		public void Unpin()
		{
			// IsAllocated stops a second Unpin, or one without a prior Pin, from freeing an
			// unallocated handle, which would throw.
			if (this.pinHandle.IsAllocated)
			{
				this.pinHandle.Free();
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never), SecuritySafeCritical]
		public void Unpin(GCHandle handle)
		{
			if (handle.IsAllocated)
			{
				handle.Free();
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height)
		{
			return this.CreateCompatibleSurface(x, y, width, height, false);
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			throw new NotImplementedException();
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Clear(int color)
		{
			// Unpacks a 0xAARRGGBB integer, then forwards to the per-channel overload; for
			// example, 0xFF336699 gives r = 0x33, g = 0x66, b = 0x99, a = 0xFF.
			this.Clear((byte)(color >> 16 & 255), (byte)(color >> 8 & 255), (byte)(color & 255), (byte)(color >> 24 & 255));
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void Clear(byte r, byte g, byte b, byte a)
		{
		}
		/// <summary>
		/// Raw-output hook that Save uses for PdfPageImageFormat.Raw; it writes nothing here.
		/// </summary>
		internal virtual void ToggleForm(Stream stream)
		{
		}
		public void Save(string fileName, PdfPageImageFormat format)
		{
			this.Save(fileName, null, format);
		}
		public void Save(string fileName, PdfRendererSettings settings, PdfPageImageFormat format)
		{
			// File.Create overwrites any existing file of that name, and the using block closes
			// the stream even if encoding throws.
			using (FileStream fileStream = File.Create(fileName))
			{
				this.Save(fileStream, settings, format);
				fileStream.Flush();
			}
		}
		public void Save(Stream stream, PdfPageImageFormat format)
		{
			this.Save(stream, null, format);
		}
		public void Save(Stream stream, PdfRendererSettings settings, PdfPageImageFormat format)
		{
			// Png goes to SavePng, and the three Tiff formats go to SaveTiff with the enum's
			// integer value as the compression argument. Raw, or any other value, falls through to
			// ToggleForm, which in the RGB surface writes the bare pixel bytes.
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
					break;
			}
			this.ToggleForm(stream);
		}
		internal virtual TreeNodeProvider BatchBuildTemplate()
		{
			return null;
		}
		/// <summary>
		/// Reports whether the existing buffer can hold width x height pixels; when this returns
		/// false, SaveTiff replaces the settings' surface with a new one.
		/// </summary>
		internal virtual bool AllocateResource(int width, int height)
		{
			throw new NotImplementedException();
		}
		internal virtual void AllocateReference(object data)
		{
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
		{
			throw new NotImplementedException();
		}
		internal virtual int CheckDatabase()
		{
			return this.Bounds.Height;
		}
		internal virtual int CloseResource()
		{
			// Byte size of the pixel data at four bytes per pixel; the RGB surface overrides it
			// with three.
			return this.Bounds.Height * this.Bounds.Width * 4;
		}
		internal virtual void NavigateConnection(Stream stream, int[] stripOffsets, int[] stripByteCounts)
		{
		}
		internal virtual void ProcessMenu(Stream stream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
		{
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}
		private void SavePng(PdfRenderingSurface surface, PdfRendererSettings settings, Stream output)
		{
			// PNG output defaults to 8 bits per component. When the settings carry a
			// black-and-white surface, the page is binarized into that surface and it is encoded
			// at 1 bit instead.
			int bitDepth = 8;
			if (settings != null && settings.RenderingSurface != null && settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
			{
				bitDepth = 1;
				PdfBlackWhiteRenderingSurface pdfBlackWhiteRenderingSurface = settings.RenderingSurface as PdfBlackWhiteRenderingSurface;
				if (pdfBlackWhiteRenderingSurface != null)
				{
					// The binarization filter reads the source surface and writes into the
					// black-and-white one. The full-page variant takes a byte surface as its
					// source, and the strip variant takes a Gray8 strip surface.
					pdfBlackWhiteRenderingSurface.BinarizationFilter.ChangeNode(surface as PdfByteRenderingSurface, pdfBlackWhiteRenderingSurface);
					surface = pdfBlackWhiteRenderingSurface;
				}
				else
				{
					PdfBlackWhiteStripRenderingSurface pdfBlackWhiteStripRenderingSurface = settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface;
					if (pdfBlackWhiteStripRenderingSurface != null)
					{
						pdfBlackWhiteStripRenderingSurface.BinarizationFilter.ChangeNode(surface as PdfGray8StripRenderingSurface, pdfBlackWhiteStripRenderingSurface);
						surface = pdfBlackWhiteStripRenderingSurface;
					}
				}
			}
			PngEncoder pngEncoder = new PngEncoder(surface.Width, surface.Height, surface, surface.BuildConnection)
			{
				BitsPerComponent = bitDepth
			};
			pngEncoder.Encode(output);
		}
		private void SaveTiff(PdfRenderingSurface surface, PdfRendererSettings settings, Stream output, int compression)
		{
			// 2 and 1 are the TIFF PhotometricInterpretation codes for RGB and for grayscale with
			// black as zero, and Gray8 surfaces use the latter. The output is 96 dpi unless the
			// bilevel branch takes the resolution from the settings.
			short photometricInterpretation = 2;
			int bitDepth = 8;
			PdfStream pdfStream = null;
			int dpiX = 96;
			int dpiY = 96;
			if (surface.Type == PdfRenderingSurfaceType.Gray8)
			{
				photometricInterpretation = 1;
			}
			if (settings != null && settings.RenderingSurface != null && settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
			{
				bitDepth = 1;
				Stream bilevelStream;
				if (settings.RenderingSurface is PdfBlackWhiteStripRenderingSurface)
				{
					PdfBlackWhiteStripRenderingSurface pdfBlackWhiteStripRenderingSurface = settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface;
					// Reuses the settings' strip surface when its buffer fits this page; otherwise
					// a new one is made and stored back into the settings, so later pages can
					// reuse it.
					if (!pdfBlackWhiteStripRenderingSurface.AllocateResource(surface.Width, surface.Height))
					{
						pdfBlackWhiteStripRenderingSurface = new PdfBlackWhiteStripRenderingSurface(surface.Width, surface.Height);
						settings.RenderingSurface = pdfBlackWhiteStripRenderingSurface;
					}
					pdfBlackWhiteStripRenderingSurface.BinarizationFilter.ChangeNode(surface as PdfGray8StripRenderingSurface, pdfBlackWhiteStripRenderingSurface);
					bilevelStream = pdfBlackWhiteStripRenderingSurface.BatchBuildTemplate();
					NetworkAttribute networkAttribute;
					bilevelStream = networkAttribute = bilevelStream as NetworkAttribute;
					// Packed row length at 1 bit per pixel, rounded up to whole bytes; for
					// example, a width of 10 gives (10 + 7) / 8 = 2.
					networkAttribute.ListSelection = (surface.Width + 7) / 8;
					surface = pdfBlackWhiteStripRenderingSurface;
				}
				else
				{
					PdfBlackWhiteRenderingSurface pdfBlackWhiteRenderingSurface = settings.RenderingSurface as PdfBlackWhiteRenderingSurface;
					if (!pdfBlackWhiteRenderingSurface.AllocateResource(surface.Width, surface.Height))
					{
						pdfBlackWhiteRenderingSurface = new PdfBlackWhiteRenderingSurface(surface.Width, surface.Height);
						settings.RenderingSurface = pdfBlackWhiteRenderingSurface;
					}
					// The reused or new surface's bounds are set to this page's size before the
					// page is binarized into it.
					pdfBlackWhiteRenderingSurface.Bounds = new BoundingBox(0, 0, surface.Width, surface.Height);
					pdfBlackWhiteRenderingSurface.BinarizationFilter.ChangeNode(surface as PdfByteRenderingSurface, pdfBlackWhiteRenderingSurface);
					bilevelStream = pdfBlackWhiteRenderingSurface.BatchBuildTemplate();
					surface = pdfBlackWhiteRenderingSurface;
				}
				// Once the bits are CCITT-encoded, the TIFF encoder below is built from that
				// stream rather than from the surface, with compression set to 0 and the
				// resolution taken from the settings.
				pdfStream = new CcittEncoder(surface.Width, surface.Height, bilevelStream, true).Encode();
				compression = 0;
				dpiX = (int)settings.InfoDpiX;
				dpiY = (int)settings.InfoDpiY;
			}
			TiffEncoder tiffEncoder;
			if (pdfStream != null)
			{
				tiffEncoder = new TiffEncoder(surface.Width, surface.Height, pdfStream);
			}
			else
			{
				tiffEncoder = new TiffEncoder(surface.Width, surface.Height, surface, surface.BuildConnection);
			}
			tiffEncoder.DpiX = dpiX;
			tiffEncoder.DpiY = dpiY;
			tiffEncoder.PhotometricInterpretation = photometricInterpretation;
			// Alpha and bit depth follow the surface actually encoded, which is the bilevel one
			// when that branch ran.
			tiffEncoder.IncludeAlphaChannel = surface.HasAlphaChannel;
			tiffEncoder.BitsPerComponent = bitDepth;
			tiffEncoder.EncodeFrame(output, 3, compression, 0);
		}
	}
}
