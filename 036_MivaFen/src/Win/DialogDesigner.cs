/*
 * Byte buffer of 65536 bytes in front of a stream. userDataLength is the current fill or read
 * position, keywordsID is the byte count FormatNetwork writes to the stream, and both reset to 0
 * after a write.
 */
using System.IO;

namespace MivaFen.Win
{
    internal class DialogDesigner
    {
        internal DialogDesigner(Stream stream)
        {
            this.stream = stream;
            this.handlerCollection = 65536;
            this.valuesCount = new byte[this.handlerCollection];
            this.userDataLength = 0;
            this.keywordsID = 0;
        }

        internal bool FormatNetwork()
        {
            if (this.keywordsID > 0)
            {
                this.stream.Write(this.valuesCount, 0, this.keywordsID);
                this.keywordsID = 0;
                this.userDataLength = 0;
            }
            return true;
        }

        internal byte[] valuesCount;
        internal int handlerCollection;
        internal int userDataLength;
        internal int keywordsID;
        private Stream stream;
    }
}
