/*
 * Parses a table with the same five-value header and the same script, feature and lookup lists as
 * DatabaseLoader, but keeps only the parsed structures and gathers no per-feature lookup lists.
 * BuildComponent reads the header in order, then seeks from the table start to each list in turn
 * and parses it. The lookup list parser receives this object as its fourth argument, where
 * DatabaseLoader passes null.
 */
namespace MivaFen.Xamarin.Mac
{
    using System.IO;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;

    internal class MenuItemCollection : OtfTable
    {
        private ushort addressInstance;
        private ushort queryHeader;
        private ushort nextMessage;
        private ushort logID;
        private ushort lastWrapper;
        private VectorContext idCollection;
        private DockingPaneTree userDataSet;
        private DatabaseEditor nodeAvailable;

        internal MenuItemCollection()
        {
            // Same tag value as DatabaseLoader, so the tag alone does not tell the two apart.
            this.tag = 0x47535542; // 'GSUB' characters
        }

        internal ushort SearchPane
        {
            get { return this.addressInstance; }
            set { this.addressInstance = value; }
        }

        internal ushort ExtractOptions
        {
            get { return this.queryHeader; }
            set { this.queryHeader = value; }
        }

        internal ushort IncreaseMethod
        {
            get { return this.nextMessage; }
            set { this.nextMessage = value; }
        }

        internal ushort InsertStream
        {
            get { return this.logID; }
            set { this.logID = value; }
        }

        internal ushort BatchBuildBookmark
        {
            get { return this.lastWrapper; }
            set { this.lastWrapper = value; }
        }

        internal VectorContext ExitEditor
        {
            get { return this.idCollection; }
            set { this.idCollection = value; }
        }

        internal DockingPaneTree SplitReference
        {
            get { return this.userDataSet; }
            set { this.userDataSet = value; }
        }

        internal DatabaseEditor ReduceForm
        {
            get { return this.nodeAvailable; }
            set { this.nodeAvailable = value; }
        }

        internal static MenuItemCollection BuildComponent(Stream addressInstance, uint queryHeader, PdfTrueTypeFontFeatures currentCategory)
        {
            // The list offsets in the header are relative to this position, which is why it is
            // taken before the header is read.
            long baseOffset = addressInstance.Position; // table start position
            MenuItemCollection positioningTable = new MenuItemCollection();
            if (queryHeader > 0)
            {
                positioningTable.IsValid = baseOffset + queryHeader <= addressInstance.Length;
            }

            // The call order fixes the layout: two version values, then the script, feature and
            // lookup list offsets stored in nextMessage, logID and lastWrapper.
            positioningTable.addressInstance = BuildStream(addressInstance, ref positioningTable.isValid);
            positioningTable.queryHeader = BuildStream(addressInstance, ref positioningTable.isValid);
            positioningTable.nextMessage = BuildStream(addressInstance, ref positioningTable.isValid);
            positioningTable.logID = BuildStream(addressInstance, ref positioningTable.isValid);
            positioningTable.lastWrapper = BuildStream(addressInstance, ref positioningTable.isValid);

            // Script list
            addressInstance.Seek(baseOffset + positioningTable.nextMessage, SeekOrigin.Begin);
            positioningTable.idCollection = VectorContext.BuildComponent(addressInstance, 0);

            // Feature list
            long offsetFeatureList = addressInstance.Seek(baseOffset + positioningTable.logID, SeekOrigin.Begin);
            // Each seek is absolute from baseOffset, so the lists do not depend on each other's
            // end positions. The feature list parser gets the caller's feature options, as in
            // DatabaseLoader.
            positioningTable.userDataSet = DockingPaneTree.BuildComponent(addressInstance, 0, currentCategory);

            // Lookup list
            long offset = addressInstance.Seek(baseOffset + positioningTable.lastWrapper, SeekOrigin.Begin);
            positioningTable.nodeAvailable = DatabaseEditor.BuildComponent(addressInstance, 0, null, positioningTable);

            // The stream is left wherever the lookup list parser stopped, not at the end of the
            // table.
            return positioningTable;
        }
    }
}
