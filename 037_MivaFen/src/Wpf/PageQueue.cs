/*
 * Reads the 16-bit format at the stream position and hands the stream to one of three parsers for
 * formats 1 to 3, then records the owning AddinManager on the result. An unknown format or a
 * failed read yields null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf; 

    internal class PageQueue: ToolboxResolver {
        protected ushort generator;
        private AddinManager parentTable;
        public PageQueue() {}
        internal ushort IncreaseIcon { get { return generator; } set { generator = value; } }
        internal AddinManager GenerateNode { get { return parentTable; } set { parentTable = value; } }
        internal static PageQueue HideMenuItem (Stream stream, AddinManager owner) {
            long start = stream.Position;
            bool valid = true;
            PageQueue subtable = null;
            ushort format = OtfTable.JoinEditor(stream, ref valid);
            if (valid) {
                // Steps back over the format value so the chosen parser reads the subtable from
                // its first byte.
                stream.Seek(-2L, SeekOrigin.Current);
                switch (format) {
                case 1:
                    subtable = SymbolOptions.DisposeClient(stream);
                    break;
                case 2:
                    subtable = MemoryHelper.SplitDisk(stream);
                    break;
                case 3:
                    subtable = ContextHelper.RegisterDeployment(stream);
                    break;
                }
            }
            if (subtable != null) {
                // Only a parsed subtable gets the owner; unlike the sibling reader, the format is
                // not stored in generator here.
                subtable.parentTable = owner;
            }
            return subtable;
        }
        internal override ushort[] ConnectCommand(params ushort[] glyphs) {
            return null;
        }
        public override string ToString() {
            return CommandFactory.RegisterTemplate(131547);
        }
    }
