namespace MivaFen.Inspector
{
    internal class ContextOptions : ServerEventArgs
    {
        protected ushort lastQuery;
        protected PathAttribute logInitialized;
        protected StoreDictionary[] firstMessage;

        public ContextOptions()
        {
        }

        internal ushort AddWindow
        {
            get
            {
                return this.lastQuery;
            }

            set
            {
                this.lastQuery = value;
            }
        }

        internal PathAttribute SaveToolbar
        {
            get
            {
                return this.logInitialized;
            }
        }

        internal StoreDictionary[] AllocateSelection
        {
            get
            {
                return this.firstMessage;
            }
        }

        internal static ContextOptions QuotePackage(System.IO.Stream lineAvailable)
        {
            long start = lineAvailable.Position;
            ContextOptions result = new ContextOptions();

            result.lastQuery = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort coverageOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort recordCount = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            result.firstMessage = new StoreDictionary[recordCount * 2];
            ushort[] anchorOffsets = new ushort[recordCount * 2];
            ViewCollection.ReplaceVector(lineAvailable, anchorOffsets, ref result.uriToken);

            if (coverageOffset > 0)
            {
                lineAvailable.Seek(start + coverageOffset, System.IO.SeekOrigin.Begin);
                result.logInitialized = PathAttribute.QuotePackage(lineAvailable);
            }

            for (int i = 0; i < anchorOffsets.Length; i++)
            {
                if (anchorOffsets[i] > 0)
                {
                    lineAvailable.Seek(start + anchorOffsets[i], System.IO.SeekOrigin.Begin);
                    result.firstMessage[i] = StoreDictionary.QuotePackage(lineAvailable);
                }
            }

            return result;
        }

        internal override bool ReplaceStream(int lineAvailable)
        {
            return this.logInitialized != null && this.logInitialized.ReplaceStream(lineAvailable);
        }

        public override string ToString()
        {
            return QuickConverterDevice.ToggleMenu(DispatcherValues.ActiveList);
        }
    }
}
