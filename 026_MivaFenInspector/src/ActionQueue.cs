using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Plays the render commands of a page (DialogOptions records) onto a surface through a graphic
    /// renderer (the renderer's tile renderer, as part 029 builds it with its real names:
    /// PdfTileRenderer). JoinEmulator prepares the surface and the renderer, ReduceDialog executes
    /// one command, CopyLine releases the renderer. BitmapCollection spreads the same commands over
    /// several of these, one per thread.
    /// </summary>
    internal class ActionQueue
    {
        private int threadID;
        private int threadCount;
        private Dictionary<object, object> renderingCache;

        protected bool enableRenderingCache;

        /// <summary>
        /// The graphic renderer; JoinEmulator creates the default one when none is set.
        /// </summary>
        protected OptionsLayout addressAvailable;

        /// <summary>
        /// Called every 500 commands played by a whole-list render, to report progress.
        /// </summary>
        internal Action rootUri;

        internal ActionQueue(int threadID, int threadCount)
        {
            this.HidePartition = new DialogOptions.SymbolToken();
            this.threadID = threadID;
            this.threadCount = threadCount;
            this.renderingCache = new Dictionary<object, object>();
            this.enableRenderingCache = false;
        }

        internal ActionQueue(int threadID, int threadCount, bool enableRenderingCache)
            : this(threadID, threadCount)
        {
            this.enableRenderingCache = enableRenderingCache;
        }

        internal OptionsLayout ReplaceTextFile
        {
            get { return addressAvailable; }
            set { addressAvailable = value; }
        }

        /// <summary>
        /// Gives the command after a played one (a list render walks through it).
        /// </summary>
        internal DialogOptions.SymbolToken HidePartition { get; set; }

        /// <summary>
        /// Empties the rendering cache (pattern tiles kept for reuse).
        /// </summary>
        internal void DetachStore()
        {
            renderingCache.Clear();
        }

        /// <summary>
        /// Renders a whole command list: prepare, play every command up to the end-of-content one,
        /// release.
        /// </summary>
        internal void PublishReference(FormAttribute surface, PartitionAttribute pageImageBounds, PartitionAttribute initialClipRectangle,
            ResourceTree pageBox, ResourceList settings, AddinLayout renderList, int rotation, double userUnit)
        {
            JoinEmulator(surface, pageImageBounds, initialClipRectangle, pageBox, settings, rotation, userUnit);

            PlayCommands(renderList.SaveLine, settings);

            CopyLine();
        }

        /// <summary>
        /// Renders a command list into one tile of the page: the tile surface comes from the
        /// renderer, is cleared with the background colour and played at the tile's scale (the
        /// DPI given to the walk is 72 × scale). A renderer other than the default one gets
        /// rotation 0.
        /// </summary>
        internal void ProcessMenu(int tileID, int[] tileSurface, PartitionAttribute pageImageBounds, ResourceTree pageBox, int pageRotation, int x, int y,
            int width, int height, double scaleX, double scaleY, AddinLayout renderList, ResourceList settings)
        {
            if (addressAvailable == null)
            {
                addressAvailable = new OptionsEditor(1, settings);
            }
            else if (!(addressAvailable is OptionsEditor))
            {
                pageRotation = 0;
            }

            FormAttribute surface = addressAvailable.ProcessMenu(tileSurface, x, y, width, height);
            addressAvailable.DisposeGroup(this.threadID);
            surface.ResolveNetwork(settings.EditBuilder);

            ActionEventArgs matrix = addressAvailable.PublishReference(pageBox.SaveLine, pageBox.RebuildAddin, pageBox.AttachDrive, pageBox.ToggleDatabase, pageRotation);
            addressAvailable.SelectMenuItem(surface, matrix, pageImageBounds, null, pageBox, renderList.RebuildAddin, scaleX, scaleY, true);

            PlayCommands(renderList.SaveLine, new ResourceList(72d * scaleX, 72d * scaleY));
            addressAvailable.DisableAssistant();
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
                ReduceDialog(current, settings);
                current = HidePartition.OrderPartition(current);
                count++;

                if (count % 500 == 0 && rootUri != null)
                {
                    rootUri();
                }
            }
        }

        /// <summary>
        /// Clears the surface with the background colour, moves the page bounds to the origin and
        /// initialises the renderer; scale = user unit × DPI / 72.
        /// </summary>
        internal virtual void JoinEmulator(FormAttribute surface, PartitionAttribute pageImageBounds, PartitionAttribute initialClipRectangle,
            ResourceTree pageBox, ResourceList settings, int rotation, double userUnit)
        {
            surface.ResolveNetwork(settings.EditBuilder);
            surface.ExtractStub = !settings.ExitToolbar;

            pageImageBounds.activeMessage -= pageImageBounds.lineAvailable;
            pageImageBounds.lastPropStore -= pageImageBounds.managerInitialized;
            pageImageBounds.lineAvailable = 0;
            pageImageBounds.managerInitialized = 0;
            surface.lockMap = pageImageBounds;

            if (this.addressAvailable == null)
            {
                this.addressAvailable = new OptionsEditor(this.threadCount, settings);
            }

            this.addressAvailable.DisposeGroup(threadID);

            ActionEventArgs matrix = this.addressAvailable.PublishReference(pageBox.SaveLine, pageBox.RebuildAddin, pageBox.AttachDrive, pageBox.ToggleDatabase, rotation);

            this.addressAvailable.SelectMenuItem(surface, matrix, pageImageBounds, initialClipRectangle, pageBox, rotation,
                userUnit * settings.FreeView / 72d, userUnit * settings.RemoveGroup / 72d, settings.BuildBitmap);
        }

        internal virtual void CopyLine()
        {
            addressAvailable.DisableAssistant();
        }

        /// <summary>
        /// Executes one command. Text paths (flag bit 0) follow the text setting and other paths the
        /// graphics setting, shadings count as graphics, images and image masks follow the image
        /// setting; state, clip, pattern, soft-mask and group commands always run, so their pairs
        /// stay balanced.
        /// </summary>
        internal virtual void ReduceDialog(DialogOptions current, ResourceList settings)
        {
            // 72 DPI maps to a scale of 1; used for soft masks and transparency groups only.
            double scaleX = settings.FreeView / 72.0;
            double scaleY = settings.RemoveGroup / 72.0;
            bool isText = (current.childAddress & 1u) == 1u;

            switch (current.activeMessage)
            {
                case RegistryTable.managerInitialized:
                    addressAvailable.SaveAspect(current);
                    break;
                case RegistryTable.activeMessage:
                    addressAvailable.OrderComponent(current);
                    break;
                case RegistryTable.lastPropStore:
                    addressAvailable.ExitToolbar(current);
                    break;
                case RegistryTable.childVariable:
                    if (isText ? settings.ResolveNetwork : settings.LoadReference)
                    {
                        addressAvailable.RemoveGroup(current);
                    }
                    break;
                case RegistryTable.messageCollection:
                    if (isText ? settings.ResolveNetwork : settings.LoadReference)
                    {
                        addressAvailable.EditBuilder(current);
                    }
                    break;
                case RegistryTable.addressAvailable:
                    addressAvailable.FreeView(current);
                    break;
                case RegistryTable.lockMap:
                    addressAvailable.ShowConnection(current);
                    break;
                case RegistryTable.currentName:
                    if (settings.LoadReference)
                    {
                        addressAvailable.SelectProcess(current);
                    }
                    break;
                case RegistryTable.categoryEnabled:
                    if (settings.ViewVector)
                    {
                        addressAvailable.DetachVector(current);
                    }
                    break;
                case RegistryTable.childAddress:
                    if (settings.ViewVector)
                    {
                        addressAvailable.BuildBitmap(current);
                    }
                    break;
                case RegistryTable.logHeader:
                    addressAvailable.CloneMenuItem(current);
                    break;
                case RegistryTable.sessionEnabled:
                    addressAvailable.DetachRegistry(current, renderingCache);
                    break;
                case RegistryTable.dataHeader:
                    addressAvailable.ResolveNetwork(current, renderingCache);
                    break;
                case RegistryTable.categorySet:
                    addressAvailable.ViewVector(current, scaleX, scaleY);
                    break;
                case RegistryTable.nextWrapper:
                    addressAvailable.LoadReference(current);
                    break;
                case RegistryTable.managerEnabled:
                    addressAvailable.QuoteComponent(current);
                    break;
                case RegistryTable.sessionDisposed:
                    addressAvailable.ChangeDomain(current, scaleX, scaleY);
                    break;
                case RegistryTable.firstPath:
                    addressAvailable.CleanComponent(current);
                    break;
            }
        }
    }
}
