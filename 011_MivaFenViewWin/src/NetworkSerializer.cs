/*
 * Coordinates tile rendering for a PdfCoreView. Finished bitmaps live in an AssemblySerializer
 * cache, and tiles still being rendered are tracked as RegistryProvider jobs keyed by the tile's
 * CloseDevice number. Resolve returns the cached bitmap and, through Disconnect, can queue a
 * thread-pool render when that bitmap is missing or not at the view's ReduceMenuItem scale. Each
 * job reports to EnableBookmark through the view's synchronization context, which caches or
 * releases the result.
 */
namespace MivaFen.View.Win
{
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class NetworkSerializer
    {
        // Fields
        private PdfCoreView view;
        private AssemblySerializer bitmapCache;
        /// <summary>
        /// In-flight render jobs by tile key; entries leave in the completion callback or when
        /// Disconnect replaces a job at another scale.
        /// </summary>
        private Dictionary<int, RegistryProvider> renderers;
        private IGraphicRendererFactory rendererFactory;

        // Constructors
        internal NetworkSerializer(PdfCoreView view)
        {
            this.view = view;
            this.bitmapCache = new AssemblySerializer();
            this.renderers = new Dictionary<int, RegistryProvider>();
        }

        // Properties
        internal AssemblySerializer QuoteDisk
        {
            get { return this.bitmapCache; }
        }

        internal IGraphicRendererFactory HideReference
        {
            get { return this.rendererFactory; }
            set { this.rendererFactory = value; }
        }

        // Methods
        internal void DetachOptions(Dictionary<int, ReferenceManager> visibleTiles)
        {
            using (Dictionary<int, RegistryProvider>.Enumerator enumerator = this.renderers.GetEnumerator())
            {
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, RegistryProvider> entry = enumerator.Current;
					// Jobs for tiles no longer visible are only cancelled here; they stay in
					// renderers until their completion callback removes them.
					if (!visibleTiles.ContainsKey(entry.Key))
					{
						entry.Value.CloneAction();
					}
				}
            }
        }

        internal ResourceSite Resolve(ReferenceManager propertyStore, double scale)
        {
            return this.Resolve(propertyStore, scale, true, true);
        }

        internal ResourceSite Resolve(ReferenceManager propertyStore, double scale, bool requestRender, bool ignoreScale)
        {
            ResourceSite site;
            site = this.bitmapCache.QuoteDisk(propertyStore.CloseDevice, scale, ignoreScale);
            if (requestRender)
            {
                // With ignoreScale true the caller may get a bitmap at an older scale to show
                // meanwhile, while a render at the current scale is still requested.
                if ((site == null) || (site.versionInitialized != this.view.ReduceMenuItem))
                {
                	PdfRenderList renderList = this.view.Document.DetachOptions(
						this.view, 
						propertyStore.BatchBuild.dataHeader.Page);
                    if (renderList != null)
                    {
                        this.Disconnect(propertyStore, renderList);
                    }
                }
            }
            return site;
        }

        internal void Disconnect(ReferenceManager propertyStore, PdfRenderList renderList)
        {
            double scale = this.view.ReduceMenuItem;
            ResourceSite site = this.bitmapCache.QuoteDisk(propertyStore.CloseDevice, scale, true);
            // The cache is checked with ignoreScale true, so the lookup itself never releases a
            // stale bitmap; a scale mismatch is then treated as absent.
            if ((site == null) || (site.versionInitialized != scale))
            {
                if (this.renderers.ContainsKey(propertyStore.CloseDevice))
                {
                    RegistryProvider provider;
                    provider = this.renderers[propertyStore.CloseDevice];
                    // A running job at a different scale is cancelled and forgotten; a job already
                    // at this scale is left alone, so nothing new is queued.
                    if (provider.DisposeServer.versionInitialized != scale)
                    {
                        provider.CloneAction();
                        this.renderers.Remove(propertyStore.CloseDevice);
                    }
                }
                if (!this.renderers.ContainsKey(propertyStore.CloseDevice))
                {
                    object[] objArray1 = new object[] { this.rendererFactory };
                    site = new ResourceSite(propertyStore);
                    // One int per pixel: tile width (propStoreID - currentPropStore) times height
                    // (timerPosition - dataHeader); the site then pins this buffer and wraps it in
                    // a Bitmap.
                    site.Disconnect = new int[(propertyStore.propStoreID - propertyStore.currentPropStore) * (propertyStore.timerPosition - propertyStore.dataHeader)];
                    site.versionInitialized = scale;
                    site.DetachOptions(objArray1);
                    // Resolution is scale * Dpi / 72, which RegistryProvider divides by 100; for
                    // example, scale 100 at 72 dpi gives 100 and a zoom of 1.0.
                    RegistryProvider provider = new RegistryProvider(site, scale * this.view.Dpi / 72.0, this.view.Clean, this.view.PrintControl);
                    if (this.rendererFactory != null)
                    {
                        provider.AllocateDatabase = this.rendererFactory.CreateRenderer();
                    }
                    this.renderers[propertyStore.CloseDevice] = provider;
                    // The completion handler is attached before the job is queued, so it is in
                    // place when the worker posts back.
                    provider.propStoreLength += new SendOrPostCallback(this.EnableBookmark);
                    ThreadPool.QueueUserWorkItem(new WaitCallback(provider.BatchBuild), renderList);
                }
            }
        }

        private void EnableBookmark(object state)
        {
            RegistryProvider provider = (RegistryProvider) state;
            provider.propStoreLength -= new SendOrPostCallback(this.EnableBookmark);
            this.renderers.Remove(provider.DisposeServer.pathPosition.CloseDevice);
            // Only a job that was not cancelled hands its bitmap to the cache and the view; a
            // cancelled job's bitmap is released here instead.
            if (!provider.EnableBookmark)
            {
                this.bitmapCache.ResolveDrive(provider.DisposeServer);
                this.view.ChangeAddin(provider.DisposeServer);
            }
            else
            {
                provider.DisposeServer.Resolve();
            }
            provider.DisposeServer = null;
            // When no jobs remain, the view is notified and cached bitmaps not at the current
            // scale are released.
            if (this.renderers.Count == 0)
            {
                this.view.EditServer();
                this.bitmapCache.Resolve(this.view.ReduceMenuItem);
            }
        }

        internal void DisposeServer(int pageIndex)
        {
            using (Dictionary<int, RegistryProvider>.Enumerator enumerator = this.renderers.GetEnumerator())
            {
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, RegistryProvider> entry = enumerator.Current;
					// Cancels each job whose tile's FormatDrive equals pageIndex; removal again
					// waits for that job's completion callback.
					if (entry.Value.DisposeServer.pathPosition.FormatDrive == pageIndex)
					{
						entry.Value.CloneAction();
					}
				}
            }
        }

        internal void AllocateDatabase(ReferenceManager propertyStore)
        {
            this.bitmapCache.HideReference(propertyStore);
        }

        internal void SaveConfig()
        {
            this.bitmapCache.DetachOptions();
        }
    }
}
