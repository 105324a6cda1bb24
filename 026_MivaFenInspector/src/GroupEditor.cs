namespace MivaFen.Inspector
{
    /// <summary>
    /// Numbering-style option stored under a single key as a short code.
    /// </summary>
    public class GroupEditor
    {
        private AddinHelper lineAvailable;
        public GroupEditor()
        {
            lineAvailable              = new AddinHelper();
            // Assigning XLong here writes the key, so a new instance does not rely on the getter
            // fallback.
            SaveLine = PageManager.activeMessage;
        }

        internal GroupEditor(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        internal AddinHelper NavigateXmlFile
        {
            get { return lineAvailable;  }
            set { lineAvailable = value; }
        }

        public PageManager SaveLine
        {
            get
            {
                PageManager xShort = PageManager.lineAvailable;
                // With the fallback "s", a missing key reads as XShort, and so does any
                // unrecognised code.
                string re = lineAvailable.CleanPackage(MivaFen.Inspector.SelectionLoader.messageID, "s");
                if (re != "s")
                {
                    if (re == "i")
                    {
                        xShort = PageManager.managerInitialized;
                    }
                    else if (re == "t")
                    {
                        xShort = PageManager.activeMessage;
                    }
                    else if (re == "x")
                    {
                        xShort = PageManager.lastPropStore;
                    }
                    else if (re == "xi")
                    {
                        xShort = PageManager.childVariable;
                    }
                    else if (re == "l")
                    {
                        xShort = PageManager.messageCollection;
                    }
                    else if (re == "li")
                    {
                        xShort = PageManager.activeManager;
                    }
                    else if (re == "n")
                    {
                        xShort = PageManager.addressAvailable;
                    }
                    else if (re == "ni")
                    {
                        xShort = PageManager.lockMap;
                    }
                    else if (re == "d")
                    {
                        xShort = PageManager.rootUri;
                    }
                    else if (re == "di")
                    {
                        xShort = PageManager.currentName;
                    }
                    else if (re == "dt")
                    {
                        xShort = PageManager.categoryEnabled;
                    }
                }
                else
                {
                    xShort = PageManager.lineAvailable;
                }
                return xShort;
            }
            set
            {
                // Stores the short code that the getter reads back.
                lineAvailable[MivaFen.Inspector.SelectionLoader.messageID] = new DriveLoader(ToCode(value));
            }
        }

        private static string ToCode(PageManager value)
        {
            switch (value)
            {
                case PageManager.lineAvailable: return "s";
                case PageManager.managerInitialized: return "i";
                case PageManager.activeMessage: return "t";
                case PageManager.lastPropStore: return "x";
                case PageManager.childVariable: return "xi";
                case PageManager.messageCollection: return "l";
                case PageManager.activeManager: return "li";
                case PageManager.addressAvailable: return "n";
                case PageManager.lockMap: return "ni";
                case PageManager.rootUri: return "d";
                case PageManager.currentName: return "di";
                case PageManager.categoryEnabled: return "dt";
                default: return "" + value;
            }
        }
    }
}
