/*
 * Runs four resource-merging passes over either a PdfFixedDocument or a PdfFileEx. Each
 * constructor sets exactly one of the two fields. Each Merge method calls its helper's
 * GeneratePlugin with the document when present, otherwise with the file's NavigateConnection.
 */
using System;
using MivaFen.Core;
using Mac = MivaFen.Xamarin.Mac;

namespace MivaFen.Core
{
    public class PdfResourceOptimizer
    {
        /// <summary>
        /// Exactly one of document and file is non-null, fixed at construction, and the Merge
        /// methods rely on this to pick their branch.
        /// </summary>
        private PdfFixedDocument document;
        private PdfFileEx file;

        public PdfResourceOptimizer(PdfFixedDocument document)
        {
            if (document == null)
            {
                // Null is rejected here, so the Merge methods never see both fields null.
                throw new ArgumentNullException(Mac.FileCollection.DetachQueue(487013));
            }

            this.document = document;
        }

        public PdfResourceOptimizer(PdfFileEx file)
        {
            if (file == null)
            {
                throw new ArgumentNullException(Mac.FileCollection.DetachQueue(487030));
            }

            this.file = file;
        }

        public void MergeFonts()
        {
            if (document != null)
            {
                Mac.ViewSet.GeneratePlugin(document);
            }
            else
            {
                Mac.ViewSet.GeneratePlugin(file.NavigateConnection);
            }
        }

        public void MergeImages()
        {
            if (document != null)
            {
                Mac.DialogInfo.GeneratePlugin(document);
            }
            else
            {
                Mac.DialogInfo.GeneratePlugin(file.NavigateConnection);
            }
        }

        public void MergeColorspaces()
        {
            if (document != null)
            {
                Mac.TextFileToken.GeneratePlugin(document);
            }
            else
            {
                Mac.TextFileToken.GeneratePlugin(file.NavigateConnection);
            }
        }

        public void MergeGraphicsStates()
        {
            if (document != null)
            {
                Mac.ServerService.GeneratePlugin(document);
            }
            else
            {
                Mac.ServerService.GeneratePlugin(file.NavigateConnection);
            }
        }
    }
}
