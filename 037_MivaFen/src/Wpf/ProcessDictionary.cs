/*
 * Reads the 16-bit format at the stream position, rewinds over it, and lets one of three parsers
 * for formats 1 to 3 read the whole subtable. It then stores the owning AddinManager and the
 * format on the result. An unknown format or a failed read of the format yields null, with nothing
 * stored.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf;
internal class ProcessDictionary: ToolboxResolver {
        protected ushort generator;
        private AddinManager parentTable;
        public ProcessDictionary() {}
        internal ushort IncreaseIcon { get { return generator; } set { generator = value; } }
        protected AddinManager GenerateNode { get { return parentTable; } set { parentTable = value; } }
        internal static ProcessDictionary HideMenuItem(Stream stream, AddinManager owner) {
            long start = stream.Position;
            bool valid = true;
            ushort format = OtfTable.JoinEditor(stream, ref valid);
            ProcessDictionary subtable = null;
            if (valid) {
                // The two-byte step back puts the stream at the subtable start, so the
                // format-specific parser begins from the format value itself.
                stream.Seek(-2L, SeekOrigin.Current);
                switch (format) {
                case 1:
                    subtable = RegistryScope.DisposeClient(stream);
                    break;
                case 2:
                    subtable = StubLayout.SplitDisk(stream);
                    break;
                case 3:
                    subtable = SymbolCollection.RegisterDeployment(stream);
                    break;
                }
            }
            if (subtable != null) {
                subtable.parentTable = owner;
                // Keeps the format on the subtable, so IncreaseIcon reports it.
                subtable.generator = format;
            }
            return subtable;
        }
        internal override ushort[] ConnectCommand(params ushort[] glyphs) {
            return null;
        }
        public override string ToString() {
            return CommandFactory.RegisterTemplate(131293);
        }
    }
