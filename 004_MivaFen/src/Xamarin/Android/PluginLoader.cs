/*
 * Reads a small header from the base class's stream at namePosition and fills the three properties
 * according to its first byte. When that byte is 1, AttachPartition is set to
 * DialogDesigner.rootContainer and SearchConnection is chosen from a value at header offset 3.
 * When it is 2, AttachPartition is set to DialogDesigner.versionCache and BatchBuildTreeNode
 * receives a copy of bytes read back from the stream. All parsing runs once in the constructor, so
 * the properties are final by the time construction returns.
 */
namespace MivaFen.Xamarin.Android
{
    internal sealed class PluginLoader :
        DialogScope
    {
    #region Fields
        private DialogDesigner containerCache;

        private IconDictionary cancelEnabled;

        private byte[] outputList;
    #endregion

        static PluginLoader()
        {
            // DialogScope.address is a static on the base class, so it is shared with every
            // DialogScope subclass, and ReferenceProvider assigns its own value there too.
            DialogScope.address = 1668246642;
        }

        internal PluginLoader(
            PackageManager versionCache,
            int rootContainer
            ) :
            base(versionCache, rootContainer)
        {
            // Parsing depends on childSession and namePosition, which the base constructor must
            // already have set up.
            this.DisposeIcon();
        }

    #region Properties
        internal DialogDesigner AttachPartition
        {
            get
            {
                return this.containerCache;
            }

            private set
            {
                this.containerCache = value;
            }
        }

        internal IconDictionary SearchConnection
        {
            get
            {
                return this.cancelEnabled;
            }

            private set
            {
                this.cancelEnabled = value;
            }
        }

        internal byte[] BatchBuildTreeNode
        {
            get
            {
                return this.outputList;
            }

            private set
            {
                this.outputList = value;
            }
        }
    #endregion

    #region Private Methods
        private void DisposeIcon()
        {
            // The buffer has 256 bytes, but only the first 11 are filled below, and only offsets 0
            // and 3 are examined.
            byte[] data = new byte[256];

            // Seeks back to the header start, so parsing does not depend on where the stream was
            // left.
            this.childSession.OrderTeltanex(this.namePosition);

            this.childSession.ConnectRegistry(data, 0, 11);

            // Any first byte other than 1 or 2 leaves all three properties null.
            switch (data[0])
            {
                case 0x01:
                    {
                        this.AttachPartition = DialogDesigner.rootContainer;

                        // For example, a value of 17 selects IconDictionary.rootContainer, while
                        // any unlisted value, including 19, falls to activeCancel.
                        switch (ViewList.EnableImage(data, 3))
                        {
                            case 16:
                                this.SearchConnection = IconDictionary.versionCache;
                                break;
                            case 17:
                                this.SearchConnection = IconDictionary.rootContainer;
                                break;
                            case 18:
                                this.SearchConnection = IconDictionary.containerCache;
                                break;
                            case 20:
                                this.SearchConnection = IconDictionary.cancelEnabled;
                                break;
                            default:
                                this.SearchConnection = IconDictionary.activeCancel;
                                break;
                        }
                    }

                    break;
                case 0x02:
                    {
                        int length;

                        this.AttachPartition = DialogDesigner.versionCache;
                        // The value at offset 3 serves as the byte count of the copy made below.
                        length = ViewList.EnableImage(data, 3);

                        this.BatchBuildTreeNode = new byte[length];

                        // The stream is repositioned to offset 3, which is where the length was
                        // read from, so the copied bytes begin with that length field itself.
                        this.childSession.OrderTeltanex(this.namePosition + 3);

                        this.childSession.ConnectRegistry(this.BatchBuildTreeNode, 0, length);
                    }

                    break;
            }
        }

    #endregion
    }
}
