/*
 * Parses a data stream into a header, an optional global colour table, a list of frames and a list
 * of extensions, then derives a repeat count from them. EnableNetwork creates an instance and
 * calls Read. Read gets the header, reads the colour table only when the header's logical screen
 * descriptor says one exists, and passes the rest of the stream to ReadBlocks. ReadBlocks must
 * finish before the repeat count is computed, because that step searches the Extensions list it
 * fills.
 */
namespace MivaFen.View.Wpf
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    internal class ConnectionLoader
    {
        private TeltanexSite header;
        private PaneType[] globalColorTable;
        private IList<ToolboxTable> frames;
        private IList<ViewSite> extensions;
        private ushort repeatCount;

        private ConnectionLoader()
        {
        }

        /// <summary>
        /// Gets the header block of the data stream.
        /// </summary>
        public TeltanexSite Header
        {
            get
            {
                return this.header;
            }

            private set
            {
                this.header = value;
            }
        }

        /// <summary>
        /// Gets or sets color lookup table in which color index values that are used in an image's data stream reference specific colours. This will be a sequence present only if there is a current global colour table.
        /// </summary>
        public PaneType[] GlobalColorTable
        {
            get
            {
                return this.globalColorTable;
            }

            set
            {
                this.globalColorTable = value;
            }
        }

        /// <summary>
        /// Gets or sets frames extracted from the data stream.
        /// </summary>
        public IList<ToolboxTable> Frames
        {
            get
            {
                return this.frames;
            }

            set
            {
                this.frames = value;
            }
        }

        /// <summary>
        /// Gets or sets an extensions extracted from the data stream.
        /// </summary>
        public IList<ViewSite> Extensions
        {
            get
            {
                return this.extensions;
            }

            set
            {
                this.extensions = value;
            }
        }

        public ushort RepeatCount
        {
            get
            {
                return this.repeatCount;
            }

            set
            {
                this.repeatCount = value;
            }
        }

        internal static ConnectionLoader EnableNetwork(Stream stream, bool skipData)
        {
            var image = new ConnectionLoader();
            image.Read(stream, skipData);

            return image;
        }

        private void Read(Stream stream, bool skipData)
        {
            this.Header = TeltanexSite.GenerateComponent(stream);

            // The table is read right after the header and before any block, and its size comes
            // from the same descriptor.
            if (this.Header.LogicalScreenDescriptor.HasGlobalColorTable)
            {
                this.GlobalColorTable = TemplateFactory.BatchBuild(stream, this.Header.LogicalScreenDescriptor.GlobalColorTableSize);
            }

            this.ReadBlocks(stream, skipData);

            // Only the first ClientTree that passes TemplateFactory.SortOutline is used; any later
            // matching ones are ignored.
            var extensionApplication = this.Extensions.OfType<ClientTree>().FirstOrDefault(TemplateFactory.SortOutline);

            if (extensionApplication != null)
            {
                this.RepeatCount = TemplateFactory.FindView(extensionApplication);
            }
            else
            {
                // With no such extension the count falls back to 1.
                this.RepeatCount = 1;
            }
        }

        /// <summary>
        /// Reads one block at a time until a DockingPaneEventArgs block arrives. The loop has no
        /// other exit, so a stream that ends first leaves through the exception
        /// ControlStack.UncheckAddin throws on a negative label.
        /// </summary>
        private void ReadBlocks(Stream stream, bool skipData)
        {
            var frames = new List<ToolboxTable>();
            var currentExtensions = new List<ViewSite>();
            var abandonedExtensions = new List<ViewSite>();

            while (true)
            {
                // The extensions gathered since the last reset are handed to the reader of this
                // block.
                ControlStack block = ControlStack.UncheckAddin(stream, currentExtensions, skipData);

                // A new list is started rather than clearing the old one, so the list this block
                // was given stays unchanged and those extensions are not offered to later blocks.
                if (block.TestPackage == StoreProvider.userDataInitialized)
                {
                    currentExtensions = new List<ViewSite>();
                }

                if (block is ToolboxTable)
                {
                    frames.Add((ToolboxTable)block);
                }
                else if (block is ViewSite)
                {
                    var extension = (ViewSite)block;

                    // userDataAvailable extensions wait for the next block, valuesAvailable ones
                    // are kept for the Extensions property, and any other kind is dropped.
                    switch (extension.TestPackage)
                    {
                        case StoreProvider.userDataAvailable:

                            currentExtensions.Add(extension);

                            break;

                        case StoreProvider.valuesAvailable:

                            abandonedExtensions.Add(extension);

                            break;
                    }
                }
                else if (block is DockingPaneEventArgs)
                {
                    break;
                }
            }

            // Both results are exposed as read-only wrappers over the lists built here.
            this.Frames = frames.AsReadOnly();
            this.Extensions = abandonedExtensions.AsReadOnly();
        }
    }
}
