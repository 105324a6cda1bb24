/*
 * Holds the metric and encoding data for a set of built-in fonts and answers lookups against
 * whichever font is currently selected. Register normalizes a font name through the alias groups
 * in PrintToolbox and picks a matching pair of static tables: a name-to-index dictionary and an
 * index-to-data array. BuildPartition and ListActivator then go from a character code to a glyph
 * name through nextFilter, and from that name to its data. ToggleEmulator uses the same name
 * normalization and builds a 256-entry width table without touching instance state, while
 * NavigateSolution fills one of the dictionaries.
 */
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal partial class WindowSet : MethodLoader
    {
        /// <summary>
        /// Builds lastLock by mapping each string from AssistantSet.EditComponent to its position
        /// in the array. Any earlier dictionary is discarded. Some ids repeat, such as 30225, and a
        /// repeated key keeps the index of its last occurrence because each assignment overwrites
        /// the one before it.
        /// </summary>
        private static void NavigateSolution()
        {
            int[] a = new int[]
            {
                29100, 29111, 29124, 29141, 29162, 29175, 29190, 29991, 29230, 29249,
                29270, 29287, 29296, 29307, 29320, 29333, 29344, 29353, 29360, 29367,
                29378, 29387, 29396, 29403, 29414, 29425, 29434, 29445, 29464, 29473,
                29484, 29499, 29516, 29521, 29524, 29527, 29530, 29533, 29536, 29539,
                29542, 29545, 29548, 29551, 29554, 29557, 29560, 29563, 29566, 29569,
                29572, 29575, 29578, 29581, 29584, 29587, 29590, 29593, 29596, 29599,
                29622, 29641, 29666, 29689, 30413, 29729, 29732, 29735, 29738, 29741,
                29744, 29747, 29750, 29753, 29756, 29759, 29762, 29765, 29768, 29771,
                29774, 29777, 29780, 29783, 29786, 29789, 29792, 29795, 29798, 29801,
                29804, 29807, 29826, 29833, 29854, 30225, 36199, 30225, 30238, 29946,
                30267, 30348, 30145, 30158, 30435, 30365, 31459, 30066, 30667, 30225,
                31572, 30225, 30225, 29710, 29209, 30014, 30292, 30225, 30132, 30600,
                30456, 30820, 31924, 30093, 30745, 30225, 32037, 31553, 29875, 29896,
                29905, 29974, 29939, 30925, 29959, 30510, 31101, 30618, 30039, 30794,
                29307, 31018, 30467, 30944, 30861, 30995, 31074, 30424, 30815, 30206,
                30177, 30536, 30771, 30672, 30319, 30891, 30846, 30968, 30388, 31175,
                31120, 31133, 31199, 31156, 31188, 30613, 31212, 31284, 31229, 31242,
                31265, 31352, 31297, 31310, 31333, 30839, 31365, 31433, 31378, 31391,
                31446, 31414, 31057, 30654, 31527, 31472, 31485, 31508, 31540, 30880,
                30750, 31640, 31585, 31598, 31664, 31621, 31653, 30697, 31677, 31749,
                31694, 31707, 31730, 31817, 31762, 31775, 31798, 31050, 31830, 31898,
                31843, 31856, 31911, 31879, 30912, 30732, 31992, 31937, 31950, 31973,
                32005, 30957, 32018
            };

            WindowSet.lastLock = new System.Collections.Generic.Dictionary<string, int>();
            for (int b = 0; b < a.Length; b++)
            {
                WindowSet.lastLock[AssistantSet.EditComponent(a[b])] = b;
            }
        }

        #region MethodLoader Members

        /// <summary>
        /// Returns the single-record array that Register creates, so it is null until Register has
        /// run.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] RemoveStub
        {
            get { return this.dataInitialized; }
        }

        /// <summary>
        /// Resolves a character code in two steps: code to glyph name through nextFilter, then name
        /// to index through previousContainer, and finally index to urlEnabled[index]. For example,
        /// code 65 reads nextFilter[65] and returns urlEnabled at the index stored for that name.
        /// It returns null for codes of 256 or more, for unnamed slots and for names missing from
        /// the dictionary.
        /// </summary>
        internal byte[] BuildPartition(int activeUserData)
        {
            byte[] a = null;
            // Only the upper bound is checked, so a negative code makes the nextFilter lookup
            // throw.
            if (activeUserData < 256)
            {
                string b = null;
                b = nextFilter[activeUserData];
                if (b != null)
                {
                    int c = 0;
                    if (this.previousContainer.TryGetValue(b, out c))
                    {
                        a = this.urlEnabled[c];
                    }
                }
            }
            return a;
        }

        /// <summary>
        /// Selects the current font by pointing previousContainer and urlEnabled at the static
        /// tables chosen by the normalized name, then resets the bounding box and encoding record.
        /// If the normalized name matches no branch, the two table fields keep whatever they held
        /// before.
        /// </summary>
        internal void Register(string activeUserData)
        {
            // Drops the first character before normalizing. A null or empty argument therefore
            // throws here.
            activeUserData = WindowSet.PrintToolbox(activeUserData.Substring(1));
            if (activeUserData == AssistantSet.EditComponent(40721))
            {
                this.previousContainer = WindowSet.versionCache;
                this.urlEnabled = WindowSet.colorCollection;
            }
            else if (activeUserData == AssistantSet.EditComponent(40740))
            {
                this.previousContainer = WindowSet.timerDisposed;
                this.urlEnabled = WindowSet.valuesHeader;
            }
            else if (activeUserData == AssistantSet.EditComponent(40769))
            {
                this.previousContainer = WindowSet.categoryList;
                this.urlEnabled = WindowSet.containerSet;
            }
            else if (activeUserData == AssistantSet.EditComponent(40812))
            {
                this.previousContainer = WindowSet.cancelInstance;
                this.urlEnabled = WindowSet.lastUserData;
            }
            else if (activeUserData == AssistantSet.EditComponent(40847))
            {
                this.previousContainer = WindowSet.syncObjectInitialized;
                this.urlEnabled = WindowSet.uriID;
            }
            else if (activeUserData == AssistantSet.EditComponent(40862))
            {
                this.previousContainer = WindowSet.childFilter;
                this.urlEnabled = WindowSet.pathLength;
            }
            else if (activeUserData == AssistantSet.EditComponent(40887))
            {
                this.previousContainer = WindowSet.containerInstance;
                this.urlEnabled = WindowSet.idHeader;
            }
            else if (activeUserData == AssistantSet.EditComponent(40926))
            {
                this.previousContainer = WindowSet.lastLock;
                this.urlEnabled = WindowSet.rootUri;
            }
            else if (activeUserData == AssistantSet.EditComponent(40957))
            {
                this.previousContainer = WindowSet.previousKeywords;
                this.urlEnabled = WindowSet.namesList;
            }
            else if (activeUserData == AssistantSet.EditComponent(40980))
            {
                this.previousContainer = WindowSet.optionsMap;
                this.urlEnabled = WindowSet.logCollection;
            }
            else if (activeUserData == AssistantSet.EditComponent(41001))
            {
                this.previousContainer = WindowSet.captionHeader;
                this.urlEnabled = WindowSet.parentVersion;
            }
            else if (activeUserData == AssistantSet.EditComponent(41034))
            {
                this.previousContainer = WindowSet.timerEnabled;
                this.urlEnabled = WindowSet.previousAddress;
            }
            else if (activeUserData == AssistantSet.EditComponent(40286))
            {
                this.previousContainer = WindowSet.currentFilter;
                this.urlEnabled = WindowSet.timerMap;
                // Only these two fonts also set TestMethod and ProcessRegistry. For every other
                // font those members are left unchanged.
                TestMethod = 4;
                ProcessRegistry = AssistantSet.EditComponent(40286);
            }
            else if (activeUserData == AssistantSet.EditComponent(40299))
            {
                this.previousContainer = WindowSet.uri;
                this.urlEnabled = WindowSet.lastName;
                TestMethod = 4;
                ProcessRegistry = AssistantSet.EditComponent(40299);
            }
            // Every font gets the same unit bounding box and a single encoding record. That record
            // is platform 3 with encoding 1, which is the Windows Unicode cmap pair in OpenType.
            // The record is shared between dataInitialized and parentQuery.
            this.managerInstance = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            this.dataInitialized = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable a = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            a.PlatformID = (ushort)3;
            a.EncodingID = (ushort)1;
            a.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.UnicodeEncoding;
            this.dataInitialized[0] = a;
            this.parentQuery = a;
        }

        /// <summary>
        /// Maps a few Unicode punctuation code points to single-byte codes and returns every other
        /// value unchanged. U+2013 becomes 150, and the four curly quotes U+2018, U+2019, U+201C
        /// and U+201D become 145, 146, 147 and 148 respectively.
        /// </summary>
        internal override int RebuildActivator(int activeUserData)
        {
            const int leftSingleQuote = 0x2018;
            const int rightSingleQuote = 0x2019;
            const int leftDoubleQuote = 0x201C;
            const int rightDoubleQuote = 0x201D;

            if (activeUserData != 0x2013)
            {            
                switch (activeUserData)
                {
                    case leftSingleQuote:
                        activeUserData = 145;
                        break;
                    case rightSingleQuote:
                        activeUserData = 146;
                        break;
                    case leftDoubleQuote:
                        activeUserData = 147;
                        break;
                    case rightDoubleQuote:
                        activeUserData = 148;
                        break;                      

                    default:                        
                        break;
                }
            }
            else
            {
                activeUserData = 150;
            }

            return activeUserData;
        }

        /// <summary>
        /// Performs a linear search of nextFilter for the first slot holding exactly this name. It
        /// returns 0 both for a match in slot 0 and for no match at all, so callers cannot tell
        /// these two cases apart.
        /// </summary>
        internal override int ListActivator(string activeUserData)
        {
            int a = 0;

            for (int b = 0; b < nextFilter.Length; b++)
            {
                if (nextFilter[b] == activeUserData)
                {
                    a = b;
                    break;
                }
            }

            return a;
        }

        /// <summary>
        /// Delegates glyph construction to a new ProcessInfo bound to this instance, passing the
        /// code and the path. The double argument is not forwarded.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition SplitStub(int activeUserData, double generatorHandle, MivaFen.Rendering.Core.ExtensibleGraphicPath filterList)
        {
            ProcessInfo a = new ProcessInfo(this);
            return a.EditComponent(activeUserData, filterList);
        }

        /// <summary>
        /// Builds a width table for a font without changing instance state. The font name is
        /// normalized the same way Register normalizes it, and generatorHandle supplies the glyph
        /// name for each of codes 0 through 255. Each numbered branch pairs an int array with the
        /// same dictionary that the matching Register branch uses.
        /// </summary>
        internal static int[] ToggleEmulator(string activeUserData, string[] generatorHandle)
        {
            // Defaults to the first font's tables. These defaults apply when the normalized name
            // matches no branch.
            int[] a = WindowSet.cancelList;
            int[] b = null;
            System.Collections.Generic.Dictionary<string, int> c = WindowSet.versionCache;
            // As in Register, the first character is removed before normalization. Null or empty
            // input throws here.
            activeUserData = WindowSet.PrintToolbox(activeUserData.Substring(1));
            if (activeUserData == AssistantSet.EditComponent(40721))
            {
                a = WindowSet.cancelList;
                c = WindowSet.versionCache;
            }
            else if (activeUserData == AssistantSet.EditComponent(40740))
            {
                a = WindowSet.windowDisposed;
                c = WindowSet.timerDisposed;
            }
            else if (activeUserData == AssistantSet.EditComponent(40769))
            {
                a = WindowSet.filterCount;
                c = WindowSet.categoryList;
            }
            else if (activeUserData == AssistantSet.EditComponent(40812))
            {
                a = WindowSet.wrapperHeader;
                c = WindowSet.cancelInstance;
            }
            else if (activeUserData == AssistantSet.EditComponent(40847))
            {
                a = WindowSet.logLength;
                c = WindowSet.syncObjectInitialized;
            }
            else if (activeUserData == AssistantSet.EditComponent(40862))
            {
                a = WindowSet.childPropStore;
                c = WindowSet.childFilter;
            }
            else if (activeUserData == AssistantSet.EditComponent(40887))
            {
                a = WindowSet.rootCaption;
                c = WindowSet.containerInstance;
            }
            else if (activeUserData == AssistantSet.EditComponent(40926))
            {
                a = WindowSet.categoryInitialized;
                c = WindowSet.lastLock;
            }
            else if (activeUserData == AssistantSet.EditComponent(40957))
            {
                a = WindowSet.sessionMap;
                c = WindowSet.previousKeywords;
            }
            else if (activeUserData == AssistantSet.EditComponent(40980))
            {
                a = WindowSet.containerList;
                c = WindowSet.optionsMap;
            }
            else if (activeUserData == AssistantSet.EditComponent(41001))
            {
                a = WindowSet.namesCount;
                c = WindowSet.captionHeader;
            }
            else if (activeUserData == AssistantSet.EditComponent(41034))
            {
                a = WindowSet.firstVariable;
                c = WindowSet.timerEnabled;
            }
            else if (activeUserData == AssistantSet.EditComponent(40286))
            {
                a = WindowSet.nodeToken;
                c = WindowSet.currentFilter;
            }
            else if (activeUserData == AssistantSet.EditComponent(40299))
            {
                a = WindowSet.timerID;
                c = WindowSet.uri;
            }

            double d = 0;
            if (a != null)
            {
                // The result holds 256 triples. generatorHandle must therefore have at least 256
                // entries, or the loop throws.
                b = new int[768];
                for (int e = 0; e < 256; e++)
                {
                    // Codes with no name, or with a name absent from the dictionary, get width 0.
                    d = 0;
                    string f = generatorHandle[e];
                    if (f != null)
                    {
                        int g = 0;
                        if (c.TryGetValue(f, out g))
                        {
                            d = a[g];
                        }
                    }

                    // Each triple is stored as (code, code, width). For example, code 65 fills
                    // b[195] and b[196] with 65 and b[197] with the width.
                    b[3 * e] = e;
                    b[(3 * e) + 1] = e;
                    // The cast truncates any fractional part toward zero.
                    b[(3 * e) + 2] = (int)d;
                }
            }

            return b;
        }

        #endregion

        /// <summary>
        /// Reports whether a name belongs to any alias group in previousGenerator. The test runs
        /// after the same substring removal that PrintToolbox applies.
        /// </summary>
        internal static bool ProcessDockingPane(string activeUserData)
        {
            // Only one character is dropped, whatever the length of the prefix string being
            // checked.
            if (activeUserData.StartsWith(AssistantSet.EditComponent(41059)))
            {
                activeUserData = activeUserData.Substring(1);
            }

            // Removes every occurrence of the string, not just the first one.
            activeUserData = activeUserData.Replace(AssistantSet.EditComponent(41062), "");
            for (int a = 0; a < WindowSet.previousGenerator.Length; a++)
            {
                if (System.Array.IndexOf(WindowSet.previousGenerator[a], activeUserData) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Normalizes a font name to the canonical form used by the Register and ToggleEmulator
        /// branches. After removing a substring, it searches each alias group and returns the
        /// group's first entry. Unlike ProcessDockingPane, it does not strip a leading character.
        /// </summary>
        internal static string PrintToolbox(string activeUserData)
        {
            string a = activeUserData;
            activeUserData = activeUserData.Replace(AssistantSet.EditComponent(41062), "");
            bool b = false;
            for (int c = 0; c < WindowSet.previousGenerator.Length; c++)
            {
                if (System.Array.IndexOf(WindowSet.previousGenerator[c], activeUserData) != -1)
                {
                    // The first entry of a group serves as its canonical name, so every alias
                    // within that group resolves to the same string.
                    a = WindowSet.previousGenerator[c][0];
                    b = true;
                    break;
                }
            }

            // Unknown names fall back to the first font's name, which matches the first branch in
            // both Register and ToggleEmulator. The original input is never returned as is.
            if (!b)
            {
                a = AssistantSet.EditComponent(40721);
            }

            return a;
        }
    }
}
