/*
 * Resolves a font name to one of several built-in name-to-index dictionaries paired with per-glyph
 * data, and answers lookups against the selected pair. FindSolution is the entry point for an
 * instance. It normalises the name through DeployQueue, stores the matching dictionary in
 * activeSession and its data array in categoryDisposed, and builds a single cmap encoding record
 * exposed through DetachClient. ReduceDrive then goes from a code below 256, through the glyph
 * name at that slot of currentContainer, to an index in activeSession and the byte array at that
 * index. The static AddClient, OpenPath and DeployQueue work on names alone, and CleanStore fills
 * one of the shared static dictionaries.
 */
using MivaFen;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal partial class QueueSite : ActivatorCollection
    {
        /// <summary>
        /// Returns the encoding-record array that FindSolution replaces with a single
        /// Windows-platform record; reading it before FindSolution gives whatever currentVersion
        /// held before.
        /// </summary>
        internal override OtfEncodingRecordTable[] DetachClient
        {
            get
            {
                return this.currentVersion;
            }
        }

        /// <summary>
        /// Selects the glyph-name dictionary and per-glyph data for the given font name and resets
        /// the bounding box and encoding record. Every later ReduceDrive call reads the
        /// activeSession and categoryDisposed fields chosen here, so this must run first. A null
        /// name throws, and an empty one throws from Substring(1). If the canonical name matches no
        /// branch, the two fields keep their previous values, but the bounding box and encoding
        /// record are still replaced.
        /// </summary>
        internal void FindSolution(string firstFont)
        {
            // The first character is always dropped before normalisation, whatever it is;
            // OpenPath, by contrast, strips it only when it equals a specific prefix. DeployQueue
            // never returns null, so the comparisons below always have a value to test.
            string name = QueueSite.DeployQueue(firstFont.Substring(1));
            // Each branch compares against a canonical name that DeployQueue can return and
            // assigns a matching dictionary and data array as a pair. The dictionary's integer
            // values index into the array, so the two must always be changed together.
            if (name == DeviceHelper.DisconnectOutline(43304))
            {
                this.activeSession = QueueSite.optionsHandle;
                this.categoryDisposed = QueueSite.handlerLength;
            }
            else
            {
                if (name == DeviceHelper.DisconnectOutline(43323))
                {
                    this.activeSession = QueueSite.cancelCollection;
                    this.categoryDisposed = QueueSite.filterCount;
                }
                else
                {
                    if (name == DeviceHelper.DisconnectOutline(43352))
                    {
                        this.activeSession = QueueSite.lastOutput;
                        this.categoryDisposed = QueueSite.childLock;
                    }
                    else
                    {
                        if (name == DeviceHelper.DisconnectOutline(43395))
                        {
                            this.activeSession = QueueSite.currentFilter;
                            this.categoryDisposed = QueueSite.childMessage;
                        }
                        else
                        {
                            if (name == DeviceHelper.DisconnectOutline(43430))
                            {
                                this.activeSession = QueueSite.handlerInstance;
                                this.categoryDisposed = QueueSite.uriLength;
                            }
                            else
                            {
                                if (name == DeviceHelper.DisconnectOutline(43445))
                                {
                                    this.activeSession = QueueSite.keywordsSet;
                                    this.categoryDisposed = QueueSite.addressCollection;
                                }
                                else
                                {
                                    if (name == DeviceHelper.DisconnectOutline(43470))
                                    {
                                        this.activeSession = QueueSite.syncObjectEnabled;
                                        this.categoryDisposed = QueueSite.managerHandle;
                                    }
                                    else
                                    {
                                        if (name == DeviceHelper.DisconnectOutline(43509))
                                        {
                                            this.activeSession = QueueSite.outputInstance;
                                            this.categoryDisposed = QueueSite.childId;
                                        }
                                        else
                                        {
                                            if (name == DeviceHelper.DisconnectOutline(43540))
                                            {
                                                this.activeSession = QueueSite.managerDisposed;
                                                this.categoryDisposed = QueueSite.windowSet;
                                            }
                                            else
                                            {
                                                if (name == DeviceHelper.DisconnectOutline(43563))
                                                {
                                                    this.activeSession = QueueSite.captionHandle;
                                                    this.categoryDisposed = QueueSite.variableToken;
                                                }
                                                else
                                                {
                                                    if (name == DeviceHelper.DisconnectOutline(43584))
                                                    {
                                                        this.activeSession = QueueSite.addressEnabled;
                                                        this.categoryDisposed = QueueSite.dataHeader;
                                                    }
                                                    else
                                                    {
                                                        if (name == DeviceHelper.DisconnectOutline(43617))
                                                        {
                                                            this.activeSession = QueueSite.rootOutput;
                                                            this.categoryDisposed = QueueSite.reasonHeader;
                                                        }
                                                        else
                                                        {
                                                            // Only this branch and the next also set
                                                            // GenerateBuilder to 4 and record the matched name
                                                            // in CheckConnection; every earlier branch leaves
                                                            // both as they were.
                                                            if (name == DeviceHelper.DisconnectOutline(43065))
                                                            {
                                                                this.activeSession = QueueSite.propStoreHeader;
                                                                this.categoryDisposed = QueueSite.previousCancel;
                                                                this.GenerateBuilder = 4;
                                                                this.CheckConnection = DeviceHelper.DisconnectOutline(43065);
                                                            }
                                                            else
                                                            {
                                                                if (name == DeviceHelper.DisconnectOutline(43078))
                                                                {
                                                                    this.activeSession = QueueSite.managerCount;
                                                                    this.categoryDisposed = QueueSite.lastWindow;
                                                                    this.GenerateBuilder = 4;
                                                                    this.CheckConnection = DeviceHelper.DisconnectOutline(43078);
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
            // A unit box from (0, 0) to (1, 1) replaces any earlier bounds on every call, matched
            // or not.
            this.filterSet = new BoundingBox(0, 0, 1, 1);
            // A new one-element array is allocated on every call, so a reference taken earlier
            // from DetachClient keeps the old record.
            this.currentVersion = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode (BMP), here
            // combined with the library's CustomNonSymbolic PDF encoding.
            otfEncodingRecordTable.PlatformID = (ushort)3;
            otfEncodingRecordTable.EncodingID = (ushort)1;
            otfEncodingRecordTable.Encoding = PdfFontEncoding.CustomNonSymbolic;
            this.currentVersion[0] = otfEncodingRecordTable;
            // The same record object is kept in cancelHeader, so a change made through either
            // reference is visible through the other.
            this.cancelHeader = otfEncodingRecordTable;
        }

        /// <summary>
        /// Converts five specific input values to values below 256 and returns every other input
        /// unchanged. For example, 8216 returns 145, 8221 returns 148, and 65 returns 65. The
        /// nested inequality tests behave like a switch with five cases and a pass-through default.
        /// </summary>
        internal override int ProcessDomain(int firstFont)
        {
            // Trace for 8211: the first test fails, so the else branch sets 150. Trace for 8220:
            // it passes the first three tests and fails the fourth, so it gets 147.
            if (firstFont != 8211)
            {
                if (firstFont != 8216)
                {
                    if (firstFont != 8217)
                    {
                        if (firstFont != 8220)
                        {
                            if (firstFont == 8221)
                            {
                                firstFont = 148;
                            }
                        }
                        else
                        {
                            firstFont = 147;
                        }
                    }
                    else
                    {
                        firstFont = 146;
                    }
                }
                else
                {
                    firstFont = 145;
                }
            }
            else
            {
                firstFont = 150;
            }

            return firstFont;
        }

        /// <summary>
        /// Builds a new PartitionStack around this instance on every call and returns whatever its
        /// DisconnectOutline produces for the code and path; no result is cached here.
        /// </summary>
        protected override GlyphDefinition RebuildNetwork(int firstFont, double categoryMap, ExtensibleGraphicPath fontInstance)
        {
            PartitionStack userPaths = new PartitionStack(this);
            return userPaths.DisconnectOutline(firstFont, fontInstance);
        }

        /// <summary>
        /// Looks up the data array for a character code by going through a glyph name and its
        /// index. The steps are: code to currentContainer slot, slot to glyph name, name to index
        /// in activeSession, index to entry of categoryDisposed. The method returns null for codes
        /// of 256 or more, for an empty slot, and for a name missing from the dictionary. It relies
        /// on FindSolution having set activeSession and categoryDisposed.
        /// </summary>
        internal byte[] ReduceDrive(int firstFont)
        {
            byte[] result = null;
            // Only the upper bound is checked. A negative code passes this test and then fails
            // when indexing currentContainer.
            if (firstFont < 256)
            {
                string entity = null;
                // currentContainer must hold at least as many slots as the code; a code below 256
                // can still fall past the end of a shorter array.
                entity = this.currentContainer[firstFont];
                if (entity != null)
                {
                    int jsonObject = 0;
                    // The index taken from the dictionary is used without a range check, so it has
                    // to lie within categoryDisposed. This holds because FindSolution always
                    // assigns the two as a pair.
                    if (this.activeSession.TryGetValue(entity, out jsonObject))
                    {
                        result = this.categoryDisposed[jsonObject];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reverse of the slot lookup: returns the first slot in currentContainer whose name equals
        /// the argument, using ordinal string equality.
        /// </summary>
        internal override int ResolveDrive(string firstFont)
        {
            int result = 0;
            // A linear scan that stops at the first match, so a name stored in several slots
            // always resolves to the lowest one.
            for (int i = 0; i < this.currentContainer.Length; i++)
            {
                if (this.currentContainer[i] == firstFont)
                {
                    result = i;
                    break;
                }
            }

            // A missing name also yields 0, so a return of 0 cannot tell slot 0 apart from not
            // found.
            return result;
        }

        /// <summary>
        /// Builds a flat width table of 768 ints for the named font: three entries per code 0 to
        /// 255, laid out as (code, code, width). categoryMap supplies the glyph name for each code
        /// and must have at least 256 entries. A code with a null name or a name missing from the
        /// dictionary gets width 0. The method is static and reads only the shared tables, never
        /// instance state.
        /// </summary>
        internal static int[] AddClient(string firstFont, string[] categoryMap)
        {
            // Defaults to the same pair as the first branch, so a canonical name that matches no
            // branch still produces a table from that pair. FindSolution instead leaves its fields
            // untouched in that case.
            int[] widths = QueueSite.idPosition;
            int[] mapping = null;
            Dictionary<string, int> dictionary = QueueSite.optionsHandle;
            // As in FindSolution, the first character is dropped unconditionally before
            // normalising, and an empty or null name throws.
            firstFont = QueueSite.DeployQueue(firstFont.Substring(1));
            if (firstFont == DeviceHelper.DisconnectOutline(43304))
            {
                widths = QueueSite.idPosition;
                dictionary = QueueSite.optionsHandle;
            }
            else
            {
                if (firstFont == DeviceHelper.DisconnectOutline(43323))
                {
                    widths = QueueSite.variableList;
                    dictionary = QueueSite.cancelCollection;
                }
                else
                {
                    if (firstFont == DeviceHelper.DisconnectOutline(43352))
                    {
                        widths = QueueSite.addressCache;
                        dictionary = QueueSite.lastOutput;
                    }
                    else
                    {
                        if (firstFont == DeviceHelper.DisconnectOutline(43395))
                        {
                            widths = QueueSite.currentKeywords;
                            dictionary = QueueSite.currentFilter;
                        }
                        else
                        {
                            if (firstFont == DeviceHelper.DisconnectOutline(43430))
                            {
                                widths = QueueSite.rootCategory;
                                dictionary = QueueSite.handlerInstance;
                            }
                            else
                            {
                                if (firstFont == DeviceHelper.DisconnectOutline(43445))
                                {
                                    widths = QueueSite.parentSyncObject;
                                    dictionary = QueueSite.keywordsSet;
                                }
                                else
                                {
                                    if (firstFont == DeviceHelper.DisconnectOutline(43470))
                                    {
                                        widths = QueueSite.windowID;
                                        dictionary = QueueSite.syncObjectEnabled;
                                    }
                                    else
                                    {
                                        if (firstFont == DeviceHelper.DisconnectOutline(43509))
                                        {
                                            widths = QueueSite.uriID;
                                            dictionary = QueueSite.outputInstance;
                                        }
                                        else
                                        {
                                            if (firstFont == DeviceHelper.DisconnectOutline(43540))
                                            {
                                                widths = QueueSite.parentUrl;
                                                dictionary = QueueSite.managerDisposed;
                                            }
                                            else
                                            {
                                                if (firstFont == DeviceHelper.DisconnectOutline(43563))
                                                {
                                                    widths = QueueSite.outputAvailable;
                                                    dictionary = QueueSite.captionHandle;
                                                }
                                                else
                                                {
                                                    if (firstFont == DeviceHelper.DisconnectOutline(43584))
                                                    {
                                                        widths = QueueSite.lastSyncObject;
                                                        dictionary = QueueSite.addressEnabled;
                                                    }
                                                    else
                                                    {
                                                        if (firstFont == DeviceHelper.DisconnectOutline(43617))
                                                        {
                                                            widths = QueueSite.nodeSet;
                                                            dictionary = QueueSite.rootOutput;
                                                        }
                                                        else
                                                        {
                                                            if (firstFont == DeviceHelper.DisconnectOutline(43065))
                                                            {
                                                                widths = QueueSite.logInitialized;
                                                                dictionary = QueueSite.propStoreHeader;
                                                            }
                                                            else
                                                            {
                                                                if (firstFont == DeviceHelper.DisconnectOutline(43078))
                                                                {
                                                                    widths = QueueSite.dataAvailable;
                                                                    dictionary = QueueSite.managerCount;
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
            // The result stays null only if the selected width array is null; otherwise all 256
            // triples are filled.
            double width = 0.0;
            if (widths != null)
            {
                // 768 is 256 codes times three ints per triple.
                mapping = new int[768];
                for (int i = 0; i < 256; i++)
                {
                    width = 0.0;
                    // Indexing categoryMap[i] up to 255 throws if categoryMap is shorter than 256
                    // entries.
                    string glyphName = categoryMap[i];
                    if (glyphName != null)
                    {
                        int index = 0;
                        // The dictionary index is used on widths without a range check, so each
                        // dictionary must only hold indexes inside its paired width array.
                        if (dictionary.TryGetValue(glyphName, out index))
                        {
                            width = (double) widths[index];
                        }
                    }

                    // Trace for code 65 whose glyph name maps to index 34 with widths[34] = 667:
                    // the slots at 195, 196 and 197 receive 65, 65 and 667.
                    mapping[3 * i] = i;
                    mapping[3 * i + 1] = i;
                    // The cast back to int does not lose anything, because the width was read from
                    // an int array.
                    mapping[3 * i + 2] = (int) width;
                }
            }
            return mapping;
        }

        /// <summary>
        /// Reports whether a name, after optional prefix removal and substitution, appears anywhere
        /// in any row of the static lockInstance table. DeployQueue normalises through the same
        /// table, so a name that passes here is one DeployQueue maps to its row's first entry
        /// rather than to the default.
        /// </summary>
        internal static bool OpenPath(string firstFont)
        {
            // The first character is removed only when the name starts with this specific string,
            // unlike FindSolution and AddClient, which always drop one character.
            if (firstFont.StartsWith(DeviceHelper.DisconnectOutline(1)))
            {
                firstFont = firstFont.Substring(1);
            }

            // The substring replacement runs before the search, so spelling variants that differ
            // only in that substring match the same table entry. DeployQueue applies the same
            // replacement.
            firstFont = firstFont.Replace(DeviceHelper.DisconnectOutline(43642), DeviceHelper.DisconnectOutline(22560));
            // Each row is searched with exact, case-sensitive equality; any row containing the
            // name makes the result true.
            for (int i = 0; i < QueueSite.lockInstance.Length; i++)
            {
                if (Array.IndexOf<string>(QueueSite.lockInstance[i], firstFont) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a font name to the canonical name of the row that contains it, which is the row's
        /// first element. A name found in no row maps to a fixed default, the first canonical name
        /// compared in FindSolution and AddClient, so callers always get a name those chains can
        /// test. No prefix is stripped here; callers remove the leading character themselves.
        /// </summary>
        internal static string DeployQueue(string firstFont)
        {
            string result = firstFont;
            // Uses the same replacement as OpenPath, so the two methods agree on which names are
            // known.
            firstFont = firstFont.Replace(DeviceHelper.DisconnectOutline(43642), DeviceHelper.DisconnectOutline(22560));
            bool found = false;
            for (int i = 0; i < QueueSite.lockInstance.Length; i++)
            {
                if (Array.IndexOf<string>(QueueSite.lockInstance[i], firstFont) != -1)
                {
                    // Element 0 of the first row that contains the name is the canonical result.
                    // For a row of three spellings, any one of them returns the first.
                    result = QueueSite.lockInstance[i][0];
                    found = true;
                    break;
                }
            }

            // Both the found and the not-found paths assign result, so the returned value is never
            // the raw input.
            if (!found)
            {
                result = DeviceHelper.DisconnectOutline(43304);
            }

            return result;
        }

        /// <summary>
        /// Fills the shared outputInstance dictionary with glyph names mapped to consecutive
        /// indexes from 0 to 222. FindSolution and AddClient pair this dictionary with
        /// outputInstance-related data, so each index here must stay valid for the arrays used with
        /// it. Because it replaces the static field with a new dictionary, instances that already
        /// selected the old dictionary keep pointing at the old one.
        /// </summary>
        private static void CleanStore()
        {
            // A new dictionary is created rather than cleared, so running this again discards
            // every entry and rebuilds the map from scratch.
            QueueSite.outputInstance = new Dictionary<string, int>();
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(31891)] = 0;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(31902)] = 1;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(31915)] = 2;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(31932)] = 3;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(31953)] = 4;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(31966)] = 5;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(31981)] = 6;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32770)] = 7;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32021)] = 8;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32040)] = 9;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32061)] = 10;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32078)] = 11;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32087)] = 12;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32098)] = 13;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32111)] = 14;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32124)] = 15;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32135)] = 16;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32144)] = 17;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32151)] = 18;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32158)] = 19;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32169)] = 20;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32178)] = 21;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32187)] = 22;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32194)] = 23;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32205)] = 24;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32216)] = 25;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32225)] = 26;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32236)] = 27;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32255)] = 28;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32264)] = 29;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32275)] = 30;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32290)] = 31;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32307)] = 32;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32312)] = 33;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32315)] = 34;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32318)] = 35;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32321)] = 36;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32324)] = 37;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32327)] = 38;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32330)] = 39;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(166)] = 40;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32333)] = 41;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32336)] = 42;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32339)] = 43;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32342)] = 44;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32345)] = 45;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32348)] = 46;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32351)] = 47;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32354)] = 48;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32357)] = 49;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32360)] = 50;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32363)] = 51;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32366)] = 52;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32369)] = 53;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(163)] = 54;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32372)] = 55;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32375)] = 56;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32378)] = 57;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32381)] = 58;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32384)] = 59;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32407)] = 60;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32426)] = 61;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32451)] = 62;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32474)] = 63;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33192)] = 64;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32514)] = 65;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32517)] = 66;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32520)] = 67;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(30634)] = 68;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32523)] = 69;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32526)] = 70;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(31032)] = 71;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32529)] = 72;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32532)] = 73;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32535)] = 74;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32538)] = 75;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32541)] = 76;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32544)] = 77;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32547)] = 78;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32550)] = 79;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32553)] = 80;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32556)] = 81;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32559)] = 82;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32562)] = 83;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32565)] = 84;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32568)] = 85;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32571)] = 86;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32574)] = 87;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32577)] = 88;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32580)] = 89;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32583)] = 90;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32586)] = 91;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32605)] = 92;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32612)] = 93;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32633)] = 94;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33004)] = 95;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(38978)] = 96;
            // Indexer assignment overwrites an existing key. The key written here with 97 was
            // already set to 95 above and is written again later, so only the last write, 125,
            // survives.
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33004)] = 97;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33017)] = 98;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32725)] = 99;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33046)] = 100;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33127)] = 101;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32924)] = 102;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32937)] = 103;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33214)] = 104;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33144)] = 105;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34238)] = 106;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32845)] = 107;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33446)] = 108;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33004)] = 109;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34351)] = 110;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33004)] = 111;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33004)] = 112;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32495)] = 113;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32000)] = 114;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32793)] = 115;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33071)] = 116;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33004)] = 117;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32911)] = 118;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33379)] = 119;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33235)] = 120;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33599)] = 121;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34703)] = 122;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32872)] = 123;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33524)] = 124;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33004)] = 125;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34816)] = 126;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34332)] = 127;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32654)] = 128;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32675)] = 129;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32684)] = 130;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32753)] = 131;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32718)] = 132;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33704)] = 133;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32738)] = 134;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33289)] = 135;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33880)] = 136;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33397)] = 137;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32818)] = 138;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33573)] = 139;
            // This key was already assigned 13 above. The indexer replaces it, so the key now maps
            // to 140 and no key maps to 13 any more.
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32098)] = 140;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33797)] = 141;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33246)] = 142;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33723)] = 143;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33640)] = 144;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33774)] = 145;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33853)] = 146;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33203)] = 147;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33594)] = 148;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32985)] = 149;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(32956)] = 150;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33315)] = 151;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33550)] = 152;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33451)] = 153;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33098)] = 154;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33670)] = 155;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33625)] = 156;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33747)] = 157;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33167)] = 158;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33954)] = 159;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33899)] = 160;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33912)] = 161;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33978)] = 162;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33935)] = 163;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33967)] = 164;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33392)] = 165;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33991)] = 166;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34063)] = 167;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34008)] = 168;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34021)] = 169;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34044)] = 170;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34131)] = 171;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34076)] = 172;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34089)] = 173;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34112)] = 174;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33618)] = 175;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34144)] = 176;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34212)] = 177;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34157)] = 178;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34170)] = 179;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34225)] = 180;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34193)] = 181;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33836)] = 182;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33433)] = 183;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34306)] = 184;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34251)] = 185;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34264)] = 186;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34287)] = 187;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34319)] = 188;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33659)] = 189;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33529)] = 190;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34419)] = 191;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34364)] = 192;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34377)] = 193;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34443)] = 194;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34400)] = 195;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34432)] = 196;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33476)] = 197;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34456)] = 198;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34528)] = 199;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34473)] = 200;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34486)] = 201;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34509)] = 202;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34596)] = 203;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34541)] = 204;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34554)] = 205;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34577)] = 206;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33829)] = 207;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34609)] = 208;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34677)] = 209;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34622)] = 210;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34635)] = 211;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34690)] = 212;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34658)] = 213;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33691)] = 214;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33511)] = 215;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34771)] = 216;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34716)] = 217;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34729)] = 218;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34752)] = 219;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34784)] = 220;
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(33736)] = 221;
            // After all repeated keys are overwritten, the dictionary holds fewer than 223
            // entries, and some indexes in the 0 to 222 range, such as 13, are never reached
            // through it.
            QueueSite.outputInstance[DeviceHelper.DisconnectOutline(34797)] = 222;
        }
    }
}
