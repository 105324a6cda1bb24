/*
 * Reads big-endian integers of two and four bytes from the base class's stream into an eight-byte
 * scratch buffer, most significant byte first; bytes 0x01 0x02 give 258.
 */
namespace MivaFen.Wpf
{
    using System.IO;

    internal class ResourceFactory : PartitionResolver
    {
        private byte[] userDataAvailable;

        internal ResourceFactory(Stream userDataAvailable) : base(userDataAvailable)
        {
            this.userDataAvailable = new byte[8];
        }

        internal override short BatchBuild()
        {
            int numRead = this.userDataInitialized.Read(this.userDataAvailable, 0, 2);

            // The short cast gives the two's-complement value: bytes 0xFF 0xFE sum to 65534, which
            // becomes -2.
            return (short)(this.userDataAvailable[1] + (this.userDataAvailable[0] * 256));
        }

        internal override ushort SortOutline()
        {
            int numRead = this.userDataInitialized.Read(this.userDataAvailable, 0, 2);
            return (ushort)(this.userDataAvailable[1] + (this.userDataAvailable[0] * 256));
        }

        internal override int FindView()
        {
            int numRead = this.userDataInitialized.Read(this.userDataAvailable, 0, 4);

            // A leading byte of 128 or more wraps the int sum in the default unchecked context, so
            // bytes 0xFF 0xFF 0xFF 0xFF give -1.
            return this.userDataAvailable[3] + (this.userDataAvailable[2] * 256) + (this.userDataAvailable[1] * 256 * 256) + (this.userDataAvailable[0] * 256 * 256 * 256);
        }

        internal override uint EnableNetwork()
        {
            int valuesFirst = this.userDataInitialized.Read(this.userDataAvailable, 0, 4);
            // The same sum read as uint turns those four 0xFF bytes into 4294967295.
            return (uint)(this.userDataAvailable[3] + (this.userDataAvailable[2] * 256) + (this.userDataAvailable[1] * 256 * 256) + (this.userDataAvailable[0] * 256 * 256 * 256));
        }
    }
}
