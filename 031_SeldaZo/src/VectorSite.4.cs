/*
 * Maps a font name to one of fourteen canonical font names and serves per-glyph data for
 * single-byte codes 0 to 255 from static tables keyed by glyph name. TestDomain turns a name into
 * a canonical one by searching the alias rows in activeFont. AllocateReference and RegisterAspect
 * then pick the same glyph-name-to-index dictionary for a font. AllocateReference pairs that
 * dictionary with a width table to build a width array; RegisterAspect pairs it with per-glyph
 * byte arrays stored on the instance, which TestNetwork reads through the chain code → name →
 * index → bytes. RegisterAspect must run before TestNetwork, and EnableOutline fills the default
 * font's dictionary.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal partial class VectorSite : DatabaseList
    {
        /// <summary>
        /// Builds a flat array of 768 ints holding 256 triples (code, code, width), one per code.
        /// For code i, userDataSet[i] is looked up in the font's name-to-index dictionary, and that
        /// index selects the width. Example: if userDataSet[65] names a glyph with index 7 and
        /// widthTable[7] is 600, slots 195, 196 and 197 hold 65, 65 and 600. Returns null only when
        /// the selected width table is null. An empty name throws in Substring(1).
        /// </summary>
        internal static int[] AllocateReference(string lastPropStore, string[] userDataSet)
        {
            // These defaults match the first branch, so a canonical name that no branch lists
            // still gets the default font's tables.
            int[] widthTable = captionCollection;
            int[] fadeInstance = null;
            Dictionary<string, int> orPanel = parentColor;

            // The first character is dropped before normalizing. TestDomain always returns a
            // canonical name or the default, so the chain below only has to compare against
            // canonical names.
            lastPropStore = TestDomain(lastPropStore.Substring(1));

            // In each branch the dictionary's values are positions in the width table picked with
            // it, so the two must belong to the same font.
            if (lastPropStore == Activity.ExtractEditor(43304))
            {
                widthTable = captionCollection;
                orPanel = parentColor;
            }
            else if (lastPropStore == Activity.ExtractEditor(43323))
            {
                widthTable = currentTimer;
                orPanel = parentQuery;
            }
            else if (lastPropStore == Activity.ExtractEditor(43352))
            {
                widthTable = log;
                orPanel = addressEnabled;
            }
            else if (lastPropStore == Activity.ExtractEditor(43395))
            {
                widthTable = nextGenerator;
                orPanel = keywordsID;
            }
            else if (lastPropStore == Activity.ExtractEditor(43430))
            {
                widthTable = filterHeader;
                orPanel = categoryInitialized;
            }
            else if (lastPropStore == Activity.ExtractEditor(43445))
            {
                widthTable = lastSession;
                orPanel = windowInstance;
            }
            else if (lastPropStore == Activity.ExtractEditor(43470))
            {
                widthTable = dataAvailable;
                orPanel = activeMessage;
            }
            else if (lastPropStore == Activity.ExtractEditor(43509))
            {
                widthTable = variableCollection;
                orPanel = lastColor;
            }
            else if (lastPropStore == Activity.ExtractEditor(43540))
            {
                widthTable = propStoreInitialized;
                orPanel = messageInstance;
            }
            else if (lastPropStore == Activity.ExtractEditor(43563))
            {
                widthTable = session;
                orPanel = lockList;
            }
            else if (lastPropStore == Activity.ExtractEditor(43584))
            {
                widthTable = activeContainer;
                orPanel = rootColor;
            }
            else if (lastPropStore == Activity.ExtractEditor(43617))
            {
                widthTable = firstGenerator;
                orPanel = handlerPosition;
            }
            else if (lastPropStore == Activity.ExtractEditor(43065))
            {
                widthTable = queryMap;
                orPanel = lastSyncObject;
            }
            else if (lastPropStore == Activity.ExtractEditor(43078))
            {
                widthTable = windowInitialized;
                orPanel = namesHeader;
            }

            double maxFilenameLength = 0;

            if (widthTable != null)
            {
                fadeInstance = new int[256 * 3];
                for (int i = 0; i < 256; i++)
                {
                    // Reset for every code, so a code with no name or an unknown name gets 0
                    // instead of the previous code's width.
                    maxFilenameLength = 0;
                    // userDataSet is indexed by code, so it needs at least 256 entries; a null
                    // entry marks a code with no glyph.
                    string metaUpdated = userDataSet[i];

                    if (metaUpdated != null)
                    {
                        int cancelContainer = 0;

                        // On a miss, TryGetValue leaves cancelContainer at 0, but the width is
                        // only read on a hit.
                        if (orPanel.TryGetValue(metaUpdated, out cancelContainer))
                        {
                            maxFilenameLength = widthTable[cancelContainer];
                        }
                    }

                    // Every triple is written even when the width is 0, so the array always covers
                    // all 256 codes in order.
                    fadeInstance[3 * i] = i;
                    fadeInstance[3 * i + 1] = i;
                    // The width comes from an int table, so the cast back from double loses
                    // nothing.
                    fadeInstance[3 * i + 2] = (int) maxFilenameLength;
                }
            }

            return fadeInstance;
        }

        /// <summary>
        /// Reports whether a cleaned name appears in any alias row of activeFont. If the name
        /// starts with the ExtractEditor(1) string, its first character is dropped; unlike the
        /// other callers, nothing is dropped otherwise. Every occurrence of the
        /// ExtractEditor(43642) string is then removed. Array.IndexOf compares strings by ordinal
        /// equality, so the match is exact and case-sensitive.
        /// </summary>
        internal static bool UpdateDockingPane(string lastPropStore)
        {
            if (lastPropStore.StartsWith(Activity.ExtractEditor(1)))
            {
                lastPropStore = lastPropStore.Substring(1);
            }

            lastPropStore = lastPropStore.Replace(Activity.ExtractEditor(43642), "");

            for (int i = 0; i < activeFont.Length; i++)
            {
                if (System.Array.IndexOf(activeFont[i], lastPropStore) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Normalizes a font name to the first entry of the first activeFont row that contains it,
        /// after removing every occurrence of the ExtractEditor(43642) string. Example: with a row
        /// {A, B, C}, the input C gives A. Callers strip any leading character themselves before
        /// calling.
        /// </summary>
        internal static string TestDomain(string lastPropStore)
        {
            // This initial value is never returned: it is always replaced either by a row's first
            // entry or by the default name.
            string result = lastPropStore;

            lastPropStore = lastPropStore.Replace(Activity.ExtractEditor(43642), "");

            bool data = false;

            for (int i = 0; i < activeFont.Length; i++)
            {
                if (System.Array.IndexOf(activeFont[i], lastPropStore) != -1)
                {
                    result = activeFont[i][0];
                    data = true;
                    // The first matching row wins, so a name listed in two rows resolves through
                    // the earlier row.
                    break;
                }
            }

            // A name found in no row falls back to the default font name, the one
            // AllocateReference and RegisterAspect pair with parentColor, and never to the input
            // itself.
            if (!data)
            {
                result = Activity.ExtractEditor(43304);
            }

            return result;
        }

        /// <summary>
        /// Binds this instance to one font. nodeList gets that font's glyph-name-to-index
        /// dictionary, the same one AllocateReference uses, and logInitialized gets the matching
        /// per-glyph byte arrays that TestNetwork indexes. The name is normalized as in
        /// AllocateReference, so unknown names land on the default font. Must run before
        /// TestNetwork, which reads nodeList.
        /// </summary>
        internal void RegisterAspect(string lastPropStore)
        {
            lastPropStore = TestDomain(lastPropStore.Substring(1));

            if (lastPropStore == Activity.ExtractEditor(43304))
            {
                nodeList = parentColor;
                logInitialized = cancelPosition;
            }
            else if (lastPropStore == Activity.ExtractEditor(43323))
            {
                nodeList = parentQuery;
                logInitialized = childHandler;
            }
            else if (lastPropStore == Activity.ExtractEditor(43352))
            {
                nodeList = addressEnabled;
                logInitialized = valuesInitialized;
            }
            else if (lastPropStore == Activity.ExtractEditor(43395))
            {
                nodeList = keywordsID;
                logInitialized = rootData;
            }
            else if (lastPropStore == Activity.ExtractEditor(43430))
            {
                nodeList = categoryInitialized;
                logInitialized = outputEnabled;
            }
            else if (lastPropStore == Activity.ExtractEditor(43445))
            {
                nodeList = windowInstance;
                logInitialized = previousSyncObject;
            }
            else if (lastPropStore == Activity.ExtractEditor(43470))
            {
                nodeList = activeMessage;
                logInitialized = categoryLength;
            }
            else if (lastPropStore == Activity.ExtractEditor(43509))
            {
                nodeList = lastColor;
                logInitialized = firstName;
            }
            else if (lastPropStore == Activity.ExtractEditor(43540))
            {
                nodeList = messageInstance;
                logInitialized = namesCount;
            }
            else if (lastPropStore == Activity.ExtractEditor(43563))
            {
                nodeList = lockList;
                logInitialized = cancelAvailable;
            }
            else if (lastPropStore == Activity.ExtractEditor(43584))
            {
                nodeList = rootColor;
                logInitialized = nextVersion;
            }
            else if (lastPropStore == Activity.ExtractEditor(43617))
            {
                nodeList = handlerPosition;
                logInitialized = versionList;
            }
            else if (lastPropStore == Activity.ExtractEditor(43065))
            {
                nodeList = lastSyncObject;
                logInitialized = handlerInstance;
                // Only these last two fonts set PrintActivator to 4 and store their canonical name
                // in ResolveCommand. Every other branch leaves both fields as they were, so values
                // from an earlier call on this instance remain.
                PrintActivator = 4;
                ResolveCommand = Activity.ExtractEditor(43065);
            }
            else if (lastPropStore == Activity.ExtractEditor(43078))
            {
                nodeList = namesHeader;
                logInitialized = firstFont;
                PrintActivator = 4;
                ResolveCommand = Activity.ExtractEditor(43078);
            }

            // Set after the branches, so every font gets the same unit box and the same single
            // encoding record.
            handlerMap = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            activeVariable = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encoding = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the Windows Unicode BMP pair in OpenType cmap
            // numbering; the record carries Adobe standard encoding for the character mapping.
            encoding.PlatformID = 3;
            encoding.EncodingID = 1;
            encoding.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.AdobeStandardEncoding;

            activeVariable[0] = encoding;
            rootSyncObject = encoding;
        }

        /// <summary>
        /// Returns a code's byte data by following code → glyph name through idInitialized, then
        /// name → index through nodeList, then index → entry of logInitialized. Codes of 256 or
        /// more, a null name and a name missing from nodeList all give null. It relies on
        /// RegisterAspect having set nodeList and logInitialized.
        /// </summary>
        internal byte[] TestNetwork(int lastPropStore)
        {
            byte[] data = null;

            if (lastPropStore < 256)
            {
                string metaUpdated = null;
                metaUpdated = idInitialized[lastPropStore];

                if (metaUpdated != null)
                {
                    int cancelContainer = 0;

                    if (nodeList.TryGetValue(metaUpdated, out cancelContainer))
                    {
                        data = logInitialized[cancelContainer];
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Does the reverse of the code-to-name table: a linear scan of idInitialized for the first
        /// slot that equals the name. When nothing matches it returns 0, the same value as a match
        /// at slot 0.
        /// </summary>
        internal override int ExitTextFile(string lastPropStore)
        {
            int result = 0;
            for (int i = 0; i < idInitialized.Length; i++)
            {
                if (idInitialized[i] == lastPropStore)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Maps the typographic quotes and the en dash from their Unicode code points to the
        /// single-byte positions these characters hold in Windows-1252. Every value not listed is
        /// returned unchanged. Example: 0x201C (8220) becomes 0x93 (147).
        /// </summary>
        internal override int IncreaseBookmark(int lastPropStore)
        {
            switch (lastPropStore)
            {
                case 0x2018: // leftsinglequotemark
                    lastPropStore = 0x91;
                    break;
                case 0x2019: // rightsinglequotemark
                    lastPropStore = 0x92;
                    break;
                case 0x201C:
                    lastPropStore = 0x93;
                    break;
                case 0x201D:
                    lastPropStore = 0x94;
                    break;
                case 0x2013: // endash
                    lastPropStore = 0x96;
                    break;
                // These two cases have an empty body, so they return unchanged just like any value
                // not listed.
                case 0x201A:
                case 0x201B:
                    break;
            }

            return lastPropStore;
        }

        /// <summary>
        /// Builds each glyph through a new TreeNodeHelper tied to this font, passing it the code
        /// and the target path. The double argument is not passed on.
        /// </summary>
        protected override GlyphDefinition InsertVector(int lastPropStore, double userDataSet, ExtensibleGraphicPath nextFilter)
        {
            TreeNodeHelper lineTable = new TreeNodeHelper(this);
            return lineTable.ExtractEditor(lastPropStore, nextFilter);
        }

        /// <summary>
        /// Rebuilds parentColor, the default font's glyph-name-to-index dictionary, with values 0
        /// to 223. AllocateReference and RegisterAspect read it for the default font, so it must be
        /// filled before either looks up a glyph through it. A new dictionary is assigned, so
        /// entries left from before are dropped. Because values are set through the indexer, a
        /// repeated key keeps only its last index.
        /// </summary>
        private static void EnableOutline()
        {
            parentColor = new Dictionary<string, int>();
            parentColor[Activity.ExtractEditor(31891)] = 0;
            parentColor[Activity.ExtractEditor(31902)] = 1;
            parentColor[Activity.ExtractEditor(31915)] = 2;
            parentColor[Activity.ExtractEditor(31932)] = 3;
            parentColor[Activity.ExtractEditor(31953)] = 4;
            parentColor[Activity.ExtractEditor(31966)] = 5;
            parentColor[Activity.ExtractEditor(31981)] = 6;
            parentColor[Activity.ExtractEditor(32770)] = 7;
            parentColor[Activity.ExtractEditor(32021)] = 8;
            parentColor[Activity.ExtractEditor(32040)] = 9;
            parentColor[Activity.ExtractEditor(32061)] = 10;
            parentColor[Activity.ExtractEditor(32078)] = 11;
            parentColor[Activity.ExtractEditor(32087)] = 12;
            parentColor[Activity.ExtractEditor(32098)] = 13;
            parentColor[Activity.ExtractEditor(32111)] = 14;
            parentColor[Activity.ExtractEditor(32124)] = 15;
            parentColor[Activity.ExtractEditor(32135)] = 16;
            parentColor[Activity.ExtractEditor(32144)] = 17;
            parentColor[Activity.ExtractEditor(32151)] = 18;
            parentColor[Activity.ExtractEditor(32158)] = 19;
            parentColor[Activity.ExtractEditor(32169)] = 20;
            parentColor[Activity.ExtractEditor(32178)] = 21;
            parentColor[Activity.ExtractEditor(32187)] = 22;
            parentColor[Activity.ExtractEditor(32194)] = 23;
            parentColor[Activity.ExtractEditor(32205)] = 24;
            parentColor[Activity.ExtractEditor(32216)] = 25;
            parentColor[Activity.ExtractEditor(32225)] = 26;
            parentColor[Activity.ExtractEditor(32236)] = 27;
            parentColor[Activity.ExtractEditor(32255)] = 28;
            parentColor[Activity.ExtractEditor(32264)] = 29;
            parentColor[Activity.ExtractEditor(32275)] = 30;
            parentColor[Activity.ExtractEditor(32290)] = 31;
            parentColor[Activity.ExtractEditor(32307)] = 32;
            parentColor[Activity.ExtractEditor(32312)] = 33;
            parentColor[Activity.ExtractEditor(32315)] = 34;
            parentColor[Activity.ExtractEditor(32318)] = 35;
            parentColor[Activity.ExtractEditor(32321)] = 36;
            parentColor[Activity.ExtractEditor(32324)] = 37;
            parentColor[Activity.ExtractEditor(32327)] = 38;
            parentColor[Activity.ExtractEditor(32330)] = 39;
            parentColor[Activity.ExtractEditor(166)] = 40;
            parentColor[Activity.ExtractEditor(32333)] = 41;
            parentColor[Activity.ExtractEditor(32336)] = 42;
            parentColor[Activity.ExtractEditor(32339)] = 43;
            parentColor[Activity.ExtractEditor(32342)] = 44;
            parentColor[Activity.ExtractEditor(32345)] = 45;
            parentColor[Activity.ExtractEditor(32348)] = 46;
            parentColor[Activity.ExtractEditor(32351)] = 47;
            parentColor[Activity.ExtractEditor(32354)] = 48;
            parentColor[Activity.ExtractEditor(32357)] = 49;
            parentColor[Activity.ExtractEditor(32360)] = 50;
            parentColor[Activity.ExtractEditor(32363)] = 51;
            parentColor[Activity.ExtractEditor(32366)] = 52;
            parentColor[Activity.ExtractEditor(32369)] = 53;
            parentColor[Activity.ExtractEditor(163)] = 54;
            parentColor[Activity.ExtractEditor(32372)] = 55;
            parentColor[Activity.ExtractEditor(32375)] = 56;
            parentColor[Activity.ExtractEditor(32378)] = 57;
            parentColor[Activity.ExtractEditor(32381)] = 58;
            parentColor[Activity.ExtractEditor(32384)] = 59;
            parentColor[Activity.ExtractEditor(32407)] = 60;
            parentColor[Activity.ExtractEditor(32426)] = 61;
            parentColor[Activity.ExtractEditor(32451)] = 62;
            parentColor[Activity.ExtractEditor(32474)] = 63;
            parentColor[Activity.ExtractEditor(33192)] = 64;
            parentColor[Activity.ExtractEditor(32514)] = 65;
            parentColor[Activity.ExtractEditor(32517)] = 66;
            parentColor[Activity.ExtractEditor(32520)] = 67;
            parentColor[Activity.ExtractEditor(30634)] = 68;
            parentColor[Activity.ExtractEditor(32523)] = 69;
            parentColor[Activity.ExtractEditor(32526)] = 70;
            parentColor[Activity.ExtractEditor(31032)] = 71;
            parentColor[Activity.ExtractEditor(32529)] = 72;
            parentColor[Activity.ExtractEditor(32532)] = 73;
            parentColor[Activity.ExtractEditor(32535)] = 74;
            parentColor[Activity.ExtractEditor(32538)] = 75;
            parentColor[Activity.ExtractEditor(32541)] = 76;
            parentColor[Activity.ExtractEditor(32544)] = 77;
            parentColor[Activity.ExtractEditor(32547)] = 78;
            parentColor[Activity.ExtractEditor(32550)] = 79;
            parentColor[Activity.ExtractEditor(32553)] = 80;
            parentColor[Activity.ExtractEditor(32556)] = 81;
            parentColor[Activity.ExtractEditor(32559)] = 82;
            parentColor[Activity.ExtractEditor(32562)] = 83;
            parentColor[Activity.ExtractEditor(32565)] = 84;
            parentColor[Activity.ExtractEditor(32568)] = 85;
            parentColor[Activity.ExtractEditor(32571)] = 86;
            parentColor[Activity.ExtractEditor(32574)] = 87;
            parentColor[Activity.ExtractEditor(32577)] = 88;
            parentColor[Activity.ExtractEditor(32580)] = 89;
            parentColor[Activity.ExtractEditor(32583)] = 90;
            parentColor[Activity.ExtractEditor(32586)] = 91;
            parentColor[Activity.ExtractEditor(32605)] = 92;
            parentColor[Activity.ExtractEditor(32612)] = 93;
            parentColor[Activity.ExtractEditor(32633)] = 94;
            parentColor[Activity.ExtractEditor(33004)] = 95;
            parentColor[Activity.ExtractEditor(38978)] = 96;
            parentColor[Activity.ExtractEditor(33004)] = 97;
            parentColor[Activity.ExtractEditor(33017)] = 98;
            parentColor[Activity.ExtractEditor(32725)] = 99;
            parentColor[Activity.ExtractEditor(33046)] = 100;
            parentColor[Activity.ExtractEditor(33127)] = 101;
            parentColor[Activity.ExtractEditor(32924)] = 102;
            parentColor[Activity.ExtractEditor(32937)] = 103;
            parentColor[Activity.ExtractEditor(33214)] = 104;
            parentColor[Activity.ExtractEditor(33144)] = 105;
            parentColor[Activity.ExtractEditor(34238)] = 106;
            parentColor[Activity.ExtractEditor(32845)] = 107;
            parentColor[Activity.ExtractEditor(33446)] = 108;
            parentColor[Activity.ExtractEditor(33004)] = 109;
            parentColor[Activity.ExtractEditor(34351)] = 110;
            parentColor[Activity.ExtractEditor(33004)] = 111;
            parentColor[Activity.ExtractEditor(33004)] = 112;
            parentColor[Activity.ExtractEditor(32495)] = 113;
            parentColor[Activity.ExtractEditor(32000)] = 114;
            parentColor[Activity.ExtractEditor(32793)] = 115;
            parentColor[Activity.ExtractEditor(33071)] = 116;
            parentColor[Activity.ExtractEditor(33004)] = 117;
            parentColor[Activity.ExtractEditor(32911)] = 118;
            parentColor[Activity.ExtractEditor(33379)] = 119;
            parentColor[Activity.ExtractEditor(33235)] = 120;
            parentColor[Activity.ExtractEditor(33599)] = 121;
            parentColor[Activity.ExtractEditor(34703)] = 122;
            parentColor[Activity.ExtractEditor(32872)] = 123;
            parentColor[Activity.ExtractEditor(33524)] = 124;
            // This is the last write for this key, which earlier lines set to 95, 97, 109, 111,
            // 112 and 117. Lookups give 125, and no key maps to those earlier indices.
            parentColor[Activity.ExtractEditor(33004)] = 125;
            parentColor[Activity.ExtractEditor(34816)] = 126;
            parentColor[Activity.ExtractEditor(34332)] = 127;
            parentColor[Activity.ExtractEditor(32654)] = 128;
            parentColor[Activity.ExtractEditor(32675)] = 129;
            parentColor[Activity.ExtractEditor(32684)] = 130;
            parentColor[Activity.ExtractEditor(32753)] = 131;
            parentColor[Activity.ExtractEditor(32718)] = 132;
            parentColor[Activity.ExtractEditor(33704)] = 133;
            parentColor[Activity.ExtractEditor(32738)] = 134;
            parentColor[Activity.ExtractEditor(33289)] = 135;
            parentColor[Activity.ExtractEditor(33880)] = 136;
            parentColor[Activity.ExtractEditor(33397)] = 137;
            parentColor[Activity.ExtractEditor(32818)] = 138;
            parentColor[Activity.ExtractEditor(33573)] = 139;
            // This key was already set to 13 above; this later write replaces it, so lookups give
            // 140 and no key maps to index 13.
            parentColor[Activity.ExtractEditor(32098)] = 140;
            parentColor[Activity.ExtractEditor(33797)] = 141;
            parentColor[Activity.ExtractEditor(33246)] = 142;
            parentColor[Activity.ExtractEditor(33723)] = 143;
            parentColor[Activity.ExtractEditor(33640)] = 144;
            parentColor[Activity.ExtractEditor(33774)] = 145;
            parentColor[Activity.ExtractEditor(33853)] = 146;
            parentColor[Activity.ExtractEditor(33203)] = 147;
            parentColor[Activity.ExtractEditor(33594)] = 148;
            parentColor[Activity.ExtractEditor(32985)] = 149;
            parentColor[Activity.ExtractEditor(32956)] = 150;
            parentColor[Activity.ExtractEditor(33315)] = 151;
            parentColor[Activity.ExtractEditor(33550)] = 152;
            parentColor[Activity.ExtractEditor(33451)] = 153;
            parentColor[Activity.ExtractEditor(33098)] = 154;
            parentColor[Activity.ExtractEditor(33670)] = 155;
            parentColor[Activity.ExtractEditor(33625)] = 156;
            parentColor[Activity.ExtractEditor(33747)] = 157;
            parentColor[Activity.ExtractEditor(33167)] = 158;
            parentColor[Activity.ExtractEditor(33954)] = 159;
            parentColor[Activity.ExtractEditor(33899)] = 160;
            parentColor[Activity.ExtractEditor(33912)] = 161;
            parentColor[Activity.ExtractEditor(33978)] = 162;
            parentColor[Activity.ExtractEditor(33935)] = 163;
            parentColor[Activity.ExtractEditor(33967)] = 164;
            parentColor[Activity.ExtractEditor(33392)] = 165;
            parentColor[Activity.ExtractEditor(33991)] = 166;
            parentColor[Activity.ExtractEditor(34063)] = 167;
            parentColor[Activity.ExtractEditor(34008)] = 168;
            parentColor[Activity.ExtractEditor(34021)] = 169;
            parentColor[Activity.ExtractEditor(34044)] = 170;
            parentColor[Activity.ExtractEditor(34131)] = 171;
            parentColor[Activity.ExtractEditor(34076)] = 172;
            parentColor[Activity.ExtractEditor(34089)] = 173;
            parentColor[Activity.ExtractEditor(34112)] = 174;
            parentColor[Activity.ExtractEditor(33618)] = 175;
            parentColor[Activity.ExtractEditor(34144)] = 176;
            parentColor[Activity.ExtractEditor(34212)] = 177;
            parentColor[Activity.ExtractEditor(34157)] = 178;
            parentColor[Activity.ExtractEditor(34170)] = 179;
            parentColor[Activity.ExtractEditor(34225)] = 180;
            parentColor[Activity.ExtractEditor(34193)] = 181;
            parentColor[Activity.ExtractEditor(33836)] = 182;
            parentColor[Activity.ExtractEditor(33433)] = 183;
            parentColor[Activity.ExtractEditor(34306)] = 184;
            parentColor[Activity.ExtractEditor(34251)] = 185;
            parentColor[Activity.ExtractEditor(34264)] = 186;
            parentColor[Activity.ExtractEditor(34287)] = 187;
            parentColor[Activity.ExtractEditor(34319)] = 188;
            parentColor[Activity.ExtractEditor(33659)] = 189;
            parentColor[Activity.ExtractEditor(33529)] = 190;
            parentColor[Activity.ExtractEditor(34419)] = 191;
            parentColor[Activity.ExtractEditor(34364)] = 192;
            parentColor[Activity.ExtractEditor(34377)] = 193;
            parentColor[Activity.ExtractEditor(34443)] = 194;
            parentColor[Activity.ExtractEditor(34400)] = 195;
            parentColor[Activity.ExtractEditor(34432)] = 196;
            parentColor[Activity.ExtractEditor(33476)] = 197;
            parentColor[Activity.ExtractEditor(34456)] = 198;
            parentColor[Activity.ExtractEditor(34528)] = 199;
            parentColor[Activity.ExtractEditor(34473)] = 200;
            parentColor[Activity.ExtractEditor(34486)] = 201;
            parentColor[Activity.ExtractEditor(34509)] = 202;
            parentColor[Activity.ExtractEditor(34596)] = 203;
            parentColor[Activity.ExtractEditor(34541)] = 204;
            parentColor[Activity.ExtractEditor(34554)] = 205;
            parentColor[Activity.ExtractEditor(34577)] = 206;
            parentColor[Activity.ExtractEditor(33829)] = 207;
            parentColor[Activity.ExtractEditor(34609)] = 208;
            parentColor[Activity.ExtractEditor(34677)] = 209;
            parentColor[Activity.ExtractEditor(34622)] = 210;
            parentColor[Activity.ExtractEditor(34635)] = 211;
            parentColor[Activity.ExtractEditor(34690)] = 212;
            parentColor[Activity.ExtractEditor(34658)] = 213;
            parentColor[Activity.ExtractEditor(33691)] = 214;
            parentColor[Activity.ExtractEditor(33511)] = 215;
            parentColor[Activity.ExtractEditor(34771)] = 216;
            parentColor[Activity.ExtractEditor(34716)] = 217;
            parentColor[Activity.ExtractEditor(34729)] = 218;
            parentColor[Activity.ExtractEditor(34752)] = 219;
            parentColor[Activity.ExtractEditor(34784)] = 220;
            parentColor[Activity.ExtractEditor(33736)] = 221;
            parentColor[Activity.ExtractEditor(34797)] = 222;
            // The highest index is 223, so any width table or byte-data table paired with this
            // dictionary needs at least 224 entries.
            parentColor[Activity.ExtractEditor(33818)] = 223;
        }
    }
}
