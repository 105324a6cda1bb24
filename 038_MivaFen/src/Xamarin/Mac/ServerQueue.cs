/*
 * Reads a table tagged "SVG " whose header holds a version and a 32-bit offset to a document list,
 * which is a count followed by records. Each record covers a glyph range. OrderPage returns the
 * data of the first record whose range holds a glyph. Data starting with a gzip header is run
 * through Filter.OrderBuilder, and the result is stored in the record.
 */
using System.IO;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class ServerQueue : OtfTable
    {
        #region Private Data
        DialogSet[] documentRecords;
        #endregion //Private Data
        #region Constructor(s) & Destructor(s)

        internal ServerQueue()
        {
            this.tag = 0x53564720; // "SVG "
        }

        #endregion //Constructor(s) & Destructor(s)
        #region Static Methods
        internal static ServerQueue CloseDockingPane(Stream firstGenerator, uint childData)
        {
            long startPosition = firstGenerator.Position;
            ServerQueue serverQueueTable = new ServerQueue();
            if (childData > 0)
            {
                // A positive childData is the expected byte length, and the table is marked
                // invalid if that many bytes do not remain.
                serverQueueTable.IsValid = startPosition + childData <= firstGenerator.Length;
            }

            ushort version = ConnectBitmap(firstGenerator, ref serverQueueTable.isValid);
            uint lookupListOffset = LoadDeployment(firstGenerator, ref serverQueueTable.isValid);

            // The list offset is relative to the table start, not to the current position.
            long currentPosition = firstGenerator.Seek(startPosition + lookupListOffset, SeekOrigin.Begin);
            ushort lookupCount = ConnectBitmap(firstGenerator, ref serverQueueTable.isValid);
            serverQueueTable.documentRecords = new DialogSet[lookupCount];

            for (int lookupIndex = 0; lookupIndex < lookupCount; lookupIndex++)
            {
                // Records are read one after another from the current position, and each record is
                // given the list's start as its base position.
                serverQueueTable.documentRecords[lookupIndex] = DialogSet.CloseDockingPane(firstGenerator, 0, (uint)(startPosition + lookupListOffset));
            }

            return serverQueueTable;
        }
        #endregion //Static methods
        #region Internal Methods

        /// <summary>
        /// Searches for the first record whose inclusive range from DeploySymbol to DeleteStore
        /// contains the glyph, and returns null when none does.
        /// </summary>
        internal byte[] OrderPage(ushort glyphIndex)
        {
            for (int index = 0; index < this.documentRecords.Length; index++)
            {
                DialogSet st = this.documentRecords[index];
                if (st.DeploySymbol <= glyphIndex && glyphIndex <= st.DeleteStore)
                {
                    byte[] bytes = st.DisconnectComponent;
                    // 1F 8B 08 are the gzip magic bytes followed by the deflate method byte. Data
                    // marked this way is passed through Filter.OrderBuilder, and the result is
                    // written back into the record, so later calls for this range get the stored
                    // result.
                    if (bytes != null && bytes.Length > 3 && bytes[0] == 0x1F && bytes[1] == 0x8B && bytes[2] == 0x08)
                    {
                        bytes = Filter.OrderBuilder(new MemoryStream(bytes)).ToArray();
                        this.documentRecords[index].DisconnectComponent = bytes;
                    }
                    return bytes;
                }
            }
            return null;
        }

        #endregion //Internal Methods
    }
}
