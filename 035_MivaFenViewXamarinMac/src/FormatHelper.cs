/*
 * Provides three rendering helpers. ResourceTable builds one PdfPage's PdfRenderList and posts its
 * own instance back through a SynchronizationContext. StreamSet caches render lists per page and
 * evicts the least recently used one. CommandLoader loads a byte block once from an embedded
 * resource and reads length-prefixed UTF-16 strings out of it.
 */
using System;
using System.Threading;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	//---------------------------------------------------
    //ResourceTable
    //---------------------------------------------------
    internal class ResourceTable
    {
    	private PdfPage page;
        private SynchronizationContext synchronizationContext;
        private PdfPageRenderer pageRenderer;
        /// <summary>
        /// Volatile, so a stop written by CloneVector on another thread is read fresh in
        /// DisposeResource.
        /// </summary>
        private volatile bool stopped;
        private PdfRenderList renderList;
        /// <summary>
        /// This callback is posted when DisposeResource ends, so it must be assigned before then.
        /// </summary>
        internal SendOrPostCallback childColor;

        internal ResourceTable(PdfPage page, SynchronizationContext synchronizationContext, IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.synchronizationContext = synchronizationContext;
            this.pageRenderer = new PdfPageRenderer(page);

            if (rendererFactory != null)
            {
                this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }
        internal PdfPage ToggleDockingPane
        {
            get
            {
                return this.page;
            }
        }
        internal bool CleanNode
        {
            get
            {
                return this.stopped;
            }
        }
        internal PdfRenderList ProcessTemplate
        {
            get
            {
                return this.renderList;
            }
        }

        /// <summary>
        /// When not stopped, this builds the render list. A thrown exception is swallowed, and
        /// renderList then keeps its earlier value, which is null on the first run. The callback is
        /// posted in every case, including when stopped, so the receiver has to check CleanNode and
        /// ProcessTemplate itself.
        /// </summary>
        internal void DisposeResource(object state)
        {
            DateTime now = System.DateTime.Now;

            if (this.stopped == false)
            {
                try
                {
                    PdfRendererSettings settings = new PdfRendererSettings();

                    settings.IsViewerContext = true;
                    this.renderList = this.pageRenderer.ConvertPageToRenderList();
                }
                catch (Exception ex)
                {

                }
            }

            TimeSpan time = System.DateTime.Now.Subtract(now);

            this.synchronizationContext.Post(this.childColor, this);
        }

        /// <summary>
        /// The flag is set before the renderer is asked to stop, so a DisposeResource that has not
        /// yet begun skips conversion entirely.
        /// </summary>
        internal void CloneVector()
        {
            this.stopped = true;
            this.pageRenderer.StopPageToRenderListConversion();
        }
    }
    //---------------------------------------------------
    //StreamSet
    //---------------------------------------------------

    internal class StreamSet
    {
    	/// <summary>
    	/// Eviction limit, 32 by default, adjustable through RemoveXmlFile.
    	/// </summary>
    	private int maxCacheSize;
        private Dictionary<PdfPage, CacheEntry> cache;

    	internal StreamSet()
        {
            this.maxCacheSize = 32;
            this.cache = new Dictionary<PdfPage, CacheEntry>();
        }

        internal int RemoveXmlFile
        {
            get
            {
                return this.maxCacheSize;
            }
            set
            {
                this.maxCacheSize = value;
            }
        }

        /// <summary>
        /// Replaces a known page's render list or adds a new stamped entry. If the count then
        /// exceeds the limit, the oldest stamp is removed. Unlike ConfigFactory, nothing is
        /// disposed on replacement or eviction.
        /// </summary>
        internal void TestCommand(PdfPage page, PdfRenderList renderList)
        {           
            DateTime dt;

            if (this.cache.ContainsKey(page))
            {
                CacheEntry currentStream = this.cache[page];

                currentStream.renderList = renderList;
                dt = DateTime.Now; currentStream.lastAccessTicks = dt.Ticks;
            }
            else
            {
                CacheEntry newStream = new CacheEntry(renderList);

                dt = DateTime.Now; newStream.lastAccessTicks = dt.Ticks;

                // Add new start render list to the cache.
                this.cache[page] = newStream;

                if (this.cache.Count > this.maxCacheSize)
                {
                    // Cache is greater than maximum cache size, remove oldest from the cache.
                    long minCacheDateTime = long.MaxValue;
                    PdfPage removePage = null;

                    // Search start render lists for page with oldest datetime.
                    foreach (KeyValuePair<PdfPage, CacheEntry> pair in this.cache)
                    {
                        if (pair.Value.lastAccessTicks < minCacheDateTime)
                        {
                            minCacheDateTime = pair.Value.lastAccessTicks;
                            removePage = pair.Key;
                        }
                    }

                    if (removePage != null)
                    {
                        // Remove the oldest start render list.
                        bool removed = this.cache.Remove(removePage);
                    }
                }
            }
            
        }
        /// <summary>
        /// A hit refreshes the stamp, so reads count as use for eviction. A miss returns null.
        /// </summary>
        internal PdfRenderList QuoteDomain(PdfPage page)
        {           
            PdfRenderList renderList = null;

            if (this.cache.ContainsKey(page))
            {
                CacheEntry currentStream = this.cache[page];
                currentStream.lastAccessTicks = DateTime.Now.Ticks;
                renderList = currentStream.renderList;
            }

            return renderList;
        }
        internal void SearchImage(PdfPage page)
        {                    
            if (this.cache.ContainsKey(page))
            {
                bool removed = this.cache.Remove(page);
            }
        }
        internal void ToggleDockingPane()
        {           
            this.cache.Clear();
        }
        private class CacheEntry
        {
            internal PdfRenderList renderList;
            internal long lastAccessTicks;
            internal CacheEntry(PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }

    }


    internal class CommandLoader
    {
        /// <summary>
        /// Filled once by the static constructor and shared by all ExtractTreeNode calls.
        /// </summary>
        internal static byte[] variableID;		
        
        static CommandLoader()
        {
            if (variableID == null)
            {
				// The manifest resource name is kept Base64-encoded and converted to a UTF-8
				// string before lookup. The stream is then passed to TreeNodeEditor.UpdateView.
				string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
				byte[] nameBytes = System.Convert.FromBase64String(resourceName);
				resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);            	
				variableID = TreeNodeEditor.UpdateView (97, stream);
            }
        }

        /// <summary>
        /// The top bits of the prefix byte select its size. Top bit clear gives a one-byte length
        /// from 0 to 127. Bits 10 give two bytes carrying 14 bits, and bits 11 give four bytes
        /// carrying 30 bits. Example: 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 = 258 bytes, which
        /// decode as 129 UTF-16LE characters. A zero length returns an empty string.
        /// </summary>
        internal static string ExtractTreeNode(int offset)
        {
            int length = 0;

            if ((CommandLoader.variableID[offset] & 128) == 0)
            {   length = CommandLoader.variableID[offset];
                offset++;
            }
            else if ((CommandLoader.variableID[offset] & 64) == 0)
            {   length = ((CommandLoader.variableID[offset] & ~128) << 8); length |= CommandLoader.variableID[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((CommandLoader.variableID[offset] & ~192) << 24);
                length |= CommandLoader.variableID[offset + 1] << 16;
                length |= CommandLoader.variableID[offset + 2] << 8;
                length |= CommandLoader.variableID[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            string sString = (System.Text.Encoding.Unicode.GetString(CommandLoader.variableID, offset, length));

            return sString;
        }

        public CommandLoader()
        {
        }
    }
  
}
