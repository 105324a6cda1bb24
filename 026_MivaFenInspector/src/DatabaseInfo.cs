/*
 * Recycles ConditionScope objects through a thread-safe queue. SaveLine takes one from the pool,
 * or builds one, and resets its countdown to the fixed consumer count. RebuildAddin, called when
 * the countdown ends, puts it back.
 */
using System.Collections.Concurrent;

namespace MivaFen.Inspector
{
    internal class DatabaseInfo
    {
        private int referenceCount;
        private ConcurrentQueue<ConditionScope> pool;
        internal DatabaseInfo(int value)
        {
            this.pool = new ConcurrentQueue<ConditionScope>();
            this.referenceCount = value;
            // Seeds the pool with one object that already has both helper objects.
            var scope = new ConditionScope(RegistryTable.lineAvailable, this, value);
            scope.childVariable = new ActionEventArgs();
            scope.rootUri = new FunctionEditor();
            this.pool.Enqueue(scope);
        }

        internal ConditionScope SaveLine(RegistryTable type)
        {
            ConditionScope options;
            if (this.pool.TryDequeue(out options))
            {
                // A pooled object reached zero before it came back, so its countdown must be
                // restored here.
                options.PublishReference = this.referenceCount;
            }
            else
            {
                options = new ConditionScope(type, this, this.referenceCount);
                options.childVariable = new ActionEventArgs();
            }

            options.activeMessage = type;
            // Only these three types need rootUri. A reused object keeps the rootUri it already
            // has, and a new one gets it only when required.
            if ((type == RegistryTable.childVariable || type == RegistryTable.lockMap || type == RegistryTable.dataHeader) && options.rootUri == null)
            {
                options.rootUri = new FunctionEditor();
            }

            return options;
        }

        internal void RebuildAddin(ConditionScope options)
        {
            this.pool.Enqueue(options);
        }
    }
}
