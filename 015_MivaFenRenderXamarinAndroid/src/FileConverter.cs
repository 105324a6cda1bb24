/*
 * Blends pixels into a destination buffer under a per-pixel coverage mask, in eight overrides of
 * ConnectionTree methods that differ only in pixel layout and in whether the source is a buffer or
 * one packed colour. A pixel with a nonzero mask byte has its source channels scaled by that byte,
 * and is skipped if the scaled alpha is zero. Otherwise source and destination colour are
 * multiplied by their alphas and merged channel by channel as s + d − ((s·d+255)>>8). The class
 * holds no fields, so calls may come in any order, and only dst is ever written.
 */
namespace MivaFen.Render.Xamarin.Android
{
/// <summary>
/// Every override walks pixel indexes 0 to count − 1, and mask always holds one byte per pixel at
/// maskOffset + idx, whatever the pixel width of src and dst.
/// </summary>
internal class FileConverter : ConnectionTree {

    public FileConverter() {
    }
    /// <summary>
    /// Blends count packed-int pixels from src into dst, each int holding alpha in bits 24–31, red
    /// 16–23, green 8–15 and blue 0–7. Each array needs offset + count elements, or indexing throws
    /// IndexOutOfRangeException; a count of zero or less writes nothing.
    /// </summary>
    internal override void CopyBitmap(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset) {
      {byte  dstA, dstR, dstG, dstB, dstRp, dstGp, dstBp, srcA, srcR, srcG, srcB, srcRp, srcGp, srcBp;

      int  idx;for (idx = 0; idx < count; idx = idx + 1) {
        // A zero mask byte leaves the destination pixel untouched.
        if (mask[maskOffset + idx] != 0) {
          srcA = (byte) ((src[srcOffset + idx] >> 24) & 255);
          srcR = (byte) ((src[srcOffset + idx] >> 16) & 255);
          srcG = (byte) ((src[srcOffset + idx] >> 8) & 255);
          srcB = (byte) (src[srcOffset + idx] & 255);
          // A full mask of 255 skips scaling, while partial coverage scales all four source
          // channels. For example, mask 128 on red 200 gives (25600+255)>>8 = 100.
          if (mask[maskOffset + idx] < 255) {
            srcR = (byte) (((srcR * mask[maskOffset + idx]) + 255) >> 8);
            srcG = (byte) (((srcG * mask[maskOffset + idx]) + 255) >> 8);
            srcB = (byte) (((srcB * mask[maskOffset + idx]) + 255) >> 8);
            srcA = (byte) (((srcA * mask[maskOffset + idx]) + 255) >> 8);
          }
          // A source whose alpha is zero after scaling would add nothing, so the destination is
          // left as it is.
          if (srcA != 0) {
            // Premultiplies colour by alpha. The +255 keeps full values full, since
            // (255·255+255)>>8 = 65280>>8 = 255.
            srcRp = (byte) ((srcR * srcA + 255) >> 8);
            srcGp = (byte) ((srcG * srcA + 255) >> 8);
            srcBp = (byte) ((srcB * srcA + 255) >> 8);
            dstA = (byte) ((dst[dstOffset + idx] >> 24) & 255);
            dstR = (byte) ((dst[dstOffset + idx] >> 16) & 255);
            dstG = (byte) ((dst[dstOffset + idx] >> 8) & 255);
            dstB = (byte) ((dst[dstOffset + idx] & 255));
            dstRp = (byte) ((dstR * dstA + 255) >> 8);
            dstGp = (byte) ((dstG * dstA + 255) >> 8);
            dstBp = (byte) ((dstB * dstA + 255) >> 8);
            // Merges premultiplied channels. The result never falls below the larger input and
            // never exceeds 255, so the byte cast cannot wrap; for example, 128 and 128 give 256 −
            // 64 = 192. The stored channels stay premultiplied.
            dstR = (byte) (srcRp + dstRp - ((srcRp * dstRp + 255) >> 8));
            dstG = (byte) (srcGp + dstGp - ((srcGp * dstGp + 255) >> 8));
            dstB = (byte) (srcBp + dstBp - ((srcBp * dstBp + 255) >> 8));
            // Alpha merges with the same formula, the union of the two coverages.
            dstA = (byte) (srcA + dstA - ((srcA * dstA + 255) >> 8));
            // Repacks in the same bit layout. An alpha of 128 or more lands in the sign bit and
            // makes the int negative, which the reads above absorb by masking each shifted byte
            // with 255.
            dst[dstOffset + idx] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
          }
        }
      }}
    }
    /// <summary>
    /// Same blend as the int-buffer overload, except that every covered pixel takes one packed
    /// colour in the same bit layout as its source.
    /// </summary>
    internal override void CopyBitmap(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
      {byte  dstA, dstR, dstG, dstB, dstRp, dstGp, dstBp, srcA, srcR, srcG, srcB, srcRp, srcGp, srcBp;

      int  idx;for (idx = 0; idx < count; idx = idx + 1) {
        if (mask[maskOffset + idx] != 0) {
          // Unpacked afresh for each pixel because the mask scaling below overwrites these locals.
          srcA = (byte) ((color >> 24) & 255);
          srcR = (byte) ((color >> 16) & 255);
          srcG = (byte) ((color >> 8) & 255);
          srcB = (byte) (color & 255);
          if (mask[maskOffset + idx] < 255) {
            srcR = (byte) (((srcR * mask[maskOffset + idx]) + 255) >> 8);
            srcG = (byte) (((srcG * mask[maskOffset + idx]) + 255) >> 8);
            srcB = (byte) (((srcB * mask[maskOffset + idx]) + 255) >> 8);
            srcA = (byte) (((srcA * mask[maskOffset + idx]) + 255) >> 8);
          }
          if (srcA != 0) {
            srcRp = (byte) ((srcR * srcA + 255) >> 8);
            srcGp = (byte) ((srcG * srcA + 255) >> 8);
            srcBp = (byte) ((srcB * srcA + 255) >> 8);
            dstA = (byte) ((dst[dstOffset + idx] >> 24) & 255);
            dstR = (byte) ((dst[dstOffset + idx] >> 16) & 255);
            dstG = (byte) ((dst[dstOffset + idx] >> 8) & 255);
            dstB = (byte) ((dst[dstOffset + idx] & 255));
            dstRp = (byte) ((dstR * dstA + 255) >> 8);
            dstGp = (byte) ((dstG * dstA + 255) >> 8);
            dstBp = (byte) ((dstB * dstA + 255) >> 8);
            dstR = (byte) (srcRp + dstRp - ((srcRp * dstRp + 255) >> 8));
            dstG = (byte) (srcGp + dstGp - ((srcGp * dstGp + 255) >> 8));
            dstB = (byte) (srcBp + dstBp - ((srcBp * dstBp + 255) >> 8));
            dstA = (byte) (srcA + dstA - ((srcA * dstA + 255) >> 8));
            dst[dstOffset + idx] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
          }
        }
      }}
    }
    /// <summary>
    /// Pixels here are four bytes each, in red, green, blue, alpha order. Pixel idx therefore
    /// starts at offset + 4·idx in src and dst, while mask advances one byte per pixel, so src and
    /// dst need offset + 4·count bytes.
    /// </summary>
    internal override void CopyBitmap(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
      {byte  dstA, dstR, dstG, dstB, dstRp, dstGp, dstBp, srcA, srcR, srcG, srcB, srcRp, srcGp, srcBp;

      int  idx;for (idx = 0; idx < count; idx = idx + 1) {
        if (mask[maskOffset + idx] != 0) {
          srcR = src[srcOffset + 4 * idx];
          srcG = src[srcOffset + 4 * idx + 1];
          srcB = src[srcOffset + 4 * idx + 2];
          srcA = src[srcOffset + 4 * idx + 3];
          if (mask[maskOffset + idx] < 255) {
            srcR = (byte) ((srcR * mask[maskOffset + idx] + 255) >> 8);
            srcG = (byte) ((srcG * mask[maskOffset + idx] + 255) >> 8);
            srcB = (byte) ((srcB * mask[maskOffset + idx] + 255) >> 8);
            srcA = (byte) ((srcA * mask[maskOffset + idx] + 255) >> 8);
          }
          if (srcA != 0) {
            srcRp = (byte) ((srcR * srcA + 255) >> 8);
            srcGp = (byte) ((srcG * srcA + 255) >> 8);
            srcBp = (byte) ((srcB * srcA + 255) >> 8);
            // Destination bytes are read in the same order and written back in place below.
            dstR = dst[dstOffset + 4 * idx];
            dstG = dst[dstOffset + 4 * idx + 1];
            dstB = dst[dstOffset + 4 * idx + 2];
            dstA = dst[dstOffset + 4 * idx + 3];
            dstRp = (byte) ((dstR * dstA + 255) >> 8);
            dstGp = (byte) ((dstG * dstA + 255) >> 8);
            dstBp = (byte) ((dstB * dstA + 255) >> 8);
            dstR = (byte) (srcRp + dstRp - ((srcRp * dstRp + 255) >> 8));
            dstG = (byte) (srcGp + dstGp - ((srcGp * dstGp + 255) >> 8));
            dstB = (byte) (srcBp + dstBp - ((srcBp * dstBp + 255) >> 8));
            dstA = (byte) (srcA + dstA - ((srcA * dstA + 255) >> 8));
            dst[dstOffset + 4 * idx] = dstR;
            dst[dstOffset + 4 * idx + 1] = dstG;
            dst[dstOffset + 4 * idx + 2] = dstB;
            dst[dstOffset + 4 * idx + 3] = dstA;
          }
        }
      }}
    }
    /// <summary>
    /// A packed colour is blended into four-byte pixels. The int keeps alpha in its top byte even
    /// though the buffer stores alpha last, so the unpacking reorders the channels.
    /// </summary>
    internal override void CopyBitmap(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
      {byte  dstA, dstR, dstG, dstB, dstRp, dstGp, dstBp, srcA, srcR, srcG, srcB, srcRp, srcGp, srcBp;

      int  idx;for (idx = 0; idx < count; idx = idx + 1) {
        if (mask[maskOffset + idx] != 0) {
          srcA = (byte) ((color >> 24) & 255);
          srcR = (byte) ((color >> 16) & 255);
          srcG = (byte) ((color >> 8) & 255);
          srcB = (byte) (color & 255);
          if (mask[maskOffset + idx] < 255) {
            srcR = (byte) ((srcR * mask[maskOffset + idx] + 255) >> 8);
            srcG = (byte) ((srcG * mask[maskOffset + idx] + 255) >> 8);
            srcB = (byte) ((srcB * mask[maskOffset + idx] + 255) >> 8);
            srcA = (byte) ((srcA * mask[maskOffset + idx] + 255) >> 8);
          }
          if (srcA != 0) {
            srcRp = (byte) ((srcR * srcA + 255) >> 8);
            srcGp = (byte) ((srcG * srcA + 255) >> 8);
            srcBp = (byte) ((srcB * srcA + 255) >> 8);
            dstR = dst[dstOffset + 4 * idx];
            dstG = dst[dstOffset + 4 * idx + 1];
            dstB = dst[dstOffset + 4 * idx + 2];
            dstA = dst[dstOffset + 4 * idx + 3];
            dstRp = (byte) ((dstR * dstA + 255) >> 8);
            dstGp = (byte) ((dstG * dstA + 255) >> 8);
            dstBp = (byte) ((dstB * dstA + 255) >> 8);
            dstR = (byte) (srcRp + dstRp - ((srcRp * dstRp + 255) >> 8));
            dstG = (byte) (srcGp + dstGp - ((srcGp * dstGp + 255) >> 8));
            dstB = (byte) (srcBp + dstBp - ((srcBp * dstBp + 255) >> 8));
            dstA = (byte) (srcA + dstA - ((srcA * dstA + 255) >> 8));
            dst[dstOffset + 4 * idx] = dstR;
            dst[dstOffset + 4 * idx + 1] = dstG;
            dst[dstOffset + 4 * idx + 2] = dstB;
            dst[dstOffset + 4 * idx + 3] = dstA;
          }
        }
      }}
    }
    /// <summary>
    /// Blends four-byte red, green, blue, alpha source pixels into a three-byte red, green, blue
    /// destination, so src advances by 4·idx and dst by 3·idx. With no alpha byte in dst, dstA
    /// fixed at 255 treats every destination pixel as opaque.
    /// </summary>
    internal override void ProcessToolbar(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {byte  dstA = 255;
      {byte  dstR, dstG, dstB, dstRp, dstGp, dstBp, srcA, srcR, srcG, srcB, srcRp, srcGp, srcBp;

      int  idx;for (idx = 0; idx < count; idx = idx + 1) {
        if (mask[maskOffset + idx] != 0) {
          srcR = src[srcOffset + 4 * idx];
          srcG = src[srcOffset + 4 * idx + 1];
          srcB = src[srcOffset + 4 * idx + 2];
          srcA = src[srcOffset + 4 * idx + 3];
          if (mask[maskOffset + idx] < 255) {
            srcR = (byte) ((srcR * mask[maskOffset + idx] + 255) >> 8);
            srcG = (byte) ((srcG * mask[maskOffset + idx] + 255) >> 8);
            srcB = (byte) ((srcB * mask[maskOffset + idx] + 255) >> 8);
            srcA = (byte) ((srcA * mask[maskOffset + idx] + 255) >> 8);
          }
          if (srcA != 0) {
            srcRp = (byte) ((srcR * srcA + 255) >> 8);
            srcGp = (byte) ((srcG * srcA + 255) >> 8);
            srcBp = (byte) ((srcB * srcA + 255) >> 8);
            dstR = dst[dstOffset + 3 * idx];
            dstG = dst[dstOffset + 3 * idx + 1];
            dstB = dst[dstOffset + 3 * idx + 2];
            // With dstA at 255, premultiplying returns each channel unchanged; for example,
            // (100·255+255)>>8 = 25755>>8 = 100.
            dstRp = (byte) ((dstR * dstA + 255) >> 8);
            dstGp = (byte) ((dstG * dstA + 255) >> 8);
            dstBp = (byte) ((dstB * dstA + 255) >> 8);
            dstR = (byte) (srcRp + dstRp - ((srcRp * dstRp + 255) >> 8));
            dstG = (byte) (srcGp + dstGp - ((srcGp * dstGp + 255) >> 8));
            dstB = (byte) (srcBp + dstBp - ((srcBp * dstBp + 255) >> 8));
            // Only the three colour bytes are written, since the destination has nowhere to hold
            // an alpha.
            dst[dstOffset + 3 * idx] = dstR;
            dst[dstOffset + 3 * idx + 1] = dstG;
            dst[dstOffset + 3 * idx + 2] = dstB;
          }
        }
      }}
    }
    /// <summary>
    /// Same opaque three-byte destination blend, with one packed colour (alpha in its top byte) as
    /// the source for every covered pixel.
    /// </summary>
    internal override void ProcessToolbar(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {byte  dstA = 255;
      {byte  dstR, dstG, dstB, dstRp, dstGp, dstBp, srcA, srcR, srcG, srcB, srcRp, srcGp, srcBp;

      int  idx;for (idx = 0; idx < count; idx = idx + 1) {
        if (mask[maskOffset + idx] != 0) {
          srcA = (byte) ((color >> 24) & 255);
          srcR = (byte) ((color >> 16) & 255);
          srcG = (byte) ((color >> 8) & 255);
          srcB = (byte) (color & 255);
          if (mask[maskOffset + idx] < 255) {
            srcR = (byte) ((srcR * mask[maskOffset + idx] + 255) >> 8);
            srcG = (byte) ((srcG * mask[maskOffset + idx] + 255) >> 8);
            srcB = (byte) ((srcB * mask[maskOffset + idx] + 255) >> 8);
            srcA = (byte) ((srcA * mask[maskOffset + idx] + 255) >> 8);
          }
          if (srcA != 0) {
            srcRp = (byte) ((srcR * srcA + 255) >> 8);
            srcGp = (byte) ((srcG * srcA + 255) >> 8);
            srcBp = (byte) ((srcB * srcA + 255) >> 8);
            dstR = dst[dstOffset + 3 * idx];
            dstG = dst[dstOffset + 3 * idx + 1];
            dstB = dst[dstOffset + 3 * idx + 2];
            dstRp = (byte) ((dstR * dstA + 255) >> 8);
            dstGp = (byte) ((dstG * dstA + 255) >> 8);
            dstBp = (byte) ((dstB * dstA + 255) >> 8);
            dstR = (byte) (srcRp + dstRp - ((srcRp * dstRp + 255) >> 8));
            dstG = (byte) (srcGp + dstGp - ((srcGp * dstGp + 255) >> 8));
            dstB = (byte) (srcBp + dstBp - ((srcBp * dstBp + 255) >> 8));
            dst[dstOffset + 3 * idx] = dstR;
            dst[dstOffset + 3 * idx + 1] = dstG;
            dst[dstOffset + 3 * idx + 2] = dstB;
          }
        }
      }}
    }
    /// <summary>
    /// In this grey version, src holds two bytes per pixel, grey then alpha, and dst holds one grey
    /// byte per pixel, kept opaque through dstA = 255. The merge runs on that single channel.
    /// </summary>
    internal override void UnregisterIcon(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {byte  dstA = 255;
      {byte  dstGray, dstGrayP, srcA, srcGray, srcGrayP;

      int  idx;for (idx = 0; idx < count; idx = idx + 1) {
        if (mask[maskOffset + idx] != 0) {
          srcGray = src[srcOffset + 2 * idx];
          srcA = src[srcOffset + 2 * idx + 1];
          if (mask[maskOffset + idx] < 255) {
            srcGray = (byte) ((srcGray * mask[maskOffset + idx] + 255) >> 8);
            srcA = (byte) ((srcA * mask[maskOffset + idx] + 255) >> 8);
          }
          if (srcA != 0) {
            // Grey 200 at alpha 128, for example, becomes (25600+255)>>8 = 100 before merging.
            srcGrayP = (byte) ((srcGray * srcA + 255) >> 8);
            dstGray = dst[dstOffset + idx];
            dstGrayP = (byte) ((dstGray * dstA + 255) >> 8);
            dstGray = (byte) (srcGrayP + dstGrayP - ((srcGrayP * dstGrayP + 255) >> 8));
            dst[dstOffset + idx] = dstGray;
          }
        }
      }}
    }
    /// <summary>
    /// Only the low 16 bits of color are read, with alpha from bits 8–15 and grey from bits 0–7.
    /// Any higher bits are ignored.
    /// </summary>
    internal override void UnregisterIcon(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {byte  dstA = 255;
      {byte  dstGray, dstGrayP, srcA, srcGray, srcGrayP;

      int  idx;for (idx = 0; idx < count; idx = idx + 1) {
        if (mask[maskOffset + idx] != 0) {
          srcA = (byte) ((color >> 8) & 255);
          srcGray = (byte) (color & 255);
          if (mask[maskOffset + idx] < 255) {
            srcGray = (byte) ((srcGray * mask[maskOffset + idx] + 255) >> 8);
            srcA = (byte) ((srcA * mask[maskOffset + idx] + 255) >> 8);
          }
          if (srcA != 0) {
            srcGrayP = (byte) ((srcGray * srcA + 255) >> 8);
            dstGray = dst[dstOffset + idx];
            dstGrayP = (byte) ((dstGray * dstA + 255) >> 8);
            dstGray = (byte) (srcGrayP + dstGrayP - ((srcGrayP * dstGrayP + 255) >> 8));
            dst[dstOffset + idx] = dstGray;
          }
        }
      }}
    }
}
}
