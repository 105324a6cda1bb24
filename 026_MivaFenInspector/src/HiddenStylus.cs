/*
 * Parses three kinds of records that point to one another by offsets. FormTree reads a 32-bit
 * value and a 16-bit offset, then parses the ConnectionLayout found at that offset from a base
 * position the caller passes in. ConnectionLayout reads two 16-bit fields and a counted list of
 * 16-bit values, and ActivatorCollection reads a count and that many PartitionHelper records based
 * at its own start. All of them use the ViewCollection readers and its validity flag, which any
 * short read clears.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    internal class FormTree : ViewCollection
    {
        private OptionsSet pathCollection;
        private ushort outputHandle;
        private ConnectionLayout outputAvailable;

        internal FormTree()
        {
        }

        internal OptionsSet ExtractComponent
        {
            get { return pathCollection; }
            set { pathCollection = value; }
        }

        internal ushort FormatBitmap
        {
            get { return outputHandle; }
            set { outputHandle = value; }
        }

        internal ConnectionLayout FormatAspect
        {
            get { return outputAvailable; }
            set { outputAvailable = value; }
        }

        /// <summary>
        /// activeMessage is the base that the 16-bit offset is added to. The stream position is
        /// restored afterwards, so the next read continues right after this record's six bytes.
        /// </summary>
        internal static FormTree QuotePackage(Stream lineAvailable, int managerInitialized, long activeMessage)
        {
            FormTree dt = new FormTree();
            if (managerInitialized > 12)
            {
                dt.BatchBuild = (lineAvailable.Position + managerInitialized <= lineAvailable.Length) ? true : false;
            }

            // The 32-bit value becomes an OptionsSet through an int cast, with no check that it is
            // a defined member.
            dt.pathCollection = (OptionsSet)(int)ViewCollection.ReplaceTreeNode(lineAvailable, ref dt.uriToken);
            dt.outputHandle = ViewCollection.UpdateAddin(lineAvailable, ref dt.uriToken);
            long current = lineAvailable.Position;
            long seek = lineAvailable.Seek(activeMessage + dt.outputHandle, SeekOrigin.Begin);
            // Passing 12 skips ConnectionLayout's stream-length check, which applies only to sizes
            // above 12.
            dt.outputAvailable = ConnectionLayout.QuotePackage(lineAvailable, 12);
            lineAvailable.Position = current;
            return dt;
        }
    }

    internal class ConnectionLayout : ViewCollection
    {
        private ushort colorHandle;
        private ushort wrapperHandle;
        private ushort[] fontDisposed;

        internal ConnectionLayout()
        {
            // FreeNode stays 65535 until QuotePackage overwrites it, so a layout built without
            // parsing carries that value.
            wrapperHandle = UInt16.MaxValue;
        }

        internal ushort FindBookmark
        {
            get
            {
                return colorHandle;
            }

            set
            {
                colorHandle = value;
            }
        }

        internal ushort FreeNode
        {
            get
            {
                return wrapperHandle;
            }

            set
            {
                wrapperHandle = value;
            }
        }

        internal ushort[] HideDomain
        {
            get
            {
                return fontDisposed;
            }

            set
            {
                fontDisposed = value;
            }
        }

        internal static ConnectionLayout QuotePackage(Stream lineAvailable, int managerInitialized)
        {
            long cmd = lineAvailable.Position;
            ConnectionLayout dt = new ConnectionLayout();
            if (managerInitialized > 12)
            {
                dt.BatchBuild = (cmd + managerInitialized <= lineAvailable.Length) ? true : false;
            }

            dt.colorHandle = ViewCollection.UpdateAddin(lineAvailable, ref dt.uriToken);
            dt.wrapperHandle = ViewCollection.UpdateAddin(lineAvailable, ref dt.uriToken);
            // The count fixes the list length; for example, a count of 3 reads six more bytes.
            ushort count = ViewCollection.UpdateAddin(lineAvailable, ref dt.uriToken);
            dt.fontDisposed = new ushort[count];
            ViewCollection.ReplaceVector(lineAvailable, dt.fontDisposed, ref dt.uriToken);
            return dt;
        }
    }

    internal class ActivatorCollection : ViewCollection
    {
        private ushort keywordsCache;
        private PartitionHelper[] wrapperLength;

        internal ActivatorCollection()
        {
        }

        internal ushort HideTemplate
        {
            get
            {
                return keywordsCache;
            }

            set
            {
                keywordsCache = value;
            }
        }

        internal PartitionHelper[] ReduceDatabase
        {
            get
            {
                return wrapperLength;
            }

            set
            {
                wrapperLength = value;
            }
        }

        internal static ActivatorCollection QuotePackage(Stream lineAvailable, int managerInitialized)
        {
            long cmd = lineAvailable.Position;
            ActivatorCollection dt = new ActivatorCollection();
            if (managerInitialized > 12)
            {
                dt.BatchBuild = (cmd + managerInitialized <= lineAvailable.Length) ? true : false;
            }

            dt.keywordsCache = ViewCollection.UpdateAddin(lineAvailable, ref dt.uriToken);
            // A count of zero yields an empty array and reads nothing further.
            dt.wrapperLength = new PartitionHelper[dt.keywordsCache];
            for (int i = 0; i < dt.keywordsCache; i += 1)
            {
                // Every record receives cmd, the start of this block, as its base.
                dt.wrapperLength[i] = PartitionHelper.QuotePackage(lineAvailable, 12, cmd);
            }

            return dt;
        }
    }
}
