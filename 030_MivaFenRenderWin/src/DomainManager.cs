/*
 * Filters a 1-bit-per-sample image into opaque grey ARGB pixels. CopyPath unpacks a window of
 * bits, most significant bit first, into one byte per sample, repeating edge samples where the
 * window overhangs the image. TestMemory walks the output pixels, requests each pixel's window
 * from CopyPath, weights it with the kernel table and writes the normalised grey. The constructor
 * sets the unpacking width, bit mask and row stride those steps rely on.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Win
{
  class DomainManager : ServerService
  {
    private int dataSet;
    private int keywordsList;
    private int lineList;

    private byte[] valuesHandle;

    internal DomainManager(PdfVisualImage dataSet, MemorySite keywordsList, DatabaseTree lineList, byte[] valuesHandle, byte previousQuery) : base(dataSet, keywordsList, lineList, valuesHandle, previousQuery)
    {
      messageLength=1;
      this.keywordsList=8;
      this.dataSet = 1;
      // Packed row stride rounded up to whole bytes: 10 samples take 2 bytes.
      this.lineList = (outputDisposed + 7)/8;
      this.valuesHandle = new byte[65536];
    }

    internal override int NavigateLine(int dataSet, int keywordsList)
    {
      return 0;
    }

    internal override void CopyPath(int dataSet, int keywordsList, int lineList, int valuesHandle, byte[] previousQuery)
    {
      int k, T, Z, A, P;
      byte D = 0;
      for(int X = 0; X < valuesHandle; X++)
      {
        // Rows outside the image repeat the nearest edge row.
        T = keywordsList + X;
        if(T < 0)
        {
          T = 0;
        }
        else if(T >= rootSyncObject)
        {
          T = rootSyncObject - 1;
        }
        Z = T * this.lineList;
        int I = 0;
        k = dataSet + I;
        if(k < 0)
        {
          k = 0;
          A = Z;
          P = 7;
          // For a left overhang, column 0's bit is copied into every position left of the image.
          D = (byte)(managerCache[A] >> P);
          previousQuery[X * lineList + I++] = D;
          for(; dataSet + I < 0; I++)
          {
            previousQuery[X * lineList + I] = D;
          }
        }
        int Y;
        for(Y = Math.Min(lineList, outputDisposed - dataSet); I < Y; I++)
        {
          k = dataSet + I;
          // Sample k sits in byte k/8 at bit 7 - k%8, so sample 10 is byte 1, bit 5.
          A = T * this.lineList + k / this.keywordsList;
          P = k % this.keywordsList;
          P = 7 - P;
          D = (byte)((managerCache[A] >> P) & this.dataSet);
          previousQuery[X * lineList + I] = D;
        }
        // A right overhang repeats the last sample read.
        for(; I < lineList; I++)
        {
          previousQuery[X * lineList + I] = D;
        }
      }
    }

    internal override void TestMemory(int[] dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery)
    {
      handlerHeader.LoadRegistry(lineList + activeSyncObject, valuesHandle + pathMap, previousQuery);
      int R = 0;
      int G = 0;
      uint _c = idCache.ExtractMemory;
      int ac = (int)_c << 8;
      int af = ((int)_c * addressHandle) >> 1;
      int ah = ((int)_c * colorMap) >> 1;
      short[] aj = idCache.TestControl;
      do
      {
        handlerHeader.JoinBuilder(ref lineList, ref valuesHandle);
        lineList += lastOptions - af;
        valuesHandle += childUri - ah;
        R = 8192;
        int S = valuesHandle >> 8;
        int I, Y, X, _;
        // Coordinates carry 8 fractional bits. The high part picks the source pixel, and the
        // inverted fraction sets the first kernel index: fraction 64 starts at 191*step >> 8.
        int W = ((valuesHandle & 0xff) ^ 0xff) * dataLength >> 8;
        int Q = 0;
        int U = lineList >> 8;
        int P = (((lineList & 0xff) ^ 0xff) * childNode) >> 8;
        int O = P;
        int N = U;
        int n = S;
        // Ceiling divisions count the kernel taps left before index ac in each direction; these
        // counts size the window CopyPath fills.
        I = (ac - P + childNode - 1) / childNode;
        Y = (ac - W + dataLength - 1) / dataLength;
        CopyPath(N, rootSyncObject - n - Y, I, Y, this.valuesHandle);
        _ = 0;
        while (true)
        {
          int M = aj[W];
          P = O;
          X = 0;
          while (true)
          {
            // Each bit becomes 0 or 255 and is weighted by the product of a vertical and a
            // horizontal kernel entry.
            G = 255 * this.valuesHandle[_ * I + X];
            int A = (M * aj[P] + 8192) >> captionInitialized;
            R += G * A;
            Q += A;
            P += childNode;
            if(P >= ac)
            {
              break;
            }
            X++;
          }
          W += dataLength;
          if(W >= ac)
          {
            break;
          }
          _++;
        }
        R /= Q;
        if (R < 0)
          R = 0;
        else if (R > 255)
          R = 255;
        // The clamped grey fills all three colour channels, with alpha fully set.
        dataSet[keywordsList] = (int)(0xff000000U | (uint)(R << 16) | (uint)(R << 8) | (uint)R);
        keywordsList++;
        handlerHeader = MemorySite.ReduceMemory(handlerHeader);
        // Being a do-while, the loop writes one pixel even when previousQuery starts at zero.
        previousQuery--;
      }
      while(previousQuery > 0);
    }
  }
}
