/*
 * Walks the children of a PageToken and hands each matching ActionList to a handler chosen by its
 * UpdatePlugin value, using the shared StubDictionary for mode checks and device setup.
 * FormatReference starts the walk only when the first child's UpdatePlugin is 0.
 * UnregisterPartition then resets the group, primes the devices once, and dispatches each child
 * while _cell tracks the running child position.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal partial class ConditionQueue
    {
        private PageScope _instance;
        private OtfFont _otf;
        private StubDictionary _dataGroup;
        private int _cell;

        public ConditionQueue(PageScope instance, OtfFont otf, StubDictionary dataGroup)
        {
            _instance = instance;
            _otf = otf;
            _dataGroup = dataGroup;
            _cell = 0;
        }

        internal void FormatReference(PageToken ctxt)
        {
            if (ctxt.ExitPane.Length > 0)
            {
                if ((int)(ctxt.ExitPane[0].UpdatePlugin) == 0)
                {
                    bool IsNative = UnregisterPartition(ctxt);
                }
            }
        }

        private bool UnregisterPartition(PageToken node)
        {
            _dataGroup.JoinDevice(0, -1);
            bool retVal = false;
            Boolean childContinue = false;
            _cell = 0;
            Int32 max = (int)node.ExitPane.Length;
            for (Int32 i = 0; i < max; i++)
            {
                ActionList child = node.ExitPane[i];
                SelectionContext code = _dataGroup.RegisterDeployment.wrapperInitialized;
                // Only children whose ShowQueue equals the flag TextFileTree.UncheckConfig gives
                // for the current selection are processed; the rest are still counted in _cell.
                if (child.ShowQueue == TextFileTree.UncheckConfig(code))
                {
                    // reverse is true when GenerateDialog disagrees with whether the selection is
                    // fontCollection or windowCollection; for example, a fontCollection selection
                    // with GenerateDialog false gives reverse true.
                    Boolean reverse = !((child.GenerateDialog == (_dataGroup.RegisterDeployment.wrapperInitialized == SelectionContext.fontCollection || _dataGroup.RegisterDeployment.wrapperInitialized == SelectionContext.windowCollection)));
                    // childContinue limits this setup to the first matching child with
                    // SelectProject set: each of the first DisposeMethod devices gets ClearStub 2
                    // and a link of -1 for wrapperInitialized or handlerDisposed selections, 1
                    // otherwise.
                    if (!childContinue && child.SelectProject)
                    {
                        childContinue = true;
                        DeviceSet[] dn = (_dataGroup.OpenBuilder);
                        Int32 dot = _dataGroup.DisposeMethod;
                        for (Int32 j = 0; j < dot; j++)
                        {
                            dn[j].ClearStub = 2;
                            DeviceSet k = dn[j];
                            k.BatchBuildWindow = (short)(_dataGroup.RegisterDeployment.wrapperInitialized == SelectionContext.wrapperInitialized || _dataGroup.RegisterDeployment.wrapperInitialized == SelectionContext.handlerDisposed ? -1 : 1);
                        }
                    }
                    // AddTeltanex is called before and after the nested call, so the group is back
                    // in its first orientation once the call returns.
                    if (reverse) _dataGroup.AddTeltanex();
                    // child is an ActionList, so this resolves to the dispatching overload below;
                    // the non-short-circuit OR still runs it for every matching child after one
                    // has returned true.
                    retVal = retVal | UnregisterPartition(child);
                    if (reverse) _dataGroup.AddTeltanex();
                }
                _cell = _cell + 1;
            }
            return retVal;
        }
        bool UnregisterPartition(ActionList node)
        {
            // UpdatePlugin 0 goes to RebuildXmlFile and 2 to RemoveContext; any other value yields
            // false.
            switch ((int)(node.UpdatePlugin))
            {
                case 0:
                    return RebuildXmlFile(node);
                case 2:
                    return RemoveContext(node);
            }

            return false;
        }

        bool RebuildXmlFile(ActionList node)
        {
            // A PaneCollection is built and applied only when the page scope's UpdateFunction is
            // set and the node's GenerateDialog is not.
            if (_instance.UpdateFunction)
            {
                if (!node.GenerateDialog)
                {
                    PaneCollection instance = new
                        PaneCollection(node, node.SelectProject);
                    instance.ReplaceReference(_otf, _dataGroup, _instance.RegisterDeployment, true);
                    return true;
                }
            }
            return false;
        }

    }
}
