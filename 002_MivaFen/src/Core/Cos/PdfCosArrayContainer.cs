using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfCosArrayContainer : PdfCosArray, IWritableObject
    {
        private long number;
        private long sequenceNumber;
        private long createNumber;
        private long originalObjectNumber;
        private long fileOffset;
        protected int processContextID;
        protected int setObjectNumberContextID;
        protected int saveContextID;
        internal PdfCosArrayContainer(List<PdfCosObject> items) : base(items)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
            get
            {
                return this.number;
            }
            // The setter ignores the value; the number is set through ObjectNumber or through the
            // assign methods.
            set
            {
            }
        }
        internal long ObjectNumber
        {
            get
            {
                return this.number;
            }
            set
            {
                this.number = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long SequenceNumber
        {
            get
            {
                return this.sequenceNumber;
            }
            internal set
            {
                this.sequenceNumber = value;
            }
        }
        internal long CreatedFlag
        {
            get
            {
                return this.createNumber;
            }
            set
            {
                this.createNumber = value;
            }
        }
        public long OriginalObjectNumber
        {
            get
            {
                return this.originalObjectNumber;
            }
            internal set
            {
                this.originalObjectNumber = value;
            }
        }
        public long FileOffset
        {
            get
            {
                return this.fileOffset;
            }
            internal set
            {
                this.fileOffset = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return this.AssignObjNum((saveContext as SaveContext), objectNumber);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            this.setObjectNumberContextID = (saveContext as SaveContext).Id;
            this.number = objectNumber;
            return (objectNumber = (objectNumber + 1));
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ProcessObject(object saveContext)
        {
            SaveContext saveContextObj = (saveContext as SaveContext);
            bool result = (this.processContextID != saveContextObj.Id);
            this.processContextID = saveContextObj.Id;
            return result;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            this.Save((saveContext as SaveContext), objectNumber);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            SaveContext saveContext = (saveContextObj as SaveContext);
            this.saveContextID = saveContext.Id;
            saveContext.Offsets[this.number] = saveContext.Stream.Position;
            ContentStreamWriter.WriteIntegers(saveContext.Stream, new long[] {
                    this.number});
            saveContext.Stream.Write(objBytes, 0, objBytes.Length);
            // The base writer is called here because this class's own Save override would
            // send the call back to WriteNoCheck.
            base.Save(saveContext, this.number);
            saveContext.Stream.Write(endObjBytes, 0, endObjBytes.Length);
        }
        /// <summary>
        /// Gives this array an object number once per save context and returns the next free
        /// number. In an incremental save an array that already has an original number keeps it and
        /// does not use up a new one, so the returned value stays unchanged.
        /// </summary>
        internal virtual long AssignObjNum(SaveContext saveContext, long objectNumber)
        {
            // A second call within the same save context leaves the number alone and returns the
            // input unchanged, so shared arrays are numbered once.
            if ((saveContext.Id != this.setObjectNumberContextID))
            {
                this.setObjectNumberContextID = saveContext.Id;
                if ((saveContext.Incremental == false))
                {
                    this.number = objectNumber;
                    objectNumber++;
                }
                else
                {
                    if ((this.createNumber == 0))
                    {
                        this.number = objectNumber;
                        objectNumber++;
                    }
                    else
                    {
                        this.number = this.createNumber;
                    }
                }
            }
            return objectNumber;
        }
        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            // An indirect array is written only when something in it changed, when the save is not
            // incremental, or when its object number differs from the one it was read with; the
            // context ID check then stops it being written twice in one save.
            if ((this.MayContainReferences 
                        || ((saveContext.Incremental == false) 
                        || (this.CreatedFlag != this.ObjectNumber))))
            {
                if ((saveContext.Id != this.saveContextID))
                {
                    this.WriteNoCheck(saveContext, objectNumber);
                }
            }
        }
    }
}
