/*
 * Parses one DSIG signature record, whose three values give format, length and offset, and then
 * the signature block it points to. Read seeks to tableOffset plus the stored offset, so the
 * caller must pass the DSIG table start. On return the stream sits in the block rather than after
 * the record.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Represents a signature record in the DSIG table.
    /// </summary>
    internal class SignatureRecord : Graphics.Fonts.Otf.OtfTable
    {
        #region Private Fields

        private uint format;
        private uint length;
        private uint offset;
        private SignatureBlock block;

        #endregion Private Fields

        #region Internal Constructors

        internal SignatureRecord()
        {
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal uint Format
        {
            get
            {
                return format;
            }
            set
            {
                format = value;
            }
        }

        internal uint Length
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        internal uint Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }

        internal SignatureBlock Block
        {
            get
            {
                return block;
            }
            set
            {
                block = value;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static SignatureRecord Read(Stream stream, int recordLength, long tableOffset)
        {
            SignatureRecord record = new SignatureRecord();
            if (recordLength > 0)
                record.IsValid = stream.Position + recordLength <= stream.Length;

            record.format = JoinLine(stream, ref record.isValid);
            record.length = JoinLine(stream, ref record.isValid);
            // The offset is relative to the DSIG table start, not to this record.
            record.offset = JoinLine(stream, ref record.isValid);

            // For example, a table at 2000 and an offset of 28 put the block at 2028; the returned
            // position is not used.
            long temp = stream.Seek(tableOffset + record.offset, SeekOrigin.Begin);
            // The record's length field is not passed on; the block bounds itself by its own
            // length field and the stream end.
            record.block = SignatureBlock.Read(stream, 0);

            return record;
        }

        #endregion Internal Methods
    }
}
