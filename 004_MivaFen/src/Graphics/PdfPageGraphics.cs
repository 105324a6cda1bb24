/*
 * Keeps a page's drawing data in two stream fields: cosContentStream, set up by the constructor
 * and ApplyPageTransform, and NavigateRegistry, which Compress, Clear and OrderMenuItem place in
 * the page's Contents array. Compress swaps the current stream's data for its ConnectRegistry
 * result under FlateDecode and inserts a new stream after it, so later drawing lands after the
 * filtered part. Clear resets the state stack, Contents and Resources, and the optional content
 * methods pass whichever stream is current to ActivityContext.
 */
using System;
using System.IO;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Wraps the graphic elements placed in page
    /// </summary>
    public class PdfPageGraphics : PdfGraphics
    {
        /// <summary>
        /// Set by CompressAndClose and cleared by Clear; a new instance starts open.
        /// </summary>
        private bool m_closed;

        /// <summary>
        /// Initializes new instance of class.
        /// </summary>
        /// <param name="owner">The page object.</param>
        internal PdfPageGraphics(PdfPage owner, bool pdfxIntent, bool fdfIntent) 
            : base(owner)
        {
            // The pdfxIntent and fdfIntent flags go straight into the content stream's
            // ClientDesigner.
            this.cosContentStream.InternalStream = new Xamarin.Android.ClientDesigner(true, pdfxIntent, fdfIntent);
            this.m_closed = false;
        }

        /// <summary>
        /// Gets a value indicating whether the graphics is closed.
        /// </summary>
        internal bool IsClosed { get { return this.m_closed; } }

        internal void ApplyPageTransform(PdfStandardRectangle rect)
        {
            // Does nothing when the content stream's data is not a ClientDesigner.
            if (this.cosContentStream.InternalStream is Xamarin.Android.ClientDesigner)
            {
                int rotate = ((PdfPage)this.graphicsContainer).Rotation;

                // The corners and page rotation are written to a scratch stream first; GetBuffer
                // returns the whole underlying array, which can be longer than the data, so the
                // real Length is passed on.
                System.IO.MemoryStream stream = new System.IO.MemoryStream(128);
                Xamarin.Android.ActivityContext.OpenReference(stream, rect.LLX, rect.LLY, rect.URX, rect.URY, rotate);
                ((Xamarin.Android.ClientDesigner)this.cosContentStream.InternalStream).TestContext(stream.GetBuffer(), 0, (int)stream.Length);
            }
        }

        /// <summary>
        /// Drops every entry of the page's Contents array and makes a new, empty stream its only
        /// entry; the page is also set to draw under existing content, and its Graphics link is
        /// cleared.
        /// </summary>
        internal override void OrderMenuItem()
        {
            ((PdfPage)this.graphicsContainer).DeleteBuilder = false;
            ((PdfPage)this.graphicsContainer).SetGraphicsPosition(PdfPageGraphicsPosition.UnderExistingPageContent);
            ((PdfPage)this.graphicsContainer).Graphics = null; // reset asssociation
            // Contents must already be an array here; otherwise the as-cast yields null and Clear
            // throws.
            Core.Cos.PdfCosArray array = this.graphicsContainer.ContentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosArray;
            array.Clear();
            this.NavigateRegistry = new Core.Cos.PdfCosStream();
            this.NavigateRegistry.InternalStream = new Xamarin.Android.ClientDesigner(true, false, false);
            this.NavigateRegistry.HideQueue = true;
            array.Add(this.NavigateRegistry);
        }

        /// <summary>
        /// Compresses stream if such exists and close graphics.
        /// </summary>
        public void Compress()
        {
            Xamarin.Android.ClientDesigner oldStream = this.NavigateRegistry.InternalStream as Xamarin.Android.ClientDesigner;

            oldStream.IncreaseIcon();

            this.NavigateRegistry[Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
            this.NavigateRegistry.InternalStream = oldStream.ConnectRegistry();

            Core.Cos.PdfCosArray array = this.graphicsContainer.ContentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosArray;
            // IndexOf must run before NavigateRegistry is reassigned, because afterwards it would
            // look for the new stream, which is not yet in the array.
            int index = array.IndexOf(this.NavigateRegistry);

            this.NavigateRegistry = new Core.Cos.PdfCosStream();
            // The follow-on stream takes TestActivity from the old one and is inserted right after
            // it to keep content order; for example, Contents [s0] becomes [s0 filtered, s1].
            this.NavigateRegistry.InternalStream = new Xamarin.Android.ClientDesigner(false, oldStream.TestActivity, false);
            this.NavigateRegistry.HideQueue = true;
            array.Insert(index + 1, this.NavigateRegistry);
        }

        /// <summary>
        /// Compresses stream if such exists and closes graphics.
        /// </summary>
        public override void CompressAndClose()
        {
            // Reads the ClientDesigner from NavigateRegistry and stores its ConnectRegistry result
            // in cosContentStream with a FlateDecode filter; m_closed is set even when nothing is
            // converted.
            Xamarin.Android.ClientDesigner stream = this.NavigateRegistry.InternalStream as Xamarin.Android.ClientDesigner;
            if (stream != null)
            {
                this.cosContentStream[Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
                this.cosContentStream.InternalStream = stream.ConnectRegistry();
            }
            this.m_closed = true;
        }

        /// <summary>
        /// Clears graphics.
        /// </summary>
        public void Clear()
        {
            // clear state stack
            this.graphicsState.Clear();

            // always push graphics state containing default properties, represents defult graphics state.
            PdfGraphicsState state = new PdfGraphicsState();
            state.DashPhase = 9.9999999E7; // mark as modified
            state.DashPattern = new double[0]; // mark as modified
            state.LineCap = (PdfLineCap)99999; // mark as modified
            state.LineJoin = (PdfLineJoin)99999; // mark as modified

            // mcidCount restarts from zero together with the state stack.
            this.mcidCount = 0;
            this.graphicsState.Push(state);

            // clear graphic.
            this.NavigateRegistry = new Core.Cos.PdfCosStream();
            this.NavigateRegistry.InternalStream = new Xamarin.Android.ClientDesigner(true, false, false);
            this.NavigateRegistry.HideQueue = true;

            // A new Contents array that holds only the fresh stream, plus an empty Resources
            // dictionary, replaces what the page had, so earlier drawing and resource entries are
            // dropped from the container.
            Core.Cos.PdfCosArray array = new Core.Cos.PdfCosArray();
            this.graphicsContainer.ContentStreamContainer[Core.PdfNames.Contents] = array;
            array.Add(this.NavigateRegistry);
            this.graphicsContainer.ContentStreamContainer[Core.PdfNames.Resources] = new Core.Cos.PdfCosDictionary();

            this.m_closed = false;
        }

        /// <summary>
        /// Begins optional content we are currently drawing.
        /// </summary>
        /// <param name="optionalContent">The optional content group or optional content set we are currently drawing.</param>
        public void BeginOptionalContentGroup(Graphics.OptionalContent.PdfOptionalContentBase optionalContent)
        {
            // graphicsContainer must be a PdfPage that belongs to a document; otherwise
            // InvalidOperationException is thrown below.
            PdfPage target = this.graphicsContainer as PdfPage;

            if (target.Document == null)
            {
                throw new InvalidOperationException(Xamarin.Android.FunctionResolver.OpenNode(75753));
            }

            // This string is what ListRegistry writes into the current stream at the end, after
            // the group bookkeeping.
            string val = this.graphicsContainer.ReplaceTreeNode(optionalContent);
            Graphics.OptionalContent.PdfOptionalContentGroup ocg = optionalContent as Graphics.OptionalContent.PdfOptionalContentGroup;
            // A group is registered with the document's EnableMenu directly; any other content is
            // treated as a set, and each of its groups is registered.
            if (ocg != null)
            {
                target.Document.OptionalContentProperties.EnableMenu.Add(ocg);
            }
            else
            {
                Graphics.OptionalContent.PdfOptionalContentSet ocs = optionalContent as Graphics.OptionalContent.PdfOptionalContentSet;
                for (int i = 0; i < ocs.OptionalContentGroups.Count; i++)
                {
                    target.Document.OptionalContentProperties.EnableMenu.Add(ocs.OptionalContentGroups[i] as Graphics.OptionalContent.PdfOptionalContentGroup);
                }
            }

            // remember order 
            if (target.OptionalContentGroups.IndexOf(optionalContent) == -1)
            {
                // OrderMenuItem is raised only around this Add; the IndexOf check keeps each
                // content item in the page list once, in order of first use.
                target.OptionalContentGroups.OrderMenuItem = true;
                target.OptionalContentGroups.Add(optionalContent);
                target.OptionalContentGroups.OrderMenuItem = false;
            }
            
            Xamarin.Android.ActivityContext.ListRegistry(this.NavigateRegistry.InternalStream, val);
        }

        /// <summary>
        /// Ends optional content we are currently drawing.
        /// </summary>
        public void EndOptionalContentGroup()
        {
            // Writes to whichever stream is current now, so a Compress or Clear after
            // BeginOptionalContentGroup sends this call to a different stream from the begin call.
            Xamarin.Android.ActivityContext.PublishPartition(this.NavigateRegistry.InternalStream);
        }
    }
}
