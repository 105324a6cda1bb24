/*
 * Composites pixels through a one-byte-per-pixel coverage mask using the screen combine s + d -
 * s·d/255, for channels and alpha alike. Deploy covers packed int ARGB and four-byte RGBA
 * destinations fed by a buffer or a single color. RegisterContext writes into three-byte RGB
 * destinations that have no alpha, and ProcessConfig works on single-byte destinations fed by
 * two-byte source pixels or two bytes of a color. Each overload scales the source by the mask and
 * weights each source channel by source alpha; Deploy also weights destination channels by
 * destination alpha before combining.
 */
namespace MivaFen.Render.Win {
   internal class XmlFileProvider : Server {
      public XmlFileProvider() : base() {
      }

      /// <summary>
      /// Int buffers pack alpha in bits 24-31, then red, green and blue; pixel i is at offset plus
      /// i in source, destination and mask.
      /// </summary>
      internal override void Deploy(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset) {
         byte a0, r0, g0, b0;
         byte a1, r1, g1;
         byte r, g, b;
         byte a2, r2, g2, b2;

         for (int i = 0; i < count; i++) {
            // Zero coverage leaves the destination pixel as it is.
            if (mask[maskOffset + i] == 0) {
               continue;
            }

            a2 = (byte)((source[sourceOffset + i] >> 24) & 0xff);
            r2 = (byte)((source[sourceOffset + i] >> 16) & 0xff);
            g2 = (byte)((source[sourceOffset + i] >> 8) & 0xff);
            b2 = (byte)(source[sourceOffset + i] & 0xff);

            // Below full coverage, each source channel and its alpha are scaled by mask/255,
            // approximated by (x·m + 255) >> 8. A mask of 255 would return x unchanged, so it is
            // skipped.
            if (mask[maskOffset + i] < 0xff) {
               r2 = (byte)((r2 * mask[maskOffset + i] + 0xff) >> 8);
               g2 = (byte)((g2 * mask[maskOffset + i] + 0xff) >> 8);
               b2 = (byte)((b2 * mask[maskOffset + i] + 0xff) >> 8);
               a2 = (byte)((a2 * mask[maskOffset + i] + 0xff) >> 8);
            }

            // A source with no alpha left after masking is skipped.
            if (a2 == 0) {
               continue;
            }

            // Weights source colour by source alpha: r2 = 200 and a2 = 128 give (25600 + 255) >> 8
            // = 100.
            r = (byte)((r2 * a2 + 0xff) >> 8);
            g = (byte)((g2 * a2 + 0xff) >> 8);
            b = (byte)((b2 * a2 + 0xff) >> 8);

            a0 = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
            r0 = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
            g0 = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
            b0 = (byte)(destination[destinationOffset + i] & 0xff);
            // In that order, a1, r1 and g1 hold destination red, green and blue, each weighted by
            // destination alpha; with a0 = 255 they equal r0, g0 and b0.
            a1 = (byte)((r0 * a0 + 0xff) >> 8);
            r1 = (byte)((g0 * a0 + 0xff) >> 8);
            g1 = (byte)((b0 * a0 + 0xff) >> 8);
            // Screen combine: r = 100 with a1 = 128 gives 228 - ((12800 + 255) >> 8) = 228 - 50 =
            // 178. For byte inputs the result stays within 0-255, so the byte cast does not wrap.
            r0 = (byte)(r + a1 - ((r * a1 + 0xff) >> 8));
            g0 = (byte)(g + r1 - ((g * r1 + 0xff) >> 8));
            b0 = (byte)(b + g1 - ((b * g1 + 0xff) >> 8));
            // Alpha uses the same combine on the masked source alpha and the destination alpha.
            a0 = (byte)(a2 + a0 - ((a2 * a0 + 0xff) >> 8));

            // Repacked in the ARGB layout it was read from.
            destination[destinationOffset + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
         }
      }

      /// <summary>
      /// Same as the buffer overload, with one packed ARGB color for every pixel; it is unpacked
      /// again on each pass since masking overwrites its channels.
      /// </summary>
      internal override void Deploy(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
         byte a0, r0, g0, b0;
         byte a1, r1, g1;
         byte r, g, b;
         byte a2, r2, g2, b2;

         for (int i = 0; i < count; i++) {
            if (mask[maskOffset + i] == 0) {
               continue;
            }

            a2 = (byte)((color >> 24) & 0xff);
            r2 = (byte)((color >> 16) & 0xff);
            g2 = (byte)((color >> 8) & 0xff);
            b2 = (byte)(color & 0xff);

            if (mask[maskOffset + i] < 0xff) {
               r2 = (byte)((r2 * mask[maskOffset + i] + 0xff) >> 8);
               g2 = (byte)((g2 * mask[maskOffset + i] + 0xff) >> 8);
               b2 = (byte)((b2 * mask[maskOffset + i] + 0xff) >> 8);
               a2 = (byte)((a2 * mask[maskOffset + i] + 0xff) >> 8);
            }

            if (a2 == 0) {
               continue;
            }

            r = (byte)((r2 * a2 + 0xff) >> 8);
            g = (byte)((g2 * a2 + 0xff) >> 8);
            b = (byte)((b2 * a2 + 0xff) >> 8);

            a0 = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
            r0 = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
            g0 = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
            b0 = (byte)(destination[destinationOffset + i] & 0xff);
            a1 = (byte)((r0 * a0 + 0xff) >> 8);
            r1 = (byte)((g0 * a0 + 0xff) >> 8);
            g1 = (byte)((b0 * a0 + 0xff) >> 8);
            r0 = (byte)(r + a1 - ((r * a1 + 0xff) >> 8));
            g0 = (byte)(g + r1 - ((g * r1 + 0xff) >> 8));
            b0 = (byte)(b + g1 - ((b * g1 + 0xff) >> 8));
            a0 = (byte)(a2 + a0 - ((a2 * a0 + 0xff) >> 8));

            destination[destinationOffset + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
         }
      }

      /// <summary>
      /// Four-byte RGBA pixels on both sides, with pixel i starting at offset plus 4·i; the mask
      /// remains one byte per pixel.
      /// </summary>
      internal override void Deploy(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
         byte a0, r0, g0, b0;
         byte a1, r1, g1;
         byte r, g, b;
         byte a2, r2, g2, b2;

         for (int i = 0; i < count; i++) {
            if (mask[maskOffset + i] == 0) {
               continue;
            }

            r2 = source[sourceOffset + 4 * i];
            g2 = source[sourceOffset + 4 * i + 1];
            b2 = source[sourceOffset + 4 * i + 2];
            a2 = source[sourceOffset + 4 * i + 3];

            if (mask[maskOffset + i] < 0xff) {
               r2 = (byte)((r2 * mask[maskOffset + i] + 0xff) >> 8);
               g2 = (byte)((g2 * mask[maskOffset + i] + 0xff) >> 8);
               b2 = (byte)((b2 * mask[maskOffset + i] + 0xff) >> 8);
               a2 = (byte)((a2 * mask[maskOffset + i] + 0xff) >> 8);
            }

            if (a2 == 0) {
               continue;
            }

            r = (byte)((r2 * a2 + 0xff) >> 8);
            g = (byte)((g2 * a2 + 0xff) >> 8);
            b = (byte)((b2 * a2 + 0xff) >> 8);

            // Destination bytes are read in R, G, B, A order and written back the same way.
            r0 = destination[destinationOffset + 4 * i];
            g0 = destination[destinationOffset + 4 * i + 1];
            b0 = destination[destinationOffset + 4 * i + 2];
            a0 = destination[destinationOffset + 4 * i + 3];
            a1 = (byte)((r0 * a0 + 0xff) >> 8);
            r1 = (byte)((g0 * a0 + 0xff) >> 8);
            g1 = (byte)((b0 * a0 + 0xff) >> 8);
            r0 = (byte)(r + a1 - ((r * a1 + 0xff) >> 8));
            g0 = (byte)(g + r1 - ((g * r1 + 0xff) >> 8));
            b0 = (byte)(b + g1 - ((b * g1 + 0xff) >> 8));
            a0 = (byte)(a2 + a0 - ((a2 * a0 + 0xff) >> 8));

            destination[destinationOffset + 4 * i] = r0;
            destination[destinationOffset + 4 * i + 1] = g0;
            destination[destinationOffset + 4 * i + 2] = b0;
            destination[destinationOffset + 4 * i + 3] = a0;
         }
      }

      /// <summary>
      /// Blends one packed ARGB int color into four-byte RGBA destination pixels.
      /// </summary>
      internal override void Deploy(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
         byte a0, r0, g0, b0;
         byte a1, r1, g1;
         byte r, g, b;
         byte a2, r2, g2, b2;

         for (int i = 0; i < count; i++) {
            if (mask[maskOffset + i] == 0) {
               continue;
            }

            a2 = (byte)((color >> 24) & 0xff);
            r2 = (byte)((color >> 16) & 0xff);
            g2 = (byte)((color >> 8) & 0xff);
            b2 = (byte)(color & 0xff);

            if (mask[maskOffset + i] < 0xff) {
               r2 = (byte)((r2 * mask[maskOffset + i] + 0xff) >> 8);
               g2 = (byte)((g2 * mask[maskOffset + i] + 0xff) >> 8);
               b2 = (byte)((b2 * mask[maskOffset + i] + 0xff) >> 8);
               a2 = (byte)((a2 * mask[maskOffset + i] + 0xff) >> 8);
            }

            if (a2 == 0) {
               continue;
            }

            r = (byte)((r2 * a2 + 0xff) >> 8);
            g = (byte)((g2 * a2 + 0xff) >> 8);
            b = (byte)((b2 * a2 + 0xff) >> 8);

            r0 = destination[destinationOffset + 4 * i];
            g0 = destination[destinationOffset + 4 * i + 1];
            b0 = destination[destinationOffset + 4 * i + 2];
            a0 = destination[destinationOffset + 4 * i + 3];
            a1 = (byte)((r0 * a0 + 0xff) >> 8);
            r1 = (byte)((g0 * a0 + 0xff) >> 8);
            g1 = (byte)((b0 * a0 + 0xff) >> 8);
            r0 = (byte)(r + a1 - ((r * a1 + 0xff) >> 8));
            g0 = (byte)(g + r1 - ((g * r1 + 0xff) >> 8));
            b0 = (byte)(b + g1 - ((b * g1 + 0xff) >> 8));
            a0 = (byte)(a2 + a0 - ((a2 * a0 + 0xff) >> 8));

            destination[destinationOffset + 4 * i] = r0;
            destination[destinationOffset + 4 * i + 1] = g0;
            destination[destinationOffset + 4 * i + 2] = b0;
            destination[destinationOffset + 4 * i + 3] = a0;
         }
      }

      /// <summary>
      /// Source pixels are four-byte RGBA but destination pixels are three-byte RGB starting at
      /// offset plus 3·i. The destination is treated as opaque and no alpha is written.
      /// </summary>
      internal override void RegisterContext(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
         byte a = 0xff;

         byte r0, g0, b0;
         byte a1, r1, g1;
         byte r, g, b;
         byte a2, r2, g2, b2;

         for (int i = 0; i < count; i++) {
            if (mask[maskOffset + i] == 0) {
               continue;
            }

            r2 = source[sourceOffset + 4 * i];
            g2 = source[sourceOffset + 4 * i + 1];
            b2 = source[sourceOffset + 4 * i + 2];
            a2 = source[sourceOffset + 4 * i + 3];

            if (mask[maskOffset + i] < 0xff) {
               r2 = (byte)((r2 * mask[maskOffset + i] + 0xff) >> 8);
               g2 = (byte)((g2 * mask[maskOffset + i] + 0xff) >> 8);
               b2 = (byte)((b2 * mask[maskOffset + i] + 0xff) >> 8);
               a2 = (byte)((a2 * mask[maskOffset + i] + 0xff) >> 8);
            }

            if (a2 == 0) {
               continue;
            }

            r = (byte)((r2 * a2 + 0xff) >> 8);
            g = (byte)((g2 * a2 + 0xff) >> 8);
            b = (byte)((b2 * a2 + 0xff) >> 8);

            r0 = destination[destinationOffset + 3 * i];
            g0 = destination[destinationOffset + 3 * i + 1];
            b0 = destination[destinationOffset + 3 * i + 2];
            // With a fixed at 255, (x·255 + 255) >> 8 returns x, so destination channels enter the
            // combine unweighted: x = 100 gives 25755 >> 8 = 100.
            a1 = (byte)((r0 * a + 0xff) >> 8);
            r1 = (byte)((g0 * a + 0xff) >> 8);
            g1 = (byte)((b0 * a + 0xff) >> 8);
            r0 = (byte)(r + a1 - ((r * a1 + 0xff) >> 8));
            g0 = (byte)(g + r1 - ((g * r1 + 0xff) >> 8));
            b0 = (byte)(b + g1 - ((b * g1 + 0xff) >> 8));

            destination[destinationOffset + 3 * i] = r0;
            destination[destinationOffset + 3 * i + 1] = g0;
            destination[destinationOffset + 3 * i + 2] = b0;
         }
      }

      /// <summary>
      /// Screens one packed ARGB color into three-byte RGB destination pixels, treating the
      /// destination as opaque in the same way.
      /// </summary>
      internal override void RegisterContext(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
         byte a = 0xff;

         byte r0, g0, b0;
         byte a1, r1, g1;
         byte r, g, b;
         byte a2, r2, g2, b2;

         for (int i = 0; i < count; i++) {
            if (mask[maskOffset + i] == 0) {
               continue;
            }

            a2 = (byte)((color >> 24) & 0xff);
            r2 = (byte)((color >> 16) & 0xff);
            g2 = (byte)((color >> 8) & 0xff);
            b2 = (byte)(color & 0xff);

            if (mask[maskOffset + i] < 0xff) {
               r2 = (byte)((r2 * mask[maskOffset + i] + 0xff) >> 8);
               g2 = (byte)((g2 * mask[maskOffset + i] + 0xff) >> 8);
               b2 = (byte)((b2 * mask[maskOffset + i] + 0xff) >> 8);
               a2 = (byte)((a2 * mask[maskOffset + i] + 0xff) >> 8);
            }

            if (a2 == 0) {
               continue;
            }

            r = (byte)((r2 * a2 + 0xff) >> 8);
            g = (byte)((g2 * a2 + 0xff) >> 8);
            b = (byte)((b2 * a2 + 0xff) >> 8);

            r0 = destination[destinationOffset + 3 * i];
            g0 = destination[destinationOffset + 3 * i + 1];
            b0 = destination[destinationOffset + 3 * i + 2];
            a1 = (byte)((r0 * a + 0xff) >> 8);
            r1 = (byte)((g0 * a + 0xff) >> 8);
            g1 = (byte)((b0 * a + 0xff) >> 8);
            r0 = (byte)(r + a1 - ((r * a1 + 0xff) >> 8));
            g0 = (byte)(g + r1 - ((g * r1 + 0xff) >> 8));
            b0 = (byte)(b + g1 - ((b * g1 + 0xff) >> 8));

            destination[destinationOffset + 3 * i] = r0;
            destination[destinationOffset + 3 * i + 1] = g0;
            destination[destinationOffset + 3 * i + 2] = b0;
         }
      }

      /// <summary>
      /// Each source pixel is two bytes, the first scaled by the second, and each destination pixel
      /// is one byte; the product is screened over the destination value.
      /// </summary>
      internal override void ProcessConfig(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
         byte a = 0xff;

         byte r0;
         byte a0, a1, a2, a3;

         for (int i = 0; i < count; i++) {
            if (mask[maskOffset + i] == 0) {
               continue;
            }

            a3 = source[sourceOffset + 2 * i];
            a2 = source[sourceOffset + 2 * i + 1];
            if (mask[maskOffset + i] < 0xff) {
               a3 = (byte)((a3 * mask[maskOffset + i] + 0xff) >> 8);
               a2 = (byte)((a2 * mask[maskOffset + i] + 0xff) >> 8);
            }

            // Only the second byte, after masking, decides the skip. A zero first byte still
            // passes and leaves the destination equal to itself.
            if (a2 == 0) {
               continue;
            }

            // Example: a first byte of 200 and a second of 128 give a1 = 100; over a destination
            // of 128 that yields 100 + 128 - 50 = 178.
            a1 = (byte)((a3 * a2 + 0xff) >> 8);
            r0 = destination[destinationOffset + i];
            a0 = (byte)((r0 * a + 0xff) >> 8);
            r0 = (byte)(a1 + a0 - ((a1 * a0 + 0xff) >> 8));

            destination[destinationOffset + i] = r0;
         }
      }

      /// <summary>
      /// Takes bits 8-15 of color as the byte that gates and scales, and bits 0-7 as the byte that
      /// is scaled, matching the second and first source bytes of the buffer overload.
      /// </summary>
      internal override void ProcessConfig(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
         byte a = 0xff;

         byte r0;
         byte a0, a1, a2, a3;

         for (int i = 0; i < count; i++) {
            if (mask[maskOffset + i] == 0) {
               continue;
            }

            a2 = (byte)((color >> 8) & 0xff);
            a3 = (byte)(color & 0xff);

            if (mask[maskOffset + i] < 0xff) {
               a3 = (byte)((a3 * mask[maskOffset + i] + 0xff) >> 8);
               a2 = (byte)((a2 * mask[maskOffset + i] + 0xff) >> 8);
            }

            if (a2 == 0) {
               continue;
            }

            a1 = (byte)((a3 * a2 + 0xff) >> 8);
            r0 = destination[destinationOffset + i];
            a0 = (byte)((r0 * a + 0xff) >> 8);
            r0 = (byte)(a1 + a0 - ((a1 * a0 + 0xff) >> 8));

            destination[destinationOffset + i] = r0;
         }
      }
   }
}
