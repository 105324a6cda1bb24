/*
 * Models one node of a tree whose data lives in an AddinHelper store. Scalar properties read
 * values through CleanPackage or AttachConnection and write wrapped values (BuilderResolver,
 * Component) under SelectionLoader keys. Children sit in a ViewType that is built from the store
 * by the internal constructor. Each child points back to its parent through EditSymbol, which also
 * records the parent's store under urlSet. CopyLine, ReplaceTextFile and HidePartition walk the
 * subtree recursively to find the largest numeric id, renumber the nodes from a counter, and look
 * up a node by id.
 */
using System;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;

namespace MivaFen.Inspector
{
    public class OutlineEditor
    {
        private AddinHelper lineAvailable;

        /// <summary>
        /// Parent node. ViewType sets it on insert and clears it on remove or clear.
        /// </summary>
        private OutlineEditor managerInitialized;

        /// <summary>
        /// Child list, created in the internal constructor from the chain of child stores held in
        /// this node's store.
        /// </summary>
        private ViewType activeMessage;

        private PackageToken lastPropStore;

        private PluginToken childVariable;

        public OutlineEditor()
            : this(new AspectStack())
        {
            // The chained constructors have already set the store and built the child list before
            // this line, so the category tag and the two timestamp setters can write into the new
            // store.
            lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.parentHandler;
            DisposeMethod = System.DateTime.Now;
            ExitAssistant = System.DateTime.Now;
        }

        public OutlineEditor(string lineAvailable)
            : this()
        {
            EditConfig = lineAvailable;
        }

        internal OutlineEditor(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
            activeMessage = new ViewType(this);
        }

        internal AddinHelper AttachDrive
        {
            get
            {
                return lineAvailable;
            }

            set
            {
                lineAvailable = value;
            }
        }

        internal int ToggleDatabase
        {
            get
            {
                // The id is read with AttachConnection using a SaveLine constant as the second
                // argument. The setter stores it as a double inside a Component.
                return lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(49285), PaneManagerContextEditor.SaveLine(1073663));
            }

            set
            {
                lineAvailable[SelectionLoader.dataEnabled] = new Component((double)value);
            }
        }

        public string EditConfig
        {
            get
            {
                return lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30570), "");
            }

            set
            {
                // Make sure no null strings set.
                if (string.IsNullOrEmpty(value))
                {
                    // Empty strings are rejected here as well as null, and both raise
                    // ArgumentNullException.
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(2036));
                }

                lineAvailable[SelectionLoader.variableList] = new BuilderResolver(value);
            }
        }

        public string RemoveProcess
        {
            get
            {
                return lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2025), "");
            }

            set
            {
                // Unlike EditConfig, an empty string is stored as is. Only null writes a null
                // entry.
                if (value != null)
                {
                    lineAvailable[SelectionLoader.managerMap] = new BuilderResolver(value);
                }
                else
                {
                    lineAvailable[SelectionLoader.managerMap] = null;
                }
            }
        }

        public System.DateTime DisposeMethod
        {
            get
            {
                // Returns DateTime.MinValue when the stored string is empty; otherwise it parses
                // the string with AssistantEditor.EditSymbol. The setter formats with
                // AssistantEditor.ExitAssistant, so that pair must agree for values to round-trip.
                System.DateTime retTime = System.DateTime.MinValue;
                string s = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1790), "");

                if (s != "")
                {
                    retTime = AssistantEditor.EditSymbol(s);
                }

                return retTime;
            }

            set
            {
                lineAvailable[SelectionLoader.reasonAvailable] = new BuilderResolver(AssistantEditor.ExitAssistant(value));
            }
        }

        public System.DateTime ExitAssistant
        {
            get
            {
                System.DateTime retTime = System.DateTime.MinValue;
                // Same MinValue fallback and parse/format pair as DisposeMethod, but using its own
                // read key and the queryPosition write key.
                string s = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1817), "");

                if (s != "")
                {
                    retTime = AssistantEditor.EditSymbol(s);
                }

                return retTime;
            }

            set
            {
                lineAvailable[SelectionLoader.queryPosition] = new BuilderResolver(AssistantEditor.ExitAssistant(value));
            }
        }

        public OutlineEditor EditSymbol
        {
            get
            {
                return managerInitialized;
            }

            // Only internal code sets the parent, and ViewType does so on insert and remove. The
            // parent's store is mirrored under urlSet, or cleared when the parent is null.
            internal set
            {
                if ((((object)(value) == (object)(managerInitialized)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073667))
                {
                    managerInitialized = value;

                    if (managerInitialized != null)
                    {
                        lineAvailable[SelectionLoader.urlSet] = managerInitialized.AttachDrive;
                    }
                    else
                    {
                        lineAvailable[SelectionLoader.urlSet] = null;
                    }
                }
            }
        }

        public ViewType AttachNetwork
        {
            get
            {
                return activeMessage;
            }
        }

        public PackageToken ReduceDialog
        {
            get
            {
                return lastPropStore;
            }

            set
            {
                if ((((object)(lastPropStore) == (object)(value)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073671))
                {
                    lastPropStore = value;

                    if (lastPropStore != null)
                    {
                        // Records the PackageToken's underlying store under handlerCache, the same
                        // key QueueManager uses for its own PackageToken.
                        lineAvailable[SelectionLoader.handlerCache] = lastPropStore.NavigateXmlFile;
                    }
                    else
                    {
                        lineAvailable[SelectionLoader.handlerCache] = null;
                    }
                }
            }
        }

        public PluginToken JoinEmulator
        {
            get
            {
                return childVariable;
            }

            set
            {
                if ((((object)(childVariable) == (object)(value)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073675))
                {
                    childVariable = value;

                    if (childVariable != null)
                    {
                        // Stores the token's ProcessMenu value under rootColor. A null token
                        // writes null.
                        lineAvailable[SelectionLoader.rootColor] = childVariable.ProcessMenu;
                    }
                    else
                    {
                        lineAvailable[SelectionLoader.rootColor] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the largest id in this subtree. It starts from a SaveLine constant, raises the
        /// result to this node's id, then raises it again with the value each visited child returns
        /// from its own recursive call.
        /// </summary>
        internal int CopyLine()
        {
            int retID = PaneManagerContextEditor.SaveLine(1073679);

            // Example: a node with id 5 whose children return 3 and 9 yields 9, provided the
            // starting constant is not larger.
            if (retID < ToggleDatabase)
            {
                retID = ToggleDatabase;
            }

            for (int i = PaneManagerContextEditor.SaveLine(1073683); i < activeMessage.Count; i += PaneManagerContextEditor.SaveLine(1073687))
            {
                int nodeID = activeMessage[i].CopyLine();

                if (retID < nodeID)
                {
                    retID = nodeID;
                }
            }

            return retID;
        }

        /// <summary>
        /// Renumbers the subtree depth-first. The node takes the current counter, advances it, and
        /// passes it by ref to its children, so numbering carries on across siblings and their
        /// descendants.
        /// </summary>
        internal void ReplaceTextFile(ref int lineAvailable)
        {
            ToggleDatabase = lineAvailable;
            // Example: with counter c and increment d, this node gets c and its first child gets c
            // + d. The caller sees the counter left after the last descendant.
            lineAvailable = lineAvailable + PaneManagerContextEditor.SaveLine(1073691);

            for (int i = PaneManagerContextEditor.SaveLine(1073695); i < activeMessage.Count; i += PaneManagerContextEditor.SaveLine(1073699))
            {
                activeMessage[i].ReplaceTextFile(ref lineAvailable);
            }
        }

        /// <summary>
        /// Depth-first search by id. It returns this node on a match, otherwise the first non-null
        /// result from a child, and null when no node in the subtree matches.
        /// </summary>
        internal OutlineEditor HidePartition(int lineAvailable)
        {
            OutlineEditor retTemplate = null;

            if (ToggleDatabase == lineAvailable)
            {
                retTemplate = this;
            }
            else
            {
                for (int i = PaneManagerContextEditor.SaveLine(1073703); i < activeMessage.Count; i += PaneManagerContextEditor.SaveLine(1073707))
                {
                    retTemplate = activeMessage[i].HidePartition(lineAvailable);

                    if (retTemplate != null)
                    {
                        break;
                    }
                }
            }

            return retTemplate;
        }
    }
}
