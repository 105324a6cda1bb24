/*
 * Tool-window object that links an AddinHelper store, a current OptionsConverter and a wrapped
 * DockingPaneAttribute. The parameterless constructor creates its own AspectStack and
 * BuilderResolver. The internal constructor adopts a given AddinHelper and picks a wrapper from
 * the SolutionList stored in it. EditSymbol reads or writes AddMethod on whichever concrete
 * converter ExitAssistant holds. Setting AttachNetwork writes the new object's SolutionList back
 * into the AddinHelper, at the same SelectionLoader.outputLength slot the constructor reads from.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents tool window.
    /// </summary>
    public partial class ComponentEditor : DockingPaneAttribute
    {
        /// <summary>
        /// Shared store. The AttachNetwork setter writes into it at SelectionLoader.outputLength.
        /// </summary>
        private AddinHelper activeMessage;
        /// <summary>
        /// Current converter. It stays null after the internal constructor until ExitAssistant is
        /// assigned, and until then EditSymbol returns empty and ignores writes.
        /// </summary>
        private OptionsConverter lastPropStore;
        /// <summary>
        /// Wrapped window object. It stays null if the internal constructor finds no suitable
        /// SolutionList.
        /// </summary>
        private DockingPaneAttribute childVariable;

        #region Constructors

        public ComponentEditor()
            : base()
        {
            // Discards the SolutionList the base constructor just built, so EditConfig is null for
            // this window.
            EditConfig = null;
            // The converter is built from the decimal text of DateTime.Now.Ticks.
            lastPropStore = new BuilderResolver(DateTime.Now.Ticks.ToString());
            activeMessage = new AspectStack();

            // Both constructors set the inherited NetworkSerializer from an integer constant, and
            // callers read it back through RemoveProcess.
            managerInitialized = (NetworkSerializer) PaneManagerContextEditor.SaveLine(1664892);

            InitializeComponent();
        }

        internal ComponentEditor(AddinHelper propertyItems)
            : base()
        {
            EditConfig = null;

            activeMessage = propertyItems;

            // The as cast yields null when the slot holds something other than a SolutionList, and
            // then childVariable is left null.
            SolutionList treeNode = propertyItems[SelectionLoader.outputLength] as SolutionList;
            if (treeNode != null && treeNode.OpenQueue > PaneManagerContextEditor.SaveLine(1664904))
            {
                // The element's runtime type picks the wrapper: a Component goes to
                // MethodConverter and anything else to TreeNodeDesigner.
                if (treeNode[PaneManagerContextEditor.SaveLine(1664912)] is Component)
                {
                    childVariable = new MethodConverter(treeNode);
                }
                else
                {
                    childVariable = new TreeNodeDesigner(treeNode);
                }
            }

            managerInitialized = (NetworkSerializer) PaneManagerContextEditor.SaveLine(1664916);

            InitializeComponent();
        }

        #endregion

        #region Internal properties

        internal AddinHelper DisposeMethod
        {
            get
            {
                return activeMessage;
            }
        }

        internal OptionsConverter ExitAssistant
        {
            get
            {
                return lastPropStore;
            }
            set
            {
                lastPropStore = value;
            }
        }

        #endregion Internal properties

        #region Public properties
        /// <summary>
        /// Gets or sets name of currently open file.
        /// </summary>
        public string EditSymbol
        {
            get
            {
                string returnValue = string.Empty;

                // A store that was never set yields an empty string rather than an exception.
                if (lastPropStore == null)
                {
                    return returnValue;
                }

                // Only two kind values are read. Any other kind gives an empty string.
                ProcessDesigner kind = lastPropStore.ShowServer;
                if ((int) kind == PaneManagerContextEditor.SaveLine(1664876))
                {
                    returnValue = (lastPropStore as BuilderResolver).AddMethod;
                }
                else if ((int) kind == PaneManagerContextEditor.SaveLine(1664880))
                {
                    returnValue = (lastPropStore as DriveLoader).AddMethod;
                }

                return returnValue;
            }
            set
            {
                // Null and empty are both rejected before the store is checked, so the exception
                // comes even when there is nothing to update.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(2036));
                }

                if (lastPropStore == null)
                {
                    return;
                }

                // A write with an unmatched kind is dropped without error.
                ProcessDesigner kind = lastPropStore.ShowServer;
                if ((int) kind == PaneManagerContextEditor.SaveLine(1664884))
                {
                    (lastPropStore as BuilderResolver).AddMethod = value;
                }
                else if ((int) kind == PaneManagerContextEditor.SaveLine(1664888))
                {
                    (lastPropStore as DriveLoader).AddMethod = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets object associated with this window.
        /// </summary>
        public DockingPaneAttribute AttachNetwork
        {
            get
            {
                return childVariable;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(495616));
                }

                childVariable = value;

                // Keeps the AddinHelper in step with the attached object by storing that object's
                // SolutionList, cast to OptionsConverter.
                activeMessage[SelectionLoader.outputLength] = (OptionsConverter) childVariable.EditConfig;
            }
        }

        #endregion Public properties
    }
}
