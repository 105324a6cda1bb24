/*
 * Overrides the integer readers to decode little-endian values, reading into one reused 8-byte
 * scratch buffer.
 */
namespace MivaFen.Mono
{
    using MivaFen;
    using System.IO;
    using System.Runtime.CompilerServices;

    internal class RegistryScope : ImageSite
    {
	    private byte[] buffer;
	    internal RegistryScope(Stream stream) : base(stream)
	    {
            this.buffer = new byte[8];
	    }
	    internal override short Register()
	    {
		    firstNode.Read(buffer, 0, 2);
		    // Low byte first: bytes 0x34 then 0x12 give 0x1234, and the short cast turns values
		    // above 32767 negative.
		    return (short)((int)buffer[0] + (int)buffer[1] * 256);
	    }
	    internal override ushort DeployDatabase()
	    {
            firstNode.Read(buffer, 0, 2);
		    return (ushort)((int)buffer[0] + (int)buffer[1] * 256);
	    }
	    internal override int AddOutline()
	    {
            firstNode.Read(buffer, 0, 4);
		    // Bytes 0x78, 0x56, 0x34, 0x12 give 0x12345678; a top byte of 0x80 or more overflows
		    // into a negative int.
		    return (int)buffer[0] + (int)buffer[1] * 256 + (int)buffer[2] * 256 * 256 + (int)buffer[3] * 256 * 256 * 256;
	    }
	    internal override uint ListPage()
	    {
		    firstNode.Read(buffer, 0, 4);
		    return (uint)((uint)buffer[0] + (uint)buffer[1] * 256 + (uint)buffer[2] * 256 * 256 + (uint)buffer[3] * 256 * 256 * 256);
	    }
    }
}
