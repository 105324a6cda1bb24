using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the drawing surface of a PDF page.
    /// </summary>
    public class PdfPageGraphics : PdfGraphics
    {
        bool contentStreamCompressed;

        /// <summary>
        /// is1 and is2 are passed straight to the SelectionInvoker that backs the content stream.
        /// </summary>
        internal PdfPageGraphics(PdfPage page, bool is1, bool is2): base (page)
        {
            cosContentStream.InternalStream = new SelectionInvoker(true, is1, is2);
            contentStreamCompressed = false;
        }

        internal bool IsContentStreamCompressed
        {
            get { return contentStreamCompressed; }
        }

        /// <summary>
        /// Writes the transformation for the page rectangle and rotation into the current content stream.
        /// </summary>
        /// <param name="rect">The page rectangle.</param>
        internal void BeginWriteToSeparateCompressedStream(PdfStandardRectangle rect)
        {
            // Does nothing unless the content stream is backed by a SelectionInvoker.
            SelectionInvoker sc = cosContentStream.InternalStream as SelectionInvoker;
            if (sc != null)
            {
                int rotation = (graphicsContainer as PdfPage).Rotation;
                System.IO.MemoryStream ms = new System.IO.MemoryStream(128);
                SolutionCollection.BatchBuildDrive(ms, rect.LLX, rect.LLY, rect.URX, rect.URY, rotation);
                // GetBuffer can be longer than the written data, so only ms.Length bytes are
                // passed on.
                sc.ConnectDrive(ms.GetBuffer(), 0, (int)ms.Length);
            }
        }

        internal override void CloseConnection()
        {
            (graphicsContainer as PdfPage).DisableDeployment = false;
            (graphicsContainer as PdfPage).SetGraphicsPosition(PdfPageGraphicsPosition.UnderExistingPageContent);
            (graphicsContainer as PdfPage).Graphics = null;
            // The page's Contents is expected to be a PdfCosArray; it is emptied and a single
            // fresh uncompressed stream becomes the current one.
            PdfCosArray contentStreamContainer = graphicsContainer.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            contentStreamContainer.Clear();
            Allocate = new PdfCosStream();
            Allocate.InternalStream = new SelectionInvoker(true, false, false);
            Allocate.TestServer = true;
            contentStreamContainer.Add(Allocate);
        }

        /// <summary>
        /// Will put all operators added to separate stream after it has been initialized to separate stream that will be compressed.
        /// </summary>
        public void Compress()
        {
            SelectionInvoker sc = Allocate.InternalStream as SelectionInvoker;
            
            // The current stream is finished and filtered with FlateDecode, then a new stream is
            // inserted right after it so later drawing goes on in document order.
            sc.BatchBuildDatabase();
            
            Allocate[PdfNames.Filter] = PdfNames.FlateDecode;
            Allocate.InternalStream = sc.DisablePane();

            PdfCosArray contentStreamContainer = graphicsContainer.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            int index = contentStreamContainer.IndexOf(Allocate);

            //we will have to create new stream
            Allocate = new PdfCosStream();
            // The new stream carries the CloneIcon setting of the one it follows.
            Allocate.InternalStream = new SelectionInvoker(false, sc.CloneIcon, false);
            Allocate.TestServer = true;
            contentStreamContainer.Insert(index + 1, Allocate);

        } //end of Compress

        /// <summary>
        /// Close and compress the current graphics context.
        /// </summary>
        public override void CompressAndClose()
        {
            SelectionInvoker sc = Allocate.InternalStream as SelectionInvoker;
            // If Allocate is not a SelectionInvoker, nothing is filtered, but the graphics are
            // still flagged as compressed.
            if (sc != null)
            {
                cosContentStream[PdfNames.Filter] = PdfNames.FlateDecode;
                cosContentStream.InternalStream = sc.DisablePane();
            }
            contentStreamCompressed = true;
        } //end of CompressAndClose

        /// <summary>
        /// Erases all content from page.
        /// </summary>
        public void Clear()
        {
            // The graphics-state stack is reset to one entry whose dash, cap and join hold values
            // no real setting uses, so the next real setting always counts as a change and gets
            // written.
            graphicsState.Clear();
            PdfGraphicsState defGraphicsState = new PdfGraphicsState();
            defGraphicsState.DashPhase = 99999999;
            defGraphicsState.DashPattern = new double[0];
            defGraphicsState.LineCap = (PdfLineCap)99999;
            defGraphicsState.LineJoin = (PdfLineJoin)99999;
            mcidCount = 0;
            graphicsState.Push(defGraphicsState);

            Allocate = new PdfCosStream();
            Allocate.InternalStream = new SelectionInvoker(true, false, false);
            Allocate.TestServer = true;
            PdfCosArray contentStreamContainer = new PdfCosArray();
            // Contents and Resources are replaced outright; any content or resources the page held
            // before are dropped.
            graphicsContainer.ContentStreamContainer[PdfNames.Contents] = contentStreamContainer;
            contentStreamContainer.Add(Allocate);
            graphicsContainer.ContentStreamContainer[PdfNames.Resources] = new PdfCosDictionary();
            contentStreamCompressed = false;
        }

        /// <summary>
        /// Marks the beginning of a content's optional content group that controls its visibility.
        /// </summary>
        /// <param name="optionalContent">The optional content group that controls the visibility of the content between the BeginOptionalContentControls and EndOptionalContentControls methods.
        ///  Optional content group or optional content set must have been previously added to the document OptionalContentGroups property.
        /// </param>
        public void BeginOptionalContentGroup(PdfOptionalContentBase optionalContent)
        {
            PdfPage page = graphicsContainer as PdfPage;
            // Optional content is registered on the document, so a page not yet in a document is
            // rejected.
            if (page.Document == null)
            {
                throw new InvalidOperationException("The page must be included in a document before creating optional content.");
            }

            string propertyName = graphicsContainer.BuildStore(optionalContent);

            PdfOptionalContentGroup ocg = optionalContent as PdfOptionalContentGroup;
            if (ocg != null)
            {
                page.Document.OptionalContentProperties.RegisterView.Add(ocg);
            }
            else
            {
                // Anything that is not a group is treated as a set; any other
                // PdfOptionalContentBase subtype makes ocs null and throws here.
                PdfOptionalContentSet ocs = optionalContent as PdfOptionalContentSet;
                for (int i = 0; i < ocs.OptionalContentGroups.Count; i++)
                {
                    page.Document.OptionalContentProperties.RegisterView.Add(ocs.OptionalContentGroups[i] as PdfOptionalContentGroup);
                }
            }

            // Duplicate entries are skipped; CloseConnection stays true only while the add runs.
            if (page.OptionalContentGroups.IndexOf(optionalContent) < 0)
            {
                page.OptionalContentGroups.CloseConnection = true;
                page.OptionalContentGroups.Add(optionalContent);
                page.OptionalContentGroups.CloseConnection = false;
            }

            // Must be paired with EndOptionalContentGroup on the same current stream.
            SolutionCollection.RebuildDeployment(Allocate.InternalStream, propertyName);
        }

        /// <summary>
        /// Marks the end of a content's optional content group.
        /// </summary>
        public void EndOptionalContentGroup()
        {
            SolutionCollection.CleanContext(Allocate.InternalStream);
        }

    } //end of PdfPageGraphics
}
