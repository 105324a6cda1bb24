/*
 * Presents an inherited AddinHelper dictionary as a typed object. A SolutionList kept under
 * SelectionLoader.nodeHeader is wrapped in an AssistantType, and EditSymbol translates between the
 * string stored under addressDisposed and a BookmarkToken. The public constructor fills a fresh
 * dictionary. The internal one adopts an existing dictionary and repairs its nodeHeader entry
 * before wrapping it.
 */
namespace MivaFen.Inspector
{
    public class AssemblyCollection : GroupAttribute
    {
        /// <summary>
        /// Wraps the very SolutionList stored under nodeHeader, so the wrapper and the dictionary
        /// share one list instance.
        /// </summary>
        private AssistantType activeMessage;

        public AssemblyCollection() : base()
        {
            lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.queryInitialized;
            SolutionList solutionList = new SolutionList();
            lineAvailable[SelectionLoader.nodeHeader] = solutionList;
            activeMessage = new AssistantType(solutionList);
        }

        internal AssemblyCollection(AddinHelper lineAvailable) : base()
        {
            this.lineAvailable = lineAvailable;
            SolutionList solutionList = lineAvailable[SelectionLoader.nodeHeader] as SolutionList;

            // A missing or non-list nodeHeader entry is replaced by a new SolutionList. If the old
            // entry was an AddinHelper, ExtractOutline receives it to fill the new list; otherwise
            // the list starts empty.
            if (solutionList == null)
            {
                solutionList = new SolutionList();
                AddinHelper addinHelper = lineAvailable[SelectionLoader.nodeHeader] as AddinHelper;

                if (addinHelper != null)
                {
                    solutionList.ExtractOutline(addinHelper);
                }

                lineAvailable[SelectionLoader.nodeHeader] = solutionList;
            }

            activeMessage = new AssistantType(solutionList);
            // Both flags are set only after the nodeHeader entry has been normalized, so the list
            // changed here is the one stored in the dictionary.
            lineAvailable.FreeActivator = PaneManagerContextEditor.SaveLine(1617525) != 0;
            solutionList.FreeActivator = PaneManagerContextEditor.SaveLine(1617529) != 0;
        }

        public AssistantType ExitAssistant => activeMessage;

        public BookmarkToken EditSymbol
        {
            get
            {
                // Starting token, returned when the stored string equals none of the three strings
                // compared below.
                BookmarkToken bookmarkToken = (BookmarkToken)PaneManagerContextEditor.SaveLine(1617509);
                string text = lineAvailable.CleanPackage(SelectionLoader.addressDisposed, IconConverterContextEditor.NavigateXmlFile(32684));
                string text2 = text;

                if (text2 != IconConverterContextEditor.NavigateXmlFile(32697))
                {
                    if (text2 != IconConverterContextEditor.NavigateXmlFile(32710))
                    {
                        if (text2 == IconConverterContextEditor.NavigateXmlFile(32725))
                        {
                            bookmarkToken = (BookmarkToken)PaneManagerContextEditor.SaveLine(1617521);
                        }
                    }
                    else
                    {
                        bookmarkToken = (BookmarkToken)PaneManagerContextEditor.SaveLine(1617517);
                    }
                }
                else
                {
                    bookmarkToken = (BookmarkToken)PaneManagerContextEditor.SaveLine(1617513);
                }

                return bookmarkToken;
            }
            set
            {
                // The four handled tokens each store a different SelectionLoader value, and any
                // other token leaves the entry unchanged.
                switch (value)
                {
                    case BookmarkToken.lineAvailable:
                        lineAvailable[SelectionLoader.addressDisposed] = SelectionLoader.addressAvailable;
                        break;
                    case BookmarkToken.managerInitialized:
                        lineAvailable[SelectionLoader.addressDisposed] = SelectionLoader.lockMap;
                        break;
                    case BookmarkToken.lastPropStore:
                        lineAvailable[SelectionLoader.addressDisposed] = SelectionLoader.rootUri;
                        break;
                    case BookmarkToken.activeMessage:
                        lineAvailable[SelectionLoader.addressDisposed] = SelectionLoader.currentName;
                        break;
                }
            }
        }
    }
}
