/*
 * Parses a record holding a count at offset 8 and that many 16-bit values from offset 12, stored
 * as an int array that RemoveQueue indexes. The static helpers pass their argument straight to the
 * matching TreeNodeScope methods.
 */
namespace MivaFen.Mono
{
    internal class SolutionSerializer : TextFileAttribute
    {

        internal int[] rootPath;
        internal int captionCollection;
        internal int addressHeader;
        internal int lockHandle;


        protected internal SolutionSerializer(int rootPath, byte[] captionCollection, int addressHeader)
            : base(rootPath, captionCollection, addressHeader, addressHeader + 8)
        {

            this.lockHandle = ControlToken.UpdateStub(captionCollection, addressHeader);
            this.addressHeader = ControlToken.UpdateStub(captionCollection, addressHeader + sizeof(int));
            this.captionCollection = ControlToken.UpdateStub(captionCollection, addressHeader + 8);

            // Checks that the count is non-negative and that count × 2 bytes fit after offset 12;
            // longs avoid overflow. Example: a count of 3 at record offset 100 needs a buffer of
            // at least 118 bytes.
            if (this.captionCollection < 0 ||
                (long)addressHeader + 12 + (long)this.captionCollection * 2 > captionCollection.Length)
                throw new System.IndexOutOfRangeException();

            this.rootPath = new int[this.captionCollection];

            for (var i = 0; i < this.captionCollection; i++)
            {
                // Masking with 0xffff keeps the low 16 bits, so every stored value lies between 0
                // and 65535.
                this.rootPath[i] = ControlToken.UpdateAddin(captionCollection, addressHeader + 12 + (i * 2) /* ref ptr by 2 bytes */) & 0xffff;
            }
        }

        internal static double FormatFunction(int rootPath)
        {
            return TreeNodeScope.FormatFunction(rootPath);
        }

        internal static short OpenDatabase(int rootPath)
        {
            return TreeNodeScope.OpenDatabase(rootPath);
        }

        internal static double CloseToolbox(int rootPath)
        {
            return TreeNodeScope.CloseToolbox(rootPath);
        }

        /// <summary>
        /// The index must lie in 0..count-1; anything else makes the array access throw
        /// IndexOutOfRangeException.
        /// </summary>
        internal int RemoveQueue(int rootPath)
        {
            return this.rootPath[rootPath];
        }

    }
}
