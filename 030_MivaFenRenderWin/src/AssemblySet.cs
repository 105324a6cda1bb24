/*
 * Integer colour arithmetic on 8-bit channels: 0..256 fixed-point scaling, packed ARGB mixing,
 * blend formulas built on a rounded divide-by-255, and luminance and saturation transfers between
 * two RGB triples. Luminance uses weights 77/151/28, which sum to 256, so it stays in 0..255.
 * ExitDevice and BuildTreeNode both rescale channels about a luminance with 16.16 fixed-point
 * factors, and Build and TestBitmap compose them.
 */
using System;

namespace MivaFen.Render.Win
{
  class AssemblySet
  {
    internal static int ListClient(int dataSet)
    {
      // Moves a 0..255 value onto a 0..256 scale so a later multiply and shift by 8 is exact at
      // full strength: 255 becomes 256, while 127 stays 127.
      return dataSet + (dataSet >> 7);
    }

    internal static int NavigateActivity(int dataSet, int keywordsList)
    {
      // With a factor of 256 the input returns unchanged: 200 * 256 >> 8 = 200.
      return (dataSet * keywordsList) >> 8;
    }

    internal static int AttachFile(int dataSet, int keywordsList, int lineList, int valuesHandle)
    {
      return ((dataSet * keywordsList) >> 8) + ((lineList * valuesHandle) >> 8);
    }

    internal static int ReduceNetwork(int dataSet, int keywordsList, int lineList, int valuesHandle)
    {
     // Each channel of the two packed colours gets its own 0..256 weight and the results are
     // summed. The byte cast keeps only the low eight bits, so the two weights should total at
     // most 256.
     byte A = (byte)(((((dataSet >> 24)& 0xff)*keywordsList) >> 8)  + ((((lineList >> 24)& 0xff)*valuesHandle) >> 8));
      byte R = (byte)(((((dataSet >> 16)& 0xff)*keywordsList) >> 8)  + ((((lineList >> 16)& 0xff)*valuesHandle) >> 8));
      byte G = (byte)(((((dataSet >> 8)& 0xff)*keywordsList) >> 8)  + ((((lineList >> 8)& 0xff)*valuesHandle) >> 8));
      byte B = (byte)(((((dataSet)& 0xff)*keywordsList) >> 8)  + ((((lineList)& 0xff)*valuesHandle) >> 8));
      return A << 24 | R << 16 | G << 8 | B;
    }

    internal static int DisconnectComponent(int dataSet, int keywordsList, int lineList, int valuesHandle)
    {
      byte A = (byte)(((((dataSet >> 24) & 0xff) * keywordsList) >> 8) + ((((lineList >> 24) & 0xff) * valuesHandle) >> 8));
      byte R = (byte)(((((dataSet >> 16) & 0xff) * keywordsList) >> 8) + ((((lineList >> 16) & 0xff) * valuesHandle) >> 8));
      byte G = (byte)(((((dataSet >> 8) & 0xff) * keywordsList) >> 8) + ((((lineList >> 8) & 0xff) * valuesHandle) >> 8));
      byte B = (byte)(((((dataSet) & 0xff) * keywordsList) >> 8) + ((((lineList) & 0xff) * valuesHandle) >> 8));
      return A << 24 | R << 16 | G << 8 | B;
    }

    internal static int AllocateRegistry(int dataSet, int keywordsList, int lineList)
    {
      // Interpolates from keywordsList toward dataSet with a 0..256 weight. For 200, 100 and 128:
      // (100*128 + 25600) >> 8 = 150.
      return (((dataSet - keywordsList) * lineList + (keywordsList<<8)) >> 8);
    }

    internal static int LoadRegistry(int dataSet, int keywordsList)
    {
      // Rounded a*b/255 without a division. For 255*255, T = 65153 and (65153 + 254) >> 8 = 255.
      // For 128*255 the result is 128.
      int T = (dataSet * keywordsList + 0x80);
      return ((T + (T >> 8)) >> 8);
    }

    internal static int AddOutline(int dataSet, int keywordsList)
    {
      return (dataSet + keywordsList - LoadRegistry(dataSet, keywordsList));
    }

    internal static int ReduceMemory(int dataSet, int keywordsList)
    {
      // Doubles the second value, then takes the product with dataSet up to 127 and the a + b -
      // ab/255 form above. A second value of 200 feeds 400 - 255 = 145 to that form.
      int I = keywordsList << 1;
      if (keywordsList <= 127)
        return LoadRegistry(dataSet, I);
      else
        return AddOutline(dataSet, I - 255);
    }

    internal static int JoinBuilder(int dataSet, int keywordsList)
    {
      keywordsList = 255 - keywordsList;
      if(dataSet==0)
        return 0;
      if (dataSet >= keywordsList)
        return 255;
      // Rounds dataSet*255 divided by the complement to nearest. For 50 against 155: (25500 + 100)
      // / 200 = 128. For inputs in 0..255, the early returns catch a zero complement before it
      // reaches the division.
      return (((dataSet * 510) + keywordsList) / (keywordsList << 1));
    }

    internal static int ExtractMemory(int dataSet, int keywordsList)
    {
      // Mirrors JoinBuilder on the complement of dataSet. A keywordsList of 0 hits the second
      // early return, so it is never a divisor.
      dataSet = 255 - dataSet;
      if (dataSet == 0)
        return 255;
      if (dataSet >= keywordsList)
        return 0;
      return 255 - (((dataSet * 510) + keywordsList) / (keywordsList << 1));
    }

    internal static int TestControl(int dataSet, int keywordsList)
    {
      if (keywordsList < 128)
      {
        return dataSet - LoadRegistry(LoadRegistry(255 - (keywordsList << 1), dataSet), 255 - dataSet);
      }
      else
      {
        int Z;
        if (dataSet < 64)
        {
          Z = LoadRegistry(LoadRegistry((dataSet << 4) - 12 * 255, dataSet) + 4 * 255, dataSet);
        }
        else
        {
          // Below 64, Z is a cubic in dataSet built from rounded /255 products; from 64 up it is
          // sqrt(255*dataSet). For dataSet 100 and keywordsList 255: Z = 159 and the result is 100
          // + 59 = 159.
          Z=(int)Math.Sqrt(255.0 * dataSet);
        }
        return dataSet + LoadRegistry((keywordsList << 1) - 255, Z - dataSet);
      }
    }

    internal static void Build(int dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery, int managerCache, out int outputDisposed, out int rootSyncObject, out int captionInitialized)
    {
      // The triples are swapped going into ExitDevice, so the result keeps the second triple's hue
      // and saturation with the first triple's luminance.
      ExitDevice(valuesHandle, previousQuery, managerCache, dataSet, keywordsList, lineList, out outputDisposed, out rootSyncObject, out captionInitialized);
    }

    internal static void TestBitmap(int dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery, int managerCache, out int outputDisposed, out int rootSyncObject, out int captionInitialized)
    {
      int R, G, B;
      // Gives the second triple the first's luminance, then gives that result the first's
      // saturation, so only hue comes from the second.
      ExitDevice(valuesHandle, previousQuery, managerCache, dataSet, keywordsList, lineList, out R, out G, out B);
      BuildTreeNode(R, G, B, dataSet, keywordsList, lineList, out outputDisposed, out rootSyncObject, out captionInitialized);
    }

    internal static void ExitDevice(int dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery, int managerCache, out int outputDisposed, out int rootSyncObject, out int captionInitialized)
    {
      int L;
      int R, G, B;
      L = (((valuesHandle - dataSet)*77 + (previousQuery - keywordsList)*151 + (managerCache - lineList)*28+0x80)>>8);
      R = (dataSet + L);
      G = (keywordsList + L);
      B = (lineList + L);
      // Sums here lie in -255..510, and bit 0x100 is set for exactly the values outside 0..255.
      if (((R | G | B) & 0x100) != 0)
      {
        int I, Z, T, k;
        I = (((valuesHandle*77 + previousQuery*151 + managerCache*28+0x80)>>8));
        if (L > 0)
        {
          Z = Math.Max(R, Math.Max(G, B));
          k = (((255 - I) << 16)) / (Z - I);
        }
        else
        {
          T = Math.Min(R, Math.Min(G, B));
          k = (((I) << 16)) / (I - T);
        }
        R = I + ((((R - I) * k) + 0x8000) >> 16);
        G = I + ((((G - I) * k) + 0x8000) >> 16);
        B = I + ((((B - I) * k) + 0x8000) >> 16);
      }
      outputDisposed = R;
      rootSyncObject = G;
      captionInitialized = B;
    }

    internal static void BuildTreeNode(int dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery, int managerCache, out int outputDisposed, out int rootSyncObject, out int captionInitialized)
    {
      int I, Z;
      // A grey first triple has no spread to scale, so it is returned unchanged.
      I = Math.Min(dataSet, Math.Min(keywordsList, lineList));
      Z = Math.Max(dataSet, Math.Max(keywordsList, lineList));
      if (I == Z)
      {
        outputDisposed = keywordsList;
        rootSyncObject = keywordsList;
        captionInitialized = keywordsList;
        return;
      }
      int T;
      int k, L, R, G, B;
      T = Math.Min(valuesHandle, Math.Min(previousQuery, managerCache));
      // L is the second triple's spread over the first's, in 16.16 fixed point, and channels
      // stretch about luminance k. A grey second triple gives L = 0, so every channel becomes k.
      L = (((Math.Max(valuesHandle, Math.Max(previousQuery, managerCache)) - T) << 16) / (Z - I));
      k = (dataSet * 77 + keywordsList * 151 + lineList * 28 + 0x80) >> 8;
      R = k + ((((dataSet - k) * L) + 0x8000) >> 16);
      G = k + ((((keywordsList - k) * L) + 0x8000) >> 16);
      B = k + ((((lineList - k) * L) + 0x8000) >> 16);
      // On overflow, the smaller of the factors that return the minimum to 0 and the maximum to
      // 255 is applied to the already stretched values.
      if (((R | G | B) & 0x100) != 0)
      {
        int Y, X;
        int _c, ac;
        _c = Math.Min(R, Math.Min(G, B));
        ac = Math.Max(R, Math.Max(G, B));
        if (_c < 0)
        {
          Y = ((k << 16) / (k - _c));
        }
        else
        {
          Y = 65536;
        }
        if (ac > 255)
        {
          X = ((((255 - k) << 16)) / (ac - k));
        }
        else
        {
          X = 65536;
        }
        L = Math.Min(Y, X);
        R = k + ((((R - k) * L) + 0x8000) >> 16);
        G = k + ((((G - k) * L) + 0x8000) >> 16);
        B = k + ((((B - k) * L) + 0x8000) >> 16);
      }
      outputDisposed = R;
      rootSyncObject = G;
      captionInitialized = B;
    }
  }
}
