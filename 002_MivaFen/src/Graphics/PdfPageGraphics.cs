/*
 * Provides the page-level drawing surface and keeps the page's Contents array as three streams. A
 * header saves the graphics state and sets the page transform, the main content stream receives
 * drawing, and a footer restores the state. The constructor and Clear create the header and
 * footer. Clear also replaces Contents with header, content and footer, and UpdateHeader refills
 * the header from a rectangle and the page rotation. Compress freezes the current content stream
 * as Flate data and starts a new one after it, ClearContent discards all page content, and the
 * optional-content methods write a begin/end pair into the current stream.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.OptionalContent;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    public class PdfPageGraphics : PdfGraphics
    {
        internal PdfPageGraphics(PdfPage page)
            : base(page)
        {
            m_header = new PdfCosStream();
            m_header.InternalStream = new PdfBlockStream();
            m_header.IsGeneratedContent = true;

            m_footer = new PdfCosStream();
            m_footer.InternalStream = new PdfBlockStream();
            m_footer.IsGeneratedContent = true;
            // The footer holds only the restore operator that matches the q UpdateHeader writes,
            // so the pair brackets everything the content streams draw.
            ContentStreamWriter.WriteText(m_footer.InternalStream, " Q\n");
        }

        internal PdfCosStream HeaderStream
        {
            get
            {
                return m_header;
            }
            set
            {
                m_header = value;
            }
        }

        internal PdfCosStream FooterStream
        {
            get
            {
                return m_footer;
            }
            set
            {
                m_footer = value;
            }
        }

        /// <summary>
        /// Empties the header before rewriting it, so repeated calls leave one q and one transform
        /// instead of stacking them. The container must be a PdfPage; anything else makes the cast
        /// null, and the Rotation read throws.
        /// </summary>
        internal void UpdateHeader(PdfStandardRectangle rectangle)
        {
            //free all saved header data
            m_header.InternalStream.Position = 0;
            m_header.InternalStream.SetLength(0);
            //write save graphics state operator
            ContentStreamWriter.WriteText(m_header.InternalStream, " q\n");
            //write an optional matrix to adjust coordinations to rotated page
            int rotation = (graphicsContainer as PdfPage).Rotation;
            ContentOperatorWriter.WritePageTransform(m_header.InternalStream, rectangle.LLX, rectangle.LLY, rectangle.URX, rectangle.URY, rotation);
        }

        /// <summary>
        /// Detaches this graphics object from the page, empties the page's Contents array, and adds
        /// one fresh generated stream as its only entry. Header and footer are not put back; only
        /// Clear rebuilds the three-stream layout.
        /// </summary>
        internal override void ClearContent()
        {
            PdfPage page = graphicsContainer as PdfPage;
            page.ProcessRegistry = false;
            page.SetGraphicsPosition(PdfPageGraphicsPosition.UnderExistingPageContent);
            page.Graphics = null;
            PdfCosArray contents = graphicsContainer.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            //free all data in the page contents
            contents.Clear();
            //a new main content stream should be added
            ContentStream = new PdfCosStream();
            ContentStream.InternalStream = new PdfBlockStream();
            ContentStream.IsGeneratedContent = true;
            contents.Add(ContentStream);
        }

        /// <summary>
        /// Marks the current stream FlateDecode and replaces its data with the encoded form. It
        /// then inserts a new empty stream right after it and makes that stream the target of later
        /// drawing. Example: [header, content, footer] becomes [header, content (compressed), new,
        /// footer]. A second call compresses only what was drawn since the previous one.
        /// </summary>
        public void Compress()
        {
            ContentStream[PdfNames.Filter] = PdfNames.FlateDecode;

            ContentStream.InternalStream = StreamFilters.FlateEncode(ContentStream.InternalStream);
            PdfCosArray contents = graphicsContainer.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            int index = contents.IndexOf(ContentStream);

            ContentStream = new PdfCosStream();
            ContentStream.InternalStream = new PdfBlockStream();
            ContentStream.IsGeneratedContent = true;

            contents.Insert(index + 1, ContentStream);
        }

        /// <summary>
        /// Resets drawing to an empty page. The graphics state stack is emptied and one base state
        /// is pushed, the marked-content id counter restarts at 0, and the page gets a new Contents
        /// array of header, main stream and footer. The page no longer refers to the previous
        /// content streams, and the header stays empty until UpdateHeader writes to it.
        /// </summary>
        public void Clear()
        {
            graphicsState.Clear();

            //default graphics state
            PdfGraphicsState gState = new PdfGraphicsState();
            gState.DashPhase = 99999999;
            gState.DashPattern = new double[] { };
            gState.LineCap = (PdfLineCap)99999;
            gState.LineJoin = (PdfLineJoin)99999;

            mcidCount = 0;

            graphicsState.Push(gState);

            //create page contents
            ContentStream = new PdfCosStream();
            ContentStream.InternalStream = new PdfBlockStream();
            ContentStream.IsGeneratedContent = true;
            PdfCosArray contents = new PdfCosArray();

            graphicsContainer.ContentStreamContainer[PdfNames.Contents] = contents;

            m_header = new PdfCosStream();
            m_header.InternalStream = new PdfBlockStream();
            m_header.IsGeneratedContent = true;
            m_footer = new PdfCosStream();
            m_footer.InternalStream = new PdfBlockStream();
            m_footer.IsGeneratedContent = true;
            ContentStreamWriter.WriteText(m_footer.InternalStream, " Q\n");


            contents.Add(m_header);
            contents.Add(ContentStream);
            contents.Add(m_footer);
        }

        /// <summary>
        /// The page must belong to a document. Resources and its Properties dictionary are created
        /// when absent, and the group's dictionary is stored under its UniqueName, the same name
        /// passed to the begin operator. The page's group list is unlocked for a single Add, and
        /// only when the group is not already in it. Each call must be matched by
        /// EndOptionalContentGroup, which writes into the current ContentStream.
        /// </summary>
        public void BeginOptionalContentGroup(PdfOptionalContentGroup ocg)
        {
            PdfPage page = graphicsContainer as PdfPage;
            if (page.Document == null)
            {
                throw new InvalidOperationException("The page must be included in a document before creating optional content.");
            }
            PdfCosDictionary resources = graphicsContainer.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                graphicsContainer.ContentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary props = resources[PdfNames.Properties] as PdfCosDictionary;
            if (props == null)
            {
                props = new PdfCosDictionary();
                resources[PdfNames.Properties] = props;
            }
            props[ocg.UniqueName] = ocg.CosOCG;

            page.Document.OptionalContentProperties.CosOCGList.Add(ocg);

            if (page.OptionalContentGroups.IndexOf(ocg) == -1)
            {
                page.OptionalContentGroups.ItemInsertionAllowed = true;
                page.OptionalContentGroups.Add(ocg);
                page.OptionalContentGroups.ItemInsertionAllowed = false;
            }

            ContentOperatorWriter.BeginOptionalContent(ContentStream.InternalStream, ocg.UniqueName);
        }

        public void EndOptionalContentGroup()
        {
            ContentOperatorWriter.EndMarkedContent(ContentStream.InternalStream);
        }

        PdfCosStream m_header;
        PdfCosStream m_footer;
    }
}
