/*
 * Composites pixels into a destination through a per-pixel coverage mask, with one Deploy overload
 * for each pairing of packed int or RGBA byte destination with a source buffer or a single color.
 * Every overload scales the source by the mask and skips pixels whose mask or masked alpha is
 * zero. Channels are combined as r1 + r0 - 2·min(r1·a0, r0·a1)/255, the difference blend for
 * premultiplied channels, and alpha becomes a1 + a0 - a1·a0/255.
 */
using System;

namespace MivaFen.Render.Win {
   internal class WindowConverter : Server {
      public WindowConverter() : base() {
      }

      /// <summary>
      /// Source and destination pack one pixel per int, with alpha in bits 24-31 followed by red,
      /// green and blue. Pixel i of each buffer sits at its offset plus i, and the mask holds one
      /// byte per pixel.
      /// </summary>
      internal override void Deploy(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset) {
         byte a0, r0, g0, b0;
         byte a1, r1, g1, b1;

         for (int i = 0; i < count; i++) {
            // Zero coverage leaves the destination pixel untouched.
            if (mask[maskOffset + i] == 0) {
               continue;
            }

            a1 = (byte)((source[sourceOffset + i] >> 24) & 0xff);
            r1 = (byte)((source[sourceOffset + i] >> 16) & 0xff);
            g1 = (byte)((source[sourceOffset + i] >> 8) & 0xff);
            b1 = (byte)(source[sourceOffset + i] & 0xff);

            // (x·m + 255) >> 8 stands in for x·m/255: x = 200 and m = 128 give 25855 >> 8 = 100.
            // Full coverage of 255 is skipped because the formula would return x anyway.
            if (mask[maskOffset + i] < 0xff) {
               r1 = (byte)((r1 * mask[maskOffset + i] + 0xff) >> 8);
               g1 = (byte)((g1 * mask[maskOffset + i] + 0xff) >> 8);
               b1 = (byte)((b1 * mask[maskOffset + i] + 0xff) >> 8);
               a1 = (byte)((a1 * mask[maskOffset + i] + 0xff) >> 8);
            }

            // A source with zero alpha after masking is skipped, leaving the destination as it
            // was.
            if (a1 == 0) {
               continue;
            }

            a0 = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
            r0 = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
            g0 = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
            b0 = (byte)(destination[destinationOffset + i] & 0xff);
            // Channels are taken as premultiplied, so no channel exceeds its alpha. For example,
            // r1 = 100, a1 = 128, r0 = 50 and a0 = 255 give min(25500, 6400) = 6400 and (12800 +
            // 255) >> 8 = 50, so the result is 100 + 50 - 50 = 100.
            r0 = (byte)(r1 + r0 - (((2 * Math.Min((r1 * a0), (r0 * a1))) + 0xff) >> 8));
            g0 = (byte)(g1 + g0 - (((2 * Math.Min((g1 * a0), (g0 * a1))) + 0xff) >> 8));
            b0 = (byte)(b1 + b0 - (((2 * Math.Min((b1 * a0), (b0 * a1))) + 0xff) >> 8));
            // Alpha union: a1 = 128 over a0 = 128 gives 256 - ((16384 + 255) >> 8) = 256 - 64 =
            // 192.
            a0 = (byte)(a1 + a0 - ((a1 * a0 + 0xff) >> 8));

            // Repacks in the same ARGB layout; an alpha of 128 or more sets the sign bit of the
            // int.
            destination[destinationOffset + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
         }
      }

      /// <summary>
      /// Same blend with one color for every pixel; its channels are unpacked again on each pass
      /// because mask scaling overwrites them.
      /// </summary>
      internal override void Deploy(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
         byte a0, r0, g0, b0;
         byte a1, r1, g1, b1;

         for (int i = 0; i < count; i++) {
            if (mask[maskOffset + i] == 0) {
               continue;
            }

            a1 = (byte)((color >> 24) & 0xff);
            r1 = (byte)((color >> 16) & 0xff);
            g1 = (byte)((color >> 8) & 0xff);
            b1 = (byte)(color & 0xff);

            if (mask[maskOffset + i] < 0xff) {
               r1 = (byte)((r1 * mask[maskOffset + i] + 0xff) >> 8);
               g1 = (byte)((g1 * mask[maskOffset + i] + 0xff) >> 8);
               b1 = (byte)((b1 * mask[maskOffset + i] + 0xff) >> 8);
               a1 = (byte)((a1 * mask[maskOffset + i] + 0xff) >> 8);
            }

            if (a1 == 0) {
               continue;
            }

            a0 = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
            r0 = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
            g0 = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
            b0 = (byte)(destination[destinationOffset + i] & 0xff);
            r0 = (byte)(r1 + r0 - (((2 * Math.Min((r1 * a0), (r0 * a1))) + 0xff) >> 8));
            g0 = (byte)(g1 + g0 - (((2 * Math.Min((g1 * a0), (g0 * a1))) + 0xff) >> 8));
            b0 = (byte)(b1 + b0 - (((2 * Math.Min((b1 * a0), (b0 * a1))) + 0xff) >> 8));
            a0 = (byte)(a1 + a0 - ((a1 * a0 + 0xff) >> 8));

            destination[destinationOffset + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
         }
      }

      /// <summary>
      /// Byte buffers hold four bytes per pixel in R, G, B, A order, so pixel i starts at offset
      /// plus 4·i; the mask still has one byte per pixel.
      /// </summary>
      internal override void Deploy(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
         byte a0, r0, g0, b0;
         byte a1, r1, g1, b1;

         for (int i = 0; i < count; i++) {
            if (mask[maskOffset + i] == 0) {
               continue;
            }

            r1 = source[sourceOffset + 4 * i];
            g1 = source[sourceOffset + 4 * i + 1];
            b1 = source[sourceOffset + 4 * i + 2];
            a1 = source[sourceOffset + 4 * i + 3];

            if (mask[maskOffset + i] < 0xff) {
               r1 = (byte)((r1 * mask[maskOffset + i] + 0xff) >> 8);
               g1 = (byte)((g1 * mask[maskOffset + i] + 0xff) >> 8);
               b1 = (byte)((b1 * mask[maskOffset + i] + 0xff) >> 8);
               a1 = (byte)((a1 * mask[maskOffset + i] + 0xff) >> 8);
            }

            if (a1 == 0) {
               continue;
            }

            r0 = destination[destinationOffset + 4 * i];
            g0 = destination[destinationOffset + 4 * i + 1];
            b0 = destination[destinationOffset + 4 * i + 2];
            a0 = destination[destinationOffset + 4 * i + 3];
            r0 = (byte)(r1 + r0 - (((2 * Math.Min((r1 * a0), (r0 * a1))) + 0xff) >> 8));
            g0 = (byte)(g1 + g0 - (((2 * Math.Min((g1 * a0), (g0 * a1))) + 0xff) >> 8));
            b0 = (byte)(b1 + b0 - (((2 * Math.Min((b1 * a0), (b0 * a1))) + 0xff) >> 8));
            a0 = (byte)(a1 + a0 - ((a1 * a0 + 0xff) >> 8));

            // Written back in the same R, G, B, A order it was read.
            destination[destinationOffset + 4 * i] = r0;
            destination[destinationOffset + 4 * i + 1] = g0;
            destination[destinationOffset + 4 * i + 2] = b0;
            destination[destinationOffset + 4 * i + 3] = a0;
         }
      }

      /// <summary>
      /// Blends one ARGB-packed int color into an RGBA byte buffer, unpacking it again for each
      /// pixel as the int overload does.
      /// </summary>
      internal override void Deploy(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
         byte a0, r0, g0, b0;
         byte a1, r1, g1, b1;

         for (int i = 0; i < count; i++) {
            if (mask[maskOffset + i] == 0) {
               continue;
            }

            a1 = (byte)((color >> 24) & 0xff);
            r1 = (byte)((color >> 16) & 0xff);
            g1 = (byte)((color >> 8) & 0xff);
            b1 = (byte)(color & 0xff);

            if (mask[maskOffset + i] < 0xff) {
               r1 = (byte)((r1 * mask[maskOffset + i] + 0xff) >> 8);
               g1 = (byte)((g1 * mask[maskOffset + i] + 0xff) >> 8);
               b1 = (byte)((b1 * mask[maskOffset + i] + 0xff) >> 8);
               a1 = (byte)((a1 * mask[maskOffset + i] + 0xff) >> 8);
            }

            if (a1 == 0) {
               continue;
            }

            r0 = destination[destinationOffset + 4 * i];
            g0 = destination[destinationOffset + 4 * i + 1];
            b0 = destination[destinationOffset + 4 * i + 2];
            a0 = destination[destinationOffset + 4 * i + 3];
            r0 = (byte)(r1 + r0 - (((2 * Math.Min((r1 * a0), (r0 * a1))) + 0xff) >> 8));
            g0 = (byte)(g1 + g0 - (((2 * Math.Min((g1 * a0), (g0 * a1))) + 0xff) >> 8));
            b0 = (byte)(b1 + b0 - (((2 * Math.Min((b1 * a0), (b0 * a1))) + 0xff) >> 8));
            a0 = (byte)(a1 + a0 - ((a1 * a0 + 0xff) >> 8));

            destination[destinationOffset + 4 * i] = r0;
            destination[destinationOffset + 4 * i + 1] = g0;
            destination[destinationOffset + 4 * i + 2] = b0;
            destination[destinationOffset + 4 * i + 3] = a0;
         }
      }
   }
}
