using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Plays the render commands of a page (DialogOptions records) onto a surface through a graphic
    /// renderer (the renderer's tile renderer, as part 029 builds it with its real names:
    /// PdfTileRenderer). BeginRender prepares the surface and the renderer, RenderCommand executes
    /// one command, EndRender releases the renderer. BitmapCollection spreads the same commands over
    /// several of these, one per thread.
    /// </summary>
    internal class PdfTileRenderer
    {
        private int threadID;
        private int threadCount;
        private Dictionary<object, object> renderingCache;

        protected bool enableRenderingCache;

        /// <summary>
        /// The graphic renderer; BeginRender creates the default one when none is set.
        /// </summary>
        protected OptionsLayout graphicRenderer;

        /// <summary>
        /// Called every 500 commands played by a whole-list render, to report progress.
        /// </summary>
        internal Action progressCallback;

        internal PdfTileRenderer(int threadID, int threadCount)
        {
            this.RenderNodeProvider = new DialogOptions.SymbolToken();
            this.threadID = threadID;
            this.threadCount = threadCount;
            this.renderingCache = new Dictionary<object, object>();
            this.enableRenderingCache = false;
        }

        internal PdfTileRenderer(int threadID, int threadCount, bool enableRenderingCache)
            : this(threadID, threadCount)
        {
            this.enableRenderingCache = enableRenderingCache;
        }

        internal OptionsLayout GraphicRenderer
        {
            get { return graphicRenderer; }
            set { graphicRenderer = value; }
        }

        /// <summary>
        /// Gives the command after a played one (a list render walks through it).
        /// </summary>
        internal DialogOptions.SymbolToken RenderNodeProvider { get; set; }

        /// <summary>
        /// Empties the rendering cache (pattern tiles kept for reuse).
        /// </summary>
        internal void Reset()
        {
            renderingCache.Clear();
        }

        /// <summary>
        /// Renders a whole command list: prepare, play every command up to the end-of-content one,
        /// release.
        /// </summary>
        internal void RenderSurface(FormAttribute surface, PartitionAttribute pageImageBounds, PartitionAttribute initialClipRectangle,
            ResourceTree pageBox, ResourceList settings, AddinLayout renderList, int rotation, double userUnit)
        {
            BeginRender(surface, pageImageBounds, initialClipRectangle, pageBox, settings, rotation, userUnit);

            PlayCommands(renderList.SaveLine, settings);

            EndRender();
        }

        /// <summary>
        /// Renders a command list into one tile of the page: the tile surface comes from the
        /// renderer, is cleared with the background colour and played at the tile's scale (the
        /// DPI given to the walk is 72 × scale). A renderer other than the default one gets
        /// rotation 0.
        /// </summary>
        internal void RenderTile(int tileID, int[] tileSurface, PartitionAttribute pageImageBounds, ResourceTree pageBox, int pageRotation, int x, int y,
            int width, int height, double scaleX, double scaleY, AddinLayout renderList, ResourceList settings)
        {
            if (graphicRenderer == null)
            {
                graphicRenderer = new OptionsEditor(1, settings);
            }
            else if (!(graphicRenderer is OptionsEditor))
            {
                pageRotation = 0;
            }

            FormAttribute surface = graphicRenderer.ProcessMenu(tileSurface, x, y, width, height);
            graphicRenderer.DisposeGroup(this.threadID);
            surface.ResolveNetwork(settings.EditBuilder);

            ActionEventArgs matrix = graphicRenderer.PublishReference(pageBox.SaveLine, pageBox.RebuildAddin, pageBox.AttachDrive, pageBox.ToggleDatabase, pageRotation);
            graphicRenderer.SelectMenuItem(surface, matrix, pageImageBounds, null, pageBox, renderList.RebuildAddin, scaleX, scaleY, true);

            PlayCommands(renderList.SaveLine, new ResourceList(72d * scaleX, 72d * scaleY));
            graphicRenderer.DisableAssistant();
        }

        /// <summary>
        /// Plays the commands from root up to the end-of-content command.
        /// </summary>
        private void PlayCommands(DialogOptions root, ResourceList settings)
        {
            DialogOptions current = root;
            int count = 0;
            while (current != null && current.activeMessage != RegistryTable.lineHeader)
            {
                RenderCommand(current, settings);
                current = RenderNodeProvider.OrderPartition(current);
                count++;

                if (count % 500 == 0 && progressCallback != null)
                {
                    progressCallback();
                }
            }
        }

        /// <summary>
        /// Clears the surface with the background colour, moves the page bounds to the origin and
        /// initialises the renderer; scale = user unit × DPI / 72.
        /// </summary>
        internal virtual void BeginRender(FormAttribute surface, PartitionAttribute pageImageBounds, PartitionAttribute initialClipRectangle,
            ResourceTree pageBox, ResourceList settings, int rotation, double userUnit)
        {
            surface.ResolveNetwork(settings.EditBuilder);
            surface.ExtractStub = !settings.ExitToolbar;

            pageImageBounds.activeMessage -= pageImageBounds.lineAvailable;
            pageImageBounds.lastPropStore -= pageImageBounds.managerInitialized;
            pageImageBounds.lineAvailable = 0;
            pageImageBounds.managerInitialized = 0;
            surface.lockMap = pageImageBounds;

            if (this.graphicRenderer == null)
            {
                this.graphicRenderer = new OptionsEditor(this.threadCount, settings);
            }

            this.graphicRenderer.DisposeGroup(threadID);

            ActionEventArgs matrix = this.graphicRenderer.PublishReference(pageBox.SaveLine, pageBox.RebuildAddin, pageBox.AttachDrive, pageBox.ToggleDatabase, rotation);

            this.graphicRenderer.SelectMenuItem(surface, matrix, pageImageBounds, initialClipRectangle, pageBox, rotation,
                userUnit * settings.FreeView / 72d, userUnit * settings.RemoveGroup / 72d, settings.BuildBitmap);
        }

        internal virtual void EndRender()
        {
            graphicRenderer.DisableAssistant();
        }

        /// <summary>
        /// Executes one command. Text paths (flag bit 0) follow the text setting and other paths the
        /// graphics setting, shadings count as graphics, images and image masks follow the image
        /// setting; state, clip, pattern, soft-mask and group commands always run, so their pairs
        /// stay balanced.
        /// </summary>
        internal virtual void RenderCommand(DialogOptions current, ResourceList settings)
        {
            // 72 DPI maps to a scale of 1; used for soft masks and transparency groups only.
            double scaleX = settings.FreeView / 72.0;
            double scaleY = settings.RemoveGroup / 72.0;
            bool isText = (current.childAddress & 1u) == 1u;

            switch (current.activeMessage)
            {
                case RegistryTable.managerInitialized:
                    graphicRenderer.SaveAspect(current);
                    break;
                case RegistryTable.activeMessage:
                    graphicRenderer.OrderComponent(current);
                    break;
                case RegistryTable.lastPropStore:
                    graphicRenderer.ExitToolbar(current);
                    break;
                case RegistryTable.childVariable:
                    if (isText ? settings.ResolveNetwork : settings.LoadReference)
                    {
                        graphicRenderer.RemoveGroup(current);
                    }
                    break;
                case RegistryTable.messageCollection:
                    if (isText ? settings.ResolveNetwork : settings.LoadReference)
                    {
                        graphicRenderer.EditBuilder(current);
                    }
                    break;
                case RegistryTable.addressAvailable:
                    graphicRenderer.FreeView(current);
                    break;
                case RegistryTable.lockMap:
                    graphicRenderer.ShowConnection(current);
                    break;
                case RegistryTable.currentName:
                    if (settings.LoadReference)
                    {
                        graphicRenderer.SelectProcess(current);
                    }
                    break;
                case RegistryTable.categoryEnabled:
                    if (settings.ViewVector)
                    {
                        graphicRenderer.DetachVector(current);
                    }
                    break;
                case RegistryTable.childAddress:
                    if (settings.ViewVector)
                    {
                        graphicRenderer.BuildBitmap(current);
                    }
                    break;
                case RegistryTable.logHeader:
                    graphicRenderer.CloneMenuItem(current);
                    break;
                case RegistryTable.sessionEnabled:
                    graphicRenderer.DetachRegistry(current, renderingCache);
                    break;
                case RegistryTable.dataHeader:
                    graphicRenderer.ResolveNetwork(current, renderingCache);
                    break;
                case RegistryTable.categorySet:
                    graphicRenderer.ViewVector(current, scaleX, scaleY);
                    break;
                case RegistryTable.nextWrapper:
                    graphicRenderer.LoadReference(current);
                    break;
                case RegistryTable.managerEnabled:
                    graphicRenderer.QuoteComponent(current);
                    break;
                case RegistryTable.sessionDisposed:
                    graphicRenderer.ChangeDomain(current, scaleX, scaleY);
                    break;
                case RegistryTable.firstPath:
                    graphicRenderer.CleanComponent(current);
                    break;
            }
        }
    }
}
