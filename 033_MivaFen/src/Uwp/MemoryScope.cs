/*
 * Reads one 6-byte list record: a 32-bit tag cast to StubSettings and a 16-bit offset. It then
 * parses the ActivatorScope the offset points to. The offset is added to listOffset, so the caller
 * passes the list's absolute start; for example, listOffset 300 and offset 20 parse at 320.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp {
    internal class MemoryScope : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private StubSettings recordTag;
        private ushort recordOffset;
        private MivaFen.Uwp.ActivatorScope recordTable;
        internal MemoryScope() {
        }
        
        internal StubSettings DisconnectDeployment {
            get {
                return recordTag;
            }
            set {
                recordTag = value;
            }
        }
        
        internal ushort SplitPage {
            get {
                return recordOffset;
            }
            set {
                recordOffset = value;
            }
        }
        
        internal MivaFen.Uwp.ActivatorScope SelectAddin {
            get {
                return recordTable;
            }
            set {
                recordTable = value;
            }
        }
        
        internal static MemoryScope DetachImage(System.IO.Stream stream, int length, long listOffset) {
            MemoryScope record = new MemoryScope();
            if ((length > 0)) {
                record.IsValid = ((stream.Position + length) 
                            <= stream.Length);
            }
            record.recordTag = ((StubSettings)(OtfTable.ResolveMemory(stream, ref record.isValid)));
            record.recordOffset = OtfTable.QuoteDrive(stream, ref record.isValid);
            // Restoring this position afterwards lets the caller read the next record straight
            // after this one, even though the referenced table lies elsewhere.
            long returnPosition = stream.Position;
            stream.Seek((listOffset + record.recordOffset), System.IO.SeekOrigin.Begin);
            record.recordTable = MivaFen.Uwp.ActivatorScope.DetachImage(stream, 0);
            stream.Position = returnPosition;
            return record;
        }
    }
}
