/*
 * Builds and keeps the optional-content structure of a document dictionary: one
 * PdfOptionalContentGroupList over all groups, three more lists, and a PageFactory. The three
 * extra lists are backed by SolutionList entries of a sub-dictionary stored under
 * SelectionLoader.outputLength. The public constructor creates every entry from scratch. The
 * internal one reads an existing dictionary, creates any missing entries in place, and sorts each
 * group into the sub-lists by looking it up in the stored arrays. Each list's CosOCGArray and the
 * dictionary entry it is paired with are one and the same object.
 */
using MivaFen.Graphics.OptionalContent;
namespace MivaFen.Inspector
{
    public class LineType
    {
        /// <summary>
        /// Root dictionary; ToggleDatabase hands out this same instance.
        /// </summary>
        private AddinHelper lineAvailable;

        /// <summary>
        /// Covers all groups; the internal constructor fills the other three lists from it.
        /// </summary>
        private PdfOptionalContentGroupList managerInitialized;

        private PdfOptionalContentGroupList activeMessage;

        private PdfOptionalContentGroupList lastPropStore;

        private PdfOptionalContentGroupList childVariable;

        private PageFactory messageCollection;

        public LineType()
        {
            // A fresh root is an AspectStack, stored in this AddinHelper-typed field.
            lineAvailable = new AspectStack();
            managerInitialized = new PdfOptionalContentGroupList();
            lineAvailable[SelectionLoader.nodeHeader] = managerInitialized.CosOCGArray;
            AddinHelper addinHelper = new AddinHelper();
            addinHelper[SelectionLoader.variableList] = new BuilderResolver(IconConverterContextEditor.NavigateXmlFile(108505));
            activeMessage = new PdfOptionalContentGroupList();
            addinHelper[SelectionLoader.parentLock] = activeMessage.CosOCGArray;
            lastPropStore = new PdfOptionalContentGroupList();
            addinHelper[SelectionLoader.idDisposed] = lastPropStore.CosOCGArray;
            childVariable = new PdfOptionalContentGroupList();
            addinHelper[SelectionLoader.nextFont] = childVariable.CosOCGArray;
            // The sub-dictionary is attached to the root only after its name entry and its three
            // arrays are in place.
            lineAvailable[SelectionLoader.outputLength] = addinHelper;
            messageCollection = new PageFactory();
        }

        internal LineType(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
            managerInitialized = new PdfOptionalContentGroupList(lineAvailable);
            // An outputLength entry that is missing, or is not an AddinHelper, is overwritten with
            // an empty dictionary.
            AddinHelper addinHelper = lineAvailable[SelectionLoader.outputLength] as AddinHelper;

            if (addinHelper == null)
            {
                addinHelper = new AddinHelper();
                lineAvailable[SelectionLoader.outputLength] = addinHelper;
            }

            string text = addinHelper.CleanPackage(SelectionLoader.childAddress, "");
            bool flag = PaneManagerContextEditor.SaveLine(1617413) != 0;
            SolutionList solutionList = addinHelper[SelectionLoader.parentLock] as SolutionList;

            // The parentLock, idDisposed, nextFont and keywordsToken arrays are each created and
            // stored when absent. Only a missing parentLock array also changes flag.
            if (solutionList == null)
            {
                solutionList = new SolutionList();
                addinHelper[SelectionLoader.parentLock] = solutionList;
                flag = PaneManagerContextEditor.SaveLine(1617417) != 0;
            }

            activeMessage = new PdfOptionalContentGroupList();
            // IsInitialization is set before the list is linked and filled, and set again after
            // the loop.
            activeMessage.IsInitialization = PaneManagerContextEditor.SaveLine(1617421) != 0;
            activeMessage.CosOCGArray = solutionList;
            SolutionList solutionList2 = addinHelper[SelectionLoader.idDisposed] as SolutionList;

            if (solutionList2 == null)
            {
                solutionList2 = new SolutionList();
                addinHelper[SelectionLoader.idDisposed] = solutionList2;
            }

            lastPropStore = new PdfOptionalContentGroupList();
            lastPropStore.IsInitialization = PaneManagerContextEditor.SaveLine(1617425) != 0;
            lastPropStore.CosOCGArray = solutionList2;
            SolutionList solutionList3 = addinHelper[SelectionLoader.nextFont] as SolutionList;

            if (solutionList3 == null)
            {
                solutionList3 = new SolutionList();
                addinHelper[SelectionLoader.nextFont] = solutionList3;
            }

            childVariable = new PdfOptionalContentGroupList();
            childVariable.CosOCGArray = solutionList3;

            // Walks the full group list; the start index and the step both come from run-time
            // lookups.
            for (int i = PaneManagerContextEditor.SaveLine(1617429); i < managerInitialized.Count; i += PaneManagerContextEditor.SaveLine(1617497))
            {
                bool flag2 = PaneManagerContextEditor.SaveLine(1617433) != 0;

                // The idDisposed lookup is tried first, and a group taken by this branch is never
                // checked against parentLock.
                if ((solutionList2.AttachBitmap(managerInitialized[i].RebuildAddin) == PaneManagerContextEditor.SaveLine(1617437) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1617441))
                {
                    managerInitialized[i].AttachDrive = (AspectScope)PaneManagerContextEditor.SaveLine(1617445);
                    lastPropStore.Add(managerInitialized[i]);
                    flag2 = PaneManagerContextEditor.SaveLine(1617449) != 0;
                }
                else if ((flag ? PaneManagerContextEditor.SaveLine(1617461) : ((solutionList.AttachBitmap(managerInitialized[i].RebuildAddin) == PaneManagerContextEditor.SaveLine(1617453) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1617457) ? 1 : 0)) != 0)
                {
                    // When flag is set, this branch's condition is a fixed value rather than a
                    // lookup of the group in the parentLock array, which may have just been
                    // created empty.
                    managerInitialized[i].AttachDrive = (AspectScope)PaneManagerContextEditor.SaveLine(1617465);
                    activeMessage.Add(managerInitialized[i]);
                    flag2 = PaneManagerContextEditor.SaveLine(1617469) != 0;
                }

                // The nextFont test runs on its own, so a group can land in childVariable as well
                // as in one of the two lists above.
                if ((solutionList3.AttachBitmap(managerInitialized[i].RebuildAddin) == PaneManagerContextEditor.SaveLine(1617473) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1617477))
                {
                    managerInitialized[i].ToggleDatabase = PaneManagerContextEditor.SaveLine(1617481) != 0;
                    childVariable.Add(managerInitialized[i]);
                }

                // flag2 is overwritten by whichever branch above ran. When it matches here, text
                // picks AttachDrive from two known strings, and any other text leaves AttachDrive
                // as it was.
                if ((flag2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(1617485))
                {
                    if (text == IconConverterContextEditor.NavigateXmlFile(32740))
                    {
                        managerInitialized[i].AttachDrive = (AspectScope)PaneManagerContextEditor.SaveLine(1617489);
                    }
                    else
                    {
                        if (text == IconConverterContextEditor.NavigateXmlFile(32747))
                        {
                            managerInitialized[i].AttachDrive = (AspectScope)PaneManagerContextEditor.SaveLine(1617493);
                        }
                    }
                }
            }

            activeMessage.IsInitialization = PaneManagerContextEditor.SaveLine(1617501) != 0;
            lastPropStore.IsInitialization = PaneManagerContextEditor.SaveLine(1617505) != 0;
            // The keywordsToken array, together with the full group list, becomes the
            // PageFactory's input.
            SolutionList solutionList4 = addinHelper[SelectionLoader.keywordsToken] as SolutionList;

            if (solutionList4 == null)
            {
                solutionList4 = new SolutionList();
                addinHelper[SelectionLoader.keywordsToken] = solutionList4;
            }

            messageCollection = new PageFactory(solutionList4, managerInitialized);
        }

        /// <summary>
        /// These accessors return the stored instances themselves, not copies.
        /// </summary>
        public AddinHelper ToggleDatabase => lineAvailable;

        internal PdfOptionalContentGroupList EditConfig => managerInitialized;

        internal PdfOptionalContentGroupList RemoveProcess => activeMessage;

        internal PdfOptionalContentGroupList DisposeMethod => lastPropStore;

        internal PdfOptionalContentGroupList ExitAssistant => childVariable;

        public PageFactory EditSymbol => messageCollection;
    }
}
