/*
 * Keeps a list of waiting threads, each represented by its own per-thread AutoResetEvent, and
 * wakes them one at a time. A waiter links its node in at the head of iu, calls OrderPackage on
 * the object it was given, blocks for up to 5000 ms, then calls HideSolution on that object.
 * OrderPackage unlinks the head and sets its event, so the newest waiter is woken first. In
 * userDataDisposed and OrderPackage each read or change of iu happens between it.HideSolution and
 * it.OrderPackage.
 */
using System.Threading;

namespace MivaFen.Inspector
{
    internal class ReferenceInvokerAspectDesigner
    {
        public PartitionListAspectDesigner it;
        public FileAttributeAspectDesigner iu = null;

        public ReferenceInvokerAspectDesigner()
        {
        }

        /// <summary>
        /// One event per thread, created on that thread's first wait and reused by its later waits;
        /// AutoResetEvent clears itself when a waiting thread is released by Set.
        /// </summary>
        public static readonly ThreadLocal<EventWaitHandle> ir = new ThreadLocal<EventWaitHandle>();

        public static ReferenceInvokerAspectDesigner firstContainer()
        {
            ReferenceInvokerAspectDesigner userDataDisposed = new ReferenceInvokerAspectDesigner();

            userDataDisposed.it = PartitionListAspectDesigner.firstContainer();
            // Returns null when the partition object cannot be created, so callers must check the
            // result.
            if (userDataDisposed.it == null) return null;

            userDataDisposed.iu = null;
            return userDataDisposed;
        }

        public void activeAddress()
        {
            it.BuildDomain();
        }

        public void userDataDisposed(PartitionListAspectDesigner firstContainer)
        {
            EventWaitHandle activeAddress = ir.Value;

            // A thread is blocked in at most one wait at a time, so one event per thread is
            // enough.
            if (activeAddress == null)
            {
                activeAddress = new AutoResetEvent(false);
                ir.Value = activeAddress;
            }

            it.HideSolution();
            FileAttributeAspectDesigner userDataDisposed = new FileAttributeAspectDesigner();
            userDataDisposed.firstContainer = activeAddress;
            userDataDisposed.activeAddress = iu;
            // The new node becomes the head, which is the node OrderPackage wakes next.
            iu = userDataDisposed;
            it.OrderPackage();

            // The node is linked in before the given object's OrderPackage runs, so a wake sent
            // right after that call finds the node and is not missed.
            firstContainer.OrderPackage();
            // False means the 5000 ms timeout passed without a Set.
            bool currentNode = activeAddress.WaitOne(5000);
            if (!currentNode)
            {
                it.HideSolution();
                FileAttributeAspectDesigner node = iu;
                FileAttributeAspectDesigner prev = null;
                // After a timeout the node may still be listed or may already have been unlinked
                // by OrderPackage; the search tells the two cases apart.
                while (node != null && node != userDataDisposed)
                {
                    prev = node;
                    node = node.activeAddress;
                }
                if (node != null)
                {
                    // A null prev means the node is the head.
                    if (prev == null) iu = node.activeAddress;
                    else prev.activeAddress = node.activeAddress;
                }
                else
                {
                    // A wake arrived after the timeout; consume it so the next wait is not cut short.
                    activeAddress.Reset();
                }
                it.OrderPackage();
            }
            // Runs on both the signalled and the timed-out path, matching the OrderPackage call
            // made before the wait.
            firstContainer.HideSolution();
        }

        public void OrderPackage()
        {
            it.HideSolution();
            FileAttributeAspectDesigner firstContainer = iu;
            if (firstContainer != null)
            {
                // Wakes the thread blocked on this node's event; unlinking the node makes the next
                // call wake the following waiter.
                bool activeAddress = firstContainer.firstContainer.Set();
                iu = firstContainer.activeAddress;
            }
            it.OrderPackage();
        }
    }
}
