using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
 	/// <summary>
    /// Represents a helper class that dispatches background rendering requests.
    /// </summary>
    internal class StubQueue : IDisposable
    {
       /// <summary>
       /// Post-incremented per batch sent to the worker; the first batch gets 0.
       /// </summary>
       private uint idCounter;
       private XmlFileLayout viewDisposer;
       private OptionsOptions worker;
       /// <summary>
       /// Reused across batches; it is only replaced by a larger one.
       /// </summary>
       private int[] imageBuffer;
       private PackageSet packageSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="StubQueue"/> class.
        /// </summary>
        internal StubQueue(XmlFileLayout viewDisposer)
        {
            this.viewDisposer = viewDisposer;
            packageSet = new PackageSet();

            // create background renderer.
            worker = new OptionsOptions(this);
            worker.rootCaption += new SendOrPostCallback(ExitIcon);
            worker.firstVersion += new SendOrPostCallback(FreeConfig);
            worker.nodeCache += new SendOrPostCallback(ResolveConfig);

            idCounter = 0;
        }

        /// <summary>
        /// Gets the rendering view disposer.
        /// </summary>
        internal XmlFileLayout EditResource
        {
            get { return viewDisposer; }
        }
		
        /// <summary>
        /// Gets the rendering request manager.
        /// </summary>
        internal PackageSet DeploySelection
        {
            get { return packageSet; }
        }

        /// <summary>
        /// Gets or sets the factory object to create specific instance for each thread.
        /// </summary>
        internal MivaFen.Rendering.Core.IGraphicRendererFactory GenerateConfig
        {
            get
            {
                return worker.ReduceTemplate;
            }

            set
            {
                worker.ReduceTemplate = value;
            }
        }

        /// <summary>
        /// Gets a value from the background renderer.
        /// </summary>
        internal bool AddView
        {
            get { return worker.ExtractOptions; }
        }

        /// <summary>
        /// Starts rendering of the requested backgrounds.
        /// </summary>
        /// <returns>The backgrounds keyed by identifier.</returns>
        internal Dictionary<long, ConditionProvider> AddDomain(Dictionary<long, ConditionProvider> requests, AssemblyProvider requestTracker, int annotationState, double zoom, double dpi)
        {
            // cache for rendered bitmaps.
            Dictionary<long, ConditionProvider> renderedBitmaps = new Dictionary<long, ConditionProvider>();

            // pages to render.
            List<ConditionProvider> pagesToRender = new List<ConditionProvider>();

            // analyze bitmaps and create backgrounds.
            foreach (KeyValuePair<long, ConditionProvider> pair in requests)
            {
                // packageSet returns its tracked instance for this request. Its DeleteRegistry
                // says whether pixels are still needed.
                ConditionProvider renderRequest = this.packageSet.AddView(pair.Value);

                if (!renderRequest.DeleteRegistry) // bitmap already rendered.
                {
                    renderedBitmaps.Add(pair.Key, renderRequest);
                }
                else
                {
                    // Tiles are queued only when the tracker does not have them yet. LoadAspect
                    // then registers them, so a tile is not sent twice.
                    if (!requestTracker.UpdatePage(pair.Value))
                    {
                        pagesToRender.Add(renderRequest);
                        renderRequest.AllocateEditor();
                        requestTracker.LoadAspect(renderRequest);
                    }

                    // Keyed by the tracked instance's own identifier, not by the request's key.
                    renderedBitmaps.Add(renderRequest.OrderSymbol, renderRequest);
                }
            }
			
            // The whole batch takes its request type from the first tile, so all tiles must share
            // one page or one annotation request.
            if (pagesToRender.Count > 0)
            {
                PathTable pageRequest = pagesToRender[0].HideBuilder as PathTable;

                if (pageRequest != null)
                {
                    pageRequest.FormatMethod();
                }

                // get convert boundaries.
                int[] boundaries = DisableTextFile(pagesToRender);

                // get rendering lists.
                LineSerializer renderingListCollection = null;
                MivaFen.Rendering.PdfRenderList renderList = null;

                if (pageRequest != null) // get render list for page.
                {
                    renderingListCollection = this.viewDisposer.Document.ConnectStore(this.viewDisposer.UISyncContext, pageRequest.SaveClient.Page);
                    renderList = renderingListCollection.ExitSolution;
                }
                else // get render list for annotation state.
                {
                    // A non-page request must be an AssistantToken here; any other type makes this
                    // null.
                    AssistantToken interRequest = pagesToRender[0].HideBuilder as AssistantToken;

                    PdfPage page = interRequest.CopyIcon.VisualPage.Page;
                    PdfAnnotation annotation = interRequest.CopyIcon.Annotation;
                    int index = page.Annotations.IndexOf(annotation);

                    // The annotation-only list is built once, then the flag is cleared so later
                    // batches use the page's lists.
                    if (interRequest.CopyIcon.RegisterNetwork)
                    {
                        renderingListCollection = this.viewDisposer.Document.DisableTextFile(this.viewDisposer.UISyncContext, annotation);
                        interRequest.CopyIcon.RegisterNetwork = false;
                    }
                    else
                    {
                        renderingListCollection = this.viewDisposer.Document.ConnectStore(this.viewDisposer.UISyncContext, page);
                    }

                    // Slot 2*index+state, state 0 normal and 1 rollover. Index 3 in state 1 gives
                    // slot 7.
                    renderList = renderingListCollection.EditResource[2 * index + annotationState];
                }

                // get image buffer used by worker thread.
                this.imageBuffer = UncheckImage(boundaries);

                // create render parameters for worker thread.
                TextFileHelper workerParameters = new TextFileHelper(this.viewDisposer.UISyncContext, pagesToRender, boundaries, zoom, dpi, renderingListCollection, renderList, this.imageBuffer);
                // Carries the annotation state back to the callbacks below.
                workerParameters.ReduceTemplate = annotationState;
                workerParameters.RegisterStream = this.idCounter++;

                // pass background.
                this.worker.UpdateClient(workerParameters, new PdfDocumentView.FunctionProvider(this.viewDisposer.DocumentID, this.viewDisposer.ScaledZoom, this.viewDisposer.ScreenDpi, this.viewDisposer.AvailableClientSize));
            }

            // Returns before rendering completes; pending tiles are filled in later through the
            // worker callbacks.
            return renderedBitmaps;
        }

        /// <summary>
        /// Handles conversion of backgrounds to render list.
        /// </summary>
        /// <param name="state">The parameters.</param>
        private void FreeConfig(object state)
        {
            // cast parameters.
            TextFileHelper parameters = (TextFileHelper)state;

            // The first tile's request handles the whole list, relying on the batch sharing one
            // request.
            parameters.ResolveConfig[0].HideBuilder.JoinServer(parameters.ResolveConfig, parameters.ReduceTemplate);

            // update rendering requests.
            this.packageSet.DeploySelection(parameters.ResolveConfig);
        }

        /// <summary>
        /// Signals that rendering complete.
        /// </summary>
        /// <param name="state">The parameters.</param>
        private void ExitIcon(object state)
        {
            // cast parameters.
            TextFileHelper parameters = (TextFileHelper)state;
            
            // update rendered status.
            List<ConditionProvider> shapes = parameters.ResolveConfig;
            
            foreach (ConditionProvider item in shapes)
            {
                // Flags are reset on every tile before the request is told rendering finished.
                item.DeleteRegistry = false;
                item.RebuildDrive = false;
            }

            shapes[0].HideBuilder.RebuildDrive(shapes, true, parameters.ReduceTemplate, this.viewDisposer.ExtraData);
        }

        /// <summary>
        /// Signals that all rendering requests completed.
        /// </summary>
        /// <param name="state">The parameters.</param>
        private void ResolveConfig(object state)
        {
            // signal that all pages rendered.
            this.viewDisposer.RenderingRequestsCompleted();
        }

        /// <summary>
        /// Sets render page request status to finished for background.
        /// </summary>
        /// <param name="hashCode">The hash code.</param>
        internal void RegisterStream(int hashCode)
        {
            this.packageSet.AddDomain(hashCode);
        }

        /// <summary>
        /// Resets render request.
        /// </summary>
        internal void ConnectStore()
        {
            this.packageSet.FreeConfig();
        }

        /// <summary>
        /// Calculates conversion boundaries.
        /// </summary>
        /// <param name="backgrounds">The backgrounds.</param>
        /// <returns>Convert boundaries.</returns>
        private int[] DisableTextFile(List<ConditionProvider> backgrounds)
        {
            // get image offsets.
            int offsetX = int.MaxValue;
            // Start values any tile replaces. An empty list would return them unchanged, but this
            // is called only with tiles.
            int offsetY = int.MaxValue;

            // get image sizes.
            int width = int.MinValue;
            int height = int.MinValue;

            foreach (ConditionProvider background in backgrounds)
            {
                // offsets.
                if (background.CleanToolbox < offsetX)
                {
                    offsetX = background.CleanToolbox;
                }

                if (background.SplitNode < offsetY)
                {
                    offsetY = background.SplitNode;
                }

                // size.
                if ((background.CleanToolbox + background.ResolveClient) > width)
                {
                    // Holds the right edge, not a size. The result is {left, top, right, bottom}.
                    width = (background.CleanToolbox + background.ResolveClient);
                }

                if ((background.SplitNode + background.RemoveLine) > height)
                {
                    height = (background.SplitNode + background.RemoveLine);
                }
            }

            return new int[] { offsetX, offsetY, width, height };
        }

        /// <summary>
        /// Returns an image buffer large enough for the boundaries.
        /// </summary>
        /// <param name="boundaries">The convert boundaries.</param>
        /// <returns>The image buffer.</returns>
        internal int[] UncheckImage(int[] boundaries)
        {
            // Tiles at columns 1 and 2 with widths 512 and 300: left 512, right 1024 + 300 = 1324,
            // width 812.
            int actualWidth = boundaries[2] - boundaries[0];
            int actualHeight = boundaries[3] - boundaries[1];

            // create new buffer.
            if (imageBuffer == null || imageBuffer.Length < actualWidth * actualHeight)
            {
                // 256 extra per axis lets slightly larger batches reuse the buffer. An 812×512
                // need of 415,744 allocates 1068×768 = 820,224.
                imageBuffer = new int[(actualWidth + 256) * (actualHeight + 256)];
            }

            return imageBuffer;
        }

        /// <summary>
        /// Stops the background renderer and releases resources.
        /// </summary>
        public void Dispose()
        {
            // Blocks the caller until the worker sets the event, so handlers are removed and
            // packageSet is disposed only after the worker stops.
            using (ManualResetEventSlim resetEvent = new ManualResetEventSlim(false))
            {
                // stop worker thread.
                worker.HideConnection(resetEvent);

                resetEvent.Wait();
            }

            // unsubscribe from worker thread events.
            worker.rootCaption -= new SendOrPostCallback(ExitIcon);
            worker.firstVersion -= new SendOrPostCallback(FreeConfig);

            worker = null;

            packageSet.Dispose();
        }
    }
}
