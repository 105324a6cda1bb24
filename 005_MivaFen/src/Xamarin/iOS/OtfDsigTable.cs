/*
 * Parses the DSIG table header and its signature records. Read takes the version, record count and
 * flags, then calls SignatureRecord.Read once per record, passing the table start. Each record
 * resolves its block offset against that start. The properties are also settable, so a table can
 * be filled without reading one.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Represents the DSIG table in the OTF font.
    /// </summary>
    internal class OtfDsigTable : Graphics.Fonts.Otf.OtfTable
    {

        #region Private Fields

        private uint version;
        private ushort signatureCount;
        private ushort flags;
        private SignatureRecord[] signatureRecords;

        #endregion Private Fields

        #region Internal Constructors

        internal OtfDsigTable()
        {
            tag = 1146308935; // 'DSIG'
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal uint Version
        {
            get
            {
                return version;
            }

            set
            {
                version = value;
            }
        }

        internal ushort SignatureCount
        {
            get
            {
                return signatureCount;
            }

            set
            {
                signatureCount = value;
            }
        }

        internal ushort Flags
        {
            get
            {
                return flags;
            }

            set
            {
                flags = value;
            }
        }

        internal SignatureRecord[] SignatureRecords
        {
            get
            {
                return signatureRecords;
            }

            set
            {
                signatureRecords = value;
            }
        }
        #endregion Internal Properties

        #region Internal Methods

        internal static OtfDsigTable Read(Stream stream, uint length)
        {
            OtfDsigTable table = new OtfDsigTable();
            // The range check runs before start is captured; both use the same unchanged position.
            if (length > 0)
                table.IsValid = stream.Position + length <= stream.Length;

            // Block offsets stored in the signature records are relative to this position.
            long start = stream.Position;

            table.version = JoinLine(stream, ref table.isValid);
            table.signatureCount = ProcessEditor(stream, ref table.isValid);
            table.flags = ProcessEditor(stream, ref table.isValid);

            // signatureCount is a ushort, so at most 65535 records are allocated; a count of zero
            // gives an empty array and no record reads.
            table.signatureRecords = new SignatureRecord[table.signatureCount];
            for (int i = 0; i < table.signatureCount; i++)
                table.signatureRecords[i] = SignatureRecord.Read(stream, 0, start);

            return table;
        }

        #endregion Internal Methods
    }
}
