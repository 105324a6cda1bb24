/*
 * Maps schema resource names to a canonical name and uses it to pick lookup tables. PublishNode
 * and SaveResource turn the resource name into a group's canonical name with CopyResource, then
 * choose a matching pair of tables. PublishNode stores its chosen pair in syncObject and
 * managerSet. SaveMenu then reads byte rows through that pair, so PublishNode must run first for
 * the rows to belong to the current schema. SaveResource is static and builds a 12-entry triple
 * array from its own dictionary and int-array pair. SaveToolbox and CopyResource both search the
 * name groups in lastNames.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{

    internal partial class PageTable : IconToken
    {
        internal void PublishNode(string lineAvailable)
        {
            // Drops the first 41 characters and resolves the rest to a canonical name. A name
            // found in no group becomes "ins-var-Range", which takes the first branch. A group
            // head that matches no branch leaves syncObject and managerSet as they were before the
            // call.
            lineAvailable = CopyResource(lineAvailable.Substring(41));

            // Each branch pairs a name-to-index dictionary (syncObject) with the byte-array table
            // it indexes (managerSet). SaveMenu depends on the two staying paired.
            if (lineAvailable == "ins-var-Range")
            {
                syncObject = nextVersion;
                managerSet = cancelSet;
            }
            else if (lineAvailable == "ins-var-Range-Background-Color")
            {
                syncObject = keywordsCollection;
                managerSet = uriLength;
            }
            else if (lineAvailable == "ins-var-Range-Foreground-Color")
            {
                syncObject = reasonToken;
                managerSet = lastQuery;
            }
            else if (lineAvailable == "ins-var-Range-Horizontal-Alignment")
            {
                syncObject = syncObjectID;
                managerSet = captionInitialized;
            }
            else if (lineAvailable == "ins-var-Range-Text")
            {
                syncObject = currentUrl;
                managerSet = fontInitialized;
            }
            else if (lineAvailable == "ins-var-Range-Vertical-Alignment")
            {
                syncObject = currentLine;
                managerSet = caption;
            }
            else if (lineAvailable == "ins-var-Range-Font-Size")
            {
                syncObject = containerToken;
                managerSet = firstCancel;
            }
            else if (lineAvailable == "ins-var-Range-Border-Color")
            {
                syncObject = generatorInitialized;
                managerSet = propStoreEnabled;
            }
            else if (lineAvailable == "ins-var-Range-Left-Border-Type")
            {
                syncObject = timerEnabled;
                managerSet = pathDisposed;
            }
            else if (lineAvailable == "ins-var-Range-Left-Border-Width")
            {
                syncObject = activeLog;
                managerSet = variableHandle;
            }
            else if (lineAvailable == "ins-var-Range-Right-Border-Type")
            {
                syncObject = rootQuery;
                managerSet = syncObjectCache;
            }
            else if (lineAvailable == "ins-var-Range-Right-Border-Width")
            {
                syncObject = parentSession;
                managerSet = childLog;
            }
            else if (lineAvailable == "ins-var-Range-Top-Border-Type")
            {
                syncObject = currentPropStore;
                managerSet = versionInitialized;
                // Only the two border-type branches set FreeMenu and ViewProject. Every other
                // branch keeps whatever values those properties already had.
                this.FreeMenu = "ins-var-Range-Fonts";
                this.ViewProject = "ins-var-Range-Top-Border-Type";
            }
            else if (lineAvailable == "ins-var-Range-Bottom-Border-Type")
            {
                syncObject = urlPosition;
                managerSet = nameDisposed;
                this.FreeMenu = "ins-var-Range-Borders";
                this.ViewProject = "ins-var-Range-Bottom-Border-Type";
            }
            // This block runs for every name, matched or not. It resets windowSet to the
            // four-column layout and sets up a three-slot categorySet.
            this.windowSet = new PartitionAttribute("addr", "line", "Location", "Type");
            this.categorySet = new AssistantDesigner[3];
            AssistantDesigner on = new AssistantDesigner();
            on.EnableServer = 180;
            on.FormatCondition = 100;
            on.Encoding = ActivityHelper.ArchiveObject;
            // Only slot 0 is filled. The same designer instance is also kept as currentSyncObject,
            // so a change made through either reference is seen through both.
            this.categorySet[0] = on;
            this.currentSyncObject = on;
        }

        /// <summary>
        /// Translates five specific codes and returns every other value unchanged. For example, 3
        /// becomes 0x88 (136) and 0xFF becomes 0x8e (142), while 5 comes back as 5.
        /// </summary>
        internal override int SelectMenu(int lineAvailable)
        {
            int n = lineAvailable;
            switch (n)
            {
                case 2:
                    lineAvailable = 128;
                    break;
                case 3:
                    lineAvailable = 0x88;
                    break;
                case 6:
                    lineAvailable = 0x90;
                    break;
                case 7:
                    lineAvailable = 154;
                    break;
                case 0xFF:
                    lineAvailable = 0x8e;
                    break;
                default:
                    break;
            }
            return lineAvailable;
        }

        protected override QueueSite CleanAssistant(int lineAvailable, double managerInitialized, BuilderSerializer activeMessage)
        {
            // Work is handed to a new ViewAttribute bound to this table. Only the code and
            // activeMessage are passed on.
            ViewAttribute dui = new ViewAttribute(this);
            QueueSite result = dui.NavigateXmlFile(lineAvailable, activeMessage);
            return result;
        }

        /// <summary>
        /// Returns the byte row for a slot in pathCount, or null if the slot is at or above 97, the
        /// slot is empty, or its name is not a key in syncObject. The row comes from the pair
        /// chosen by the last PublishNode call.
        /// </summary>
        internal byte[] SaveMenu(int lineAvailable)
        {
            byte[] result = null;
            if (lineAvailable < 97)
            {
                string text = null;
                text = pathCount[lineAvailable];
                if (text != null)
                {
                    Int32 num1 = 0;
                    // The dictionary gives a row index into managerSet, not a slot position. For
                    // example, if slot 5 holds a name that maps to 12, the result is
                    // managerSet[12].
                    if (syncObject.TryGetValue(text, out num1))
                    {
                        result = managerSet[num1];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Linear search for the first slot in pathCount whose name equals the argument, so
        /// duplicate names resolve to the lowest index. A name that is not found returns 98.
        /// </summary>
        internal override int DetachForm(string lineAvailable)
        {
            int result = 98;
            for (int i = 0x0; i < pathCount.Length; i += 0x1)
            {
                if (pathCount[i] == lineAvailable)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same name-to-branch dispatch as PublishNode, but selects an int array instead
        /// of a byte table and writes no instance state. Unmatched names keep the activeWindow and
        /// nextVersion defaults.
        /// </summary>
        internal static int[] SaveResource(string lineAvailable, string[] managerInitialized)
        {
            int[] arrayA = activeWindow;
            int[] array = null;
            Dictionary<string, int> dictionary = nextVersion;
            lineAvailable = CopyResource(lineAvailable.Substring(41));

            if (lineAvailable == "ins-var-Range")
            {
                arrayA = activeWindow;
                dictionary = nextVersion;
            }
            else if (lineAvailable == "ins-var-Range-Background-Color")
            {
                arrayA = logAvailable;
                dictionary = keywordsCollection;
            }
            else if (lineAvailable == "ins-var-Range-Foreground-Color")
            {
                arrayA = nextWindow;
                dictionary = reasonToken;
            }
            else if (lineAvailable == "ins-var-Range-Horizontal-Alignment")
            {
                arrayA = nextMessage;
                dictionary = syncObjectID;
            }
            else if (lineAvailable == "ins-var-Range-Text")
            {
                arrayA = variableCollection;
                dictionary = currentUrl;
            }
            else if (lineAvailable == "ins-var-Range-Vertical-Alignment")
            {
                arrayA = containerCache;
                dictionary = currentLine;
            }
            else if (lineAvailable == "ins-var-Range-Font-Size")
            {
                arrayA = timerDisposed;
                dictionary = containerToken;
            }
            else if (lineAvailable == "ins-var-Range-Border-Color")
            {
                arrayA = generatorMap;
                dictionary = generatorInitialized;
            }
            else if (lineAvailable == "ins-var-Range-Left-Border-Type")
            {
                arrayA = parentManager;
                dictionary = timerEnabled;
            }
            else if (lineAvailable == "ins-var-Range-Left-Border-Width")
            {
                arrayA = variableCache;
                dictionary = activeLog;
            }
            else if (lineAvailable == "ins-var-Range-Right-Border-Type")
            {
                arrayA = valuesEnabled;
                dictionary = rootQuery;
            }
            else if (lineAvailable == "ins-var-Range-Right-Border-Width")
            {
                arrayA = windowInstance;
                dictionary = parentSession;
            }
            else if (lineAvailable == "ins-var-Range-Top-Border-Type")
            {
                arrayA = namesLength;
                dictionary = currentPropStore;
            }
            else if (lineAvailable == "ins-var-Range-Bottom-Border-Type")
            {
                arrayA = idSet;
                dictionary = urlPosition;
            }
            double num3 = 0D;
            if (arrayA != null)
            {
                // Output is 12 triples of (i, i, value), so entry i occupies positions 3i to 3i+2.
                // For example, i = 4 fills positions 12, 13 and 14. At least 12 names must be
                // supplied, because exactly indexes 0 to 11 are read.
                array = new int[36];
                for (int i = 0; i < 12; i++)
                {
                    // The value is reset on every pass, so a null name or an unknown name gives 0
                    // rather than carrying over the previous entry's value.
                    num3 = 0D;
                    string text = managerInitialized[i];
                    if (text != null)
                    {
                        int num2 = 0;
                        if (dictionary.TryGetValue(text, out num2))
                        {
                            num3 = arrayA[num2];
                        }
                    }
                    array[3 * i] = i;
                    array[3 * i + 1] = i;
                    // The array value passes through a double before the cast back to int. Values
                    // in int range are unchanged by the round trip.
                    array[3 * i + 2] = (Int32)num3;
                }
            }
            return array;
        }
        /// <summary>
        /// Returns false when the name, after stripping the resource-namespace prefix and ".xsd",
        /// appears in any lastNames group. It returns true otherwise.
        /// </summary>
        internal static bool SaveToolbox(string lineAvailable)
        {
            if ((lineAvailable.StartsWith("MivaFen.Inspector.Resources.Schemas.")))
            {
                // Like PublishNode, this cuts a fixed 41 characters rather than the length of the
                // prefix that was tested.
                lineAvailable = lineAvailable.Substring(41);
            }
            lineAvailable = lineAvailable.Replace(".xsd", "");
            for (int i = 0x0; i < lastNames.Length; i += 0x1)
            {
                if (System.Array.IndexOf<string>(lastNames[i], lineAvailable) != -1)
                {
                    return 1 == 0;
                }
            }
            return 1 != 0;
        }
        /// <summary>
        /// Returns the first entry of the first lastNames group that contains the name without
        /// ".xsd". If no group contains it, the result is "ins-var-Range". The input is never
        /// returned as it was given, even though text starts out holding it.
        /// </summary>
        internal static string CopyResource(string lineAvailable)
        {
            string text = lineAvailable;
            lineAvailable = lineAvailable.Replace(".xsd", "");
            bool result = 1 == 0;
            for (int i = 0x0; i < lastNames.Length; i += 0x1)
            {
                if (System.Array.IndexOf<string>(lastNames[i], lineAvailable) != -1)
                {
                    // Groups are searched in array order, so a name listed in two groups resolves
                    // to the head of the earlier group.
                    text = lastNames[i][0x0];
                    result = 1 != 0;
                    break;
                }
            }
            if (result == false)
            {
                text = "ins-var-Range";
            }
            return text;
        }

    }

}
