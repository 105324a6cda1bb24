/*
 * Provides a three-byte-per-pixel RGB surface with no alpha, backed by a byte array of width ×
 * height × 3. ResolveActivity allocates that array and sets Bounds, and the constructors rely on
 * it. Raw output, row reads and TIFF compression (Flate or LZW) read the array directly.
 * Sub-surfaces come back as RGBA byte surfaces with opaque alpha.
 */
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Render.Mono;

namespace MivaFen.Rendering.RenderingSurfaces
{
  public class PdfRgbRenderingSurface : PdfByteRenderingSurface
  {
    public PdfRgbRenderingSurface(int width, int height)
      : this(0, 0, width, height)
    {
      // Chains through the internal constructor's ResolveActivity, then marks the surface as
      // having no alpha channel.
      hasAlphaChannel = false;
    }

    public PdfRgbRenderingSurface()
    {
      ResolveActivity(0, 0, 0, 0);
    }

    internal PdfRgbRenderingSurface(int syncObjectHandle, int firstNode, int nodeInstance, int handlerID)
    {
      ResolveActivity(syncObjectHandle, firstNode, nodeInstance, handlerID);
    }

    internal override void ResolveActivity(int syncObjectHandle, int firstNode, int nodeInstance, int handlerID)
    {
      // A new zeroed array replaces the old one, so resizing discards existing pixels. Bounds
      // becomes (x, y)-(x + width, y + height).
      bitmap = new byte[nodeInstance * handlerID * 3];
      channelCount = 3;
      type = PdfRenderingSurfaceType.RgbByte;
      Bounds = new BoundingBox(syncObjectHandle, firstNode, syncObjectHandle + nodeInstance, firstNode + handlerID);
    }
    
    internal override void CloneTextFile(int syncObjectHandle)
    {
      // Creates one GroupLoader per index, each tied to this surface, for CloseDockingPane to
      // return.
      lastCaption = new GroupLoader[syncObjectHandle];
      for (var i = 0; i < syncObjectHandle; i++)
      {
        lastCaption[i] = new GroupLoader(this);
      }
    }

    internal override int TestAction()
    {
      return Bounds.Height * Bounds.Width * 3;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
    {
      var newSurface = new PdfRgbaByteRenderingSurface(x, y, width, height);
      if (copyData)
      {
        var pos = 0;
        int bufPos;

        for (var j = 0; j < height; j++)
        {
          for (var i = 0; i < width; i++)
          {
            // The source index uses the full surface Width, and the destination uses the new
            // width. For example, with Width 100, x = 10, y = 5 and i = j = 0, source byte 3 × (5
            // × 100 + 10) = 1530 goes to destination byte 0.
            bufPos = 3 * ((j + y) * Width + (i + x));
            pos = 4 * (j * width + i);

            newSurface.Bitmap[pos] = bitmap[bufPos];
            newSurface.Bitmap[pos + 1] = bitmap[bufPos + 1];
            newSurface.Bitmap[pos + 2] = bitmap[bufPos + 2];
            // RGB has no alpha, so every copied pixel becomes fully opaque.
            newSurface.Bitmap[pos + 3] = 255;
          }
        }
      }
      return newSurface;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
    {
      // The alpha argument is ignored because pixels store only three channels.
      for (var i = 0; i < bitmap.Length; i += 3)
      {
        bitmap[i] = r;
        bitmap[i + 1] = g;
        bitmap[i + 2] = b;
      }
    }

    internal override void UncheckGroup(Stream syncObjectHandle)
    {
      syncObjectHandle.Write(bitmap, 0, Width * Height * 3);
    }

    internal override bool FindPlugin(int syncObjectHandle, int firstNode)
    {
      // True when the existing array holds at least width × height pixels, so a larger buffer also
      // counts as fitting.
      return syncObjectHandle * firstNode * 3 <= bitmap.Length;
    }

    internal override void DisableDevice(object syncObjectHandle)
    {
      // Adopts the given array as storage without copying; anything other than byte[] throws
      // InvalidCastException.
      bitmap = (byte[])syncObjectHandle;
    }

    internal override void CloneReference(Stream syncObjectHandle, int[] firstNode, int[] nodeInstance)
    {
      var rowWidth = Bounds.Width * 3;
      var height = Bounds.Height;
      var bitmap = Bitmap;
      syncObjectHandle.Write(bitmap, 0, rowWidth * height);
    }

    internal override void ListBuilder(Stream syncObjectHandle, TiffCompression firstNode, int[] nodeInstance, int[] handlerID)
    {
      var rowWidth = Bounds.Width;
      var height = Bounds.Height;
      var bitmap = Bitmap;

      if (firstNode == TiffCompression.ZipCompression)
      {
        var streamPos = syncObjectHandle.Position;
        var length = Filter.FlateEncode(new MemoryStream(bitmap), syncObjectHandle);
        // Moves the stream to just past the compressed bytes, using the length FlateEncode
        // returns.
        syncObjectHandle.Position = streamPos + length;
      }
      else
      {
        var dataStream = new MemoryStream(bitmap);
        // The LZW filter is built with an empty dictionary.
        var lzwFilter = new LzwFilter(new PdfCosDictionary());
        lzwFilter.Encode(dataStream, syncObjectHandle);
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
      var bitmap = Bitmap;
      var linePixelsCount = Bounds.Width * 3;
      // Copies exactly one row of Width × 3 bytes starting at y × Width × 3; count is ignored.
      System.Buffer.BlockCopy(bitmap, y * linePixelsCount, buffer, offset, linePixelsCount);
    }

    #endregion
  }
}
