/*
 * Unpacks a byte stream that starts with a header: three ignored bytes, then a flag byte whose
 * bitwise complement selects DES decryption (bit value 2) and Deflate decompression (bit value 8).
 * Decryption reads an IV and key from the stream and falls back to the executing assembly's public
 * key token when every key byte is zero. Output is staged in two shared static memory streams,
 * which DecodeLocked serializes on syncRoot; LoadResource retries Decode without the lock when a
 * HostProtectionException is thrown.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Reflection;
using System.Security;



namespace MivaFen.Render.Win {
internal class ControlHelper {
/// <summary>
/// Decode rewinds these shared buffers to position 0 instead of allocating new ones, so overlapping
/// calls would interleave.
/// </summary>
static private readonly MemoryStream decryptedStream = new MemoryStream(0);
static private readonly MemoryStream inflatedStream = new MemoryStream(0);
static private readonly object syncRoot = new object();


private static byte[] GetPublicKeyToken(Assembly assembly) {
try
{
string fullName = assembly.FullName;
int index = fullName.IndexOf("PublicKeyToken=");
if (index < 0)
{
index = fullName.IndexOf("publickeytoken=");
}
if (index < 0)
{
return null;
}
// 15 is the length of "PublicKeyToken=", so index now points at the token's first character; an
// 'n' there means the token is null.
index += 15;
if ((fullName[index] == 'n') || (fullName[index] == 'N'))
{
return null;
}
string tokenText = fullName.Substring(index, 16);
long token = long.Parse(tokenText, (System.Globalization.NumberStyles.HexNumber));
byte[] tokenBytes = BitConverter.GetBytes(token);
// On a little-endian machine this restores the text's byte order, e.g. "0011223344556677" becomes
// 00 11 22 … 77.
Array.Reverse(tokenBytes);
return tokenBytes;
}
catch
{
}
return null;
}


internal static byte[] DecodeLocked(Stream stream) {
byte[] result;
object lockObject;
System.Threading.Monitor.Enter(lockObject = ControlHelper.syncRoot);
try
{
result = Decode(97, stream);
}
finally
{
System.Threading.Monitor.Exit(lockObject);
}
return result;
}


internal static byte[] LoadResource(long seed, Stream stream) {
try
{
return DecodeLocked(stream);
}
catch (System.Security.HostProtectionException)
{
return Decode(97, stream);
}
}


internal static byte[] Decode(long seed, Stream stream) {
Stream source = stream;
MemoryStream output = null;
int index;
for (index = 1; index < 4; index++)
{
stream.ReadByte();
}
ushort flags = (ushort)stream.ReadByte();
// Example: a stored 0xF5 complements to low bits 0x0A, so both the decrypt and inflate branches
// run.
flags = (ushort)~flags;
if ((flags & 2) != 0)
{
DESCryptoServiceProvider des = new DESCryptoServiceProvider();
byte[] iv = new byte[8];
stream.Read(iv, 0, iv.Length);
des.IV = iv;
byte[] key = new byte[8];
stream.Read(key, 0, key.Length);
bool keyIsEmpty = true;
foreach ( byte keyByte in key) {
if (keyByte != 0)
{
keyIsEmpty = false;
break;
}
}
if (keyIsEmpty)
{
key = ControlHelper.GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
}
des.Key = key;
decryptedStream.Position = 0;
ICryptoTransform decryptor = des.CreateDecryptor();
int blockSize = decryptor.InputBlockSize;
byte[] outputBlock = new byte[decryptor.OutputBlockSize];
byte[] inputBlock = new byte[decryptor.InputBlockSize];
int position = (int)stream.Position;
int transformed;
// Whole blocks go through TransformBlock while more than one block remains; the last one is left
// for TransformFinalBlock, which handles padding.
while ((position + blockSize) < stream.Length) {
stream.Read(inputBlock, 0, blockSize);
transformed = decryptor.TransformBlock(inputBlock, 0, blockSize, outputBlock, 0);
decryptedStream.Write(outputBlock, 0, transformed);
position += blockSize;
}
stream.Read(inputBlock, 0, (int)(stream.Length - position));
byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
decryptedStream.Write(finalBlock, 0, finalBlock.Length);
source = decryptedStream;
source.Position = 0;
output = decryptedStream;
}
if ((flags & 8) != 0)
{
inflatedStream.Position = 0;
DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);
int bufferSize = 1000;
byte[] buffer = new byte[bufferSize];
int read;
do {
read = inflater.Read(buffer, 0, bufferSize);
if (read > 0)
{
inflatedStream.Write(buffer, 0, read);
}
}
 while (read > 0);
output = inflatedStream;
}
// With neither flag set, the bytes after the header are returned unchanged.
if (output != null)
{
return output.ToArray();
}
byte[] rest = new byte[stream.Length - stream.Position];
stream.Read(rest, 0, rest.Length);
return rest;
}
}
}
