/*
 * Extension methods on ToolboxFactory that route messages through the factory's four-argument
 * DetachDirectory, tagging each with a level code from ConfigSetDomainLoader. Six bool methods ask
 * the factory whether a level is on by sending that code with no message, no exception and the
 * shared aja array. The other methods form six groups, each behind one of those checks. Every
 * group has a string form, params-formatting forms, exception forms, and a Func<string> form that
 * skips the check and passes the factory a deferred message instead.
 */
using System;

namespace MivaFen.Inspector
{
    internal static partial class QueueSet
    {
        #region Static Fields

        /// <summary>
        /// Shared argument array, sent whenever a call has no format arguments of its own; its
        /// length comes from a lookup. The one instance is reused by the calls in this class and by
        /// RebuildBookmark.
        /// </summary>
        internal static readonly object[] aja = new object[ConfigSetDomainLoader.ReplaceFile(2729528)];

        #endregion

        #region Static Methods

        
        /// <summary>
        /// Level check: rejects a null factory, then sends its level code with a null message and
        /// exception and returns the factory's answer. It guards CopyDeployment,
        /// UnregisterComponent, DisconnectConnection and ToggleNetwork.
        /// </summary>
        public static bool logID(this ToolboxFactory logID)
        {
            SelectToolbox(logID);
            return logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729404), null, null, aja);
        }
        
        /// <summary>
        /// Same check for a second level code; it guards UnregisterQueue, ReduceReference and
        /// QuoteFile.
        /// </summary>
        public static bool CloneDialog(this ToolboxFactory logID)
        {
            SelectToolbox(logID);
            return logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729408), null, null, aja);
        }
        
        /// <summary>
        /// Same check for a third level code; it guards EnableToolbar, DetachWindow and
        /// UncheckServer.
        /// </summary>
        public static bool ReplaceFile(this ToolboxFactory logID)
        {
            SelectToolbox(logID);
            return logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729412), null, null, aja);
        }
        
        /// <summary>
        /// Same check for a fourth level code; it guards EditMenuItem, UpdateView and ListNetwork.
        /// </summary>
        public static bool UnregisterDirectory(this ToolboxFactory logID)
        {
            SelectToolbox(logID);
            return logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729416), null, null, aja);
        }
        
        /// <summary>
        /// Same check for a fifth level code; it guards ShowMenu, ClearFunction and
        /// IncreaseAssistant.
        /// </summary>
        public static bool JoinControl(this ToolboxFactory logID)
        {
            SelectToolbox(logID);
            return logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729420), null, null, aja);
        }
        
        /// <summary>
        /// Same check for a sixth level code; it guards UncheckControl, InsertProject and
        /// SplitSymbol. Zero-argument calls bind to this extension, while the four-argument calls
        /// bind to the factory's own member of the same name.
        /// </summary>
        public static bool DetachDirectory(this ToolboxFactory logID)
        {
            SelectToolbox(logID);
            return logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729424), null, null, aja);
        }
        

        
        /// <summary>
        /// Deferred form: no level check here. The message delegate is wrapped by ExitEditor and
        /// handed over, so the string is produced only if the factory invokes it.
        /// </summary>
        public static void ClearFile(this ToolboxFactory logID, Func<string> firstContainer)
        {
            SelectToolbox(logID);
            logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729428), ExitEditor(firstContainer), null, aja);
        }

        
        /// <summary>
        /// Sends the message only when the first level is on; that check also supplies the null
        /// check.
        /// </summary>
        public static void CopyDeployment(this ToolboxFactory logID, string firstContainer)
        {
            if (QueueSet.logID(logID))
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729432), DisconnectTreeNode<string>(firstContainer), null, aja);
        }

        /// <summary>
        /// Alias forwarding to UnregisterComponent with the same arguments.
        /// </summary>
        public static void DisableAction(this ToolboxFactory logID, string firstContainer, params object[] nodeInstance) => UnregisterComponent(logID, firstContainer, nodeInstance);
        /// <summary>
        /// Exception-first alias: reorders to message, exception, args and forwards to
        /// ToggleNetwork.
        /// </summary>
        public static void RegisterResource(this ToolboxFactory logID, Exception firstContainer, string nodeInstance, params object[] valuesID) => ToggleNetwork(logID, nodeInstance, firstContainer, valuesID);

        /// <summary>
        /// Format form: after the level check, AttachSymbol sends the message with the caller's
        /// args and a null exception.
        /// </summary>
        public static void UnregisterComponent(this ToolboxFactory logID, string firstContainer, params object[] nodeInstance)
        {
            if (QueueSet.logID(logID))
                AttachSymbol(logID, (EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729436), firstContainer, nodeInstance);
        }

        /// <summary>
        /// Message with an exception but no format arguments, so aja is sent in their place.
        /// </summary>
        public static void DisconnectConnection(this ToolboxFactory logID, string firstContainer, Exception nodeInstance)
        {
            if (QueueSet.logID(logID))
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729440), DisconnectTreeNode<string>(firstContainer), nodeInstance, aja);
        }

        /// <summary>
        /// Message, exception and the caller's own format arguments, sent in one call after the
        /// level check.
        /// </summary>
        public static void ToggleNetwork(this ToolboxFactory logID, string firstContainer, Exception nodeInstance, params object[] valuesID)
        {
            if (QueueSet.logID(logID))
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729444), DisconnectTreeNode<string>(firstContainer), nodeInstance, valuesID);
        }

        
        /// <summary>
        /// Deferred form for the second level; like ClearFile, it sends without checking the level.
        /// </summary>
        public static void PrintActivity(this ToolboxFactory logID, Func<string> firstContainer)
        {
            SelectToolbox(logID);
            logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729448), ExitEditor(firstContainer), null, aja);
        }

        
        /// <summary>
        /// Guarded by the second level check, which also rejects a null factory.
        /// </summary>
        public static void UnregisterQueue(this ToolboxFactory logID, string firstContainer)
        {
            if (logID.CloneDialog())
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729452), DisconnectTreeNode<string>(firstContainer), null, aja);
        }

        public static void LoadDialog(this ToolboxFactory logID, string firstContainer, params object[] nodeInstance) => ReduceReference(logID, firstContainer, nodeInstance);
        /// <summary>
        /// Exception-first alias reordering its arguments for QuoteFile.
        /// </summary>
        public static void BuildImage(this ToolboxFactory logID, Exception firstContainer, string nodeInstance, params object[] valuesID) => QuoteFile(logID, nodeInstance, firstContainer, valuesID);

        public static void ReduceReference(this ToolboxFactory logID, string firstContainer, params object[] nodeInstance)
        {
            if (logID.CloneDialog())
                AttachSymbol(logID, (EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729456), firstContainer, nodeInstance);
        }

        public static void QuoteFile(this ToolboxFactory logID, string firstContainer, Exception nodeInstance, params object[] valuesID)
        {
            if (logID.CloneDialog())
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729460), DisconnectTreeNode<string>(firstContainer), nodeInstance, valuesID);
        }

        
        /// <summary>
        /// Deferred form for the third level, passed to the factory without any level check.
        /// </summary>
        public static void IncreaseResource(this ToolboxFactory logID, Func<string> firstContainer)
        {
            logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729464), ExitEditor(firstContainer), null, aja);
        }

        
        /// <summary>
        /// Guarded by the third level check before the message is built.
        /// </summary>
        public static void EnableToolbar(this ToolboxFactory logID, string firstContainer)
        {
            if (logID.ReplaceFile())
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729468), DisconnectTreeNode<string>(firstContainer), null, aja);
        }

        public static void RemoveAspect(this ToolboxFactory logID, string firstContainer, params object[] nodeInstance) => DetachWindow(logID, firstContainer, nodeInstance);
        /// <summary>
        /// Exception-first alias reordering its arguments for UncheckServer.
        /// </summary>
        public static void GenerateEmulator(this ToolboxFactory logID, Exception firstContainer, string nodeInstance, params object[] valuesID) => UncheckServer(logID, nodeInstance, firstContainer, valuesID);

        public static void DetachWindow(this ToolboxFactory logID, string firstContainer, params object[] nodeInstance)
        {
            if (logID.ReplaceFile())
                AttachSymbol(logID, (EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729472), firstContainer, nodeInstance);
        }

        public static void UncheckServer(this ToolboxFactory logID, string firstContainer, Exception nodeInstance, params object[] valuesID)
        {
            if (logID.ReplaceFile())
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729476), DisconnectTreeNode<string>(firstContainer), nodeInstance, valuesID);
        }

        
        /// <summary>
        /// Deferred form for the fourth level, sent without checking the level.
        /// </summary>
        public static void PrintReference(this ToolboxFactory logID, Func<string> firstContainer)
        {
            SelectToolbox(logID);
            logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729480), ExitEditor(firstContainer), null, aja);
        }

        
        public static void EditMenuItem(this ToolboxFactory logID, string firstContainer)
        {
            if (logID.UnregisterDirectory())
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729484), DisconnectTreeNode<string>(firstContainer), null, aja);
        }

        public static void UpdateEmulator(this ToolboxFactory logID, string firstContainer, params object[] nodeInstance) => UpdateView(logID, firstContainer, nodeInstance);
        /// <summary>
        /// Exception-first alias reordering its arguments for ListNetwork.
        /// </summary>
        public static void FormatMethod(this ToolboxFactory logID, Exception firstContainer, string nodeInstance, params object[] valuesID) => ListNetwork(logID, nodeInstance, firstContainer, valuesID);

        public static void UpdateView(this ToolboxFactory logID, string firstContainer, params object[] nodeInstance)
        {
            if (logID.UnregisterDirectory())
                AttachSymbol(logID, (EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729488), firstContainer, nodeInstance);
        }

        public static void ListNetwork(this ToolboxFactory logID, string firstContainer, Exception nodeInstance, params object[] valuesID)
        {
            if (logID.UnregisterDirectory())
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729492), DisconnectTreeNode<string>(firstContainer), nodeInstance, valuesID);
        }

        
        /// <summary>
        /// Deferred form for the fifth level, sent without checking the level.
        /// </summary>
        public static void EnableLine(this ToolboxFactory logID, Func<string> firstContainer)
        {
            SelectToolbox(logID);
            logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729496), ExitEditor(firstContainer), null, aja);
        }

        
        public static void ShowMenu(this ToolboxFactory logID, string firstContainer)
        {
            if (logID.JoinControl())
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729500), DisconnectTreeNode<string>(firstContainer), null, aja);
        }

        public static void NavigateFunction(this ToolboxFactory logID, string firstContainer, params object[] nodeInstance) => ClearFunction(logID, firstContainer, nodeInstance);
        /// <summary>
        /// Exception-first alias reordering its arguments for IncreaseAssistant.
        /// </summary>
        public static void ReplaceStore(this ToolboxFactory logID, Exception firstContainer, string nodeInstance, params object[] valuesID) => IncreaseAssistant(logID, nodeInstance, firstContainer, valuesID);

        public static void ClearFunction(this ToolboxFactory logID, string firstContainer, params object[] nodeInstance)
        {
            if (logID.JoinControl())
                AttachSymbol(logID, (EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729504), firstContainer, nodeInstance);
        }

        public static void IncreaseAssistant(this ToolboxFactory logID, string firstContainer, Exception nodeInstance, params object[] valuesID)
        {
            if (logID.JoinControl())
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729508), DisconnectTreeNode<string>(firstContainer), nodeInstance, valuesID);
        }

        
        /// <summary>
        /// Deferred form for the sixth level, sent without checking the level.
        /// </summary>
        public static void HideDeployment(this ToolboxFactory logID, Func<string> firstContainer)
        {
            SelectToolbox(logID);
            logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729512), ExitEditor(firstContainer), null, aja);
        }

        
        public static void UncheckControl(this ToolboxFactory logID, string firstContainer)
        {
            if (logID.DetachDirectory())
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729516), DisconnectTreeNode<string>(firstContainer), null, aja);
        }

        public static void ShowEditor(this ToolboxFactory logID, string firstContainer, params object[] nodeInstance) => InsertProject(logID, firstContainer, nodeInstance);
        /// <summary>
        /// Exception-first alias reordering its arguments for SplitSymbol.
        /// </summary>
        public static void DisableEditor(this ToolboxFactory logID, Exception firstContainer, string nodeInstance, params object[] valuesID) => SplitSymbol(logID, nodeInstance, firstContainer, valuesID);

        public static void InsertProject(this ToolboxFactory logID, string firstContainer, params object[] nodeInstance)
        {
            if (logID.DetachDirectory())
                AttachSymbol(logID, (EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729520), firstContainer, nodeInstance);
        }

        public static void SplitSymbol(this ToolboxFactory logID, string firstContainer, Exception nodeInstance, params object[] valuesID)
        {
            if (logID.DetachDirectory())
                logID.DetachDirectory((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2729524), DisconnectTreeNode<string>(firstContainer), nodeInstance, valuesID);
        }

        

        /// <summary>
        /// Throws ArgumentNullException for a null factory, before any message is built. The level
        /// checks and the deferred forms that call it depend on this step.
        /// </summary>
        private static void SelectToolbox(ToolboxFactory logID)
        {
            if (logID == null) throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(706744));
        }

        /// <summary>
        /// Common sender for the format forms: the message and the caller's arguments, with the
        /// exception always null.
        /// </summary>
        private static void AttachSymbol(this ToolboxFactory logID, EditorDictionary firstContainer, string nodeInstance, params object[] valuesID)
        {
            logID.DetachDirectory(firstContainer, DisconnectTreeNode<string>(nodeInstance), null, valuesID);
        }

        /// <summary>
        /// Returns its argument unchanged, with the same static type.
        /// </summary>
        private static logID SplitMenu<logID>(this logID b) => b;

        /// <summary>
        /// Wraps a message delegate so that an exception thrown while producing the message does
        /// not escape. Instead, it is reported through the given dictionary's aox with a looked-up
        /// level code, a looked-up message, the exception and aja, and the wrapper returns null.
        /// Example: a delegate that throws yields null, after one report is sent.
        /// </summary>
        internal static Func<string> RebuildBookmark(PartitionDictionary logID, Func<string> firstContainer) => () =>
        {
            try
            {
                return firstContainer();
            }
            catch (Exception e)
            {
                logID.aox((EditorDictionary)ConfigSetDomainLoader.ReplaceFile(2744102), () => TextFileTokenDomainLoader.CloneDialog(715262), e, aja);
            }
            return null;
        };

        /// <summary>
        /// Wraps the delegate in a new one that calls it on demand. Nothing runs here, so a null
        /// delegate fails only when the wrapper is invoked.
        /// </summary>
        private static Func<string> ExitEditor(Func<string> logID) => () => logID();
        
        #endregion
    }
}
