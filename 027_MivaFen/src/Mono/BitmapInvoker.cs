/*
 * Parses a fixed record from a byte buffer: the constructor passes the record start and start plus
 * eight to the base type, then reads its integer fields with ControlToken.UpdateStub.
 */
namespace MivaFen.Mono
{
    internal class BitmapInvoker : TextFileAttribute
    {

        internal int nextWrapper;
        internal int addressHeader;
        internal int lockHandle;


        protected internal BitmapInvoker(int rootPath, byte[] captionCollection, int addressHeader)
            : base(rootPath, captionCollection, addressHeader, addressHeader + 8)
        {

            // The first integer is read at the record's start offset.
            this.lockHandle = ControlToken.UpdateStub(captionCollection, addressHeader);
            this.addressHeader = ControlToken.UpdateStub(captionCollection, addressHeader + sizeof(int));
            this.nextWrapper = ControlToken.UpdateStub(captionCollection, addressHeader + sizeof(int));

        }
    }

}
