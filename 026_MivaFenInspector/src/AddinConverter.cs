/*
 * Shared instance of a PaneCollection whose handler table maps each index to itself as a byte.
 */
using MivaFen;

namespace MivaFen.Inspector
{
    internal class AddinConverter : PaneCollection
    {
        internal AddinConverter() : base()
        {
            this.userDataID = ImageOptionsAspectDesigner.BuildDomain(648700);

            // Index 65 holds 65; past 255 the byte cast wraps, so index 256 would hold 0.
            for (int byteIndex = 0; byteIndex < this.handler.Length; byteIndex++)
            {
                this.handler[byteIndex] = (byte)byteIndex;
            }
        }
        private static AddinConverter instance = new AddinConverter();

        internal static AddinConverter Allocate
        {
            get { return AddinConverter.instance; }
        }
    }
}
