/*
 * Blends a source, either a pixel array or one packed colour, into a destination through a
 * per-pixel mask, halving the source alpha with integer division before use. The overloads differ
 * by pixel layout: packed ARGB ints, four-byte colour, one-byte grey, two-byte grey plus alpha,
 * and three-byte colour without alpha. Where the destination has alpha, the source is composited
 * over it: the combined alpha is a + b - ab, and the source weight is divided by it, so colours
 * stay unpremultiplied. Without destination alpha, the code interpolates straight by mask times
 * the halved alpha.
 */
namespace MivaFen.Render.Win
{
   internal class TextFileContext : StoreInfo
   {
      public TextFileContext()
          : base()
      {
      }

      /// <summary>
      /// Source is packed ARGB ints. The mask byte scales source alpha before halving, so the blend
      /// weight never exceeds 127 / 255.
      /// </summary>
      internal override void CleanFunction(int[] destination, int destinationOffset, int count,
          int[] source, int sourceOffset, byte[] mask, int maskOffset)
      {
         {
            const int MaxChannel = 255;
            const int ChannelShift = 8;
            const double AlphaDivisor = 2.0;

            byte backA, backB, backG, backR, srcA, srcB, srcG, srcR;
            double tmpV, vA, intial_factor;

            // The arrays must hold offset + count entries each; a count of 0 leaves the
            // destination untouched.
            for (int i = 0; i < count; i++)
            {
               // (alpha * mask + 255) >> 8 approximates alpha * mask / 255 without division: 255
               // and 255 give 65280 >> 8 = 255, and a zero on either side gives 255 >> 8 = 0.
               srcA = (byte)(((source[sourceOffset + i] >> 24) & MaxChannel) *
                       mask[maskOffset + i] + MaxChannel >> ChannelShift);

               // Byte /= divides as integers and truncates, so 255 becomes 127 and a masked alpha
               // of 1 becomes 0, which skips the pixel.
               srcA /= (byte)AlphaDivisor;

               if (srcA != 0)
               {
                  if (srcA == MaxChannel)
                  {
                     destination[destinationOffset + i] = source[sourceOffset + i];
                     continue;
                  }

                  srcR = (byte)((source[sourceOffset + i] >> 16) & MaxChannel);
                  srcG = (byte)((source[sourceOffset + i] >> ChannelShift) & MaxChannel);
                  srcB = (byte)(source[sourceOffset + i] & MaxChannel);

                  backA = (byte)((destination[destinationOffset + i] >> 24) & MaxChannel);
                  backR = (byte)((destination[destinationOffset + i] >> 16) & MaxChannel);
                  backG = (byte)((destination[destinationOffset + i] >> ChannelShift) & MaxChannel);
                  backB = (byte)(destination[destinationOffset + i] & MaxChannel);

                  intial_factor = (double)srcA / MaxChannel;

                  // For a translucent destination, alpha becomes a + b - ab and the source weight
                  // is divided by it, so a fully transparent destination takes the source colour
                  // exactly. For example, destination alpha 128 and source alpha 127 give 0.502 +
                  // 0.498 - 0.25 = 0.75, a stored alpha of 191 and a weight of 0.498 / 0.75 ≈
                  // 0.66. vA is never zero, because the source weight is positive here.
                  if (backA != MaxChannel)
                  {
                     vA = (double)backA / MaxChannel;

                     vA = vA + intial_factor - vA * intial_factor;

                     backA = (byte)(vA * MaxChannel);
                     intial_factor = intial_factor / vA;
                  }

                  tmpV = 1.0 - intial_factor;

                  // The byte casts truncate rather than round.
                  backB = (byte)(backB * tmpV + srcB * intial_factor);
                  backG = (byte)(backG * tmpV + srcG * intial_factor);
                  backR = (byte)(backR * tmpV + srcR * intial_factor);

                  // The four fields don't overlap, so + acts as a bitwise OR. An alpha of 128 or
                  // more lands in the sign bit and makes the int negative, which the >> 24 & 255
                  // reads undo.
                  destination[destinationOffset + i] = (backA << 24) + (backR << 16) + (backG << ChannelShift) + backB;
               }
            }
         }
      }

      /// <summary>
      /// Same blend with one packed ARGB colour for every pixel: the colour is unpacked once
      /// outside the loop, and only the mask varies per pixel.
      /// </summary>
      internal override void CleanFunction(int[] destination, int destinationOffset, int count,
          int color, byte[] mask, int maskOffset)
      {
         const int MaxChannel = 255;
         const int ChannelShift = 8;
         const double AlphaDivisor = 2.0;

         byte alpha, backA, backB, backG, backR, srcA, srcB, srcG, srcR;

         srcA = (byte)((color >> 24) & MaxChannel);
         srcR = (byte)((color >> 16) & MaxChannel);
         srcG = (byte)((color >> ChannelShift) & MaxChannel);
         srcB = (byte)(color & MaxChannel);

         double tmpV, vA, intial_factor;

         for (int i = 0; i < count; i++)
         {
            alpha = (byte)(srcA * mask[maskOffset + i] + MaxChannel >> ChannelShift);
            alpha /= (byte)AlphaDivisor;

            if (alpha != 0)
            {
               if (alpha == MaxChannel)
               {
                  destination[destinationOffset + i] = color;
                  continue;
               }

               backA = (byte)((destination[destinationOffset + i] >> 24) & MaxChannel);
               backR = (byte)((destination[destinationOffset + i] >> 16) & MaxChannel);
               backG = (byte)((destination[destinationOffset + i] >> ChannelShift) & MaxChannel);
               backB = (byte)(destination[destinationOffset + i] & MaxChannel);

               intial_factor = (double)alpha / MaxChannel;

               if (backA != MaxChannel)
               {
                  vA = (double)backA / MaxChannel;
                  vA = vA + intial_factor - vA * intial_factor;

                  backA = (byte)(vA * MaxChannel);
                  intial_factor = intial_factor / vA;
               }

               tmpV = 1.0 - intial_factor;

               backB = (byte)(backB * tmpV + srcB * intial_factor);
               backG = (byte)(backG * tmpV + srcG * intial_factor);
               backR = (byte)(backR * tmpV + srcR * intial_factor);

               destination[destinationOffset + i] = (backA << 24) + (backR << 16) + (backG << ChannelShift) + backB;
            }
         }
      }

      /// <summary>
      /// Source and destination are four bytes per pixel in B, G, R, A order at 4 * i, while the
      /// mask has one byte per pixel at i.
      /// </summary>
      internal override void CleanFunction(byte[] destination, int destinationOffset, int count,
          byte[] source, int sourceOffset, byte[] mask, int maskOffset)
      {
         {
            const int MaxChannel = 255;
            const double AlphaDivisor = 2.0;

            byte backB, backG, backR, backA, srcA, srcB, srcG, srcR;
            double tmpV, vA, intial_factor;

            // A zero mask byte skips the pixel before any reads, so that destination pixel stays
            // exactly as it was.
            for (int i = 0; i < count; i++)
            {
               if (mask[maskOffset + i] == 0)
               {
                  continue;
               }

               srcA = source[sourceOffset + 4 * i + 3];
               srcA /= (byte)AlphaDivisor;

               if (srcA != 0)
               {
                  srcB = source[sourceOffset + 4 * i];
                  srcG = source[sourceOffset + 4 * i + 1];
                  srcR = source[sourceOffset + 4 * i + 2];

                  backB = destination[destinationOffset + 4 * i];
                  backG = destination[destinationOffset + 4 * i + 1];
                  backR = destination[destinationOffset + 4 * i + 2];
                  backA = destination[destinationOffset + 4 * i + 3];

                  // Here halving comes before the mask, and the weight is mask * alpha / 255²,
                  // computed in double. Mask 255 with source alpha 200, halved to 100, gives 100 /
                  // 255 ≈ 0.39.
                  intial_factor = (double)mask[maskOffset + i] * srcA / MaxChannel / MaxChannel;

                  if (backA != MaxChannel)
                  {
                     vA = (double)backA / MaxChannel;
                     vA = vA + intial_factor - vA * intial_factor;

                     backA = (byte)(vA * MaxChannel);
                     intial_factor = intial_factor / vA;
                  }

                  tmpV = 1.0 - intial_factor;

                  backR = (byte)(backR * tmpV + srcR * intial_factor);
                  backG = (byte)(backG * tmpV + srcG * intial_factor);
                  backB = (byte)(backB * tmpV + srcB * intial_factor);

                  destination[destinationOffset + 4 * i] = backB;
                  destination[destinationOffset + 4 * i + 1] = backG;
                  destination[destinationOffset + 4 * i + 2] = backR;
                  destination[destinationOffset + 4 * i + 3] = backA;
               }
            }
         }
      }

      /// <summary>
      /// Solid-colour overload for four-byte pixels; it reads and writes byte 0 as red and byte 2
      /// as blue.
      /// </summary>
      internal override void CleanFunction(byte[] destination, int destinationOffset, int count,
          int color, byte[] mask, int maskOffset)
      {
         const int MaxChannel = 255;
         const int ChannelShift = 8;
         const double AlphaDivisor = 2.0;

         byte alpha;
         byte backB, backG, backR, backA;
         byte srcA = (byte)((color >> 24) & MaxChannel);
         byte srcR = (byte)((color >> 16) & MaxChannel);
         byte srcG = (byte)((color >> ChannelShift) & MaxChannel);
         byte srcB = (byte)(color & MaxChannel);

         double tmpV, vA, intial_factor;

         for (int i = 0; i < count; i++)
         {
            if (mask[maskOffset + i] == 0)
            {
               continue;
            }

            alpha = srcA;
            alpha /= (byte)AlphaDivisor;

            if (alpha != 0)
            {
               // The halved alpha is then scaled by the mask with the shift approximation; mask
               // 255 keeps it, since (127 * 255 + 255) >> 8 = 127.
               alpha = (byte)(alpha * mask[maskOffset + i] + MaxChannel >> ChannelShift);

               if (alpha == MaxChannel)
               {
                  destination[destinationOffset + 4 * i] = srcR;
                  destination[destinationOffset + 4 * i + 1] = srcG;
                  destination[destinationOffset + 4 * i + 2] = srcB;
                  destination[destinationOffset + 4 * i + 3] = alpha;
                  continue;
               }

               backR = destination[destinationOffset + 4 * i];
               backG = destination[destinationOffset + 4 * i + 1];
               backB = destination[destinationOffset + 4 * i + 2];
               backA = destination[destinationOffset + 4 * i + 3];

               intial_factor = (double)alpha / MaxChannel;

               if (backA != MaxChannel)
               {
                  vA = (double)backA / MaxChannel;
                  vA = vA + intial_factor - vA * intial_factor;

                  backA = (byte)(vA * MaxChannel);
                  intial_factor = intial_factor / vA;
               }

               tmpV = 1.0 - intial_factor;

               backR = (byte)(backR * tmpV + srcR * intial_factor);
               backG = (byte)(backG * tmpV + srcG * intial_factor);
               backB = (byte)(backB * tmpV + srcB * intial_factor);

               destination[destinationOffset + 4 * i] = backR;
               destination[destinationOffset + 4 * i + 1] = backG;
               destination[destinationOffset + 4 * i + 2] = backB;
               destination[destinationOffset + 4 * i + 3] = backA;
            }
         }
      }

      /// <summary>
      /// Source is two bytes per pixel, grey value then alpha, and destination is one grey byte per
      /// pixel with no alpha. The result is a straight interpolation weighted by mask * halved
      /// alpha / 255².
      /// </summary>
      internal override void GenerateActivity(byte[] destination, int destinationOffset, int count,
          byte[] source, int sourceOffset, byte[] mask, int maskOffset)
      {
         {
            const double AlphaDivisor = 2.0;
            const int MaxChannel = 255;
            byte srcA, srcP, backP;
            double intial_factor, tmpV;

            for (int i = 0; i < count; i++)
            {
               if (mask[maskOffset + i] == 0)
               {
                  continue;
               }

               srcA = source[sourceOffset + 2 * i + 1];
               srcA /= (byte)AlphaDivisor;

               if (srcA != 0)
               {
                  srcP = source[sourceOffset + 2 * i];

                  backP = destination[destinationOffset + i];

                  intial_factor = (double)mask[maskOffset + i] * srcA / MaxChannel / MaxChannel;

                  tmpV = 1.0 - intial_factor;

                  // For example, back 200 and src 0 with weight 100 / 255 give 200 * 155 / 255 =
                  // 121.57, truncated to 121.
                  backP = (byte)(backP * tmpV + srcP * intial_factor);

                  destination[destinationOffset + i] = backP;
               }
            }
         }
      }

      /// <summary>
      /// The packed colour holds alpha in bits 8..15 and grey in bits 0..7; bits above 15 are
      /// ignored.
      /// </summary>
      internal override void GenerateActivity(byte[] destination, int destinationOffset, int count,
          int color, byte[] mask, int maskOffset)
      {
         const int MaxChannel = 255;
         const int ChannelShift = 8;
         const double AlphaDivisor = 2.0;

         byte alpha, backP;
         byte srcA = (byte)((color >> ChannelShift) & MaxChannel);
         byte srcP = (byte)(color & MaxChannel);
         double intial_factor, tmpV;

         for (int i = 0; i < count; i++)
         {
            if (mask[maskOffset + i] != 0)
            {
               alpha = srcA;
               alpha /= (byte)AlphaDivisor;

               if (alpha != 0)
               {
                  backP = destination[destinationOffset + i];

                  intial_factor = (double)mask[maskOffset + i] * alpha / MaxChannel / MaxChannel;

                  tmpV = 1.0 - intial_factor;

                  backP = (byte)(backP * tmpV + srcP * intial_factor);

                  destination[destinationOffset + i] = backP;
               }
            }
         }
      }

      /// <summary>
      /// Grey with alpha on both sides at two bytes per pixel, value then alpha, using the same
      /// over-compositing of alpha as the colour overloads.
      /// </summary>
      internal override void HideConnection(byte[] destination, int destinationOffset, int count,
          byte[] source, int sourceOffset, byte[] mask, int maskOffset)
      {
         {
            const int MaxChannel = 255;
            const double AlphaDivisor = 2.0;

            byte srcP, backP, srcA, backA;
            double intial_factor, tmpV, vA;

            for (int i = 0; i < count; i++)
            {
               if (mask[maskOffset + i] == 0)
               {
                  continue;
               }

               srcA = source[sourceOffset + 2 * i + 1];
               srcA /= (byte)AlphaDivisor;

               if (srcA != 0)
               {
                  srcP = source[sourceOffset + 2 * i];

                  // Destination grey and alpha sit at 2 * i and 2 * i + 1, matching the source
                  // stride.
                  backP = destination[destinationOffset + 2 * i];
                  backA = destination[destinationOffset + 2 * i + 1];

                  intial_factor = (double)mask[maskOffset + i] * srcA / MaxChannel / MaxChannel;

                  if (backA != MaxChannel)
                  {
                     vA = (double)backA / MaxChannel;
                     vA = vA + intial_factor - vA * intial_factor;

                     backA = (byte)(vA * MaxChannel);
                     intial_factor = intial_factor / vA;
                  }

                  tmpV = 1.0 - intial_factor;

                  backP = (byte)(backP * tmpV + srcP * intial_factor);

                  destination[destinationOffset + 2 * i] = backP;
                  destination[destinationOffset + 2 * i + 1] = backA;
               }
            }
         }
      }

      /// <summary>
      /// Solid-colour grey-with-alpha overload; the colour is packed as in the one-byte overload,
      /// with alpha in bits 8..15 and grey in bits 0..7.
      /// </summary>
      internal override void HideConnection(byte[] destination, int destinationOffset, int count,
          int color, byte[] mask, int maskOffset)
      {
         const int MaxChannel = 255;
         const int ChannelShift = 8;
         const double AlphaDivisor = 2.0;

         byte alpha, backP, backA;
         byte srcA = (byte)((color >> ChannelShift) & MaxChannel);
         byte srcP = (byte)(color & MaxChannel);
         double intial_factor, tmpV, vA;

         for (int i = 0; i < count; i++)
         {
            if (mask[maskOffset + i] == 0)
            {
               continue;
            }

            alpha = srcA;
            alpha /= (byte)AlphaDivisor;

            if (alpha != 0)
            {
               backP = destination[destinationOffset + 2 * i];
               backA = destination[destinationOffset + 2 * i + 1];

               // The mask enters as a double factor here rather than through the shift
               // approximation, so mask 128 with halved alpha 127 gives 16256 / 65025 ≈ 0.25.
               intial_factor = (double)mask[maskOffset + i] * alpha / MaxChannel / MaxChannel;

               if (backA != MaxChannel)
               {
                  vA = (double)backA / MaxChannel;
                  vA = vA + intial_factor - vA * intial_factor;

                  backA = (byte)(vA * MaxChannel);
                  intial_factor = intial_factor / vA;
               }

               tmpV = 1.0 - intial_factor;

               backP = (byte)(backP * tmpV + srcP * intial_factor);

               destination[destinationOffset + 2 * i] = backP;
               destination[destinationOffset + 2 * i + 1] = backA;
            }
         }
      }

      /// <summary>
      /// Source is four bytes per pixel (B, G, R, A) at 4 * i, but destination is three bytes (B,
      /// G, R) at 3 * i with no alpha, so the two strides differ.
      /// </summary>
      internal override void CloseView(byte[] destination, int destinationOffset, int count,
          byte[] source, int sourceOffset, byte[] mask, int maskOffset)
      {
         {
            const int MaxChannel = 255;
            const double AlphaDivisor = 2.0;

            byte backB, backG, backR;
            byte srcA, srcB, srcG, srcR;
            double tmpV, intial_factor;

            for (int i = 0; i < count; i++)
            {
               if (mask[maskOffset + i] == 0)
               {
                  continue;
               }

               srcA = source[sourceOffset + 4 * i + 3];
               srcA /= (byte)AlphaDivisor;

               if (srcA != 0)
               {
                  srcB = source[sourceOffset + 4 * i];
                  srcG = source[sourceOffset + 4 * i + 1];
                  srcR = source[sourceOffset + 4 * i + 2];

                  backB = destination[destinationOffset + 3 * i];
                  backG = destination[destinationOffset + 3 * i + 1];
                  backR = destination[destinationOffset + 3 * i + 2];

                  // With no destination alpha, the source weight is used directly and no alpha is
                  // written back.
                  intial_factor = (double)mask[maskOffset + i] * srcA / MaxChannel / MaxChannel;

                  tmpV = 1.0 - intial_factor;

                  backR = (byte)(backR * tmpV + srcR * intial_factor);
                  backG = (byte)(backG * tmpV + srcG * intial_factor);
                  backB = (byte)(backB * tmpV + srcB * intial_factor);

                  destination[destinationOffset + 3 * i] = backB;
                  destination[destinationOffset + 3 * i + 1] = backG;
                  destination[destinationOffset + 3 * i + 2] = backR;
               }
            }
         }
      }

      /// <summary>
      /// Solid-colour overload for three-byte pixels; it reads and writes byte 0 as red and byte 2
      /// as blue, and takes the colour's alpha from bits 24..31.
      /// </summary>
      internal override void CloseView(byte[] destination, int destinationOffset, int count,
          int color, byte[] mask, int maskOffset)
      {
         const int MaxChannel = 255;
         const int ChannelShift = 8;
         const double AlphaDivisor = 2.0;

         byte alpha;
         byte backB, backG, backR;
         byte srcA = (byte)((color >> 24) & MaxChannel);
         byte srcR = (byte)((color >> 16) & MaxChannel);
         byte srcG = (byte)((color >> ChannelShift) & MaxChannel);
         byte srcB = (byte)(color & MaxChannel);

         double red, intial_factor;

         for (int i = 0; i < count; i++)
         {
            if (mask[maskOffset + i] == 0)
            {
               continue;
            }

            alpha = srcA;
            alpha /= (byte)AlphaDivisor;

            if (alpha != 0)
            {
               backR = destination[destinationOffset + 3 * i];
               backG = destination[destinationOffset + 3 * i + 1];
               backB = destination[destinationOffset + 3 * i + 2];

               intial_factor = (double)mask[maskOffset + i] * alpha / MaxChannel / MaxChannel;

               // red holds the destination weight 1 - w, not a channel value.
               red = 1.0 - intial_factor;

               backR = (byte)(backR * red + srcR * intial_factor);
               backG = (byte)(backG * red + srcG * intial_factor);
               backB = (byte)(backB * red + srcB * intial_factor);

               destination[destinationOffset + 3 * i] = backR;
               destination[destinationOffset + 3 * i + 1] = backG;
               destination[destinationOffset + 3 * i + 2] = backB;
            }
         }
      }
   }
}
