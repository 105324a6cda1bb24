/*
 * Reads a header made of a format value, converted to ResourceSettings, and a coverage offset. It
 * then parses an OptionsType table at currentPosition plus that offset. Afterwards the stream is
 * restored to just after the header, so the caller keeps reading sequentially.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
    internal class SymbolService : OtfTable {
        ResourceSettings substFormat;
        ushort coverageOffset;
        OptionsType coverage;
        internal SymbolService() {
        }
        internal ResourceSettings SubstFormat {
            get {
                return substFormat;
            }
            set {
                substFormat = value;
            }
        }
        internal ushort CoverageOffset {
            get {
                return coverageOffset;
            }
            set {
                coverageOffset = value;
            }
        }
        internal OptionsType Coverage {
            get {
                return coverage;
            }
            set {
                coverage = value;
            }
        }
        internal static SymbolService Parse(Stream parent, int length, long currentPosition) {
            SymbolService service = new SymbolService();
            // With a positive length, the table is valid only if that many bytes remain from the
            // entry position.
            if (length > 0) {
                service.IsValid = parent.Position + length <= parent.Length;
            }
            service.substFormat = (ResourceSettings)ReadUInt16(parent, ref service.isValid);
            service.coverageOffset = ReadUInt16(parent, ref service.isValid);
            long savePosition = parent.Position;
            // The offset is relative to the caller's currentPosition, not to the stream position
            // at entry; the two differ if the caller has already read past the table start.
            parent.Seek(currentPosition + service.coverageOffset, SeekOrigin.Begin);
            service.coverage = OptionsType.Parse(parent, 0);
            // Restore original stream position to not affect other table loading.
            parent.Position = savePosition;
            return service;
        }
    }
}
