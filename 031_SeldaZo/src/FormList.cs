/*
 * Applies the premultiplied hard-light rule per channel. Where twice the source colour is below
 * the source alpha the result is 2*Sc*Dc, otherwise Sa*Da - 2*(Da - Dc)*(Sa - Sc). In both
 * branches Sc*(255-Da) + Dc*(255-Sa) is added before the >> 8. The destination is read after
 * masking, blended against its old alpha, and only then is the new alpha computed and written back
 * in place. Layouts are packed ints with alpha in the top byte, four bytes with alpha last, three
 * opaque bytes, and single bytes fed by a two-byte source. Array and single-colour overloads
 * differ only in where the source bytes come from.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace SeldaZo
{
 /// <summary>
 /// Blends source pixels or one solid colour into a destination under an 8-bit coverage mask, using
 /// the hard-light mode. As in the darken routines, the mask scales the colour bytes as well as
 /// the source alpha. Pixels with a zero mask or a zero scaled alpha are never written.
 /// </summary>
 [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Diagnostics.Debug.Fail(System.String)"), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
 class FormList : LineSerializer
 {
  public FormList()
  {
  }

  /// <summary>
  /// Pixel i of the source, destination and mask sits at keyId + i, gainPoints + i and
  /// durationLimit + i, and roundDigits is the pixel count. Bits 24-31 hold alpha and the three
  /// bytes below hold colour.
  /// </summary>
  internal override void CopyBookmark(Int32[] photo, int gainPoints, int roundDigits, Int32[] expressionData, int keyId, byte[] totalWeight, int durationLimit)
  {
  byte allVersions, statementId, dateMask, highlightThreshold;
  byte encryptedKey, modifierList, columnId, primarySerNo;
   for (int i = 0; i < roundDigits; ++i)
   {
    if (totalWeight[durationLimit + i] != 0)
    {
     // encryptedKey is the source alpha, and modifierList, columnId and primarySerNo are the
     // colour bytes from high to low.
     encryptedKey = (byte)((expressionData[keyId + i] >> 24) & 0xFF);
     modifierList = (byte)((expressionData[keyId + i] >> 16) & 0xFF);
     columnId = (byte)((expressionData[keyId + i] >> 8) & 0xFF);
     primarySerNo = (byte)(expressionData[keyId + i] & 0xFF);

     // A partial mask reduces alpha and colour alike, for example alpha 200 at mask 128 becomes
     // (25600 + 255) >> 8 = 100.
     if (totalWeight[durationLimit + i] < 0xFF)
     {
      encryptedKey = (byte)((encryptedKey * totalWeight[durationLimit + i] + 0xFF) >> 8);
      modifierList = (byte)((modifierList * totalWeight[durationLimit + i] + 0xFF) >> 8);
      columnId = (byte)((columnId * totalWeight[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * totalWeight[durationLimit + i] + 0xFF) >> 8);
     }
     // A masked-out source leaves the destination int untouched, bit for bit.
     if (encryptedKey != 0)
     {
      // highlightThreshold holds the destination alpha and the next three the destination colours,
      // in the same order as the source.
      highlightThreshold = (byte)((photo[gainPoints + i] >> 24) & 0xFF);
      allVersions = (byte)((photo[gainPoints + i] >> 16) & 0xFF);
      statementId = (byte)((photo[gainPoints + i] >> 8) & 0xFF);
      dateMask = (byte)(photo[gainPoints + i] & 0xFF);

      // These weight the part of each pixel that the other side does not cover: 255 - Da for the
      // source and 255 - Sa for the destination.
      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      // Sa*Da is computed once for the three screen branches below.
      int enabledServices2 = encryptedKey * highlightThreshold;
      // The test 2*Sc < Sa picks the multiply branch 2*Sc*Dc, otherwise the screen branch Sa*Da -
      // 2*(Da - Dc)*(Sa - Sc) is used. With Sa = Da = 255 and Dc = 100, Sc = 64 takes the first:
      // 12800 >> 8 = 50. Sc = 200 takes the second: 65025 - 2*155*55 = 47975, and (47975 + 255) >>
      // 8 = 188.
      allVersions = (byte)(((2 * modifierList < encryptedKey) ?
                  2 * modifierList * allVersions + modifierList * rappeler + allVersions * format :
                  enabledServices2 - 2 * (highlightThreshold - allVersions) * (encryptedKey - modifierList) + modifierList * rappeler + allVersions * format + 0xFF) >> 8);
      statementId = (byte)(((2 * columnId < encryptedKey) ?
                  2 * columnId * statementId + columnId * rappeler + statementId * format :
                  enabledServices2 - 2 * (highlightThreshold - statementId) * (encryptedKey - columnId) + columnId * rappeler + statementId * format + 0xFF) >> 8);
      dateMask = (byte)(((2 * primarySerNo < encryptedKey) ?
                  2 * primarySerNo * dateMask + primarySerNo * rappeler + dateMask * format :
                  enabledServices2 - 2 * (highlightThreshold - dateMask) * (encryptedKey - primarySerNo) + primarySerNo * rappeler + dateMask * format + 0xFF) >> 8);
      // New alpha is Sa + Da - Sa*Da/255. Sa = 100 over Da = 0 stays 100, since (0 + 255) >> 8 is
      // 0.
      highlightThreshold = (byte)(encryptedKey + highlightThreshold - ((encryptedKey * highlightThreshold + 0xFF) >> 8));

      // 255 << 24 is a negative Int32 in unchecked arithmetic. The lower terms occupy separate
      // bits, so each byte still lands where it was read from.
      photo[gainPoints + i] =
       (highlightThreshold << 24) +
       (allVersions << 16) +
       (statementId << 8) +
       dateMask;
     }
    }
   }
  }

  /// <summary>
  /// expressionData is the colour for every pixel, keyId is the mask array and durationLimit is its
  /// offset.
  /// </summary>
  internal override void CopyBookmark(Int32[] photo, int gainPoints, int roundDigits, int expressionData, byte[] keyId, int durationLimit)
  {
  byte allVersions, statementId, dateMask, highlightThreshold;
  byte encryptedKey, modifierList, columnId, primarySerNo;

   for (int i = 0; i < roundDigits; ++i)
   {
    if (keyId[durationLimit + i] != 0)
    {
     // These are re-read for each covered pixel because the masking step overwrites the locals
     // with scaled copies.
     encryptedKey = (byte)((expressionData >> 24) & 0xFF);
     modifierList = (byte)((expressionData >> 16) & 0xFF);
     columnId = (byte)((expressionData >> 8) & 0xFF);
     primarySerNo = (byte)(expressionData & 0xFF);

     if (keyId[durationLimit + i] < 0xFF)
     {
      // A mask of 255 skips this block, and the formula would have left bytes unchanged anyway:
      // (100*255 + 255) >> 8 = 100.
      encryptedKey = (byte)((encryptedKey * keyId[durationLimit + i] + 0xFF) >> 8);
      modifierList = (byte)((modifierList * keyId[durationLimit + i] + 0xFF) >> 8);
      columnId = (byte)((columnId * keyId[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * keyId[durationLimit + i] + 0xFF) >> 8);
     }
     if (encryptedKey != 0)
     {
      highlightThreshold = (byte)((photo[gainPoints + i] >> 24) & 0xFF);
      allVersions = (byte)((photo[gainPoints + i] >> 16) & 0xFF);
      statementId = (byte)((photo[gainPoints + i] >> 8) & 0xFF);
      dateMask = (byte)(photo[gainPoints + i] & 0xFF);

      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      int enabledServices2 = encryptedKey * highlightThreshold;
      allVersions = (byte)(((2 * modifierList < encryptedKey) ?
                  2 * modifierList * allVersions + modifierList * rappeler + allVersions * format :
                  enabledServices2 - 2 * (highlightThreshold - allVersions) * (encryptedKey - modifierList) + modifierList * rappeler + allVersions * format + 0xFF) >> 8);
      statementId = (byte)(((2 * columnId < encryptedKey) ?
                  2 * columnId * statementId + columnId * rappeler + statementId * format :
                  enabledServices2 - 2 * (highlightThreshold - statementId) * (encryptedKey - columnId) + columnId * rappeler + statementId * format + 0xFF) >> 8);
      dateMask = (byte)(((2 * primarySerNo < encryptedKey) ?
                  2 * primarySerNo * dateMask + primarySerNo * rappeler + dateMask * format :
                  enabledServices2 - 2 * (highlightThreshold - dateMask) * (encryptedKey - primarySerNo) + primarySerNo * rappeler + dateMask * format + 0xFF) >> 8);
      highlightThreshold = (byte)(encryptedKey + highlightThreshold - ((encryptedKey * highlightThreshold + 0xFF) >> 8));

      photo[gainPoints + i] =
       (highlightThreshold << 24) +
       (allVersions << 16) +
       (statementId << 8) +
       dateMask;
     }
    }
   }
  }

  /// <summary>
  /// Source and destination both use four bytes per pixel, colour at offsets 0-2 and alpha at 3, so
  /// pixel i starts at keyId + i*4 and gainPoints + i*4. The mask still advances one byte per
  /// pixel.
  /// </summary>
  internal override void CopyBookmark(byte[] photo, int gainPoints, int roundDigits, byte[] expressionData, int keyId, byte[] totalWeight, int durationLimit)
  {
  byte allVersions, statementId, dateMask, highlightThreshold;
  byte encryptedKey, modifierList, columnId, primarySerNo;

   for (int i = 0; i < roundDigits; ++i)
   {
    if (totalWeight[durationLimit + i] != 0)
    {
     // The first byte of a source pixel is a colour here, not alpha, and it blends into
     // destination offset 0.
     modifierList = expressionData[keyId + i * 4];
     columnId = expressionData[keyId + i * 4 + 1];
     primarySerNo = expressionData[keyId + i * 4 + 2];
     encryptedKey = expressionData[keyId + i * 4 + 3];

     if (totalWeight[durationLimit + i] < 0xFF)
     {
      encryptedKey = (byte)((encryptedKey * totalWeight[durationLimit + i] + 0xFF) >> 8);
      modifierList = (byte)((modifierList * totalWeight[durationLimit + i] + 0xFF) >> 8);
      columnId = (byte)((columnId * totalWeight[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * totalWeight[durationLimit + i] + 0xFF) >> 8);
     }

     if (encryptedKey != 0)
     {
      // Alpha is read from offset 3 and colour from 0-2, matching the write-back below.
      highlightThreshold = photo[gainPoints + i * 4 + 3];
      allVersions = photo[gainPoints + i * 4];
      statementId = photo[gainPoints + i * 4 + 1];
      dateMask = photo[gainPoints + i * 4 + 2];

      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      int enabledServices2 = encryptedKey * highlightThreshold;
      // Byte operands are promoted to int, so each product up to 65025 is exact, and only the
      // final cast trims to eight bits.
      allVersions = (byte)(((2 * modifierList < encryptedKey) ?
                  2 * modifierList * allVersions + modifierList * rappeler + allVersions * format :
                  enabledServices2 - 2 * (highlightThreshold - allVersions) * (encryptedKey - modifierList) + modifierList * rappeler + allVersions * format + 0xFF) >> 8);
      statementId = (byte)(((2 * columnId < encryptedKey) ?
                  2 * columnId * statementId + columnId * rappeler + statementId * format :
                  enabledServices2 - 2 * (highlightThreshold - statementId) * (encryptedKey - columnId) + columnId * rappeler + statementId * format + 0xFF) >> 8);
      dateMask = (byte)(((2 * primarySerNo < encryptedKey) ?
                  2 * primarySerNo * dateMask + primarySerNo * rappeler + dateMask * format :
                  enabledServices2 - 2 * (highlightThreshold - dateMask) * (encryptedKey - primarySerNo) + primarySerNo * rappeler + dateMask * format + 0xFF) >> 8);
      // The screen branches read highlightThreshold directly, so this update has to stay after the
      // three colour lines.
      highlightThreshold = (byte)(encryptedKey + highlightThreshold - ((encryptedKey * highlightThreshold + 0xFF) >> 8));

      photo[gainPoints + i * 4] = allVersions;
      photo[gainPoints + i * 4 + 1] = statementId;
      photo[gainPoints + i * 4 + 2] = dateMask;
      photo[gainPoints + i * 4 + 3] = highlightThreshold;
     }
    }
   }
  }

  /// <summary>
  /// The int supplies alpha from bits 24-31, while the destination keeps alpha at byte offset 3.
  /// </summary>
  internal override void CopyBookmark(byte[] photo, int gainPoints, int roundDigits, int expressionData, byte[] keyId, int durationLimit)
  {
  byte allVersions, statementId, dateMask, highlightThreshold;
  byte encryptedKey, modifierList, columnId, primarySerNo;

   for (int i = 0; i < roundDigits; ++i)
   {
    if (keyId[durationLimit + i] != 0)
    {
     encryptedKey = (byte)((expressionData >> 24) & 0xFF);
     modifierList = (byte)((expressionData >> 16) & 0xFF);
     columnId = (byte)((expressionData >> 8) & 0xFF);
     primarySerNo = (byte)(expressionData & 0xFF);

     if (keyId[durationLimit + i] < 0xFF)
     {
      encryptedKey = (byte)((encryptedKey * keyId[durationLimit + i] + 0xFF) >> 8);
      modifierList = (byte)((modifierList * keyId[durationLimit + i] + 0xFF) >> 8);
      columnId = (byte)((columnId * keyId[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * keyId[durationLimit + i] + 0xFF) >> 8);
     }
     if (encryptedKey != 0)
     {
      highlightThreshold = photo[gainPoints + i * 4 + 3];
      allVersions = photo[gainPoints + i * 4];
      statementId = photo[gainPoints + i * 4 + 1];
      dateMask = photo[gainPoints + i * 4 + 2];

      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      int enabledServices2 = encryptedKey * highlightThreshold;
      allVersions = (byte)(((2 * modifierList < encryptedKey) ?
                  2 * modifierList * allVersions + modifierList * rappeler + allVersions * format :
                  enabledServices2 - 2 * (highlightThreshold - allVersions) * (encryptedKey - modifierList) + modifierList * rappeler + allVersions * format + 0xFF) >> 8);
      statementId = (byte)(((2 * columnId < encryptedKey) ?
                  2 * columnId * statementId + columnId * rappeler + statementId * format :
                  enabledServices2 - 2 * (highlightThreshold - statementId) * (encryptedKey - columnId) + columnId * rappeler + statementId * format + 0xFF) >> 8);
      dateMask = (byte)(((2 * primarySerNo < encryptedKey) ?
                  2 * primarySerNo * dateMask + primarySerNo * rappeler + dateMask * format :
                  enabledServices2 - 2 * (highlightThreshold - dateMask) * (encryptedKey - primarySerNo) + primarySerNo * rappeler + dateMask * format + 0xFF) >> 8);
      // Over an opaque destination (Da = 255) this stays 255 for any Sa, because (Sa*255 + 255) >>
      // 8 equals Sa.
      highlightThreshold = (byte)(encryptedKey + highlightThreshold - ((encryptedKey * highlightThreshold + 0xFF) >> 8));

      photo[gainPoints + i * 4] = allVersions;
      photo[gainPoints + i * 4 + 1] = statementId;
      photo[gainPoints + i * 4 + 2] = dateMask;
      photo[gainPoints + i * 4 + 3] = highlightThreshold;
     }
    }
   }
  }

  /// <summary>
  /// The destination has three bytes per pixel at gainPoints + i*3 and no alpha, and it is blended
  /// as if opaque. The source keeps four bytes per pixel with alpha last.
  /// </summary>
  internal override void ResolveView(byte[] photo, int gainPoints, int roundDigits, byte[] expressionData, int keyId, byte[] totalWeight, int durationLimit)
  {
  // This is fixed at 255 for every pixel, so rappeler is 0 and enabledServices2 is 255*Sa, and no
  // alpha is written back.
  byte highlightThreshold = 0xFF;
  byte allVersions, statementId, dateMask;
  byte encryptedKey, modifierList, columnId, primarySerNo;

   for (int i = 0; i < roundDigits; ++i)
   {
    if (totalWeight[durationLimit + i] != 0)
    {
     modifierList = expressionData[keyId + i * 4];
     columnId = expressionData[keyId + i * 4 + 1];
     primarySerNo = expressionData[keyId + i * 4 + 2];
     encryptedKey = expressionData[keyId + i * 4 + 3];

     if (totalWeight[durationLimit + i] < 0xFF)
     {
      encryptedKey = (byte)((encryptedKey * totalWeight[durationLimit + i] + 0xFF) >> 8);
      modifierList = (byte)((modifierList * totalWeight[durationLimit + i] + 0xFF) >> 8);
      columnId = (byte)((columnId * totalWeight[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * totalWeight[durationLimit + i] + 0xFF) >> 8);
     }
     if (encryptedKey != 0)
     {
      allVersions = photo[gainPoints + i * 3];
      statementId = photo[gainPoints + i * 3 + 1];
      dateMask = photo[gainPoints + i * 3 + 2];


      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      int enabledServices2 = encryptedKey * highlightThreshold;
      // For Sa = 128, Sc = 100 and Dc = 50, 200 < 128 fails, so the screen branch gives 32640 -
      // 2*205*28 + 50*127 = 27510, and (27510 + 255) >> 8 = 108.
      allVersions = (byte)(((2 * modifierList < encryptedKey) ?
                  2 * modifierList * allVersions + modifierList * rappeler + allVersions * format :
                  enabledServices2 - 2 * (highlightThreshold - allVersions) * (encryptedKey - modifierList) + modifierList * rappeler + allVersions * format + 0xFF) >> 8);
      statementId = (byte)(((2 * columnId < encryptedKey) ?
                  2 * columnId * statementId + columnId * rappeler + statementId * format :
                  enabledServices2 - 2 * (highlightThreshold - statementId) * (encryptedKey - columnId) + columnId * rappeler + statementId * format + 0xFF) >> 8);
      dateMask = (byte)(((2 * primarySerNo < encryptedKey) ?
                  2 * primarySerNo * dateMask + primarySerNo * rappeler + dateMask * format :
                  enabledServices2 - 2 * (highlightThreshold - dateMask) * (encryptedKey - primarySerNo) + primarySerNo * rappeler + dateMask * format + 0xFF) >> 8);


      photo[gainPoints + i * 3] = allVersions;
      photo[gainPoints + i * 3 + 1] = statementId;
      photo[gainPoints + i * 3 + 2] = dateMask;
     }
    }
   }
  }

  /// <summary>
  /// This is the single-colour form over the opaque three-byte layout, with the mask array and
  /// offset in the last two parameters.
  /// </summary>
  internal override void ResolveView(byte[] photo, int gainPoints, int roundDigits, int expressionData, byte[] keyId, int durationLimit)
  {
  byte highlightThreshold = 0xFF;
  byte allVersions, statementId, dateMask;
  byte encryptedKey, modifierList, columnId, primarySerNo;

   for (int i = 0; i < roundDigits; ++i)
   {
    if (keyId[durationLimit + i] != 0)
    {
     encryptedKey = (byte)((expressionData >> 24) & 0xFF);
     modifierList = (byte)((expressionData >> 16) & 0xFF);
     columnId = (byte)((expressionData >> 8) & 0xFF);
     primarySerNo = (byte)(expressionData & 0xFF);

     if (keyId[durationLimit + i] < 0xFF)
     {
      encryptedKey = (byte)((encryptedKey * keyId[durationLimit + i] + 0xFF) >> 8);
      modifierList = (byte)((modifierList * keyId[durationLimit + i] + 0xFF) >> 8);
      columnId = (byte)((columnId * keyId[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * keyId[durationLimit + i] + 0xFF) >> 8);
     }
     if (encryptedKey != 0)
     {
      allVersions = photo[gainPoints + i * 3];
      statementId = photo[gainPoints + i * 3 + 1];
      dateMask = photo[gainPoints + i * 3 + 2];


      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      int enabledServices2 = encryptedKey * highlightThreshold;
      // For Sa = 128, Sc = 40 and Dc = 200, 80 < 128 selects the multiply branch: (16000 + 25400)
      // >> 8 = 161.
      allVersions = (byte)(((2 * modifierList < encryptedKey) ?
                  2 * modifierList * allVersions + modifierList * rappeler + allVersions * format :
                  enabledServices2 - 2 * (highlightThreshold - allVersions) * (encryptedKey - modifierList) + modifierList * rappeler + allVersions * format + 0xFF) >> 8);
      statementId = (byte)(((2 * columnId < encryptedKey) ?
                  2 * columnId * statementId + columnId * rappeler + statementId * format :
                  enabledServices2 - 2 * (highlightThreshold - statementId) * (encryptedKey - columnId) + columnId * rappeler + statementId * format + 0xFF) >> 8);
      dateMask = (byte)(((2 * primarySerNo < encryptedKey) ?
                  2 * primarySerNo * dateMask + primarySerNo * rappeler + dateMask * format :
                  enabledServices2 - 2 * (highlightThreshold - dateMask) * (encryptedKey - primarySerNo) + primarySerNo * rappeler + dateMask * format + 0xFF) >> 8);
      photo[gainPoints + i * 3] = allVersions;
      photo[gainPoints + i * 3 + 1] = statementId;
      photo[gainPoints + i * 3 + 2] = dateMask;
     }
    }
   }
  }

  /// <summary>
  /// The source has two bytes per pixel, value at keyId + i*2 and alpha after it. The destination
  /// and the mask each advance one byte per pixel, and the destination is treated as opaque.
  /// </summary>
  internal override void DisposePane(byte[] photo, int gainPoints, int roundDigits, byte[] expressionData, int keyId, byte[] totalWeight, int durationLimit)
  {
  byte allVersions, highlightThreshold = 0xFF;
  byte encryptedKey, primarySerNo;

   for (int i = 0; i < roundDigits; ++i)
   {
    if (totalWeight[durationLimit + i] != 0)
    {
     primarySerNo = expressionData[keyId + i * 2];
     encryptedKey = expressionData[keyId + i * 2 + 1];

     if (totalWeight[durationLimit + i] < 0xFF)
     {
      encryptedKey = (byte)((encryptedKey * totalWeight[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * totalWeight[durationLimit + i] + 0xFF) >> 8);
     }
     if (encryptedKey != 0)
     {
      allVersions = photo[gainPoints + i];


      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);
      // This is 255*Sa here, since the destination alpha is fixed.
      int enabledServices2 = encryptedKey * highlightThreshold;

      // With Sa = 255 and Sc = 0 the multiply branch is taken, and both 2*Sc*Dc and Dc*(255-Sa)
      // are 0, so the result is 0.
      allVersions = (byte)(((2 * primarySerNo < encryptedKey) ?
                  2 * primarySerNo * allVersions + primarySerNo * rappeler + allVersions * format :
                  enabledServices2 - 2 * (highlightThreshold - allVersions) * (encryptedKey - primarySerNo) + primarySerNo * rappeler + allVersions * format + 0xFF) >> 8);

      photo[gainPoints + i] = allVersions;
     }
    }
   }
  }

  /// <summary>
  /// The int carries alpha in bits 8-15 and the value in bits 0-7; higher bits are ignored.
  /// </summary>
  internal override void DisposePane(byte[] photo, int gainPoints, int roundDigits, int expressionData, byte[] keyId, int durationLimit)
  {
  byte allVersions, highlightThreshold = 0xFF;
  byte encryptedKey, primarySerNo;

   for (int i = 0; i < roundDigits; ++i)
   {
    if (keyId[durationLimit + i] != 0)
    {
     // Both bytes are mask-scaled below, so they are re-read for every pixel.
     encryptedKey = (byte)((expressionData >> 8) & 0xFF);
     primarySerNo = (byte)(expressionData & 0xFF);

     if (keyId[durationLimit + i] < 0xFF)
     {
      encryptedKey = (byte)((encryptedKey * keyId[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * keyId[durationLimit + i] + 0xFF) >> 8);
     }
     if (encryptedKey != 0)
     {

      allVersions = photo[gainPoints + i];

      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      int enabledServices2 = encryptedKey * highlightThreshold;
      allVersions = (byte)(((2 * primarySerNo < encryptedKey) ?
                  2 * primarySerNo * allVersions + primarySerNo * rappeler + allVersions * format :
                  enabledServices2 - 2 * (highlightThreshold - allVersions) * (encryptedKey - primarySerNo) + primarySerNo * rappeler + allVersions * format + 0xFF) >> 8);
      // Only the value byte is written, since this layout has no destination alpha to update.
      photo[gainPoints + i] = allVersions;
     }
    }
   }
  }

 }
}
