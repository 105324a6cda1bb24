/*
 * Buffers bytes in a fixed 65536-byte array and writes the filled prefix to the wrapped stream
 * when AllocateRegistry is called.
 */
namespace MivaFen.Win
{
    internal class PaneConverter
    {
        internal byte[] dataSet;
        internal int keywordsList = 0;
        internal int lineList;
        /// <summary>
        /// Count of buffered bytes; AllocateRegistry writes exactly that many from the start of
        /// dataSet.
        /// </summary>
        internal int valuesHandle;
        private System.IO.Stream previousQuery;
        internal PaneConverter(System.IO.Stream dataSet)
        {
            this.previousQuery = dataSet;
            this.keywordsList = 65536;
            this.dataSet = new byte[keywordsList];
            this.lineList =  0;
            this.valuesHandle = 0;
        }
        internal bool AllocateRegistry()
        {
            // With nothing buffered, nothing is written, and the method returns true either way.
            if (this.valuesHandle > 0)
            {
                this.previousQuery.Write(this.dataSet, 0, this.valuesHandle);
                this.valuesHandle = 0;
                this.lineList = 0;
            }
            return true;
        }
    }
}
