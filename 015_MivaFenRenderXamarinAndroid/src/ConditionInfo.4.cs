/*
 * Selects per-font lookup tables for a fixed list of font names and answers metric, code and
 * outline queries against them. A requested name is normalized by DeployBookmark, which removes
 * one substring and maps any member of a cancelSet group to that group's first entry. The result
 * is compared with a chain of fixed names to pick a name-to-index dictionary and the array those
 * indexes point into. ToggleBookmark stores the chosen pair in lastFilter and lastColor for
 * AddDomain to use, while the static ToggleSelection builds a 768-entry triple table from the same
 * dictionaries. The static tables, such as colorID filled by CloneActivity and the 256-slot
 * nextColor, are shared by every call and must be filled before these methods read them.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
namespace MivaFen.Render.Xamarin.Android
{
    partial class ConditionInfo : ToolboxLoader
    {
        /// <summary>
        /// Configures this instance for one font by picking lastFilter, which maps names to
        /// indexes, and lastColor, which those indexes point into, then resets the bounding box and
        /// encoding record. The first character of the argument is always dropped before
        /// normalization, so a null or empty argument throws from Substring before any lookup.
        /// </summary>
        internal void ToggleBookmark(string keywordsInitialized)
        {
            // DeployBookmark only ever returns a cancelSet group's first entry or the
            // EditServer(42092) default, so the comparisons below only ever see normalized names.
            keywordsInitialized = DeployBookmark(keywordsInitialized.Substring(1));
            // Each branch pairs one dictionary with the array it indexes, and the two must stay
            // matched, because AddDomain uses an index from lastFilter directly as a position in
            // lastColor. If no branch matches, lastFilter and lastColor keep whatever they held
            // before. ToggleSelection behaves differently here and falls back to its first pair.
            if ((keywordsInitialized == ViewEditor.EditServer(42092)))
            {
                // lastFilter receives the shared static dictionary itself, so every instance set
                // to this font reads the same object.
                this.lastFilter = ConditionInfo.colorID;
                this.lastColor = ConditionInfo.lastAddress;
            }
            else
            {
                if ((keywordsInitialized == ViewEditor.EditServer(42111)))
                {
                    this.lastFilter = ConditionInfo.keywordsAvailable;
                    this.lastColor = ConditionInfo.uriList;
                }
                else
                {
                    if ((keywordsInitialized == ViewEditor.EditServer(42140)))
                    {
                        this.lastFilter = ConditionInfo.lastSession;
                        this.lastColor = ConditionInfo.lastLock;
                    }
                    else
                    {
                        if ((keywordsInitialized == ViewEditor.EditServer(42183)))
                        {
                            this.lastFilter = ConditionInfo.logInstance;
                            this.lastColor = ConditionInfo.idSet;
                        }
                        else
                        {
                            if ((keywordsInitialized == ViewEditor.EditServer(42218)))
                            {
                                this.lastFilter = ConditionInfo.wrapperSet;
                                this.lastColor = ConditionInfo.generatorID;
                            }
                            else
                            {
                                if ((keywordsInitialized == ViewEditor.EditServer(42233)))
                                {
                                    this.lastFilter = ConditionInfo.childUserData;
                                    this.lastColor = ConditionInfo.lastTimer;
                                }
                                else
                                {
                                    if ((keywordsInitialized == ViewEditor.EditServer(42258)))
                                    {
                                        this.lastFilter = ConditionInfo.versionHeader;
                                        this.lastColor = ConditionInfo.keywordsDisposed;
                                    }
                                    else
                                    {
                                        if ((keywordsInitialized == ViewEditor.EditServer(42297)))
                                        {
                                            this.lastFilter = ConditionInfo.rootNode;
                                            this.lastColor = ConditionInfo.lastHandler;
                                        }
                                        else
                                        {
                                            if ((keywordsInitialized == ViewEditor.EditServer(42328)))
                                            {
                                                this.lastFilter = ConditionInfo.managerInstance;
                                                this.lastColor = ConditionInfo.variableHandle;
                                            }
                                            else
                                            {
                                                if ((keywordsInitialized == ViewEditor.EditServer(42351)))
                                                {
                                                    this.lastFilter = ConditionInfo.windowToken;
                                                    this.lastColor = ConditionInfo.captionCount;
                                                }
                                                else
                                                {
                                                    if ((keywordsInitialized == ViewEditor.EditServer(42372)))
                                                    {
                                                        this.lastFilter = ConditionInfo.categoryInitialized;
                                                        this.lastColor = ConditionInfo.idToken;
                                                    }
                                                    else
                                                    {
                                                        if ((keywordsInitialized == ViewEditor.EditServer(42405)))
                                                        {
                                                            this.lastFilter = ConditionInfo.idCount;
                                                            this.lastColor = ConditionInfo.firstSession;
                                                        }
                                                        else
                                                        {
                                                            // Only this branch and the next also set CopyTeltanex
                                                            // and UnregisterDrive. For all other fonts those two
                                                            // fields keep whatever value they already had.
                                                            if ((keywordsInitialized == ViewEditor.EditServer(41853)))
                                                            {
                                                                this.lastFilter = ConditionInfo.userDataLength;
                                                                this.lastColor = ConditionInfo.previousPropStore;
                                                                this.CopyTeltanex = 4;
                                                                // UnregisterDrive receives the very string that
                                                                // matched this branch, so at this point it equals
                                                                // the normalized keywordsInitialized.
                                                                this.UnregisterDrive = ViewEditor.EditServer(41853);
                                                            }
                                                            else
                                                            {
                                                                if ((keywordsInitialized == ViewEditor.EditServer(41866)))
                                                                {
                                                                    this.lastFilter = ConditionInfo.currentNode;
                                                                    this.lastColor = ConditionInfo.previousVariable;
                                                                    this.CopyTeltanex = 4;
                                                                    this.UnregisterDrive = ViewEditor.EditServer(41866);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Runs after the chain whatever its outcome, so every call resets the bounding box to
            // span 0 to 1 on both axes and replaces the encoding record, even when no font name
            // matched.
            this.propStoreCollection = new BoundingBox(0, 0, 1, 1);
            // colorHandle is rebuilt with exactly one encoding record, and the same record is also
            // assigned to currentCaption below.
            this.colorHandle = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode BMP. The
            // Encoding property is set separately to WinAnsiEncoding.
            encodingRecord.PlatformID = ((ushort)(3));
            encodingRecord.EncodingID = ((ushort)(1));
            encodingRecord.Encoding = PdfFontEncoding.WinAnsiEncoding;
            this.colorHandle[0] = encodingRecord;
            this.currentCaption = encodingRecord;
        }

        /// <summary>
        /// Remaps five specific input codes to values below 256 and returns every other value
        /// unchanged. For example, 8216 becomes 145 and 8220 becomes 147, while 65 passes through
        /// as 65. No range check is applied, so any other value above 255 comes back still above
        /// 255, and AddDomain returns null for such a code.
        /// </summary>
        internal override int UncheckCondition(int keywordsInitialized)
        {
            switch (keywordsInitialized)
            {
                // 8211 maps to 150, which is above the 145 to 148 produced for the four codes that
                // follow, so the results do not keep the order of the inputs.
                case 8211:
                    {
                        keywordsInitialized = 150;
                    }
                    break;
                case 8216:
                    {
                        keywordsInitialized = 145;
                    }
                    break;
                case 8217:
                    {
                        keywordsInitialized = 146;
                    }
                    break;
                case 8220:
                    {
                        keywordsInitialized = 147;
                    }
                    break;
                case 8221:
                    {
                        keywordsInitialized = 148;
                    }
                    break;
            }
            return keywordsInitialized;
        }

        /// <summary>
        /// Creates a new SolutionToken bound to this instance on every call and returns the outline
        /// it produces for the given code. Nothing is cached here, so repeated requests for the
        /// same code build a new converter each time.
        /// </summary>
        protected override GlyphDefinition SortConnection(int keywordsInitialized, double firstHandler)
        {
            SolutionToken converter = new SolutionToken(this);
            GlyphDefinition outlineGlyph = converter.EditServer(keywordsInitialized);
            return outlineGlyph;
        }

        /// <summary>
        /// Returns the metrics bytes for a single-byte code through three lookups: nextColor turns
        /// the code into a name, lastFilter turns the name into an index, and lastColor supplies
        /// the entry. It returns null when the code is 256 or above, when nextColor holds null for
        /// it, or when lastFilter lacks that name. ToggleBookmark must therefore have set
        /// lastFilter and lastColor first.
        /// </summary>
        internal byte[] AddDomain(int keywordsInitialized)
        {
            byte[] metrics = null;
            // Only the upper bound is tested, and nextColor is then indexed directly, so it needs
            // at least 256 slots for codes up to 255.
            if ((keywordsInitialized < 256))
            {
                string glyphName = null;
                glyphName = nextColor[keywordsInitialized];
                if ((glyphName != null))
                {
                    int glyphId = 0;
                    // Worked example: if nextColor[65] holds a name that lastFilter maps to 34,
                    // the result is lastColor[34].
                    if (this.lastFilter.TryGetValue(glyphName, out glyphId))
                    {
                        metrics = this.lastColor[glyphId];
                    }
                }
            }
            // metrics stays null unless all three lookups succeed.
            return metrics;
        }

        /// <summary>
        /// Searches nextColor in order for an exact match and returns the first matching position.
        /// A missing name also yields 0, so a result of 0 does not distinguish a match at position
        /// 0 from no match. A null argument matches the first null slot.
        /// </summary>
        internal override int SaveTemplate(string keywordsInitialized)
        {
            int keywordsAvailable = 0;
            for (int i = 0; (i < nextColor.Length); i++)
            {
                if ((nextColor[i] == keywordsInitialized))
                {
                    keywordsAvailable = i;
                    break;
                }
            }
            return keywordsAvailable;
        }

        /// <summary>
        /// Builds a 768-entry table of 256 triples (code, code, value) for the named font, taking
        /// the name of each code from the second argument. Like ToggleBookmark it always drops the
        /// first character before DeployBookmark, so null or empty input throws. When no name in
        /// the chain matches, it keeps the defaults firstFont and colorID. It returns null only
        /// when the selected int array is null.
        /// </summary>
        internal static int[] ToggleSelection(string keywordsInitialized, string[] firstHandler)
        {
            // The defaults are set before the chain, so an unmatched normalized name uses the same
            // pair as the EditServer(42092) branch.
            int[] firstSelection = ConditionInfo.firstFont;
            int[] decoding = null;
            // colorID is read at call time, so it must already be filled, for example by
            // CloneActivity. If it is null and the default pair is used, TryGetValue below can
            // throw.
            System.Collections.Generic.Dictionary<string, int> keywordsSet = ConditionInfo.colorID;
            keywordsInitialized = ConditionInfo.DeployBookmark(keywordsInitialized.Substring(1));
            // This chain tests the same names as ToggleBookmark but pairs each dictionary with a
            // different static int array. Each dictionary's indexes must be valid positions in the
            // array chosen beside it.
            if ((keywordsInitialized == ViewEditor.EditServer(42092)))
            {
                firstSelection = ConditionInfo.firstFont;
                keywordsSet = ConditionInfo.colorID;
            }
            else
            {
                if ((keywordsInitialized == ViewEditor.EditServer(42111)))
                {
                    firstSelection = ConditionInfo.pathCache;
                    keywordsSet = ConditionInfo.keywordsAvailable;
                }
                else
                {
                    if ((keywordsInitialized == ViewEditor.EditServer(42140)))
                    {
                        firstSelection = ConditionInfo.wrapperLength;
                        keywordsSet = ConditionInfo.lastSession;
                    }
                    else
                    {
                        if ((keywordsInitialized == ViewEditor.EditServer(42183)))
                        {
                            firstSelection = ConditionInfo.activeMessage;
                            keywordsSet = ConditionInfo.logInstance;
                        }
                        else
                        {
                            if ((keywordsInitialized == ViewEditor.EditServer(42218)))
                            {
                                firstSelection = ConditionInfo.syncObjectCache;
                                keywordsSet = ConditionInfo.wrapperSet;
                            }
                            else
                            {
                                if ((keywordsInitialized == ViewEditor.EditServer(42233)))
                                {
                                    firstSelection = ConditionInfo.nameHeader;
                                    keywordsSet = ConditionInfo.childUserData;
                                }
                                else
                                {
                                    if ((keywordsInitialized == ViewEditor.EditServer(42258)))
                                    {
                                        firstSelection = ConditionInfo.idDisposed;
                                        keywordsSet = ConditionInfo.versionHeader;
                                    }
                                    else
                                    {
                                        if ((keywordsInitialized == ViewEditor.EditServer(42297)))
                                        {
                                            firstSelection = ConditionInfo.managerID;
                                            keywordsSet = ConditionInfo.rootNode;
                                        }
                                        else
                                        {
                                            if ((keywordsInitialized == ViewEditor.EditServer(42328)))
                                            {
                                                firstSelection = ConditionInfo.logSet;
                                                keywordsSet = ConditionInfo.managerInstance;
                                            }
                                            else
                                            {
                                                if ((keywordsInitialized == ViewEditor.EditServer(42351)))
                                                {
                                                    firstSelection = ConditionInfo.handlerCount;
                                                    keywordsSet = ConditionInfo.windowToken;
                                                }
                                                else
                                                {
                                                    if ((keywordsInitialized == ViewEditor.EditServer(42372)))
                                                    {
                                                        firstSelection = ConditionInfo.filterInitialized;
                                                        keywordsSet = ConditionInfo.categoryInitialized;
                                                    }
                                                    else
                                                    {
                                                        if ((keywordsInitialized == ViewEditor.EditServer(42405)))
                                                        {
                                                            firstSelection = ConditionInfo.wrapperCount;
                                                            keywordsSet = ConditionInfo.idCount;
                                                        }
                                                        else
                                                        {
                                                            if ((keywordsInitialized == ViewEditor.EditServer(41853)))
                                                            {
                                                                firstSelection = ConditionInfo.captionInitialized;
                                                                keywordsSet = ConditionInfo.userDataLength;
                                                            }
                                                            else
                                                            {
                                                                if ((keywordsInitialized == ViewEditor.EditServer(41866)))
                                                                {
                                                                    firstSelection = ConditionInfo.namesSet;
                                                                    keywordsSet = ConditionInfo.currentNode;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // handler is a double but only ever holds an int taken from firstSelection, and it is
            // cast back to int when stored, so no rounding occurs.
            double handler = 0;
            if ((firstSelection != null))
            {
                // Three slots per code, so 256 codes times 3 gives 768.
                decoding = new int[768];
                // firstHandler must hold at least 256 entries; a shorter array throws
                // IndexOutOfRangeException at the first missing slot.
                for (int i = 0; (i < 256); i++)
                {
                    // Reset for each code so that a null name, or one missing from keywordsSet,
                    // yields 0 instead of the previous code's value.
                    handler = 0;
                    // The name for code i comes from the caller's array, not from nextColor, so
                    // the same font can be mapped through any code-to-name table.
                    string nextName = firstHandler[i];
                    if ((nextName != null))
                    {
                        int nextId = 0;
                        // An id from keywordsSet is used directly as a position in firstSelection,
                        // so both must come from the same branch above.
                        if (keywordsSet.TryGetValue(nextName, out nextId))
                        {
                            handler = firstSelection[nextId];
                        }
                    }
                    // Worked example: for i = 65, entries 195 and 196 both hold 65, and entry 197
                    // holds the looked-up value, or 0 when none was found.
                    decoding[(3 * i)] = i;
                    decoding[((3 * i) + 1)] = i;
                    decoding[((3 * i) + 2)] = ((int)(handler));
                }
            }
            // Null when the selected array was null, so callers must test the result before
            // indexing it.
            return decoding;
        }

        /// <summary>
        /// Reports whether the name appears in any cancelSet group after dropping one leading
        /// EditServer(1) prefix and removing every EditServer(30594) substring. Unlike
        /// ToggleBookmark, the prefix is removed only when present. The match must be exact and
        /// case-sensitive, since Array.IndexOf uses default string equality.
        /// </summary>
        internal static bool ChangeAssistant(string keywordsInitialized)
        {
            if (keywordsInitialized.StartsWith(ViewEditor.EditServer(1)))
            {
                keywordsInitialized = keywordsInitialized.Substring(1);
            }
            // Replace removes all occurrences, not just the first, so a name containing the
            // substring twice loses both.
            keywordsInitialized = keywordsInitialized.Replace(ViewEditor.EditServer(30594), "");
            // Only membership is tested and the matching group is not reported; the group's first
            // entry is obtained through DeployBookmark instead.
            for (int i = 0; (i < ConditionInfo.cancelSet.Length); i++)
            {
                // IndexOf returns -1 when the name is absent. Any other value, including 0 for a
                // group's first entry, counts as a match.
                if ((Array.IndexOf<string>(ConditionInfo.cancelSet[i], keywordsInitialized) != -1))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Normalizes a font name: after removing every EditServer(30594) substring it looks for
        /// the result in each cancelSet group and returns that group's first entry. When no group
        /// contains it, the default EditServer(42092) is returned, so the caller's string is never
        /// returned unchanged. As a result, ToggleBookmark and ToggleSelection both treat an
        /// unknown name like the EditServer(42092) font.
        /// </summary>
        internal static string DeployBookmark(string keywordsInitialized)
        {
            string outputEntry = keywordsInitialized;
            // No leading prefix is stripped here. ToggleBookmark and ToggleSelection drop the
            // first character themselves before calling.
            keywordsInitialized = keywordsInitialized.Replace(ViewEditor.EditServer(30594), "");
            bool found = false;
            // Groups are searched in array order and the loop stops at the first hit, so a name
            // listed in two groups resolves to the earlier group's first entry.
            for (int i = 0; (i < ConditionInfo.cancelSet.Length); i++)
            {
                if ((Array.IndexOf<string>(ConditionInfo.cancelSet[i], keywordsInitialized) != -1))
                {
                    // Returning the group's first entry makes every member of one group normalize
                    // to the same string.
                    outputEntry = ConditionInfo.cancelSet[i][0];
                    found = true;
                    break;
                }
            }
            if ((found == false))
            {
                outputEntry = ViewEditor.EditServer(42092);
            }
            return outputEntry;
        }

        /// <summary>
        /// Replaces colorID with a new dictionary that maps names returned by EditServer to indexes
        /// 0 through 223, in the order listed. Because the dictionary is built fresh, any reference
        /// already taken from colorID, such as a lastFilter set earlier by ToggleBookmark, keeps
        /// pointing at the old instance.
        /// </summary>
        private static void CloneActivity()
        {
            ConditionInfo.colorID = new System.Collections.Generic.Dictionary<string, int>();
            // Each value is the position into the array paired with colorID, firstFont in
            // ToggleSelection and lastAddress in ToggleBookmark. It is set only by listing order
            // and is not derived from the key.
            ConditionInfo.colorID[ViewEditor.EditServer(30673)] = 0;
            ConditionInfo.colorID[ViewEditor.EditServer(30684)] = 1;
            ConditionInfo.colorID[ViewEditor.EditServer(30697)] = 2;
            ConditionInfo.colorID[ViewEditor.EditServer(30714)] = 3;
            ConditionInfo.colorID[ViewEditor.EditServer(30735)] = 4;
            ConditionInfo.colorID[ViewEditor.EditServer(30748)] = 5;
            ConditionInfo.colorID[ViewEditor.EditServer(30763)] = 6;
            ConditionInfo.colorID[ViewEditor.EditServer(31558)] = 7;
            ConditionInfo.colorID[ViewEditor.EditServer(30803)] = 8;
            ConditionInfo.colorID[ViewEditor.EditServer(30822)] = 9;
            ConditionInfo.colorID[ViewEditor.EditServer(30843)] = 10;
            ConditionInfo.colorID[ViewEditor.EditServer(30860)] = 11;
            ConditionInfo.colorID[ViewEditor.EditServer(30869)] = 12;
            ConditionInfo.colorID[ViewEditor.EditServer(30880)] = 13;
            ConditionInfo.colorID[ViewEditor.EditServer(30893)] = 14;
            ConditionInfo.colorID[ViewEditor.EditServer(30906)] = 15;
            ConditionInfo.colorID[ViewEditor.EditServer(30917)] = 16;
            ConditionInfo.colorID[ViewEditor.EditServer(30926)] = 17;
            ConditionInfo.colorID[ViewEditor.EditServer(30933)] = 18;
            ConditionInfo.colorID[ViewEditor.EditServer(30940)] = 19;
            ConditionInfo.colorID[ViewEditor.EditServer(30951)] = 20;
            ConditionInfo.colorID[ViewEditor.EditServer(30960)] = 21;
            ConditionInfo.colorID[ViewEditor.EditServer(30969)] = 22;
            ConditionInfo.colorID[ViewEditor.EditServer(30976)] = 23;
            ConditionInfo.colorID[ViewEditor.EditServer(30987)] = 24;
            ConditionInfo.colorID[ViewEditor.EditServer(30998)] = 25;
            ConditionInfo.colorID[ViewEditor.EditServer(31007)] = 26;
            ConditionInfo.colorID[ViewEditor.EditServer(31018)] = 27;
            ConditionInfo.colorID[ViewEditor.EditServer(31037)] = 28;
            ConditionInfo.colorID[ViewEditor.EditServer(31046)] = 29;
            ConditionInfo.colorID[ViewEditor.EditServer(31057)] = 30;
            ConditionInfo.colorID[ViewEditor.EditServer(31072)] = 31;
            ConditionInfo.colorID[ViewEditor.EditServer(31089)] = 32;
            ConditionInfo.colorID[ViewEditor.EditServer(31094)] = 33;
            ConditionInfo.colorID[ViewEditor.EditServer(31097)] = 34;
            ConditionInfo.colorID[ViewEditor.EditServer(31100)] = 35;
            ConditionInfo.colorID[ViewEditor.EditServer(31103)] = 36;
            ConditionInfo.colorID[ViewEditor.EditServer(31106)] = 37;
            ConditionInfo.colorID[ViewEditor.EditServer(31109)] = 38;
            ConditionInfo.colorID[ViewEditor.EditServer(31112)] = 39;
            ConditionInfo.colorID[ViewEditor.EditServer(166)] = 40;
            ConditionInfo.colorID[ViewEditor.EditServer(31115)] = 41;
            ConditionInfo.colorID[ViewEditor.EditServer(31118)] = 42;
            ConditionInfo.colorID[ViewEditor.EditServer(31121)] = 43;
            ConditionInfo.colorID[ViewEditor.EditServer(31124)] = 44;
            ConditionInfo.colorID[ViewEditor.EditServer(31127)] = 45;
            ConditionInfo.colorID[ViewEditor.EditServer(31130)] = 46;
            ConditionInfo.colorID[ViewEditor.EditServer(31133)] = 47;
            ConditionInfo.colorID[ViewEditor.EditServer(31136)] = 48;
            ConditionInfo.colorID[ViewEditor.EditServer(31139)] = 49;
            ConditionInfo.colorID[ViewEditor.EditServer(31142)] = 50;
            ConditionInfo.colorID[ViewEditor.EditServer(31145)] = 51;
            ConditionInfo.colorID[ViewEditor.EditServer(31148)] = 52;
            ConditionInfo.colorID[ViewEditor.EditServer(31151)] = 53;
            ConditionInfo.colorID[ViewEditor.EditServer(163)] = 54;
            ConditionInfo.colorID[ViewEditor.EditServer(31154)] = 55;
            ConditionInfo.colorID[ViewEditor.EditServer(31157)] = 56;
            ConditionInfo.colorID[ViewEditor.EditServer(31160)] = 57;
            ConditionInfo.colorID[ViewEditor.EditServer(31163)] = 58;
            ConditionInfo.colorID[ViewEditor.EditServer(31166)] = 59;
            ConditionInfo.colorID[ViewEditor.EditServer(31189)] = 60;
            ConditionInfo.colorID[ViewEditor.EditServer(31208)] = 61;
            ConditionInfo.colorID[ViewEditor.EditServer(31233)] = 62;
            ConditionInfo.colorID[ViewEditor.EditServer(31256)] = 63;
            ConditionInfo.colorID[ViewEditor.EditServer(31980)] = 64;
            ConditionInfo.colorID[ViewEditor.EditServer(31296)] = 65;
            ConditionInfo.colorID[ViewEditor.EditServer(31299)] = 66;
            ConditionInfo.colorID[ViewEditor.EditServer(31302)] = 67;
            ConditionInfo.colorID[ViewEditor.EditServer(31305)] = 68;
            ConditionInfo.colorID[ViewEditor.EditServer(31308)] = 69;
            ConditionInfo.colorID[ViewEditor.EditServer(31311)] = 70;
            ConditionInfo.colorID[ViewEditor.EditServer(31314)] = 71;
            ConditionInfo.colorID[ViewEditor.EditServer(31317)] = 72;
            ConditionInfo.colorID[ViewEditor.EditServer(31320)] = 73;
            ConditionInfo.colorID[ViewEditor.EditServer(31323)] = 74;
            ConditionInfo.colorID[ViewEditor.EditServer(31326)] = 75;
            ConditionInfo.colorID[ViewEditor.EditServer(31329)] = 76;
            ConditionInfo.colorID[ViewEditor.EditServer(31332)] = 77;
            ConditionInfo.colorID[ViewEditor.EditServer(31335)] = 78;
            ConditionInfo.colorID[ViewEditor.EditServer(31338)] = 79;
            ConditionInfo.colorID[ViewEditor.EditServer(31341)] = 80;
            ConditionInfo.colorID[ViewEditor.EditServer(31344)] = 81;
            ConditionInfo.colorID[ViewEditor.EditServer(31347)] = 82;
            ConditionInfo.colorID[ViewEditor.EditServer(31350)] = 83;
            ConditionInfo.colorID[ViewEditor.EditServer(31353)] = 84;
            ConditionInfo.colorID[ViewEditor.EditServer(31356)] = 85;
            ConditionInfo.colorID[ViewEditor.EditServer(31359)] = 86;
            ConditionInfo.colorID[ViewEditor.EditServer(31362)] = 87;
            ConditionInfo.colorID[ViewEditor.EditServer(31365)] = 88;
            ConditionInfo.colorID[ViewEditor.EditServer(31368)] = 89;
            ConditionInfo.colorID[ViewEditor.EditServer(31371)] = 90;
            ConditionInfo.colorID[ViewEditor.EditServer(31374)] = 91;
            ConditionInfo.colorID[ViewEditor.EditServer(31393)] = 92;
            ConditionInfo.colorID[ViewEditor.EditServer(31400)] = 93;
            ConditionInfo.colorID[ViewEditor.EditServer(31421)] = 94;
            // The key from EditServer(31792) is also assigned for indexes 97, 109, 111, 112, 117
            // and 125. The indexer overwrites on each repeat, so after this method that name maps
            // to 125.
            ConditionInfo.colorID[ViewEditor.EditServer(31792)] = 95;
            ConditionInfo.colorID[ViewEditor.EditServer(37766)] = 96;
            ConditionInfo.colorID[ViewEditor.EditServer(31792)] = 97;
            ConditionInfo.colorID[ViewEditor.EditServer(31805)] = 98;
            ConditionInfo.colorID[ViewEditor.EditServer(31513)] = 99;
            ConditionInfo.colorID[ViewEditor.EditServer(31834)] = 100;
            ConditionInfo.colorID[ViewEditor.EditServer(31915)] = 101;
            ConditionInfo.colorID[ViewEditor.EditServer(31712)] = 102;
            ConditionInfo.colorID[ViewEditor.EditServer(31725)] = 103;
            ConditionInfo.colorID[ViewEditor.EditServer(32002)] = 104;
            ConditionInfo.colorID[ViewEditor.EditServer(31932)] = 105;
            ConditionInfo.colorID[ViewEditor.EditServer(33026)] = 106;
            ConditionInfo.colorID[ViewEditor.EditServer(31633)] = 107;
            ConditionInfo.colorID[ViewEditor.EditServer(32234)] = 108;
            ConditionInfo.colorID[ViewEditor.EditServer(31792)] = 109;
            ConditionInfo.colorID[ViewEditor.EditServer(33139)] = 110;
            ConditionInfo.colorID[ViewEditor.EditServer(31792)] = 111;
            ConditionInfo.colorID[ViewEditor.EditServer(31792)] = 112;
            ConditionInfo.colorID[ViewEditor.EditServer(31277)] = 113;
            ConditionInfo.colorID[ViewEditor.EditServer(30782)] = 114;
            ConditionInfo.colorID[ViewEditor.EditServer(31581)] = 115;
            ConditionInfo.colorID[ViewEditor.EditServer(31859)] = 116;
            ConditionInfo.colorID[ViewEditor.EditServer(31792)] = 117;
            ConditionInfo.colorID[ViewEditor.EditServer(31699)] = 118;
            ConditionInfo.colorID[ViewEditor.EditServer(32167)] = 119;
            ConditionInfo.colorID[ViewEditor.EditServer(32023)] = 120;
            ConditionInfo.colorID[ViewEditor.EditServer(32387)] = 121;
            ConditionInfo.colorID[ViewEditor.EditServer(33491)] = 122;
            ConditionInfo.colorID[ViewEditor.EditServer(31660)] = 123;
            ConditionInfo.colorID[ViewEditor.EditServer(32312)] = 124;
            ConditionInfo.colorID[ViewEditor.EditServer(31792)] = 125;
            ConditionInfo.colorID[ViewEditor.EditServer(33604)] = 126;
            ConditionInfo.colorID[ViewEditor.EditServer(33120)] = 127;
            ConditionInfo.colorID[ViewEditor.EditServer(31442)] = 128;
            ConditionInfo.colorID[ViewEditor.EditServer(31463)] = 129;
            ConditionInfo.colorID[ViewEditor.EditServer(31472)] = 130;
            ConditionInfo.colorID[ViewEditor.EditServer(31541)] = 131;
            ConditionInfo.colorID[ViewEditor.EditServer(31506)] = 132;
            ConditionInfo.colorID[ViewEditor.EditServer(32492)] = 133;
            ConditionInfo.colorID[ViewEditor.EditServer(31526)] = 134;
            ConditionInfo.colorID[ViewEditor.EditServer(32077)] = 135;
            ConditionInfo.colorID[ViewEditor.EditServer(32668)] = 136;
            ConditionInfo.colorID[ViewEditor.EditServer(32185)] = 137;
            ConditionInfo.colorID[ViewEditor.EditServer(31606)] = 138;
            ConditionInfo.colorID[ViewEditor.EditServer(32361)] = 139;
            // The key from EditServer(30880) was first given 13; this assignment overwrites it, so
            // that name resolves to 140.
            ConditionInfo.colorID[ViewEditor.EditServer(30880)] = 140;
            ConditionInfo.colorID[ViewEditor.EditServer(32585)] = 141;
            ConditionInfo.colorID[ViewEditor.EditServer(32034)] = 142;
            ConditionInfo.colorID[ViewEditor.EditServer(32511)] = 143;
            ConditionInfo.colorID[ViewEditor.EditServer(32428)] = 144;
            ConditionInfo.colorID[ViewEditor.EditServer(32562)] = 145;
            ConditionInfo.colorID[ViewEditor.EditServer(32641)] = 146;
            ConditionInfo.colorID[ViewEditor.EditServer(31991)] = 147;
            ConditionInfo.colorID[ViewEditor.EditServer(32382)] = 148;
            ConditionInfo.colorID[ViewEditor.EditServer(31773)] = 149;
            ConditionInfo.colorID[ViewEditor.EditServer(31744)] = 150;
            ConditionInfo.colorID[ViewEditor.EditServer(32103)] = 151;
            ConditionInfo.colorID[ViewEditor.EditServer(32338)] = 152;
            ConditionInfo.colorID[ViewEditor.EditServer(32239)] = 153;
            ConditionInfo.colorID[ViewEditor.EditServer(31886)] = 154;
            ConditionInfo.colorID[ViewEditor.EditServer(32458)] = 155;
            ConditionInfo.colorID[ViewEditor.EditServer(32413)] = 156;
            ConditionInfo.colorID[ViewEditor.EditServer(32535)] = 157;
            ConditionInfo.colorID[ViewEditor.EditServer(31955)] = 158;
            ConditionInfo.colorID[ViewEditor.EditServer(32742)] = 159;
            ConditionInfo.colorID[ViewEditor.EditServer(32687)] = 160;
            ConditionInfo.colorID[ViewEditor.EditServer(32700)] = 161;
            ConditionInfo.colorID[ViewEditor.EditServer(32766)] = 162;
            ConditionInfo.colorID[ViewEditor.EditServer(32723)] = 163;
            ConditionInfo.colorID[ViewEditor.EditServer(32755)] = 164;
            ConditionInfo.colorID[ViewEditor.EditServer(32180)] = 165;
            ConditionInfo.colorID[ViewEditor.EditServer(32779)] = 166;
            ConditionInfo.colorID[ViewEditor.EditServer(32851)] = 167;
            ConditionInfo.colorID[ViewEditor.EditServer(32796)] = 168;
            ConditionInfo.colorID[ViewEditor.EditServer(32809)] = 169;
            ConditionInfo.colorID[ViewEditor.EditServer(32832)] = 170;
            ConditionInfo.colorID[ViewEditor.EditServer(32919)] = 171;
            ConditionInfo.colorID[ViewEditor.EditServer(32864)] = 172;
            ConditionInfo.colorID[ViewEditor.EditServer(32877)] = 173;
            ConditionInfo.colorID[ViewEditor.EditServer(32900)] = 174;
            ConditionInfo.colorID[ViewEditor.EditServer(32406)] = 175;
            ConditionInfo.colorID[ViewEditor.EditServer(32932)] = 176;
            ConditionInfo.colorID[ViewEditor.EditServer(33000)] = 177;
            ConditionInfo.colorID[ViewEditor.EditServer(32945)] = 178;
            ConditionInfo.colorID[ViewEditor.EditServer(32958)] = 179;
            ConditionInfo.colorID[ViewEditor.EditServer(33013)] = 180;
            ConditionInfo.colorID[ViewEditor.EditServer(32981)] = 181;
            ConditionInfo.colorID[ViewEditor.EditServer(32624)] = 182;
            ConditionInfo.colorID[ViewEditor.EditServer(32221)] = 183;
            ConditionInfo.colorID[ViewEditor.EditServer(33094)] = 184;
            ConditionInfo.colorID[ViewEditor.EditServer(33039)] = 185;
            ConditionInfo.colorID[ViewEditor.EditServer(33052)] = 186;
            ConditionInfo.colorID[ViewEditor.EditServer(33075)] = 187;
            ConditionInfo.colorID[ViewEditor.EditServer(33107)] = 188;
            ConditionInfo.colorID[ViewEditor.EditServer(32447)] = 189;
            ConditionInfo.colorID[ViewEditor.EditServer(32317)] = 190;
            ConditionInfo.colorID[ViewEditor.EditServer(33207)] = 191;
            ConditionInfo.colorID[ViewEditor.EditServer(33152)] = 192;
            ConditionInfo.colorID[ViewEditor.EditServer(33165)] = 193;
            ConditionInfo.colorID[ViewEditor.EditServer(33231)] = 194;
            ConditionInfo.colorID[ViewEditor.EditServer(33188)] = 195;
            ConditionInfo.colorID[ViewEditor.EditServer(33220)] = 196;
            ConditionInfo.colorID[ViewEditor.EditServer(32264)] = 197;
            ConditionInfo.colorID[ViewEditor.EditServer(33244)] = 198;
            ConditionInfo.colorID[ViewEditor.EditServer(33316)] = 199;
            ConditionInfo.colorID[ViewEditor.EditServer(33261)] = 200;
            ConditionInfo.colorID[ViewEditor.EditServer(33274)] = 201;
            ConditionInfo.colorID[ViewEditor.EditServer(33297)] = 202;
            ConditionInfo.colorID[ViewEditor.EditServer(33384)] = 203;
            ConditionInfo.colorID[ViewEditor.EditServer(33329)] = 204;
            ConditionInfo.colorID[ViewEditor.EditServer(33342)] = 205;
            ConditionInfo.colorID[ViewEditor.EditServer(33365)] = 206;
            ConditionInfo.colorID[ViewEditor.EditServer(32617)] = 207;
            ConditionInfo.colorID[ViewEditor.EditServer(33397)] = 208;
            ConditionInfo.colorID[ViewEditor.EditServer(33465)] = 209;
            ConditionInfo.colorID[ViewEditor.EditServer(33410)] = 210;
            ConditionInfo.colorID[ViewEditor.EditServer(33423)] = 211;
            ConditionInfo.colorID[ViewEditor.EditServer(33478)] = 212;
            ConditionInfo.colorID[ViewEditor.EditServer(33446)] = 213;
            ConditionInfo.colorID[ViewEditor.EditServer(32479)] = 214;
            ConditionInfo.colorID[ViewEditor.EditServer(32299)] = 215;
            ConditionInfo.colorID[ViewEditor.EditServer(33559)] = 216;
            ConditionInfo.colorID[ViewEditor.EditServer(33504)] = 217;
            ConditionInfo.colorID[ViewEditor.EditServer(33517)] = 218;
            ConditionInfo.colorID[ViewEditor.EditServer(33540)] = 219;
            ConditionInfo.colorID[ViewEditor.EditServer(33572)] = 220;
            ConditionInfo.colorID[ViewEditor.EditServer(32524)] = 221;
            ConditionInfo.colorID[ViewEditor.EditServer(33585)] = 222;
            // Because of the overwritten keys, no name maps to indexes 13, 95, 97, 109, 111, 112
            // or 117 once this method finishes, even though the highest index is 223.
            ConditionInfo.colorID[ViewEditor.EditServer(32606)] = 223;
        }
    }
}
