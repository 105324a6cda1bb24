/*
 * Holds a raster as an array of pixel rows in RGBA form, either four bytes per pixel or one packed
 * int per pixel, chosen by T. Clear fills every row with one colour. CloseMenuItem can composite
 * translucent pixels over white, and for int rows it repacks each pixel from ARGB to
 * R<<24|G<<16|B<<8|A. NavigateForm and ViewTreeNode then write the rows to a stream, raw or
 * Deflate/LZW compressed, one strip per row, recording each strip's offset and byte length.
 * CreateCompatibleSurface copies a sub-rectangle into a new surface, and RemoveCommand builds a
 * two-byte gray-plus-alpha image.
 */
namespace MivaFen.Rendering.RenderingSurfaces
{
  using System;
  using System.ComponentModel;
  using System.IO;
  using MivaFen.Core;
  using MivaFen.Core.Cos;
  using MivaFen.Core.Drawing;
  using MivaFen.Core.Filters;
  using MivaFen.Graphics;
  using MivaFen.Imaging.Tiff;

  /// <summary>
  /// The element type sets the layout: byte rows hold R,G,B,A bytes in that order, and any other T
  /// is handled as int rows with one packed pixel per element. Every cast to byte[][] or int[][]
  /// below relies on that split.
  /// </summary>
  public class PdfRgbaStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
  {
    public PdfRgbaStripRenderingSurface(int width, int height) : this(0, 0, width, height) { }
    
    public PdfRgbaStripRenderingSurface() : this(0, 0, 0, 0) { }

    internal PdfRgbaStripRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height) { }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal PdfRgbaStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
    {
      // pixelSize counts array elements per pixel; OrderForm uses it to turn a pixel width into a
      // required row length.
      if (typeof(T).Equals(typeof(byte)))
      {
        this.type = PdfRenderingSurfaceType.RgbaByte;
        this.pixelSize = 4;
      }
      else
      {
        this.type = PdfRenderingSurfaceType.RgbaInt;
        this.pixelSize = 1;
      }

      // Only the constructors that pass no bitmap reach ExitGroup with the requested bounds; a
      // supplied bitmap goes to the base unchanged.
      if (bitmap == null)
      {
        this.ExitGroup(x, y, width, height);
      }

      this.hasAlphaChannel = true;
      this.channelCount = 4;
    }

    internal override void ExitGroup(int x, int y, int width, int height)
    {
      base.ExitGroup(x, y, width, height);
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
    {
      if (typeof(T).Equals(typeof(byte)))
      {
        foreach (byte[] line in (byte[][])(object)this.Bitmap)
        {
          for (int x = 0; x < line.Length; x += 4)
          {
            line[x + 0] = r;
            line[x + 1] = g;
            line[x + 2] = b;
            line[x + 3] = a;
          }
        }
      }
      else
      {
        // Packs as ARGB. For a=255, r=0x10, g=0x20, b=0x30 this gives 0xFF102030, which is
        // negative as an int because alpha reaches the sign bit; only the bit pattern matters.
        int color = (a << 24) + (r << 16) + (g << 8) + b;

        foreach (int[] line in (int[][])(object)this.Bitmap)
        {
          for (int x = 0; x < line.Length; x++)
          {
            line[x] = color;
          }
        }
      }
    }

    /// <summary>
    /// With FreeAddin set, composites every pixel with alpha below 255 over white and makes it
    /// opaque. Byte rows change only in that case. Int rows are also always repacked from the ARGB
    /// order Clear writes to R&lt;&lt;24|G&lt;&lt;16|B&lt;&lt;8|A, the layout the byte reversal in
    /// the writers turns into R,G,B,A bytes on a little-endian machine.
    /// </summary>
    internal override void CloseMenuItem()
    {
      if (typeof(T).Equals(typeof(byte)))
      {
        if (this.FreeAddin) //flatten out transparency
        {
          byte r;
          byte g;
          byte b;
          byte a;
          int factor;

          foreach (byte[] line in (byte[][])(object)this.Bitmap)
          {
            for (int x = 0; x < line.Length; x += 4)
            {
              a = line[x + 3];

              if (a < 255)
              {
                // A fully transparent pixel becomes opaque white directly instead of going through
                // the blend.
                if (a == 0)
                {
                  line[x + 0] = line[x + 1] = line[x + 2] = line[x + 3] = 255;
                }
                else
                {
                  r = line[x + 0];
                  g = line[x + 1];
                  b = line[x + 2];
                  // Blend over white is (a*c + (256-a)*255) >> 8. For a=128: c=0 gives 32640>>8 =
                  // 127, and c=255 gives 65280>>8 = 255.
                  factor = ((256 - a) * 255);

                  r = (byte)((a * r + factor) >> 8);
                  g = (byte)((a * g + factor) >> 8);
                  b = (byte)((a * b + factor) >> 8);

                  line[x + 0] = r;
                  line[x + 1] = g;
                  line[x + 2] = b;
                  line[x + 3] = 255;
                }
              }
            }
          }
        }
      }
      else
      {
        byte r;
        byte g;
        byte b;
        byte a;
        int factor;

        int[][] bitmap = ((int[][])(object)this.Bitmap);

        if (this.FreeAddin) //flatten out transparency
        {
          for (int i = 0; i < bitmap.Length; i++)
          {
            int[] i_line = bitmap[i];

            for (int j = 0; j < i_line.Length; j++)
            {
              r = (byte)((i_line[j] >> 16) & 0xff);
              g = (byte)((i_line[j] >> 8) & 0xff);
              b = (byte)(i_line[j] & 0xff);
              // The byte cast keeps only the low 8 bits, so sign extension from shifting a
              // negative packed value does not reach alpha.
              a = (byte)(i_line[j] >> 24);

              if (a < 255)
              {
                if (a == 0)
                {
                  a = b = g = r = 255;
                }
                else
                {
                  factor = ((256 - a) * 255);

                  r = (byte)((a * r + factor) >> 8);
                  g = (byte)((a * g + factor) >> 8);
                  b = (byte)((a * b + factor) >> 8);
                }
              }

              // Colours move up one byte and alpha is written as 255, since the pixel is now
              // opaque.
              i_line[j] = (r << 24) + (g << 16) + (b << 8) + (byte)255;
            }
          }
        }
        else
        {
          for (int i = 0; i < bitmap.Length; i++)
          {
            int[] i_line = bitmap[i];

            for (int j = 0; j < i_line.Length; j++)
            {
              a = (byte)((i_line[j] >> 24) & 0xff);
              r = (byte)((i_line[j] >> 16) & 0xff);
              g = (byte)((i_line[j] >> 8) & 0xff);
              b = (byte)(i_line[j] & 0xff);

              // Without flattening, the channels are only reordered, with alpha moved from the top
              // byte to the bottom byte.
              i_line[j] = (r << 24) + (g << 16) + (b << 8) + a;
            }
          }
        }
      }
    }

    internal override bool OrderForm(int width, int height)
    {
      T[][] bitmap = this.Bitmap;

      // True when there are at least height rows and the first row has at least width*pixelSize
      // elements. For example, a byte surface 100 pixels wide needs rows of at least 400 bytes,
      // and an int surface needs 100 elements.
      return !(bitmap.Length < height || bitmap[0].Length < width * this.pixelSize);
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
    {
      // The new surface gets its own storage through the bitmap-less constructor. With copyData,
      // the rectangle must lie inside this surface's Bounds, or Array.Copy throws.
      PdfRgbaStripRenderingSurface<T> instance = new PdfRgbaStripRenderingSurface<T>(x, y, width, height);

      if (copyData)
      {
        if (typeof(T).Equals(typeof(byte)))
        {
          byte[][] Bitmap = (byte[][])(object)this.Bitmap;
          byte[][] bmp = (byte[][])(object)instance.Bitmap;

          for (int i = 0; i < height; i++)
          {
            // Source rows and columns are relative to Bounds. With X1=10, Y1=20 and a request at
            // x=15, y=25, row i comes from source row 5+i, starting at byte (15-10)*4 = 20.
            Array.Copy(Bitmap[y - this.Bounds.Y1 + i], (x - this.Bounds.X1) * 4, bmp[i], 0, width * 4);
          }
        }
        else
        {
          int[][] Bitmap = (int[][])(object)this.Bitmap;
          int[][] bmp = (int[][])(object)instance.Bitmap;

          for (int i = 0; i < height; i++)
          {
            Array.Copy(Bitmap[y - this.Bounds.Y1 + i], (x - this.Bounds.X1), bmp[i], 0, width);
          }
        }
      }

      return instance;
    }

    internal MivaFen.Render.Xamarin.iOS.AssistantEventArgs RemoveCommand()
    {
      // Reads this bitmap as byte rows and writes two bytes per pixel, gray then alpha, into a
      // result sharing this surface's bounds.
      MivaFen.Render.Xamarin.iOS.AssistantEventArgs instance = new MivaFen.Render.Xamarin.iOS.AssistantEventArgs(this.Bounds.X1, this.Bounds.Y1, this.Bounds.Width, this.Bounds.Height);
      byte[][] Bitmap = (byte[][])(object)this.Bitmap;
      byte[][] ms = instance.Bitmap;
      double r;
      double g;
      double b;
      double a;

      for (int i = 0; i < this.Height; i++)
      {
        for (int j = 0; j < this.Width; j++)
        {
          r = Bitmap[i][4 * j + 0];
          g = Bitmap[i][4 * j + 1];
          b = Bitmap[i][4 * j + 2];
          a = Bitmap[i][4 * j + 3];

          // Luminance uses weights 0.299/0.587/0.114, truncated by the cast. Pure red 255 gives
          // 76.245, stored as 76.
          ms[i][2 * j] = (byte)((r * 0.299) + (g * 0.587) + (b * 0.114));
          ms[i][2 * j + 1] = (byte)(a);
        }
      }

      return instance;
    }

    internal override void NavigateForm(System.IO.Stream stream, int[] offsets, int[] lengths)
    {
      if (typeof(T).Equals(typeof(byte)))
      {
        byte[][] bitmap = (byte[][])(object)this.Bitmap;

        for (int y = 0; y < this.Height; y++)
        {
          // Each row's start position is recorded before it is written, so offsets and lengths
          // need at least Height entries.
          offsets[y] = (int)stream.Position;

          stream.Write(bitmap[y], 0, this.Width * 4);

          lengths[y] = this.Width * 4;
        }
      }
      else
      {
        byte[] strip = new byte[this.Width * 4];
        int[][] bitmap = (int[][])(object)this.Bitmap;
        byte placeholder;

        for (int y = 0; y < this.Height; y++)
        {
          // Buffer.BlockCopy counts bytes, so Width*4 bytes is Width ints copied in machine byte
          // order.
          Buffer.BlockCopy(bitmap[y], 0, strip, 0, this.Width * 4);

          //reverse the byte order of each pixel
          for (int x = 0; x < strip.Length; x += 4)
          {
            placeholder = strip[x + 3];
            strip[x + 3] = strip[x + 0];
            strip[x + 0] = placeholder;

            placeholder = strip[x + 1];
            strip[x + 1] = strip[x + 2];
            strip[x + 2] = placeholder;
          }

          offsets[y] = (int)stream.Position;

          stream.Write(strip, 0, this.Width * 4);

          lengths[y] = this.Width * 4;
        }
      }
    }

    internal override void ViewTreeNode(System.IO.Stream stream, TiffCompression compression, int[] offsets, int[] lengths)
    {
      // Row width in bytes, taken from Bounds.
      int width = this.Bounds.Width * 4;
      int height = this.Bounds.Height;

      if (typeof(T).Equals(typeof(byte)))
      {
        byte[][] bitmap = (byte[][])(object)this.Bitmap;

        // Any compression other than Deflate falls through to the LZW branch.
        if (compression == TiffCompression.Deflate)
        {
          for (int y = 0; y < height; y++)
          {
            offsets[y] = (int)stream.Position;

            // The MemoryStream reads the first width bytes of the row array directly.
            MemoryStream ms = new MemoryStream(bitmap[y], 0, width);

            long length = Filter.FlateEncode(ms, stream);

            // The stream position is set from the returned length so the next row starts right
            // after this one's compressed bytes.
            stream.Position = offsets[y] + length;
            lengths[y] = (int)length;
          }
        }
        else
        {
          for (int y = 0; y < height; y++)
          {
            offsets[y] = (int)stream.Position;

            MemoryStream ms = new MemoryStream(bitmap[y], 0, width);

            // A new LzwFilter with an empty dictionary encodes each row independently.
            LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());

            lzwFilter.Encode(ms, stream);

            // The row's length is measured from how far the stream advanced.
            lengths[y] = (int)(stream.Position - offsets[y]);
          }
        }
      }
      else
      {
        // One scratch buffer is reused for every row, since each row is copied in fully before it
        // is encoded.
        byte[] strip = new byte[width];
        int[][] bitmap = (int[][])(object)this.Bitmap;
        byte placeholder;

        if (compression == TiffCompression.Deflate)
        {
          for (int y = 0; y < height; y++)
          {
            offsets[y] = (int)stream.Position;

            Buffer.BlockCopy(bitmap[y], 0, strip, 0, width);

            //reverse the byte order of each pixel
            for (int x = 0; x < strip.Length; x += 4)
            {
              placeholder = strip[x + 3];
              strip[x + 3] = strip[x + 0];
              strip[x + 0] = placeholder;

              placeholder = strip[x + 1];
              strip[x + 1] = strip[x + 2];
              strip[x + 2] = placeholder;
            }

            // This wraps the scratch buffer holding the reordered row just produced.
            MemoryStream ms = new MemoryStream(strip);

            long length = Filter.FlateEncode(ms, stream);

            stream.Position = offsets[y] + length;
            lengths[y] = (int)length;
          }
        }
        else
        {
          for (int y = 0; y < height; y++)
          {
            offsets[y] = (int)stream.Position;

            Buffer.BlockCopy(bitmap[y], 0, strip, 0, width);

            //reverse the byte order of each pixel
            for (int x = 0; x < strip.Length; x += 4)
            {
              placeholder = strip[x + 3];
              strip[x + 3] = strip[x + 0];
              strip[x + 0] = placeholder;

              placeholder = strip[x + 1];
              strip[x + 1] = strip[x + 2];
              strip[x + 2] = placeholder;
            }

            MemoryStream ms = new MemoryStream(strip);

            LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());

            lzwFilter.Encode(ms, stream);

            lengths[y] = (int)(stream.Position - offsets[y]);
          }
        }
      }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
    {
      // Copies one row of Bounds.Width*4 bytes into buffer at offset, so buffer needs offset+width
      // bytes.
      int width = this.Bounds.Width * 4;

      if (typeof(T).Equals(typeof(byte)))
      {
        Buffer.BlockCopy(((byte[][])(object)this.Bitmap)[y], 0, buffer, offset, width);
      }
      else
      {
        Buffer.BlockCopy(((int[][])(object)this.Bitmap)[y], 0, buffer, offset, width);

        //reverse the byte order of each pixel
        byte placeholder;

        // The byte swap runs in place inside buffer, starting at offset, so bytes outside the
        // copied row are left untouched.
        for (int x = offset; x < width + offset; x += 4)
        {
          placeholder = buffer[x + 3];
          buffer[x + 3] = buffer[x + 0];
          buffer[x + 0] = placeholder;

          placeholder = buffer[x + 1];
          buffer[x + 1] = buffer[x + 2];
          buffer[x + 2] = placeholder;
        }
      }
    }
  }
}
