/*
 * Builds the appearance of a scrolling list: it sizes a box from settings, clips drawing to an
 * inset rectangle and picks a font. It then works out which run of entries fits the height, paints
 * a bar behind each selected entry and writes each visible entry's text row by row. SortRegistry
 * does all of this and reads the entries and selection through ViewProject. Font and option
 * choices go into nested AddinHelper maps (BatchBuildQueue and managerHandle.ClearResource), which
 * are created on first use and reused on later calls.
 */
using System;

namespace MivaFen.Inspector
{
    public class OutlineInfo : PaneConverter
    {
        public OutlineInfo()
        {
        }

        internal OutlineInfo(AddinHelper lineAvailable, bool managerInitialized)
            : base(lineAvailable, managerInitialized)
        {
        }

        /// <summary>
        /// Yields null when RegisterMenuItem is not a PartitionOptions, so the code in SortRegistry
        /// past the early returns relies on it being that type.
        /// </summary>
        internal PartitionOptions ViewProject
        {
            get { return RegisterMenuItem as PartitionOptions; }
        }

        internal override void SortRegistry(bool lineAvailable)
        {
            // Returns before any field or map is touched when this flag on UnregisterTreeNode is
            // set.
            if (UnregisterTreeNode.ReduceDialog)
            {
                return;
            }

            ResourceTree settings = UnregisterTreeNode;
            int rIndex = FindPartition;
            double maxWidth = settings.RemoveProcess;
            double maxHeight = settings.DisposeMethod;
            double exchange;
            // Depending on the FindPartition value, width and height trade places, so 200 by 50
            // becomes 50 by 200 and all layout below uses the swapped box.
            if ((rIndex == PaneManagerContextEditor.SaveLine(1637896) || rIndex == PaneManagerContextEditor.SaveLine(1637900) || rIndex == PaneManagerContextEditor.SaveLine(1637904)) ? PaneManagerContextEditor.SaveLine(1637912) != 0 : rIndex == PaneManagerContextEditor.SaveLine(1637908))
            {
                exchange = maxWidth;
                maxWidth = maxHeight;
                maxHeight = exchange;
            }

            // CleanPackage is replaced on every call, and reasonPosition is reset along with it.
            CleanPackage = new ContextSettings(maxWidth, maxHeight);
            reasonPosition = PaneManagerContextEditor.SaveLine(1637916) != 0;

            CleanPackage.FindPartition.EditConfig();

            // The geometry goes into the resource map before UnregisterWindow receives
            // managerHandle. SaveStub then returns renderInfo, whose entries act as margins in
            // every position computed below.
            SolutionList geometry = SelectTreeNode();
            managerHandle.ClearResource[SelectionLoader.cancelEnabled] = geometry;
            UnregisterWindow(managerHandle);

            double[] renderInfo = SaveStub(managerHandle, PaneManagerContextEditor.SaveLine(1637920) != 0);

            // The clip box starts at two renderInfo entries and shrinks width and height by two
            // more each; with maxWidth 200 and entries 2 and 2, its width is 196.
            SelectionLayout.SelectIcon(managerHandle.FindPartition.ReduceDialog.RemoveImage, renderInfo[PaneManagerContextEditor.SaveLine(1637924)], renderInfo[PaneManagerContextEditor.SaveLine(1637928)], maxWidth - renderInfo[PaneManagerContextEditor.SaveLine(1637932)] - renderInfo[PaneManagerContextEditor.SaveLine(1637936)], maxHeight - renderInfo[PaneManagerContextEditor.SaveLine(1637940)] - renderInfo[PaneManagerContextEditor.SaveLine(1637944)], PaneManagerContextEditor.AttachDrive(1637948));
            SelectionLayout.CopyMethod(managerHandle.FindPartition.ReduceDialog.RemoveImage);

            // Without ChangeNetwork only the clipped, empty area is produced, and RemoveProcess at
            // the end is not reached.
            if (ChangeNetwork == null)
            {
                return;
            }

            // An existing map under previousWindow is reused, but its optionsInitialized entry is
            // always replaced by a fresh map holding only ChangeNetwork's ListControl to ViewPane
            // pair.
            AddinHelper options = BatchBuildQueue[SelectionLoader.previousWindow] as AddinHelper;
            if (options == null)
            {
                options = new AddinHelper();
                BatchBuildQueue[SelectionLoader.previousWindow] = options;
            }
            AddinHelper extendMenu = new AddinHelper();
            options[SelectionLoader.optionsInitialized] = extendMenu;
            extendMenu[ChangeNetwork.ListControl] = ChangeNetwork.ViewPane;
            // The string from CloseSolution is wrapped in a BuilderResolver and stored under
            // activeKeywords, replacing any earlier one.
            string key = CloseSolution(ChangeNetwork, null, ResolveDialog);
            BatchBuildQueue[SelectionLoader.activeKeywords] = new BuilderResolver(key);

            // With no childAddress the field's own font is used. It is replaced by FormatTeltanex()
            // only when some entry has a character above the threshold.
            ResourceSite source = childAddress;
            if (source == null)
            {
                source = ChangeNetwork;
                ViewScope viewScope = source as ViewScope;
                if (viewScope == null ? PaneManagerContextEditor.SaveLine(1637960) != 0 : (viewScope is OutlineService ? 1 : 0) == PaneManagerContextEditor.SaveLine(1637956))
                {
                    // Checks every character of every entry. At the first character above the
                    // threshold it takes the substitute font and sets i to Count, so after break
                    // the outer loop ends too.
                    for (int i = PaneManagerContextEditor.SaveLine(1637964); i < ViewProject.DeployNode.Count; i += PaneManagerContextEditor.SaveLine(1637980))
                    {
                        string buttonKey = ViewProject.DeployNode[i].RebuildAddin;
                        for (int j = PaneManagerContextEditor.SaveLine(1637968); j < buttonKey.Length; j += PaneManagerContextEditor.SaveLine(1637976))
                        {
                            if (buttonKey[j] > PaneManagerContextEditor.SaveLine(1637972))
                            {
                                source = viewScope.FormatTeltanex();
                                i = ViewProject.DeployNode.Count;
                                break;
                            }
                        }
                    }
                }
            }

            // Same get-or-create pattern on managerHandle's resources, but here source is added to
            // the existing inner map rather than replacing the map, so earlier font entries stay.
            AddinHelper linkOptions = managerHandle.ClearResource[SelectionLoader.previousKeywords] as AddinHelper;
            if (linkOptions == null)
            {
                linkOptions = new AddinHelper();
                managerHandle.ClearResource[SelectionLoader.previousKeywords] = linkOptions;
            }
            AddinHelper pckItemOptions = linkOptions[SelectionLoader.optionsInitialized] as AddinHelper;
            if (pckItemOptions == null)
            {
                pckItemOptions = new AddinHelper();
                linkOptions[SelectionLoader.optionsInitialized] = pckItemOptions;
            }
            pckItemOptions[source.ListControl] = source.ViewPane;

            // keyMap is rebuilt on each call from the same five SelectionLoader values and
            // overwrites previousVariable.
            SolutionList keyMap = new SolutionList();
            keyMap.ExtractOutline(SelectionLoader.filterInstance);
            keyMap.ExtractOutline(SelectionLoader.propStoreMap);
            keyMap.ExtractOutline(SelectionLoader.firstLock);
            keyMap.ExtractOutline(SelectionLoader.previousUserData);
            keyMap.ExtractOutline(SelectionLoader.firstCaption);
            linkOptions[SelectionLoader.previousVariable] = keyMap;

            double spaceRatio = PaneManagerContextEditor.AttachDrive(1637984);
            // One row's height is ChangeNetwork's SaveEmulator scaled by spaceRatio, and it is
            // used for both the selection bars and the row count.
            double spaceRealSize = ChangeNetwork.SaveEmulator * spaceRatio;
            double selectionTop = maxHeight - renderInfo[PaneManagerContextEditor.SaveLine(1637992)] - ChangeNetwork.SaveEmulator;
            // Clamps selectionTop so that it does not drop below this bound.
            if (selectionTop < PaneManagerContextEditor.AttachDrive(1637996))
            {
                selectionTop = PaneManagerContextEditor.AttachDrive(1638004);
            }
            // The number of rows that fit is truncated: a height of 100 minus margins 2 and 2
            // leaves 96, and 96 over a row height of 12 gives 8.
            int pckHeight = (int)((maxHeight - renderInfo[PaneManagerContextEditor.SaveLine(1638012)] - renderInfo[PaneManagerContextEditor.SaveLine(1638016)]) / spaceRealSize);
            int startIndex = PaneManagerContextEditor.SaveLine(1638020);
            int endIndex = ViewProject.DeployNode.Count - PaneManagerContextEditor.SaveLine(1638024);
            // When some entries do not fit, one branch makes the window end at PublishPane and
            // start pckHeight rows earlier, while the other keeps startIndex and sets endIndex
            // from pckHeight.
            if (pckHeight < ViewProject.DeployNode.Count)
            {
                if (ViewProject.PublishPane == PaneManagerContextEditor.SaveLine(1638028) ? PaneManagerContextEditor.SaveLine(1638036) != 0 : (ViewProject.PublishPane < pckHeight ? 1 : 0) == PaneManagerContextEditor.SaveLine(1638032))
                {
                    endIndex = ViewProject.PublishPane;
                    startIndex = endIndex - pckHeight + PaneManagerContextEditor.SaveLine(1638040);
                }
                else
                {
                    endIndex = pckHeight - PaneManagerContextEditor.SaveLine(1638044);
                }
            }

            BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(186542));

            int[] selected = ViewProject.BatchBuildNetwork;
            // With no BatchBuildNetwork array, a one-element array holding PublishPane can take
            // its place, so a single selection gets a bar the same way a multi-selection does.
            if (selected != null ? PaneManagerContextEditor.SaveLine(1638056) != 0 : (ViewProject.PublishPane == PaneManagerContextEditor.SaveLine(1638048) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1638052))
            {
                int[] single = new int[PaneManagerContextEditor.SaveLine(1638060)];
                single[PaneManagerContextEditor.SaveLine(1638064)] = ViewProject.PublishPane;
                selected = single;
            }

            if (selected != null)
            {
                for (int i = PaneManagerContextEditor.SaveLine(1638068); i < selected.Length; i += PaneManagerContextEditor.SaveLine(1638104))
                {
                    // Bars are placed relative to startIndex: each index step lowers sy by one
                    // spaceRealSize from yOffset, and a selected index before startIndex gives a
                    // negative y.
                    int y = selected[i] - startIndex;
                    double yOffset = maxHeight - renderInfo[PaneManagerContextEditor.SaveLine(1638072)] * PaneManagerContextEditor.AttachDrive(1638076) - spaceRealSize;
                    double sy = yOffset - (y * spaceRealSize);
                    MenuType objectInfo = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1638084), (byte)PaneManagerContextEditor.SaveLine(1638088), (byte)PaneManagerContextEditor.SaveLine(1638092));
                    FormFactory fill = new FormFactory(objectInfo);
                    // Each bar spans the full maxWidth and is one row high, filled from the
                    // three-byte value built above.
                    managerHandle.FindPartition.ReplaceTextFile(fill, PaneManagerContextEditor.AttachDrive(1638096), sy, maxWidth, spaceRealSize);
                }
            }

            BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31431));

            // Names the font chosen above, which may be the substitute rather than ChangeNetwork's
            // own.
            string nameMap = CloseSolution(source, null, ResolveDialog);
            BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, nameMap);

            BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31324));

            double lineY = selectionTop;
            // The first row starts at selectionTop and at the larger of a scaled margin and a
            // fixed minimum.
            double right = Math.Max(renderInfo[PaneManagerContextEditor.SaveLine(1638108)] * PaneManagerContextEditor.AttachDrive(1638112), PaneManagerContextEditor.AttachDrive(1638120));
            for (int i = startIndex; (i > endIndex ? 1 : 0) == PaneManagerContextEditor.SaveLine(1638168); i += PaneManagerContextEditor.SaveLine(1638164))
            {
                // Each entry's text is prepared with the chosen source font and
                // lockMap.CleanComponent, so entries with high characters use the substitute
                // font's data.
                ProjectAttribute objectData = ProjectAttribute.JoinEmulator(ViewProject.DeployNode[i].RebuildAddin, source, lockMap.CleanComponent);

                double[] position = new double[PaneManagerContextEditor.SaveLine(1638128)];
                position[PaneManagerContextEditor.SaveLine(1638132)] = right;
                position[PaneManagerContextEditor.SaveLine(1638136)] = lineY;
                BookmarkLoader.SaveLine(managerHandle.FindPartition.ReduceDialog.RemoveImage, position);
                BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31479));
                bool parameterCopy = objectData.DisposeMethod(managerHandle.FindPartition.ReduceDialog.RemoveImage, managerHandle.FindPartition.DisposeMethod, managerHandle.FindPartition.ExitAssistant, PaneManagerContextEditor.AttachDrive(1638140));
                // Only when DisposeMethod returns true is a second pair written, holding minus the
                // width from EditConfig, followed by the same string.
                if (parameterCopy)
                {
                    double captionSize = objectData.EditConfig();
                    double[] offset = new double[PaneManagerContextEditor.SaveLine(1638148)];
                    offset[PaneManagerContextEditor.SaveLine(1638152)] = -captionSize;
                    BookmarkLoader.SaveLine(managerHandle.FindPartition.ReduceDialog.RemoveImage, offset);
                    BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31479));
                }

                // From the second row on, the pair written holds this constant and minus one row
                // height instead of the starting coordinates.
                right = PaneManagerContextEditor.AttachDrive(1638156);
                lineY = -ChangeNetwork.SaveEmulator * spaceRatio;
            }

            BookmarkLoader.NavigateXmlFile(managerHandle.FindPartition.ReduceDialog.RemoveImage, IconConverterContextEditor.NavigateXmlFile(183885));

            // Runs only after all text output, and neither early return reaches it.
            managerHandle.FindPartition.RemoveProcess();
        }
    }
}
