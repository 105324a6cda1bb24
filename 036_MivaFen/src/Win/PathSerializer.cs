/*
 * Reads a fixed five-byte record into an OtfTable subclass whose constructor assigns a fixed tag.
 * Bytes are taken in stream order, the third and fourth are reinterpreted as signed, and read
 * failures are recorded in the shared isValid flag.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Win
{
    internal class PathSerializer:OtfTable
    {
        private byte idCount;
        private byte messageCollection;
        private sbyte propStoreCache;
        private sbyte parentVariable;
        private byte nextVariable;
        internal PathSerializer()
        {
            tag = 1128418371;
        }
        internal byte DeployConfig
        {
            get
            {
                return idCount;
            }
        }
        internal byte ResolveActivator
        {
            get
            {
                return messageCollection;
            }
        }
        internal sbyte FreePartition
        {
            get
            {
                return propStoreCache;
            }
        }
        internal sbyte EditOutline
        {
            get
            {
                return parentVariable;
            }
        }
        internal byte ResolveClient
        {
            get
            {
                return nextVariable;
            }
        }
        internal static PathSerializer AllocateQueue(Stream nodeDisposed, uint rootVariable)
        {
            long start = nodeDisposed.Position;
            PathSerializer table = new PathSerializer();
            if(rootVariable > 0u)
            {
                // The uint length is widened through ulong to long, so large values stay positive.
                // Zero skips the bounds check, and a record running past the stream's end marks
                // the table invalid.
                table.IsValid = start + (long)((ulong)rootVariable) <= nodeDisposed.Length;
            }
            table.idCount = OtfTable.ProcessView(nodeDisposed, ref table.isValid);
            table.messageCollection = OtfTable.ProcessView(nodeDisposed, ref table.isValid);
            // The cast reinterprets the byte's bits, so 200 becomes -56, while 0 to 127 stay
            // unchanged.
            table.propStoreCache = (sbyte)OtfTable.ProcessView(nodeDisposed, ref table.isValid);
            table.parentVariable = (sbyte)OtfTable.ProcessView(nodeDisposed, ref table.isValid);
            table.nextVariable = OtfTable.ProcessView(nodeDisposed, ref table.isValid);
            return table;
        }
    }
}
