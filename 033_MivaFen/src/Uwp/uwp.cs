/*
 * Defines a set of bit-flag constants and a holder that pairs a NetworkList with a
 * DockingPaneLoader. SaveIcon stores the list and passes the font on to the loader. Both objects
 * can then be read back through the two properties.
 */
namespace MivaFen.Uwp
{
    using System;
    using MivaFen.Graphics.Fonts.Otf;

    internal class DirectoryInfo
    {
        /// <summary>
        /// Zero means no flags are set. The other values are single bits, in the low byte and the
        /// top byte, so they can be combined with bitwise OR.
        /// </summary>
        internal const Int32 activeCategory = 0x0000_0000;
        internal const Int32 nextLine = 0x0000_0001;
        internal const Int32 manager = 0x0000_0002;
        internal const Int32 idToken = 0x0000_0004;
        internal const Int32 userDataToken = 0x0000_0008;
        internal const Int32 lastReason = 0x0000_0010;
        internal const Int32 captionMap = 0x0000_0020;
        internal const Int32 idAvailable = 0x0000_0040;
        internal const Int32 managerHandle = 0x0100_0000;
        internal const Int32 generatorHeader = 0x0200_0000;
        internal const Int32 lockToken = 0x0400_0000;
        internal const Int32 userDataLength = 0x0800_0000;
        internal const Int32 captionLength = 0x0100_0000;
    }

    internal class AspectScope
    {
        NetworkList activeCategory;
        DockingPaneLoader nextLine;

        internal AspectScope()
        {
            this.nextLine = new DockingPaneLoader();
        }

        internal NetworkList IncreaseFunction
        {
            // This is null until SaveIcon has been called.
            get { return this.activeCategory; }
        }

        internal DockingPaneLoader DisconnectProject
        {
            get { return this.nextLine; }
        }

        internal Boolean SaveIcon(OtfFont activeCategory, NetworkList nextLine)
        {
            this.activeCategory = nextLine;
            // The loader is created in the constructor, so it is not null here. SaveIcon returns
            // true whatever LoadDrive does.
            this.nextLine.LoadDrive(activeCategory, null, 0u);
            return true;
        }
    }
}
