/*
 * Pools AssistantDictionary nodes in a ConcurrentQueue so render commands reuse nodes instead of
 * allocating one each time. SortTeltanex takes a node from the queue or builds one, and a node
 * comes back through CloneStore once its threadCount releases have all happened.
 */
namespace MivaFen.Render.Win
{
    using System.Collections.Concurrent;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    
    internal class DatabaseSet
    {
        private int threadCount;
        private ConcurrentQueue<AssistantDictionary> pool;

        
        internal DatabaseSet(int threadCount)
        {
            this.pool = new ConcurrentQueue<AssistantDictionary>();
            this.threadCount = threadCount;
            // Seeds the pool with one ready node that already has a matrix and a stroke context.
            AssistantDictionary assistantDictionary = new AssistantDictionary(PdfRenderCommand.None, this, threadCount);
            assistantDictionary.CTM = new PdfMatrix();
            assistantDictionary.StrokeCtx = new StrokeContext();
            this.pool.Enqueue(assistantDictionary);
        }

        
        internal AssistantDictionary SortTeltanex(PdfRenderCommand command)
        {
            AssistantDictionary assistantDictionary;
            // A reused node gets its count reset to threadCount and keeps the CTM and StrokeCtx it
            // already holds; a new node gets a fresh matrix but no stroke context.
            if (pool.TryDequeue(out assistantDictionary))
                assistantDictionary.SortTeltanex = this.threadCount;
            else
            {
                assistantDictionary = new AssistantDictionary(command, this, this.threadCount);
                assistantDictionary.CTM = new PdfMatrix();
            }
            assistantDictionary.Command = command;
            // Only the three stroking commands need a StrokeCtx, so it is created on first use and
            // then stays with the node when it is reused.
            switch (command)
            {
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    if (assistantDictionary.StrokeCtx == null)
                        assistantDictionary.StrokeCtx = new StrokeContext();
                    break;
            }
            return assistantDictionary;
        }

        
        internal void CloneStore(AssistantDictionary node)
        {
            this.pool.Enqueue(node);
        }
    }
}
