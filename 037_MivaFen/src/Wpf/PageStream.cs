/*
 * Reads a header of ushort fields from the current position. Three of them, plus a fourth that is
 * present only when the second field is at least 2, are offsets from the table start to optional
 * subtables. After the header, each nonzero offset is followed with a seek, and a MenuService, an
 * ActivityConverter, a second MenuService and a StoreStack are parsed in that order. The stream
 * therefore ends wherever the last subtable parse stopped. ShowDatabase combines lookups in the
 * two MenuService subtables into the flag constants declared here.
 */
using System.IO;

namespace MivaFen.Wpf
{
    internal class PageStream : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        /// <summary>
        /// Bit flags. ShowDatabase returns the literals 2, 4 and 8, which equal the first three
        /// constants.
        /// </summary>
        internal const int propStoreSet = 2;

        internal const int rootKeywords = 4;

        internal const int optionsCount = 8;

        internal const int optionsCache = 16;

        internal const int optionsMap = 32;

        internal const int valuesSet = 64;

        /// <summary>
        /// Equals 16 | 32 | 64.
        /// </summary>
        internal const int dataID = 112;

        private ushort logPosition;

        private ushort managerInitialized;

        /// <summary>
        /// First MenuService subtable, or null when its offset is 0. OrderDatabase reports whether
        /// it is present.
        /// </summary>
        private MenuService nextLock;

        private ActivityConverter currentUrl;

        private ushort managerHeader;

        /// <summary>
        /// Second MenuService subtable, or null. ShowDatabase consults it only for case 3.
        /// </summary>
        private MenuService colorInitialized;

        private StoreStack session;

        internal PageStream()
        {
            tag = 1195656518;
        }

        internal ushort TestToolbar
        {
            get
            {
                return logPosition;
            }
            set
            {
                logPosition = value;
            }
        }

        internal ushort SelectDrive
        {
            get
            {
                return managerInitialized;
            }
            set
            {
                managerInitialized = value;
            }
        }

        internal MenuService DeployAddin
        {
            get
            {
                return nextLock;
            }
            set
            {
                nextLock = value;
            }
        }

        internal ActivityConverter EditDialog
        {
            get
            {
                return currentUrl;
            }
            set
            {
                currentUrl = value;
            }
        }

        internal ushort ResolveVector
        {
            get
            {
                return managerHeader;
            }
            set
            {
                managerHeader = value;
            }
        }

        internal MenuService CleanDockingPane
        {
            get
            {
                return colorInitialized;
            }
            set
            {
                colorInitialized = value;
            }
        }

        internal StoreStack FindMenuItem
        {
            get
            {
                return session;
            }
            set
            {
                session = value;
            }
        }

        /// <summary>
        /// ShowDatabase dereferences nextLock without checking it, so that method needs this to be
        /// true.
        /// </summary>
        internal bool OrderDatabase => nextLock != null;

        internal static PageStream UncheckOutline(Stream logPosition, uint managerInitialized)
        {
            // Table start; every subtable offset below counts from here.
            long position = logPosition.Position;
            PageStream pageStream = new PageStream();
            if (managerInitialized > 0u)
            {
                pageStream.IsValid = position + managerInitialized <= logPosition.Length;
            }
            pageStream.logPosition = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref pageStream.isValid);
            pageStream.managerInitialized = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref pageStream.isValid);
            // Offsets of the first MenuService and the ActivityConverter. A value of 0 means the
            // subtable is absent.
            ushort position2 = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref pageStream.isValid);
            ushort position3 = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref pageStream.isValid);
            pageStream.managerHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref pageStream.isValid);
            // Offset of the second MenuService.
            ushort position4 = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref pageStream.isValid);
            ushort position5 = 0;
            // The extra offset is read only when the second header field is at least 2. Otherwise
            // the stream is not advanced, position5 stays 0 and no StoreStack is parsed.
            if (pageStream.managerInitialized >= 2)
            {
                position5 = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref pageStream.isValid);
            }
            if (position2 > 0)
            {
                // For example, a table at 500 with offset 12 seeks to 512.
                logPosition.Seek(position + position2, SeekOrigin.Begin);
                pageStream.nextLock = MenuService.UncheckOutline(logPosition);
            }
            if (position3 > 0)
            {
                logPosition.Seek(position + position3, SeekOrigin.Begin);
                // Assigns through the property, which has the same effect as setting the field
                // directly.
                pageStream.EditDialog = ActivityConverter.UncheckOutline(logPosition);
            }
            if (position4 > 0)
            {
                logPosition.Seek(position + position4, SeekOrigin.Begin);
                pageStream.colorInitialized = MenuService.UncheckOutline(logPosition);
            }
            if (position5 > 0)
            {
                logPosition.Seek(position + position5, SeekOrigin.Begin);
                pageStream.session = StoreStack.UncheckOutline(logPosition);
            }
            return pageStream;
        }

        /// <summary>
        /// A lookup result of 1 gives 2 and 2 gives 4. A result of 3 gives 8 with the second
        /// subtable's lookup placed in the upper bits; any other result gives 0.
        /// </summary>
        internal short ShowDatabase(int logPosition)
        {
            int num = nextLock.CloneActivator(logPosition);
            switch (num)
            {
                case 1:
                    return 2;
                case 2:
                    return 4;
                case 3:
                    // Reset so that a missing second subtable leaves the upper bits 0 and the
                    // result is exactly 8.
                    num = 0;
                    if (colorInitialized != null)
                    {
                        num = colorInitialized.CloneActivator(logPosition);
                    }
                    // For example, a second lookup of 5 gives 8 | (5 << 8) = 8 | 1280 = 1288.
                    return (short)(8 | (num << 8));
                default:
                    return 0;
            }
        }
    }
}
