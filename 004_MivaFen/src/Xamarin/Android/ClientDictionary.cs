/*
 * Works out the next navigation target for the current state from a DialogStack and navigates the
 * bookmark there when a target is found. The target comes either from adding a fixed offset to the
 * state number or from a per-group table, depending on ReplaceSymbol.
 */
namespace MivaFen.Xamarin.Android
{
    internal class ClientDictionary : ToolboxList
    {
        private DialogStack containerCache;
        internal ClientDictionary(DialogStack versionCollection)
        {
            containerCache = versionCollection;
        }
        /// <summary>
        /// Returns a constant 16-bit mask, so the offset state computed in QuoteSolution wraps into
        /// 0 to 65535.
        /// </summary>
        private int DisconnectNetwork()
        {
            //Set up all bits to prevent extra bits data loose
            return 0xFFFF;
        }
        public override bool QuoteSolution(Bookmark managerCandidate)
        {
            // Get transition from current state
            bool stateDirection = false;

            DeviceEventArgs screenState = managerCandidate.SortCommand.DeleteLine();
            int stateCurrent = screenState.OpenReference;
            // Collect all events in one
            int groupMenu = containerCache.CloseNetwork.CheckDeployment(screenState.OpenReference);
            if (groupMenu != -1)
            {
                int navState = -1;
                switch (containerCache.ReplaceSymbol)
                {
                    // Bit increment
                    case 1:
                        int stateMin = containerCache.ReduceClient;

                        int mask = DisconnectNetwork();
                        // Example: state 65535 plus offset 2 gives 65537, which the mask turns
                        // into 1. The mask clears the sign bit, so this case never yields -1 and
                        // always navigates.
                        navState = ((stateCurrent + stateMin) & mask);

                        break;
                    // Groups
                    case 2:
                        if (groupMenu < 0)
                            break;
                        // Guards the table lookup. An index past the end of SearchXmlFile leaves
                        // navState at -1, so no navigation happens, the same as any ReplaceSymbol
                        // other than 1 or 2.
                        if (groupMenu >= containerCache.SearchXmlFile.Length)
                            break;
                        navState = containerCache.SearchXmlFile[groupMenu];
                        break;
                }

                // Check if state is valid, otherwise stay in current state
                if (navState != -1)
                {
                    managerCandidate.NavigateToolbar(navState);
                    stateDirection = true;
                }
            }

            return stateDirection;
        }
    }
}
