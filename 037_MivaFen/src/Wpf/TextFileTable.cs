/*
 * Writes a COS stream whose content is copied from a source Stream by the currentLine delegate.
 * The Length entry is a separately numbered wrapper around a number, so the dictionary can be
 * written before the data size is known. The size is then measured from writer positions around
 * the delegate call and stored into that number. The stored length only reaches the output if the
 * Length object is written after this stream in the same save. When JoinStore is true, the source
 * is disposed after writing.
 */
using System.ComponentModel;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	internal class TextFileTable : PdfCosStream
    {
        protected Stream outputInstance;

        private bool variableInstance;
        internal DialogOptions currentLine;

        internal TextFileTable(Stream handlerHeader, bool timerID)
        {
            outputInstance = handlerHeader;
            variableInstance = timerID;

            var stream = new ConnectionSet(new PdfCosNumber());

			this[PdfNames.Length] = (PdfCosObject)stream;
		}

		internal bool JoinStore { get { return variableInstance; } set { variableInstance = value; } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(609686), TestDisk, SequenceNumber, base.ToString());
        }

        internal override void ConnectClient(ComponentTable handlerHeader, long timerID)
        {
            // Writes only when BatchBuildDomain is set or the context's EditToolbar is off, and at
            // most once per save pass.
            if (BatchBuildDomain || !handlerHeader.EditToolbar)
            {
                if (handlerHeader.CloseConnection != saveContextID)
                {
                    WriteNoCheck(handlerHeader, timerID);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            ComponentTable saveContext = saveContextObj as ComponentTable;
            saveContextID = saveContext.CloseConnection;

            // Records this object's start offset under its number before any of its bytes are
            // written.
            saveContext.ShowDockingPane[TestDisk] = saveContext.SelectAssistant.Position;
            PackageInvoker.AttachEmulator(saveContext.SelectAssistant, TestDisk);

            saveContext.SelectAssistant.Write(PdfCosObject.userDataCollection, 0, PdfCosObject.filterDisposed);
            ViewCommand(saveContext, TestDisk);
            saveContext.SelectAssistant.Write(PdfCosObject.activeLine, 0, PdfCosObject.propStoreMap);

            long streamStartOffset = saveContext.SelectAssistant.Position;

            if (currentLine != null)
            {
                // With no delegate nothing is copied and Length becomes 0.
                currentLine(outputInstance, saveContext, TestDisk);
            }

            // Data starting at offset 1000 and ending at 1450 gives a Length of 450.
            long streamEndOffset = saveContext.SelectAssistant.Position;
            saveContext.SelectAssistant.Write(PdfCosObject.rootSession, 0, PdfCosObject.nameDisposed);
            saveContext.SelectAssistant.Write(PdfCosObject.childCategory, 0, PdfCosObject.rootKeywords);

            ((PdfCosNumber)((ConnectionSet)this[PdfNames.Length]).FindNetwork).Value = streamEndOffset - streamStartOffset;

            if (variableInstance)
            {
                outputInstance.Dispose();
            }
        }
    }
}
