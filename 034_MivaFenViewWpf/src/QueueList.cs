/*
 * Turns tile requests into render jobs. AddPackage looks up each tile in the WindowInfo cache and
 * gathers the ones still to draw. It then picks the renderer for the page or annotation that owns
 * them and enqueues one ImageContext on the ToolboxSet queue. The queue's three events call back
 * here. One has the owner draw the tiles and stores them in the cache, one clears the tiles'
 * pending flags and passes them to the owner's DetachPlugin, and one tells the view through
 * ReduceQueue. A single pixel buffer is reused across requests and grown only when a request needs
 * more.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Windows;
using MivaFen.Rendering;
using System.Threading;
using MivaFen.Graphics;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.View.Content;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class QueueList : IDisposable
    {
        /// <summary>
        /// Numbers the enqueued requests in order; as an unchecked uint it wraps to 0 after its
        /// maximum.
        /// </summary>
        uint m_uiRequestCounter;

        PdfDocumentView m_View;

        ToolboxSet m_RenderingQueue;

        WindowInfo m_ImageCache;

        int[] m_PreviousBuffer;

        internal QueueList(PdfDocumentView view)
        {
            this.m_View = view;
            this.m_ImageCache = new WindowInfo();

            this.m_RenderingQueue = new ToolboxSet(this);

            this.m_RenderingQueue.wrapperCollection += RenderingQueue_OnRender;
            this.m_RenderingQueue.nodeCount += RenderingQueue_OnImageRender;
            this.m_RenderingQueue.log += new SendOrPostCallback(AddTileToCacheFinished);
            this.m_uiRequestCounter = 0;
        }

        internal PdfDocumentView SelectDatabase
        {
            get
            {
                return this.m_View;
            }
        }

        internal WindowInfo PublishPartition
        {
            get
            {
                return this.m_ImageCache;
            }
        }

        internal IGraphicRendererFactory QuoteEmulator
        {
            get { return this.m_RenderingQueue.InsertToolbox; }
            set { this.m_RenderingQueue.InsertToolbox = value; }
        }

        internal bool ClearView
        {
            get { return this.m_RenderingQueue.GenerateBuilder; }
        }

        /// <summary>
        /// Returns every requested tile, either as the image WindowInfo.ClearView hands back or as
        /// a tile marked pending. Tiles with OrderAspect clear are kept under their request key and
        /// not rendered again. Pending tiles are queued only if inputArray.DisposeMemory does not
        /// report them. Queued tiles get AllocateStream and are registered with inputArray through
        /// UnregisterPane.
        /// </summary>
        internal Dictionary<long, ConditionScope> AddPackage(Dictionary<long, ConditionScope> tiles, ControlTree inputArray, int iOrder, double dScaleX, double dScaleY)
        {
            Dictionary<long, ConditionScope> cachedTiles = new Dictionary<long, ConditionScope>();
            List<ConditionScope> lstTilesToAdd = new List<ConditionScope>();

            foreach (KeyValuePair<long, ConditionScope> kvp in tiles)
            {
                KeyValuePair<long, ConditionScope> nested0 = kvp;
                ConditionScope nested = this.m_ImageCache.ClearView(nested0.Value);

                if (!nested.OrderAspect) {
                    cachedTiles.Add(nested0.Key, nested);
                    continue;
                }

                if (!inputArray.DisposeMemory(nested0.Value))
                {
                    lstTilesToAdd.Add(nested);
                    nested.AllocateStream();
                    inputArray.UnregisterPane(nested);
                }

                cachedTiles.Add(nested.ClearProject, nested);
            }

            if (lstTilesToAdd.Count > 0)
            {
                int[] nested1 = this.GetBufferOffset(lstTilesToAdd);

                // Only the first tile's owner is examined, so all tiles in one call are expected
                // to share it. A page owner (GroupDictionary) is marked as rendering through
                // DisconnectView and uses the page renderer's CloseDomain list. Any other owner is
                // read as an AspectLoader.
                GroupDictionary nested2 = lstTilesToAdd[0].SearchCondition as GroupDictionary;

                PluginFactory nested3 = null;
                PdfRenderList nested4 = null;

                if (nested2 != null) {
                    nested2.DisconnectView();

                    nested3 = this.m_View.Document.UnregisterMethod(this.m_View, nested2.DisposeOptions.Page);
                    nested4 = nested3.CloseDomain;                  
                } else {
                    AspectLoader nested8 = lstTilesToAdd[0].SearchCondition as AspectLoader;
                    PdfPage page = nested8.PrintBitmap.VisualPage.Page;
                    PdfAnnotation pdfAnnotation = nested8.PrintBitmap.Annotation;

                    int index = page.Annotations.IndexOf(pdfAnnotation);
                    
                    // When DeleteFunction is set, a renderer made for this single annotation is
                    // used. The flag is then cleared, so the next request uses the page renderer.
                    if (nested8.PrintBitmap.DeleteFunction) {
                       nested3 = this.m_View.Document.JoinToolbar(this.m_View, pdfAnnotation);
                       nested8.PrintBitmap.DeleteFunction = false;
                    } else {
                       nested3 = this.m_View.Document.UnregisterMethod(this.m_View, page);
                    }

                    // The list holds two slots per annotation, with iOrder as the offset, so
                    // annotation index 3 with iOrder 1 reads entry 7.
                    nested4 = nested3.SelectDatabase[2 * index + iOrder];            
                }
               
                // The buffer is stored before the context is built, so every context whose area
                // fits receives this same array.
                this.m_PreviousBuffer = this.JoinToolbar(nested1);

                ImageContext context = new ImageContext(m_View.UISyncContext, lstTilesToAdd, nested1, dScaleX, dScaleY, nested3, nested4, this.m_PreviousBuffer);
                context.InsertToolbox = iOrder;      
      
                context.UncheckPage = m_uiRequestCounter++;

                // The DatabaseSet records the document ID, zoom, screen DPI and client size at the
                // moment the request is enqueued.
                this.m_RenderingQueue.ToggleAssistant(context, new PdfDocumentView.DatabaseSet(m_View.DocumentID, m_View.Zoom, m_View.ScreenDpi, m_View.AvailableClientSize));
            }

            return cachedTiles;
        }

        /// <summary>
        /// Has the tiles' owner draw them through ShowSolution, then stores them in the cache.
        /// WindowInfo skips any tile still flagged IncreaseView or BuildMemory.
        /// </summary>
        void RenderingQueue_OnImageRender(object obj)
        {
            ImageContext context = (ImageContext)obj;

            context.CloneView[0].SearchCondition.ShowSolution(context.CloneView, context.InsertToolbox);
            this.m_ImageCache.PublishPartition(context.CloneView);
        }

        /// <summary>
        /// Clears the OrderAspect and IncreaseView flags that WindowInfo.ClearView set on every
        /// tile. It then passes the whole set to the owner's DetachPlugin with loadThumbnail true,
        /// which for a page owner runs its DisconnectStub.
        /// </summary>
        void RenderingQueue_OnRender(object obj)
        {
            ImageContext context = (ImageContext)obj;

            foreach (ConditionScope tile in context.CloneView)
            {
                tile.OrderAspect = false;
                tile.IncreaseView = false;
            }

            context.CloneView[0].SearchCondition.DetachPlugin(context.CloneView, true, context.InsertToolbox, this.m_View.ExtraData);
        }

        /// <summary>
        /// Runs through the queue's SendOrPostCallback event and only tells the view to
        /// ReduceQueue.
        /// </summary>
        void AddTileToCacheFinished(object userData)
        {
            this.m_View.ReduceQueue();
        }

        /// <summary>
        /// Sets OrderAspect on cached images of the given order, so a later AddPackage no longer
        /// treats them as ready.
        /// </summary>
        internal void UncheckPage(int iOrder)
        {
            this.m_ImageCache.AddPackage(iOrder);
        }

        /// <summary>
        /// Disposes and drops every cached image.
        /// </summary>
        internal void UnregisterActivator()
        {
            this.m_ImageCache.PublishTreeNode();
        }

        /// <summary>
        /// The min/max variables hold positions, not widths. The method returns the left, top,
        /// right and bottom of all tiles. For example, 512×512 and 276×512 tiles at 0,0 and 512,0
        /// give 0, 0, 788, 512. It is only called with a non-empty list.
        /// </summary>
        int[] GetBufferOffset(List<ConditionScope> tile)
        {
            int iMinWidth = Int32.MaxValue;
            int iMinHeight = Int32.MaxValue;
            int iMaxWidth = Int32.MinValue;
            int iMaxHeight = Int32.MinValue;

            foreach (ConditionScope nested in tile)
            {
                if (nested.PrintMenuItem < iMinWidth) 
                { 
                    iMinWidth = nested.PrintMenuItem;
                }

                if (nested.RegisterAction < iMinHeight) 
                {
                    iMinHeight = nested.RegisterAction;
                }

                if ((nested.PrintMenuItem + nested.HideMemory) > iMaxWidth) 
                {
                    iMaxWidth = nested.PrintMenuItem + nested.HideMemory;
                }

                if ((nested.RegisterAction + nested.CleanDeployment) > iMaxHeight) 
                {
                    iMaxHeight = nested.RegisterAction + nested.CleanDeployment;
                }                    
            }

            return new int[4] { iMinWidth, iMinHeight, iMaxWidth, iMaxHeight };
        }

        /// <summary>
        /// Keeps the current buffer while it has at least width × height ints. Otherwise it
        /// allocates one with 256 extra on each dimension, so slightly larger requests fit later. A
        /// 788 by 512 box needs 403456 ints and, if the buffer is too small, gets 1044 × 768 =
        /// 801792.
        /// </summary>
        internal int[] JoinToolbar(int[] offsets)
        {
            int width = offsets[2] - offsets[0];
            int height = offsets[3] - offsets[1];            

            if (this.m_PreviousBuffer == null || this.m_PreviousBuffer.Length < (width * height))
            {
                this.m_PreviousBuffer = new int[(width + 256) * (height + 256)];
            }

            return this.m_PreviousBuffer;
        }

        /// <summary>
        /// Gives the queue an unsignalled event and blocks until the queue sets it. Only then are
        /// the handlers detached and the cache disposed.
        /// </summary>
        public void Dispose()
        {
            ManualResetEventSlim slim = new ManualResetEventSlim(false);
            this.m_RenderingQueue.UncheckAssembly(slim);

            slim.Wait();
            slim.Dispose();

            this.m_RenderingQueue.wrapperCollection -= RenderingQueue_OnRender;
            this.m_RenderingQueue.nodeCount -= RenderingQueue_OnImageRender;

            this.m_RenderingQueue = null;

            this.m_ImageCache.Dispose();
        }
    }
}
