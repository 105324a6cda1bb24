/*
 * Reads a stream of three segments and copies their bodies back-to-back into one PdfBlockStream.
 * Each segment starts with a 0x80 byte, a type byte (1, 2, 1 in turn) and a four-byte
 * little-endian length. The lengths from the segment headers are returned through the out array.
 */
using System;
using System.IO;
using MivaFen.Core;
namespace MivaFen.Win { internal class SelectionDictionary {
	#region Constructors

public SelectionDictionary() {}
#endregion
//=======================================================
#region Internal

internal static PdfBlockStream SplitReference(Stream versionAvailable, out int[] generator) {
PdfBlockStream parentCaption;
int handlerEnabled = (int) versionAvailable.Length;
int urlInitialized;
parentCaption = new PdfBlockStream();
generator = new int[3]; // Segment lengths.
byte[] colorDisposed = {1, 2, 1};
for (int dataInitialized = 0; dataInitialized < 3; dataInitialized++) {
// ReadByte returns -1 at end of stream, which fails this check.
if (versionAvailable.ReadByte() != 0x80) throw new Exception ("Data sgement " + dataInitialized.ToString() + " is of incorrect type.");
if (versionAvailable.ReadByte() != colorDisposed[dataInitialized]) throw new Exception ("Data sgement " + dataInitialized.ToString() + " is of incorrect type.");
// Read the segment length.
urlInitialized = 0;
urlInitialized = versionAvailable.ReadByte();
// Little-endian order, so bytes 10 02 00 00 give 0x210 = 528.
urlInitialized += versionAvailable.ReadByte() << 8;
urlInitialized += versionAvailable.ReadByte() << 16;
urlInitialized += versionAvailable.ReadByte() << 24;
generator[dataInitialized] = urlInitialized;

int firstAddress = urlInitialized;
// Six header bytes per segment make 18. With a 1000-byte stream and lengths 300 and 500, the last
// body is read as 182 bytes, while generator[2] keeps the header value.
if (dataInitialized == 2) firstAddress = handlerEnabled - 18 - generator[0] - generator[1]; // Last segment length is computed from the stream length.
// Rejects negative lengths and lengths larger than the bytes left in the stream.
if (firstAddress < 0 || firstAddress > handlerEnabled - versionAvailable.Position) throw new Exception ("Data sgement " + dataInitialized.ToString() + " has an incorrect length.");

byte[] urlPosition = new byte[firstAddress];
int nameCollection = versionAvailable.Read(urlPosition, 0, urlPosition.Length);

parentCaption.Write(urlPosition, 0, firstAddress);
}
return parentCaption;}
#endregion
}
}
