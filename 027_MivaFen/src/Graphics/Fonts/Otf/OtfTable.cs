/*
 * Holds one parsed font table and supplies the big-endian readers that every table type uses. The
 * static readers share a per-thread scratch buffer and a ref success flag. Once the flag turns
 * false it stays false, so a caller can run a series of reads and check it once. AllocateMenu is
 * the generic factory: it copies the raw bytes from the current position and marks a table invalid
 * when its declared length runs past the stream end. The parsers set tag and checkSum through
 * FreeSelection and UncheckReference.
 */
using System;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class OtfTable
    {
        /// <summary>
        /// ThreadStatic gives each thread its own buffer, created lazily by WorkBuffer. Parsers on
        /// different threads therefore never share scratch bytes.
        /// </summary>
        [ThreadStatic]
        static byte[] workBuffer;

        protected bool isValid;
        protected int tag;
        protected byte[] tableData;
        protected uint checkSum;

        internal OtfTable()
        {
            // A table is valid until a factory or reader marks it otherwise.
            isValid = true;
        }

        protected static byte[] WorkBuffer
        {
            get
            {
                if (workBuffer == null)
                {
                    // 1 << 18 is 262144 bytes. Every array reader must fit its request within this
                    // size.
                    workBuffer = new byte[1 << 18];
                }
                return workBuffer;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                isValid = value;
            }
        }

        internal int FreeSelection
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte[] TableData
        {
            get
            {
                return tableData;
            }
            internal set
            {
                tableData = value;
            }
        }

        internal uint UncheckReference
        {
            get
            {
                return checkSum;
            }
            set
            {
                checkSum = value;
            }
        }

        /// <summary>
        /// Reads 2.14 fixed-point value.
        /// </summary>
        internal static double SplitMethod(Stream stream, ref bool success)
        {
            // 2.14 format: the top two bits are a signed integer and the low 14 bits are a
            // fraction in units of 1/16384.
            ushort value = JoinImage(stream, ref success);
            ushort integerPart = (ushort)(value >> 14);
            // Bit 1 of the two-bit integer is its sign. ORing with 0xFFFE sign-extends it, so the
            // short cast yields -2 or -1.
            if ((integerPart & 0x2) == 0x2) //if it is negative
            {
                integerPart = (ushort)(integerPart | 0xFFFE);
            }
            // Examples: 0x7000 gives integer 1 plus 12288 / 16384, which is 1.75. 0xC000 gives 3,
            // extended to 0xFFFF, which is -1, plus 0, so -1.0.
            return (short)integerPart + (value & 0x3FFF) / 16384.0f;
        }

        /// <summary>
        /// Reads 32 bits unsigned big-endian value.
        /// </summary>
        internal static uint DisableControl(Stream stream, ref bool success)
        {
            byte[] buffer = WorkBuffer;
            int bytesRead = stream.Read(buffer, 0, 4);
            // Sticky: a reader can clear success but never set it again.
            success = (success) ? bytesRead == 4 : false;
            // On a short read, the unread positions keep stale buffer bytes, so the value is
            // meaningless once success is false. Bytes 00 01 00 00 give 65536.
            return ((uint)buffer[0] << 24) + ((uint)buffer[1] << 16) + ((uint)buffer[2] << 8) + (uint)buffer[3];
        }

        /// <summary>
        /// Reads 24 bits unsigned big-endian value.
        /// </summary>
        internal static uint ListPane(Stream stream, ref bool success)
        {
            byte[] buffer = WorkBuffer;
            int bytesRead = stream.Read(buffer, 0, 3);
            success = (success) ? bytesRead == 3 : false;
            // Bytes 01 00 02 give 65538.
            return ((uint)buffer[0] << 16) + ((uint)buffer[1] << 8) + (uint)buffer[2];
        }

        /// <summary>
        /// Reads 32-bits font version record.
        /// </summary>
        internal static double JoinSelection(Stream stream, ref bool success)
        {
            // 16.16 fixed point: 0x00018000 gives 1.5. The division is done in float, which limits
            // precision to about seven digits.
            return (DisableControl(stream, ref success) / 65536.0f);
        }

        /// <summary>
        /// Reads 16 bits unsigned big-endian value.
        /// </summary>
        internal static ushort JoinImage(Stream stream, ref bool success)
        {
            byte[] buffer = WorkBuffer;
            int bytesRead = stream.Read(buffer, 0, 2);
            success = (success) ? bytesRead == 2 : false;
            // Bytes 12 34 give 0x1234.
            return (ushort)((buffer[0] << 8) + buffer[1]);
        }

        /// <summary>
        /// Reads 16 bits signed big-endian value.
        /// </summary>
        internal static short ListFile(Stream stream, ref bool success)
        {
            // Reinterprets the same bits, so 0xFFFF becomes -1.
            return (short)JoinImage(stream, ref success);
        }

        /// <summary>
        /// Reads a byte.
        /// </summary>
        internal static byte CopySolution(Stream stream, ref bool success)
        {
            int value = stream.ReadByte();
            success = (success) ? value != -1 : false;
            // At end of stream ReadByte returns -1, which this cast turns into 255, with success
            // false.
            return (byte)value;
        }

        internal static void SplitReference(Stream stream, byte[] buffer, ref bool success)
        {
            SplitReference(stream, buffer, 0, buffer.Length, ref success);
        }

        /// <summary>
        /// One Read may return fewer than count bytes, and any shortfall clears success.
        /// </summary>
        internal static void SplitReference(Stream stream, byte[] buffer, int offset, int count, ref bool success)
        {
            int bytesRead = stream.Read(buffer, offset, count);
            success = (success) ? bytesRead == count : false;
        }

        internal static void RegisterBitmap(Stream stream, ushort[] values, ref bool success)
        {
            byte[] buffer = WorkBuffer;
            // values.Length * 2 must not exceed 262144 bytes (131072 values), or Read throws
            // because the count overruns the buffer.
            int bytesRead = stream.Read(buffer, 0, values.Length * 2);
            success = (success) ? bytesRead == values.Length * 2 : false;

            for (int i = 0; i < values.Length; i++)
            {
                values[i] = (ushort)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
            }
        }

        /// <summary>
        /// Values are stored unsigned, 0 to 65535, even though the array is int.
        /// </summary>
        internal static void RegisterBitmap(Stream stream, int[] values, ref bool success)
        {
            byte[] buffer = WorkBuffer;
            int bytesRead = stream.Read(buffer, 0, values.Length * 2);
            success = (success) ? bytesRead == values.Length * 2 : false;

            for (int i = 0; i < values.Length; i++)
            {
                values[i] = (ushort)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
            }
        }

        /// <summary>
        /// The short cast makes bytes FF FE read as -2.
        /// </summary>
        internal static void BuildStream(Stream stream, short[] values, ref bool success)
        {
            byte[] buffer = WorkBuffer;
            int bytesRead = stream.Read(buffer, 0, values.Length * 2);
            success = (success) ? bytesRead == values.Length * 2 : false;

            for (int i = 0; i < values.Length; i++)
            {
                values[i] = (short)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
            }
        }

        /// <summary>
        /// Values are sign-extended through short, so bytes FF FE give -2 rather than 65534.
        /// </summary>
        internal static void BuildStream(Stream stream, int[] values, ref bool success)
        {
            byte[] buffer = WorkBuffer;
            int bytesRead = stream.Read(buffer, 0, values.Length * 2);
            success = (success) ? bytesRead == values.Length * 2 : false;

            for (int i = 0; i < values.Length; i++)
            {
                values[i] = (short)((buffer[2 * i] << 8) + buffer[2 * i + 1]);
            }
        }

        internal static void SplitEditor(Stream stream, uint[] values, ref bool success)
        {
            byte[] buffer = WorkBuffer;
            // Four bytes per value, so at most 65536 values fit the work buffer.
            int bytesRead = stream.Read(buffer, 0, values.Length * 4);
            success = (success) ? bytesRead == values.Length * 4 : false;
            int index = 0;
            for (int i = 0; i < values.Length; i++)
            {
                index = 4 * i;
                values[i] = ((uint)buffer[index] << 24) + ((uint)buffer[index + 1] << 16) + ((uint)buffer[index + 2] << 8) + (uint)buffer[index + 3];
            }
        }

        internal static OtfTable AllocateMenu(Stream stream, uint length)
        {
            long position = stream.Position;

            OtfTable result = new OtfTable();

            if (length > 0)
            {
                // A length of 0 leaves IsValid true. For example, length 100 at position 950 in a
                // 1000-byte stream marks the table invalid.
                result.IsValid = (position + length) <= stream.Length;
            }

            long available = Math.Max(stream.Length - position, 0);
            // The copy is capped at the remaining bytes, so the example above yields a 50-byte
            // TableData. The stream ends past the copied bytes.
            result.tableData = new byte[(int)Math.Min((long)length, available)];
            int bytesRead = stream.Read(result.tableData, 0, result.tableData.Length);

            return result;
        }
    }
}
