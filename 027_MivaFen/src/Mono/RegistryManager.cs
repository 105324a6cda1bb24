/*
 * Applies rules that replace a run of items with one item. A rule set is found by passing an item
 * to ResolveConfig.ReplaceAddin and indexing RebuildCommand with the result, and its NetworkSite
 * entries are tried in order until one fits. ShowActivator only tests a SelectionQueue for an
 * exact match through SplitView, while CleanMethod works on the live MenuSettings: ViewResource
 * matches the components through DeploymentQueue.HideDockingPane, and DetachMenuItem writes the
 * new item and renumbers the items around it.
 */
using System;



namespace MivaFen.Mono
{
    internal class RegistryManager : BitmapStream

    {



        private DirectoryEditor addressCollection;



        internal RegistryManager(DirectoryEditor parentOptions)

        {

            addressCollection = parentOptions;


        }



        public override bool ShowActivator(SelectionQueue parentOptions)

        {


            int dataValues =

                addressCollection.ResolveConfig.ReplaceAddin(

                    parentOptions.CheckSymbol[parentOptions.

                        SelectClient]);


            // A result of -1 means ReplaceAddin found no entry for the symbol, so no rule set
            // applies.
            if (dataValues == -1)

            {

                return false;

            }



            NetworkSite[] interval =

                addressCollection.RebuildCommand[dataValues];



            for (int regionIndex = 0;

                 regionIndex < interval.Length;

                 regionIndex++)

            {


                if (SplitView(parentOptions, interval[regionIndex]))

                {


                    return true;

                }

            }


            return false;

        }



        private bool SplitView(

            SelectionQueue parentOptions,

            NetworkSite valuesPosition)

        {




            // The length must be exact because SaveComponent holds every component except the
            // first. For example, {a, b} needs NavigateControl 3 with CheckSymbol[1] == a and
            // CheckSymbol[2] == b.
            if (parentOptions.NavigateControl !=

                valuesPosition.SaveComponent.Length + 1)

            {

                return false;

            }


            int offset = 1;

            while (offset < parentOptions.NavigateControl)

            {




                if (parentOptions.CheckSymbol[offset] !=

                    valuesPosition.SaveComponent[offset - 1])

                {

                    return false;

                }


                offset++;

            }



            return true;

        }



        public override bool CleanMethod(MenuSettings parentOptions)

        {


            StreamType entitlementEditor =


                parentOptions.BuildEditor.PrintBookmark();

            int dataValues =

                addressCollection.ResolveConfig.ReplaceAddin(

                    entitlementEditor.CheckMenu);


            if (dataValues == -1)

            {

                return false;

            }


            NetworkSite[] interval =

                addressCollection.RebuildCommand[dataValues];


            for (int regionIndex = 0;

                 regionIndex < interval.Length;

                 regionIndex++)

            {




                // Entries are tried in RebuildCommand order, and only the first one that
                // ViewResource applies is used.
                if (ViewResource(parentOptions, interval[regionIndex]))

                {


                    return true;

                }

            }



            return false;

        }



        private bool ViewResource(

            MenuSettings parentOptions,

            NetworkSite valuesPosition)

        {



            // With no further components, GenerateWindow receives BatchBuildWindow at once and no
            // matching is done.
            if (valuesPosition.SaveComponent.Length == 0)

            {



                parentOptions.GenerateWindow(valuesPosition.BatchBuildWindow);

                return true;

            }



            int[] componentOffset = new int[1];

            int endPosition = 0;

            // HideDockingPane fills this: index 0 is the current item and indexes 1 through count
            // are the matched components, which DetachMenuItem reads.
            int[] matchPositions = new int[64];

            if (!DeploymentQueue.HideDockingPane(

                    parentOptions,

                    valuesPosition.SaveComponent.Length,

                    valuesPosition.SaveComponent,

                    0,

                    new DeploymentQueue.NetworkHelper(),

                    null,

                    ref endPosition,

                    matchPositions,

                    componentOffset))

            {

                // On failure, BuildDialog receives the span from AllocateDialog to endPosition
                // before false is returned.
                parentOptions.BuildEditor.BuildDialog(

                    parentOptions.BuildEditor.AllocateDialog,

                    endPosition);

                return false;

            }



            DetachMenuItem(

                parentOptions,

                valuesPosition.SaveComponent.Length,

                matchPositions,

                endPosition,

                valuesPosition.BatchBuildWindow,

                componentOffset[0]);

            return true;

        }



        private bool DetachMenuItem(

            MenuSettings parentOptions,

            int componentCount,

            int[] matchPositions,

            int endPosition,

            int ligatureGlyph,

            int componentOffset)

        {


            MenuSet buffer = parentOptions.BuildEditor;

            buffer.ResolveNetwork(buffer.AllocateDialog, endPosition);


            // Both flags start from the first item, and any component that fails InsertIcon clears
            // both.
            bool allMarks = buffer.ViewResource[matchPositions[0]].DeployStream();

            bool baseIsMark = buffer.ViewResource[matchPositions[0]].InsertIcon();


            for (int componentIndex = 0;

                 componentIndex < componentCount;

                 componentIndex++)

            {

                if (!buffer.ViewResource[matchPositions[componentIndex + 1]].InsertIcon())

                {

                    allMarks = false;

                    baseIsMark = false;

                    break;

                }

            }


            // A run that is neither all marks nor led by a mark gets class 4 and a fresh id; any
            // other run keeps glyphClass and ligatureId at 0.
            bool isLigature = !allMarks && !baseIsMark;

            StreamType current = buffer.PrintBookmark();

            int glyphClass = isLigature ? 4 : 0;

            // Masking with 7 and redrawing on 0 keeps the id in the range 1 to 7: a counter of 8
            // gives 0 and is drawn again, while 9 gives 1.
            int ligatureId = isLigature ? buffer.IncreaseActivity() & 7 : 0;

            while (isLigature && ligatureId == 0)

            {

                ligatureId = buffer.IncreaseActivity() & 7;

            }

            // These read the first item's id and component count before EditMenuItem replaces it,
            // and they seed the renumbering below.
            int lastLigatureId = current.DeletePane();

            int lastComponentCount = current.ProcessCommand();

            int totalComponents = lastComponentCount;


            if (isLigature)

            {

                current.ClearSymbol(ligatureId, componentOffset);

                if (current.SelectSymbol() == 12)

                {

                    current.PrintPlugin(7);

                }

            }


            parentOptions.EditMenuItem(ligatureGlyph, glyphClass);


            for (int componentIndex = 0;

                 componentIndex < componentCount;

                 componentIndex++)

            {

                current = buffer.PrintBookmark();

                // Items lying between matched components are carried over by HideCommand, which
                // must advance AllocateDialog for this loop to end.
                while (buffer.AllocateDialog < matchPositions[componentIndex + 1])

                {

                    if (isLigature)

                    {

                        int markComponent = current.ExtractSelection();

                        if (markComponent == 0)

                        {

                            markComponent = lastComponentCount;

                        }

                        // Maps a mark's component onto the new item, with 0 read as the last
                        // component. With totalComponents 3 and lastComponentCount 2, component 5
                        // is clamped to 2 and becomes 3, and component 1 becomes 2.
                        int newComponent = totalComponents - lastComponentCount +

                            Math.Min(markComponent, lastComponentCount);

                        current.ListTeltanex(ligatureId, newComponent);

                    }

                    buffer.HideCommand();

                    current = buffer.PrintBookmark();

                }


                lastLigatureId = current.DeletePane();

                lastComponentCount = current.ProcessCommand();

                totalComponents += lastComponentCount;

                // The matched component is stepped over with AllocateDialog++ rather than
                // HideCommand, after its id and count are added to the running totals.
                buffer.AllocateDialog++;

            }


            // Following items that still carry the last component's id are renumbered the same
            // way. The walk stops at the first item with another id, a component of 0, or the
            // DetachMenuItem bound.
            if (!baseIsMark && lastLigatureId != 0)

            {

                int position = buffer.AllocateDialog;

                while (position < buffer.DetachMenuItem)

                {

                    if (lastLigatureId != buffer.ViewResource[position].DeletePane())

                    {

                        break;

                    }

                    int markComponent = buffer.ViewResource[position].ExtractSelection();

                    if (markComponent == 0)

                    {

                        break;

                    }

                    int newComponent = totalComponents - lastComponentCount +

                        Math.Min(markComponent, lastComponentCount);

                    buffer.ViewResource[position].ListTeltanex(ligatureId, newComponent);

                    position++;

                }

            }


            return true;

        }

    }

}
