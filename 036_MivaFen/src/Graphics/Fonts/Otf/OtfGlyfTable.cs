/*
 * Holds the raw bytes of the glyf table, which the static CheckDialog copies from the stream's
 * current position. The two numeric properties are plain storage that CheckDialog leaves
 * untouched.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfGlyfTable : OtfTable
    {
        private uint namesCache;

        private ushort dataID;

        internal OtfGlyfTable()
        {
            tag = 0x676c7966; // glyf
        }

        internal uint QuoteControl
        {
            get { return namesCache; }
            set { namesCache = value; }
        }

        internal ushort PublishDisk
        {
            get { return dataID; }
            set { dataID = value; }
        }

        internal static OtfGlyfTable CheckDialog(Stream stream, uint length)
        {
            long tableStart = stream.Position;

            OtfGlyfTable data = new OtfGlyfTable();

            if (length > 0)
            {
                data.IsValid = ((tableStart + length) <= stream.Length);
            }

            long available = stream.Length - tableStart;

            if (available < 0)
            {
                available = 0;
            }

            // Copies no more than what remains in the stream. At position 90 of a 100-byte stream
            // with length 20, IsValid is false and 10 bytes are copied.
            int count = (int)System.Math.Min((long)length, available);

            data.tableData = new byte[count];

            stream.Read(data.tableData, 0, count);

            return data;
        }
    }
}
