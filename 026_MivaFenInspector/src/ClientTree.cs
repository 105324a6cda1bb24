namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds unit, count and spacing settings in a dictionary of its own rather than one from a
    /// base class.
    /// </summary>
    public class ClientTree
    {
        private AddinHelper lineAvailable;
        public ClientTree()
        {
            lineAvailable              = new AspectStack();
            lineAvailable[MivaFen.Inspector.SelectionLoader.categoryHandle] = MivaFen.Inspector.SelectionLoader.colorToken;
            lineAvailable[MivaFen.Inspector.SelectionLoader.messageID]      = MivaFen.Inspector.SelectionLoader.activeNode;
            // Default spacing of 72.0 under lockHandle.
            lineAvailable[MivaFen.Inspector.SelectionLoader.lockHandle]     = new Component((double) 72.0);
        }

        internal ClientTree(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        internal AddinHelper NavigateXmlFile
        {
            get {  return lineAvailable;  }
            set {  lineAvailable = value; }
        }

        public NetworkOptions SaveLine
        {
            get
            {
                NetworkOptions inches = NetworkOptions.lineAvailable;
                // With the fallback "i", a missing key reads as Inches. Strings other than "cm"
                // and "pt" also read as Inches.
                string str = lineAvailable.CleanPackage(MivaFen.Inspector.SelectionLoader.messageID, "i");
                if (str != "i")
                {
                    if (str == "cm")
                    {
                        inches = NetworkOptions.managerInitialized;
                    }
                    else if (str == "pt")
                    {
                        inches = NetworkOptions.activeMessage;
                    }
                }
                else
                {
                    inches = NetworkOptions.lineAvailable;
                }
                return inches;
            }
            set
            {
                // Stores the unit as the short code that the getter reads back.
                string code = value == NetworkOptions.managerInitialized ? "cm" : (value == NetworkOptions.activeMessage ? "pt" : "i");
                lineAvailable[MivaFen.Inspector.SelectionLoader.messageID] = new DriveLoader(code);
            }
        }

        public int RebuildAddin
        {
            get
            {
                return lineAvailable.AttachConnection("au", 1);
            }
            set
            {
                lineAvailable[MivaFen.Inspector.SelectionLoader.userDataMap] = new Component((double) value);
            }
        }

        public double ReplaceComponent
        {
            get
            {
                return lineAvailable.UnregisterWindow("distCellSpacing", 8.0);
            }
            set
            {
                // Negative spacing is clamped to zero, so -3 stores 0. There is no upper limit.
                if (value < 0.0)
                {
                    value = 0.0;
                }
                lineAvailable[MivaFen.Inspector.SelectionLoader.lockHandle] = new Component(value);
            }
        }
    }
}
