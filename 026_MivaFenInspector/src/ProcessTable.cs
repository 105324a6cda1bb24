/*
 * A base for EditConfig-backed objects whose numeric properties depend on a kind held in slot 0.
 * ReduceDialog finds that kind by comparing the DriveLoader in slot 0 with eight
 * assembly-qualified type names. Setting ReduceDialog replaces slot 0, and DetachStore then
 * resizes EditConfig. Each double property reads through EditConfig.BatchBuildNetwork and writes a
 * new Component to a fixed slot, but only for the kinds its switch lists. For any other kind the
 * getter returns 0 and the setter does nothing, so the kind must be set before these properties.
 */
namespace MivaFen.Inspector
{
    public abstract class ProcessTable : DockingPaneAttribute
    {
        public ProcessTable()
        {
        }

        public DeviceAttribute ReduceDialog
        {
            get
            {
                // Kind 0 is the fallback when slot 0 holds no DriveLoader or its AddMethod matches
                // none of the names. The names map in order to kinds 1 through 8.
                DeviceAttribute result = (DeviceAttribute)0;
                DriveLoader info = (EditConfig[0] as DriveLoader);

                if (info != null)
                {
                    string typeName = info.AddMethod;

                    if (typeName == "MivaFen.Inspector.Common.UserInterface.PdfInspectorForm, DevExpress.Pdf.Inspector.Plugin.Desktop")
                    {
                        result = (DeviceAttribute)1;
                    }
                    else if (typeName == "MivaFen.Inspector.Common.UserInterface.FileTableForm, DevExpress.Pdf.Inspector.Plugin.Desktop")
                    {
                        result = (DeviceAttribute)2;
                    }
                    else if (typeName == "MivaFen.Inspector.Common.UserInterface.DocumentViewerForm, DevExpress.Pdf.Inspector.Plugin.Desktop")
                    {
                        result = (DeviceAttribute)3;
                    }
                    else if (typeName == "MivaFen.Inspector.Common.UserInterface.JavaScriptEditorForm, DevExpress.Pdf.Inspector.Plugin.Desktop")
                    {
                        result = (DeviceAttribute)4;
                    }
                    else if (typeName == "MivaFen.Inspector.Common.UserInterface.LogsForm, DevExpress.Pdf.Inspector.Plugin.Desktop")
                    {
                        result = (DeviceAttribute)5;
                    }
                    else if (typeName == "MivaFen.Inspector.Common.UserInterface.ObjectViewerForm, DevExpress.Pdf.Inspector.Plugin.Desktop")
                    {
                        result = (DeviceAttribute)6;
                    }
                    else if (typeName == "MivaFen.Inspector.Common.UserInterface.ObjectEditorForm, DevExpress.Pdf.Inspector.Plugin.Desktop")
                    {
                        result = (DeviceAttribute)7;
                    }
                    else if (typeName == "MivaFen.Inspector.Common.UserInterface.PropertyEditorForm, DevExpress.Pdf.Inspector.Plugin.Desktop")
                    {
                        result = (DeviceAttribute)8;
                    }
                }

                return result;
            }
            set
            {
                // Assigning the current kind does nothing. Any other kind writes a DriveLoader
                // built from a fixed prefix plus the enum member's name. DetachStore runs after
                // that write because it reads the kind back from slot 0.
                if (value != ReduceDialog)
                {
                    EditConfig[0] = new DriveLoader("DevExpress.Pdf.Inspector.CodeAnalysis.Visual." + value.ToString());
                    DetachStore();
                }
            }
        }

        /// <summary>
        /// Virtual so a subclass can express the value differently. The base reads and writes a
        /// separate slot for each of three kind groups and returns 0 for every other kind.
        /// </summary>
        public virtual double ToggleDatabase
        {
            get
            {
                double result = 0;

                switch (ReduceDialog)
                {
                    case DeviceAttribute.lineAvailable:
                        result = EditConfig.BatchBuildNetwork(160);
                        break;
                    case DeviceAttribute.activeMessage:
                    case DeviceAttribute.activeManager:
                        result = EditConfig.BatchBuildNetwork(220);
                        break;
                    case DeviceAttribute.childVariable:
                        result = EditConfig.BatchBuildNetwork(248);
                        break;
                }

                return result;
            }
            set
            {
                switch (ReduceDialog)
                {
                    case DeviceAttribute.lineAvailable:
                        EditConfig[0x28] = new Component(value);
                        break;
                    case DeviceAttribute.activeMessage:
                    case DeviceAttribute.activeManager:
                        EditConfig[0x3c] = new Component(value);
                        break;
                    case DeviceAttribute.childVariable:
                        EditConfig[8] = new Component(value);
                        break;
                }
            }
        }

        public double JoinEmulator
        {
            get
            {
                double result = 0;
                // The kind is read once per access, because each ReduceDialog read compares slot 0
                // with up to eight strings.
                DeviceAttribute dialogValue = ReduceDialog;

                switch (dialogValue)
                {
                    // This applies to fallback kind 0 and to the activeMessage and activeManager
                    // kinds; every other kind reads 0.
                    case (DeviceAttribute)0:
                    case DeviceAttribute.activeMessage:
                    case DeviceAttribute.activeManager:
                        result = EditConfig.BatchBuildNetwork(0x78);
                        break;
                }

                return result;
            }
            set
            {
                DeviceAttribute dialogValue = ReduceDialog;

                switch (dialogValue)
                {
                    case (DeviceAttribute)0:
                    case DeviceAttribute.activeMessage:
                    case DeviceAttribute.activeManager:
                        EditConfig[0x18] = new Component(value);
                        break;
                }
            }
        }

        /// <summary>
        /// Like ReplaceTextFile and HidePartition, this acts only for kind 0. Other kinds read 0,
        /// and writes for them are dropped.
        /// </summary>
        public double CopyLine
        {
            get
            {
                double result = 0;
                DeviceAttribute dialogValue = ReduceDialog;

                switch (dialogValue)
                {
                    case (DeviceAttribute)0:
                        result = EditConfig.BatchBuildNetwork(32);
                        break;
                }

                return result;
            }
            set
            {
                DeviceAttribute dialogValue = ReduceDialog;

                switch (dialogValue)
                {
                    case (DeviceAttribute)0:
                        EditConfig[0x20] = new Component(value);
                        break;
                }
            }
        }

        public double ReplaceTextFile
        {
            get
            {
                double result = 0;
                DeviceAttribute dialogValue = ReduceDialog;

                switch (dialogValue)
                {
                    case (DeviceAttribute)0:
                        result = EditConfig.BatchBuildNetwork(16);
                        break;
                }

                return result;
            }
            set
            {
                DeviceAttribute dialogValue = ReduceDialog;

                switch (dialogValue)
                {
                    case (DeviceAttribute)0:
                        EditConfig[8] = new Component(value);
                        break;
                }
            }
        }

        public double HidePartition
        {
            get
            {
                double result = 0;
                DeviceAttribute dialogValue = ReduceDialog;

                switch (dialogValue)
                {
                    case (DeviceAttribute)0:
                        result = EditConfig.BatchBuildNetwork(40);
                        break;
                }

                // The stored number is 96 times smaller than the property. Setting 192 writes a
                // Component of 2 to slot 40, and 2 returned by BatchBuildNetwork(40) reads as 192.
                return result * 96;
            }
            set
            {
                // Negative input is clamped rather than rejected, so -5 is stored as 0.
                if (value < 0)
                {
                    value = 0;
                }

                DeviceAttribute dialogValue = ReduceDialog;

                switch (dialogValue)
                {
                    case (DeviceAttribute)0:
                        EditConfig[40] = new Component(value / 96);
                        break;
                }
            }
        }

        /// <summary>
        /// Brings the length of EditConfig in line with the kind. Trailing entries are removed
        /// through TestSelection, and padding is done with Component(0). The lineAvailable kind
        /// gets exactly 65 entries and the activeMessage group exactly 11. The managerInitialized
        /// and messageCollection kinds are only trimmed to at most 5, childVariable is only padded
        /// to at least 5, and other kinds leave the list unchanged.
        /// </summary>
        private void DetachStore()
        {
            switch (ReduceDialog)
            {
                case DeviceAttribute.lineAvailable:
                    // Entries are dropped from the end, so lower slots keep their values.
                    while (EditConfig.OpenQueue > 65)
                    {
                        EditConfig.TestSelection(EditConfig.OpenQueue - 1);
                    }

                    while (EditConfig.OpenQueue < 65)
                    {
                        EditConfig.ExtractOutline(new Component(0));
                    }

                    break;
                case DeviceAttribute.managerInitialized:
                case DeviceAttribute.messageCollection:
                    while (EditConfig.OpenQueue > 5)
                    {
                        EditConfig.TestSelection(EditConfig.OpenQueue - 1);
                    }

                    break;
                case DeviceAttribute.activeMessage:
                case DeviceAttribute.lastPropStore:
                case DeviceAttribute.activeManager:
                case DeviceAttribute.addressAvailable:
                    while (EditConfig.OpenQueue > 11)
                    {
                        EditConfig.TestSelection(EditConfig.OpenQueue - 1);
                    }

                    while (EditConfig.OpenQueue < 11)
                    {
                        EditConfig.ExtractOutline(new Component(0));
                    }

                    break;
                case DeviceAttribute.childVariable:
                    while (EditConfig.OpenQueue < 5)
                    {
                        EditConfig.ExtractOutline(new Component(0));
                    }

                    break;
            }
        }
    }
}
