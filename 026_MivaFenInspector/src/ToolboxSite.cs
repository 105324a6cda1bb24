/*
 * Copies a record's raw bytes into the inherited previousGenerator buffer instead of decoding
 * fields, so parsing never sets the 32-bit and 16-bit properties.
 */
using System.IO;

namespace MivaFen.Inspector
{
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public class ToolboxSite : ViewCollection
    {
        private uint cancelSet;
        private ushort windowLength;

        internal ToolboxSite()
        {
            this.dataLength = PaneManagerContextEditor.SaveLine(1626318);
        }

        internal uint TestAssembly
        {
            get
            {
                return this.cancelSet;
            }

            set
            {
                this.cancelSet = value;
            }
        }

        internal ushort OpenBitmap
        {
            get
            {
                return this.windowLength;
            }

            set
            {
                this.windowLength = value;
            }
        }

        internal static ToolboxSite QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            long activeMessage = lineAvailable.Position;
            ToolboxSite content = new ToolboxSite();

            if (managerInitialized > (uint)PaneManagerContextEditor.SaveLine(1626306))
            {
                content.BatchBuild = ((activeMessage + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626310);
            }

            // The buffer length is the declared size, even when fewer bytes remain in the stream.
            content.previousGenerator = new byte[managerInitialized];
            // If the stream holds fewer bytes than requested, Read fills only the front of the
            // buffer and the rest stays zero.
            int read = lineAvailable.Read(content.previousGenerator, PaneManagerContextEditor.SaveLine(1626314), (int)managerInitialized);
            return content;
        }
    }
}
