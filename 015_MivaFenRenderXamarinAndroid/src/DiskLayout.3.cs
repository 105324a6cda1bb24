/*
 * Picks one of several built-in font tables by name and answers per-code lookups against it. Each
 * table is a name-to-index dictionary paired with data arrays that share its indices. A requested
 * name has its first character dropped and is normalized by ProcessReference against the alias
 * rows in versionToken; an unrecognized name falls back to one default entry. ReplaceBitmap stores
 * the chosen dictionary and byte-array table in instance fields that UncheckGroup reads later,
 * while the static AttachDialog builds a per-code width table from a chosen dictionary and int
 * array. DisableCommand fills the default dictionary, valuesCache, which both selectors start
 * from, so it has to run before either of them.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class DiskLayout : WindowCollection
    {
        /// <summary>
        /// Makes one named table current for this instance by setting syncObject (name to index)
        /// and managerCount (index to byte data); UncheckGroup depends on this pair. It then resets
        /// the bounding box and encoding records, whichever branch was taken.
        /// </summary>
        internal void ReplaceBitmap(string nextName) {
            // The first character is dropped unconditionally, so an empty string makes
            // Substring(1) throw ArgumentOutOfRangeException. ProcessReference returns either the
            // first entry of a matching alias row or the default name, so a misspelled name still
            // ends up in the first branch below.
            nextName = ProcessReference(nextName.Substring(1));
            // Exactly one branch runs. If the normalized name matches none of them, syncObject and
            // managerCount keep whatever values they already held.
            if (nextName == PageTable.ListMemory(42341)) {
                syncObject = valuesCache;
                managerCount = filterInitialized;
            }
            else if (nextName == PageTable.ListMemory(42360)) {
                syncObject = propStoreMap;
                managerCount = nameMap;
            }
            else if (nextName == PageTable.ListMemory(42389)) {
                syncObject = valuesHeader;
                managerCount = firstSession;
            }
            else if (nextName == PageTable.ListMemory(42432)) {
                syncObject = captionInstance;
                managerCount = propStore;
            }
            else if (nextName == PageTable.ListMemory(42467)) {
                syncObject = parentCancel;
                managerCount = activeGenerator;
            }
            else if (nextName == PageTable.ListMemory(42482)) {
                syncObject = lockEnabled;
                managerCount = handlerToken;
            }
            else if (nextName == PageTable.ListMemory(42507)) {
                syncObject = firstLine;
                managerCount = filterPosition;
            }
            else if (nextName == PageTable.ListMemory(42546)) {
                syncObject = messageInitialized;
                managerCount = pathEnabled;
            }
            else if (nextName == PageTable.ListMemory(42577)) {
                syncObject = nodeList;
                managerCount = versionCount;
            }
            else if (nextName == PageTable.ListMemory(42600)) {
                syncObject = variableAvailable;
                managerCount = parentVariable;
            }
            else if (nextName == PageTable.ListMemory(42621)) {
                syncObject = optionsAvailable;
                managerCount = captionPosition;
            }
            else if (nextName == PageTable.ListMemory(42654)) {
                syncObject = currentData;
                managerCount = queryEnabled;
            }
            else if (nextName == PageTable.ListMemory(42102)) {
                syncObject = lastNode;
                managerCount = lockInstance;
                // Only these last two tables also set FindGroup to 4 and record their own name in
                // SearchMenuItem. The other branches leave both fields unchanged.
                FindGroup = 4;
                SearchMenuItem = PageTable.ListMemory(42102);
            }
            else if (nextName == PageTable.ListMemory(42115)) {
                syncObject = namesDisposed;
                managerCount = sessionCache;
                FindGroup = 4;
                SearchMenuItem = PageTable.ListMemory(42115);
            }
            // From here on the code runs for every name: a unit box from (0,0) to (1,1) and a
            // single cmap-style encoding record.
            namesHeader = new BoundingBox(0, 0, 1, 1);
            nextQuery = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable a = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pairing for Windows Unicode BMP,
            // which matches the Unicode encoding set two lines below.
            a.PlatformID = (ushort)3;
            a.EncodingID = (ushort)1;
            a.Encoding = PdfFontEncoding.Unicode;
            // The same record object is stored both as the only element of nextQuery and in
            // filterAvailable, so a change made through either reference shows up in the other.
            nextQuery[0] = a;
            filterAvailable = a;
        }
        /// <summary>
        /// Maps five specific input codes to single-byte codes and passes every other value through
        /// unchanged. For example, 8211 becomes 150, 8216 becomes 145 and 8221 becomes 148, while
        /// 65 or 8212 is returned as it came in.
        /// </summary>
        internal override int DisableVector(int nextName) {
            // 8211 is tested before the switch rather than as one of its cases; the effect is the
            // same as a sixth case.
            if (nextName != 8211) {
                switch (nextName) {
                    case 8216: {
                            nextName = 145;
                            break;
                        }
                    case 8217: {
                            nextName = 146;
                            break;
                        }
                    case 8220: {
                            nextName = 147;
                            break;
                        }
                    case 8221: {
                            nextName = 148;
                            break;
                        }
                    default: {
                            break;
                        }
                }
            }
            else {
                nextName = 150;
            }
            return nextName;
        }
        /// <summary>
        /// Each call builds a new ReferenceTable around this instance and lets it produce the glyph
        /// for the code and path given. No state is kept between calls, and firstOutput is not
        /// passed on.
        /// </summary>
        protected override GlyphDefinition DeleteEmulator(int nextName, double firstOutput, ExtensibleGraphicPath optionsHandle) {
            ReferenceTable a = new ReferenceTable(this);
            GlyphDefinition b = a.ListMemory(nextName, optionsHandle);
            return b;
        }
        /// <summary>
        /// Returns the byte data for a code in the current table, or null. The code is turned into
        /// a name through namesLength, the name into an index through syncObject, and the index
        /// into an entry of managerCount. ReplaceBitmap has to have set that pair first.
        /// </summary>
        internal byte[] UncheckGroup(int nextName) {
            byte[] a = null;
            // Codes of 256 and above give null. For lower codes a null name or a name missing from
            // the current dictionary also gives null, so callers cannot tell these cases apart.
            if (nextName < 256) {
                string b = null;
                b = namesLength[nextName];
                if (b != null) {
                    int c = 0;
                    // For example, if namesLength[65] holds a name that syncObject maps to 34, the
                    // result is managerCount[34].
                    if (syncObject.TryGetValue(b, out c)) {
                        a = managerCount[c];
                    }
                }
            }
            return a;
        }
        /// <summary>
        /// Linear search of namesLength for an exact (ordinal) string match; returns the first
        /// matching slot.
        /// </summary>
        internal override int TestAssembly(string nextName) {
            int a = 0;
            for (int b = 0; b < namesLength.Length; b++) {
                if (namesLength[b] == nextName) {
                    a = b;
                    break;
                }
            }
            // A name that is not found returns 0, the same value as a match in slot 0.
            return a;
        }
        /// <summary>
        /// Builds a flat array of 256 triples (code, code, width) for the named table. Each width
        /// is taken from the table's int array through the dictionary index of the glyph name that
        /// firstOutput gives for that code. firstOutput must have at least 256 entries.
        /// </summary>
        internal static int[] AttachDialog(string nextName, string[] firstOutput) {
            // Defaults to the first table, the same one ProcessReference falls back to. A name
            // that matches no branch below therefore still gets this table's widths.
            int[] a = containerSet;
            int[] b = null;
            Dictionary<string, int> c = valuesCache;
            // Normalized the same way as in ReplaceBitmap: first character dropped, then resolved
            // through the alias rows.
            nextName = ProcessReference(nextName.Substring(1));
            if (nextName == PageTable.ListMemory(42341)) {
                a = containerSet;
                c = valuesCache;
            }
            else if (nextName == PageTable.ListMemory(42360)) {
                a = previousLock;
                c = propStoreMap;
            }
            else if (nextName == PageTable.ListMemory(42389)) {
                a = previousVariable;
                c = valuesHeader;
            }
            else if (nextName == PageTable.ListMemory(42432)) {
                a = previousFont;
                c = captionInstance;
            }
            else if (nextName == PageTable.ListMemory(42467)) {
                a = activeOptions;
                c = parentCancel;
            }
            else if (nextName == PageTable.ListMemory(42482)) {
                a = dataID;
                c = lockEnabled;
            }
            else if (nextName == PageTable.ListMemory(42507)) {
                a = parentData;
                c = firstLine;
            }
            else if (nextName == PageTable.ListMemory(42546)) {
                a = nextSession;
                c = messageInitialized;
            }
            else if (nextName == PageTable.ListMemory(42577)) {
                a = lockDisposed;
                c = nodeList;
            }
            else if (nextName == PageTable.ListMemory(42600)) {
                a = idEnabled;
                c = variableAvailable;
            }
            else if (nextName == PageTable.ListMemory(42621)) {
                a = cancelToken;
                c = optionsAvailable;
            }
            else if (nextName == PageTable.ListMemory(42654)) {
                a = timerHandle;
                c = currentData;
            }
            else if (nextName == PageTable.ListMemory(42102)) {
                a = parentKeywords;
                c = lastNode;
            }
            else if (nextName == PageTable.ListMemory(42115)) {
                a = categoryInitialized;
                c = namesDisposed;
            }
            double d = 0;
            // If the selected int array is null the method returns null instead of an array full
            // of zeros.
            if (a != null) {
                b = new int[768];
                for (int e = 0; e < 256; e++) {
                    // d is reset for each code, so a missing or unknown glyph name gives width 0
                    // rather than the previous code's width.
                    d = 0;
                    string f = firstOutput[e];
                    if (f != null) {
                        int g = 0;
                        if (c.TryGetValue(f, out g)) {
                            // The value comes from an int array and passes through a double before
                            // the int cast, so it round-trips unchanged.
                            d = a[g];
                        }
                    }
                    // Triple layout: for code 65, slots 195 and 196 both hold 65 and slot 197
                    // holds its width. The result is always 768 long, three slots for each of the
                    // 256 codes.
                    b[3 * e] = e;
                    b[3 * e + 1] = e;
                    b[3 * e + 2] = (int)d;
                }
            }
            return b;
        }
        /// <summary>
        /// Tells whether a name, after the same clean-up ProcessReference applies, appears anywhere
        /// in any alias row of versionToken.
        /// </summary>
        internal static bool LoadReference(string nextName) {
            // Unlike ReplaceBitmap and AttachDialog, one leading character is removed only when
            // the name starts with this prefix, so names with and without it test the same way.
            if (nextName.StartsWith(PageTable.ListMemory(1))) {
                nextName = nextName.Substring(1);
            }
            // Every occurrence of this substring is removed before matching, not just a leading or
            // trailing one.
            nextName = nextName.Replace(PageTable.ListMemory(42679), "");
            // The search covers every position of each row, not only its first entry, so aliases
            // count as matches.
            for (int a = 0; a < versionToken.Length; a++) {
                if (Array.IndexOf(versionToken[a], nextName) != -1) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Maps a name to the canonical entry of its alias row, i.e. element 0 of the first
        /// versionToken row that contains the cleaned name. Any name not found maps to the default
        /// table name.
        /// </summary>
        internal static string ProcessReference(string nextName) {
            // Starts as the input, but is overwritten on every path below, so the original string
            // is never returned as it was passed in.
            string a = nextName;
            // The substring is removed only for matching; the returned value comes from
            // versionToken or the default, never from this cleaned string.
            nextName = nextName.Replace(PageTable.ListMemory(42679), "");
            bool b = false;
            for (int c = 0; c < versionToken.Length; c++) {
                if (Array.IndexOf(versionToken[c], nextName) != -1) {
                    // Rows are searched in order and the first hit wins. A name listed in two rows
                    // resolves to the earlier row's first entry.
                    a = versionToken[c][0];
                    b = true;
                    break;
                }
            }
            // The fallback equals the name tested by the first branch of ReplaceBitmap and
            // AttachDialog, which is also the default there, so unknown names select that table.
            if (!b) {
                a = PageTable.ListMemory(42341);
            }
            return a;
        }
        /// <summary>
        /// Fills the static default name-to-index dictionary used by the first branch of
        /// ReplaceBitmap and AttachDialog and by AttachDialog's initial value. Indices run from 0
        /// to 223, so arrays read with these indices need at least 224 entries.
        /// </summary>
        static void DisableCommand() {
            // A new dictionary replaces any earlier one, so calling this again rebuilds the map
            // from scratch rather than adding to it.
            valuesCache = new Dictionary<string, int>();
            valuesCache[PageTable.ListMemory(30922)] = 0;
            valuesCache[PageTable.ListMemory(30933)] = 1;
            valuesCache[PageTable.ListMemory(30946)] = 2;
            valuesCache[PageTable.ListMemory(30963)] = 3;
            valuesCache[PageTable.ListMemory(30984)] = 4;
            valuesCache[PageTable.ListMemory(30997)] = 5;
            valuesCache[PageTable.ListMemory(31012)] = 6;
            valuesCache[PageTable.ListMemory(31807)] = 7;
            valuesCache[PageTable.ListMemory(31052)] = 8;
            valuesCache[PageTable.ListMemory(31071)] = 9;
            valuesCache[PageTable.ListMemory(31092)] = 10;
            valuesCache[PageTable.ListMemory(31109)] = 11;
            valuesCache[PageTable.ListMemory(31118)] = 12;
            valuesCache[PageTable.ListMemory(31129)] = 13;
            valuesCache[PageTable.ListMemory(31142)] = 14;
            valuesCache[PageTable.ListMemory(31155)] = 15;
            valuesCache[PageTable.ListMemory(31166)] = 16;
            valuesCache[PageTable.ListMemory(31175)] = 17;
            valuesCache[PageTable.ListMemory(31182)] = 18;
            valuesCache[PageTable.ListMemory(31189)] = 19;
            valuesCache[PageTable.ListMemory(31200)] = 20;
            valuesCache[PageTable.ListMemory(31209)] = 21;
            valuesCache[PageTable.ListMemory(31218)] = 22;
            valuesCache[PageTable.ListMemory(31225)] = 23;
            valuesCache[PageTable.ListMemory(31236)] = 24;
            valuesCache[PageTable.ListMemory(31247)] = 25;
            valuesCache[PageTable.ListMemory(31256)] = 26;
            valuesCache[PageTable.ListMemory(31267)] = 27;
            valuesCache[PageTable.ListMemory(31286)] = 28;
            valuesCache[PageTable.ListMemory(31295)] = 29;
            valuesCache[PageTable.ListMemory(31306)] = 30;
            valuesCache[PageTable.ListMemory(31321)] = 31;
            valuesCache[PageTable.ListMemory(31338)] = 32;
            valuesCache[PageTable.ListMemory(31343)] = 33;
            valuesCache[PageTable.ListMemory(31346)] = 34;
            valuesCache[PageTable.ListMemory(31349)] = 35;
            valuesCache[PageTable.ListMemory(31352)] = 36;
            valuesCache[PageTable.ListMemory(31355)] = 37;
            valuesCache[PageTable.ListMemory(31358)] = 38;
            valuesCache[PageTable.ListMemory(31361)] = 39;
            valuesCache[PageTable.ListMemory(166)] = 40;
            valuesCache[PageTable.ListMemory(31364)] = 41;
            valuesCache[PageTable.ListMemory(31367)] = 42;
            valuesCache[PageTable.ListMemory(31370)] = 43;
            valuesCache[PageTable.ListMemory(31373)] = 44;
            valuesCache[PageTable.ListMemory(31376)] = 45;
            valuesCache[PageTable.ListMemory(31379)] = 46;
            valuesCache[PageTable.ListMemory(31382)] = 47;
            valuesCache[PageTable.ListMemory(31385)] = 48;
            valuesCache[PageTable.ListMemory(31388)] = 49;
            valuesCache[PageTable.ListMemory(31391)] = 50;
            valuesCache[PageTable.ListMemory(31394)] = 51;
            valuesCache[PageTable.ListMemory(31397)] = 52;
            valuesCache[PageTable.ListMemory(31400)] = 53;
            valuesCache[PageTable.ListMemory(163)] = 54;
            valuesCache[PageTable.ListMemory(31403)] = 55;
            valuesCache[PageTable.ListMemory(31406)] = 56;
            valuesCache[PageTable.ListMemory(31409)] = 57;
            valuesCache[PageTable.ListMemory(31412)] = 58;
            valuesCache[PageTable.ListMemory(31415)] = 59;
            valuesCache[PageTable.ListMemory(31438)] = 60;
            valuesCache[PageTable.ListMemory(31457)] = 61;
            valuesCache[PageTable.ListMemory(31482)] = 62;
            valuesCache[PageTable.ListMemory(31505)] = 63;
            valuesCache[PageTable.ListMemory(32229)] = 64;
            valuesCache[PageTable.ListMemory(31545)] = 65;
            valuesCache[PageTable.ListMemory(31548)] = 66;
            valuesCache[PageTable.ListMemory(31551)] = 67;
            valuesCache[PageTable.ListMemory(31554)] = 68;
            valuesCache[PageTable.ListMemory(31557)] = 69;
            valuesCache[PageTable.ListMemory(31560)] = 70;
            valuesCache[PageTable.ListMemory(31563)] = 71;
            valuesCache[PageTable.ListMemory(31566)] = 72;
            valuesCache[PageTable.ListMemory(31569)] = 73;
            valuesCache[PageTable.ListMemory(31572)] = 74;
            valuesCache[PageTable.ListMemory(31575)] = 75;
            valuesCache[PageTable.ListMemory(31578)] = 76;
            valuesCache[PageTable.ListMemory(31581)] = 77;
            valuesCache[PageTable.ListMemory(31584)] = 78;
            valuesCache[PageTable.ListMemory(31587)] = 79;
            valuesCache[PageTable.ListMemory(31590)] = 80;
            valuesCache[PageTable.ListMemory(31593)] = 81;
            valuesCache[PageTable.ListMemory(31596)] = 82;
            valuesCache[PageTable.ListMemory(31599)] = 83;
            valuesCache[PageTable.ListMemory(31602)] = 84;
            valuesCache[PageTable.ListMemory(31605)] = 85;
            valuesCache[PageTable.ListMemory(31608)] = 86;
            valuesCache[PageTable.ListMemory(31611)] = 87;
            valuesCache[PageTable.ListMemory(31614)] = 88;
            valuesCache[PageTable.ListMemory(31617)] = 89;
            valuesCache[PageTable.ListMemory(31620)] = 90;
            valuesCache[PageTable.ListMemory(31623)] = 91;
            valuesCache[PageTable.ListMemory(31642)] = 92;
            valuesCache[PageTable.ListMemory(31649)] = 93;
            valuesCache[PageTable.ListMemory(31670)] = 94;
            // This key is assigned several times further down (97, 109, 111, 112, 117 and finally
            // 125). The indexer overwrites each time, so only the last assignment survives and it
            // maps to 125.
            valuesCache[PageTable.ListMemory(32041)] = 95;
            valuesCache[PageTable.ListMemory(38015)] = 96;
            // Same key as the 95 line; after this line it maps to 97, and later lines keep moving
            // it up.
            valuesCache[PageTable.ListMemory(32041)] = 97;
            valuesCache[PageTable.ListMemory(32054)] = 98;
            valuesCache[PageTable.ListMemory(31762)] = 99;
            valuesCache[PageTable.ListMemory(32083)] = 100;
            valuesCache[PageTable.ListMemory(32164)] = 101;
            valuesCache[PageTable.ListMemory(31961)] = 102;
            valuesCache[PageTable.ListMemory(31974)] = 103;
            valuesCache[PageTable.ListMemory(32251)] = 104;
            valuesCache[PageTable.ListMemory(32181)] = 105;
            valuesCache[PageTable.ListMemory(33275)] = 106;
            valuesCache[PageTable.ListMemory(31882)] = 107;
            valuesCache[PageTable.ListMemory(32483)] = 108;
            valuesCache[PageTable.ListMemory(32041)] = 109;
            valuesCache[PageTable.ListMemory(33388)] = 110;
            valuesCache[PageTable.ListMemory(32041)] = 111;
            valuesCache[PageTable.ListMemory(32041)] = 112;
            valuesCache[PageTable.ListMemory(31526)] = 113;
            valuesCache[PageTable.ListMemory(31031)] = 114;
            valuesCache[PageTable.ListMemory(31830)] = 115;
            valuesCache[PageTable.ListMemory(32108)] = 116;
            valuesCache[PageTable.ListMemory(32041)] = 117;
            valuesCache[PageTable.ListMemory(31948)] = 118;
            valuesCache[PageTable.ListMemory(32416)] = 119;
            valuesCache[PageTable.ListMemory(32272)] = 120;
            valuesCache[PageTable.ListMemory(32636)] = 121;
            valuesCache[PageTable.ListMemory(33740)] = 122;
            valuesCache[PageTable.ListMemory(31909)] = 123;
            valuesCache[PageTable.ListMemory(32561)] = 124;
            // Last assignment of the repeated key: from here on it maps to 125, and indices 95,
            // 97, 109, 111, 112 and 117 are no longer reached through it.
            valuesCache[PageTable.ListMemory(32041)] = 125;
            valuesCache[PageTable.ListMemory(33853)] = 126;
            valuesCache[PageTable.ListMemory(33369)] = 127;
            valuesCache[PageTable.ListMemory(31691)] = 128;
            valuesCache[PageTable.ListMemory(31712)] = 129;
            valuesCache[PageTable.ListMemory(31721)] = 130;
            valuesCache[PageTable.ListMemory(31790)] = 131;
            valuesCache[PageTable.ListMemory(31755)] = 132;
            valuesCache[PageTable.ListMemory(32741)] = 133;
            valuesCache[PageTable.ListMemory(31775)] = 134;
            valuesCache[PageTable.ListMemory(32326)] = 135;
            valuesCache[PageTable.ListMemory(32917)] = 136;
            valuesCache[PageTable.ListMemory(32434)] = 137;
            valuesCache[PageTable.ListMemory(31855)] = 138;
            valuesCache[PageTable.ListMemory(32610)] = 139;
            // This key was already given 13 near the top of the method; the reassignment leaves it
            // at 140, so index 13 is no longer reached through this name.
            valuesCache[PageTable.ListMemory(31129)] = 140;
            valuesCache[PageTable.ListMemory(32834)] = 141;
            valuesCache[PageTable.ListMemory(32283)] = 142;
            valuesCache[PageTable.ListMemory(32760)] = 143;
            valuesCache[PageTable.ListMemory(32677)] = 144;
            valuesCache[PageTable.ListMemory(32811)] = 145;
            valuesCache[PageTable.ListMemory(32890)] = 146;
            valuesCache[PageTable.ListMemory(32240)] = 147;
            valuesCache[PageTable.ListMemory(32631)] = 148;
            valuesCache[PageTable.ListMemory(32022)] = 149;
            valuesCache[PageTable.ListMemory(31993)] = 150;
            valuesCache[PageTable.ListMemory(32352)] = 151;
            valuesCache[PageTable.ListMemory(32587)] = 152;
            valuesCache[PageTable.ListMemory(32488)] = 153;
            valuesCache[PageTable.ListMemory(32135)] = 154;
            valuesCache[PageTable.ListMemory(32707)] = 155;
            valuesCache[PageTable.ListMemory(32662)] = 156;
            valuesCache[PageTable.ListMemory(32784)] = 157;
            valuesCache[PageTable.ListMemory(32204)] = 158;
            valuesCache[PageTable.ListMemory(32991)] = 159;
            valuesCache[PageTable.ListMemory(32936)] = 160;
            valuesCache[PageTable.ListMemory(32949)] = 161;
            valuesCache[PageTable.ListMemory(33015)] = 162;
            valuesCache[PageTable.ListMemory(32972)] = 163;
            valuesCache[PageTable.ListMemory(33004)] = 164;
            valuesCache[PageTable.ListMemory(32429)] = 165;
            valuesCache[PageTable.ListMemory(33028)] = 166;
            valuesCache[PageTable.ListMemory(33100)] = 167;
            valuesCache[PageTable.ListMemory(33045)] = 168;
            valuesCache[PageTable.ListMemory(33058)] = 169;
            valuesCache[PageTable.ListMemory(33081)] = 170;
            valuesCache[PageTable.ListMemory(33168)] = 171;
            valuesCache[PageTable.ListMemory(33113)] = 172;
            valuesCache[PageTable.ListMemory(33126)] = 173;
            valuesCache[PageTable.ListMemory(33149)] = 174;
            valuesCache[PageTable.ListMemory(32655)] = 175;
            valuesCache[PageTable.ListMemory(33181)] = 176;
            valuesCache[PageTable.ListMemory(33249)] = 177;
            valuesCache[PageTable.ListMemory(33194)] = 178;
            valuesCache[PageTable.ListMemory(33207)] = 179;
            valuesCache[PageTable.ListMemory(33262)] = 180;
            valuesCache[PageTable.ListMemory(33230)] = 181;
            valuesCache[PageTable.ListMemory(32873)] = 182;
            valuesCache[PageTable.ListMemory(32470)] = 183;
            valuesCache[PageTable.ListMemory(33343)] = 184;
            valuesCache[PageTable.ListMemory(33288)] = 185;
            valuesCache[PageTable.ListMemory(33301)] = 186;
            valuesCache[PageTable.ListMemory(33324)] = 187;
            valuesCache[PageTable.ListMemory(33356)] = 188;
            valuesCache[PageTable.ListMemory(32696)] = 189;
            valuesCache[PageTable.ListMemory(32566)] = 190;
            valuesCache[PageTable.ListMemory(33456)] = 191;
            valuesCache[PageTable.ListMemory(33401)] = 192;
            valuesCache[PageTable.ListMemory(33414)] = 193;
            valuesCache[PageTable.ListMemory(33480)] = 194;
            valuesCache[PageTable.ListMemory(33437)] = 195;
            valuesCache[PageTable.ListMemory(33469)] = 196;
            valuesCache[PageTable.ListMemory(32513)] = 197;
            valuesCache[PageTable.ListMemory(33493)] = 198;
            valuesCache[PageTable.ListMemory(33565)] = 199;
            valuesCache[PageTable.ListMemory(33510)] = 200;
            valuesCache[PageTable.ListMemory(33523)] = 201;
            valuesCache[PageTable.ListMemory(33546)] = 202;
            valuesCache[PageTable.ListMemory(33633)] = 203;
            valuesCache[PageTable.ListMemory(33578)] = 204;
            valuesCache[PageTable.ListMemory(33591)] = 205;
            valuesCache[PageTable.ListMemory(33614)] = 206;
            valuesCache[PageTable.ListMemory(32866)] = 207;
            valuesCache[PageTable.ListMemory(33646)] = 208;
            valuesCache[PageTable.ListMemory(33714)] = 209;
            valuesCache[PageTable.ListMemory(33659)] = 210;
            valuesCache[PageTable.ListMemory(33672)] = 211;
            valuesCache[PageTable.ListMemory(33727)] = 212;
            valuesCache[PageTable.ListMemory(33695)] = 213;
            valuesCache[PageTable.ListMemory(32728)] = 214;
            valuesCache[PageTable.ListMemory(32548)] = 215;
            valuesCache[PageTable.ListMemory(33808)] = 216;
            valuesCache[PageTable.ListMemory(33753)] = 217;
            valuesCache[PageTable.ListMemory(33766)] = 218;
            valuesCache[PageTable.ListMemory(33789)] = 219;
            valuesCache[PageTable.ListMemory(33821)] = 220;
            valuesCache[PageTable.ListMemory(32773)] = 221;
            valuesCache[PageTable.ListMemory(33834)] = 222;
            // Final entry; indices 0 to 223 are each assigned once, but repeated keys mean the
            // dictionary holds fewer than 224 entries.
            valuesCache[PageTable.ListMemory(32855)] = 223;
        }
    }
}
