/*
 * Parses a fixed record from a byte buffer: the constructor passes the record start and start plus
 * eight to the base type, then reads its integer fields with ControlToken.UpdateStub.
 */
namespace MivaFen.Mono
{
    internal class ActivatorConverter : TextFileAttribute
    {
        internal int addressHeader;
        internal int nodeID;
        internal int lockHandle;


        protected internal ActivatorConverter(int rootPath, byte[] captionCollection, int addressHeader)
            : base(rootPath, captionCollection, addressHeader, addressHeader + 8)
        {

            // The first integer is read at the record's start offset.
            this.lockHandle = ControlToken.UpdateStub(captionCollection, addressHeader);
            this.addressHeader = ControlToken.UpdateStub(captionCollection, addressHeader + sizeof(int));
            this.nodeID = ControlToken.UpdateStub(captionCollection, addressHeader + sizeof(int));

        }
    }



}
