/*
 * Parses a header of five ushort values from a stream. Three of those values are offsets, counted
 * from where the header starts, that locate an ActivatorCollection, a Node and a PageInvoker, and
 * the reader seeks to each one in turn. QuotePackage does all the reading and passes the inherited
 * uriToken to every header read, so each read updates that same field.
 */
namespace MivaFen.Inspector
{
    internal class DockingPaneInfo : ViewCollection
    {
        private ushort lineAvailable;
        private ushort managerInitialized;
        /// <summary>
        /// Third header value. QuotePackage adds it to the header start to reach the
        /// ActivatorCollection block.
        /// </summary>
        private ushort addressInstance;
        /// <summary>
        /// Fourth header value. It is the offset from the header start to the Node block.
        /// </summary>
        private ushort optionsSet;
        /// <summary>
        /// Fifth header value. It is the offset from the header start to the PageInvoker block.
        /// </summary>
        private ushort namesHeader;
        private ActivatorCollection childNode;
        private Node queryList;
        private PageInvoker wrapperID;

        internal DockingPaneInfo()
        {
            dataLength = PaneManagerContextEditor.SaveLine( 1626354 );
        }

        internal ushort ReduceBitmap
        {
            get
            {
                return lineAvailable;
            }
            set
            {
                lineAvailable = value;
            }
        }

        internal ushort ReplaceConfig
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

        internal ushort DisableSolution
        {
            get
            {
                return addressInstance;
            }
            set
            {
                addressInstance = value;
            }
        }

        internal ushort DeleteCommand
        {
            get
            {
                return optionsSet;
            }
            set
            {
                optionsSet = value;
            }
        }

        internal ushort InsertStream
        {
            get
            {
                return namesHeader;
            }
            set
            {
                namesHeader = value;
            }
        }

        internal ActivatorCollection AttachProject
        {
            get
            {
                return childNode;
            }
            set
            {
                childNode = value;
            }
        }

        internal Node TestDirectory
        {
            get
            {
                return queryList;
            }
            set
            {
                queryList = value;
            }
        }

        internal PageInvoker LoadContext
        {
            get
            {
                return wrapperID;
            }
            set
            {
                wrapperID = value;
            }
        }

        /// <summary>
        /// Reads the five ushorts in a fixed order, so reordering any read shifts every later
        /// field. Because the offsets are ushort, each child block must begin within 65535 bytes of
        /// start. BatchBuild is set only when the size argument exceeds a SaveLine threshold. In
        /// that case start plus size is compared with the stream length: for start 100, size 50 and
        /// a 120-byte stream, 150 &gt; 120 gives 1. That 1 is then tested against another SaveLine
        /// value.
        /// </summary>
        internal static DockingPaneInfo QuotePackage(System.IO.Stream lineAvailable, uint managerInitialized, AssemblyService activeMessage)
        {
            long start = lineAvailable.Position;
            DockingPaneInfo result = new DockingPaneInfo();
            if (managerInitialized > (uint)PaneManagerContextEditor.SaveLine( 1626322 ))
                result.BatchBuild = ( start + (long)(ulong)managerInitialized > lineAvailable.Length ? 1 : 0 ) == PaneManagerContextEditor.SaveLine( 1626326 );
            result.lineAvailable = UpdateAddin( lineAvailable, ref result.uriToken );
            result.managerInitialized = UpdateAddin( lineAvailable, ref result.uriToken );
            result.addressInstance = UpdateAddin( lineAvailable, ref result.uriToken );
            result.optionsSet = UpdateAddin( lineAvailable, ref result.uriToken );
            result.namesHeader = UpdateAddin( lineAvailable, ref result.uriToken );
            // Each child is reached by seeking to start plus its stored offset, with the seek
            // origin taken from SaveLine. The (long)(ulong) widening keeps the sum in 64-bit
            // arithmetic.
            lineAvailable.Seek( start + (long)(ulong)result.addressInstance, (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine( 1626330 ) );
            result.childNode = ActivatorCollection.QuotePackage( lineAvailable, PaneManagerContextEditor.SaveLine( 1626334 ) );
            lineAvailable.Seek( start + (long)(ulong)result.optionsSet, (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine( 1626338 ) );
            // The Node parse is the only child parse that receives the AssemblyService argument.
            result.queryList = Node.QuotePackage( lineAvailable, PaneManagerContextEditor.SaveLine( 1626342 ), activeMessage );
            lineAvailable.Seek( start + (long)(ulong)result.namesHeader, (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine( 1626346 ) );
            // PageInvoker gets this object in its last argument and null in the one before.
            // ProjectDesigner passes them the other way round.
            result.wrapperID = PageInvoker.QuotePackage( lineAvailable, PaneManagerContextEditor.SaveLine( 1626350 ), null, result );
            return result;
        }
    }

}
