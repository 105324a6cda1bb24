/*
 * Adds object-number bookkeeping to the dictionary so that it can be written as a numbered object
 * of its own. AssignNumber gives it a number once for each writer ProcessLine value and keeps
 * ExistingObjectNumber when PrintActivity is set and that number is non-zero. UpdateDisk writes
 * the object only when it is modified, PrintActivity is off, or its current number differs from
 * the existing one, and at most once per pass. WriteNoCheck records the stream position under the
 * object's number in DisconnectPlugin, then writes the number, fixed bytes, the entries and
 * closing bytes. Processing, numbering and writing each track their pass in a separate context id
 * field.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represent the dictionary object.
    /// </summary>
    public class PdfCosDictionaryContainer : PdfCosDictionary,
                                             MivaFen.Xamarin.Mac.ImageConverter
    {
        #region Constructors & Destructor
        public PdfCosDictionaryContainer()
        {
            this.existingObjectNumber = 0;
            this.firstLog = PdfCosObjectType.Cos;
        }
        internal PdfCosDictionaryContainer(Dictionary<PdfCosName, PdfCosObject> dictionary)
          : base(dictionary)
        {
            this.existingObjectNumber = 0;
            this.firstLog = PdfCosObjectType.Cos;
        }

        internal PdfCosDictionaryContainer(params PdfCosObject[] args)
            : base(args)
        {
            this.existingObjectNumber = 0;
            this.firstLog = PdfCosObjectType.Cos;
        }

        /// <summary>
        /// Entries go through the string indexer, so each new key is validated and resolved again,
        /// and the same value objects are stored without being copied. The flag is cleared
        /// afterwards so the copy starts unmodified, though nested objects keep their own flags.
        /// </summary>
        public PdfCosDictionaryContainer(PdfCosDictionary dictionary)
        {
            this.existingObjectNumber = 0;
            this.firstLog = PdfCosObjectType.Cos;

            foreach (string key in dictionary.Keys)
            {
                this[key] = dictionary[key];
            }

            this.IsModified = false;
        }
        #endregion

        #region Properties
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
            get { return this.objectNumber; }
            // The setter ignores its value, so CurrentObjectNumber is the way to change the
            // number.
            set { }
        }
        internal long CurrentObjectNumber
        {
            get { return this.objectNumber; }
            set { this.objectNumber = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long SequenceNumber
        {
            get { return this.sequenceNumber; }
            internal set { this.sequenceNumber = value; }
        }
        /// <summary>
        /// Zero means no existing number. ToString and AssignNumber then fall back to the current
        /// or the next number.
        /// </summary>
        internal long ExistingObjectNumber
        {
            get { return this.existingObjectNumber; }
            set { this.existingObjectNumber = value; }
        }
        /// <summary>
        /// Gets the number of the object at writer.
        /// </summary>
        public long OriginalObjectNumber
        {
            get { return this.originalObjectNumber; }
            internal set { this.originalObjectNumber = value; }
        }
        /// <summary>
        /// Gets the offset in the file of the object being written.
        /// </summary>
        public long FileOffset
        {
            get { return this.fileOffset; }
            internal set { this.fileOffset = value; }
        }

        #endregion

        #region Internal methods
        internal override void SortWindow()
        {
            // Clears the map, which also empties any other object built on the same map.
            base.Items.Clear();
        }

        internal virtual long AssignNumber(MivaFen.Xamarin.Mac.QueueInvoker writer, long nextNumber)
        {
            // Acts once per ProcessLine value, and a repeat call returns nextNumber unchanged.
            // With nextNumber 7 and PrintActivity off, the object takes 7 and 8 is returned. With
            // PrintActivity on and ExistingObjectNumber 3, it takes 3 and 7 is returned.
            if (writer.ProcessLine != this.setObjectNumberContextID)
            {
                this.setObjectNumberContextID = writer.ProcessLine;
                if (!writer.PrintActivity)
                {
                    this.objectNumber = nextNumber;
                    nextNumber++;
                }
                else
                {
                    if (this.existingObjectNumber == 0)
                    {
                        this.objectNumber = nextNumber;
                        nextNumber++;
                    }
                    else
                    {
                        this.objectNumber = this.existingObjectNumber;
                    }
                }
            }
            return nextNumber;
        }
        #endregion
        #region Public methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ProcessObject(object saveContext)
        {
            MivaFen.Xamarin.Mac.QueueInvoker writerContext = saveContext as MivaFen.Xamarin.Mac.QueueInvoker;
            // True on the first call for a given ProcessLine and false on later calls in the same
            // pass. The call also marks the object as processed.
            bool result = !(this.processContextID == writerContext.ProcessLine);
            this.processContextID = writerContext.ProcessLine;

            return result;
        }
        internal bool IsProcessedInContext(int contextId)
        {
            return this.processContextID == contextId;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return this.AssignNumber(saveContext as MivaFen.Xamarin.Mac.QueueInvoker, objectNumber);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            // Skips the once-per-pass check (5 in, number 5, 6 returned) but still records the
            // pass, so a later AssignNumber in the same pass leaves the number alone.
            this.setObjectNumberContextID = (saveContext as MivaFen.Xamarin.Mac.QueueInvoker).ProcessLine;
            this.objectNumber = objectNumber;
            return ++objectNumber;
        }

        internal override void UpdateDisk(MivaFen.Xamarin.Mac.QueueInvoker writer, long objectNumber)
        {
            // An unmodified object with PrintActivity on and matching existing and current numbers
            // is skipped. Any other object is written unless saveContextID shows it was already
            // written in this pass.
            if (this.IsModified || (!writer.PrintActivity
            || this.ExistingObjectNumber != this.CurrentObjectNumber))
            {
                if (writer.ProcessLine != this.saveContextID)
                {
                    this.WriteNoCheck(writer, objectNumber);
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            this.UpdateDisk(saveContext as MivaFen.Xamarin.Mac.QueueInvoker, objectNumber);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            MivaFen.Xamarin.Mac.QueueInvoker saveContext = saveContextObj as MivaFen.Xamarin.Mac.QueueInvoker;
            // Records the pass before writing, so later UpdateDisk calls in the same pass skip
            // this object.
            this.saveContextID = saveContext.ProcessLine;
            // The stream position before the object's bytes is stored under its number, and it is
            // taken before anything is written.
            saveContext.DisconnectPlugin[this.objectNumber] = saveContext.BuildActivity.Position;
            MivaFen.Xamarin.Mac.Resource.JoinPlugin(saveContext.BuildActivity, this.objectNumber);
            saveContext.BuildActivity.Write(PdfCosObject.childTimer, 0, PdfCosObject.nodeCache);
            // Passes this object's own number, not the objectNumber parameter, which this method
            // does not use.
            base.UpdateDisk(saveContext, this.objectNumber);
            saveContext.BuildActivity.Write(PdfCosObject.versionDisposed, 0, PdfCosObject.rootFont);
        }

        #endregion
        #region Private members

        private long objectNumber;
        private long sequenceNumber;
        private long existingObjectNumber;
        private long originalObjectNumber;
        private long fileOffset;
        #endregion
        #region Protected members

        /// <summary>
        /// Per-pass ids compared against the writer's ProcessLine. Each starts at 0, so a pass
        /// whose ProcessLine is 0 counts as already done for a new object.
        /// </summary>
        protected int processContextID;
        protected int setObjectNumberContextID;
        protected int saveContextID;

        #endregion

        #region Override method
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // Requires a container on the other side as well. A plain dictionary compared from its
            // own side still runs only the base check.
            if (!(objectToMatch is PdfCosDictionaryContainer))
            {
                return false;
            }

            return base.IsLogicalMatch(objectToMatch);
        }
        #endregion
    }
}
