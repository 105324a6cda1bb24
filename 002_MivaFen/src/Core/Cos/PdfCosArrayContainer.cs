using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfCosArrayContainer : PdfCosArray, IWritableObject
    {
        private long lastData;
        private long colorInitialized;
        private long nextVersion;
        private long childUri;
        private long wrapperToken;
        protected int processContextID;
        protected int setObjectNumberContextID;
        protected int saveContextID;
        internal PdfCosArrayContainer(List<PdfCosObject> categoryCollection) : base(categoryCollection)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
            get
            {
                return this.lastData;
            }
            // The setter ignores the value; the number is set through RemoveDomain or through the
            // assign methods.
            set
            {
            }
        }
        internal long RemoveDomain
        {
            get
            {
                return this.lastData;
            }
            set
            {
                this.lastData = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long SequenceNumber
        {
            get
            {
                return this.colorInitialized;
            }
            internal set
            {
                this.colorInitialized = value;
            }
        }
        internal long EnableProject
        {
            get
            {
                return this.nextVersion;
            }
            set
            {
                this.nextVersion = value;
            }
        }
        public long OriginalObjectNumber
        {
            get
            {
                return this.childUri;
            }
            internal set
            {
                this.childUri = value;
            }
        }
        public long FileOffset
        {
            get
            {
                return this.wrapperToken;
            }
            internal set
            {
                this.wrapperToken = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return this.CheckEditor((saveContext as SaveContext), objectNumber);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            this.setObjectNumberContextID = (saveContext as SaveContext).Id;
            this.lastData = objectNumber;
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
            saveContext.Offsets[this.lastData] = saveContext.Stream.Position;
            ContentStreamWriter.WriteIntegers(saveContext.Stream, new long[] {
                    this.lastData});
            saveContext.Stream.Write(objBytes, 0, objBytes.Length);
            // The base writer is called here because this class's own Save override would
            // send the call back to WriteNoCheck.
            base.Save(saveContext, this.lastData);
            saveContext.Stream.Write(endObjBytes, 0, endObjBytes.Length);
        }
        /// <summary>
        /// Gives this array an object number once per save context and returns the next free
        /// number. In an incremental save an array that already has an original number keeps it and
        /// does not use up a new one, so the returned value stays unchanged.
        /// </summary>
        internal virtual long CheckEditor(SaveContext saveContext, long lastData)
        {
            // A second call within the same save context leaves the number alone and returns the
            // input unchanged, so shared arrays are numbered once.
            if ((saveContext.Id != this.setObjectNumberContextID))
            {
                this.setObjectNumberContextID = saveContext.Id;
                if ((saveContext.Incremental == false))
                {
                    this.lastData = lastData;
                    lastData++;
                }
                else
                {
                    if ((this.nextVersion == 0))
                    {
                        this.lastData = lastData;
                        lastData++;
                    }
                    else
                    {
                        this.lastData = this.nextVersion;
                    }
                }
            }
            return lastData;
        }
        internal override void Save(SaveContext saveContext, long lastData)
        {
            // An indirect array is written only when something in it changed, when the save is not
            // incremental, or when its object number differs from the one it was read with; the
            // context ID check then stops it being written twice in one save.
            if ((this.MayContainReferences 
                        || ((saveContext.Incremental == false) 
                        || (this.EnableProject != this.RemoveDomain))))
            {
                if ((saveContext.Id != this.saveContextID))
                {
                    this.WriteNoCheck(saveContext, lastData);
                }
            }
        }
    }
}
