/*
 * Walks a context's elements run by run and writes per-element data. NavigateMenuItem first calls
 * ExtractDisk, registers each run through EnableSymbol, then applies the cluster mask and the
 * joining masks in that order. Every pass finds run boundaries the same way: ResolveBitmap(index)
 * returns the start of the next run, and SplitXmlFile is the element count. EnableMenu packs two
 * levels into each element's SortCommand, and ApplyJoiningMasks later reads the low four bits of
 * that byte.
 */
using System;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    partial class TextFile : GroupEditor
    {
        public bool NavigateMenuItem(ViewSite renderingOptions, OtfFont outlines, ActivatorSerializer rendererContext)
        {
            this.ExtractDisk(rendererContext);

            var runCount = rendererContext.SplitXmlFile;

            int index = 0;
            // With zero elements the loop never runs, so ResolveBitmap is not called.
            var next = (runCount != 0) ? rendererContext.ResolveBitmap(0) : 0;

            while (index < runCount)
            {
                rendererContext.EnableSymbol(index, next);
                index = next;
                next = rendererContext.ResolveBitmap(index);
            }

            this.ApplyClusterMask(renderingOptions, rendererContext);
            this.ApplyJoiningMasks(renderingOptions, rendererContext);

            // Always returns false, whatever the passes did.
            return false;
        }

        private int EnableMenu(DeviceEventArgs[] treeStructure, WindowTree unumberedScriptCommand, WindowTree numberedScriptCommand, int currentScriptElementLevel, int parentScriptElementLevel)
        {
            var i = unumberedScriptCommand.OrderMenuItem.NavigateMenuItem;

            while (i < numberedScriptCommand.OrderMenuItem.NavigateMenuItem)
            {
                // The current level goes in the high nibble and the parent level in the low
                // nibble, e.g. current 3 and parent 1 give 0x31 (49).
                treeStructure[i].SortCommand = (byte)((currentScriptElementLevel << 4) | parentScriptElementLevel);
                i++;
            }

            currentScriptElementLevel++;

            // Levels cycle through 1 to 15 so they fit in four bits: 15 becomes 16, which wraps to
            // 1, never 0.
            if (currentScriptElementLevel == 16)
            {
                currentScriptElementLevel = 1;
            }

            return currentScriptElementLevel;
        }

        private void ApplyClusterMask(ViewSite settings, ActivatorSerializer rendererContext)
        {
            PaneCollection renderingOptions = (PaneCollection)settings.TestOptions;
            int renderColorPageBackground = renderingOptions.versionCache;

            // A zero mask would set no bits, so the walk is skipped.
            if (renderColorPageBackground == 0)
            {
                return;
            }

            var treeStructure = rendererContext.DisableOptions;
            var runCount = rendererContext.SplitXmlFile;
            int index = 0;
            var next = (runCount != 0) ? rendererContext.ResolveBitmap(0) : 0;

            while (index < runCount)
            {
                // A run whose first element's DisableOptions is 18 marks only that element. Other
                // runs mark at most their first three, e.g. a five-element run marks elements 0 to
                // 2.
                var run = (treeStructure[index].DisableOptions == 18) ? 1 : Math.Min(3, next - index);

                for (int g = index; g < index + run; g++)
                {
                    treeStructure[g].SearchView |= renderColorPageBackground;
                }

                index = next;
                next = rendererContext.ResolveBitmap(index);
            }
        }

        private void ApplyJoiningMasks(ViewSite settings, ActivatorSerializer rendererContext)
        {
            PaneCollection renderingOptions = (PaneCollection)settings.TestOptions;

            if (renderingOptions.rootContainer != null)
            {
                return;
            }

            var textDrawables = new int[4];
            int XfaTextDrawables = 0;

            for (int i = 0; i < 4; i++)
            {
                textDrawables[i] = settings.AllocateDevice.OpenTreeNode((RegistryConverter)BookmarkScope.lastGenerator[i]);

                // A lookup equal to SplitTextFile counts as no mask, so it contributes 0.
                if (textDrawables[i] == settings.AllocateDevice.SplitTextFile)
                {
                    textDrawables[i] = 0;
                }

                XfaTextDrawables |= textDrawables[i];
            }

            if (XfaTextDrawables == 0)
            {
                return;
            }

            // Clearing with the union of all four masks removes any earlier one before a new one
            // is ORed in.
            var notXfaTextDrawables = ~XfaTextDrawables;
            int XfaUnlocked = 0;
            // 4 is a reset state that is never used as an index. Only 0 to 3 pick a mask.
            int notXfaUnlocked = 4;

            var treeStructure = rendererContext.DisableOptions;
            var runCount = rendererContext.SplitXmlFile;
            int index = 0;
            var next = (runCount != 0) ? rendererContext.ResolveBitmap(0) : 0;

            while (index < runCount)
            {
                var scriptLevel = treeStructure[index].SortCommand & 15;

                switch (scriptLevel)
                {
                    // Levels 6 and 8 break any chain, so the next eligible run starts fresh.
                    case 6:
                    case 8:
                        notXfaUnlocked = 4;
                        break;

                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 7:

                        // True when the previous run was eligible. A lone run gets mask 0. When a
                        // chain continues, the previous run is recoloured to 1 (if it was the
                        // first) or 2 (if it was a middle run), and the current run gets 3.
                        var lockUpdates = notXfaUnlocked == 3 || notXfaUnlocked == 0;

                        if (lockUpdates)
                        {
                            notXfaUnlocked = (notXfaUnlocked == 3 ? 2 : 1);

                            for (int i = XfaUnlocked; i < index; i++)
                            {
                                treeStructure[i].SearchView = (treeStructure[i].SearchView & notXfaTextDrawables) | textDrawables[notXfaUnlocked];
                            }
                        }

                        notXfaUnlocked = (lockUpdates ? 3 : 0);

                        for (int i = index; i < next; i++)
                        {
                            treeStructure[i].SearchView = (treeStructure[i].SearchView & notXfaTextDrawables) | textDrawables[notXfaUnlocked];
                        }

                        break;
                }

                // Levels 9 to 15 match no case, so the state is kept. Still, only the immediately
                // preceding run is ever recoloured.
                XfaUnlocked = index;
                index = next;
                next = rendererContext.ResolveBitmap(index);
            }
        }
    }
}
