/*
 * Composites pixels with the premultiplied darken rule, working in place on the destination and
 * keeping no state between calls. For each pixel in the run, a zero coverage byte skips the pixel
 * and partial coverage scales the source bytes. A source whose scaled alpha is zero is also
 * skipped. Each operation has two forms: one reads a per-pixel source array at its own offset, and
 * the other takes one colour packed into an int, so the mask array and its offset move into the
 * later parameter slots. The destination layouts are packed ints or four bytes with alpha, three
 * opaque bytes, and single value bytes.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace SeldaZo
{
 /// <summary>
 /// Each override of the LineSerializer blend hooks repeats the same read, scale, blend and write
 /// steps, so only the pixel layout differs between them.
 /// </summary>
 [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Diagnostics.Debug.Fail(System.String)"), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
 class AssistantDesigner : LineSerializer
 {
  public AssistantDesigner()
  {
  }

  /// <summary>
  /// Pixel i of the source is at keyId + i, of the destination at identifier + i and of the mask at
  /// durationLimit + i, and bits 24-31 of each int are alpha. The caller keeps all three ranges
  /// inside their arrays for classNumber pixels, and a count of zero or less writes nothing.
  /// </summary>
  internal override void CopyBookmark(Int32[] port, int identifier, int classNumber, Int32[] expressionData, int keyId, byte[] size, int durationLimit)
  {
  // highlightThreshold is the destination alpha and encryptedKey the source alpha. The other six
  // locals are colour bytes in packed order.
  byte highlightThreshold, allVersions, statementId, dateMask;
  byte encryptedKey, modifierList, columnId, primarySerNo;
   for (int i = 0; i < classNumber; ++i)
   {
    if (size[durationLimit + i] != 0)
    {
     encryptedKey = (byte)((expressionData[keyId + i] >> 24) & 0xFF);
     modifierList = (byte)((expressionData[keyId + i] >> 16) & 0xFF);
     columnId = (byte)((expressionData[keyId + i] >> 8) & 0xFF);
     primarySerNo = (byte)(expressionData[keyId + i] & 0xFF);

     // (x * m + 255) >> 8 approximates x * m / 255: 255 at mask 64 gives (16320 + 255) >> 8 = 64.
     // A mask of 255 would return every byte unchanged, so that case skips the multiplies.
     if (size[durationLimit + i] < 0xFF)
     {

      modifierList = (byte)((modifierList * size[durationLimit + i] + 0xFF) >> 8);
      columnId = (byte)((columnId * size[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * size[durationLimit + i] + 0xFF) >> 8);
      encryptedKey = (byte)((encryptedKey * size[durationLimit + i] + 0xFF) >> 8);
     }
     // A source that is fully transparent after masking cannot change the destination, so the
     // destination int keeps its exact bits.
     if (encryptedKey != 0)
     {

      highlightThreshold = (byte)((port[identifier + i] >> 24) & 0xFF);
      allVersions = (byte)((port[identifier + i] >> 16) & 0xFF);
      statementId = (byte)((port[identifier + i] >> 8) & 0xFF);
      dateMask = (byte)(port[identifier + i] & 0xFF);

      // These are the complements 255 - Da and 255 - Sa used in the uncovered terms.
      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      // Premultiplied darken: min(Sc*Da, Dc*Sa) + Sc*(255-Da) + Dc*(255-Sa), then >> 8 with +255
      // rounding. When each colour byte is at most its alpha, the sum stays at most 65025 and the
      // result fits a byte. For Sa = Da = 255, Sc = 200 and Dc = 100, min(51000, 25500) = 25500
      // and (25500 + 255) >> 8 = 100, so the darker value is kept.
      allVersions = (byte)((Math.Min(modifierList * highlightThreshold, allVersions * encryptedKey) + modifierList * rappeler + allVersions * format + 0xFF) >> 8);
      statementId = (byte)((Math.Min(columnId * highlightThreshold, statementId * encryptedKey) + columnId * rappeler + statementId * format + 0xFF) >> 8);
      dateMask = (byte)((Math.Min(primarySerNo * highlightThreshold, dateMask * encryptedKey) + primarySerNo * rappeler + dateMask * format + 0xFF) >> 8);
      // Result alpha is Sa + Da - Sa*Da/255. For example, Sa = 128 over Da = 255 gives 383 -
      // ((32640 + 255) >> 8) = 383 - 128 = 255.
      highlightThreshold = (byte)(encryptedKey + highlightThreshold - ((encryptedKey * highlightThreshold + 0xFF) >> 8));
      // 255 << 24 is a negative Int32 in unchecked arithmetic, but the four terms occupy separate
      // bits, so the sum still holds each byte in its read position.
      port[identifier + i] =
       (highlightThreshold << 24) +
       (allVersions << 16) +
       (statementId << 8) +
       dateMask;
     }
    }
   }
  }

  /// <summary>
  /// One packed colour serves every pixel, so expressionData is the colour, keyId the mask array
  /// and durationLimit its offset, and there is no source offset.
  /// </summary>
  internal override void CopyBookmark(Int32[] port, int identifier, int classNumber, int expressionData, byte[] keyId, int durationLimit)
  {
  byte highlightThreshold, allVersions, statementId, dateMask;
  byte encryptedKey, modifierList, columnId, primarySerNo;

   for (int i = 0; i < classNumber; ++i)
   {
    if (keyId[durationLimit + i] != 0)
    {
     // The colour is unpacked again on each covered pixel because the mask scaling below
     // overwrites these locals.
     encryptedKey = (byte)((expressionData >> 24) & 0xFF);
     modifierList = (byte)((expressionData >> 16) & 0xFF);
     columnId = (byte)((expressionData >> 8) & 0xFF);
     primarySerNo = (byte)(expressionData & 0xFF);

     if (keyId[durationLimit + i] < 0xFF)
     {
      modifierList = (byte)((modifierList * keyId[durationLimit + i] + 0xFF) >> 8);
      columnId = (byte)((columnId * keyId[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * keyId[durationLimit + i] + 0xFF) >> 8);
      encryptedKey = (byte)((encryptedKey * keyId[durationLimit + i] + 0xFF) >> 8);
     }
     if (encryptedKey != 0)
     {

      highlightThreshold = (byte)((port[identifier + i] >> 24) & 0xFF);
      allVersions = (byte)((port[identifier + i] >> 16) & 0xFF);
      statementId = (byte)((port[identifier + i] >> 8) & 0xFF);
      dateMask = (byte)(port[identifier + i] & 0xFF);

      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      allVersions = (byte)((Math.Min(modifierList * highlightThreshold, allVersions * encryptedKey) + modifierList * rappeler + allVersions * format + 0xFF) >> 8);
      statementId = (byte)((Math.Min(columnId * highlightThreshold, statementId * encryptedKey) + columnId * rappeler + statementId * format + 0xFF) >> 8);
      dateMask = (byte)((Math.Min(primarySerNo * highlightThreshold, dateMask * encryptedKey) + primarySerNo * rappeler + dateMask * format + 0xFF) >> 8);
      highlightThreshold = (byte)(encryptedKey + highlightThreshold - ((encryptedKey * highlightThreshold + 0xFF) >> 8));
      port[identifier + i] =
       (highlightThreshold << 24) +
       (allVersions << 16) +
       (statementId << 8) +
       dateMask;
     }
    }
   }
  }

  /// <summary>
  /// Source and destination both use four bytes per pixel, with colour at offsets 0-2 and alpha at
  /// offset 3. Pixel i starts at keyId + i*4 and identifier + i*4, while the mask still advances
  /// one byte per pixel.
  /// </summary>
  internal override void CopyBookmark(byte[] port, int identifier, int classNumber, byte[] expressionData, int keyId, byte[] size, int durationLimit)
  {
  byte highlightThreshold, allVersions, statementId, dateMask;
  byte encryptedKey, modifierList, columnId, primarySerNo;

   for (int i = 0; i < classNumber; ++i)
   {
    if (size[durationLimit + i] != 0)
    {
     // Alpha comes last in this byte layout, unlike the packed int where it is the top byte.
     modifierList = expressionData[keyId + i * 4];
     columnId = expressionData[keyId + i * 4 + 1];
     primarySerNo = expressionData[keyId + i * 4 + 2];
     encryptedKey = expressionData[keyId + i * 4 + 3];

     if (size[durationLimit + i] < 0xFF)
     {
      modifierList = (byte)((modifierList * size[durationLimit + i] + 0xFF) >> 8);
      columnId = (byte)((columnId * size[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * size[durationLimit + i] + 0xFF) >> 8);
      encryptedKey = (byte)((encryptedKey * size[durationLimit + i] + 0xFF) >> 8);
     }

     if (encryptedKey != 0)
     {
      highlightThreshold = port[identifier + i * 4 + 3];
      allVersions = port[identifier + i * 4];
      statementId = port[identifier + i * 4 + 1];
      dateMask = port[identifier + i * 4 + 2];

      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      allVersions = (byte)((Math.Min(modifierList * highlightThreshold, allVersions * encryptedKey) + modifierList * rappeler + allVersions * format + 0xFF) >> 8);
      statementId = (byte)((Math.Min(columnId * highlightThreshold, statementId * encryptedKey) + columnId * rappeler + statementId * format + 0xFF) >> 8);
      dateMask = (byte)((Math.Min(primarySerNo * highlightThreshold, dateMask * encryptedKey) + primarySerNo * rappeler + dateMask * format + 0xFF) >> 8);
      // The colour lines above need the old destination alpha, so the new alpha is computed only
      // after them.
      highlightThreshold = (byte)(encryptedKey + highlightThreshold - ((encryptedKey * highlightThreshold + 0xFF) >> 8));

      port[identifier + i * 4] = allVersions;
      port[identifier + i * 4 + 1] = statementId;
      port[identifier + i * 4 + 2] = dateMask;
      port[identifier + i * 4 + 3] = highlightThreshold;
     }
    }
   }
  }

  /// <summary>
  /// The packed int supplies alpha from bits 24-31, while the destination keeps the
  /// colour-then-alpha byte layout.
  /// </summary>
  internal override void CopyBookmark(byte[] port, int identifier, int classNumber, int expressionData, byte[] keyId, int durationLimit)
  {

  byte highlightThreshold, allVersions, statementId, dateMask;
  byte encryptedKey, modifierList, columnId, primarySerNo;

   for (int i = 0; i < classNumber; ++i)
   {
    if (keyId[durationLimit + i] != 0)
    {
     encryptedKey = (byte)((expressionData >> 24) & 0xFF);
     modifierList = (byte)((expressionData >> 16) & 0xFF);
     columnId = (byte)((expressionData >> 8) & 0xFF);
     primarySerNo = (byte)(expressionData & 0xFF);

     if (keyId[durationLimit + i] < 0xFF)
     {
      modifierList = (byte)((modifierList * keyId[durationLimit + i] + 0xFF) >> 8);
      columnId = (byte)((columnId * keyId[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * keyId[durationLimit + i] + 0xFF) >> 8);
      encryptedKey = (byte)((encryptedKey * keyId[durationLimit + i] + 0xFF) >> 8);
     }
     if (encryptedKey != 0)
     {
      highlightThreshold = port[identifier + i * 4 + 3];
      allVersions = port[identifier + i * 4];
      statementId = port[identifier + i * 4 + 1];
      dateMask = port[identifier + i * 4 + 2];

      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      allVersions = (byte)((Math.Min(modifierList * highlightThreshold, allVersions * encryptedKey) + modifierList * rappeler + allVersions * format + 0xFF) >> 8);
      statementId = (byte)((Math.Min(columnId * highlightThreshold, statementId * encryptedKey) + columnId * rappeler + statementId * format + 0xFF) >> 8);
      dateMask = (byte)((Math.Min(primarySerNo * highlightThreshold, dateMask * encryptedKey) + primarySerNo * rappeler + dateMask * format + 0xFF) >> 8);
      highlightThreshold = (byte)(encryptedKey + highlightThreshold - ((encryptedKey * highlightThreshold + 0xFF) >> 8));

      port[identifier + i * 4] = allVersions;
      port[identifier + i * 4 + 1] = statementId;
      port[identifier + i * 4 + 2] = dateMask;
      port[identifier + i * 4 + 3] = highlightThreshold;
     }
    }
   }
  }

  /// <summary>
  /// The destination has three bytes per pixel starting at identifier + i*3 and no alpha channel.
  /// Its alpha is taken as 255, which makes rappeler zero, and no alpha is written back.
  /// </summary>
  internal override void ResolveView(byte[] port, int identifier, int classNumber, byte[] expressionData, int keyId, byte[] size, int durationLimit)
  {
  // highlightThreshold never changes in this method, so every pixel is blended as if over an
  // opaque background.
  byte allVersions, statementId, dateMask, highlightThreshold = 0xFF;
  byte encryptedKey, modifierList, columnId, primarySerNo;

   for (int i = 0; i < classNumber; ++i)
   {
    if (size[durationLimit + i] != 0)
    {
     modifierList = expressionData[keyId + i * 4];
     columnId = expressionData[keyId + i * 4 + 1];
     primarySerNo = expressionData[keyId + i * 4 + 2];
     encryptedKey = expressionData[keyId + i * 4 + 3];

     if (size[durationLimit + i] < 0xFF)
     {
      modifierList = (byte)((modifierList * size[durationLimit + i] + 0xFF) >> 8);
      columnId = (byte)((columnId * size[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * size[durationLimit + i] + 0xFF) >> 8);
      encryptedKey = (byte)((encryptedKey * size[durationLimit + i] + 0xFF) >> 8);
     }
     if (encryptedKey != 0)
     {
      allVersions = port[identifier + i * 3];
      statementId = port[identifier + i * 3 + 1];
      dateMask = port[identifier + i * 3 + 2];


      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      // With Da = 255 this reduces to min(Sc*255, Dc*Sa) + Dc*(255-Sa). For Sa = 128, Sc = 64 and
      // Dc = 200, min(16320, 25600) + 200*127 = 41720, and (41720 + 255) >> 8 = 163.
      allVersions = (byte)((Math.Min(modifierList * highlightThreshold, allVersions * encryptedKey) + modifierList * rappeler + allVersions * format + 0xFF) >> 8);
      statementId = (byte)((Math.Min(columnId * highlightThreshold, statementId * encryptedKey) + columnId * rappeler + statementId * format + 0xFF) >> 8);
      dateMask = (byte)((Math.Min(primarySerNo * highlightThreshold, dateMask * encryptedKey) + primarySerNo * rappeler + dateMask * format + 0xFF) >> 8);


      port[identifier + i * 3] = allVersions;
      port[identifier + i * 3 + 1] = statementId;
      port[identifier + i * 3 + 2] = dateMask;
     }
    }
   }
  }

  /// <summary>
  /// This is the single-colour form over the opaque three-byte layout.
  /// </summary>
  internal override void ResolveView(byte[] port, int identifier, int classNumber, int expressionData, byte[] keyId, int durationLimit)
  {

  byte allVersions, statementId, dateMask, highlightThreshold = 0xFF;
  byte encryptedKey, modifierList, columnId, primarySerNo;

   for (int i = 0; i < classNumber; ++i)
   {
    if (keyId[durationLimit + i] != 0)
    {
     encryptedKey = (byte)((expressionData >> 24) & 0xFF);
     modifierList = (byte)((expressionData >> 16) & 0xFF);
     columnId = (byte)((expressionData >> 8) & 0xFF);
     primarySerNo = (byte)(expressionData & 0xFF);

     if (keyId[durationLimit + i] < 0xFF)
     {
      modifierList = (byte)((modifierList * keyId[durationLimit + i] + 0xFF) >> 8);
      columnId = (byte)((columnId * keyId[durationLimit + i] + 0xFF) >> 8);
      primarySerNo = (byte)((primarySerNo * keyId[durationLimit + i] + 0xFF) >> 8);
      encryptedKey = (byte)((encryptedKey * keyId[durationLimit + i] + 0xFF) >> 8);
     }
     if (encryptedKey != 0)
     {
      allVersions = port[identifier + i * 3];
      statementId = port[identifier + i * 3 + 1];
      dateMask = port[identifier + i * 3 + 2];


      // rappeler is always 0 here because highlightThreshold stays 255, so the Sc term weighted by
      // it adds nothing.
      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      allVersions = (byte)((Math.Min(modifierList * highlightThreshold, allVersions * encryptedKey) + modifierList * rappeler + allVersions * format + 0xFF) >> 8);
      statementId = (byte)((Math.Min(columnId * highlightThreshold, statementId * encryptedKey) + columnId * rappeler + statementId * format + 0xFF) >> 8);
      dateMask = (byte)((Math.Min(primarySerNo * highlightThreshold, dateMask * encryptedKey) + primarySerNo * rappeler + dateMask * format + 0xFF) >> 8);


      port[identifier + i * 3] = allVersions;
      port[identifier + i * 3 + 1] = statementId;
      port[identifier + i * 3 + 2] = dateMask;
     }
    }
   }
  }


  /// <summary>
  /// The source has two bytes per pixel, the value at keyId + i*2 and alpha after it. The
  /// destination and the mask each advance one byte per pixel.
  /// </summary>
  internal override void DisposePane(byte[] port, int identifier, int classNumber, byte[] expressionData, int keyId, byte[] size, int durationLimit)
  {
  byte allVersions, highlightThreshold = 0xFF;
  byte encryptedKey, primarySerNo;

   for (int i = 0; i < classNumber; ++i)
   {
    if (size[durationLimit + i] != 0)
    {
     primarySerNo = expressionData[keyId + i * 2];
     encryptedKey = expressionData[keyId + i * 2 + 1];

     if (size[durationLimit + i] < 0xFF)
     {
      encryptedKey = (byte)((encryptedKey * size[durationLimit + i] + 0xFF) >> 8);
     }
     if (encryptedKey != 0)
     {
      allVersions = port[identifier + i];

      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      // This is darken of one channel over an opaque destination: min(Sc*255, Dc*Sa) +
      // Dc*(255-Sa).
      allVersions = (byte)((Math.Min(primarySerNo * highlightThreshold, allVersions * encryptedKey) + primarySerNo * rappeler + allVersions * format + 0xFF) >> 8);

      port[identifier + i] = allVersions;
     }
    }
   }
  }

  /// <summary>
  /// The int carries alpha in bits 8-15 and the value in bits 0-7; higher bits are ignored.
  /// </summary>
  internal override void DisposePane(byte[] port, int identifier, int classNumber, int expressionData, byte[] keyId, int durationLimit)
  {
  byte allVersions, highlightThreshold = 0xFF;
  byte encryptedKey, primarySerNo;

   for (int i = 0; i < classNumber; ++i)
   {
    if (keyId[durationLimit + i] != 0)
    {
     // These are unpacked per pixel because the mask scaling below overwrites encryptedKey.
     encryptedKey = (byte)((expressionData >> 8) & 0xFF);
     primarySerNo = (byte)(expressionData & 0xFF);

     if (keyId[durationLimit + i] < 0xFF)
     {
      encryptedKey = (byte)((encryptedKey * keyId[durationLimit + i] + 0xFF) >> 8);
     }
     if (encryptedKey != 0)
     {


      allVersions = port[identifier + i];

      byte rappeler = (byte)(255 - highlightThreshold);
      byte format = (byte)(255 - encryptedKey);

      allVersions = (byte)((Math.Min(primarySerNo * highlightThreshold, allVersions * encryptedKey) + primarySerNo * rappeler + allVersions * format + 0xFF) >> 8);
      port[identifier + i] = allVersions;
     }
    }
   }
  }

 }
}
