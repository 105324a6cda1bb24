/*
 * Reads a font stream laid out as three segments. Each segment opens with a 0x80 marker, a type
 * byte (1, 2, 1 in turn) and a four-byte little-endian length. The payloads are concatenated
 * without their headers into one PdfBlockStream, and the stated lengths are returned through
 * segmentLengths. A wrong marker or type throws.
 */
using System;
using System.IO;
using MivaFen.Core;
namespace MivaFen.Xamarin.Android {
class StubLayout {
  public StubLayout () { }
  internal static PdfBlockStream CopyBitmap (Stream fontStream, out int[] segmentLengths) {
    int len = (int)fontStream.Length;
    int chunkLength = 0;
    PdfBlockStream result = new PdfBlockStream();
    segmentLengths = new int[3];
    byte[] chunkTypeOrig = { 0x01, 0x02, 0x01 };
    for (int i = 0; i < 3; i++) {
      if (fontStream.ReadByte() != 0x80) {
        throw new Exception (ViewQueue.UnregisterIcon(69745) + i.ToString() + ViewQueue.UnregisterIcon(69762));
      }
      if (fontStream.ReadByte() != chunkTypeOrig[i]) {
        throw new Exception (ViewQueue.UnregisterIcon(69745) + i.ToString() + ViewQueue.UnregisterIcon(69835));
      };
      chunkLength = fontStream.ReadByte ();
      chunkLength += fontStream.ReadByte () << 8;
      chunkLength += fontStream.ReadByte () << 16;
      chunkLength += fontStream.ReadByte () << 24;
      segmentLengths [i] = chunkLength;
      int modular = chunkLength;
      // The third segment's size comes from the stream length minus 18 header bytes (three headers
      // of six) minus the first two segments, not from its stated length, which still goes into
      // segmentLengths. For example, length 1000 with segments of 200 and 700 gives 82.
      if (i == 2) modular = len - 18 - segmentLengths [0] - segmentLengths [1];
      if (modular < 0 || (long)modular > fontStream.Length - fontStream.Position) {
        throw new InvalidDataException ();
      }
      byte[] chunkdata = new byte[modular];
      int nRead = fontStream.Read (chunkdata, 0, chunkdata.Length);
      result.Write (chunkdata, 0, modular);
    }
    return result;
  }
}
}
