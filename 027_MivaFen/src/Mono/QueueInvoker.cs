/*
 * Extends the DirectorySerializer record with three more integers, read with
 * ControlToken.UpdateStub at offsets 8, 12 and 16 past the start and widened to long.
 */
namespace MivaFen.Mono
{
    internal class QueueInvoker : DirectorySerializer
    {
        internal long querySet;
        internal long valuesPosition;
        internal long wrapperToken;


        protected internal QueueInvoker(int rootPath, byte[] captionCollection, int addressHeader, int lockHandle)
            : base(rootPath, captionCollection, addressHeader, lockHandle)
        {

            // All four constructor arguments go to the base unchanged, so only these reads are
            // added here.
            this.wrapperToken = ControlToken.UpdateStub(captionCollection, addressHeader + sizeof(int) + sizeof(int));
            this.valuesPosition = ControlToken.UpdateStub(captionCollection, addressHeader + sizeof(int) + sizeof(int) + sizeof(int));
            this.querySet = ControlToken.UpdateStub(captionCollection, addressHeader + sizeof(int) + sizeof(int) + sizeof(int) + sizeof(int));

        }
    }


}
