/*
 * Reads 16- and 32-bit integers from the base class's stream in little-endian order, low byte
 * first, using a shared 8-byte buffer. Bytes 0x34 0x12 give 0x1234, and the signed forms wrap, so
 * FF FF reads as -1 as a short.
 */
using System.IO;
namespace MivaFen.Win
{
internal class ProcessSet : PartitionContext
{
private byte[] buffer;
internal ProcessSet(Stream stream) : base(stream)
{
this.buffer = new byte[8];
}
internal override short ReplaceReference()
{
wrapperInitialized.Read(buffer, 0, 2);
return (short)(buffer[0] + buffer[1] * 256);
}
internal override ushort CopyEmulator()
{
wrapperInitialized.Read(buffer, 0, 2);
return (ushort)(buffer[0] + buffer[1] * 256);
}
internal override int FormatReference()
{
wrapperInitialized.Read(buffer, 0, 4);
return buffer[0] + buffer[1] * 256 + buffer[2] * 256 * 256 + buffer[3] * 256 * 256 * 256;
}
internal override uint UnregisterPartition()
{
wrapperInitialized.Read(buffer, 0, 4);
return buffer[0] + buffer[1] * 256u + buffer[2] * 256u * 256u + buffer[3] * 256u * 256u * 256u;
}
}
}
