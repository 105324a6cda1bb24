/*
 * Singly linked list node that pairs an event to signal with the next node.
 */
using System.Windows.Forms;
using System.Threading;

namespace MivaFen.Inspector
{
    internal class WaitQueueNode
    {
        public EventWaitHandle wakeEvent;
        public WaitQueueNode next;
    }
}
