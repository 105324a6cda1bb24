/*
 * Holds a mutable record linked to another MenuItemProvider through CloseTextFile. It carries two
 * SymbolResolver references, three ints, two PluginProvider values and a GroupTable array, each
 * exposed by a plain get/set property without checks.
 */
namespace MivaFen.Win {
    internal class MenuItemProvider {
        MenuItemProvider namesList;
        SymbolResolver nextUri;
        SymbolResolver nameInstance;
        int lineHeader;
        int outputID; int containerSet;
        PluginProvider activeVariable;
        PluginProvider currentQuery;
        GroupTable[] colorMap;

        /// <summary>
        /// Both resolver slots start as the same new SymbolResolver whose JoinIcon is the given
        /// IconQueue, so a change made through one property's object shows through the other until
        /// either is reassigned. EnableWindow takes the int argument and ViewSelection takes the
        /// IconQueue's EnableDevice. CheckSelection stays 0, both plugin slots start as
        /// PluginProvider.nextUri, and the link and the GroupTable array start null.
        /// </summary>
        internal MenuItemProvider(int namesList, IconQueue nextUri) {
            SymbolResolver action = new SymbolResolver();
            action.JoinIcon = nextUri;
            this.outputID = namesList;
            this.containerSet = nextUri.EnableDevice;
            this.nextUri = action;
            this.nameInstance = action;
            this.activeVariable = PluginProvider.nextUri;
            this.currentQuery = PluginProvider.nextUri;
            this.colorMap = null;
            this.namesList = null;
        }

        /// <summary>
        /// Null until assigned, which lets a chain of these records end.
        /// </summary>
        internal MenuItemProvider CloseTextFile {
            get {
                return namesList;
            }
            set {
                namesList = value;
            }
        }

        internal SymbolResolver UncheckConnection {
            get {
                return nextUri;
            }
            set {
                nextUri = value;
            }
        }

        internal SymbolResolver DeployDirectory {
            get {
                return nameInstance;
            }
            set {
                nameInstance = value;
            }
        }

        internal int CheckSelection {
            get {
                return lineHeader;
            }
            set {
                lineHeader = value;
            }
        }

        internal int EnableWindow {
            get {
                return outputID;
            }
            set {
                outputID = value;
            }
        }

        internal int ViewSelection {
            get {
                return containerSet;
            }
            set {
                containerSet = value;
            }
        }

        internal PluginProvider InsertStream {
            get {
                return activeVariable;
            }
            set {
                activeVariable = value;
            }
        }

        internal PluginProvider SaveNode{
            get {
                return currentQuery;
            }
            set {
                currentQuery = value;
            }
        }

        internal GroupTable[] AddDomain {
            get {
                return colorMap;
            }
            set {
                colorMap = value;
            }
        }
    }
}
