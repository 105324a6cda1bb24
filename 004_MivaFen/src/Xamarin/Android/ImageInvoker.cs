/*
 * Builds one navigation handler for each entry of a DirectoryEditor's ToggleCondition and passes
 * requests to them in array order. The constructor picks each handler's type from the entry's
 * SortBookmark code. NavigateMenuItem and QuoteSolution then ask each handler in turn and stop at
 * the first that reports success. The DirectoryEditor is kept in rootContainer so that
 * OrderMenuItem can gate OutlineSite requests by their first menu entry.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    internal class ImageInvoker : GroupManager
    {
        private ComponentToken[] versionCandidate;
        public ImageInvoker(DirectoryEditor versionCollection)
            : base()
        {
            rootContainer = versionCollection;
            versionCandidate = new ComponentToken[versionCollection.ToggleCondition.Length];

            // Create navigate methods from stack
            for (int virtualNavigate = 0; virtualNavigate < versionCandidate.Length; virtualNavigate++)
            {
                // Codes 1 to 6 each select a handler type, and codes 7 and 8 abort construction
                // with NotSupportedException; any other code leaves that slot null. The casts go
                // through object so the entry can be converted to the concrete type, and an entry
                // of the wrong type throws InvalidCastException.
                switch (versionCollection.ToggleCondition[virtualNavigate].SortBookmark)
                {
                    case 1:
                        versionCandidate[virtualNavigate] = new ClientDictionary((DialogStack)(object)versionCollection.ToggleCondition[virtualNavigate]);
                        break;
                    case 2:
                        versionCandidate[virtualNavigate] = new ServerStream((FunctionTable)(object)versionCollection.ToggleCondition[virtualNavigate]);
                        break;
                    case 3:
                        versionCandidate[virtualNavigate] = new ControlSet((PaneTree)(object)versionCollection.ToggleCondition[virtualNavigate]);
                        break;
                    case 4:
                        versionCandidate[virtualNavigate] = new SolutionEditor((StoreQueue)(object)versionCollection.ToggleCondition[virtualNavigate]);
                        break;
                    case 5:
                        versionCandidate[virtualNavigate] = new RegistryToken((EditorCollection)(object)versionCollection.ToggleCondition[virtualNavigate]);
                        break;
                    case 6:
                        versionCandidate[virtualNavigate] = ProcessSettings.SearchView((AssemblyStack)(object)versionCollection.ToggleCondition[virtualNavigate]);
                        break;
                    case 7:
                        throw new NotSupportedException();
                    case 8:
                        throw new NotSupportedException();
                }
            }
        }
        internal override bool NavigateMenuItem(Bookmark managerCandidate)
        {
            bool stateDirection = false;

            // Handlers are tried in ToggleCondition order, so an earlier entry that accepts the
            // bookmark hides all later ones; false means none matched.
            for (int i = 0; i < versionCandidate.Length; i++)
            {
                stateDirection = versionCandidate[i].QuoteSolution(managerCandidate);
                if (stateDirection)
                    break;
            }
            return stateDirection;
        }
        internal override bool QuoteSolution(OutlineSite managerCandidate)
        {
            bool stateDirection = false;
            // An empty OutlineSite, or one whose first menu entry DisconnectMemory rejects, is
            // refused before any handler sees it.
            if (managerCandidate.NavigateRegistry == 0)
                return stateDirection;

            if (!OrderMenuItem(managerCandidate.EnableMenu[0]))
                return stateDirection;


            // Insert items to new and navigate with result to disable back
            for (int i = 0; i < versionCandidate.Length; i++)
            {
                stateDirection = versionCandidate[i].ExtractDisk(managerCandidate);
                if (stateDirection)
                    break;
            }
            return stateDirection;
        }


        internal override bool OrderMenuItem(int emptySurface)
        {
            return rootContainer.DisconnectMemory(emptySurface);
        }
    }
}
