/*
 * Reorders each segment whose first entry has a SortBuilder low nibble of 0 or 1. Build ranks
 * every entry in ShowComponent by its FreeMemory class and its place relative to the first entry
 * passing ExitView. Deploy then orders the segment with NetworkManager, and spans of rank 2 get
 * RebuildResource calls. SearchTextFile runs RegistryToken.OrderMemory first and returns its
 * result.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
	class ToolboxCollection : ServerManager {
		/// <summary>
		/// A bit set built from six values by DomainDesigner.ChangeGroup; SelectGroup tests an
		/// entry's AddDatabase(FreeMemory) bits against it.
		/// </summary>
		static int optionsCollection = DomainDesigner.ChangeGroup(1)|DomainDesigner.ChangeGroup(18)|DomainDesigner.ChangeGroup(15)|DomainDesigner.ChangeGroup(2)|DomainDesigner.ChangeGroup(10)|DomainDesigner.ChangeGroup(11);
        public bool SearchTextFile(TemplateAttribute valuesEnabled, OtfFont optionsCollection, ToolbarResolver currentMessage) {
            bool otState = false;
            if (RegistryToken.OrderMemory(optionsCollection, currentMessage, 1, 11, -1, -1))
                otState = true;
            int iLast = currentMessage.ListDevice;
            int i = 0;
            int iNext = iLast==0?0:currentMessage.CopyAspect(0);
            while (i<iLast) {
                ExtractIcon(valuesEnabled, optionsCollection, currentMessage, i, iNext);
                i = iNext;
                iNext = currentMessage.CopyAspect(i);
            }
            return otState;
        }
        void ExtractIcon(TemplateAttribute valuesEnabled, OtfFont optionsCollection, ToolbarResolver currentMessage, int currentLog, int firstId) {
            int pass = currentMessage.ShowComponent[currentLog].SortBuilder&0x0F;
            if (pass>1)
                return;
            Build(currentMessage, currentLog, firstId);
        }
        void Build(ToolbarResolver valuesEnabled, int optionsCollection, int currentMessage) {
            ResourceOptions[] nodePaks = valuesEnabled.ShowComponent;
            int iSaveCurrent = currentMessage;
            bool seenSymbolClauses = false;
            int iCurrentStart = optionsCollection;
            // A leading 0xF, 0x20, 0x4 triple needs three entries inside the segment. When
            // present, it is ranked 5 and skipped in the ExitView search.
            if (optionsCollection+3<=currentMessage) {
                if (nodePaks[optionsCollection].FreeMemory==0xF) {
                    if (nodePaks[optionsCollection+1].FreeMemory==0x20) {
                        if (nodePaks[optionsCollection+2].FreeMemory==0x4) {
                            iCurrentStart += 3;
                            iSaveCurrent = optionsCollection;
                            seenSymbolClauses = true;
                        }
                    }
                }
            }
            if (!seenSymbolClauses)
                iSaveCurrent = iCurrentStart;
            int j;
            // The first entry from iCurrentStart that passes ExitView is ranked 4; if none passes,
            // the segment start is used. For [10,15) with the triple at 10-12 and entry 13
            // passing, the ranks are 5,5,5,4, and entry 14 is set by the rules below.
            for (j = iCurrentStart; j<currentMessage; j++) {
                if (ExitView(nodePaks[j])) {
                    iSaveCurrent = j;
                    break;
                }
            }
            for (j = optionsCollection; j<optionsCollection+(seenSymbolClauses?3:0); j++) {
                nodePaks[j].ShowComponent = 5;
            }
            for (; j<iSaveCurrent; j++) {
                nodePaks[j].ShowComponent = 3;
            }
            if (j<currentMessage) {
                nodePaks[j].ShowComponent = 4;
                j++;
            }
            // curLookup moves from 5 to 8 on the first 0x15, and from 8 to 9 on the first entry
            // that is neither 0x9 nor 0x15. The 0x24, 0x16 and 0x28 checks come first and take
            // priority. j is already past the rank-4 entry, so j-1 stays inside the segment.
            int curLookup = 5;
            for (; j<currentMessage; j++) {
                if (nodePaks[j].FreeMemory==0x24) {
                    nodePaks[j].ShowComponent = 3;
                }
                else if (nodePaks[j].FreeMemory==0x16) {
                    nodePaks[j].ShowComponent = 2;
                }
                else if (nodePaks[j].FreeMemory==0x28) {
                    nodePaks[j].ShowComponent = nodePaks[j-1].ShowComponent;
                }
                else if (curLookup==5&&nodePaks[j].FreeMemory==0x15) {
                    curLookup = 8;
                    nodePaks[j].ShowComponent = (byte)curLookup;
                }
                else if (curLookup==8&&nodePaks[j].FreeMemory==0x9) {
                    nodePaks[j].ShowComponent = 7;
                }
                else if (curLookup==8&&nodePaks[j].FreeMemory==0x15) {
                    nodePaks[j].ShowComponent = (byte)curLookup;
                }
                else if (curLookup==8&&nodePaks[j].FreeMemory!=0x9) {
                    curLookup = 9;
                    nodePaks[j].ShowComponent = (byte)curLookup;
                }
                else {
                    nodePaks[j].ShowComponent = (byte)curLookup;
                }
            }
            // NetworkManager orders by ShowComponent ascending; both operands are bytes, so the
            // subtraction cannot overflow.
            valuesEnabled.Deploy(optionsCollection, currentMessage, new NetworkManager());
            // Both bounds start at the segment end as a marker, and min<max needs at least two
            // rank-2 entries. RebuildResource then covers the whole span, followed by each piece
            // ending at a 0x16 entry.
            int minQueuePrio = currentMessage;
            int maxQueuePrio = currentMessage;
            for (j = optionsCollection; j<currentMessage; j++) {
                if (nodePaks[j].ShowComponent==2) {
                    if (minQueuePrio==currentMessage) {
                        minQueuePrio = j;
                    }
                    maxQueuePrio = j;
                }
            }
            if (minQueuePrio<maxQueuePrio) {
                valuesEnabled.RebuildResource(minQueuePrio, maxQueuePrio+1);
                j = minQueuePrio;
                for (int k = j; k<=maxQueuePrio; k++) {
                    if (nodePaks[k].FreeMemory==0x16) {
                        valuesEnabled.RebuildResource(j, k+1);
                        j = k+1;
                    }
                }
            }
        }
        bool ExitView(ResourceOptions valuesEnabled) {
            return SelectGroup(valuesEnabled, optionsCollection);
        }
        /// <summary>
        /// An entry for which DisposeStore returns true never matches.
        /// </summary>
        bool SelectGroup(ResourceOptions valuesEnabled, int currentLigFeatTag) {
            if (valuesEnabled.DisposeStore())
                return false;
            return (DomainDesigner.AddDatabase(valuesEnabled.FreeMemory)&currentLigFeatTag)!=0;
        }
        class NetworkManager : System.Collections.Generic.IComparer<ResourceOptions> {
            public int Compare(ResourceOptions a, ResourceOptions b) {
                return a.ShowComponent-b.ShowComponent;
            }
        }
    }
}
