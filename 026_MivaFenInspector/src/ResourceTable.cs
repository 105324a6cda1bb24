/*
 * Runs the main processing call on one background thread. It passes the site's renderer and two
 * scale factors, and stores any exception as an error. Whatever the outcome, it then sends a stop
 * message to the site's renderer and sets the reset event, in that order, so queued work comes
 * before the stop and waiters are released only after it is sent.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.Inspector
{
    internal class ResourceTable
    {
        private Thread worker;
        private DockingPaneDesigner processor;
        private MemorySite site;
        private double scale;
        private Dictionary<string, string> settings;
        private ResourceList token;
        private ManualResetEventSlim reset;
        private ReferenceInvoker error;

        internal ResourceTable(DockingPaneDesigner callback, MemorySite wordCount, double wf, ResourceList token, Dictionary<string, string> cloneConfig, ManualResetEventSlim reset)
        {
            this.worker = new Thread(this.Run);
            this.worker.Name = "ProcessingWorker";
            this.worker.IsBackground = true;
            this.processor = callback;
            this.site = wordCount;
            this.scale = wf;
            this.token = token;
            this.settings = cloneConfig;
            this.reset = reset;
        }

        internal ReferenceInvoker RemoveProcess
        {
            get
            {
                return this.error;
            }
        }

        private void Run()
        {
            try
            {
                // Both factors are scale times a token value divided by 256. A scale of 1.0 with
                // FreeView 512 gives 2.0.
                this.processor.ProcessMenu(this.site.ExtractStub, this.site, this.scale * this.token.FreeView / 256, this.scale * this.token.RemoveGroup / 256, this.token, this.settings);
            }
            catch (PartitionCollection ke)
            {
                this.error = new ReferenceInvoker(this.processor.PublishReference, ViewDictionary.managerInitialized, ke.Message);
            }
            catch (Exception ex)
            {
                this.error = new ReferenceInvoker(this.processor.PublishReference, ViewDictionary.lineAvailable, ex.Message);
            }

            // Sent even after a failure, so workers polling for the stop message can end. The stop
            // message is never counted down, so its missing pool is not used.
            var options = new ConditionScope(RegistryTable.reasonPosition, null, 2);
            this.site.ExtractStub.RenderCommand(options, this.token);
            this.reset.Set();
        }

        internal void ExitAssistant()
        {
            this.worker.Start();
        }
    }
}
