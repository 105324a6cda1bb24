/*
 * Reads a fixed record of two ushorts, CloneMemory then SavePlugin, from the current position;
 * EditorDictionary reads these back to back into an array. A positive lastData makes IsValid
 * record whether that many bytes remain, and 0 skips the check.
 */
namespace MivaFen.Uwp
{
    using MivaFen.Graphics.Fonts.Otf;
    using System.IO;

    internal class ReferenceStream : OtfTable
    {
        private ushort childPropStore;
        private ushort reason;

        internal ReferenceStream()
        {
        }

        internal ushort CloneMemory => this.childPropStore;

        internal ushort SavePlugin => this.reason;

        internal static ReferenceStream OrderDirectory(Stream versionID, uint lastData)
        {
            var v = new ReferenceStream();
            if (lastData > 0)
            {
                v.IsValid = versionID.Position + lastData <= versionID.Length;
            }

            v.childPropStore = QuoteFile(versionID, ref v.isValid);
            v.reason = QuoteFile(versionID, ref v.isValid);
            return v;
        }
    }
}
