/*
 * Wraps another COS object so it can be numbered and written as its own object during a save pass.
 * Each pass is identified by the stream's RegisterQueue value. Three int fields remember the pass
 * in which this wrapper was last numbered, last written and last offered for collection, which
 * makes each of those steps happen once per pass. The public members hidden from the editor take
 * the save context as object, cast it to TeltanexStream and route to the internal members.
 */
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class Partition
        : PdfCosObject, ResourceSet
    {
        #region fields

        /// <summary>
        /// The wrapped object; CloseBuilder writes it between two fixed byte sequences.
        /// </summary>
        private PdfCosObject userDataAvailable;

        /// <summary>
        /// Object number stored by the latest numbering step; CloseBuilder uses it as the OpenAddin
        /// key and passes it to the wrapped object.
        /// </summary>
        private long userDataInitialized;
        private long valuesAvailable;

        /// <summary>
        /// RegisterQueue values of the last pass that numbered, wrote and collected this wrapper,
        /// in field order; each starts at 0, so a stream whose RegisterQueue is 0 counts as already
        /// done for all three.
        /// </summary>
        private int colorHandle;
        private int timerDisposed;
        private int activePath;

        #endregion
        internal Partition(PdfCosObject userDataAvailable)
        {
            this.namesHeader = PdfCosObjectType.CosContainer;
            this.userDataAvailable = userDataAvailable;
        }

        #region properties
        internal PdfCosObject EnableTreeNode
        {
            get
            {
                return this.userDataAvailable;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number { get { return this.TestMemory; } set { } }

        internal long TestMemory
        {
            get
            {
                return this.userDataInitialized;
            }
            set
            {
                this.userDataInitialized = value;
            }
        }

        internal long GenerateRegistry
        {
            get
            {
                return this.valuesAvailable;
            }
            set
            {
                this.valuesAvailable = value;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Stores a number at most once per pass and returns the next free number. Example: in pass
        /// 5 with nothing assigned yet, passing 10 stores 10 and returns 11; a second call in pass
        /// 5 with 11 stores nothing and returns 11.
        /// </summary>
        internal long UncheckMenu(TeltanexStream userDataAvailable, long userDataInitialized)
        {
            if (userDataAvailable.RegisterQueue != this.colorHandle)
            {
                this.colorHandle = userDataAvailable.RegisterQueue;
                this.userDataInitialized = userDataInitialized;
                userDataInitialized++;
            }

            return userDataInitialized;
        }

        public bool ProcessObject(object saveContext)
        {
            TeltanexStream userDataAvailable = saveContext as TeltanexStream;
            // True only on the first call in a pass; the mark is updated either way.
            bool userDataInitialized = userDataAvailable.RegisterQueue != this.activePath;
            this.activePath = userDataAvailable.RegisterQueue;
            return userDataInitialized;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return this.UncheckMenu(saveContext as TeltanexStream, objectNumber);
        }

        /// <summary>
        /// Skips the per-pass check: it always stores objectNumber and returns it plus one. It
        /// still marks the pass as numbered, so a later UncheckMenu in the same pass keeps this
        /// number.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            TeltanexStream userDataAvailable = saveContext as TeltanexStream;
            this.colorHandle = userDataAvailable.RegisterQueue;
            this.userDataInitialized = objectNumber;
            return ++objectNumber;
        }

        /// <summary>
        /// Writes this wrapper once per pass using the stored number; the objectNumber argument is
        /// ignored, so numbering has to run earlier in the pass for the number to be current.
        /// </summary>
        internal override void CloseBuilder(TeltanexStream userDataAvailable, long userDataInitialized)
        {
            if (userDataAvailable.RegisterQueue != this.timerDisposed)
            {
                this.timerDisposed = userDataAvailable.RegisterQueue;

                // The position is recorded before anything is written, so it marks the start of
                // this object's output.
                userDataAvailable.OpenAddin[this.userDataInitialized] = userDataAvailable.ProcessBuilder.Position;
                ViewInfo.SortOutline(userDataAvailable.ProcessBuilder, new long[] { this.userDataInitialized });
                userDataAvailable.ProcessBuilder.Write(PdfCosObject.nodePosition, 0, PdfCosObject.nodeList);
                // The wrapped object receives this wrapper's number as its own.
                this.EnableTreeNode.CloseBuilder(userDataAvailable, this.userDataInitialized);
                userDataAvailable.ProcessBuilder.Write(PdfCosObject.lineSet, 0, PdfCosObject.syncObjectCount);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            this.CloseBuilder(saveContext as TeltanexStream, objectNumber);
        }

        /// <summary>
        /// Routes to the same CloseBuilder as Write, so the once-per-pass check applies here as
        /// well.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContext, long objectNumber)
        {
            this.CloseBuilder(saveContext as TeltanexStream, objectNumber);
        }
        #endregion
    }
}
