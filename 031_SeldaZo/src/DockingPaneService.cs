using System.IO;
using MivaFen.Core;
namespace SeldaZo
{
 /// <summary>
 /// Reads PDF tokens from a seekable PdfStream; every helper steps back one byte after overreading
 /// so the next read starts at the terminator.
 /// </summary>
 internal class DockingPaneService
 {
 private PdfStream stream;
 internal DockingPaneService(PdfStream stream)
 {
 this.stream = stream;
 }
 /// <summary>
 /// True for ASCII hex digits 0-9, A-F, a-f.
 /// </summary>
 internal static bool ViewDomain(int value)
 {
 return value >= 48 && value <= 57 || value >= 65 && value <= 70 || (value >= 97 && value <= 102);
 }
 /// <summary>
 /// Hex digit value; any non-hex byte gives 0.
 /// </summary>
 internal static int SearchTextFile(int value)
 {
 if (value >= 48 && value <= 57)
 {
 return value - 48;
 }
 if (value >= 65 && value <= 70)
 {
 return value - 65 + 10;
 }
 if (value >= 97 && value <= 102)
 {
 return value - 97 + 10;
 }
 return 0;
 }
 /// <summary>
 /// Maps a bare keyword in buffer[0..length) to its token type by exact byte match; anything
 /// unmatched, or an empty buffer, gives optionsHeader.
 /// </summary>
 internal static WindowHelper ExtractIcon(byte[] buffer, int length)
 {
 if (length > 0)
 {
 int first = buffer[0];
 switch (first)
 {
 case 82:
 if (length == 1 && buffer[0] == 82)
 {
 return WindowHelper.currentMessage;
 }
 break;
 case 116:
 if (length == 4 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101)
 {
 return WindowHelper.currentLog;
 }
 if (length == 7 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114)
 {
 return WindowHelper.parentFilter;
 }
 break;
 case 102:
 if (length == 5 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101)
 {
 return WindowHelper.firstId;
 }
 break;
 case 110:
 if (length == 4 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108)
 {
 return WindowHelper.activeCategory;
 }
 break;
 case 111:
 if (length == 3 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106)
 {
 return WindowHelper.colorHandle;
 }
 break;
 case 101:
 if (length == 6 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106)
 {
 return WindowHelper.fontInitialized;
 }
 if (length == 9 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109)
 {
 return WindowHelper.parentAddress;
 }
 break;
 case 115:
 if (length == 6 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109)
 {
 return WindowHelper.syncObject;
 }
 if (length == 9 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102)
 {
 return WindowHelper.urlDisposed;
 }
 break;
 case 120:
 if (length == 4 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102)
 {
 return WindowHelper.urlLength;
 }
 break;
 }
 }
 return WindowHelper.optionsHeader;
 }
 /// <summary>
 /// Skips whitespace. The first non-whitespace byte is pushed back, but end of stream is not, since
 /// nothing was consumed.
 /// </summary>
 internal void AddDatabase()
 {
 int current;
 do
 {
 current = stream.ReadByte();
 } while (ServerResolver.ExtractIcon(current));
 if (current != -1)
 {
 stream.Seek(-1L, SeekOrigin.Current);
 }
 }
 /// <summary>
 /// Skips to the end of a comment line; a CR stops the loop, but an LF following that CR is left
 /// unread.
 /// </summary>
 internal void ChangeGroup()
 {
 int current;
 do
 {
 current = stream.ReadByte();
 if (current == 10)
 {
 break;
 }
 } while (current != 13 && current != -1);
 }
 /// <summary>
 /// Reads a number into buffer and returns its length. A leading '.' goes straight to the fraction
 /// part; an integer part ends at the first '.' or non-digit.
 /// </summary>
 internal int CloneXmlFile(byte[] buffer, out WindowHelper tokenType)
 {
 int length = 0;
 tokenType = WindowHelper.valuesEnabled;
 bool hasFraction = false;
 bool hasInteger = false;
 int current = stream.ReadByte();
 if (current != -1)
 {
 switch (current)
 {
 case 46:
 buffer[length++] = (byte)current;
 tokenType = WindowHelper.optionsCollection;
 hasFraction = true;
 break;
 case 43:
 case 45:
 case 48:
 case 49:
 case 50:
 case 51:
 case 52:
 case 53:
 case 54:
 case 55:
 case 56:
 case 57:
 buffer[length++] = (byte)current;
 hasInteger = true;
 break;
 default:
 // Not a number start, so push the byte back and return zero length.
 stream.Seek(-1L, SeekOrigin.Current);
 break;
 }
 }
 if (hasInteger)
 {
 bool done = false;
 while (length < buffer.Length)
 {
 current = stream.ReadByte();
 if (current != -1)
 {
 switch (current)
 {
 case 46:
 buffer[length++] = (byte)current;
 tokenType = WindowHelper.optionsCollection;
 hasFraction = true;
 done = true;
 break;
 case 43:
 // Signs inside the digits are kept as typed rather than rejected.
 case 45:
 buffer[length++] = (byte)current;
 break;
 case 48:
 case 49:
 case 50:
 case 51:
 case 52:
 case 53:
 case 54:
 case 55:
 case 56:
 case 57:
 buffer[length++] = (byte)current;
 break;
 default:
 stream.Seek(-1L, SeekOrigin.Current);
 done = true;
 break;
 }
 }
 else
 {
 done = true;
 }
 if (done)
 {
 break;
 }
 }
 }
 if (hasFraction)
 {
 bool done = false;
 while (length < buffer.Length)
 {
 current = stream.ReadByte();
 if (current == -1)
 {
 done = true;
 }
 else if (current >= 48 && current <= 57)
 {
 buffer[length++] = (byte)current;
 }
 else if (current != 45)
 {
 stream.Seek(-1L, SeekOrigin.Current);
 done = true;
 }
 if (done)
 {
 break;
 }
 }
 }
 return length;
 }
 /// <summary>
 /// Reads a name body after '/', stopping before whitespace, '%' or a delimiter; #XX escapes become
 /// a single byte.
 /// </summary>
 internal int HideActivity(byte[] buffer)
 {
 int length = 0;
 bool done = false;
 while (length < buffer.Length)
 {
 int current = stream.ReadByte();
 switch (current)
 {
 case -1:
 done = true;
 break;
 case 0:
 case 9:
 case 10:
 case 12:
 case 13:
 case 32:
 case 37:
 case 40:
 case 41:
 case 47:
 case 60:
 case 62:
 case 91:
 case 93:
 case 123:
 case 125:
 stream.Seek(-1L, SeekOrigin.Current);
 done = true;
 break;
 case 35:
 bool hasFirstDigit = true;
 int high = -1;
 int low = -1;
 int first = stream.ReadByte();
 if (first == -1)
 {
 // At end of stream the -1 is stored as the byte 255 after '#'.
 buffer[length++] = 35;
 buffer[length++] = (byte)first;
 done = true;
 }
 else if (ViewDomain(first))
 {
 high = SearchTextFile(first) << 4;
 }
 else
 {
 buffer[length++] = 35;
 buffer[length++] = (byte)first;
 hasFirstDigit = false;
 }
 if (done)
 {
 break;
 }
 if (hasFirstDigit)
 {
 int second = stream.ReadByte();
 if (second == -1)
 {
 buffer[length++] = 35;
 buffer[length++] = (byte)first;
 done = true;
 }
 else if (ViewDomain(second))
 {
 low = SearchTextFile(second);
 }
 else
 {
 // A '#' followed by one hex digit and a non-hex byte is kept literally as three bytes.
 buffer[length++] = 35;
 buffer[length++] = (byte)first;
 buffer[length++] = (byte)second;
 }
 }
 // A byte is emitted only when both hex digits were valid.
 if (!done && high != -1 && low != -1)
 {
 buffer[length++] = (byte)(high + low);
 }
 break;
 default:
 buffer[length++] = (byte)current;
 break;
 }
 if (done)
 {
 break;
 }
 }
 return length;
 }
 /// <summary>
 /// Reads a literal string after '(' up to the matching ')', tracking nested parentheses; returns
 /// the unescaped length, or the bytes read so far at end of stream.
 /// </summary>
 internal int BatchBuildForm(byte[] buffer)
 {
 int position = 0;
 int length = buffer.Length;
 // Starts at one because the opening '(' was consumed by the caller.
 int level = 1;
 int octalValue = 0;
 int current = 0;
 while (position < buffer.Length)
 {
 current = stream.ReadByte();
 if (current == -1)
 {
 length = position;
 position = buffer.Length;
 continue;
 }
 switch (current)
 {
 case 40:
 level++;
 buffer[position++] = (byte)current;
 continue;
 case 41:
 level--;
 if (level == 0)
 {
 length = position;
 position = buffer.Length;
 continue;
 }
 buffer[position++] = (byte)current;
 continue;
 case 92:
 current = stream.ReadByte();
 if (current == -1)
 {
 length = position;
 position = buffer.Length;
 continue;
 }
 switch (current)
 {
 // A backslash before LF is a line continuation and adds nothing.
 case 10:
 continue;
 case 110:
 buffer[position++] = 0x0A;
 continue;
 case 114:
 buffer[position++] = 0x0D;
 continue;
 case 116:
 buffer[position++] = 0x09;
 continue;
 case 98:
 buffer[position++] = 0x08;
 continue;
 case 102:
 buffer[position++] = 0x0C;
 continue;
 case 40:
 buffer[position++] = 40;
 continue;
 case 41:
 buffer[position++] = 41;
 continue;
 case 92:
 buffer[position++] = 92;
 continue;
 case 48:
 case 49:
 case 50:
 case 51:
 case 52:
 case 53:
 case 54:
 case 55:
 case 56:
 case 57:
 // Up to three octal digits; digits 8 and 9 are accepted here and produce values outside octal.
 octalValue = current - 48;
 current = stream.ReadByte();
 if (current >= 48 && current <= 57)
 {
 octalValue = octalValue * 8 + (current - 48);
 current = stream.ReadByte();
 if (current >= 48 && current <= 57)
 {
 octalValue = octalValue * 8 + (current - 48);
 }
 else if (current != -1)
 {
 stream.Seek(-1L, SeekOrigin.Current);
 }
 }
 else if (current != -1)
 {
 stream.Seek(-1L, SeekOrigin.Current);
 }
 // Values over 255 are truncated by the byte cast.
 buffer[position++] = (byte)octalValue;
 continue;
 // A backslash before CR or CR LF is also a line continuation.
 case 13:
 current = stream.ReadByte();
 if (current == 10 || current == -1)
 {
 continue;
 }
 stream.Seek(-1L, SeekOrigin.Current);
 continue;
 default:
 buffer[position++] = (byte)current;
 continue;
 }
 default:
 buffer[position++] = (byte)current;
 continue;
 }
 }
 return length;
 }
 /// <summary>
 /// Reads a hex string after '&lt;' until '&gt;' or end of stream, ignoring any non-hex byte. A
 /// trailing odd digit is dropped rather than padded with zero.
 /// </summary>
 internal int Build(byte[] buffer)
 {
 int position = 0;
 int length = buffer.Length;
 bool hasHighDigit = false;
 int highDigit = 0;
 while (position < buffer.Length)
 {
 int current = stream.ReadByte();
 switch (current)
 {
 case 48:
 case 49:
 case 50:
 case 51:
 case 52:
 case 53:
 case 54:
 case 55:
 case 56:
 case 57:
 case 65:
 case 66:
 case 67:
 case 68:
 case 69:
 case 70:
 case 97:
 case 98:
 case 99:
 case 100:
 case 101:
 case 102:
 if (hasHighDigit)
 {
 buffer[position] = (byte)(highDigit * 16 + SearchTextFile(current));
 position++;
 }
 else
 {
 highDigit = SearchTextFile(current);
 }
 hasHighDigit = !hasHighDigit;
 continue;
 case 62:
 case -1:
 length = position;
 position = buffer.Length;
 continue;
 default:
 continue;
 }
 }
 return length;
 }
 /// <summary>
 /// Skips whitespace and comments, then reads one token into buffer and reports its type. The
 /// return value is the token length, or -1 for a stray ')' or a single '&gt;'.
 /// </summary>
 internal int ExitView(byte[] buffer, out WindowHelper tokenType)
 {
 int length = 0;
 int current = 0;
 bool reading = true;
 while (reading)
 {
 current = stream.ReadByte();
 switch (current)
 {
 case -1:
 tokenType = WindowHelper.keywordsID;
 return length;
 case 0:
 case 9:
 case 12:
 case 32:
 AddDatabase();
 continue;
 case 10:
 case 13:
 AddDatabase();
 continue;
 case 37:
 ChangeGroup();
 continue;
 case 40:
 length = BatchBuildForm(buffer);
 tokenType = WindowHelper.dataCount;
 return length;
 case 41:
 tokenType = WindowHelper.syncObjectDisposed;
 reading = false;
 continue;
 case 47:
 length = HideActivity(buffer);
 tokenType = WindowHelper.parentSession;
 return length;
 case 60:
 // '<<' opens a dictionary; otherwise the byte is pushed back and a hex string is read.
 current = stream.ReadByte();
 if (current == 60)
 {
 tokenType = WindowHelper.colorAvailable;
 return length;
 }
 else
 {
 stream.Seek(-1L, SeekOrigin.Current);
 length = Build(buffer);
 tokenType = WindowHelper.dataCount;
 return length;
 }
 case 62:
 current = stream.ReadByte();
 if (current == 62)
 {
 tokenType = WindowHelper.captionHandle;
 return length;
 }
 tokenType = WindowHelper.syncObjectDisposed;
 reading = false;
 continue;
 case 91:
 tokenType = WindowHelper.optionsLength;
 return length;
 case 93:
 tokenType = WindowHelper.logSet;
 return length;
 case 123:
 tokenType = WindowHelper.childCategory;
 return length;
 case 125:
 tokenType = WindowHelper.outputHeader;
 return length;
 case 43:
 case 45:
 case 46:
 case 48:
 case 49:
 case 50:
 case 51:
 case 52:
 case 53:
 case 54:
 case 55:
 case 56:
 case 57:
 // Push the first character back so CloneXmlFile sees the sign, dot or digit.
 stream.Seek(-1L, SeekOrigin.Current);
 length = CloneXmlFile(buffer, out tokenType);
 return length;
 default:
 // Any other byte starts a bare keyword, read with the name reader and classified afterwards.
 stream.Seek(-1L, SeekOrigin.Current);
 length = HideActivity(buffer);
 tokenType = ExtractIcon(buffer, length);
 return length;
 }
 }
 tokenType = WindowHelper.syncObjectDisposed;
 return -1;
 }
 }
}
