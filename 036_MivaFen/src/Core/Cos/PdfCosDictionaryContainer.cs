using System;
using System.Collections.Generic;
using System.Diagnostics;
using MivaFen;
using MivaFen.Core;
using MivaFen.Win;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents Cos dictionary container object.
    /// </summary>
    public class PdfCosDictionaryContainer : PdfCosDictionary, ServerTree
    {
        private long objectNumber;
        private long sequenceNumber;
        private long generateObjectNumber;
        /// <summary>
        /// Holds the file offset exposed through FileOffset.
        /// </summary>
        private long referencesCount;
        private long originalObjectNumber;

        /// <summary>
        /// Process context id.
        /// </summary>
        protected int processContextID;

        /// <summary>
        /// Object numbering context id.
        /// </summary>
        protected int setObjectNumberContextID;

        /// <summary>
        /// Save context id.
        /// </summary>
        protected int saveContextID;

        /// <summary>
        /// Initialize an instance of the PdfCosDictionaryContainer class.
        /// </summary>
        public PdfCosDictionaryContainer()
            : base()
        {
            generateObjectNumber = 0;
            base.versionCache = PdfCosObjectType.Cos;
        }

        internal PdfCosDictionaryContainer(Dictionary<PdfCosName, PdfCosObject> dictionary)
            : base(dictionary)
        {
            generateObjectNumber = 0;
            base.versionCache = PdfCosObjectType.Cos;
        }

        internal PdfCosDictionaryContainer(params PdfCosObject[] values)
            : base(values)
        {
            generateObjectNumber = 0;
            base.versionCache = PdfCosObjectType.Cos;
        }

        /// <summary>
        /// Initialize an instance of the PdfCosDictionaryContainer class from the passed dictionary.
        /// </summary>
        /// <param name="dictionary">Cos dictionary to copy from.</param>
        public PdfCosDictionaryContainer(PdfCosDictionary dictionary) : base()
        {
            generateObjectNumber = 0;
            base.versionCache = PdfCosObjectType.Cos;
            // Entries are copied one by one from the source dictionary.
            foreach (string key in dictionary.Keys)
            {
                this[key] = dictionary[key];
            }
            // Cleared after the copy.
            QuoteDeployment = false;
        }

        /// <summary>
        /// Gets the assigned container object number.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public long Number
        {
            get
            {
                return objectNumber;
            }
            // Assignments are ignored. The number is set through DisableSelection or the numbering
            // methods.
            set
            {
            }
        }

        /// <summary>
        /// FOR INTERNAL USE ONLY.. Gets or sets the container object number.
        /// </summary>
        internal long DisableSelection
        {
            get
            {
                return objectNumber;
            }
            set
            {
                objectNumber = value;
            }
        }

        /// <summary>
        /// For internal use. Determines the object sequence number in PDF file.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public long SequenceNumber
        {
            get
            {
                return sequenceNumber;
            }
            internal set
            {
                sequenceNumber = value;
            }
        }

        /// <summary>
        /// FOR INTERNAL USE ONLY. Gets or sets the generated object number.
        /// </summary>
        internal long GenerateDialog
        {
            get
            {
                return generateObjectNumber;
            }
            set
            {
                generateObjectNumber = value;
            }
        }

        /// <summary>
        /// FOR INTERNAL USE ONLY. Gets or sets the container original object number.
        /// </summary>
        public long OriginalObjectNumber
        {
            get
            {
                return originalObjectNumber;
            }
            internal set
            {
                originalObjectNumber = value;
            }
        }

        /// <summary>
        /// For internal use. Determines the object offset in PDF file.
        /// </summary>
        public long FileOffset
        {
            get
            {
                return referencesCount;
            }
            internal set
            {
                referencesCount = value;
            }
        }

        /// <summary>
        /// Removes all entries.
        /// </summary>
        internal override void SelectToolbar()
        {
            EnableDevice.Clear();
        }

        /// <summary>
        /// Assigns a number at most once per save context and returns the next free number.
        /// Example: with nextObjectNumber 5 and DisconnectFile false, the object gets 5 and 6 is
        /// returned, and a second call in the same context returns 5 unchanged. With DisconnectFile
        /// true and a generated number of 12, the object gets 12 and 5 is returned.
        /// </summary>
        internal virtual long SortBookmark(MenuItemContext saveContext, long nextObjectNumber)
        {
            if (saveContext.SelectDisk != setObjectNumberContextID)
            {
                setObjectNumberContextID = saveContext.SelectDisk;
                if (!saveContext.DisconnectFile)
                {
                    objectNumber = nextObjectNumber;
                    nextObjectNumber++;
                }
                else if (generateObjectNumber == 0)
                {
                    objectNumber = nextObjectNumber;
                    nextObjectNumber++;
                }
                else
                {
                    objectNumber = generateObjectNumber;
                }
            }
            return nextObjectNumber;
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="saveContext">For internal use.</param>
        /// <returns>For internal use.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool ProcessObject(object saveContext)
        {
            MenuItemContext context = saveContext as MenuItemContext;
            // Test and record in one step: true only on the first call for a given context id.
            bool mustProcess = (processContextID != context.SelectDisk);
            processContextID = context.SelectDisk;
            return mustProcess;
        }

        /// <summary>
        /// Reads the mark without changing it, unlike ProcessObject.
        /// </summary>
        internal bool ClearTemplate(int contextId)
        {
            return (processContextID == contextId);
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="saveContext">For internal use.</param>
        /// <param name="objectNumber">For internal use.</param>
        /// <returns>For internal use.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return SortBookmark((saveContext as MenuItemContext), objectNumber);
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="saveContext">For internal use.</param>
        /// <param name="objectNumber">For internal use.</param>
        /// <returns>For internal use.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            // Always assigns and consumes a number, even if one was already given in this context.
            // Example: 7 assigns 7 and returns 8.
            setObjectNumberContextID = (saveContext as MenuItemContext).SelectDisk;
            this.objectNumber = objectNumber;
            return ++objectNumber;
        }

        internal override void OrderTemplate(MenuItemContext saveContext, long objectNumber)
        {
            // Writes when QuoteDeployment is set, when DisconnectFile is off, or when the current
            // number differs from the generated one. Writing also happens at most once per save
            // context.
            if (QuoteDeployment || (!saveContext.DisconnectFile || (GenerateDialog != DisableSelection)))
            {
                if (saveContext.SelectDisk != saveContextID)
                {
                    WriteNoCheck(saveContext, objectNumber);
                }
            }
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="saveContext">For internal use.</param>
        /// <param name="objectNumber">For internal use.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            OrderTemplate(saveContext as MenuItemContext, objectNumber);
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="saveContextObj">For internal use.</param>
        /// <param name="objectNumber">For internal use.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            MenuItemContext context = saveContextObj as MenuItemContext;
            // Recorded before the body is written, so reaching this object again during the write
            // does not write it twice.
            saveContextID = context.SelectDisk;
            // The offset is stored under the object number before the header is written, so it
            // points at the start of the object.
            context.BatchBuildDatabase[this.objectNumber] = context.FindComponent.Position;
            DirectoryInvoker.OrderDockingPane(context.FindComponent, new long[] { this.objectNumber });
            context.FindComponent.Write(cancelList, 0, nextNames);
            // The dictionary body is written between the opening and closing marker bytes.
            base.OrderTemplate(context, this.objectNumber);
            context.FindComponent.Write(userData, 0, outputAvailable);
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="objectToMatch">For internal use.</param>
        /// <returns>For internal use.</returns>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // Only another container can match. After that check, the dictionary comparison
            // decides.
            if (!(objectToMatch is PdfCosDictionaryContainer))
            {
                return false;
            }
            return base.IsLogicalMatch(objectToMatch);
        }
    }
}
