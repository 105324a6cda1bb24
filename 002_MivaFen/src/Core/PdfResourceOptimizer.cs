using System;

using MivaFen.NetCore;

namespace MivaFen.Core
{
    /// <summary>
    /// Represents PDF resource optimizer.
    /// </summary>
    /// <remarks>PdfResourceOptimizer allows to perform some changes to different document resources. These changes cannot be applied back to source resources and affects only current state of object. 
    /// These objects can be useful in some scenarious, for example while project conversion but all of them have small ot no effect to document appearance.</remarks>
    public class PdfResourceOptimizer
    {
        private PdfFixedDocument pdfFixedDocument;

        /// <summary>
        /// Initializes a new instance of the PdfResourceOptimizer class for fixed document.
        /// </summary>
        /// <param name="document">The fixed document.</param>
        public PdfResourceOptimizer(PdfFixedDocument document)
        {
            if (document == null)
            {
                throw new System.ArgumentNullException("document");
            }

            this.pdfFixedDocument = document;
        }

        /// <summary>
        /// Merges all compatible fonts. 
        /// </summary>
        /// <remarks>This implementation currently merges only external truetype and type0 fonts with acceptable options and same encoding.</remarks>
        public void MergeFonts()
        {
            FontMerger.MergeFonts(this.pdfFixedDocument);
        }

        /// <summary>
        /// Merges all image references that referred to the same image data object.
        /// </summary>
        /// <remarks>This implementation currently merges images that has same number of channels and bits per component, have identical dimmensions and same actions for image processing.</remarks>
        public void MergeImages()
        {
            ImageMerger.MergeImages(this.pdfFixedDocument);
        }

        /// <summary>
        /// Merges all colorspaces that can be referred to by single instance.
        /// </summary>
        /// <remarks>This implementation currently merges colorspaces that are Device Colorspace or Indexed Colorspace that refers to Device Colorspace. In later case source data might be decoded before merging colorspace to resulting colorspace.</remarks>
        public void MergeColorspaces()
        {
            ResourceMerger.MergeResources(this.pdfFixedDocument, PdfNames.ColorSpace);
        }

        /// <summary>
        /// Merges all graphics state parameter dictionaries that can be referred to by single instance.
        /// </summary>
        /// <remarks>This implementation currently merges only dictionaries when all action specified in this dictionary are equal.</remarks>
        public void MergeGraphicsStates()
        {
            ResourceMerger.MergeResources(this.pdfFixedDocument, PdfNames.ExtGState);
        }
    }
}
