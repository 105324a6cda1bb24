/*
 * Holds page-rendering pixel surfaces: an abstract base and a generic RGBA wrapper. The base keeps
 * bounds, pixel type, channel count and alpha and group flags. Many of its virtual hooks do
 * nothing or throw here, so concrete byte- and int-backed surfaces supply storage, resizing, raw
 * output and row reads. Save picks the path by format. The PNG and TIFF encoders read from this
 * surface, or from a black-and-white surface in the settings after binarizing into it, and TIFF
 * then CCITT-encodes that surface's data; raw output goes to the UncheckGroup hook. Pin and Unpin
 * expose the backing array to native code and must be paired. The generic wrapper forwards most
 * work to an inner byte or int RGBA surface chosen by T.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging;
using MivaFen.Imaging.Tiff;
using MivaFen.Imaging.Png;
using MivaFen.Rendering.Core;
using MivaFen.Render.Mono;

namespace MivaFen.Rendering.RenderingSurfaces
{
  public abstract class PdfRenderingSurface  : IImageDataProvider
  {
    /// <summary>
    /// lastCaption is filled per index by CloneTextFile overrides and read back by
    /// CloseDockingPane. Bounds is a public field, so a subclass that reallocates storage must also
    /// keep it in step, because Width, Height, NavigatePage and TestAction are all derived from it.
    /// </summary>
    internal ServerEventArgs[] lastCaption;    protected PdfRenderingSurfaceType type;    protected int channelCount;    [EditorBrowsable(EditorBrowsableState.Never)]    public BoundingBox Bounds;
    private bool optionsLength;
    protected bool hasAlphaChannel;

    private bool outputList;
    private bool nodePosition;
    private double nodeAvailable;


    protected PdfRenderingSurface baseSurface;


    /// <summary>
    /// Holds the handle created by the parameterless Pin so the parameterless Unpin can release it.
    /// Only one handle fits here, so each Pin() must be matched by Unpin() before the next Pin().
    /// </summary>
    private GCHandle colorCount;


    /// <summary>
    /// Starting with baseSurface pointing at itself lets BaseSurface and forwarding code work on a
    /// plain surface; the RGBA wrapper's constructor replaces it with an inner surface.
    /// </summary>
    public PdfRenderingSurface()
    {
      baseSurface = this;
    }

    public PdfRenderingSurfaceType Type
    {
      get { return type; }
    }

    /// <summary>
    /// Maps the pixel layout to one of three DeploymentStream values: four channels packed in an
    /// int, four channels in bytes, and the three- or one-channel byte layouts. The initial value
    /// is overwritten in every case that returns, and any other type throws.
    /// </summary>
    internal DeploymentStream ResolveAspect
    {
      get
      {
        DeploymentStream result = DeploymentStream.nodeInstance;

        switch (type)
        {
          case PdfRenderingSurfaceType.ArgbInt:
          case PdfRenderingSurfaceType.RgbaInt:
          case PdfRenderingSurfaceType.BgraInt:
            result = DeploymentStream.syncObjectHandle;
            break;

          case PdfRenderingSurfaceType.ArgbByte:
          case PdfRenderingSurfaceType.RgbaByte:
          case PdfRenderingSurfaceType.BgraByte:
            result = DeploymentStream.firstNode;
            break;

          case PdfRenderingSurfaceType.RgbByte:
          case PdfRenderingSurfaceType.BgrByte:
          case PdfRenderingSurfaceType.Gray8:
          case PdfRenderingSurfaceType.BlackWhite:
            result = DeploymentStream.nodeInstance;
            break;

          default:
            throw new NotImplementedException();
        }

        return result;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int X
    {
      get { return Bounds.X1; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int Y
    {
      get { return Bounds.Y1; }
    }

    public virtual int Width
    {
      get { return Bounds.Width; }
    }

    public virtual int Height
    {
      get { return Bounds.Height; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual int CleanSolution
    {
      get { return channelCount; }
      internal set { channelCount = value; }
    }

    internal virtual long NavigatePage
    {
      // Total sample count: width × height × channels. For example, a 100 × 50 RGB surface gives
      // 15000. The encoders in Save receive this value along with the surface.
      get { return Bounds.Width * Bounds.Height * CleanSolution; }
    }

    internal virtual bool NavigateLine
    {
      get { return optionsLength; }
      set { optionsLength = value; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool HasAlphaChannel
    {
      get { return hasAlphaChannel; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsIsolated
    {
      get { return outputList; }
      set { outputList = value; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsKnockout
    {
      get { return nodePosition; }
      set { nodePosition = value; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public double Alpha
    {
      get { return nodeAvailable; }
      set { nodeAvailable = value; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public PdfRenderingSurface BaseSurface
    {
      get { return baseSurface; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetSize(int width, int height)
    {
      // Always resizes from origin 0,0. The base ResolveActivity does nothing, so only subclasses
      // that override it change size; the RGB subclass allocates a new, zeroed array.
      ResolveActivity(0, 0, width, height);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetLocation(int x, int y)
    {
      // The old extent must be read before X1 and Y1 are overwritten, so X2 and Y2 are set first.
      // For example, moving (10,10)-(110,60) to (0,0) gives (0,0)-(100,50).
      Bounds.X2 = x + (Bounds.X2 - Bounds.X1);
      Bounds.Y2 = y + (Bounds.Y2 - Bounds.Y1);
      Bounds.X1 = x;
      Bounds.Y1 = y;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetColorForOpaquePixels(int argb)
    {
      // do nothing
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetColorForOpaquePixelsInNativeFormat(int argb)
    {
      // do nothing
    }

    /// <summary>
    /// In the overrides shown, the four arguments are x, y, width and height; they allocate storage
    /// and set Bounds to match.
    /// </summary>
    internal virtual void ResolveActivity(int syncObjectHandle, int firstNode, int nodeInstance, int handlerID)
    {
      // do nothing
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AdjustAlpha(byte alpha)
    {
      // do nothing
    }

    internal virtual void CloneTextFile(int syncObjectHandle)
    {
      // do nothing
    }

    /// <summary>
    /// Valid only after CloneTextFile has filled lastCaption with at least index + 1 entries;
    /// otherwise the access throws.
    /// </summary>
    internal ServerEventArgs CloseDockingPane(int syncObjectHandle)
    {
      return lastCaption[syncObjectHandle];
    }

    internal virtual void DeleteNode()
    {
      // do nothing
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void ConvertFromBgra()
    {
      // do nothing
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void ConvertFromRgba()
    {
      // do nothing
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void FlipVertical()
    {
      // do nothing
    }

    /// <summary>
    /// Default factories: one for a Gray8 surface and one for an ArgbInt surface with the given
    /// four geometry arguments. Subclasses may override them to return another kind.
    /// </summary>
    internal virtual IMaskRenderingSurface SortBuilder(int syncObjectHandle, int firstNode, int nodeInstance, int handlerID)
    {
      return new PdfGray8RenderingSurface(syncObjectHandle, firstNode, nodeInstance, handlerID);
    }

    internal virtual PdfRenderingSurface ClearServer(int syncObjectHandle, int firstNode, int nodeInstance, int handlerID)
    {
      return new PdfArgbIntRenderingSurface(syncObjectHandle, firstNode, nodeInstance, handlerID);
    }



    /// <summary>
    /// Pins this instance.
    /// </summary>
    /// <returns>Intptr referring to the pinned array</returns>
    [SecuritySafeCritical()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IntPtr Pin()
    {
      //Pin the array and get access to it.
      return Pin(out colorCount);
    }

    /// <summary>
    /// Pins this instance.
    /// </summary>
    /// <param name="handle">The handle of the pinned memory.</param>
    /// <returns>Intptr referring to the pinned array</returns>
    [SecuritySafeCritical()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IntPtr Pin(out GCHandle handle)
    {
      // The backing array comes from a byte surface, or otherwise from an int surface. A surface
      // that is neither makes the second cast yield null, and reading Bitmap then throws
      // NullReferenceException.
      Array bitmap = null;
      PdfByteRenderingSurface byteSurface = this as PdfByteRenderingSurface;
      if (byteSurface != null)
      {
        bitmap = byteSurface.Bitmap;
      }
      else
      {
        bitmap = (this as PdfIntRenderingSurface).Bitmap;
      }

      // Pinning stops the garbage collector from moving the array, so the address returned below
      // stays valid until the handle is freed.
      handle = GCHandle.Alloc(bitmap, GCHandleType.Pinned);

      return Marshal.UnsafeAddrOfPinnedArrayElement(bitmap, 0);
    }

    /// <summary>
    /// Releases the pinned memory. Used to free the pinned memory
    /// </summary>
    [SecuritySafeCritical()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Unpin()
    {
      // The IsAllocated check makes a second Unpin() harmless, because Free clears the field it is
      // called on.
      if (colorCount.IsAllocated)
      {
        colorCount.Free();
      }
    }

    /// <summary>
    /// Releases the pinned memory. Used to free the pinned memory
    /// </summary>
    /// <param name="handle">Handle of the pinned memory to release</param>
    [SecuritySafeCritical()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Unpin(GCHandle handle)
    {
      // The handle arrives by value, so freeing it here does not clear the caller's copy, which
      // still reports IsAllocated afterwards.
      if (handle.IsAllocated)
      {
        handle.Free();
      }
    }

    #region Create Surface methods

    [EditorBrowsable(EditorBrowsableState.Never)]
    public PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height)
    {
      return CreateCompatibleSurface(x, y, width, height, false);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
    {
      // Subclasses that can produce a sub-surface override this; the RGB surface, for example,
      // returns an RGBA byte copy.
      throw new NotImplementedException();
    }

    #endregion

    #region Clear methods

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Clear(int color)
    {
      // Splits a packed ARGB int: bits 24–31 are alpha, 16–23 red, 8–15 green and 0–7 blue. For
      // example, 0x80FF0000 gives r=255, g=0, b=0, a=128. The 0xFF masks drop the sign bits that
      // >> carries in for negative values.
      Clear((byte)((color >> 16) & 0xFF), (byte)((color >> 8) & 0xFF), (byte)(color & 0xFF), (byte)((color >> 24) & 0xFF));
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void Clear(byte r, byte g, byte b, byte a)
    {
      //do nothing here
    }

    #endregion

    /// <summary>
    /// Raw-output hook used by Save for PdfPageImageFormat.Raw and for any unrecognised format;
    /// here it writes nothing.
    /// </summary>
    internal virtual void UncheckGroup(Stream syncObjectHandle)
    {
      // do nothing
    }

    #region Save methods

    /// <summary>
    /// Saves the page rendering as image file to a specified location.
    /// </summary>
    /// <param name="fileName">The Name of the file to be saved.</param>
    /// <param name="format">Image format.</param>
    public void Save(string fileName, PdfPageImageFormat format)
    {
      Save(fileName, null, format);
    }

    /// <summary>
    /// Saves the page rendering as image file to a specified location.
    /// </summary>
    /// <param name="fileName">The Name of the file to be saved.</param>
    /// <param name="settings">The renderer settings.</param>
    /// <param name="format">Image format.</param>
    public void Save(string fileName, PdfRendererSettings settings, PdfPageImageFormat format)
    {
      // File.Create replaces any existing file, and the using block closes it even if encoding
      // throws.
      using (var fs = File.Create(fileName))
      {
        Save(fs, settings, format);
        fs.Flush();
      }
    }

    /// <summary>
    /// Saves the page rendering as image file to a specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="format">Image format.</param>
    public void Save(Stream stream, PdfPageImageFormat format)
    {
      Save(stream, null, format);
    }

    /// <summary>
    /// Saves the page rendering as image file to a specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="settings">The renderer settings.</param>
    /// <param name="format">Image format.</param>
    public void Save(Stream stream, PdfRendererSettings settings, PdfPageImageFormat format)
    {
      switch (format)
      {
        case PdfPageImageFormat.Png:
          HideTeltanex(this, settings, stream);
          break;

        case PdfPageImageFormat.Tiff:
        case PdfPageImageFormat.TiffZipCompressed:
        case PdfPageImageFormat.TiffLzwCompressed:
          // The format value is passed as an int. It becomes the third argument of EncodeFrame
          // unless the black-and-white path resets it to 0.
          AllocateMethod(this, settings, stream, (int)format);
          break;

        case PdfPageImageFormat.Raw:
        default:
          UncheckGroup(stream);
          break;
      }
    }

    #endregion

    /// <summary>
    /// For black-and-white surfaces this returns the stream of binarized data that the TIFF path
    /// hands to the CCITT encoder. The base returns null.
    /// </summary>
    internal virtual LineContext ExitActivity()
    {
      return null;
    }

    /// <summary>
    /// AllocateMethod calls this with width and height on the settings' black-and-white surface to
    /// decide whether it can be reused. The RGB override answers whether its array holds at least
    /// width × height pixels.
    /// </summary>
    internal virtual bool FindPlugin(int syncObjectHandle, int firstNode)
    {
      throw new NotImplementedException();
    }

    internal virtual void DisableDevice(object syncObjectHandle)
    {
      // do nothing
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
    {
      throw new NotImplementedException();
    }

    internal virtual int AttachConfig()
    {
      return Bounds.Height;
    }

    internal virtual int TestAction()
    {
      // Byte size at four bytes per pixel; for example, 10 × 10 gives 400. The RGB surface
      // overrides it with three bytes per pixel.
      return Bounds.Height * Bounds.Width * 4;
    }

    internal virtual void CloneReference(Stream syncObjectHandle, int[] firstNode, int[] nodeInstance)
    {
      // do nothing
    }

    internal virtual void ListBuilder(Stream syncObjectHandle, TiffCompression firstNode, int[] nodeInstance, int[] handlerID)
    {
      // do nothing
    }

    #region IImageDataProvider Members
    /// <summary>
    /// Reads a line of image pixels
    /// </summary>
    /// <param name="y">The source pixels item</param>
    /// <param name="buffer">The destination buffer</param>
    /// <param name="offset">The zero-based byte offset in the destination buffer at which to begin storing the data </param>
    /// <param name="count">Number of pixels suppose to be in the line at the destination buffer</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
    {
      // Surfaces that do not override this cannot supply rows through IImageDataProvider.
      throw new NotSupportedException();
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// PNG path. When the settings name a black-and-white target surface, the source is binarized
    /// into that surface and the target is encoded instead at 1 bit per component. Otherwise this
    /// surface is encoded at 8 bits.
    /// </summary>
    private void HideTeltanex(PdfRenderingSurface syncObjectHandle, PdfRendererSettings firstNode, Stream nodeInstance)
    {
      int bitsPerComponent = 8;

      if ((firstNode != null) && (firstNode.RenderingSurface != null) && (firstNode.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite))
      {
        bitsPerComponent = 1;

        if (firstNode.RenderingSurface is PdfBlackWhiteRenderingSurface)
        {
          var sourceSurface = syncObjectHandle as PdfByteRenderingSurface;
          var bwSurface = firstNode.RenderingSurface as PdfBlackWhiteRenderingSurface;
          bwSurface.BinarizationFilter.ListPage(sourceSurface, bwSurface);
          // From here on, dimensions and sample count come from the binarized surface, not from
          // the rendered source.
          syncObjectHandle = bwSurface;
        }
        else if (firstNode.RenderingSurface is PdfBlackWhiteStripRenderingSurface)
        {
          var sourceSurface = syncObjectHandle as PdfGray8StripRenderingSurface;
          var bwSurface = firstNode.RenderingSurface as PdfBlackWhiteStripRenderingSurface;
          bwSurface.BinarizationFilter.ListPage(sourceSurface, bwSurface);
          syncObjectHandle = bwSurface;
        }
      }

      var pngE = new PngEncoder(syncObjectHandle.Width, syncObjectHandle.Height, syncObjectHandle, syncObjectHandle.NavigatePage)
      {
        BitsPerComponent = bitsPerComponent
      };
      pngE.Encode(nodeInstance);
    }

    /// <summary>
    /// TIFF path. Defaults are RGB photometric interpretation 2, 8 bits and 96 × 96 dpi, with Gray8
    /// switching the interpretation to 1. A black-and-white target in the settings takes over: its
    /// data is CCITT-encoded, the compression argument is forced to 0, and dpi comes from the
    /// settings.
    /// </summary>
    private void AllocateMethod(PdfRenderingSurface syncObjectHandle, PdfRendererSettings firstNode, Stream nodeInstance, int handlerID)
    {
      short photometricInterpretation = 2; // RGB
      int bitsPerComponent = 8;
      PdfStream ccittData = null;
      int dpiX = 96;
      int dpiY = 96;

      if (syncObjectHandle.Type == PdfRenderingSurfaceType.Gray8)
      {
        photometricInterpretation = 1; //BlackIsZero;
      }

      if ((firstNode != null) && (firstNode.RenderingSurface != null) && (firstNode.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite))
      {
        bitsPerComponent = 1;
        Stream ccittImageStream;
        if (firstNode.RenderingSurface is PdfBlackWhiteStripRenderingSurface)
        {
          var tmpBwSurface = firstNode.RenderingSurface as PdfBlackWhiteStripRenderingSurface;
          // The surface in the settings is reused when its buffer is large enough; otherwise a new
          // one sized to the source is created and stored back in the settings, so later saves can
          // reuse it.
          if (!tmpBwSurface.FindPlugin(syncObjectHandle.Width, syncObjectHandle.Height))
          {
            tmpBwSurface = new PdfBlackWhiteStripRenderingSurface(syncObjectHandle.Width, syncObjectHandle.Height);
            firstNode.RenderingSurface = tmpBwSurface;
          }
          var sourceSurface = syncObjectHandle as PdfGray8StripRenderingSurface;
          tmpBwSurface.BinarizationFilter.ListPage(sourceSurface, tmpBwSurface);
          ccittImageStream = tmpBwSurface.ExitActivity();
          (ccittImageStream as PartitionFactory).ConnectSymbol = (syncObjectHandle.Width + 7) / 8;
          syncObjectHandle = tmpBwSurface;
        }
        else
        {
          var tmpBwSurface = firstNode.RenderingSurface as PdfBlackWhiteRenderingSurface;
          if (!tmpBwSurface.FindPlugin(syncObjectHandle.Width, syncObjectHandle.Height))
          {
            tmpBwSurface = new PdfBlackWhiteRenderingSurface(syncObjectHandle.Width, syncObjectHandle.Height);
            firstNode.RenderingSurface = tmpBwSurface;
          }
          // A reused surface may be larger than the source, so its bounds are reset to the source
          // size before binarizing.
          tmpBwSurface.Bounds = new BoundingBox(0, 0, syncObjectHandle.Width, syncObjectHandle.Height);
          var sourceSurface = syncObjectHandle as PdfByteRenderingSurface;
          tmpBwSurface.BinarizationFilter.ListPage(sourceSurface, tmpBwSurface);
          ccittImageStream = tmpBwSurface.ExitActivity();
          syncObjectHandle = tmpBwSurface;
        }
        var ccittEncoder = new CcittEncoder(syncObjectHandle.Width, syncObjectHandle.Height, ccittImageStream, true);
        ccittData = ccittEncoder.Encode();

        handlerID = 0;
        dpiX = (int)firstNode.InfoDpiX;
        dpiY = (int)firstNode.InfoDpiY;
      }

      TiffEncoder tiffE = null;
      // When CCITT data exists, the encoder takes that data; otherwise it reads pixels from the
      // surface with NavigatePage as the sample count.
      if (ccittData != null)
      {
        tiffE = new TiffEncoder(syncObjectHandle.Width, syncObjectHandle.Height, ccittData);
      }
      else
      {
        tiffE = new TiffEncoder(syncObjectHandle.Width, syncObjectHandle.Height, syncObjectHandle, syncObjectHandle.NavigatePage);
      }

      tiffE.DpiX = dpiX;
      tiffE.DpiY = dpiY;
      tiffE.PhotometricInterpretation = photometricInterpretation;
      // Read from the surface chosen above, which after binarization is the black-and-white
      // surface.
      tiffE.IncludeAlphaChannel = syncObjectHandle.HasAlphaChannel;
      tiffE.BitsPerComponent = bitsPerComponent;
      tiffE.EncodeFrame(nodeInstance, 3, handlerID, 0);
    }

    #endregion
  }

  /// <summary>
  /// RGBA surface whose storage lives in an inner byte- or int-backed surface held in baseSurface.
  /// Size, line state and buffer checks are forwarded to that inner surface.
  /// </summary>
  public class PdfRgbaRenderingSurface<T> : PdfRenderingSurface  where T : struct
  {
    /// <summary>
    /// Caches the inner surface's Bitmap array as object so it can hold either byte[] or int[].
    /// Bitmap casts it back with as, so the cast matches only the T used at construction.
    /// </summary>
    private object handlerID;

    /// <summary>
    /// Every constructor ends in the five-argument one. That constructor builds a byte RGBA inner
    /// surface for T = byte and an int RGBA inner surface for T = int, and throws
    /// ArgumentOutOfRangeException for any other T. It then copies the inner surface's type and
    /// channel count.
    /// </summary>
    public PdfRgbaRenderingSurface(int width, int height)
      : this(0, 0, width, height)
    { }    public PdfRgbaRenderingSurface()       : this(0, 0, 0, 0)    { }     internal PdfRgbaRenderingSurface(int syncObjectHandle, int firstNode, int nodeInstance, int handlerID)       : this(null, syncObjectHandle, firstNode, nodeInstance, handlerID)     { }     [EditorBrowsable(EditorBrowsableState.Never)]    internal PdfRgbaRenderingSurface(T[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, int nodeID)     {       hasAlphaChannel = true;       if (typeof (T) == typeof (byte))       {         baseSurface = new PdfRgbaByteRenderingSurface(firstNode, nodeInstance, handlerID, nodeID);         this.handlerID = (baseSurface as PdfRgbaByteRenderingSurface).Bitmap;       }       else if (typeof (T) == typeof (int))       {         var bitmap = syncObjectHandle as int[];         baseSurface = new PdfRgbaIntRenderingSurface(bitmap, firstNode, nodeInstance, handlerID, nodeID);         this.handlerID = (baseSurface as PdfRgbaIntRenderingSurface).Bitmap;       }       else       {         throw new ArgumentOutOfRangeException(PaneStack.CloneDirectory(28803));       }       type = baseSurface.Type;       channelCount = baseSurface.CleanSolution;     }

    public override int Width
    {
      get { return baseSurface.Width; }
    }

    public override int Height
    {
      get { return baseSurface.Height; }
    }

    public T[] Bitmap
    {
      get { return handlerID as T[]; }
    }

    internal override bool NavigateLine
    {
      get
      {
        return baseSurface.NavigateLine;
      }
      set
      {
        baseSurface.NavigateLine = value;
      }
    }

    /// <summary>
    /// After the inner surface resizes, the cached array is read again, so Bitmap follows any array
    /// the inner surface replaced.
    /// </summary>
    internal override void ResolveActivity(int syncObjectHandle, int firstNode, int nodeInstance, int handlerID)
    {
      baseSurface.ResolveActivity(syncObjectHandle, firstNode, nodeInstance, handlerID);
      if (typeof(T) == typeof(byte))
      {
        this.handlerID = (baseSurface as PdfRgbaByteRenderingSurface).Bitmap;
      }
      else if (typeof(T) == typeof(int))
      {
        this.handlerID = (baseSurface as PdfRgbaIntRenderingSurface).Bitmap;
      }
    }

    internal override LineContext ExitActivity()
    {
      return baseSurface.ExitActivity();
    }

    internal override bool FindPlugin(int syncObjectHandle, int firstNode)
    {
      return baseSurface.FindPlugin(syncObjectHandle, firstNode);
    }

    /// <summary>
    /// Byte data is written in one call. Int data is copied row by row into a scratch buffer with
    /// Buffer.BlockCopy, whose offsets count bytes, so row i starts at byte i × width × 4. For
    /// example, with width 2, row 3 starts at byte 24, which is int index 6.
    /// </summary>
    internal override void CloneReference(Stream syncObjectHandle, int[] firstNode, int[] nodeInstance)
    {
      var rowWidth = Bounds.Width * 4;
      var height = Bounds.Height;
      var buffer = new byte[rowWidth];
      if (typeof(T) == typeof(byte))
      {
        var bitmap = Bitmap as byte[];
        syncObjectHandle.Write(bitmap, 0, rowWidth * height);
      }
      else
      {
        var bitmap = Bitmap as int[];
        for (var i = 0; i < height; i++)
        {
          Buffer.BlockCopy(bitmap, i * rowWidth, buffer, 0, rowWidth);
          // Reverses each pixel's four bytes: b0 b1 b2 b3 becomes b3 b2 b1 b0.
          for (var j = 0; j < buffer.Length; j += 4)
          {
            var temp = buffer[j + 3];
            buffer[j + 3] = buffer[j];
            buffer[j] = temp;

            temp = buffer[j + 1];
            buffer[j + 1] = buffer[j + 2];
            buffer[j + 2] = temp;
          }
          syncObjectHandle.Write(buffer, 0, rowWidth);
        }
      }
    }

    #region IImageDataProvider Members

    /// <summary>
    /// Reads a line of image pixels
    /// </summary>
    /// <param name="y">The source pixels item</param>
    /// <param name="buffer">The destination buffer</param>
    /// <param name="offset">The zero-based byte offset in the destination buffer at which to begin storing the data </param>
    /// <param name="count">Number of pixels suppose to be in the line at the destination buffer</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
    {
      // Copies exactly one row of width × 4 bytes regardless of count. For int storage, the bytes
      // of each pixel are then reversed in place in the destination, starting at offset.
      var rowWidth = Bounds.Width * 4;
      if (typeof(T) == typeof(byte))
      {
        var bitmap = Bitmap as byte[];
        Buffer.BlockCopy(bitmap, y * rowWidth, buffer, offset, rowWidth);
      }
      else
      {
        var bitmap = Bitmap as int[];
        Buffer.BlockCopy(bitmap, y * rowWidth, buffer, offset, rowWidth);
        for (var i = offset; i < rowWidth + offset; i += 4)
        {
          var temp = buffer[i + 3];
          buffer[i + 3] = buffer[i];
          buffer[i] = temp;

          temp = buffer[i + 1];
          buffer[i + 1] = buffer[i + 2];
          buffer[i + 2] = temp;
        }
      }
    }
    #endregion
  }
}
