using System;

namespace MivaFen.Core
{
    /// <summary>
    /// Provides support for resources optimization in PDF documents.
    /// </summary>
    public class PdfResourceOptimizer
    {
        /// <summary>
        /// Exactly one of document and file is set, depending on the constructor used.
        /// </summary>
        private PdfFixedDocument document;
        private PdfFileEx file;

        /// <summary>
        /// Initialize an instance of the PdfResourceOptimizer class for the specified document.
        /// </summary>
        /// <param name="document">The PdfFixedDocument object that will be optimized.</param>
        public PdfResourceOptimizer(PdfFixedDocument document)
        {
            if(document == null)
            {
                throw new ArgumentNullException(Win.ActivatorEditor.ConnectActivity(482687));
            }

            this.document = document;
        }

        /// <summary>
        /// Initialize an instance of the PdfResourceOptimizer class for the specified pdf file.
        /// </summary>
        /// <param name="file">The PdfFileEx object that will be optimized.</param>
        public PdfResourceOptimizer(PdfFileEx file)
        {
            if(file == null)
            {
                throw new ArgumentNullException(Win.ActivatorEditor.ConnectActivity(482704));
            }

            this.file = file;
        }

        /// <summary>
        /// Merges duplicated font descriptors.
        /// </summary>
        public void MergeFonts()
        {
            // Each merge uses the document when one was given, and otherwise the underlying object
            // of the file.
            if(document != null)
            {
                Win.ResourceInfo.InsertMethod(document);
            }
            else
            {
                Win.ResourceInfo.InsertMethod(file.FindSolution);
            }
        }

        /// <summary>
        /// Merges duplicated image streams.
        /// </summary>
        public void MergeImages()
        {
            if(document != null)
            {
                Win.EmulatorTable.InsertMethod(document);
            }
            else
            {
                Win.EmulatorTable.InsertMethod(file.FindSolution);
            }
        }

        /// <summary>
        /// Merges duplicated colorspaces.
        /// </summary>
        public void MergeColorspaces()
        {
            if(document != null)
            {
                Win.QueueFactory.InsertMethod(document);
            }
            else
            {
                Win.QueueFactory.InsertMethod(file.FindSolution);
            }
        }

        /// <summary>
        /// Merges duplicated graphic states (ExtGState).
        /// </summary>
        public void MergeGraphicsStates()
        {
            if(document != null)
            {
                Win.DatabaseToken.InsertMethod(document);
            }
            else
            {
                Win.DatabaseToken.InsertMethod(file.FindSolution);
            }
        }
    }
}
