/*
 * Runs one worker thread that takes options from its own queue. EditSymbol enqueues commands, and
 * AttachNetwork polls the queue in a tight loop, renders each command and then counts it down. A
 * reasonPosition message stops the loop. An exception also stops it after being stored in
 * RemoveProcess. Either way the reset event is set, so waiters learn that the thread has ended.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace MivaFen.Inspector
{
    internal class FormTable
    {
        private int width;
        private PdfTileRenderer queue;
        private ResourceList token;
        private Thread thread;
        private ConcurrentQueue<ConditionScope> pending;
        private ManualResetEventSlim reset;
        private ReferenceInvoker error;

        internal FormTable(PdfTileRenderer callback, int width, ResourceList token, ManualResetEventSlim reset)
        {
            this.queue = callback;
            this.width = width;
            this.token = token;
            // The thread is created here but starts only in ExitAssistant. As a background thread
            // it does not keep the process alive.
            this.thread = new Thread(this.AttachNetwork);
            this.thread.IsBackground = true;
            this.pending = new ConcurrentQueue<ConditionScope>();
            this.reset = reset;
            this.error = null;
        }

        internal PdfTileRenderer EditConfig => this.queue;

        internal ReferenceInvoker RemoveProcess => this.error;

        internal string DisposeMethod
        {
            get
            {
                return this.thread.Name;
            }
            set
            {
                this.thread.Name = value;
            }
        }

        internal void ExitAssistant()
        {
            this.thread.Start();
        }

        internal void EditSymbol(ConditionScope options)
        {
            this.pending.Enqueue(options);
        }

        internal void AttachNetwork()
        {
            while (true)
            {
                ConditionScope options;
                if (this.pending.TryDequeue(out options))
                {
                    if (options.activeMessage == RegistryTable.reasonPosition)
                    {
                        // The stop message is neither rendered nor counted down.
                        break;
                    }

                    try
                    {
                        this.queue.RenderCommand(options, this.token);
                    }
                    catch (Exception ex)
                    {
                        // The message includes the managed thread id in hex, so the failing worker
                        // can be identified.
                        this.error = new ReferenceInvoker(this.width, ViewDictionary.lineAvailable, string.Format("Worker {0:x} caught exception: ", Thread.CurrentThread.ManagedThreadId) + ex.ToString());
                        break;
                    }

                    // Counts down only after a successful render. A failed command is never
                    // counted here, so it does not return to its pool.
                    options.ProcessMenu();
                }
            }

            // Reached on both exit paths, the stop message and an error.
            this.reset.Set();
        }
    }
}
