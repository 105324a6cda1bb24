/*
 * Splits one render across several worker threads. The constructor's height argument is used as
 * the worker count. BeginRender rebases the destination partition, divides it into one source part
 * per worker, and starts one FormTable thread per worker, each with its own PdfTileRenderer and
 * its own copy of the graphic renderer. RenderCommand then queues the same options object to every
 * worker, EndRender and DisableAssistant pass the call on to each worker's renderer, and
 * AddAssembly collects worker errors afterwards. BeginRender must run before the other methods,
 * because it creates the worker array.
 */
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.Inspector
{
    internal class BitmapCollection : PdfTileRenderer
    {
        private int width;
        private int workerCount;
        private FormTable[] workers;
        private ManualResetEventSlim[] resets;

        internal BitmapCollection(int width, int height, OptionsLayout procedure, ManualResetEventSlim[] resets)
            : base(0, height)
        {
            this.width = width;
            this.workerCount = height;
            this.graphicRenderer = procedure;
            this.resets = resets;
        }

        internal override void BeginRender(FormAttribute destination, PartitionAttribute destPart, PartitionAttribute srcPart, ResourceTree tree, ResourceList token, int width, double wf)
        {
            if (this.graphicRenderer == null)
            {
                this.graphicRenderer = new OptionsEditor(this.workerCount, token);
            }

            // Shifts the partition so that lineAvailable and managerInitialized become 0, while
            // activeMessage and lastPropStore keep their distance from them. For example, 10 and
            // 50 become 0 and 40.
            destPart.activeMessage = destPart.activeMessage - destPart.lineAvailable;
            destPart.lastPropStore = destPart.lastPropStore - destPart.managerInitialized;
            destPart.lineAvailable = 0;
            destPart.managerInitialized = 0;
            destination.lockMap = destPart;

            // A single worker renders the whole partition, so no split is made. Otherwise
            // ExitAssistant must return at least workerCount parts.
            var srcParts = this.workerCount <= 1 ? new PartitionAttribute[1] { destPart } : destPart.ExitAssistant(this.workerCount);

            this.workers = new FormTable[this.workerCount];
            for (var i = 0; i < this.workerCount; i += 1)
            {
                var ep = new PdfTileRenderer(i, this.workerCount, token.CloneMenuItem);
                ep.GraphicRenderer = this.graphicRenderer.CopyMethod();
                ep.BeginRender(destination, destPart, srcParts[i], tree, token, width, wf);
                // Slot i + 1 holds worker i's completion signal, so resets needs workerCount + 1
                // entries. Slot 0 is not touched here.
                this.resets[i + 1] = new ManualResetEventSlim(false);
                this.workers[i] = new FormTable(ep, this.width, token, this.resets[i + 1]);
                this.workers[i].DisposeMethod = "Worker-" + i;
                // Starts the thread at once. It begins polling its queue before any command
                // arrives.
                this.workers[i].ExitAssistant();
            }
        }


        internal override void EndRender()
        {
            for (var i = 0; i < this.workerCount; i += 1)
            {
                this.workers[i].EditConfig.EndRender();
            }
        }

        internal void DisableAssistant()
        {
            for (var i = 0; i < this.workerCount; i += 1)
            {
                this.workers[i].EditConfig.GraphicRenderer.AddAssembly();
            }
        }

        internal override void RenderCommand(DialogOptions options, ResourceList token)
        {
            for (var i = 0; i < this.workerCount; i += 1)
            {
                // The cast needs a ConditionScope. One shared object goes to every worker, so its
                // countdown must equal workerCount for it to return to its pool after the last
                // worker finishes.
                this.workers[i].EditSymbol((ConditionScope)options);
            }
        }

        /// <summary>
        /// An empty list means no worker has recorded an error so far.
        /// </summary>
        internal List<ReferenceInvoker> AddAssembly()
        {
            var list = new List<ReferenceInvoker>();
            for (int i = 0; i < this.workers.Length; i++)
            {
                if (this.workers[i].RemoveProcess != null)
                {
                    list.Add(this.workers[i].RemoveProcess);
                }
            }

            return list;
        }
    }
}
