namespace MivaFen.Inspector
{
    public class TreeNodeTable
    {
        private AddinHelper lineAvailable;
        public TreeNodeTable()
        {
            lineAvailable              = new AspectStack();
            lineAvailable[MivaFen.Inspector.SelectionLoader.messageID] = MivaFen.Inspector.SelectionLoader.containerEnabled;
            lineAvailable[MivaFen.Inspector.SelectionLoader.categoryHandle] = MivaFen.Inspector.SelectionLoader.uriHandle;
            lineAvailable[MivaFen.Inspector.SelectionLoader.urlList]       = MivaFen.Inspector.SelectionLoader.categoryPosition;
            lineAvailable[MivaFen.Inspector.SelectionLoader.reasonCount]    = new StubResolver(true);
            // Default four-number array: 16, 16, 18, 18.
            double[] elements = new double[4];
            elements.SetValue((double) 16.0,   0);
            elements.SetValue((double) 16.0,   1);
            elements.SetValue((double) 18.0,   2);
            elements.SetValue((double) 18.0,   3);
            SolutionList list = new SolutionList(elements);
            // Inserts categoryPosition into the list at index 12.
            list.AddAspect(12, MivaFen.Inspector.SelectionLoader.categoryPosition);
            lineAvailable[MivaFen.Inspector.SelectionLoader.valuesSet] = list;
        }

        internal TreeNodeTable(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        internal AddinHelper NavigateXmlFile
        {
            get { return lineAvailable;  }
            set { lineAvailable = value; }
        }

        public PackageSerializer SaveLine
        {
            get
            {
                PackageSerializer frame = null;
                SolutionList list = lineAvailable[MivaFen.Inspector.SelectionLoader.valuesSet] as SolutionList;
                // Only a list with exactly three entries is turned into a colour. A missing entry
                // or any other count yields null.
                if ((list != null) && (list.OpenQueue == 3))
                {
                    // Each channel is a 0–1 fraction scaled by 255 and truncated, so 0.5 gives 127
                    // and 1.0 gives 255.
                    byte paddingPosition = (byte) ((byte) (((double) list.BatchBuildNetwork(0)) * 255.0));
                    byte paddingClient   = (byte) ((byte) (((double) list.BatchBuildNetwork(1)) * 255.0));
                    byte paddingRegion   = (byte) ((byte) (((double) list.BatchBuildNetwork(2)) * 255.0));
                    frame =new PackageSerializer(paddingPosition, paddingClient, paddingRegion);
                }
                return frame;
            }
            set
            {
                if (value != null)
                {
                    // Channels are stored as fractions of 255, so 255 becomes 1.0 and 51 becomes
                    // 0.2.
                    SolutionList list = new SolutionList();
                    list.ExtractOutline(new Component(value.LoadEditor    / 255.0));
                    list.ExtractOutline(new Component(value.ShowConnection / 255.0));
                    list.ExtractOutline(new Component(value.CloneMenuItem  / 255.0));
                    lineAvailable[MivaFen.Inspector.SelectionLoader.valuesSet] = list;
                }
                else
                {
                    lineAvailable[MivaFen.Inspector.SelectionLoader.valuesSet] = null;
                }
            }
        }

        public bool RebuildAddin
        {
            get
            {
                return lineAvailable.SaveMemory("filter", false);
            }
            set
            {
                lineAvailable[MivaFen.Inspector.SelectionLoader.reasonCount] = new StubResolver(value);
            }
        }
    }
}
