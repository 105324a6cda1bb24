/*
 * Parses one record from a binary stream into two 16-bit values and a 32-bit value, then derives
 * an ActivityHelper from the two 16-bit values through ResolveView and stores it as Encoding.
 * QuotePackage is the only method that reads from the stream. It first flags a declared size that
 * runs past the end of the stream, then reads the three values in a fixed order with the shared
 * ViewCollection readers, then maps the pair to a helper. The other two 16-bit fields and the
 * integer dictionary are never filled by parsing; callers set them through AddWindow,
 * ConnectDockingPane and EnableAddin.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MivaFen.Inspector
{
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public class AssistantDesigner : ViewCollection
    {
        /// <summary>
        /// First value read by QuotePackage, exposed as EnableServer, and the first input to
        /// ResolveView.
        /// </summary>
        private ushort uriLength;
        /// <summary>
        /// Second 16-bit value read by QuotePackage, exposed as FormatCondition, and the second
        /// input to ResolveView.
        /// </summary>
        private ushort reasonToken;
        /// <summary>
        /// 32-bit value read third, exposed as DisposeOutline.
        /// </summary>
        private uint nextWindow;
        /// <summary>
        /// Never read from the stream; only AddWindow's setter writes it.
        /// </summary>
        private ushort lastQuery;
        /// <summary>
        /// Like lastQuery, it is written only through ConnectDockingPane.
        /// </summary>
        private ushort syncObjectID;

        /// <summary>
        /// Holds the helper that ResolveView picked for the record; it is hidden from the debugger
        /// view and exposed as Encoding.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private ActivityHelper nextMessage;
        /// <summary>
        /// Created empty in the constructor, so EnableAddin returns a non-null dictionary unless a
        /// caller assigns null; parsing adds no entries.
        /// </summary>
        private Dictionary<int, int> captionInitialized;

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public AssistantDesigner() 
        {
            this.captionInitialized = new Dictionary<int, int>();
        }

        /// <summary>
        /// Builds a record from the stream's current position, and managerInitialized is the size
        /// the caller declares for it. Every read advances the stream, so the caller must position
        /// it at the record start first.
        /// </summary>
        internal static AssistantDesigner QuotePackage(Stream lineAvailable, int managerInitialized)
        {
            // activeMessage is the record's start offset. It is captured before any read so that
            // the bound check uses the start and not a later position.
            long activeMessage = lineAvailable.Position;
            AssistantDesigner lastPropStore = new AssistantDesigner();

            // The bound check runs only when the declared size is above the threshold SaveLine
            // returns; otherwise BatchBuild keeps its inherited value.
            if (managerInitialized > PaneManagerContextEditor.SaveLine(1625838))
            { 
                // BatchBuild stores whether the test "start plus size runs past the stream length"
                // equals the SaveLine value. Example: start 100, size 50 and length 120 give 150 >
                // 120, so the left side is 1.
                lastPropStore.BatchBuild = ((activeMessage + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1625842); 
            }

            // The order matters: two 16-bit reads, then a 32-bit read. Each read passes uriToken
            // by ref, so the base readers can update it across the calls.
            lastPropStore.uriLength = ViewCollection.UpdateAddin(lineAvailable, ref lastPropStore.uriToken);
            lastPropStore.reasonToken = ViewCollection.UpdateAddin(lineAvailable, ref lastPropStore.uriToken);
            lastPropStore.nextWindow = ViewCollection.ReplaceTreeNode(lineAvailable, ref lastPropStore.uriToken);
            // Encoding is derived from both 16-bit values, so this line must stay after both
            // reads.
            lastPropStore.Encoding = AssistantDesigner.ResolveView(lastPropStore.uriLength, lastPropStore.reasonToken);
            
            return lastPropStore;
        }

        /// <summary>
        /// Maps an integer pair to an ActivityHelper by testing a fixed series of conditions in
        /// order. The first test that holds returns its own SaveLine-derived helper, and later
        /// tests are skipped.
        /// </summary>
        internal static ActivityHelper ResolveView(int lineAvailable, int managerInitialized)
        {
            // Each test has the form "first argument differs from a constant ? SaveLine value :
            // second argument equals another constant", and the branch is taken when the result is
            // nonzero. So when the first argument matches the constant, the second argument
            // decides.
            if ((lineAvailable != PaneManagerContextEditor.SaveLine(1625846) ? PaneManagerContextEditor.SaveLine(1625854) : (managerInitialized == PaneManagerContextEditor.SaveLine(1625850) ? 1 : 0)) != 0)
            {
                return (ActivityHelper)PaneManagerContextEditor.SaveLine(1625858);
            }
            else if ((lineAvailable != 0 ? PaneManagerContextEditor.SaveLine(1625866) : (managerInitialized == PaneManagerContextEditor.SaveLine(1625862) ? 1 : 0)) != 0)
            {
                return (ActivityHelper)PaneManagerContextEditor.SaveLine(1625870);
            }
            else if ((lineAvailable != PaneManagerContextEditor.SaveLine(1625874) ? PaneManagerContextEditor.SaveLine(1625882) : (managerInitialized == PaneManagerContextEditor.SaveLine(1625878) ? 1 : 0)) != 0)
            {
                return (ActivityHelper)PaneManagerContextEditor.SaveLine(1625886);
            }
            else if ((lineAvailable != PaneManagerContextEditor.SaveLine(1625890) ? PaneManagerContextEditor.SaveLine(1625898) : (managerInitialized == PaneManagerContextEditor.SaveLine(1625894) ? 1 : 0)) != 0)
            {
                return (ActivityHelper)PaneManagerContextEditor.SaveLine(1625902);
            }
            else if ((lineAvailable != PaneManagerContextEditor.SaveLine(1625906) ? PaneManagerContextEditor.SaveLine(1625914) : (managerInitialized == PaneManagerContextEditor.SaveLine(1625910) ? 1 : 0)) != 0)
            {
                return (ActivityHelper)PaneManagerContextEditor.SaveLine(1625918);
            }
            else if ((lineAvailable != PaneManagerContextEditor.SaveLine(1625922) ? PaneManagerContextEditor.SaveLine(1625930) : (managerInitialized == PaneManagerContextEditor.SaveLine(1625926) ? 1 : 0)) != 0)
            {
                return (ActivityHelper)PaneManagerContextEditor.SaveLine(1625934);
            }
            else if ((lineAvailable != PaneManagerContextEditor.SaveLine(1625938) ? PaneManagerContextEditor.SaveLine(1625946) : (managerInitialized == PaneManagerContextEditor.SaveLine(1625942) ? 1 : 0)) != 0)
            {
                return (ActivityHelper)PaneManagerContextEditor.SaveLine(1625950);
            }
            else if ((lineAvailable != PaneManagerContextEditor.SaveLine(1625954) ? PaneManagerContextEditor.SaveLine(1625962) : (managerInitialized == PaneManagerContextEditor.SaveLine(1625958) ? 1 : 0)) != 0)
            {
                return (ActivityHelper)PaneManagerContextEditor.SaveLine(1625966);
            }
            else if ((lineAvailable != PaneManagerContextEditor.SaveLine(1625970) ? PaneManagerContextEditor.SaveLine(1625978) : (managerInitialized == PaneManagerContextEditor.SaveLine(1625974) ? 1 : 0)) != 0)
            {
                return (ActivityHelper)PaneManagerContextEditor.SaveLine(1625982);
            }
            else if ((lineAvailable != PaneManagerContextEditor.SaveLine(1625986) ? PaneManagerContextEditor.SaveLine(1625994) : (managerInitialized == PaneManagerContextEditor.SaveLine(1625990) ? 1 : 0)) != 0)
            {
                return (ActivityHelper)PaneManagerContextEditor.SaveLine(1625998);
            }
            else if ((lineAvailable != PaneManagerContextEditor.SaveLine(1626002) ? PaneManagerContextEditor.SaveLine(1626010) : (managerInitialized == PaneManagerContextEditor.SaveLine(1626006) ? 1 : 0)) != 0)
            {
                return (ActivityHelper)PaneManagerContextEditor.SaveLine(1626014);
            }

            // Reached only when no test held; the fallback helper also comes from SaveLine.
            return (ActivityHelper)PaneManagerContextEditor.SaveLine(1626018);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public ushort EnableServer
        {
            get
            {
                return this.uriLength;
            }

            set
            {
                this.uriLength = value;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public ushort FormatCondition
        {
            get
            {
                return this.reasonToken;
            }

            set
            {
                this.reasonToken = value;
            }
        }

        internal uint DisposeOutline
        {
            get
            {
                return this.nextWindow;
            }

            set
            {
                this.nextWindow = value;
            }
        }

        internal ushort AddWindow
        {
            get
            {
                return this.lastQuery;
            }

            set
            {
                this.lastQuery = value;
            }
        }

        internal ushort ConnectDockingPane
        {
            get
            {
                return this.syncObjectID;
            }

            set
            {
                this.syncObjectID = value;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public ActivityHelper Encoding
        {
            get
            {
                return this.nextMessage;
            }
            set
            {
                this.nextMessage = value;
            }
        }

        /// <summary>
        /// The property has a public get and set, so a caller may replace the dictionary, including
        /// with null.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Dictionary<int, int> EnableAddin
        {
            get
            {
                return this.captionInitialized;
            }
            set
            {
                this.captionInitialized = value;
            }
        }
    }
}
