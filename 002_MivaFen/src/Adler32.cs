/*
 * Computes an Adler-32 checksum incrementally: the caller passes the previous value, and the two
 * running sums are packed into its low and high 16 bits. A first call starts from 1.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
using System.IO.Compression;

internal sealed class Adler32
   {

   private const int Base = 65521;

   private const int NMax = 5552;

   internal long Checksum(long adler, byte[] buffer, int index, int length)
      {
      if (buffer == null)
         {
         // A null buffer gives 1, the starting value of Adler-32.
         return 1L;
         }

      // s1 is the byte sum in the low half, and s2, the sum of the s1 values, is in the high half.
      long s1 = adler & 65535L;
      long s2 = adler >> 16 & 65535L;

      while (length > 0)
         {
         // The sums are reduced only after each block of at most 5552 bytes (NMax), keeping them
         // small between reductions.
         int count = length < 5552 ? length : 5552;
         length -= count;
         // Sixteen bytes are handled per pass, and the do-while loop below handles the rest of the
         // block.
         while (count >= 16)
            {
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;
            s1 += (long)(buffer[index++] & 255); s2 += s1;

            count -= 16;
            }

         if (count != 0)
            {
            do
               {
               s1 += (long)(buffer[index++] & 255);
               s2 += s1;
               } 
            while (--count != 0);
            }
         // 65521 is the largest prime below 65536.
         s1 %= 65521L;
         s2 %= 65521L;
         }

      // For the byte 97 from start 1: s1 = 98 and s2 = 98, giving 98 << 16 | 98 = 6422626.
      return s2 << 16 | s1;
      }
   }
