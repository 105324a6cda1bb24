/*
 * Decodes a table of packed integers. A header gives the row count (EnablePartition) and the
 * column count (QuoteNode), and one flag byte per column sets that column's bit width and
 * signedness. Rows × columns values follow, each stored in 1 or 2 bytes. Everything is decoded in
 * the constructor into _pictureColumn, which SortWindow reads by column and row.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    internal sealed class Teltanex : ContextSerializer
    {
        /// <summary>
        /// Per-column flag bytes: the low 7 bits hold width minus 1, and bit 7 (128) marks a signed
        /// column.
        /// </summary>
        private short[] _componentFlags;
        private int[][] _pictureColumn;
        private int dateProduct;
        private int propertiesModified;

        static Teltanex()
        {
            variableCollection = 1885564018;
        }

        internal Teltanex(TemplateStream stream, int offset)
            : base(stream, offset)
        {
            QuoteImage();
        }

        internal int EnablePartition
        {
            get { return dateProduct; }
            private set { dateProduct = value; }
        }

        internal int QuoteNode
        {
            get { return propertiesModified; }
            private set { propertiesModified = value; }
        }

        internal void QuoteImage()
        {
            var array = new byte[4];
            windowLength.RebuildIcon(nodeToken);
            windowLength.DisposeXmlFile(array, 0, 3);
            // 2-byte row count masked to 0..65535; the third byte is the column count, so 0..255
            // columns.
            EnablePartition = (MenuSet.DetachConnection(array, 0) & 65535);
            QuoteNode = array[2] & 65535;
            _componentFlags = new short[QuoteNode];
            array = new byte[QuoteNode];
            windowLength.DisposeXmlFile(array, 0, QuoteNode);
            var i = 0;
            while (i < QuoteNode)
            {
                _componentFlags[i] = (short) (array[i] & 4095);
                i++;
            }

            _pictureColumn = new int[EnablePartition][];
            array = new byte[2];
            for (i = 0; i < EnablePartition; i++)
            {
                _pictureColumn[i] = new int[QuoteNode];
                for (var j = 0; j < QuoteNode; j++)
                {
                    var num = UpdateDisk(j);
                    var isSigned = ViewMemory(j);
                    int num2;
                    // Storage size follows the width: 1 byte for widths up to 8, 2 bytes up to 16;
                    // any wider column throws.
                    switch (ClearDisk(j))
                    {
                        case 1:
                            windowLength.DisposeXmlFile(array, 0, 1);
                            num2 = array[0];
                            break;
                        case 2:
                            windowLength.DisposeXmlFile(array, 0, 2);
                            num2 = MenuSet.DetachConnection(array, 0);
                            break;
                        default:
                            throw new Exception();
                    }

                    if (isSigned)
                    {
                        // Signed: if the top bit of the width is set, every bit above the width is
                        // set to sign-extend. Width 12 with raw 0x0800 gives (-1 << 12) | 0x0800 =
                        // -2048, while raw 0x07FF stays 2047.
                        if ((num2 & 1 << num - 1) == 0)
                        {
                            var num3 = (1 << num) - 1;
                            _pictureColumn[i][j] = (num3 & num2);
                        }
                        else
                        {
                            var num4 = -1 << num;
                            _pictureColumn[i][j] = (num4 | num2);
                        }
                    }
                    else
                    {
                        // Unsigned: bits above the width are cleared, e.g. width 4 turns raw 0xFF
                        // into 15.
                        var num3 = (1 << num) - 1;
                        _pictureColumn[i][j] = (num3 & num2);
                    }
                }
            }
        }

        internal bool ViewMemory(int arrayOffset)
        {
            return (_componentFlags[arrayOffset] & 128) != 0;
        }

        internal bool DisposeXmlFile(int arrayOffset)
        {
            return !ViewMemory(arrayOffset);
        }

        /// <summary>
        /// Returns 1..128, since the flag's low 7 bits range over 0..127.
        /// </summary>
        internal short UpdateDisk(int arrayOffset)
        {
            return (short) ((_componentFlags[arrayOffset] & 127) + 1);
        }

        internal int SortWindow(int arrayOffset, int pictureIndex)
        {
            // A row index outside the table, or a row that was never filled, falls back to row 0.
            if (pictureIndex < 0 || pictureIndex >= _pictureColumn.Length || _pictureColumn[pictureIndex] == null ||
                arrayOffset >= _pictureColumn[pictureIndex].Length)
            {
                pictureIndex = 0;
            }

            return _pictureColumn[pictureIndex][arrayOffset];
        }

        private int ClearDisk(int arrayOffset)
        {
            // Rounds the width up to whole bytes: 12 bits give 12/8 + 1 = 2, while 8 bits give
            // exactly 1.
            var num = UpdateDisk(arrayOffset);
            if ((num%8) != 0)
            {
                return (num/8) + 1;
            }

            return num/8;
        }
    }
}
