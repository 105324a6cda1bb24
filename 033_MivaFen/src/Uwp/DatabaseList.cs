/*
 * Reads a small header holding a lookup count, a lookup list offset and a block of one-byte lookup
 * types stored elsewhere in the stream. Parse reads the header in order and copies the type bytes
 * from baseOffset plus their offset. It then returns the stream to the position just after the
 * header, so the caller can keep reading from there.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
    internal class DatabaseList : OtfTable {
        ushort lookupCount;
        ushort lookupListOffset;
        byte[] lookupTypes;
        internal DatabaseList() {
            tag = 1398163232;
        }
        internal ushort LookupCount {
            get {
                return lookupCount;
            }
        }
        internal ushort LookupListOffset {
            get {
                return lookupListOffset;
            }
        }
        internal byte[] LookupTypes {
            get {
                return lookupTypes;
            }
            set {
                lookupTypes = value;
            }
        }
        internal static DatabaseList Parse(Stream parent, uint length, uint baseOffset) {
            long beginPosition = parent.Position;
            DatabaseList result = new DatabaseList();
            // With a length of zero the bounds check is skipped, and the inherited validity is
            // left as it is.
            if (length > 0) {
                result.IsValid = beginPosition + length <= parent.Length;
            }
            result.lookupCount = ReadUInt16(parent, ref result.isValid);
            result.lookupListOffset = ReadUInt16(parent, ref result.isValid);
            uint lookupTypesOffset = ReadUInt32(parent, ref result.isValid);
            uint lookupTypesCount = ReadUInt32(parent, ref result.isValid);
            // A count larger than the whole stream cannot be real, so the table is marked invalid
            // and no type bytes are read.
            if (lookupTypesCount > parent.Length) {
                result.isValid = false;
                lookupTypesCount = 0;
            }
            result.lookupTypes = new byte[lookupTypesCount];
            long savePosition = parent.Position;
            parent.Seek(baseOffset + lookupTypesOffset, SeekOrigin.Begin);
            // lookupTypes starts zeroed, so any bytes the stream does not supply stay zero.
            parent.Read(result.lookupTypes, 0, (int)lookupTypesCount);
            // Restore original stream position to not affect other table loading.
            parent.Position = savePosition;
            return result;
        }
    }
}
