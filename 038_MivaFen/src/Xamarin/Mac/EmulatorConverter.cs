/*
 * Holds a PartitionEditor created at construction and a ProjectFactory stored by PrintDockingPane;
 * ExtractWindow stays null until that call.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class EmulatorConverter
    {
        private ProjectFactory addressInstance;
        private PartitionEditor queryHeader;

        internal EmulatorConverter()
        {
            this.queryHeader = new PartitionEditor();
        }

        internal ProjectFactory ExtractWindow { get { return this.addressInstance; } }

        internal PartitionEditor JoinPlugin { get { return this.queryHeader; } }

        internal bool PrintDockingPane(OtfFont addressInstance, ProjectFactory queryHeader)
        {
            // The ProjectFactory parameter is named queryHeader, so it goes into the
            // addressInstance field, while the font goes to the editor.
            this.addressInstance = queryHeader;
            this.queryHeader.DetachQueue(addressInstance, null, 0u);
            return true;
        }
    }
}
