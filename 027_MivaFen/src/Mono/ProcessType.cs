/*
 * Parses a record from a byte buffer: after the base constructor gets the start and start plus
 * eight, it reads two integers with ControlToken.UpdateStub and two TeltanexInfo values with
 * ControlToken.DisconnectEditor at offsets counted from the record start.
 */
namespace MivaFen.Mono
{
    internal class ProcessType : TextFileAttribute
    {

        internal TeltanexInfo firstVariable;
        internal TeltanexInfo variableHandle;
        internal int currentName;
        internal int addressHeader;
        internal int lockHandle;

        protected internal ProcessType(int rootPath, byte[] captionCollection, int addressHeader)
            : base(rootPath, captionCollection, addressHeader, addressHeader + 8)
        {

            this.lockHandle = ControlToken.UpdateStub(captionCollection, addressHeader);
            this.addressHeader = ControlToken.UpdateStub(captionCollection, addressHeader + sizeof(int));
            this.firstVariable = ControlToken.DisconnectEditor(captionCollection, addressHeader + sizeof(int));

            // The second TeltanexInfo is read eight bytes past the offset of the first.
            this.variableHandle = ControlToken.DisconnectEditor(captionCollection, addressHeader + sizeof(int) + 8);
            this.currentName = ControlToken.UpdateStub(captionCollection, addressHeader + sizeof(int) + 8);

        }

    }


}
