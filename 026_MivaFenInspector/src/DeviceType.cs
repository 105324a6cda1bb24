/*
 * Serves as the base for items whose settings live in a DeviceConverter's ClearResource stack. The
 * constructor fills default entries under SelectionLoader keys, and several properties read or
 * write those entries. Because each accessor reaches the converter through activeMessage at call
 * time, swapping the converter with EditConfig also changes what every property, including
 * RebuildAddin, reports.
 */
using System.ComponentModel;

namespace MivaFen.Inspector
{
    public abstract class DeviceType : MenuItemTree
    {
        /// <summary>
        /// Holds all stored settings; replaced wholesale by the EditConfig setter.
        /// </summary>
        protected DeviceConverter activeMessage;

        /// <summary>
        /// Initializes a new instance of the DeviceType class with specified size.
        /// </summary>
        public DeviceType(double lineAvailable, double managerInitialized)
        {
            // The two sizes are given to the converter and also stored, wrapped in Components,
            // under activeUserData and firstHandler; messageID is written explicitly as null.
            activeMessage = new DeviceConverter(lineAvailable, managerInitialized);

            activeMessage.ClearResource[SelectionLoader.categoryHandle] = SelectionLoader.versionHeader;
            activeMessage.ClearResource[SelectionLoader.messageID] = null;
            activeMessage.ClearResource[SelectionLoader.outputEnabled] = new Component(PaneManagerContextEditor.AttachDrive(1393634));
            activeMessage.ClearResource[SelectionLoader.parentAddress] = new Component(PaneManagerContextEditor.AttachDrive(1393642));
            activeMessage.ClearResource[SelectionLoader.activeUserData] = new Component(lineAvailable);
            activeMessage.ClearResource[SelectionLoader.firstHandler] = new Component(managerInitialized);
        }

        #region | Properties |

        /// <summary>
        /// The setter replaces the whole converter, discarding the entries the constructor wrote;
        /// MenuItemTree.ReplaceComponent relies on this to install a parsed converter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DeviceConverter EditConfig
        {
            get { return activeMessage; }
            set { activeMessage = value; }
        }

        internal override AspectStack RebuildAddin
        {
            get { return activeMessage.ClearResource; }
        }

        public NetworkSet RemoveProcess
        {
            get { return activeMessage.FindPartition; }
        }

        public double DisposeMethod
        {
            get { return activeMessage.QuoteComponent; }
        }

        public double ExitAssistant
        {
            get { return activeMessage.ChangeDomain; }
        }

        public double EditSymbol
        {
            // The getter reads through UnregisterWindow with a key from NavigateXmlFile and a
            // looked-up double; the setter overwrites the activeUserData entry with a new
            // Component.
            get { return activeMessage.ClearResource.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(96707), PaneManagerContextEditor.AttachDrive(1393590)); }
            set { activeMessage.ClearResource[SelectionLoader.activeUserData] = new Component(value); }
        }

        public double AttachNetwork
        {
            get { return activeMessage.ClearResource.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(96720), PaneManagerContextEditor.AttachDrive(1393598)); }
            // Replaces the firstHandler entry with a new Component holding the value.
            set { activeMessage.ClearResource[SelectionLoader.firstHandler] = new Component(value); }
        }

        public ActionEventArgs ToggleDatabase
        {
            get
            {
                ActionEventArgs properties = null;
                // Yields null both when the cancelEnabled entry is missing and when it holds
                // something other than a SolutionList.
                SolutionList properties2 = activeMessage.ClearResource[SelectionLoader.cancelEnabled] as SolutionList;

                if (properties2 != null)
                {
                    // A new ActionEventArgs is built from SavePage's values on every read.
                    double[] layout = properties2.SavePage();
                    properties = new ActionEventArgs(layout);
                }

                return properties;
            }

            set
            {
                SolutionList properties = null;

                if (value != null)
                {
                    // The array length and the six positions all come from looked-up integers; a
                    // null value stores null under cancelEnabled instead.
                    double[] layout = new double[PaneManagerContextEditor.SaveLine(1393606)];
                    layout[PaneManagerContextEditor.SaveLine(1393610)] = value.ToggleDatabase;
                    layout[PaneManagerContextEditor.SaveLine(1393614)] = value.EditConfig;
                    layout[PaneManagerContextEditor.SaveLine(1393618)] = value.RemoveProcess;
                    layout[PaneManagerContextEditor.SaveLine(1393622)] = value.DisposeMethod;
                    layout[PaneManagerContextEditor.SaveLine(1393626)] = value.ExitAssistant;
                    layout[PaneManagerContextEditor.SaveLine(1393630)] = value.EditSymbol;
                    properties = new SolutionList(layout);
                }

                activeMessage.ClearResource[SelectionLoader.cancelEnabled] = properties;
            }
        }
        #endregion
    }
}
