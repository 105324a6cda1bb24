/*
 * Turns pending SelectionInvoker entries into DialogLayout records and appends them to the list
 * that LoadDrive exposes. Each builder method (UncheckCondition, IncreaseWindow, CheckLine,
 * RemoveDockingPane) follows the same steps. It copies the pending entries through FormatPartition
 * and fills the record from the DatabaseProvider it is given. It then stamps the record with the
 * stream length and the current parent node and appends it. The methods differ only in which extra
 * parts they set: BuildProcess for ChangeDomain, an operator-type flag and CleanComponent. The
 * methods share childLog, the pending batch, and the parent stack, which the constructor seeds.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

using Activator = System.Activator;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents a parser of the content stream.
    /// </summary>
    internal class NodeFactory : MemoryLoader
    {
        #region Fields

        /// <summary>
        /// Holds the stack of parent nodes.
        /// </summary>
        private System.Collections.Generic.Stack<GroupAttribute> parentSession;

        /// <summary>
        /// Holds the instance of the PdfContentStreamOperatorFactory class used to create operators.
        /// </summary>
        private ActivatorFactory windowInstance;

        /// <summary>
        /// Holds the list of encountered operators.
        /// </summary>
        private System.Collections.Generic.List<SelectionInvoker> childLog;

        /// <summary>
        /// Holds the parsed content.
        /// </summary>
        private System.Collections.Generic.List<AssemblyConverter> urlPosition;

        /// <summary>
        /// Holds the content stream length.
        /// </summary>
        private int valuesEnabled;

        /// <summary>
        /// Holds the lock object.
        /// </summary>
        private int syncObjectCache;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the NodeFactory class.
        /// </summary>
        internal NodeFactory(TextFileStack lineAvailable, int managerInitialized, byte[] activeMessage)
            : this(new DatabaseProvider(), lineAvailable, managerInitialized, null, activeMessage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the NodeFactory class.
        /// </summary>
        internal NodeFactory(DatabaseProvider lineAvailable, TextFileStack managerInitialized, int activeMessage, GroupAttribute lastPropStore, byte[] childVariable)
            : base(managerInitialized, lineAvailable, childVariable)
        {
            urlPosition = new System.Collections.Generic.List<AssemblyConverter>();
            // The operator factory gets the same syntax handler, provider, length and byte array
            // that this parser and its base receive.
            windowInstance = new ActivatorFactory(managerInitialized, lineAvailable, activeMessage, childVariable);
            childLog = new System.Collections.Generic.List<SelectionInvoker>();
            // Kept so that every record built later can carry it as ExitImage.
            valuesEnabled = activeMessage;
            syncObjectCache = PaneManagerContextEditor.SaveLine(2640006);
            parentSession = new System.Collections.Generic.Stack<GroupAttribute>();
            // The bottom of the stack is the constructor's parent argument, which the shorter
            // overload passes as null, so records built before anything else is pushed get that
            // value as DeployNode.
            parentSession.Push(lastPropStore);
        }

        #endregion Constructors

        #region PrivateMethods

        /// <summary>
        /// Gets the last pushed parent node in the content graph.
        /// </summary>
        internal GroupAttribute DisablePlugin
        {
            get
            {
                GroupAttribute parentNode = null;

                // Peek is only reached when the count exceeds the SaveLine value; otherwise the
                // property returns null instead of throwing on an empty stack.
                if (parentSession.Count > PaneManagerContextEditor.SaveLine(2638930))
                {
                    parentNode = parentSession.Peek();
                }

                return parentNode;
            }
        }

        /// <summary>
        /// Gets the parsed content.
        /// </summary>
        internal System.Collections.Generic.List<AssemblyConverter> LoadDrive
        {
            get
            {
                // Returns the live list, so callers see records that later builder calls add.
                return urlPosition;
            }
        }

        private void BuildProcess(DatabaseProvider lineAvailable, DialogLayout managerInitialized)
        {
            // The kind of object in PublishPane decides which ChangeDomain type is built; with
            // `as`, a value that is not a ToolboxLoader reaches RegistryAttribute as null.
            if ((int)lineAvailable.PublishPane.ResolveNetwork == PaneManagerContextEditor.SaveLine(2639922))
            {
                managerInitialized.ChangeDomain = new RegistryAttribute(lineAvailable.PublishPane.DisposeGroup(lineAvailable.FormatTeltanex) as ToolboxLoader, lineAvailable.ExtractSelection);
            }
            else
            {
                managerInitialized.ChangeDomain = new DockingPaneStack(lineAvailable.PublishPane.DisposeGroup(lineAvailable.FormatTeltanex), lineAvailable.ExtractSelection);
            }

            // These four settings are assigned after construction, so they apply to whichever of
            // the two types was chosen above.
            managerInitialized.ChangeDomain.EditSymbol = lineAvailable.AddMethod;
            managerInitialized.ChangeDomain.ExitAssistant = lineAvailable.SaveEmulator;
            managerInitialized.ChangeDomain.ReduceDialog = lineAvailable.PublishProcess;
            managerInitialized.ChangeDomain.AttachNetwork = lineAvailable.PublishBookmark;
        }

        private System.Collections.Generic.List<SelectionInvoker> FormatPartition(DatabaseProvider lineAvailable)
        {
            System.Collections.Generic.List<SelectionInvoker> list = new System.Collections.Generic.List<SelectionInvoker>();

            // Walks the pending batch from a start index to a step, both given by SaveLine, and
            // leaves childLog itself untouched.
            for (int i = PaneManagerContextEditor.SaveLine(2639926); i < childLog.Count; i += PaneManagerContextEditor.SaveLine(2639938))
            {
                var op = new SelectionInvoker(childLog[i]);

                // Entries without a RebuildAddin array are added without element processing.
                if (op.RebuildAddin != null)
                {
                    for (int j = PaneManagerContextEditor.SaveLine(2639930); j < op.RebuildAddin.Length; j += PaneManagerContextEditor.SaveLine(2639934))
                    {
                        // Each element is replaced in place with the result of the provider's
                        // SortRegistry.CopyMethod, on the new SelectionInvoker rather than on
                        // childLog's entry.
                        op.RebuildAddin[j] = lineAvailable.SortRegistry.CopyMethod(op.RebuildAddin[j]);
                    }
                }

                list.Add(op);
            }

            return list;
        }

        private void UncheckCondition(DatabaseProvider lineAvailable)
        {
            // This must run before childLog is replaced below, because it is the only step that
            // reads the pending entries.
            System.Collections.Generic.List<SelectionInvoker> operators = FormatPartition(lineAvailable);

            var operations = new DialogLayout(lastQuery);
            operations.LoadReference = new TreeNodeType(operators);

            // BuildProcess needs the record already created, since it writes ChangeDomain onto it.
            BuildProcess(lineAvailable, operations);

            operations.TestOutline = new ActionEventArgs(lineAvailable.SortRegistry);

            // The provider's QuoteWindow becomes DisposeMethod here; RemoveDockingPane sets
            // QuoteWindow, so later records point back to the most recent record built by that
            // method.
            operations.ExtractOutline = new PackageLoader();
            operations.ExtractOutline.DisposeMethod = lineAvailable.QuoteWindow;
            operations.ExtractOutline.EditConfig = lineAvailable.EditView;
            operations.ExtractOutline.RemoveProcess = lineAvailable.ProcessControl;
            operations.ExtractOutline.EditSymbol = lineAvailable.SaveComponent;
            operations.ExtractOutline.ExitAssistant = lineAvailable.CleanOptions;
            operations.ExtractOutline.AttachNetwork = lineAvailable.CleanAssistant;
            operations.ExtractOutline.ReduceDialog = lineAvailable.AttachBitmap;

            // Every record built by this parser carries the same stream length given to the
            // constructor.
            operations.ExitImage = valuesEnabled;

            // Taken at build time, so a record remembers whichever parent was on top when its
            // batch was closed, or null.
            operations.DeployNode = DisablePlugin;
            urlPosition.Add(operations);

            // Starts an empty batch, so the next record receives only entries added after this
            // one.
            childLog = new System.Collections.Generic.List<SelectionInvoker>();
        }

        /// <summary>
        /// Same as UncheckCondition but without BuildProcess; it sets QuoteComponent from the
        /// operator type and CleanComponent from DetachClient instead.
        /// </summary>
        private void IncreaseWindow(DatabaseProvider lineAvailable, PdfContentStreamOperatorType managerInitialized)
        {
            System.Collections.Generic.List<SelectionInvoker> operators = FormatPartition(lineAvailable);

            var operations = new DialogLayout(lastQuery);
            operations.LoadReference = new TreeNodeType(operators);
            // Picks one of two SaveLine values depending on whether the operator type equals a
            // third, and stores it as a MenuLoader.
            operations.QuoteComponent = (MenuLoader)(((int)managerInitialized == PaneManagerContextEditor.SaveLine(2639942)) ? PaneManagerContextEditor.SaveLine(2639950) : PaneManagerContextEditor.SaveLine(2639946));

            // The object in DetachClient picks BuilderFactory or FormFactory; with `as`, a value
            // that is not a ToolboxLoader is passed as null.
            if ((int)lineAvailable.DetachClient.ResolveNetwork == PaneManagerContextEditor.SaveLine(2639954))
            {
                operations.CleanComponent = new BuilderFactory(lineAvailable.DetachClient.DisposeGroup(lineAvailable.LoadCommand) as ToolboxLoader);
            }
            else
            {
                operations.CleanComponent = new FormFactory(lineAvailable.DetachClient.DisposeGroup(lineAvailable.LoadCommand));
            }

            operations.TestOutline = new ActionEventArgs(lineAvailable.SortRegistry);

            operations.ExtractOutline = new PackageLoader();
            operations.ExtractOutline.DisposeMethod = lineAvailable.QuoteWindow;
            operations.ExtractOutline.EditConfig = lineAvailable.EditView;
            operations.ExtractOutline.RemoveProcess = lineAvailable.ProcessControl;
            operations.ExtractOutline.EditSymbol = lineAvailable.SaveComponent;
            operations.ExtractOutline.ExitAssistant = lineAvailable.CleanOptions;
            operations.ExtractOutline.AttachNetwork = lineAvailable.CleanAssistant;
            operations.ExtractOutline.ReduceDialog = lineAvailable.AttachBitmap;

            // The stream length and parent are stamped exactly as in UncheckCondition.
            operations.ExitImage = valuesEnabled;

            operations.DeployNode = DisablePlugin;
            urlPosition.Add(operations);

            // Clearing the batch keeps these entries out of the next record.
            childLog = new System.Collections.Generic.List<SelectionInvoker>();

        }

        /// <summary>
        /// Combines both other variants: the operator-type flag, ChangeDomain from BuildProcess,
        /// and CleanComponent from DetachClient.
        /// </summary>
        private void CheckLine(DatabaseProvider lineAvailable, PdfContentStreamOperatorType managerInitialized)
        {
            System.Collections.Generic.List<SelectionInvoker> operators = FormatPartition(lineAvailable);

            var operations = new DialogLayout(lastQuery);
            operations.LoadReference = new TreeNodeType(operators);
            operations.QuoteComponent = (MenuLoader)(((int)managerInitialized == PaneManagerContextEditor.SaveLine(2639958)) ? PaneManagerContextEditor.SaveLine(2639966) : PaneManagerContextEditor.SaveLine(2639962));

            // Runs after QuoteComponent is set and before CleanComponent, writing only
            // ChangeDomain.
            BuildProcess(lineAvailable, operations);

            // Same DetachClient type test as in IncreaseWindow.
            if ((int)lineAvailable.DetachClient.ResolveNetwork == PaneManagerContextEditor.SaveLine(2639970))
            {
                operations.CleanComponent = new BuilderFactory(lineAvailable.DetachClient.DisposeGroup(lineAvailable.LoadCommand) as ToolboxLoader);
            }
            else
            {
                operations.CleanComponent = new FormFactory(lineAvailable.DetachClient.DisposeGroup(lineAvailable.LoadCommand));
            }

            operations.TestOutline = new ActionEventArgs(lineAvailable.SortRegistry);

            operations.ExtractOutline = new PackageLoader();
            operations.ExtractOutline.DisposeMethod = lineAvailable.QuoteWindow;
            operations.ExtractOutline.EditConfig = lineAvailable.EditView;
            operations.ExtractOutline.RemoveProcess = lineAvailable.ProcessControl;
            operations.ExtractOutline.EditSymbol = lineAvailable.SaveComponent;
            operations.ExtractOutline.ExitAssistant = lineAvailable.CleanOptions;
            operations.ExtractOutline.AttachNetwork = lineAvailable.CleanAssistant;
            operations.ExtractOutline.ReduceDialog = lineAvailable.AttachBitmap;

            operations.ExitImage = valuesEnabled;

            operations.DeployNode = DisablePlugin;
            urlPosition.Add(operations);

            // Resets the pending batch like the other builders.
            childLog = new System.Collections.Generic.List<SelectionInvoker>();

        }

        /// <summary>
        /// Sets the operator-type flag and ClearResource but neither ChangeDomain nor
        /// CleanComponent. It also records itself on the provider instead of clearing the batch.
        /// </summary>
        private void RemoveDockingPane(DatabaseProvider lineAvailable, PdfContentStreamOperatorType managerInitialized)
        {
            System.Collections.Generic.List<SelectionInvoker> operators = FormatPartition(lineAvailable);

            var operations = new DialogLayout(lastQuery);
            operations.LoadReference = new TreeNodeType(operators);
            // The same two-way choice as in the other builders, with its own set of SaveLine
            // values.
            operations.QuoteComponent = (MenuLoader)(((int)managerInitialized == PaneManagerContextEditor.SaveLine(2639974)) ? PaneManagerContextEditor.SaveLine(2639982) : PaneManagerContextEditor.SaveLine(2639978));
            // The flag is fixed by a SaveLine comparison, not by any input.
            operations.ClearResource = PaneManagerContextEditor.SaveLine(2639986) != 0;

            operations.TestOutline = new ActionEventArgs(lineAvailable.SortRegistry);

            // DisposeMethod still receives the previous QuoteWindow, because the assignment at the
            // end of this method comes after it.
            operations.ExtractOutline = new PackageLoader();
            operations.ExtractOutline.DisposeMethod = lineAvailable.QuoteWindow;
            operations.ExtractOutline.EditConfig = lineAvailable.EditView;
            operations.ExtractOutline.RemoveProcess = lineAvailable.ProcessControl;
            operations.ExtractOutline.EditSymbol = lineAvailable.SaveComponent;
            operations.ExtractOutline.ExitAssistant = lineAvailable.CleanOptions;
            operations.ExtractOutline.AttachNetwork = lineAvailable.CleanAssistant;
            operations.ExtractOutline.ReduceDialog = lineAvailable.AttachBitmap;

            operations.ExitImage = valuesEnabled;

            // The parent is read at build time, as in the other builders.
            operations.DeployNode = DisablePlugin;
            urlPosition.Add(operations);

            // From now on, records built from this provider get this record as
            // ExtractOutline.DisposeMethod. Since childLog is not reset, the next builder call
            // copies the same pending entries again.
            lineAvailable.QuoteWindow = operations;

        }

        #endregion PrivateMethods
    }
}
