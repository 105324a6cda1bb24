/*
 * A stage in the LineEditor profile. ChangeGroup prepares the buffer, ProcessDrive runs on each
 * segment (the range between successive CopyAspect results), and then the two helpers run.
 * HideActivity adds the 'rphf' mask to the start of each segment. BatchBuildForm gives each
 * segment one of the four keywordsID masks by its place in a run. Both helpers read the DeviceSet
 * plan that LineEditor.ProcessTreeNode left in ShowDomain.
 */
using System;
namespace MivaFen.Wpf {
    partial class ResourceScope : ServerManager
    {
        public bool SearchTextFile(TemplateAttribute valuesEnabled, Graphics.Fonts.Otf.OtfFont optionsCollection, ToolbarResolver currentMessage) {
            ChangeGroup(currentMessage);
            int iLast = currentMessage.ListDevice;
            int i = 0;
            int iShiftFirst = iLast==0?0:currentMessage.CopyAspect(0);
            while (i<iLast) {
                currentMessage.ProcessDrive(i, iShiftFirst);
                i = iShiftFirst;
                iShiftFirst = currentMessage.CopyAspect(i);
            }
            HideActivity(valuesEnabled, currentMessage);
            BatchBuildForm(valuesEnabled, currentMessage);
            return false;
        }
        /// <summary>
        /// Writes currentLog into the high nibble and firstId into the low nibble of SortBuilder,
        /// from the first cursor's next holder up to the second's. It returns the next currentLog,
        /// wrapping 15 to 1 so 0 never appears; currentLog 3 with firstId 2 writes 0x32.
        /// </summary>
        int CloneXmlFile(ResourceOptions[] valuesEnabled, MethodResolver optionsCollection, MethodResolver currentMessage, int currentLog, int firstId) {
            int firstNodeInPath = optionsCollection.ExtractIcon.SearchTextFile;
            while (firstNodeInPath<currentMessage.ExtractIcon.SearchTextFile) {
                valuesEnabled[firstNodeInPath].SortBuilder = (byte)((currentLog<<4)|firstId);
                firstNodeInPath++;
            }
            currentLog++;
            if (currentLog==16) {
                currentLog = 1;
            }
            return currentLog;
        }
        void HideActivity(TemplateAttribute valuesEnabled, ToolbarResolver optionsCollection) {
            int lig = ((DeviceSet)valuesEnabled.ShowDomain).valuesEnabled;
            if (lig==0)
                return;
            ResourceOptions[] nodePaks = optionsCollection.ShowComponent;
            int nodeCnt = optionsCollection.ListDevice;
            int i = 0;
            int iNext = nodeCnt==0?0:optionsCollection.CopyAspect(0);
            while (i<nodeCnt) {
                // The mask goes on a segment's first three entries (fewer if the segment is
                // shorter), or on only the first when its ListDevice is 18.
                int len = nodePaks[i].ListDevice==18?1:Math.Min(3, iNext-i);
                for (int j = i; j<i+len; j++) {
                    nodePaks[j].ProcessPane |= lig;
                }
                i = iNext;
                iNext = optionsCollection.CopyAspect(i);
            }
        }
        void BatchBuildForm(TemplateAttribute valuesEnabled, ToolbarResolver optionsCollection) {
            if (((DeviceSet)valuesEnabled.ShowDomain).optionsCollection!=null)
                return;
            int[] backupLig = new int[4];
            int ligFound = 0;
            int i;
            for (i = 0; i<4; i++) {
                // A mask equal to FreeMemory.ExitView counts as absent and is zeroed, so it adds
                // nothing to ligFound.
                backupLig[i] = valuesEnabled.FreeMemory.OrderTreeNode((BuilderEventArgs)LineEditor.keywordsID[i]);
                if (backupLig[i]==valuesEnabled.FreeMemory.ExitView)
                    backupLig[i] = 0;
                ligFound |= backupLig[i];
            }
            if (ligFound==0)
                return;
            // removeLigClause clears all four masks, so each rewrite leaves exactly one of them on
            // an entry.
            int removeLigClause = ~ligFound;
            int iState = 0;
            int iLastSubstState = 4;
            ResourceOptions[] nodePaks = optionsCollection.ShowComponent;
            int nodeCnt = optionsCollection.ListDevice;
            int j = 0;
            int iNext = nodeCnt==0?0:optionsCollection.CopyAspect(0);
            while (j<nodeCnt) {
                int glyph = nodePaks[j].SortBuilder&0x0F;
                // State 4 means no open run; states 0 and 3 let the previous segment join the
                // current one. Tracing joining segments A, B, C from state 4: A gets mask 0; B
                // moves A to mask 1 and takes mask 3; C moves B to mask 2 and takes mask 3. Low
                // nibbles 6 and 8 close a run, and values above 8 leave the state unchanged.
                switch (glyph) {
                    case 6:
                    case 8:
                        iLastSubstState = 4;
                        break;
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 7:
                        bool createNewLigSubst = iLastSubstState==3||iLastSubstState==0;
                        if (createNewLigSubst) {
                            iLastSubstState = iLastSubstState==3?2:1;
                            // The rewrite covers [iState, j), the segment just before this one,
                            // because iState is updated at the end of every step.
                            for (int i2 = iState; i2<j ; i2++) {
                                nodePaks[i2].ProcessPane = (nodePaks[i2].ProcessPane&removeLigClause)|backupLig[iLastSubstState];
                            }
                        }
                        iLastSubstState = createNewLigSubst?3:0;
                        for (int i2 = j; i2<iNext; i2++) {
                            nodePaks[i2].ProcessPane = (nodePaks[i2].ProcessPane&removeLigClause)|backupLig[iLastSubstState];
                        }
                        break;
                }
                iState = j;
                j = iNext;
                iNext = optionsCollection.CopyAspect(j);
            }
        }
    }
}
