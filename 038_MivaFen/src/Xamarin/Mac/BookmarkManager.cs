/*
 * Writes a signature dictionary while recording where its Contents and ByteRange values land in
 * the output stream, so they can be patched in place once the signature bytes are known. It is
 * built either around a new signature, whose Contents is filled with zero bytes of the size the
 * signature asks for, or from an existing dictionary, whose entries are copied and whose Contents
 * is re-encoded as hex. WriteNoCheck registers the object's start offset, writes each entry, and
 * stores the offsets that the three long properties expose. Those offsets stay zero until
 * WriteNoCheck has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;

namespace MivaFen.Xamarin.Mac
{
    internal class BookmarkManager : PdfCosDictionaryContainer
    {
        #region Fields

        /// <summary>
        /// Null when the manager is built from an existing dictionary, so WriteNoCheck then keeps
        /// the copied Contents instead of writing zero bytes.
        /// </summary>
        private PdfBaseDigitalSignature signature;

        /// <summary>
        /// Stream positions just before and just after the Contents value is written; their
        /// difference is the length of the encoded value.
        /// </summary>
        private long contentsStart;
        private long contentsEnd;
        /// <summary>
        /// Stream position where the ByteRange value starts, recorded so the placeholder written
        /// there can be overwritten later.
        /// </summary>
        private long byteRangePosition;
        #endregion

        #region Constructors

        internal BookmarkManager(PdfBaseDigitalSignature digitalSignature)
        {
            signature = digitalSignature;
        }

        internal BookmarkManager(PdfCosDictionary dictionary)
        {
            foreach (string key in dictionary.Keys)
            {
                this[key] = dictionary[key].DisconnectFile();
            }

            // After the loop has copied every entry, Contents is replaced by a hex encoding of its
            // binary value; a Contents that is not a PdfCosString is left as copied.
            PdfCosString pdfCosContent = dictionary[PdfNames.Contents] as PdfCosString;

            if (pdfCosContent != null)
            {
                string contentHex = SelectionTable.HideDevice(pdfCosContent.BinaryValue);
                this[PdfNames.Contents] = new NetworkScope(contentHex);
            }
        }
        #endregion

        #region Properties
        internal long RebuildEmulator
        {
            get { return contentsStart; }
            set { contentsStart = value; }
        }

        internal long TestMenuItem
        {
            get { return contentsEnd; }
            set { contentsEnd = value; }
        }

        internal long ProcessXmlFile
        {
            get { return byteRangePosition; }
            set { byteRangePosition = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Does nothing of its own: writing goes straight to WriteNoCheck.
        /// </summary>
        internal override void TestEditor(LineTable saveContext, long objectNumber)
        {
            WriteNoCheck(saveContext, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            LineTable savecontext = saveContextObj as LineTable;

            // For a new signature, the signature reports how many bytes its contents need, and that
            // many zero bytes are written as hex so the signature can be patched into the file later
            // without moving anything. A copied dictionary keeps its own Contents.
            if (signature != null)
            {
                int uriSize = signature.ExitQueue();
                string contentHex = SelectionTable.HideDevice(new byte[uriSize]);
                this[PdfNames.Contents] = new NetworkScope(contentHex);
            }

            // ByteRange is always replaced by a fixed placeholder before writing, so it appears
            // among the entries and its position is recorded in the loop below.
            this[PdfNames.ByteRange] = new NetworkScope(DatabaseResolver.AttachAction(102729));

            // Stores this object's starting offset under its DisposeTextFile key before any of its
            // bytes are written.
            savecontext.SortMethod[DisposeTextFile] = savecontext.ListAssistant.Position;
            DockingPaneQueue.ExitQueue(savecontext.ListAssistant, DisposeTextFile);

            DockingPaneQueue.AttachAction(savecontext.ListAssistant, DatabaseResolver.AttachAction(583624));

            DockingPaneQueue.AttachAction(savecontext.ListAssistant, DatabaseResolver.AttachAction(80523));

            // Entries are written in the order AllocateCondition yields them, so the recorded
            // offsets follow that order.
            foreach (KeyValuePair<PdfCosName, PdfCosObject> item in AllocateCondition)
            {
                PdfCosDictionaryContainer container = item.Value as PdfCosDictionaryContainer;

                // A container value is written by passing its DisposeTextFile to
                // DockingPaneQueue.ExitQueue rather than being written inline, so no offsets are
                // taken for it.
                if (container != null)
                {
                    DockingPaneQueue.AttachAction(savecontext.ListAssistant, item.Key.Value + DatabaseResolver.AttachAction(18534));

                    DockingPaneQueue.ExitQueue(savecontext.ListAssistant, container.DisposeTextFile);

                    DockingPaneQueue.AttachAction(savecontext.ListAssistant, DatabaseResolver.AttachAction(583637));
                }
                else
                {
                    DockingPaneQueue.AttachAction(savecontext.ListAssistant, item.Key.Value + DatabaseResolver.AttachAction(18534));

                    // The key has already been written here, so the recorded position points at
                    // the value itself.
                    if (item.Key.Equals(PdfNames.ByteRange))
                    {
                        byteRangePosition = savecontext.ListAssistant.Position;
                    }

                    if (item.Key.Equals(PdfNames.Contents))
                    {
                        contentsStart = savecontext.ListAssistant.Position;
                    }

                    item.Value.TestEditor(savecontext, objectNumber);

                    // Taken after the value is written, so for a 100-character encoded Contents at
                    // offset 500, contentsEnd is 600.
                    if (item.Key.Equals(PdfNames.Contents))
                    {
                        contentsEnd = savecontext.ListAssistant.Position;
                    }
                }
            }

            // Closes the dictionary after every entry has been written.
            DockingPaneQueue.AttachAction(savecontext.ListAssistant, DatabaseResolver.AttachAction(583431));
            DockingPaneQueue.AttachAction(savecontext.ListAssistant, DatabaseResolver.AttachAction(583646));
        }
        #endregion
    }
}
