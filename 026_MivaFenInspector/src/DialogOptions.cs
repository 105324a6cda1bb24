/*
 * Defines the record that carries one captured render step, and two ways to follow a forward link
 * between records. A record is built in one of two ways: from a kind tag, which also loads a code
 * and four box values from PaneManagerContextEditor, or as a field-by-field copy of another
 * record. SymbolToken reads the link once and may get null. BitmapService waits until another
 * thread has set the link.
 */
using System.Windows.Forms;

using MivaFen.Graphics;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Mutable data record with public fields and no checks. MemorySite refills one instance for
    /// each step, so a receiver that wants to keep a step's values needs its own copy, for example
    /// through the copy constructor.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.DebuggerDisplay("{Command}")]
    public class DialogOptions
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RegistryTable activeMessage;
        /// <summary>
        /// Step payload, typed as object because handlers store different things here, from a
        /// single serializer or service to an object[] holding several arguments.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object lastPropStore;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ActionEventArgs childVariable;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SolutionOptions messageCollection;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double[] activeManager;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double addressAvailable;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ResourceEditor lockMap;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public FunctionEditor rootUri;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfBlendMode currentName;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RegistryLoader categoryEnabled;
        /// <summary>
        /// Step code: a SaveLine base value to which MemorySite handlers may add or OR further
        /// amounts.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public uint childAddress;
        /// <summary>
        /// Together with sessionEnabled, dataHeader and categorySet, this forms a box that
        /// MemorySite reads as top, left, bottom, right, in that order.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double logHeader;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double sessionEnabled;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double dataHeader;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double categorySet;
        /// <summary>
        /// Volatile so the loop in BitmapService.OrderPartition reads the field anew on each pass.
        /// Neither constructor sets it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public volatile DialogOptions nextWrapper;

        /// <summary>
        /// Sets only the kind tag, the code and the four box values. Every other field stays at its
        /// default of null or zero until a caller fills it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public DialogOptions(RegistryTable lineAvailable)
        {
            activeMessage = lineAvailable;

            childAddress = (uint)PaneManagerContextEditor.SaveLine(54509);
            logHeader = PaneManagerContextEditor.AttachDrive(54513);
            sessionEnabled = PaneManagerContextEditor.AttachDrive(54521);
            dataHeader = PaneManagerContextEditor.AttachDrive(54529);
            categorySet = PaneManagerContextEditor.AttachDrive(54537);
        }

        /// <summary>
        /// Copies every field except nextWrapper, so the copy starts unlinked. Assignments are
        /// direct, so both records share the same activeManager array and any other referenced
        /// objects.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public DialogOptions(DialogOptions lineAvailable)
        {
            activeMessage = lineAvailable.activeMessage;
            lastPropStore = lineAvailable.lastPropStore;
            childVariable = lineAvailable.childVariable;
            messageCollection = lineAvailable.messageCollection;
            activeManager = lineAvailable.activeManager;
            addressAvailable = lineAvailable.addressAvailable;
            lockMap = lineAvailable.lockMap;
            rootUri = lineAvailable.rootUri;
            currentName = lineAvailable.currentName;
            categoryEnabled = lineAvailable.categoryEnabled;
            childAddress = lineAvailable.childAddress;

            logHeader = lineAvailable.logHeader;
            sessionEnabled = lineAvailable.sessionEnabled;
            dataHeader = lineAvailable.dataHeader;
            categorySet = lineAvailable.categorySet;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class SymbolToken
        {
            public SymbolToken()
            {
            }

            /// <summary>
            /// Returns the current link without waiting. The result is null when no following
            /// record has been set.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual DialogOptions OrderPartition(DialogOptions lineAvailable)
            {
                return lineAvailable.nextWrapper;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class BitmapService : SymbolToken
        {
            public BitmapService()
            {
            }

            /// <summary>
            /// Spins without sleeping or yielding until the field is non-null. It returns only once
            /// another thread assigns nextWrapper, and never returns if that does not happen.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override DialogOptions OrderPartition(DialogOptions lineAvailable)
            {
                while (lineAvailable.nextWrapper == null)
                {
                }

                return lineAvailable.nextWrapper;
            }
        }
    }
}
