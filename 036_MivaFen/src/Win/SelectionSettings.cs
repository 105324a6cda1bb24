/*
 * Reads 16- and 32-bit integers from the base class's stream in big-endian order, high byte first,
 * using a shared 8-byte buffer. Bytes 0x12 0x34 give 0x1234, and the signed forms wrap, so FF FF
 * reads as -1 as a short.
 */
using System.IO;
namespace MivaFen.Win
{
internal class SelectionSettings : PartitionContext
{
private byte[] buffer;
internal SelectionSettings(Stream stream) : base(stream)
{
this.buffer = new byte[8];
}
internal override short ReplaceReference()
{
wrapperInitialized.Read(buffer, 0, 2);
return (short)(buffer[1] + buffer[0] * 256);
}
internal override ushort CopyEmulator()
{
wrapperInitialized.Read(buffer, 0, 2);
return (ushort)(buffer[1] + buffer[0] * 256);
}
internal override int FormatReference()
{
wrapperInitialized.Read(buffer, 0, 4);
return buffer[3] + buffer[2] * 256 + buffer[1] * 256 * 256 + buffer[0] * 256 * 256 * 256;
}
internal override uint UnregisterPartition()
{
wrapperInitialized.Read(buffer, 0, 4);
return buffer[3] + buffer[2] * 256u + buffer[1] * 256u * 256u + buffer[0] * 256u * 256u * 256u;
}
}
}
