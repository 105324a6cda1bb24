/*
 * Resamples a 4-byte-per-pixel image strip into packed ARGB with the kernel-table filter,
 * optionally replacing alpha from a second source. The constructor records width, height and the
 * stream's first strip. TestMemory sums the four byte channels over a clamped kernel window for
 * each output pixel, normalises and clamps them, then packs them. When a PartitionSerializer is
 * given, its TestMemory first fills a parallel array whose values overwrite each written pixel's
 * alpha at the end.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
  class VectorSettings: OutlineOptions
  {
    private PartitionSerializer previousQuery;
    protected byte[] managerCache;
    /// <summary>
    /// Only captionInitialized has an initializer. Its 14 is the shift that scales the product of
    /// two kernel entries back down, with 8192 = 1 &lt;&lt; 13 as the rounding half.
    /// </summary>
    protected int outputDisposed, rootSyncObject, captionInitialized = 14;

    internal VectorSettings(PdfVisualImage dataSet, MemorySite keywordsList, DatabaseTree lineList, byte valuesHandle, PartitionSerializer previousQuery)
      : base(dataSet, keywordsList, lineList, valuesHandle)
    {
      messageLength = 4;
      outputDisposed = dataSet.Width;
      rootSyncObject = dataSet.Height;
      this.previousQuery = previousQuery;
      // ImageStream must be a PdfImageStream, since otherwise the as-cast yields null and reading
      // Strips throws.
      managerCache = (dataSet.ImageStream as PdfImageStream).Strips[0];
    }

    internal override void TestMemory(int[] dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery)
    {
      handlerHeader.LoadRegistry(lineList + activeSyncObject, valuesHandle + pathMap, previousQuery);
      int[] O = new int[4];
      int N = 0;
      int n = keywordsList;
      uint M = idCache.ExtractMemory;
      int m = (int)M << 8;
      int mM = ((int)M * addressHandle) >> 1;
      int mN = ((int)M * colorMap) >> 1;
      short[] mO = idCache.TestControl;
      int[] mn = new int[previousQuery];
      if (this.previousQuery != null)
        this.previousQuery.TestMemory(mn, 0, lineList, valuesHandle, previousQuery);
      do
      {
        handlerHeader.JoinBuilder(ref lineList, ref valuesHandle);
        lineList += lastOptions - mM;
        valuesHandle += childUri - mN;
        O[0] = O[1] = O[2] = O[3] = 8192;
        int WY = valuesHandle >> 8;
        int WX = ((valuesHandle & 0xff) ^ 0xff) * dataLength >> 8;
        int WW = 0;
        int WV = lineList >> 8;
        int WU = (((lineList & 0xff) ^ 0xff) * childNode) >> 8;
        int WT = WU;
        int WS = WV;
        int WR = WY;
        int WQ = WS;
        int WP = WR;
        do
        {
          WP = WR;
          if (WP < 0)
            WP = 0;
          else if (WP >= rootSyncObject)
            WP = rootSyncObject - 1;
          int WO = mO[WX];
          WU = WT;
          do
          {
            WQ = WS;
            if (WQ < 0)
              WQ = 0;
            else if(WQ >= outputDisposed)
              WQ = outputDisposed - 1;
            // Rows are stored bottom-up. With width 10 and height 5, row 0, column 3 starts at
            // byte 4*(4*10 + 3) = 172.
            N = messageLength * ((rootSyncObject - WP - 1) * outputDisposed + WQ);

            int WN = (WO * mO[WU] + 8192) >> captionInitialized;
            // Source bytes 0, 1 and 2 become red, green and blue in the packed result, and byte 3
            // becomes alpha.
            O[0] += managerCache[N] * WN;
            O[1] += managerCache[N + 1] * WN;
            O[2] += managerCache[N + 2] * WN;
            O[3] += managerCache[N + 3] * WN;
            WW += WN;
            WU += childNode;
            if (WU >= m)
              break;
            WS++;
          }
          while(true);
          WX += dataLength;
          if(WX >= m)
            break;
          WS = WV;
          WR++;
        }
        while(true);
        // Dividing by the summed weights normalises each channel before clamping to 0..255.
        O[0] /= WW;
        O[1] /= WW;
        O[2] /= WW;
        O[3] /= WW;
        if (O[0] < 0)
          O[0] = 0;
        if (O[1] < 0)
          O[1] = 0;
        if (O[2] < 0)
          O[2] = 0;
        if (O[3] < 0)
          O[3] = 0;
        if (O[3] > 255)
          O[3] = 255;
        if (O[0] > 255)
          O[0] = 255;
        if (O[1] > 255)
          O[1] = 255;
        if (O[2] > 255)
          O[2] = 255;
        // Alpha is scaled by logCollection and rounded up by adding 0xff before the shift.
        dataSet[keywordsList] = (((O[3] * logCollection + 0xff) >> 8) << 24) | (O[0] << 16) | (O[1] << 8) | O[2];
        keywordsList++;
        handlerHeader = MemorySite.ReduceMemory(handlerHeader);
        previousQuery--;
      }
      while (previousQuery > 0);

      if (this.previousQuery != null)
      {
        for (int WO = 0; WO < mn.Length; WO++)
          dataSet[n + WO] = (dataSet[n + WO] & 0xffffff) + ((byte)mn[WO] * logCollection + 0xff >> 8 << 24);
      }
    }
  }
}
