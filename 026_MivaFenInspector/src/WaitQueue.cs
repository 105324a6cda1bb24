/*
 * Lets threads wait on a caller's MonitorLock until signalled. Wait pushes the calling thread's
 * AutoResetEvent onto a linked list under the queue's own lock, exits the caller's lock, waits up
 * to 500 ms and re-enters it. Signal pops the most recently added waiter and sets its event, so
 * waiters wake last in, first out.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class WaitQueue
  {
    public WaitQueue() { }

    public static WaitQueue Create()
    {
      WaitQueue packageAvailable = new WaitQueue();
      packageAvailable.lockToken = MonitorLock.Create();
      // If MonitorLock.Create returns null no queue is returned either.
      if (packageAvailable.lockToken == null) return null;
      packageAvailable.waiterHead = null;
      return packageAvailable;
    }

    /// <summary>
    /// Each thread gets one event, created on its first Wait and reused on every later one.
    /// </summary>
    public static readonly System.Threading.ThreadLocal<System.Threading.EventWaitHandle> threadEvent = new System.Threading.ThreadLocal<System.Threading.EventWaitHandle>();

    public MonitorLock lockToken;
    public WaitQueueNode waiterHead;

    public void Destroy()
    {
      lockToken.Destroy();
    }

    public void Wait(MonitorLock lineAvailable)
    {
      System.Threading.EventWaitHandle activeEvent = threadEvent.Value;
      if (activeEvent == null)
      {
        activeEvent = new System.Threading.AutoResetEvent(false);
        threadEvent.Value = activeEvent;
      }

      // The node is in the list before the caller's lock is released, so a Signal issued after
      // that release reaches this waiter.
      lockToken.Enter();

      WaitQueueNode nextWaiter = new WaitQueueNode();
      nextWaiter.wakeEvent = activeEvent;
      nextWaiter.next = this.waiterHead;
      this.waiterHead = nextWaiter;

      lockToken.Exit();

      // The caller must hold this lock on entry, since it is exited here and held again on return.
      lineAvailable.Exit();
      // The wait ends after 500 ms even without a Signal and the result is ignored, so callers
      // must recheck their condition; a timed-out node stays listed, and a later Signal sets its
      // event, making that thread's next Wait return at once.
      bool lockMap = activeEvent.WaitOne(500);
      lineAvailable.Enter();
    }

    public void Signal()
    {
      lockToken.Enter();

      var activeItem = waiterHead;
      if (activeItem != null)
      {
        activeItem.wakeEvent.Set();
        // Only the head node is removed, so each Signal wakes at most one waiter.
        this.waiterHead = activeItem.next;
      }

      lockToken.Exit();
    }
  }
}
