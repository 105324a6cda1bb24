/*
 * Carries four independent integer settings and one event whose subscribers attach and detach
 * without locks, while RaiseReduceAspect fires the event to whichever handlers are attached at
 * that moment.
 */
using System;

namespace MivaFen.Inspector
{
    internal class EditorSerializerAspectDesigner
    {
        private int firstContainer;
        private int activeAddress;
        private int userDataDisposed;
        private int currentNode;

        private EventHandler addressSet;
        /// <summary>
        /// Each accessor retries Interlocked.CompareExchange until the delegate it combined or
        /// removed against is still the stored one, so concurrent subscribe and unsubscribe calls
        /// do not drop each other's handlers.
        /// </summary>
        public event EventHandler ReduceAspect { add { EventHandler previous; EventHandler current = addressSet; do { previous = current; current = System.Threading.Interlocked.CompareExchange(ref addressSet, (EventHandler)Delegate.Combine(previous, value), previous); } while (current != previous); } remove { EventHandler previous; EventHandler current = addressSet; do { previous = current; current = System.Threading.Interlocked.CompareExchange(ref addressSet, (EventHandler)Delegate.Remove(previous, value), previous); } while (current != previous); } }
        public EditorSerializerAspectDesigner() { }

        public int SplitBookmark { get { return firstContainer; } set { firstContainer = value; } }
        public int Join { get { return activeAddress; } set { activeAddress = value; } }
        public int ToggleResource { get { return userDataDisposed; } set { userDataDisposed = value; } }
        public int ReplaceConnection { get { return currentNode; } set { currentNode = value; } }
        /// <summary>
        /// Reading the field into a local first means a handler removed on another thread after the
        /// null check cannot leave a null delegate to invoke.
        /// </summary>
        public void RaiseReduceAspect() { EventHandler handler = addressSet; if (handler != null) handler(this, new EventArgs());}
    }
}
