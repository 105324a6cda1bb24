/*
 * Reads a 'kern' table header, made of a version word and a subtable count, then reads that many
 * subtables in sequence through OutlineDictionary.ReadFrom.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class ReferenceSerializer:OtfTable
    {
        #region fields

        private ushort length;
        private OutlineDictionary[] records;

        #endregion

        internal ReferenceSerializer()
        {
            this._tag = 0x6B65726E; // 'kern'
        }

        #region properties

        internal OutlineDictionary[] EncodingTables
        {
            get { return records; }
        }

        internal bool IsValidSubtable
        {
            get
            {
                // Returns true as soon as one subtable has format bit 4 set; an empty subtable
                // array gives false.
                for (int i = 0; i < records.Length; i++)
                {
                    if (records[i].IsUnicodeScope)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal bool IsExported
        {
            get { return false; }
        }

        #endregion

        #region methods

        internal static ReferenceSerializer ReadFrom(System.IO.Stream stream, uint length, ushort fontGlyphs)
        {
            var tableStart = stream.Position;
            var table = new ReferenceSerializer();

            if (length > 0)
            {
                table.IsValid = (tableStart + length <= stream.Length);
            }

            table.length = ReadUShort(stream, ref table._isValid); // version
            ushort numTables = ReadUShort(stream, ref table._isValid);
            table.records = new OutlineDictionary[numTables];
            for (int i = 0; i < numTables; i++)
			{

                // Each subtable is read with length 0, so no per-subtable bounds check runs. Each
                // one starts exactly where the previous read left the stream.
                table.records[i] = OutlineDictionary.ReadFrom(stream, 0, fontGlyphs);
			}
            return table;
        }
        #endregion
    }
}
