using System;
using MivaFen.Wpf;

namespace MivaFen.Core
{
    /// <summary>
    /// Merges resources of a fixed document or a PDF file.
    /// </summary>
    public class PdfResourceOptimizer
    {
        /// <summary>
        /// Exactly one of document or file is set, depending on the constructor used.
        /// </summary>
        private PdfFixedDocument document;
        private PdfFileEx file;

        /// <summary>
        /// Initializes new instance of the resource optimizer for a document.
        /// </summary>
        /// <param name="document">
        /// A document.
        /// </param>
        public PdfResourceOptimizer(PdfFixedDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));

            this.document = document;
        }

        /// <summary>
        /// Initializes new instance of the resource optimizer for a file.
        /// </summary>
        /// <param name="file">
        /// A file.
        /// </param>
        public PdfResourceOptimizer(PdfFileEx file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));

            this.file = file;
        }

        /// <summary>
        /// Merges fonts.
        /// </summary>
        public void MergeFonts()
        {
            // Document mode takes precedence; the file path is used only when no document was
            // given.
            if (this.document != null)
            {
                FunctionFactory.ConnectTemplate(this.document);
                return;
            }

            FunctionFactory.ConnectTemplate(this.file.CopyDevice);
        }

        /// <summary>
        /// Merges images.
        /// </summary>
        public void MergeImages()
        {
            if (this.document != null)
            {
                TreeNodeTable.ConnectTemplate(this.document);
                return;
            }

            TreeNodeTable.ConnectTemplate(this.file.CopyDevice);
        }

        /// <summary>
        /// Merges colorspaces.
        /// </summary>
        public void MergeColorspaces()
        {
            if (this.document != null)
            {
                ActivityManager.ConnectTemplate(this.document);
                return;
            }

            ActivityManager.ConnectTemplate(this.file.CopyDevice);
        }

        /// <summary>
        /// Merges graphics states.
        /// </summary>
        public void MergeGraphicsStates()
        {
            if (this.document != null)
            {
                TextFileList.ConnectTemplate(this.document);
                return;
            }

            TextFileList.ConnectTemplate(this.file.CopyDevice);
        }
    }
}
