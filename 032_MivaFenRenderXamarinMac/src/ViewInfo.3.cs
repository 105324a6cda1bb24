/*
 * Resolves a font name to a canonical name and then looks up the per-glyph data tables for that
 * name. A name is canonical when it is the first entry of the matching group in idCollection.
 * EnableStore runs that resolution and stores two tables on the instance: nameHeader maps glyph
 * names to indices, and currentSession holds a byte array per index. BatchBuildDockingPane later
 * reads them through the code-to-name array rootLock, so EnableStore must run first. FindCommand
 * is the static counterpart: it builds a flat table of 256 (code, code, value) triples from an int
 * table instead of byte arrays. ResolveAssistant fills the name-to-index dictionary used as the
 * default choice by both paths.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ViewInfo : DeploymentCollection
    {
        /// <summary>
        /// Chooses the table pair for one font name and resets the encoding record to a single
        /// Unicode cmap entry. The name is resolved through EnableMemory, then compared against
        /// fourteen canonical names. Each match assigns a name-to-index dictionary (nameHeader) and
        /// a matching array of byte data (currentSession). If the resolved name matches none of
        /// them, both fields keep whatever they held before, but the encoding record below is still
        /// rebuilt.
        /// </summary>
        internal void EnableStore(string managerMap)
        {
            // Substring(1) always drops the first character without checking what it is. A
            // one-character string therefore resolves from the empty string, an empty string
            // throws ArgumentOutOfRangeException, and a null argument throws
            // NullReferenceException. EnableMemory then returns a canonical group name, or the
            // default name from FindView(42148) when nothing matches.
            managerMap = ViewInfo.EnableMemory(managerMap.Substring(1));

            // Every branch pairs a dictionary with the array built for the same font. The indices
            // stored in the dictionary are positions in that array, so pairing one font's
            // dictionary with another font's array would return the wrong glyph data. FindCommand
            // repeats this same chain with int tables and must be kept in step with it.
            if (managerMap == ActionDictionary.FindView(42148))
            {
                this.nameHeader = ViewInfo.handlerInitialized;
                this.currentSession = ViewInfo.optionsHandle;
            }
            else if (managerMap == ActionDictionary.FindView(42167))
            {
                this.nameHeader = ViewInfo.addressList;
                this.currentSession = ViewInfo.previousFilter;
            }
            else if (managerMap == ActionDictionary.FindView(42196))
            {
                this.nameHeader = ViewInfo.logInitialized;
                this.currentSession = ViewInfo.activeManager;
            }
            else if (managerMap == ActionDictionary.FindView(42239))
            {
                this.nameHeader = ViewInfo.valuesCount;
                this.currentSession = ViewInfo.cancelInstance;
            }
            else if (managerMap == ActionDictionary.FindView(42274))
            {
                this.nameHeader = ViewInfo.pathInitialized;
                this.currentSession = ViewInfo.childFilter;
            }
            else if (managerMap == ActionDictionary.FindView(42289))
            {
                this.nameHeader = ViewInfo.childUrl;
                this.currentSession = ViewInfo.previousNode;
            }
            else if (managerMap == ActionDictionary.FindView(42314))
            {
                this.nameHeader = ViewInfo.optionsCollection;
                this.currentSession = ViewInfo.propStoreList;
            }
            else if (managerMap == ActionDictionary.FindView(42353))
            {
                this.nameHeader = ViewInfo.currentCategory;
                this.currentSession = ViewInfo.rootPropStore;
            }
            else if (managerMap == ActionDictionary.FindView(42384))
            {
                this.nameHeader = ViewInfo.currentFilter;
                this.currentSession = ViewInfo.nodeInitialized;
            }
            else if (managerMap == ActionDictionary.FindView(42407))
            {
                this.nameHeader = ViewInfo.addressLength;
                this.currentSession = ViewInfo.previousCategory;
            }
            else if (managerMap == ActionDictionary.FindView(42428))
            {
                this.nameHeader = ViewInfo.propStoreCount;
                this.currentSession = ViewInfo.variableSet;
            }
            else if (managerMap == ActionDictionary.FindView(42461))
            {
                this.nameHeader = ViewInfo.pathAvailable;
                this.currentSession = ViewInfo.generatorHandle;
            }
            else if (managerMap == ActionDictionary.FindView(41909))
            {
                // These two branches also set ToggleMenuItem to 4 and store the matched name in
                // EnableActivator. The twelve branches above leave both properties unchanged.
                this.nameHeader = ViewInfo.firstPropStore;
                this.currentSession = ViewInfo.userDataCollection;
                this.ToggleMenuItem = 4;
                this.EnableActivator = ActionDictionary.FindView(41909);
            }
            else if (managerMap == ActionDictionary.FindView(41922))
            {
                this.nameHeader = ViewInfo.timerList;
                this.currentSession = ViewInfo.colorHeader;
                this.ToggleMenuItem = 4;
                this.EnableActivator = ActionDictionary.FindView(41922);
            }

            // This assignment, and everything after it, runs whichever branch matched, including
            // when none did.
            this.namesHandle = new BoundingBox(0, 0, 1, 1);

            // A new one-element array replaces any earlier record list, so calling this method
            // twice leaves exactly one record, not two.
            this.windowInstance = new OtfEncodingRecordTable[1];

            OtfEncodingRecordTable cmapEncodingRecord = new OtfEncodingRecordTable();
            // In OpenType cmap terms, platform 3 with encoding 1 is the Windows Unicode (BMP)
            // subtable. The record is paired with the library's Unicode encoding value.
            cmapEncodingRecord.PlatformID = 3;
            cmapEncodingRecord.EncodingID = 1;
            cmapEncodingRecord.Encoding = PdfFontEncoding.Unicode;

            this.windowInstance[0] = cmapEncodingRecord;
            // windowInstance[0] and outputAvailable refer to the same object. A later change to
            // the record through either one is seen through the other.
            this.outputAvailable = cmapEncodingRecord;
        }

        /// <summary>
        /// Converts a character code before lookup. Five typographic punctuation code points become
        /// byte codes in the range 145 to 150, and every other value is returned unchanged. For
        /// example, 8220 returns 147, while 65 returns 65.
        /// </summary>
        internal override int ProcessContext(int managerMap)
        {
            int value;

            switch (managerMap)
            {
                // Only these five code points are remapped. Other characters above 255 pass
                // through unchanged, and BatchBuildDockingPane would then return null for them
                // because it only accepts codes below 256.
                case 8211: // –
                    value = 150;
                    break;
                case 8216: // ‘
                    value = 145;
                    break;
                case 8217: // ’
                    value = 146;
                    break;
                case 8220: // “
                    value = 147;
                    break;
                case 8221: // ”
                    value = 148;
                    break;
                // Negative values, and values already below 256, come back exactly as they were
                // given.
                default:
                    value = managerMap;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Creates a new ImageSet bound to this instance on every call and returns its glyph for
        /// the given code. Nothing is cached here, so repeated calls build repeated ImageSet
        /// objects.
        /// </summary>
        protected override GlyphDefinition FreeConnection(int managerMap, double logCache)
        {
            var styleCallback = new ImageSet(this);
            return styleCallback.FindView(managerMap);
        }

        /// <summary>
        /// Returns the byte data for a single-byte code in three steps: code to glyph name through
        /// rootLock, name to index through nameHeader, index to data through currentSession. It
        /// relies on EnableStore having set nameHeader and currentSession first; if either is still
        /// null, the lookup throws. Returns null when the code is 256 or more, when rootLock has no
        /// name for it, or when the name is not in the dictionary.
        /// </summary>
        internal byte[] BatchBuildDockingPane(int managerMap)
        {
            byte[] data = null;

            // Rejects codes of 256 and above, but not negative ones. A negative code reaches the
            // rootLock index and throws IndexOutOfRangeException.
            if (managerMap < 256)
            {
                string glyphName = null;

                // rootLock is indexed directly by code, so it must hold at least as many entries
                // as the highest code passed in.
                glyphName = rootLock[managerMap];

                if (glyphName != null)
                {
                    int index = 0;

                    // TryGetValue keeps unknown names from throwing. A name that is missing from
                    // the dictionary simply leaves data as null.
                    if (nameHeader.TryGetValue(glyphName, out index))
                    {
                        data = currentSession[index];
                    }
                }
            }

            // A null result covers every miss, so callers cannot tell an out-of-range code from a
            // glyph that has no data.
            return data;
        }

        /// <summary>
        /// Reverse of the rootLock lookup: finds the code whose glyph name equals the argument,
        /// using ordinal string equality.
        /// </summary>
        internal override int SplitSelection(string managerMap)
        {
            int value = 0;

            // A linear scan that stops at the first match. If a name appears at several codes, the
            // lowest code wins; for example, a name stored at both 32 and 160 returns 32.
            for (int i = 0; i < rootLock.Length; i++)
            {
                if (rootLock[i] == managerMap)
                {
                    value = i;
                    break;
                }
            }

            // A name that is not found also returns 0, so callers cannot tell "not present" from
            // "present at code 0". A null argument matches the first null slot in rootLock, if
            // there is one.
            return value;
        }
        /// <summary>
        /// Builds a width-style table for a font name without touching any instance state. The font
        /// name is resolved the same way EnableStore does, then an int table and its name
        /// dictionary are chosen. For every code 0 to 255, the glyph name from logCache is
        /// translated into a table value.
        /// </summary>
        internal static int[] FindCommand(string managerMap, string[] logCache)
        {
            int[] values = null;

            // These defaults are the same pair chosen for FindView(42148). A resolved name outside
            // the fourteen branches therefore falls back to this pair, unlike EnableStore, which
            // leaves its fields unchanged in that case.
            int[] bounds = ViewInfo.cancelCount;
            Dictionary<string, int> boundNames = ViewInfo.handlerInitialized;

            // Same leading-character drop as EnableStore: an empty string throws, and null throws.
            managerMap = ViewInfo.EnableMemory(managerMap.Substring(1));

            // Each int table is indexed by the same positions as the dictionary beside it, in the
            // same way EnableStore pairs dictionaries with byte arrays.
            if (managerMap == ActionDictionary.FindView(42148))
            {
                bounds = ViewInfo.cancelCount;
                boundNames = ViewInfo.handlerInitialized;
            }
            else if (managerMap == ActionDictionary.FindView(42167))
            {
                bounds = ViewInfo.previousUri;
                boundNames = ViewInfo.addressList;
            }
            else if (managerMap == ActionDictionary.FindView(42196))
            {
                bounds = ViewInfo.dataCache;
                boundNames = ViewInfo.logInitialized;
            }
            else if (managerMap == ActionDictionary.FindView(42239))
            {
                bounds = ViewInfo.currentVariable;
                boundNames = ViewInfo.valuesCount;
            }
            else if (managerMap == ActionDictionary.FindView(42274))
            {
                bounds = ViewInfo.uriCache;
                boundNames = ViewInfo.pathInitialized;
            }
            else if (managerMap == ActionDictionary.FindView(42289))
            {
                bounds = ViewInfo.nodeMap;
                boundNames = ViewInfo.childUrl;
            }
            else if (managerMap == ActionDictionary.FindView(42314))
            {
                bounds = ViewInfo.managerEnabled;
                boundNames = ViewInfo.optionsCollection;
            }
            else if (managerMap == ActionDictionary.FindView(42353))
            {
                bounds = ViewInfo.propStoreHandle;
                boundNames = ViewInfo.currentCategory;
            }
            else if (managerMap == ActionDictionary.FindView(42384))
            {
                bounds = ViewInfo.generatorInstance;
                boundNames = ViewInfo.currentFilter;
            }
            else if (managerMap == ActionDictionary.FindView(42407))
            {
                bounds = ViewInfo.parentContainer;
                boundNames = ViewInfo.addressLength;
            }
            else if (managerMap == ActionDictionary.FindView(42428))
            {
                bounds = ViewInfo.previousVersion;
                boundNames = ViewInfo.propStoreCount;
            }
            else if (managerMap == ActionDictionary.FindView(42461))
            {
                bounds = ViewInfo.activeKeywords;
                boundNames = ViewInfo.pathAvailable;
            }
            else if (managerMap == ActionDictionary.FindView(41909))
            {
                bounds = ViewInfo.messageHeader;
                boundNames = ViewInfo.firstPropStore;
            }
            else if (managerMap == ActionDictionary.FindView(41922))
            {
                bounds = ViewInfo.dataList;
                boundNames = ViewInfo.timerList;
            }

            // Held as a double but only ever set from int table entries, then cast back. The cast
            // never rounds a fractional part, because there is none.
            double value = 0;

            // Only a null table field makes the method return null instead of an array.
            if (bounds != null)
            {
                // Three ints per code for all 256 single-byte codes, giving 768 entries.
                values = new int[256 * 3];

                for (int code = 0; code < 256; code++)
                {
                    value = 0;

                    // logCache is read at every index from 0 to 255, so it must have at least 256
                    // entries or this throws IndexOutOfRangeException.
                    string glyphName = logCache[code];

                    if (glyphName != null)
                    {
                        int index = 0;

                        // A code with no name, or a name missing from the dictionary, keeps value
                        // at 0, which is written as a 0 entry rather than skipped.
                        if (boundNames.TryGetValue(glyphName, out index))
                        {
                            value = bounds[index];
                        }
                    }

                    // Each triple repeats the code twice, then the looked-up value. For example,
                    // if code 65 names a glyph at index 34 and bounds[34] is 600, then entries
                    // 195, 196 and 197 become 65, 65 and 600.
                    values[3 * code] = code;
                    values[3 * code + 1] = code;
                    values[3 * code + 2] = (int)value;
                }
            }

            return values;
        }

        /// <summary>
        /// Tells whether a font name belongs to any group in idCollection, after optional cleanup
        /// of the name. It only reports membership and, unlike EnableMemory, does not return the
        /// canonical name.
        /// </summary>
        internal static bool FreeConfig(string managerMap)
        {
            // Unlike EnableStore and FindCommand, the first character is dropped only when the
            // name starts with this prefix. An empty string is therefore accepted here and does
            // not throw.
            if (managerMap.StartsWith(ActionDictionary.FindView(1)))
            {
                managerMap = managerMap.Substring(1);
            }
            // Every occurrence of this substring is removed, not just the first. EnableMemory
            // strips it the same way, so both methods compare the same cleaned form.
            managerMap = managerMap.Replace(ActionDictionary.FindView(30650), "");

            // Each group is searched in full, so a match on any alias in any group, not only the
            // group's first entry, returns true.
            for (int i = 0; i < ViewInfo.idCollection.Length; i++)
            {
                if (Array.IndexOf<string>(ViewInfo.idCollection[i], managerMap) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a font name to the first entry of the idCollection group that contains it. The
        /// search uses the name after every occurrence of FindView(30650) has been removed. Any
        /// name that is not found maps to the default FindView(42148). The result is therefore
        /// always either a group's first entry or that default, never the input itself.
        /// </summary>
        internal static string EnableMemory(string managerMap)
        {
            string glyphName = managerMap;
            // glyphName still holds the uncleaned input here, but every path below overwrites it.
            managerMap = managerMap.Replace(ActionDictionary.FindView(30650), "");

            bool found = false;

            // Groups are checked in array order, so if two groups share an alias, the earlier
            // group's first entry is returned.
            for (int i = 0; i < ViewInfo.idCollection.Length; i++)
            {
                if (Array.IndexOf<string>(ViewInfo.idCollection[i], managerMap) != -1)
                {
                    // A group's entry 0 serves as its canonical name. These canonical names are
                    // what EnableStore and FindCommand compare in their branch chains.
                    glyphName = ViewInfo.idCollection[i][0];
                    found = true;

                    break;
                }
            }

            // The default is the same name that selects handlerInitialized in both branch chains,
            // so unknown fonts use the default tables.
            if (!found)
            {
                glyphName = ActionDictionary.FindView(42148);
            }

            return glyphName;
        }

        /// <summary>
        /// Builds the default name-to-index dictionary, assigning positions 0 through 223 in order.
        /// These positions index the tables paired with handlerInitialized, such as cancelCount in
        /// FindCommand. Entries are written with the indexer, so a key that appears more than once
        /// ends with the last index assigned to it.
        /// </summary>
        private static void ResolveAssistant()
        {
            // A fresh dictionary replaces any previous one, so running this again does not pile up
            // stale entries.
            ViewInfo.handlerInitialized = new Dictionary<string, int>();
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30750)] = 0;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30761)] = 1;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30774)] = 2;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30791)] = 3;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30812)] = 4;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30825)] = 5;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30840)] = 6;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31614)] = 7;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30880)] = 8;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30899)] = 9;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30920)] = 10;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30937)] = 11;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30946)] = 12;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30957)] = 13;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30970)] = 14;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30983)] = 15;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30994)] = 16;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31003)] = 17;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31010)] = 18;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31017)] = 19;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31028)] = 20;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31037)] = 21;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31046)] = 22;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31053)] = 23;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31064)] = 24;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31075)] = 25;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31084)] = 26;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31095)] = 27;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31114)] = 28;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31123)] = 29;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31134)] = 30;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31149)] = 31;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31166)] = 32;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31171)] = 33;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31174)] = 34;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31177)] = 35;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31180)] = 36;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31183)] = 37;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31186)] = 38;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31189)] = 39;
            // Short and long FindView arguments are mixed in this list. Each key is whatever
            // string FindView returns for its number; the number itself plays no other part.
            ViewInfo.handlerInitialized[ActionDictionary.FindView(166)] = 40;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31192)] = 41;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31195)] = 42;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31198)] = 43;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31201)] = 44;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31204)] = 45;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31207)] = 46;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31210)] = 47;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31213)] = 48;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31216)] = 49;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31219)] = 50;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31222)] = 51;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31225)] = 52;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31228)] = 53;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(163)] = 54;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31231)] = 55;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30680)] = 56;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31234)] = 57;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31237)] = 58;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31240)] = 59;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31263)] = 60;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31282)] = 61;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31307)] = 62;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31330)] = 63;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32036)] = 64;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31370)] = 65;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31373)] = 66;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30689)] = 67;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31376)] = 68;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31379)] = 69;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31382)] = 70;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31385)] = 71;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30698)] = 72;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31388)] = 73;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31391)] = 74;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31394)] = 75;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30686)] = 76;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30683)] = 77;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31397)] = 78;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31400)] = 79;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31403)] = 80;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31406)] = 81;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31409)] = 82;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31412)] = 83;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31415)] = 84;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31418)] = 85;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30692)] = 86;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31421)] = 87;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31424)] = 88;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30695)] = 89;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31427)] = 90;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31430)] = 91;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31449)] = 92;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31456)] = 93;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31477)] = 94;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31848)] = 95;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(37822)] = 96;
            // FindView(31848) was already stored at 95 and is stored again at 97, 109, 111, 112,
            // 117 and 125. Each write overwrites the one before, so the key finishes at index 125,
            // and no key finishes at index 95, 97, 109, 111, 112 or 117.
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31848)] = 97;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31861)] = 98;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31569)] = 99;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31890)] = 100;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31971)] = 101;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31768)] = 102;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31781)] = 103;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32058)] = 104;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31988)] = 105;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33082)] = 106;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31689)] = 107;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32290)] = 108;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31848)] = 109;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33195)] = 110;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31848)] = 111;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31848)] = 112;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31351)] = 113;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30859)] = 114;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31637)] = 115;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31915)] = 116;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31848)] = 117;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31755)] = 118;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32223)] = 119;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32079)] = 120;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32443)] = 121;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33547)] = 122;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31716)] = 123;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32368)] = 124;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31848)] = 125;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33660)] = 126;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33176)] = 127;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31498)] = 128;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31519)] = 129;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31528)] = 130;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31597)] = 131;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31562)] = 132;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32548)] = 133;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31582)] = 134;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32133)] = 135;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32724)] = 136;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32241)] = 137;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31662)] = 138;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32417)] = 139;
            // FindView(30957) was first stored at 13. This write moves it to 140, so index 13 no
            // longer has a name that looks it up.
            ViewInfo.handlerInitialized[ActionDictionary.FindView(30957)] = 140;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32641)] = 141;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32090)] = 142;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32567)] = 143;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32484)] = 144;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32618)] = 145;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32697)] = 146;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32047)] = 147;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32438)] = 148;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31829)] = 149;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31800)] = 150;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32159)] = 151;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32394)] = 152;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32295)] = 153;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(31942)] = 154;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32514)] = 155;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32469)] = 156;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32591)] = 157;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32011)] = 158;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32798)] = 159;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32743)] = 160;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32756)] = 161;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32822)] = 162;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32779)] = 163;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32811)] = 164;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32236)] = 165;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32835)] = 166;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32907)] = 167;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32852)] = 168;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32865)] = 169;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32888)] = 170;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32975)] = 171;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32920)] = 172;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32933)] = 173;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32956)] = 174;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32462)] = 175;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32988)] = 176;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33056)] = 177;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33001)] = 178;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33014)] = 179;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33069)] = 180;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33037)] = 181;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32680)] = 182;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32277)] = 183;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33150)] = 184;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33095)] = 185;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33108)] = 186;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33131)] = 187;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33163)] = 188;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32503)] = 189;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32373)] = 190;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33263)] = 191;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33208)] = 192;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33221)] = 193;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33287)] = 194;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33244)] = 195;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33276)] = 196;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32320)] = 197;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33300)] = 198;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33372)] = 199;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33317)] = 200;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33330)] = 201;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33353)] = 202;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33440)] = 203;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33385)] = 204;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33398)] = 205;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33421)] = 206;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32673)] = 207;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33453)] = 208;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33521)] = 209;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33466)] = 210;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33479)] = 211;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33534)] = 212;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33502)] = 213;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32535)] = 214;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32355)] = 215;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33615)] = 216;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33560)] = 217;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33573)] = 218;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33596)] = 219;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33628)] = 220;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32580)] = 221;
            ViewInfo.handlerInitialized[ActionDictionary.FindView(33641)] = 222;
            // 223 is the highest index written here. Any table paired with this dictionary must
            // therefore hold at least 224 entries.
            ViewInfo.handlerInitialized[ActionDictionary.FindView(32662)] = 223;
        }
    }
}
