/*
 * Defines four record readers. Each has a static QuotePackage that first notes the stream's start
 * position. If the caller's size passes a SaveLine threshold, it then sets the inherited
 * BatchBuild flag from whether that size would run past the end of the stream. After that it reads
 * fields strictly in sequence, passing the inherited uriToken by reference on every read.
 * AspectInfo and SolutionAttribute are flat records of header values, and SolutionAttribute also
 * derives scaled ints from its raw fields using a divisor fixed at construction. ProcessFactory
 * reads a table whose length the caller supplies and keeps a rescaled copy of each entry.
 * ToolboxTable reads a counted list of EmulatorSet records and answers a query over them.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The record layout is defined only by the read sequence in QuotePackage. That sequence is two
    /// UpdateAddin values, one CheckPath value, two ReplaceTreeNode values, two UpdateAddin values,
    /// four skipped ReplaceTreeNode values, four ShowNetwork shorts, two UpdateAddin values and
    /// three ShowNetwork shorts.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AspectInfo : ViewCollection
    {
        private ushort lineAvailable;
        private ushort managerInitialized;
        private double lastUserData;
        private uint categoryInstance;
        private uint rootNames;
        private ushort sessionDisposed;
        private ushort generator;
        private double activeData;
        private double outputList;
        private short cancelHandle;
        private short nodeLength;
        private short addressPosition;
        private short captionCollection;
        private ushort rootName;
        private ushort captionLength;
        private short firstSyncObject;
        private short optionsInstance;
        private short syncObjectHeader;

        internal AspectInfo()
        {
            dataLength = PaneManagerContextEditor.SaveLine( 1626574 );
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

        internal double ClearDatabase
        {
            get
            {
                return lastUserData;
            }
            set
            {
                lastUserData = value;
            }
        }

        internal uint ClearOptions
        {
            get
            {
                return categoryInstance;
            }
            set
            {
                categoryInstance = value;
            }
        }

        internal uint SelectGroup
        {
            get
            {
                return rootNames;
            }
            set
            {
                rootNames = value;
            }
        }

        internal ushort UnregisterPane
        {
            get
            {
                return sessionDisposed;
            }
            set
            {
                sessionDisposed = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort CopyPane
        {
            get
            {
                return generator;
            }
            set
            {
                generator = value;
            }
        }

        internal double UncheckToolbar
        {
            get
            {
                return activeData;
            }
            set
            {
                activeData = value;
            }
        }

        internal double ViewMenu
        {
            get
            {
                return outputList;
            }
            set
            {
                outputList = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short QuoteServer
        {
            get
            {
                return cancelHandle;
            }
            set
            {
                cancelHandle = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short PrintDeployment
        {
            get
            {
                return nodeLength;
            }
            set
            {
                nodeLength = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short GenerateWindow
        {
            get
            {
                return addressPosition;
            }
            set
            {
                addressPosition = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short DetachTreeNode
        {
            get
            {
                return captionCollection;
            }
            set
            {
                captionCollection = value;
            }
        }

        internal ushort SplitContext
        {
            get
            {
                return rootName;
            }
            set
            {
                rootName = value;
            }
        }

        internal ushort HideClient
        {
            get
            {
                return captionLength;
            }
            set
            {
                captionLength = value;
            }
        }

        internal short AttachToolbox
        {
            get
            {
                return firstSyncObject;
            }
            set
            {
                firstSyncObject = value;
            }
        }

        internal short CleanCondition
        {
            get
            {
                return optionsInstance;
            }
            set
            {
                optionsInstance = value;
            }
        }

        internal short Unregister
        {
            get
            {
                return syncObjectHeader;
            }
            set
            {
                syncObjectHeader = value;
            }
        }

        /// <summary>
        /// Nothing here seeks, so each field lands correctly only if every earlier read consumed
        /// exactly its own width. Afterwards the stream is left just past the final short.
        /// </summary>
        internal static AspectInfo QuotePackage(System.IO.Stream lineAvailable, uint managerInitialized)
        {
            long start = lineAvailable.Position;
            AspectInfo result = new AspectInfo();
            // When the size argument does not exceed the SaveLine threshold, BatchBuild is not
            // assigned here and keeps whatever value it already had.
            if (managerInitialized > (uint)PaneManagerContextEditor.SaveLine( 1626566 ))
                result.BatchBuild = ( start + (long)(ulong)managerInitialized > lineAvailable.Length ? 1 : 0 ) == PaneManagerContextEditor.SaveLine( 1626570 );
            result.lineAvailable = UpdateAddin( lineAvailable, ref result.uriToken );
            result.managerInitialized = UpdateAddin( lineAvailable, ref result.uriToken );
            // CheckPath supplies the only floating-point field read from the stream.
            result.lastUserData = CheckPath( lineAvailable, ref result.uriToken );
            result.categoryInstance = ReplaceTreeNode( lineAvailable, ref result.uriToken );
            result.rootNames = ReplaceTreeNode( lineAvailable, ref result.uriToken );
            result.sessionDisposed = UpdateAddin( lineAvailable, ref result.uriToken );
            result.generator = UpdateAddin( lineAvailable, ref result.uriToken );
            // These four ReplaceTreeNode values are read and not stored. Reading them advances the
            // stream and uriToken past them, which keeps the following shorts aligned.
            ReplaceTreeNode( lineAvailable, ref result.uriToken );
            ReplaceTreeNode( lineAvailable, ref result.uriToken );
            ReplaceTreeNode( lineAvailable, ref result.uriToken );
            ReplaceTreeNode( lineAvailable, ref result.uriToken );
            // From here on, the signed fields come from ShowNetwork and the unsigned ones from
            // UpdateAddin. Swapping the two readers would misread the sign of values at or above
            // 32768.
            result.cancelHandle = ShowNetwork( lineAvailable, ref result.uriToken );
            result.nodeLength = ShowNetwork( lineAvailable, ref result.uriToken );
            result.addressPosition = ShowNetwork( lineAvailable, ref result.uriToken );
            result.captionCollection = ShowNetwork( lineAvailable, ref result.uriToken );
            result.rootName = UpdateAddin( lineAvailable, ref result.uriToken );
            result.captionLength = UpdateAddin( lineAvailable, ref result.uriToken );
            result.firstSyncObject = ShowNetwork( lineAvailable, ref result.uriToken );
            result.optionsInstance = ShowNetwork( lineAvailable, ref result.uriToken );
            result.syncObjectHeader = ShowNetwork( lineAvailable, ref result.uriToken );
            return result;
        }
    }

    /// <summary>
    /// A flat record whose constructor takes the divisor used by the scaled getters. The stream
    /// supplies the raw values, and the caller supplies the divisor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SolutionAttribute : ViewCollection
    {
        /// <summary>
        /// Holds the divisor, taken from the constructor argument, which QuotePackage fills from
        /// its activeMessage parameter. Every scaled getter divides by it, so it must be non-zero
        /// before any of them is read; C# int division by zero throws DivideByZeroException.
        /// </summary>
        private int generator;
        private ushort lineAvailable;
        private ushort managerInitialized;
        private short lineHeader;
        private short reasonPosition;
        private short firstManager;
        private ushort timerCount;
        private short syncObjectAvailable;
        private short lastCaption;
        private short rootNode;
        private short nextHandler;
        private short messageList;
        private short pathCount;
        private short childLog;
        private short urlPosition;
        private short cancelList;
        private short nextLine;
        private short previousFilter;
        private ushort parentOptions;

        internal SolutionAttribute(int lineAvailable)
        {
            dataLength = PaneManagerContextEditor.SaveLine( 1626614 );
            generator = lineAvailable;
        }

        internal ushort ReduceBitmap
        {
            get
            {
                return this.lineAvailable;
            }
            set
            {
                this.lineAvailable = value;
            }
        }

        internal ushort ReplaceConfig
        {
            get
            {
                return this.managerInitialized;
            }
            set
            {
                this.managerInitialized = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short HideOutline
        {
            get
            {
                return lineHeader;
            }
            set
            {
                lineHeader = value;
            }
        }

        /// <summary>
        /// Multiplies the raw short by a SaveLine factor and divides by generator, all in int.
        /// Multiplying first means precision is lost only at the final step, which truncates toward
        /// zero. For example, a product of 21 divided by 2 gives 10, and a product of -21 divided
        /// by 2 gives -10.
        /// </summary>
        internal int DeployGroup
        {
            get
            {
                return lineHeader * PaneManagerContextEditor.SaveLine( 1626578 ) / generator;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short ConnectTeltanex
        {
            get
            {
                return reasonPosition;
            }
            set
            {
                reasonPosition = value;
            }
        }

        /// <summary>
        /// Uses the same multiply-then-divide pattern as DeployGroup. Its factor comes from its own
        /// SaveLine call, so scaled getters need not share a factor.
        /// </summary>
        internal int SelectXmlFile
        {
            get
            {
                return reasonPosition * PaneManagerContextEditor.SaveLine( 1626582 ) / generator;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short EnableStub
        {
            get
            {
                return firstManager;
            }
            set
            {
                firstManager = value;
            }
        }

        internal int RegisterConnection
        {
            get
            {
                return firstManager * PaneManagerContextEditor.SaveLine( 1626586 ) / generator;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort EditMemory
        {
            get
            {
                return this.timerCount;
            }
            set
            {
                this.timerCount = value;
            }
        }

        /// <summary>
        /// timerCount is a ushort, so the raw operand here ranges from 0 to 65535. The short-based
        /// getters can start from a negative value.
        /// </summary>
        internal int TestPage
        {
            get
            {
                return timerCount * PaneManagerContextEditor.SaveLine( 1626590 ) / generator;
            }
        }

        internal short EnableBitmap
        {
            get
            {
                return syncObjectAvailable;
            }
            set
            {
                syncObjectAvailable = value;
            }
        }

        internal int NavigateAssistant
        {
            get
            {
                // The short is promoted to int before the multiplication. A product that fits int
                // therefore cannot overflow short arithmetic.
                return syncObjectAvailable * PaneManagerContextEditor.SaveLine( 1626594 ) / generator;
            }
        }

        internal short DeployVector
        {
            get
            {
                return lastCaption;
            }
            set
            {
                lastCaption = value;
            }
        }

        internal int NavigateNode
        {
            get
            {
                return lastCaption * PaneManagerContextEditor.SaveLine( 1626598 ) / generator;
            }
        }

        internal short SelectPackage
        {
            get
            {
                return rootNode;
            }
            set
            {
                rootNode = value;
            }
        }

        /// <summary>
        /// This is the last scaled getter. The fields read after rootNode have only raw accessors.
        /// </summary>
        internal int CloseWindow
        {
            get
            {
                return rootNode * PaneManagerContextEditor.SaveLine( 1626602 ) / generator;
            }
        }

        internal short UncheckBitmap
        {
            get
            {
                return nextHandler;
            }
            set
            {
                nextHandler = value;
            }
        }

        internal short DisconnectPackage
        {
            get
            {
                return messageList;
            }
            set
            {
                messageList = value;
            }
        }

        internal short SaveBuilder
        {
            get
            {
                return pathCount;
            }
            set
            {
                pathCount = value;
            }
        }

        internal short ResolveMenuItem
        {
            get
            {
                return childLog;
            }
            set
            {
                childLog = value;
            }
        }

        internal short CloneSelection
        {
            get
            {
                return urlPosition;
            }
            set
            {
                urlPosition = value;
            }
        }

        internal short TestControl
        {
            get
            {
                return cancelList;
            }
            set
            {
                cancelList = value;
            }
        }

        internal short IncreaseXmlFile
        {
            get
            {
                return nextLine;
            }
            set
            {
                nextLine = value;
            }
        }

        internal short FreeDevice
        {
            get
            {
                return previousFilter;
            }
            set
            {
                previousFilter = value;
            }
        }

        internal ushort PublishEditor
        {
            get
            {
                return parentOptions;
            }
            set
            {
                parentOptions = value;
            }
        }

        /// <summary>
        /// Reads two ushorts, three shorts, one ushort, eleven shorts and a final ushort, in that
        /// order. activeMessage does not come from the stream; it only becomes the divisor for the
        /// scaled getters.
        /// </summary>
        internal static SolutionAttribute QuotePackage(System.IO.Stream lineAvailable, uint managerInitialized, int activeMessage)
        {
            long start = lineAvailable.Position;
            SolutionAttribute result = new SolutionAttribute( activeMessage );
            if (managerInitialized > (uint)PaneManagerContextEditor.SaveLine( 1626606 ))
                result.BatchBuild = ( start + managerInitialized > lineAvailable.Length ? 1 : 0 ) == PaneManagerContextEditor.SaveLine( 1626610 );
            result.lineAvailable = UpdateAddin( lineAvailable, ref result.uriToken );
            result.managerInitialized = UpdateAddin( lineAvailable, ref result.uriToken );
            result.lineHeader = ShowNetwork( lineAvailable, ref result.uriToken );
            result.reasonPosition = ShowNetwork( lineAvailable, ref result.uriToken );
            result.firstManager = ShowNetwork( lineAvailable, ref result.uriToken );
            result.timerCount = UpdateAddin( lineAvailable, ref result.uriToken );
            result.syncObjectAvailable = ShowNetwork( lineAvailable, ref result.uriToken );
            result.lastCaption = ShowNetwork( lineAvailable, ref result.uriToken );
            result.rootNode = ShowNetwork( lineAvailable, ref result.uriToken );
            result.nextHandler = ShowNetwork( lineAvailable, ref result.uriToken );
            result.messageList = ShowNetwork( lineAvailable, ref result.uriToken );
            result.pathCount = ShowNetwork( lineAvailable, ref result.uriToken );
            result.childLog = ShowNetwork( lineAvailable, ref result.uriToken );
            result.urlPosition = ShowNetwork( lineAvailable, ref result.uriToken );
            result.cancelList = ShowNetwork( lineAvailable, ref result.uriToken );
            result.nextLine = ShowNetwork( lineAvailable, ref result.uriToken );
            result.previousFilter = ShowNetwork( lineAvailable, ref result.uriToken );
            result.parentOptions = UpdateAddin( lineAvailable, ref result.uriToken );
            return result;
        }
    }

    /// <summary>
    /// Reads a table of entries whose count comes from the caller, not from the stream. For each
    /// entry it keeps the raw ushort and a rescaled copy.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ProcessFactory : ViewCollection
    {
        /// <summary>
        /// Holds the rescaled values, stored at the same index as their raw source in
        /// activeCaption.
        /// </summary>
        private ushort[] nodeHandle;
        /// <summary>
        /// Holds the raw ushort read for each entry.
        /// </summary>
        private ushort[] activeCaption;

        internal ProcessFactory()
        {
            dataLength = PaneManagerContextEditor.SaveLine( 1626650 );
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort[] EnableContext
        {
            get
            {
                return nodeHandle;
            }
            set
            {
                nodeHandle = value;
            }
        }

        internal ushort[] EditToolbox
        {
            get
            {
                return activeCaption;
            }
            set
            {
                activeCaption = value;
            }
        }

        /// <summary>
        /// activeMessage sets both array lengths and the loop limit. A negative activeMessage makes
        /// the array allocation throw OverflowException. lastPropStore is the divisor in each
        /// rescale.
        /// </summary>
        internal static ProcessFactory QuotePackage(Stream lineAvailable, uint managerInitialized, int activeMessage, int lastPropStore)
        {
            long start = lineAvailable.Position;
            ProcessFactory result = new ProcessFactory();
            if (managerInitialized > (uint)PaneManagerContextEditor.SaveLine( 1626618 ))
                result.BatchBuild = ( start + managerInitialized > lineAvailable.Length ? 1 : 0 ) == PaneManagerContextEditor.SaveLine( 1626622 );
            result.nodeHandle = new ushort[activeMessage];
            result.activeCaption = new ushort[activeMessage];
            // The loop start and step come from SaveLine. Each pass reads one entry.
            for (int i = PaneManagerContextEditor.SaveLine( 1626626 ); i < activeMessage; i += PaneManagerContextEditor.SaveLine( 1626646 ))
            {
                result.activeCaption[i] = UpdateAddin( lineAvailable, ref result.uriToken );
                // The rescale multiplies the raw value by one AttachDrive constant, divides by
                // lastPropStore and adds a second AttachDrive constant. The whole result is cast
                // to ushort, so it must stay within 0 to 65535 to be stored as computed.
                result.nodeHandle[i] = (ushort)(result.activeCaption[i] * PaneManagerContextEditor.AttachDrive( 1626630 ) / lastPropStore + PaneManagerContextEditor.AttachDrive( 1626638 ));
                // Each entry ends with a short that is read only to move past it. Without this
                // read, the next raw value would be taken from the wrong offset.
                ShowNetwork( lineAvailable, ref result.uriToken );
            }
            return result;
        }
    }

    /// <summary>
    /// Reads a leading ushort, then a ushort count and that many EmulatorSet records back to back.
    /// </summary>
    internal class ToolboxTable : ViewCollection
    {
        private ushort cancelSet;
        private EmulatorSet[] sessionInitialized;

        internal ToolboxTable()
        {
            dataLength = PaneManagerContextEditor.SaveLine( 1626694 );
        }

        /// <summary>
        /// Read-only, and filled only by QuotePackage. It stays null on an instance created by the
        /// constructor alone.
        /// </summary>
        internal EmulatorSet[] ResolveConfig
        {
            get
            {
                return sessionInitialized;
            }
        }

        /// <summary>
        /// Scans the entries in order and returns the first SaveLine-derived result as soon as one
        /// entry has BuildMethod set. If none does, it returns the second SaveLine-derived result
        /// after the loop. The array must have been filled by QuotePackage first.
        /// </summary>
        internal bool DisableImage
        {
            get
            {
                for (int a = PaneManagerContextEditor.SaveLine( 1626654 ); a < sessionInitialized.Length; a += PaneManagerContextEditor.SaveLine( 1626662 ))
                {
                    if (sessionInitialized[a].BuildMethod)
                        return PaneManagerContextEditor.SaveLine( 1626658 )!=0;
                }
                return PaneManagerContextEditor.SaveLine( 1626666 )!=0;
            }
        }

        /// <summary>
        /// Reads no instance state. The answer depends only on SaveLine.
        /// </summary>
        internal bool OpenPartition
        {
            get
            {
                return PaneManagerContextEditor.SaveLine( 1626670 )!=0;
            }
        }

        /// <summary>
        /// Each EmulatorSet is parsed from wherever the previous one stopped, with a fixed SaveLine
        /// size and the caller's activeMessage passed through. A count of 0 allocates an empty
        /// array, and a count can be at most 65535.
        /// </summary>
        internal static ToolboxTable QuotePackage(System.IO.Stream lineAvailable, uint managerInitialized, ushort activeMessage)
        {
            long start = lineAvailable.Position;
            ToolboxTable result = new ToolboxTable();
            if (managerInitialized > (uint)PaneManagerContextEditor.SaveLine( 1626674 ))
                result.BatchBuild = ( start + managerInitialized > lineAvailable.Length ? 1 : 0 ) == PaneManagerContextEditor.SaveLine( 1626678 );
            result.cancelSet = UpdateAddin( lineAvailable, ref result.uriToken );
            // The count is read from the stream. Unlike ProcessFactory, this table's length is not
            // supplied by the caller.
            ushort count = UpdateAddin( lineAvailable, ref result.uriToken );
            result.sessionInitialized = new EmulatorSet[(int)count];
            for (int i = PaneManagerContextEditor.SaveLine( 1626682 ); i < count; i += PaneManagerContextEditor.SaveLine( 1626690 ))
                result.sessionInitialized[i] = EmulatorSet.QuotePackage( lineAvailable, (uint)PaneManagerContextEditor.SaveLine( 1626686 ), activeMessage );
            return result;
        }
    }
}
