using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Wraps a value as an indirect object so it can be numbered and written apart from the object
    /// that refers to it.
    /// </summary>
    internal class MemoryScope : PdfCosObject, ImageConverter
    {
        private PdfCosObject valueObject;
        private long indirectNumber;
        private long configValue;
        private int numberContextId;
        private int writeContextId;
        private int processContextId;
        /// <summary>
        /// Creates new instance of MemoryScope class.
        /// </summary>
        /// <param name="valueObject"></param>
        internal MemoryScope(PdfCosObject valueObject)
        {
            // set COS type
            firstLog = PdfCosObjectType.CosContainer;
            // set value object
            this.valueObject = valueObject;
        }
        internal PdfCosObject TestAssistant
        {
            get { return valueObject; }
        }
        /// <summary>
        /// Gets object number.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number 
        {
            get { return ResolveControl; }
            // The setter ignores the value; the number is assigned through the save-context
            // methods.
            set { }
        }
        internal long ResolveControl
        {
            get { return indirectNumber; }
            set {  indirectNumber = value; }
        }
        internal long FormatConfig
        {
            get { return configValue; }
            set { configValue = value; }
        }
        /// <summary>
        /// A number is taken only the first time per save context, so repeated calls in one save
        /// return objectNumber unchanged.
        /// </summary>
        internal long DeleteXmlFile(QueueInvoker saveContext, long objectNumber)
        {
            // handle root object if exist
            if (saveContext.ProcessLine != numberContextId)
            {
                numberContextId = saveContext.ProcessLine;
                // length
                indirectNumber = objectNumber;
                // increment object number for length
                objectNumber++;
            }
            return objectNumber;
        }

        #region ImageConverter Members
        public bool ProcessObject(Object saveContext)
        {
            QueueInvoker saveContextObj = saveContext as QueueInvoker;
            // object is processed once per save context
            bool process = processContextId != saveContextObj.ProcessLine;
            processContextId = saveContextObj.ProcessLine;
            return process;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(Object saveContext, long objectNumber)
        {
            return DeleteXmlFile(saveContext as QueueInvoker, objectNumber);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(Object saveContext, long objectNumber)
        {
            // get save context
            QueueInvoker saveContextObj = saveContext as QueueInvoker;
            // handle length if exist
            numberContextId = saveContextObj.ProcessLine;
            indirectNumber = objectNumber;
            // Unlike DeleteXmlFile, this always takes a new number, even if one was already
            // assigned in this save.
            return ++objectNumber;
        }
        internal override void UpdateDisk(QueueInvoker saveContext, long objectNumber)
        {
            // Writes the object at most once per save context so it gets only one xref entry.
            if (saveContext.ProcessLine != writeContextId)
            {
                writeContextId = saveContext.ProcessLine;

                // set position within xref
                saveContext.DisconnectPlugin[indirectNumber] = saveContext.BuildActivity.Position;
                // write object number and generation number
                Resource.JoinPlugin(saveContext.BuildActivity, new long[] { indirectNumber });
                // insert white space
                saveContext.BuildActivity.Write(PdfCosObject.childTimer, 0, PdfCosObject.nodeCache);
                // write value
                TestAssistant.UpdateDisk(saveContext, indirectNumber);
                // insert white space
                saveContext.BuildActivity.Write(PdfCosObject.versionDisposed, 0, PdfCosObject.rootFont);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(Object saveContext, long objectNumber)
        {
            UpdateDisk(saveContext as QueueInvoker, objectNumber);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(Object saveContext, long objectNumber)
        {
            UpdateDisk(saveContext as QueueInvoker, objectNumber);
        }
        #endregion
    }

    /// <summary>
    /// Class represents custom PDF writer.
    /// </summary>
    internal class ContextProvider : PdfCosStream
    {
        /// <summary>
        /// Source file stream.
        /// </summary>
        protected Stream logHandle;
        private bool closeStream;

        /// <summary>
        /// Specifies customized stream serializer function.
        /// </summary>
        internal ReferenceTree namesCount;

        /// <summary>
        /// Creates new instance of ContextProvider class.
        /// </summary>
        /// <param name="stream">Source stream.</param>
        /// <param name="closeStream">Specifies whether source stream is disposed after writing.</param>
        internal ContextProvider(Stream stream, bool closeStream)
        {
            // set source stream
            logHandle = stream;
            // set source file stream open flag
            this.closeStream = closeStream;

            // add length object
            this[PdfNames.Length] = new MemoryScope(new PdfCosNumber());
        }

        /// <summary>
        /// Gets source file stream open flag.
        /// </summary>
        internal bool LoadToolbox
        {
            get
            {
                return closeStream;
            }
            set
            {
                closeStream = value;
            }
        }


        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, FileCollection.DetachQueue(621729), ResolveControl, SequenceNumber, base.ToString());
        }

        internal override void UpdateDisk(QueueInvoker saveContext, long objectNumber)
        {
            if (ShowAspect || !saveContext.PrintActivity)
            {
                if (saveContext.ProcessLine != saveContextID)
                {
                    // Written only once per save context; a second call in the same save is
                    // ignored.
                    WriteNoCheck(saveContext, objectNumber);
                }
            }
        }

        #region ImageConverter Members

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void WriteNoCheck(Object saveContextObj, long objectNumber)
        {
            // get save context
            QueueInvoker saveContext = saveContextObj as QueueInvoker;
            // handle save context
            saveContextID = saveContext.ProcessLine;

            // set position within xref
            saveContext.DisconnectPlugin[ResolveControl] = saveContext.BuildActivity.Position;
            // write object number and generation number
            Resource.JoinPlugin(saveContext.BuildActivity, new long[] { ResolveControl });
            // insert white space
            saveContext.BuildActivity.Write(PdfCosObject.childTimer, 0, PdfCosObject.nodeCache);

            // The dictionary is written before the data, so it refers to the Length object by
            // number while the value is not yet known.
            FreeDialog(saveContext, ResolveControl);

            // insert white space
            saveContext.BuildActivity.Write(PdfCosObject.lineSet, 0, PdfCosObject.logInitialized);

            // value start position
            long valueStartPosition = saveContext.BuildActivity.Position;

            // write stream data
            if (namesCount != null)
            {
                // Without a serializer the stream is empty and the Length becomes 0.
                namesCount(logHandle, saveContext, ResolveControl);
            }

            // value end position
            long valueEndPosition = saveContext.BuildActivity.Position;

            // insert white space
            saveContext.BuildActivity.Write(PdfCosObject.rootCategory, 0, PdfCosObject.nextLine);
            // write end of indirect object token
            saveContext.BuildActivity.Write(PdfCosObject.versionDisposed, 0, PdfCosObject.rootFont);

            // update length value
            ((this[PdfNames.Length] as MemoryScope).TestAssistant as PdfCosNumber).Value = valueEndPosition - valueStartPosition;

            // source stream should be closed
            if (closeStream)
            {
                // close source file to avoid resources allocation and to enable source file deleting
                logHandle.Dispose();
            }
        }
        #endregion
    }
}
