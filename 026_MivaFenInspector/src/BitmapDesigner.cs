/*
 * Builds a copy of an AddinHelper node whose timerPosition and pathPosition lists are new lists
 * rather than the original ones. OrderPartition first copies the node's top-level entries.
 * SaveLine then rebuilds the timerPosition list, copying each AddinHelper element the same way,
 * and RebuildAddin rebuilds the pathPosition list. Both later steps run on the copy, because they
 * write their new lists back into whichever node they are given.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Inspector;

namespace MivaFen.Inspector
{
    internal class BitmapDesigner
    {

        internal static AddinHelper OrderPartition(AddinHelper rootArea)
        {
            rootArea = NavigateXmlFile(rootArea);
            SaveLine(rootArea);
            RebuildAddin(rootArea);
            return rootArea;
        }

        internal static AddinHelper NavigateXmlFile(AddinHelper rootArea)
        {
            // An AspectStack input yields an AspectStack copy, so the subtype survives.
            AddinHelper annComponent   = (rootArea is AspectStack) ? (new AspectStack()) : (new AddinHelper());
            foreach (KeyValuePair<DriveLoader, OptionsConverter> en in rootArea.EditView)
            {
                KeyValuePair<DriveLoader, OptionsConverter> e = en;
                annComponent[e.Key] = e.Value;
            }
            return annComponent;
        }

        internal static void SaveLine(AddinHelper rootArea)
        {
            SolutionList parentEqual   = rootArea[SelectionLoader.timerPosition] as SolutionList;
            if (parentEqual != null)
            {
                SolutionList eventFilter   = new SolutionList();
                for (int m = 0; m < parentEqual.OpenQueue; m+=1)
                {
                    AddinHelper propertyFile   = parentEqual[m] as AddinHelper;
                    if (propertyFile != null)
                    {
                        propertyFile = NavigateXmlFile(propertyFile);
                        eventFilter.ExtractOutline(propertyFile);
                    }
                    else
                    {
                        // Elements that are neither AddinHelper nor NodeTable are left out of the
                        // new list.
                        NodeTable repository = parentEqual[m] as NodeTable;
                        if (repository != null)
                        {
                            eventFilter.ExtractOutline(repository);
                        }
                    }
                }
                rootArea[SelectionLoader.timerPosition] = (OptionsConverter)eventFilter;
            }
        }

        internal static void RebuildAddin(AddinHelper rootArea)
        {
            SolutionList selectionSelf = rootArea[SelectionLoader.pathPosition] as SolutionList;
            if (selectionSelf != null)
            {
                SolutionList compressAspect   = new SolutionList();
                for (int m = 0; m < selectionSelf.OpenQueue; m+=1)
                {
                    // Unlike the timerPosition list, elements here are added as they are, with no
                    // type check and no copy.
                    compressAspect.ExtractOutline(selectionSelf[m]);
                }
                rootArea[SelectionLoader.pathPosition] = (OptionsConverter)compressAspect;
            }
        }
    }
}
