/*
 * A last-in, first-out store of VectorSet values built on Stack<T>. JoinControl pushes, JoinPage
 * pops, QuoteDockingPane peeks, and EditDisk reports the depth. Popping or peeking while empty
 * throws InvalidOperationException.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.Collections.Generic;
    internal class ProcessSerializer
    {
        private Stack<VectorSet> stack;

        internal ProcessSerializer()
        {
            this.stack = new Stack<VectorSet>();
        }

        internal int EditDisk
        {
            get
            {
                return this.stack.Count;
            }
        }

        internal void JoinControl(VectorSet set)
        {
            this.stack.Push(set);
        }

        internal VectorSet JoinPage()
        {
            return this.stack.Pop();
        }

        internal VectorSet QuoteDockingPane()
        {
            return this.stack.Peek();
        }
    }
}
