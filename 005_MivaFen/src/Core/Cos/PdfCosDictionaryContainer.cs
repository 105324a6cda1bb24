/*
 * Turns a dictionary into an indirect PDF object that carries an object number, keeps the number
 * it had when parsed, and writes itself as a numbered object. During a save, ProcessObject, Deploy
 * or AssignObjectNumberNoCheck, and ExtractDockingPane each compare saveContext.ReplaceFile with a
 * stored context id, so within one save an object is counted, numbered and written at most once.
 * WriteNoCheck stores the stream position under the object's number in saveContext.DisableDrive.
 * It then writes the number, a header, the dictionary body and a trailer to
 * saveContext.BatchBuildTreeNode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Xamarin.iOS;
using MivaFen.Core;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents indirect PDF Dictionary Object.
    /// </summary>
    public class PdfCosDictionaryContainer : PdfCosDictionary, PartitionTable
    {
        #region Fields

        /// <summary>
        /// Number assigned for the current save, read through Number and FreeToolbar.
        /// </summary>
        private long number;
        private long sequenceNumber;
        /// <summary>
        /// Number the object carried when parsed, read through JoinView; 0 means none.
        /// </summary>
        private long parsedObjectNumber;
        private long originalObjectNumber;
        private long fileOffset;

        /// <summary>
        /// Context ids of the last ProcessObject call, number assignment and write, each compared
        /// with saveContext.ReplaceFile. All start at 0.
        /// </summary>
        protected int processContextID;
        protected int setObjectNumberContextID;
        protected int saveContextID;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates new instance of PdfCosDictionaryContainer object.
        /// </summary>
        public PdfCosDictionaryContainer()
            : base()
        {
            this.parsedObjectNumber = 0;
            queryPosition  = PdfCosObjectType.Cos;
        }

        /// <summary>
        /// Creates new instance of PdfCosDictionaryContainer object.
        /// </summary>
        internal PdfCosDictionaryContainer(Dictionary<PdfCosName, PdfCosObject> init)
            : base(init)
        {
            this.parsedObjectNumber = 0;
            queryPosition = PdfCosObjectType.Cos;
        }

        /// <summary>
        /// Creates new instance of PdfCosDictionaryContainer object.
        /// </summary>
        internal PdfCosDictionaryContainer(params PdfCosObject[] init)
            : base(init)
        {
            this.parsedObjectNumber = 0;
            queryPosition = PdfCosObjectType.Cos;
        }

        /// <summary>
        /// Creates new instance of PdfCosDictionaryContainer object with specified PdfCosDictionary as initializer.
        /// </summary>
        /// <param name="dictionary">Dictionary initializer.</param>
        public PdfCosDictionaryContainer(PdfCosDictionary dictionary)
        {
            this.parsedObjectNumber = 0;

            queryPosition  = PdfCosObjectType.Cos;

            // Entries are copied through the string indexer, so each key passes CheckKey; the
            // values are stored as the same objects, not copies.
            foreach (string key in dictionary.Keys)
            {
                this[key] = dictionary[key];
            }

            // Adding the entries marked this dictionary modified. This clears only its own flag,
            // so modified nested entries still make SplitCommand true.
            this.SplitCommand = false;
        }

        #endregion

        #region Public Properties

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public long Number
        {
            get
            {
                return number;
            }
            set
            {
            }
        }

        internal long FreeToolbar
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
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

        internal long JoinView
        {
            get
            {
                return parsedObjectNumber;
            }
            set
            {
                parsedObjectNumber = value;
            }
        }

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

        public long FileOffset
        {
            get
            {
                return fileOffset;
            }
            internal set
            {
                fileOffset = value;
            }
        }

        #endregion

        #region Internal Methods

        internal override void DeployEmulator()
        {
            UpdateVector.Clear();
        }

        /// <summary>
        /// Assigns a number once per save context and returns the next free number. Without
        /// CloseMenuItem, each object takes nextObjectNumber: 10 becomes its number and 11 is
        /// returned. With CloseMenuItem, an object with parsed number 7 keeps 7 and 10 is returned
        /// unchanged, while an object with no parsed number takes the next one. A repeat call in
        /// the same context returns nextObjectNumber untouched.
        /// </summary>
        internal virtual long Deploy(NodeInvoker saveContext, long nextObjectNumber)
        {
            if (saveContext.ReplaceFile != setObjectNumberContextID)
            {
                setObjectNumberContextID = saveContext.ReplaceFile;

                if (!saveContext.CloseMenuItem)
                {
                    this.number = nextObjectNumber;
                    ++(nextObjectNumber);
                }
                else
                {
                    if (parsedObjectNumber == 0)
                    {
                        this.number = nextObjectNumber;
                        ++(nextObjectNumber);
                    }
                    else
                    {
                        this.number = parsedObjectNumber;
                    }
                }

            }

            return nextObjectNumber;
        }

        #endregion

        #region PartitionTable Members

        #region Public Members

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ProcessObject(object saveContext)
        {
            // The first call in a context returns true and stores the context id; later calls in
            // that context return false. A saveContext that is not a NodeInvoker makes the
            // ReplaceFile read throw NullReferenceException.
            NodeInvoker nodeInvoker = saveContext as NodeInvoker;

            bool shouldAssignObjectNumber = !(this.processContextID == nodeInvoker.ReplaceFile);

            this.processContextID = nodeInvoker.ReplaceFile;

            return shouldAssignObjectNumber;
        }

        /// <summary>
        /// Reports whether ProcessObject has already run for contextId.
        /// </summary>
        internal bool DisconnectEditor(int contextId)
        {
            return (processContextID == contextId);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return Deploy(saveContext as NodeInvoker, objectNumber);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            // Assigns the number unconditionally and stamps the context, so a later Deploy in the
            // same context keeps this number. Returns objectNumber plus one.
            this.setObjectNumberContextID = (saveContext as NodeInvoker).ReplaceFile;
            number = objectNumber;

            return ++objectNumber;
        }

        #endregion

        #endregion

        #region Internal Methods

        internal override void ExtractDockingPane(NodeInvoker saveContext, long objectNumber)
        {
            // With CloseMenuItem set, an unmodified object whose number equals its parsed number
            // is not written. Otherwise the object is written at most once per ReplaceFile
            // context.
            if (!this.SplitCommand)
            {
                if (saveContext.CloseMenuItem && (this.JoinView == this.FreeToolbar))
                {
                    return;
                }
            }

            if (saveContext.ReplaceFile != this.saveContextID)
            {
                WriteNoCheck(saveContext, objectNumber);
            }
        }

        #endregion

        #region PartitionTable Members

        #region Public Members

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            ExtractDockingPane(saveContext as NodeInvoker, objectNumber);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            NodeInvoker invokeContext  = saveContextObj as NodeInvoker;

            this.saveContextID         = invokeContext.ReplaceFile;
            // The stream offset of the object's start is stored under its number before anything
            // is written.
            invokeContext.DisableDrive[FreeToolbar] = invokeContext.BatchBuildTreeNode.Position;
            NodeEditor.ResolveServer(invokeContext.BatchBuildTreeNode, this.FreeToolbar);

            invokeContext.BatchBuildTreeNode.Write(PdfCosObject.lockSet, 0, PdfCosObject.cancelHeader);
            // Calls PdfCosDictionary's writer non-virtually, so the body is written inline, with
            // this object's number, without re-entering this override's checks.
            base.ExtractDockingPane(invokeContext, this.FreeToolbar);
            invokeContext.BatchBuildTreeNode.Write(PdfCosObject.queryHeader, 0, PdfCosObject.addressToken);

        }

        #endregion

        #endregion

        /// <summary>
        /// Only containers match a container. A plain PdfCosDictionary's own check still accepts a
        /// container with matching entries, because that check only requires a PdfCosDictionary.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            if (!(objectToMatch is PdfCosDictionaryContainer))
            {
                return false;
            }

            return base.IsLogicalMatch(objectToMatch);
        }
    }
}
