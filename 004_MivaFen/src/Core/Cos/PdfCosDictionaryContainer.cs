using System;
using System.ComponentModel;
using MivaFen.Xamarin.Android;


namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents an indirect dictionary object.
    /// </summary>
    public class PdfCosDictionaryContainer : PdfCosDictionary, StubScope
    {
        /// <summary>
        /// Object number of the current dictionary.
        /// </summary>
        private long objectNumber = 0;

        /// <summary>
        /// Generation number of the current dictionary.
        /// </summary>
        private long sequenceNumber = 0;

        /// <summary>
        /// Object number the dictionary already has in the existing file.
        /// </summary>
        private long existingObjectNumber;

        /// <summary>
        /// Original object number of the current dictionary.
        /// </summary>
        private long originalObjectNumber = 0;

        /// <summary>
        /// Represents file offset of the current dictionary.
        /// </summary>
        private long fileOffset;

        /// <summary>
        /// Specifies request ID at the moment when IPdfSpecialObject.ProcessObject was called.
        /// </summary>
        protected int processContextID = 0;

        /// <summary>
        /// Specifies request ID at the moment when IPdfSpecialObject.AssignObjectNumber was called.
        /// </summary>
        protected int setObjectNumberContextID = 0;

        /// <summary>
        /// Specifies request ID at the moment when IPdfSpecialObject.Write was called.
        /// </summary>
        protected int saveContextID = 0;

        /// <summary>
        /// Initializes a new instance of the PdfCosDictionaryContainer class.
        /// </summary>
        public PdfCosDictionaryContainer()
        {
            this.existingObjectNumber = 0L;
            // Setting containerID to Cos instead of Dictionary keeps the parent's IsModified from
            // searching this object recursively.
            this.containerID = PdfCosObjectType.Cos;
        }

        internal PdfCosDictionaryContainer(System.Collections.Generic.Dictionary<PdfCosName, PdfCosObject> entries)
            : base(entries)
        {
            this.existingObjectNumber = 0L;
            this.containerID = PdfCosObjectType.Cos;
        }

        internal PdfCosDictionaryContainer(params PdfCosObject[] keysAndValues)
            : base(keysAndValues)
        {
            this.existingObjectNumber = 0L;
            this.containerID = PdfCosObjectType.Cos;
        }

        /// <summary>
        /// Creates a new instance of PdfCosDictionaryContainer object with specified values.
        /// </summary>
        /// <param name="dictionary">Dictionary values.</param>
        public PdfCosDictionaryContainer(PdfCosDictionary dictionary)
        {
            this.existingObjectNumber = 0L;
            this.containerID = PdfCosObjectType.Cos;
            // Copies entries through the string indexer, so new keys are validated. Values are
            // shared, not duplicated.
            string[] keys = dictionary.Keys;
            foreach (string key in keys)
            {
                this[key] = dictionary[key];
            }

            // Cleared last because every indexer assignment above set modified.
            this.IsModified = false;
        }

        /// <summary>
        /// Gets the indirect object number.
        /// </summary>
        /// <value>The indirect object number.</value>
        /// <returns>The number of indirect object.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
            get
            {
                return objectNumber;
            }

            // Assignments here have no effect; ObjectNumber is the writable form.
            set
            {
            }
        }

        /// <summary>
        /// Internal handler for the indirect object number.
        /// </summary>
        internal long ObjectNumber
        {
            get
            {
                return this.objectNumber;
            }

            set
            {
                this.objectNumber = value;
            }
        }

        /// <summary>
        /// Gets the generation number of the specified <see cref="T:System.Object"/>.
        /// </summary>
        /// <value>The generation number.</value>
        /// <returns>Generation number of the specified <see cref="T:System.Object"/>.</returns>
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

        /// <summary>
        /// Internal handler for the object number in the existing file.
        /// </summary>
        internal long ExistingObjectNumber
        {
            get
            {
                return this.existingObjectNumber;
            }

            set
            {
                this.existingObjectNumber = value;
            }
        }

        /// <summary>
        /// Gets the original specified <see cref="T:System.Object"/> object number.
        /// </summary>
        /// <value>The original object number.</value>
        /// <returns>The original object number.</returns>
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

        /// <summary>
        /// Gets the file offset where the specified <see cref="T:System.Object"/> object was last written.
        /// </summary>
        /// <value>The file offset.</value>
        /// <returns>The file offset where the object was last saved. If object was not saved returns 0 or -1.</returns>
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

        internal override void FreeSelection()
        {
            // Entries may be shared with the dictionary this was cloned from, so clearing empties
            // that one as well.
            Items.Clear();
        }

        internal virtual long AssignNumber(CommandConverter saveContext, long objectNumber)
        {
            // Numbers are assigned once per NavigateRegistry value. Later calls in the same
            // context return the input unchanged.
            if (saveContext.NavigateRegistry != setObjectNumberContextID)
            {
                setObjectNumberContextID = saveContext.NavigateRegistry;
                // When OpenTreeNode is false, a new number is always taken. For example, passing
                // 10 assigns 10 and returns 11.
                if (!saveContext.OpenTreeNode)
                {
                    this.objectNumber = objectNumber;
                    objectNumber++;
                }
                else
                {
                    // When OpenTreeNode is true, an object with an existing number reuses it and
                    // consumes nothing. Existing 4 with input 10 assigns 4 and returns 10.
                    if (existingObjectNumber == 0L)
                    {
                        this.objectNumber = objectNumber;
                        objectNumber++;
                    }
                    else
                    {
                        this.objectNumber = existingObjectNumber;
                    }
                }
            }

            return objectNumber;
        }

        /// <summary>
        /// Handles PdfFeatureVisibility.ObjectsPre
        /// </summary>
        /// <param name="saveContext">Save context.</param>
        /// <returns>true if this handler changes some objects in the document, otherwise - false.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ProcessObject(object saveContext)
        {
            CommandConverter saveContextNoCheck = saveContext as CommandConverter;
            // True only on the first call for a given NavigateRegistry value. saveContext must be
            // a CommandConverter, or the dereference throws.
            bool result = processContextID != saveContextNoCheck.NavigateRegistry;
            processContextID = saveContextNoCheck.NavigateRegistry;
            return result;
        }

        /// <summary>
        /// Checks whether the object was already processed in the specified request.
        /// </summary>
        /// <param name="contextID">Request ID.</param>
        /// <returns>true if the object was processed in the request, otherwise - false.</returns>
        internal bool IsProcessed(int contextID)
        {
            return processContextID == contextID;
        }

        /// <summary>
        /// Gives the last chance to assign the object number
        /// </summary>
        /// <param name="saveContext">Save context.</param>
        /// <param name="objectNumber">First free object number available.</param>
        /// <returns>first available object number</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return AssignNumber(saveContext as CommandConverter, objectNumber);
        }

        /// <summary>
        /// Gives the last chance to assign the object number. Does not check object previous write context.
        /// </summary>
        /// <param name="saveContext">Save context.</param>
        /// <param name="objectNumber">First free object number available.</param>
        /// <returns>first available object number</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            // Always assigns, and records the context so a later AssignNumber in the same context
            // keeps this number. Input 7 assigns 7 and returns 8.
            setObjectNumberContextID = (saveContext as CommandConverter).NavigateRegistry;
            this.objectNumber = objectNumber;
            return objectNumber = objectNumber + 1L;
        }

        internal override void ResolveOutline(CommandConverter saveContext, long objectNumber)
        {
            // When OpenTreeNode is true, an unmodified object keeping its existing number is
            // skipped. In every other case it is written.
            if (IsModified || (!saveContext.OpenTreeNode || ExistingObjectNumber != ObjectNumber))
            {
                // Writes at most once per context.
                if (saveContext.NavigateRegistry != saveContextID)
                {
                    WriteNoCheck(saveContext, objectNumber);
                }
            }
        }

        /// <summary>
        /// Handles writing object acording to save context
        /// </summary>
        /// <param name="saveContext">Save context.</param>
        /// <param name="objectNumber">Fake object number.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            ResolveOutline(saveContext as CommandConverter, objectNumber);
        }

        /// <summary>
        /// Handles writing object without checking context request.
        /// </summary>
        /// <param name="saveContextObj">Save context.</param>
        /// <param name="objectNumber">Fake object number.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            CommandConverter saveContext = saveContextObj as CommandConverter;
            // The context is recorded before the body is written, so reaching this object again
            // during the same save does not write it twice.
            this.saveContextID = saveContext.NavigateRegistry;
            // The offset is recorded before anything is written, so the entry points at the first
            // byte of this object.
            saveContext.AttachDatabase[this.objectNumber] = saveContext.RemoveStream.Position;
            ActionDictionary.OrderMenuItem(saveContext.RemoveStream, this.objectNumber);
            saveContext.RemoveStream.Write(PdfCosObject.timerHeader, 0, PdfCosObject.propStoreEnabled);
            base.ResolveOutline(saveContext, this.objectNumber);
            saveContext.RemoveStream.Write(PdfCosObject.cancelLength, 0, PdfCosObject.urlDisposed);
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // Requires the other object to be a container too. A plain dictionary compared against
            // a container can still match through the base method, so the result depends on which
            // side is called.
            PdfCosDictionaryContainer indirectMatchAgainst = objectToMatch as PdfCosDictionaryContainer;
            if (indirectMatchAgainst == null)
            {
                return false;
            }

            return base.IsLogicalMatch(objectToMatch);
        }
    }
}
