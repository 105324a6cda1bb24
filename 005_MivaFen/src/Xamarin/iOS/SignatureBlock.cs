/*
 * Parses a signature block: two reserved values, a length, and then that many signature bytes.
 * Reading starts at the current position, which SignatureRecord.Read sets by seeking. The
 * properties are settable, so a block can also be built in memory.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Represents a signature block in the DSIG table.
    /// </summary>
    internal class SignatureBlock : Graphics.Fonts.Otf.OtfTable
    {
        #region Private Fields

        private ushort reserved1;
        private ushort reserved2;
        private uint signatureLength;
        private byte[] signature;

        #endregion Private Fields

        #region Internal Constructors

        internal SignatureBlock()
        {
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal ushort Reserved1
        {
            get
            {
                return reserved1;
            }
            set
            {
                reserved1 = value;
            }
        }

        internal ushort Reserved2
        {
            get
            {
                return reserved2;
            }
            set
            {
                reserved2 = value;
            }
        }

        internal uint SignatureLength
        {
            get
            {
                return signatureLength;
            }
            set
            {
                signatureLength = value;
            }
        }

        internal byte[] Signature
        {
            get
            {
                return signature;
            }
            set
            {
                signature = value;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static SignatureBlock Read(Stream stream, int length)
        {
            SignatureBlock block = new SignatureBlock();

            // SignatureRecord passes 0, which skips this range check.
            if (length > 0)
                block.IsValid = stream.Position + length <= stream.Length;

            block.reserved1 = ProcessEditor(stream, ref block.isValid);
            block.reserved2 = ProcessEditor(stream, ref block.isValid);

            block.signatureLength = JoinLine(stream, ref block.isValid);
            // Widened to long so it can be compared with the remaining byte count and used as the
            // array size.
            long signatureSize = block.signatureLength;
            long availableBytes = stream.Length - stream.Position;
            // Clamped to the bytes left in the stream. For example, a length of 500 with 120 bytes
            // left allocates 120 and marks the block invalid, while SignatureLength still reports
            // 500.
            if (signatureSize > availableBytes)
            {
                block.isValid = false;
                signatureSize = availableBytes < 0 ? 0 : availableBytes;
            }
            block.signature = new byte[signatureSize];

            // FindGroup receives the array allocated above, so it is never handed more than the
            // clamped size.
            FindGroup(stream, block.signature, ref block.isValid);

            return block;
        }

        #endregion Internal Methods
    }
}
