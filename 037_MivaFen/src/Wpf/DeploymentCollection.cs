/*
 * Keeps a capped stack of SolutionSerializer items. HideAddin and PublishStub only build items,
 * and NavigateServer is what pushes them. CheckProcess pops and NavigateDialog peeks. Both return
 * null on an empty stack instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Wpf
{
    internal class DeploymentCollection
    {
        System.Collections.Generic.Stack<SolutionSerializer> mStack;

        internal DeploymentCollection()
        {
            mStack = new System.Collections.Generic.Stack<SolutionSerializer>();
        }

        internal int DisconnectOutline
        {
            get { return mStack.Count; }
        }

        internal SolutionSerializer HideAddin(int value, ViewDesigner designer)
        {
            // Same as PublishStub with the flag fixed at false.
            return new SolutionSerializer() { PublishStub = value, NavigateServer = designer, CheckProcess = false };
        }

        internal SolutionSerializer PublishStub(int value, ViewDesigner designer, bool flag)
        {
            return new SolutionSerializer() { PublishStub = value, NavigateServer = designer,
                CheckProcess = flag };
        }

        internal void NavigateServer(PartitionScope scope, SolutionSerializer item)
        {
            // The cap is scope.ToggleGroup + 2. With ToggleGroup 3, the fifth push is still
            // accepted, and a sixth item is silently dropped.
            if (mStack.Count < scope.ToggleGroup + 2)
                mStack.Push(item);
        }

        internal SolutionSerializer CheckProcess()
        {
            SolutionSerializer item = null;
            if (mStack.Count > 0)
                item = mStack.Pop();
            return item;
        }

        internal SolutionSerializer NavigateDialog()
        {
            SolutionSerializer item = null;
            if (mStack.Count > 0)
                item = mStack.Peek();
            return item;
        }
    }
}
