/*
 * Serializes a PDF stream object whose body comes from a source Stream. The body is written by the
 * keywordsSet delegate, and the byte count actually written is measured afterwards. The /Length
 * entry is an indirect number whose value is filled in only after the body is written. The source
 * stream can optionally be disposed once written.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android {
    class EditorLoader: PdfCosStream
    {
        /// <summary>
        /// Source data handed to keywordsSet when the body is written.
        /// </summary>
        protected Stream recentArchiveTime;
        private bool kind
{ set; get; }
        /// <summary>
        /// Writes the stream body. If it is null the body is empty and the length becomes 0.
        /// </summary>
        internal FileContext keywordsSet;

        internal EditorLoader(Stream childData, bool type)
        {
            recentArchiveTime = childData;
            kind = type;
            // The stream length is an indirect number object whose value is set during serialization.
            PdfCosNumber fixedLengthValue = new PdfCosNumber();

            PartitionQueue lengthValue = new PartitionQueue(fixedLengthValue);

            // /Length is stored as an indirect reference because its value is not known when the
            // dictionary is written.
            this[PdfNames.Length] = lengthValue;

        }

        internal bool DisableCondition
        {
            get
            {
                return kind;
            }

            set
            {
                kind = value;
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, QueueTree.EditDockingPane(621708), ShowControl, SequenceNumber, base.ToString());
        }

        

        internal override void DeployTeltanex(ActivatorManager handlerID, long wrapperHandle)
        {
            // Writes only when DisableAssembly is set or SelectCondition is false. Even then it
            // skips the write if this object was already written during the same save
            // (saveContextID equals OpenImage).
            if (DisableAssembly || !handlerID.SelectCondition) {
                if (handlerID.OpenImage != saveContextID)
                {
                    WriteNoCheck(handlerID, wrapperHandle);
                }
            }
        }

        #region PdfObject Member

        [EditorBrowsable(EditorBrowsableState.Never)]
        public
        override void WriteNoCheck(Object saveContextObj, long objectNumber)
        {
            // Needs an ActivatorManager, because every following step goes through saveContext.
            ActivatorManager saveContext = saveContextObj as ActivatorManager;
            // Remembering the save ID is what lets DeployTeltanex detect a repeat write in the same
            // save.
            saveContextID = saveContext.OpenImage;

            // Record new object location.
            saveContext.DisposeStub[this.ShowControl] = saveContext.CheckBookmark.Position;

            // Write object header.
            BuilderService.ExitTreeNode(saveContext.CheckBookmark, new long[] { this.ShowControl });

            // Write dictionary start.
            saveContext.CheckBookmark.Write(reasonEnabled, 0, nextWrapper);

            // Serialize dictionary pairs.
            CopyReference(saveContext, this.ShowControl);

            // Everything written before this point (header, dictionary) is excluded from the
            // measured length.
            saveContext.CheckBookmark.Write(nextLock, 0, firstFilter);

            // Write stream contents.
            long streamStart = saveContext.CheckBookmark.Position;

            if (keywordsSet != null)
            {
                keywordsSet(recentArchiveTime, saveContext, this.ShowControl);
            }

            // The length counts only the bytes the delegate wrote. For example, a start of 1000
            // and an end of 1450 give 450.
            long streamEnd = saveContext.CheckBookmark.Position;
            saveContext.CheckBookmark.Write(activeData, 0, logMap);

            // Update stream length value.
            saveContext.CheckBookmark.Write(wrapperInitialized, 0, categoryInitialized);

            // The dictionary has already gone out with /Length as a reference, so the value set
            // here only shows up when that Length object is written later.
            PartitionQueue indirectObjectDictionary = this[PdfNames.Length] as PartitionQueue;

            // Expects /Length to still hold the PartitionQueue wrapping a PdfCosNumber that the
            // constructor put there.
            PdfCosNumber streamLengthNumber = indirectObjectDictionary.DeployActivator as PdfCosNumber;
            streamLengthNumber.Value = streamEnd - streamStart;

            // Dispose the source stream if requested.
            if (kind) {
                // kind set in the constructor or through DisableCondition means the source stream
                // is disposed after it is written.
                this.recentArchiveTime.Dispose();
            }
        }

        #endregion
    }
}
