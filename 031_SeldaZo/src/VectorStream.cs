/*
 * A rendering surface that holds one int per pixel in a row-major array, with row length uriLength
 * and row count nextVersion. The constructors either allocate a zeroed array or wrap a supplied
 * one, and they set Bounds from the origin and size. Further methods fill the surface, copy
 * regions into new surfaces and swap the backing array. Others reorder each pixel's bytes in
 * place, with optional flattening onto white, and write or read pixels as bytes.
 */
using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
  internal class VectorStream : MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface
  {
    internal VectorStream(int activeVersion, int currentUri) : this(0, 0, activeVersion, currentUri) {
    }

    internal VectorStream() {
      this.InsertMethod(0, 0, 0, 0);
    }

    internal VectorStream(int activeVersion, int currentUri, int valuesLength, int rootLine) {
      this.InsertMethod(activeVersion, currentUri, valuesLength, rootLine);
    }

    /// <summary>
    /// The supplied array is used as is; every read and write indexes it as width × height ints.
    /// </summary>
    internal VectorStream(int[] activeVersion, int currentUri, int valuesLength, int rootLine, int addressDisposed) {
      this.FormatDirectory(activeVersion, currentUri, valuesLength, rootLine, addressDisposed);
    }

    internal override void InsertMethod(int activeVersion, int currentUri, int valuesLength, int rootLine) {
      this.FormatDirectory(null, activeVersion, currentUri, valuesLength, rootLine);
    }

    /// <summary>
    /// Parameters are array, x, y, width and height; a null array allocates width × height zeroed
    /// ints.
    /// </summary>
    internal void FormatDirectory(int[] activeVersion, int currentUri, int valuesLength, int rootLine, int addressDisposed) {
      this.hasAlphaChannel = true;
      this.uriLength = rootLine;
      this.nextVersion = addressDisposed;
      this.bitmap = activeVersion;
      if (activeVersion == null) {
        this.bitmap = new int[rootLine * addressDisposed];
      }
      this.channelCount = 4;
      this.type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.BgraInt;
      this.Bounds = new MivaFen.Rendering.Core.BoundingBox(currentUri, valuesLength, currentUri + this.uriLength, valuesLength + this.nextVersion);
    }

    /// <summary>
    /// Reverses the byte order of every pixel in place. When SearchNetwork is set, each pixel is
    /// also composited onto white and made opaque: each channel becomes (α·c + (256 − α)·255)
    /// &gt;&gt; 8. So α = 128 turns 0 into 127, and α = 0 gives pure white.
    /// </summary>
    internal override void ListDevice() {
      byte hasAlphaChannel, uriLength, nextVersion, bitmap;
      if (this.SearchNetwork) {
        for (int channelCount = 0; channelCount < this.bitmap.Length; channelCount += 1) {
          hasAlphaChannel = (byte)(this.bitmap[channelCount] >> 16 & 255);
          uriLength = (byte)(this.bitmap[channelCount] >> 8 & 255);
          nextVersion = (byte)(this.bitmap[channelCount] & 255);
          bitmap = (byte)(this.bitmap[channelCount] >> 24);
          if (bitmap < 255) {
            if (bitmap == 0) {
              nextVersion = (byte)(uriLength = (byte)(hasAlphaChannel = 255));
            } else {
              int secondaryActions = (256 - bitmap) * 255;
              hasAlphaChannel = (byte)(bitmap * hasAlphaChannel + secondaryActions >> 8);
              uriLength = (byte)(bitmap * uriLength + secondaryActions >> 8);
              nextVersion = (byte)(bitmap * nextVersion + secondaryActions >> 8);
            }
          }
          // Bits 0..7, 8..15 and 16..23 move to 24..31, 16..23 and 8..15, and 255 fills the low
          // byte.
          this.bitmap[channelCount] = (nextVersion << 24) + (uriLength << 16) + (hasAlphaChannel << 8) + 255;
        }
      } else {
        for (int vectorGenerator = 0; vectorGenerator < this.bitmap.Length; vectorGenerator += 1) {
          bitmap = (byte)(this.bitmap[vectorGenerator] >> 24 & 255);
          hasAlphaChannel = (byte)(this.bitmap[vectorGenerator] >> 16 & 255);
          uriLength = (byte)(this.bitmap[vectorGenerator] >> 8 & 255);
          nextVersion = (byte)(this.bitmap[vectorGenerator] & 255);
          this.bitmap[vectorGenerator] = (nextVersion << 24) + (uriLength << 16) + (hasAlphaChannel << 8) + bitmap;
        }
      }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData) {
      VectorStream vectorFactory = new VectorStream(x, y, width, height);
      if (copyData) {
        // Source rows start at (y − Y1 + row) × row length + (x − X1), so the region must lie
        // inside this surface's bounds.
        for (int categoryResolver = 0; categoryResolver < height; categoryResolver += 1) {
          System.Array.Copy(this.bitmap, (y - this.Bounds.Y1 + categoryResolver) * this.uriLength + (x - this.Bounds.X1), vectorFactory.bitmap, categoryResolver * width, width);
        }
      }
      return vectorFactory;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a) {
      // Packs as a << 24 | r << 16 | g << 8 | b; an alpha of 128 or more gives a negative int with
      // the same bits.
      int networkLength = (a << 24) + (r << 16) + (g << 8) + b;
      for (int frameCount = 0; frameCount < this.bitmap.Length; frameCount += 1) {
        this.bitmap[frameCount] = networkLength;
      }
    }

    /// <summary>
    /// Streams pixels in chunks of up to 8192, filling a 32768-byte buffer at four bytes each;
    /// 20000 pixels go out as 8192, 8192 and 3616. Each pixel is written as its bits 8..15, 16..23,
    /// 24..31 and then 0..7. An empty array writes nothing.
    /// </summary>
    internal override void SelectDeployment(System.IO.Stream activeVersion) {
      int currentUri = System.Math.Min(8192, this.bitmap.Length);
      int valuesLength = this.bitmap.Length;
      int rootLine = 0;
      int xmiIterator = 0;
      byte[] iteratorBasicNext = new byte[32768];
      for (; valuesLength > 0; ) {
        xmiIterator = 0;
        for (int iteratorInt32 = 0; iteratorInt32 < currentUri; iteratorInt32 += 1) {
          iteratorBasicNext[4 * xmiIterator] = (byte)(this.bitmap[rootLine] >> 8 & 255);
          iteratorBasicNext[4 * xmiIterator + 1] = (byte)(this.bitmap[rootLine] >> 16 & 255);
          iteratorBasicNext[4 * xmiIterator + 2] = (byte)(this.bitmap[rootLine] >> 24 & 255);
          iteratorBasicNext[4 * xmiIterator + 3] = (byte)(this.bitmap[rootLine] & 255);
          rootLine += 1;
          xmiIterator += 1;
        }
        activeVersion.Write(iteratorBasicNext, 0, xmiIterator * 4);
        valuesLength -= currentUri;
        currentUri = System.Math.Min(8192, valuesLength);
      }
    }

    /// <summary>
    /// Compares the pixel count of the given size with the current array length.
    /// </summary>
    internal override bool ListDeployment(int activeVersion, int currentUri) {
      return activeVersion * currentUri <= this.bitmap.Length;
    }

    /// <summary>
    /// The object must be an int array; any other type fails the cast.
    /// </summary>
    internal override void RebuildPlugin(object activeVersion) {
      this.bitmap = (int[])activeVersion;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count) {
      // Copies one row of Width × 4 bytes from row y, then rotates each four-byte group left by
      // one, so bytes b0 b1 b2 b3 become b1 b2 b3 b0.
      int bitmap = this.Bounds.Width * 4;
      System.Buffer.BlockCopy(this.Bitmap, y * bitmap, buffer, offset, bitmap);
      for (int i = offset; i < bitmap + offset; i += 4) {
        byte hasAlphaChannel = buffer[i];
        buffer[i] = buffer[i + 1];
        buffer[i + 1] = buffer[i + 2];
        buffer[i + 2] = buffer[i + 3];
        buffer[i + 3] = hasAlphaChannel;
      }
    }
  }
}
