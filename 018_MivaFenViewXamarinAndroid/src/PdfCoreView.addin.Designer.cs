using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
    internal class AddinDesigner
    {
        private PdfCoreView view;
        private ImageService imageCache;

        private Dictionary<int, DeploymentScope> renderTasks;

        private IGraphicRendererFactory rendererFactory;

        internal AddinDesigner(PdfCoreView view)
        {
            this.view = view;

            imageCache = new ImageService();

            renderTasks = new Dictionary<int, DeploymentScope>();
        }

        internal ImageService QuoteSolution
        {
            get
            {
                return imageCache;
            }
        }

        internal IGraphicRendererFactory ExtractDisk
        {
            get
            {
                return rendererFactory;
            }

            set
            {
                rendererFactory = value;
            }
        }

        internal void EnableMenu(Dictionary<int, OutlineScope> visiblePages)
        {
            foreach (KeyValuePair<int, DeploymentScope> b in renderTasks)
            {
                if (!visiblePages.ContainsKey(b.Key))
                {
                    b.Value.SortContext();
                }
            }
        }

        internal ToolbarCollection RebuildToolbar(OutlineScope pageLayout, double zoom)
        {
            return RebuildToolbar(pageLayout, zoom, true, true);
        }

        internal ToolbarCollection RebuildToolbar(OutlineScope pageLayout, double zoom, bool startRendering, bool exactMatch)
        {
            ToolbarCollection image_data = this.imageCache.QuoteSolution(pageLayout.AttachAspect, zoom, exactMatch);

            if (startRendering)
            {
                if ((image_data == null) || (image_data.outputList != this.view.ReplaceTreeNode))
                {
                    PdfRenderList page = this.view.Document.EnableMenu(this.view, pageLayout.SearchView.pathEnabled.Page);

                    if (page != null)
                    {
                        NavigateRegistry(pageLayout, page);
                    }
                }
            }
            return image_data;
        }

        internal void NavigateRegistry(OutlineScope pageLayout, PdfRenderList renderList)
        {
            double dpi = this.view.ReplaceTreeNode;

            ToolbarCollection image_data = this.imageCache.QuoteSolution(pageLayout.AttachAspect, dpi, true);

            if ((image_data == null) || (image_data.outputList != dpi))
            {
                if (renderTasks.ContainsKey(pageLayout.AttachAspect))
                {
                    DeploymentScope rendering_task = renderTasks[pageLayout.AttachAspect];

                    if (rendering_task.AttachDatabase.outputList != dpi)
                    {
                        rendering_task.SortContext();

                        renderTasks.Remove(pageLayout.AttachAspect);
                    }
                }

                if (!renderTasks.ContainsKey(pageLayout.AttachAspect))
                {
                    object[] rendering_params = new object[] { rendererFactory };

                    image_data = new ToolbarCollection(pageLayout);
                    image_data.NavigateRegistry = new int[(pageLayout.parentValues - pageLayout.pathEnabled) * (pageLayout.nextOptions - pageLayout.lastName)];
                    image_data.outputList = dpi;
                    image_data.EnableMenu(rendering_params);

                    DeploymentScope task = new DeploymentScope(image_data, dpi * this.view.Dpi / 72d, this.view.ConnectRegistry, this.view.IncreaseIcon);

                    if (rendererFactory != null)
                    {
                        task.ExtractMethod = rendererFactory.CreateRenderer();
                    }

                    renderTasks[pageLayout.AttachAspect] = task;

                    task.reasonHeader += RemoveStream;

                    System.Threading.ThreadPool.QueueUserWorkItem(task.SearchView, renderList);
                }
            }
        }

        private void RemoveStream(object state)
        {
            DeploymentScope rendering_task = (DeploymentScope)state;

            rendering_task.reasonHeader -= RemoveStream;

            int page_key = rendering_task.AttachDatabase.containerCache.AttachAspect;
            DeploymentScope current_task;

            if (renderTasks.TryGetValue(page_key, out current_task) && current_task == rendering_task)
            {
                renderTasks.Remove(page_key);
            }

            if (!rendering_task.outputList)
            {
                imageCache.OrderMenuItem(rendering_task.AttachDatabase);

                this.view.ResolveBitmap(rendering_task.AttachDatabase);
            }
            else
            {
                rendering_task.AttachDatabase.RebuildToolbar();
            }

            rendering_task.AttachDatabase = null;

            if (renderTasks.Count == 0)
            {
                this.view.NavigateControl();

                imageCache.RebuildToolbar(this.view.ReplaceTreeNode);
            }
        }

        internal void SplitTextFile(int key)
        {
            foreach (KeyValuePair<int, DeploymentScope> b in renderTasks)
            {
                if (b.Value.AttachDatabase.containerCache.SplitTeltanex == key)
                {
                    b.Value.SortContext();
                }
            }
        }

        internal void AttachDatabase()
        {
            foreach (KeyValuePair<int, DeploymentScope> b in renderTasks)
            {
                b.Value.SortContext();
            }
        }

        internal void ExtractMethod(OutlineScope pageLayout)
        {
            imageCache.ExtractDisk(pageLayout);
        }

        internal void OpenTreeNode()
        {
            imageCache.EnableMenu();
        }
    }

    internal class DeploymentScope
    {
        private Dictionary<object, object> localResources;

        private Dictionary<object, object> sharedResources;

        private PdfTileRenderer tileRenderer;

        private double scale;

        internal volatile bool outputList;

        private System.Threading.SynchronizationContext syncContext;

        private ToolbarCollection imageData;

        internal System.Threading.SendOrPostCallback reasonHeader;

        private IGraphicRenderer graphicRenderer;

        private PdfRenderList renderList;

        private PdfRendererSettings rendererSettings;

        internal DeploymentScope(ToolbarCollection imageData, double dpi, 
        System.Threading.SynchronizationContext syncContext, Dictionary<object, object> sharedResources)
        {
            this.scale = dpi / 100d;

            this.imageData = imageData;

            this.syncContext = syncContext;

            this.sharedResources = sharedResources;

            this.localResources = new Dictionary<object, object>();

            this.rendererSettings = new PdfRendererSettings();
        }

        internal ToolbarCollection AttachDatabase
        {
            get
            {
                return imageData;
            }

            set
            {
                imageData = value;
            }
        }

        internal IGraphicRenderer ExtractMethod
        {
            get
            {
                return graphicRenderer;
            }

            set
            {
                graphicRenderer = value;
            }
        }

        internal PdfRenderList OpenTreeNode
        {
            get
            {
                return renderList;
            }

            set
            {
                renderList = value;
            }
        }

        internal PdfRendererSettings OpenReference
        {
            get
            {
                return rendererSettings;
            }

            set
            {
                rendererSettings = value;
            }
        }

        internal void SortContext()
        {
            outputList = true;

            if (tileRenderer != null)
            {
                tileRenderer.CancelRendering();
            }
        }

        internal void SearchView(object state)
        {
            PdfRenderList page = (PdfRenderList)state;

            OutlineScope ext_image_data = this.imageData.containerCache;

            DateTime start_time = DateTime.Now;

            tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = graphicRenderer;

            try
            {
                rendererSettings.BackgroundColor = -1;

                tileRenderer.RenderTile(imageData.containerCache.AttachAspect, imageData.NavigateRegistry,
                new BoundingBox(ext_image_data.nextManager[0], ext_image_data.nextManager[1], ext_image_data.nextManager[0]
                + ext_image_data.nextManager[2], ext_image_data.nextManager[1] + ext_image_data.nextManager[3]),
                ext_image_data.messageCount, ext_image_data.lastGenerator, ext_image_data.pathEnabled, ext_image_data.lastName, ext_image_data.parentValues - ext_image_data.pathEnabled,
                ext_image_data.nextOptions - ext_image_data.lastName, scale, scale, page, rendererSettings);
            }
            catch
            {
            }

            TimeSpan task_duration = (DateTime.Now).Subtract(start_time);

            syncContext.Post(reasonHeader, this);
        }

        internal void AttachAspect(object state)
        {
            SearchView(renderList);
        }
    }
}
