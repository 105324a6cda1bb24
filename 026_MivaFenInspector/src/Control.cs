/*
 * Gives typed access to one shared AddinHelper store and the sub-stores kept in it under
 * SelectionLoader keys. The parameterless constructor creates a new store, tags it with a category
 * value and attaches a default OutlineEditor. The other constructor adopts an existing store and
 * wraps each AddinHelper it finds under the filter, caption and parent keys in an ImageContext,
 * FormEditor or OutlineEditor. The wrapper setters write the wrapped object's own store back under
 * the matching key, so the fields and the shared store stay in step. QueueManager is the
 * exception: it is kept only in a field.
 */
using System.Resources;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;
using Microsoft.Win32;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;

namespace MivaFen.Inspector
{
    internal class Control
    {
        /// <summary>
        /// Shared store that every property reads or writes; the wrapper fields hold objects built
        /// over its sub-stores.
        /// </summary>
        private AddinHelper lineAvailable;

        private QueueManager managerInitialized;

        private ImageContext activeMessage;

        private FormEditor lastPropStore;

        private OutlineEditor childVariable;

        internal Control()
        {
            lineAvailable = new AddinHelper();
            lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.queryCollection;
            // Goes through the ExitAssistant setter rather than the field, so the new
            // OutlineEditor's store is also recorded under parentContainer. That setter writes
            // into lineAvailable, so the store must be created first.
            ExitAssistant = new OutlineEditor();
        }

        internal Control(AddinHelper lineAvailable)
        {
            // Assigned before anything else because the ExitAssistant setter in the else branch
            // below writes into this store.
            this.lineAvailable = lineAvailable;
            // A sub-store is wrapped only when the entry is an AddinHelper. A missing filter or
            // caption entry leaves its field null, while a missing parent entry is replaced with a
            // new OutlineEditor.
            AddinHelper helper = lineAvailable[SelectionLoader.filterCollection] as AddinHelper;

            if (helper != null)
            {
                activeMessage = new ImageContext(helper);
            }

            AddinHelper helper1 = lineAvailable[SelectionLoader.captionHeader] as AddinHelper;

            if (helper1 != null)
            {
                lastPropStore = new FormEditor(helper1);
            }

            AddinHelper helper2 = lineAvailable[SelectionLoader.parentContainer] as AddinHelper;

            if (helper2 != null)
            {
                childVariable = new OutlineEditor(helper2);
            }
            else
            {
                ExitAssistant = new OutlineEditor();
            }
        }

        internal AddinHelper AttachDrive
        {
            get
            {
                return lineAvailable;
            }
        }

        internal DeviceSettings ToggleDatabase
        {
            get
            {
                // Starts from one SaveLine constant and replaces it only when the stored string
                // matches one of the three compared strings. Any other string keeps the starting
                // value.
                DeviceSettings devicePlatform = (DeviceSettings)PaneManagerContextEditor.SaveLine(1073775);
                string s = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(49305), IconConverterContextEditor.NavigateXmlFile(30344));
                string platform = s;

                // The fallback passed to CleanPackage is this same string, so a store without the
                // entry takes this branch.
                if (platform == IconConverterContextEditor.NavigateXmlFile(30344))
                {
                    devicePlatform = (DeviceSettings)PaneManagerContextEditor.SaveLine(1073779);
                }
                else if (platform == IconConverterContextEditor.NavigateXmlFile(30349))
                {
                    devicePlatform = (DeviceSettings)PaneManagerContextEditor.SaveLine(1073783);
                }
                else if (platform == IconConverterContextEditor.NavigateXmlFile(49316))
                {
                    devicePlatform = (DeviceSettings)PaneManagerContextEditor.SaveLine(1073787);
                }

                return devicePlatform;
            }

            set
            {
                // Builds the stored name by prefixing a fixed string to a Substring of the enum
                // value's text, then passes it through SelectionLoader.CheckClient before storing
                // it under optionsHandle.
                string platformName = IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString().Substring(PaneManagerContextEditor.SaveLine(1073791), PaneManagerContextEditor.SaveLine(1073795));
                lineAvailable[SelectionLoader.optionsHandle] = SelectionLoader.CheckClient(platformName);
            }
        }

        /// <summary>
        /// Unlike the other wrapper properties, this value is never written into the shared store.
        /// </summary>
        internal QueueManager EditConfig
        {
            get
            {
                return managerInitialized;
            }

            set
            {
                managerInitialized = value;
            }
        }

        internal ImageContext RemoveProcess
        {
            get
            {
                return activeMessage;
            }

            set
            {
                // The field and store entry change only when the reference-equality result equals
                // the SaveLine constant. When they do change, a null value writes null under
                // filterCollection and drops the link to the old sub-store.
                if ((((object)(activeMessage) == (object)(value)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073799))
                {
                    activeMessage = value;

                    if (activeMessage != null)
                    {
                        lineAvailable[SelectionLoader.filterCollection] = activeMessage.NavigateXmlFile;
                    }
                    else
                    {
                        lineAvailable[SelectionLoader.filterCollection] = null;
                    }
                }
            }
        }

        internal FormEditor DisposeMethod
        {
            get
            {
                return lastPropStore;
            }

            set
            {
                if ((((object)(lastPropStore) == (object)(value)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073803))
                {
                    lastPropStore = value;

                    if (lastPropStore != null)
                    {
                        lineAvailable[SelectionLoader.captionHeader] = lastPropStore.SaveLine;
                    }
                    else
                    {
                        lineAvailable[SelectionLoader.captionHeader] = null;
                    }
                }
            }
        }

        internal OutlineEditor ExitAssistant
        {
            get
            {
                return childVariable;
            }

            set
            {
                // Same guarded update as above: parentContainer is kept equal to the
                // OutlineEditor's own store, or null.
                if ((((object)(childVariable) == (object)(value)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073807))
                {
                    childVariable = value;

                    if (childVariable != null)
                    {
                        lineAvailable[SelectionLoader.parentContainer] = childVariable.AttachDrive;
                    }
                    else
                    {
                        lineAvailable[SelectionLoader.parentContainer] = null;
                    }
                }
            }
        }
    }
}
