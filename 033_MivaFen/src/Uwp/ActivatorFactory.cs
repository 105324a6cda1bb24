/*
 * Reads a fixed record of three ushorts from the current position, in the order CloneMemory,
 * ExitToolbar, SaveDockingPane; EditorDictionary keys these records by CloneMemory. A positive
 * lastData makes IsValid record whether that many bytes remain, and 0 skips the check.
 */
namespace MivaFen.Uwp
{
    using MivaFen.Graphics.Fonts.Otf;
    using System.IO;

    internal class ActivatorFactory : OtfTable
    {
        private ushort childPropStore;
        private ushort nodeCollection;
        private ushort idCount;

        internal ActivatorFactory()
        {
        }

        internal ushort CloneMemory => this.childPropStore;

        internal ushort ExitToolbar => this.nodeCollection;

        internal ushort SaveDockingPane => this.idCount;

        internal static ActivatorFactory OrderDirectory(Stream versionID, uint lastData)
        {
            var v = new ActivatorFactory();
            if (lastData > 0)
            {
                v.IsValid = versionID.Position + lastData <= versionID.Length;
            }

            v.childPropStore = QuoteFile(versionID, ref v.isValid);
            v.nodeCollection = QuoteFile(versionID, ref v.isValid);
            v.idCount = QuoteFile(versionID, ref v.isValid);
            return v;
        }
    }
}
