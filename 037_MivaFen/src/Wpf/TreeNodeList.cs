/*
 * Handles lookups with a PaneScope, whose SelectForm holds the ConditionToken candidates for each
 * key found through DeleteXmlFile. ConnectPath checks the values in the args against each
 * candidate's NavigateServer sequence. LoadDisk tries the candidates against the cache: an empty
 * sequence maps straight to BuildRegistry of DisconnectPage. Otherwise ImageSettings.HideDialog
 * matches the sequence and fills the ids, and ToggleSelection rewrites the matched run of items.
 * In both methods the first candidate that succeeds ends the search.
 */
using System;

namespace MivaFen.Wpf
{
    internal class TreeNodeList : DialogService
    {
        private PaneScope m_LookupTable;

        internal TreeNodeList(PaneScope lookupTable)
        {
            m_LookupTable = lookupTable;
        }

        public override bool ConnectPath(ViewEventArgs args)
        {
            // The key is read from position CheckBuilder of the args, not necessarily from
            // position 0.
            int index = m_LookupTable.DeleteXmlFile.CopyConfig(args.SelectActivator[args.CheckBuilder]);

            if (index == -1)
                return false;

            ConditionToken[] modules = m_LookupTable.SelectForm[index];

            for (int i = 0; i < modules.Length; i++)
            {
                if (BatchBuildXmlFile(args, modules[i]) == true)
                    return true;
            }

            return false;
        }

        private bool BatchBuildXmlFile(ViewEventArgs args, ConditionToken recordSet)
        {
            // The length must match exactly: element 0 of the args is not compared, so args [k, 5,
            // 9] with CloseConnection 3 match NavigateServer [5, 9] and no other candidate length.
            if (args.CloseConnection != recordSet.NavigateServer.Length + 1)
                return false;

            for (int i = 1; i < args.CloseConnection; i++)
            {
                if (args.SelectActivator[i] != recordSet.NavigateServer[i - 1])
                    return false;
            }

            return true;
        }

        public override bool LoadDisk(QueueSettings cache)
        {
            int operationNonce = cache.ToggleQueue.BatchBuildDomain().DeletePath;
            int index = m_LookupTable.DeleteXmlFile.CopyConfig(operationNonce);

            if (index == -1)
                return false;

            var maps = m_LookupTable.SelectForm[index];

            for (int i = 0; i < maps.Length; i++)
            {
                if (ChangeEditor(cache, maps[i]) == true)
                    return true;
            }

            return false;
        }

        private bool ChangeEditor(QueueSettings cache, ConditionToken recordSet)
        {   
            if (recordSet.NavigateServer.Length == 0)
            {
                cache.BuildRegistry(recordSet.DisconnectPage);
                return true;
            }

            // viewHeader and ids are output buffers that HideDialog fills. ids has a fixed room of
            // 64 entries, with ids[0] as the target and ids[1..n] as the matched items.
            int[] viewHeader = new int[1];

            int queueKey = 0;
            int[] ids = new int[64];

            if (ImageSettings.HideDialog(cache, recordSet.NavigateServer.Length,
                recordSet.NavigateServer, 0, new ImageSettings.BookmarkCollection(), null, ref queueKey, ids, viewHeader) == false)
            {
                // On failure the queue gets SelectStore and whatever queueKey HideDialog left
                // behind, before the next candidate is tried.
                cache.ToggleQueue.ViewProcess(cache.ToggleQueue.SelectStore, queueKey);
                return false;
            }

            return ToggleSelection(cache, recordSet.NavigateServer.Length, ids, queueKey, recordSet.DisconnectPage, viewHeader[0]);            
        }

        /// <summary>
        /// coverId is the sequence length, userContent the ids, container the queue key,
        /// operationNonce the DisconnectPage value, and optionView the header value. Once the
        /// method starts it always returns true.
        /// </summary>
        private bool ToggleSelection(QueueSettings cache, int coverId, int[] userContent, int container, int operationNonce, int optionView)
        {
            FormContext ht = cache.ToggleQueue;
            // The queue is positioned at the key returned by HideDialog before any item is read.
            ht.ShowNode(ht.SelectStore, container);

            // make sure target and host are ok.
            bool targetIsSource = ht.ToggleSelection[userContent[0]].CloneView();
            bool hostIsSource = ht.ToggleSelection[userContent[0]].DetachDeployment();

            for (int i = 0; i < coverId; i++)
            {
                // if a rect cannot be source, host or target cannot be a source either.
                if (ht.ToggleSelection[userContent[i + 1]].DetachDeployment() == false)
                {
                    targetIsSource = false;
                    hostIsSource = false;
                    break;
                }
            }

            // The view path is taken only when neither the target nor the host can be a source.
            bool selectView = hostIsSource == false && targetIsSource == false;

            AspectTable b = ht.BatchBuildDomain();
            int incLogQueue = selectView == true ? 4 : 0;
            // On the view path, incLogQueue is 4 and dataIns is the low three bits of
            // RemoveServer, a value from 0 to 7. Otherwise both are 0.
            int dataIns = selectView == true ? ht.RemoveServer() & 7 : 0;

            // target
            int targetValue = b.ShowProcess();
            int targetUnit = b.CloseFunction();

            int nestedUnit = targetUnit;
            if (selectView == true)
            {
                b.ToggleActivity(dataIns, optionView);
                if (b.UncheckDirectory() == 12)
                    b.DisconnectNetwork(7);
            }

            cache.FindNetwork(operationNonce, incLogQueue);

            for (int i = 0; i < coverId; i++)
            {
                // source
                b = ht.BatchBuildDomain();

                // Advances until SelectStore reaches the next matched id. This relies on
                // ToggleStream moving SelectStore forward. On the view path each skipped item is
                // rewritten, and a ViewCommand of 0 counts as targetUnit.
                while (ht.SelectStore < userContent[i + 1])
                {
                    if (selectView == true)
                    {
                        int value = b.ViewCommand();
                        if (value == 0)
                            value = targetUnit;

                        // Example: nestedUnit 10 and targetUnit 4 give 10 for value 6 (min is 4)
                        // and 8 for value 2.
                        b.EditAssistant(dataIns, nestedUnit - targetUnit + System.Math.Min(value, targetUnit));
                    }

                    ht.ToggleStream();
                    b = ht.BatchBuildDomain();
                }

                targetValue = b.ShowProcess();
                targetUnit = b.CloseFunction();

                // nestedUnit accumulates each matched item's CloseFunction. SelectStore++ then
                // steps past the matched item, so the next search starts after it.
                nestedUnit += targetUnit;

                ht.SelectStore++;
            }

            if (hostIsSource == false)
            {
                // When the host is not a source, the items after the last match that share its
                // nonzero ShowProcess value and have a nonzero ViewCommand are rewritten too. This
                // stops at ReduceDisk or at the first item that fails either test.
                if (targetValue != 0)
                {
                    int r = ht.SelectStore;

                    while (r < ht.ReduceDisk)
                    {
                        if (targetValue != ht.ToggleSelection[r].ShowProcess())
                            break;

                        int value = ht.ToggleSelection[r].ViewCommand();

                        if (value == 0)
                            break;

                        ht.ToggleSelection[r].EditAssistant(dataIns, nestedUnit - targetUnit + System.Math.Min(value, targetUnit));

                        r++;
                    }
                }
            }

            return true;
        }
    }
}
