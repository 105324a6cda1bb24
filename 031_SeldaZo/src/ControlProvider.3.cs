/*
 * Selects per-font glyph tables and builds glyph width and byte lookups keyed by one-byte
 * character codes. A font name is first reduced to a canonical group name by FindDialog, which
 * searches the static dataAvailable groups. GenerateXmlFile uses that name to point the instance
 * fields parentContainer (glyph name to index) and parentQuery (per-index data) at one of several
 * static table pairs, and DetachStore later reads through them. InsertIcon does the same selection
 * statically and returns width triples. ListDomain fills rootQuery, the default name-to-index
 * table that both selection paths fall back to, so it must run before either reads it.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ControlProvider : AddinScope
    {
        /// <summary>
        /// Binds this instance to one font's tables and sets up a single encoding record. Must run
        /// before DetachStore, which reads the two fields chosen here. The first character of the
        /// argument is dropped before lookup, so an empty string throws from Substring and null
        /// throws before any field changes.
        /// </summary>
        internal void GenerateXmlFile(string logPosition)
        {

            // FindDialog returns either the first name of the matching dataAvailable group or the
            // SearchEditor(43304) name. For example, any unknown name falls back to
            // SearchEditor(43304), which the first branch below matches, so unknown fonts get
            // rootQuery and parentWrapper.
            logPosition = FindDialog(logPosition.Substring(1));

            // Each branch pairs a name-to-index dictionary with the data that its indexes point
            // into, so the two fields must always be changed together. If the canonical name
            // matches no branch, both fields keep whatever they held before.
            if (logPosition == DomainResolver.SearchEditor(43304))
            {

                parentContainer = rootQuery;
                parentQuery = parentWrapper;
            }
            else if (logPosition == DomainResolver.SearchEditor(43323))
            {

                parentContainer = dataCount;
                parentQuery = userDataSet;
            }
            else if (logPosition == DomainResolver.SearchEditor(43352))
            {

                parentContainer = timerAvailable;
                parentQuery = keywordsCollection;
            }
            else if (logPosition == DomainResolver.SearchEditor(43395))
            {

                parentContainer = lineAvailable;
                parentQuery = parentFilter;
            }
            else if (logPosition == DomainResolver.SearchEditor(43430))
            {

                parentContainer = fontHandle;
                parentQuery = rootManager;
            }
            else if (logPosition == DomainResolver.SearchEditor(43445))
            {

                parentContainer = versionList;
                parentQuery = nextColor;
            }
            else if (logPosition == DomainResolver.SearchEditor(43470))
            {

                parentContainer = childNames;
                parentQuery = syncObjectHandle;
            }
            else if (logPosition == DomainResolver.SearchEditor(43509))
            {

                parentContainer = containerID;
                parentQuery = dataLength;
            }
            else if (logPosition == DomainResolver.SearchEditor(43540))
            {

                parentContainer = activeAddress;
                parentQuery = propStoreToken;
            }
            else if (logPosition == DomainResolver.SearchEditor(43563))
            {

                parentContainer = childOptions;
                parentQuery = firstName;
            }
            else if (logPosition == DomainResolver.SearchEditor(43584))
            {

                parentContainer = windowID;
                parentQuery = namesCollection;
            }
            else if (logPosition == DomainResolver.SearchEditor(43617))
            {

                parentContainer = nextSyncObject;
                parentQuery = currentLock;
            }
            else if (logPosition == DomainResolver.SearchEditor(43065))
            {

                // Only this branch and the next one also set AddReference to 4 and store their
                // canonical name in BuildDeployment. Every other branch leaves those two members
                // unchanged.
                parentContainer = variableHeader;
                parentQuery = firstWrapper;
                AddReference = 4;
                BuildDeployment = DomainResolver.SearchEditor(43065);
            }
            else if (logPosition == DomainResolver.SearchEditor(43078))
            {

                parentContainer = messageID;
                parentQuery = nameAvailable;
                AddReference = 4;
                BuildDeployment = DomainResolver.SearchEditor(43078);
            }

            // Runs whichever branch was taken, so the bounding box and the encoding table are
            // replaced on every call.
            queryEnabled = new BoundingBox(0, 0, 1, 1);
            // The encoding table holds exactly one record, and variableCache refers to that same
            // object rather than a copy.
            lineSet = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is paired with the Unicode encoding for the only record
            // the font exposes.
            encodingRecord.PlatformID = 3;
            encodingRecord.EncodingID = 1;
            encodingRecord.Encoding = PdfFontEncoding.Unicode;
            lineSet[0] = encodingRecord;
            variableCache = encodingRecord;
        }

        /// <summary>
        /// Remaps five specific input codes to smaller codes and returns every other value
        /// unchanged. For example, 8217 returns 146, 8211 returns 150 and 65 returns 65.
        /// </summary>
        internal override int JoinFunction(int logPosition)
        {

            // 8211 is tested before the switch. The switch covers the other four remapped codes,
            // and anything else falls through with its original value.
            if (logPosition == 8211)
                logPosition = 150;

            else
                switch (logPosition)
                {
                    case 8216:
                        logPosition = 145;
                        break;
                    case 8217:
                        logPosition = 146;
                        break;
                    case 8220:
                        logPosition = 147;
                        break;
                    case 8221:
                        logPosition = 148;
                        break;
                }
            return logPosition;
        }

        /// <summary>
        /// Ignores the double argument and creates a new SymbolTree bound to this provider on every
        /// call. The code and path are passed straight to its SearchEditor, and whatever glyph that
        /// returns is the result.
        /// </summary>
        protected override GlyphDefinition SaveTemplate(int logPosition, double managerInitialized, ExtensibleGraphicPath pathHeader)
        {
            return new SymbolTree(this).SearchEditor(logPosition, pathHeader);
        }

        /// <summary>
        /// Returns the byte data stored for a character code in the tables chosen by
        /// GenerateXmlFile, or null. The lookup goes in three steps: code to glyph name through
        /// namesLength, name to index through parentContainer, then index to bytes through
        /// parentQuery.
        /// </summary>
        internal byte[] DetachStore(int logPosition)
        {
            byte[] glyphData = null;
            // Codes of 256 or more skip the lookup and return null.
            if (logPosition < 256)
            {
                string glyphName = null;
                // A code with no name (null) returns null without touching the dictionary.
                glyphName = namesLength[logPosition];
                if (glyphName != null)
                {
                    int glyphIndex = 0;
                    // A name missing from the selected dictionary leaves glyphData null. The index
                    // found here must be valid for parentQuery.
                    if (parentContainer.TryGetValue(glyphName, out glyphIndex) == true)
                    {
                        glyphData = parentQuery[glyphIndex];
                    }
                }
            }
            return glyphData;
        }

        /// <summary>
        /// Reverse of the namesLength lookup: finds the first code whose glyph name equals the
        /// argument, using ordinal string equality. A name that is not found also returns 0, the
        /// same value as a match at index 0.
        /// </summary>
        internal override int CopyTextFile(string logPosition)
        {
            int code = 0;
            // Stops at the first match, so if a name appears at both 40 and 90 the result is 40.
            for (int i = 0; i < namesLength.Length; i++)
            {
                if (namesLength[i] == logPosition)
                {
                    code = i;
                    break;
                }
            }
            return code;
        }

        /// <summary>
        /// Builds a width table for 256 codes. The array of names supplies the glyph name for each
        /// code, and the font name selects which static widths and name-to-index tables to use.
        /// Returns null only when the selected widths array is null. The names array must hold at
        /// least 256 entries, with null allowed for unused codes.
        /// </summary>
        internal static int[] InsertIcon(string logPosition, string[] managerInitialized)
        {

            // These defaults (url with rootQuery) stay in effect when the canonical name matches
            // no branch below. Like GenerateXmlFile, the first character of the name is dropped
            // before FindDialog canonicalizes it.
            int[] widths = url;
            int[] result = null;
            Dictionary<string, int> nameIndices = rootQuery;
            logPosition = FindDialog(logPosition.Substring(1));

            // Each widths array is paired with the dictionary whose index values point into it.
            // These are the same dictionaries GenerateXmlFile pairs with its per-index data.
            if (logPosition == DomainResolver.SearchEditor(43304))
            {
                widths = url;
                nameIndices = rootQuery;
            }
            else if (logPosition == DomainResolver.SearchEditor(43323))
            {
                widths = keywordsID;
                nameIndices = dataCount;
            }
            else if (logPosition == DomainResolver.SearchEditor(43352))
            {
                widths = timerCount;
                nameIndices = timerAvailable;
            }
            else if (logPosition == DomainResolver.SearchEditor(43395))
            {
                widths = nodeLength;
                nameIndices = lineAvailable;
            }
            else if (logPosition == DomainResolver.SearchEditor(43430))
            {
                widths = nextVariable;
                nameIndices = fontHandle;
            }
            else if (logPosition == DomainResolver.SearchEditor(43445))
            {
                widths = namesPosition;
                nameIndices = versionList;
            }
            else if (logPosition == DomainResolver.SearchEditor(43470))
            {
                widths = nextKeywords;
                nameIndices = childNames;
            }
            else if (logPosition == DomainResolver.SearchEditor(43509))
            {
                widths = wrapperInitialized;
                nameIndices = containerID;
            }
            else if (logPosition == DomainResolver.SearchEditor(43540))
            {
                widths = namesCache;
                nameIndices = activeAddress;
            }
            else if (logPosition == DomainResolver.SearchEditor(43563))
            {
                widths = cancelID;
                nameIndices = childOptions;
            }
            else if (logPosition == DomainResolver.SearchEditor(43584))
            {
                widths = previousReason;
                nameIndices = windowID;
            }
            else if (logPosition == DomainResolver.SearchEditor(43617))
            {
                widths = generatorAvailable;
                nameIndices = nextSyncObject;
            }
            else if (logPosition == DomainResolver.SearchEditor(43065))
            {
                widths = childSyncObject;
                nameIndices = variableHeader;
            }
            else if (logPosition == DomainResolver.SearchEditor(43078))
            {
                widths = rootFont;
                nameIndices = messageID;
            }

            // width is reset for every code, so a missing name or glyph yields 0 rather than the
            // previous code's width.
            double width = 0.0;
            if (widths != null)
            {
                // Three ints per code give 768 entries. Each triple is (first code, last code,
                // width), and here the first and last codes are always equal.
                result = new int[3 * 256];
                for (int code = 0; code < 256; code++)
                {
                    width = 0;
                    string glyphName = managerInitialized[code];
                    if (glyphName != null)
                    {
                        int glyphIndex = 0;
                        // A name absent from the dictionary keeps width at 0. A found index must
                        // be within the widths array, or the read throws.
                        if (nameIndices.TryGetValue(glyphName, out glyphIndex) == true)
                            width = widths[glyphIndex];
                    }
                    // For example, code 65 fills result[195] and result[196] with 65, and
                    // result[197] with that glyph's width truncated to an int.
                    result[3 * code + 0] = code;
                    result[3 * code + 1] = code;
                    result[3 * code + 2] = (int)width;
                }
            }
            return result;
        }

        /// <summary>
        /// Reports whether a font name belongs to any dataAvailable group. Unlike the callers of
        /// FindDialog, it drops the first character only when the name starts with the
        /// SearchEditor(1) string, and then it always removes exactly one character.
        /// </summary>
        internal static bool ToggleRegistry(string logPosition)
        {
            if (logPosition.StartsWith(DomainResolver.SearchEditor(1)) == true)
                logPosition = logPosition.Substring(1);

            // Every occurrence of the SearchEditor(43642) string is removed before comparison, so
            // names that differ only by that text match the same group entry.
            logPosition = logPosition.Replace(DomainResolver.SearchEditor(43642), "");

            // Array.IndexOf compares against every entry in each group, not only the first, so any
            // alias in a group counts as a match.
            for (int i = 0; i < dataAvailable.Length; i++)
            {
                if (Array.IndexOf(dataAvailable[i], logPosition) != -1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a font name or alias to the first entry of its dataAvailable group. The caller's
        /// original string is never returned: a miss gives the SearchEditor(43304) name, so the
        /// result is always a name the selection branches can test.
        /// </summary>
        internal static string FindDialog(string logPosition)
        {
            string result = logPosition;
            // Only the search copy is stripped of the SearchEditor(43642) text. The returned value
            // comes from the table, not from this cleaned string.
            logPosition = logPosition.Replace(DomainResolver.SearchEditor(43642), "");
            bool found = false;
            for (int i = 0; i < dataAvailable.Length; i++)
            {
                if (Array.IndexOf(dataAvailable[i], logPosition) != -1)
                {
                    // Element 0 of each group is treated as its canonical name, so reordering a
                    // group changes what every alias resolves to.
                    result = dataAvailable[i][0];
                    found = true;
                    break;
                }
            }
            if (found == false)
                result = DomainResolver.SearchEditor(43304);

            return result;
        }

        /// <summary>
        /// Rebuilds rootQuery as a fresh dictionary from glyph names to indexes 0 through 223.
        /// Those indexes point into url in InsertIcon and into parentWrapper in GenerateXmlFile, so
        /// they must stay aligned with those arrays. Must run before either method selects
        /// rootQuery.
        /// </summary>
        static void ListDomain()
        {
            // Replacing the dictionary rather than clearing it means an instance that already
            // captured the old one in parentContainer keeps the old contents.
            rootQuery = new Dictionary<string, int>();
            // The indexer is used instead of Add, so a key that is written twice keeps its last
            // index and no duplicate-key exception is raised.
            rootQuery[DomainResolver.SearchEditor(31891)] = 0;
            rootQuery[DomainResolver.SearchEditor(31902)] = 1;
            rootQuery[DomainResolver.SearchEditor(31915)] = 2;
            rootQuery[DomainResolver.SearchEditor(31932)] = 3;
            rootQuery[DomainResolver.SearchEditor(31953)] = 4;
            rootQuery[DomainResolver.SearchEditor(31966)] = 5;
            rootQuery[DomainResolver.SearchEditor(31981)] = 6;
            rootQuery[DomainResolver.SearchEditor(32770)] = 7;
            rootQuery[DomainResolver.SearchEditor(32021)] = 8;
            rootQuery[DomainResolver.SearchEditor(32040)] = 9;
            rootQuery[DomainResolver.SearchEditor(32061)] = 10;
            rootQuery[DomainResolver.SearchEditor(32078)] = 11;
            // The SearchEditor(32098) key is written again at index 140 further down, so its
            // lookup yields 140, not 13.
            rootQuery[DomainResolver.SearchEditor(32087)] = 12;
            rootQuery[DomainResolver.SearchEditor(32098)] = 13;
            rootQuery[DomainResolver.SearchEditor(32111)] = 14;
            rootQuery[DomainResolver.SearchEditor(32124)] = 15;
            rootQuery[DomainResolver.SearchEditor(32135)] = 16;
            rootQuery[DomainResolver.SearchEditor(32144)] = 17;
            rootQuery[DomainResolver.SearchEditor(32151)] = 18;
            rootQuery[DomainResolver.SearchEditor(32158)] = 19;
            rootQuery[DomainResolver.SearchEditor(32169)] = 20;
            rootQuery[DomainResolver.SearchEditor(32178)] = 21;
            rootQuery[DomainResolver.SearchEditor(32187)] = 22;
            rootQuery[DomainResolver.SearchEditor(32194)] = 23;
            rootQuery[DomainResolver.SearchEditor(32205)] = 24;
            rootQuery[DomainResolver.SearchEditor(32216)] = 25;
            rootQuery[DomainResolver.SearchEditor(32225)] = 26;
            rootQuery[DomainResolver.SearchEditor(32236)] = 27;
            rootQuery[DomainResolver.SearchEditor(32255)] = 28;
            rootQuery[DomainResolver.SearchEditor(32264)] = 29;
            rootQuery[DomainResolver.SearchEditor(32275)] = 30;
            rootQuery[DomainResolver.SearchEditor(32290)] = 31;
            rootQuery[DomainResolver.SearchEditor(32307)] = 32;
            rootQuery[DomainResolver.SearchEditor(32312)] = 33;
            rootQuery[DomainResolver.SearchEditor(32315)] = 34;
            rootQuery[DomainResolver.SearchEditor(32318)] = 35;
            rootQuery[DomainResolver.SearchEditor(32321)] = 36;
            rootQuery[DomainResolver.SearchEditor(32324)] = 37;
            rootQuery[DomainResolver.SearchEditor(32327)] = 38;
            rootQuery[DomainResolver.SearchEditor(32330)] = 39;
            rootQuery[DomainResolver.SearchEditor(166)] = 40;
            rootQuery[DomainResolver.SearchEditor(32333)] = 41;
            rootQuery[DomainResolver.SearchEditor(32336)] = 42;
            rootQuery[DomainResolver.SearchEditor(32339)] = 43;
            rootQuery[DomainResolver.SearchEditor(32342)] = 44;
            rootQuery[DomainResolver.SearchEditor(32345)] = 45;
            rootQuery[DomainResolver.SearchEditor(32348)] = 46;
            rootQuery[DomainResolver.SearchEditor(32351)] = 47;
            rootQuery[DomainResolver.SearchEditor(32354)] = 48;
            rootQuery[DomainResolver.SearchEditor(32357)] = 49;
            rootQuery[DomainResolver.SearchEditor(32360)] = 50;
            rootQuery[DomainResolver.SearchEditor(32363)] = 51;
            rootQuery[DomainResolver.SearchEditor(32366)] = 52;
            rootQuery[DomainResolver.SearchEditor(32369)] = 53;
            rootQuery[DomainResolver.SearchEditor(163)] = 54;
            rootQuery[DomainResolver.SearchEditor(32372)] = 55;
            rootQuery[DomainResolver.SearchEditor(32375)] = 56;
            rootQuery[DomainResolver.SearchEditor(32378)] = 57;
            rootQuery[DomainResolver.SearchEditor(32381)] = 58;
            rootQuery[DomainResolver.SearchEditor(32384)] = 59;
            rootQuery[DomainResolver.SearchEditor(32407)] = 60;
            rootQuery[DomainResolver.SearchEditor(32426)] = 61;
            rootQuery[DomainResolver.SearchEditor(32451)] = 62;
            rootQuery[DomainResolver.SearchEditor(32474)] = 63;
            rootQuery[DomainResolver.SearchEditor(33192)] = 64;
            rootQuery[DomainResolver.SearchEditor(32514)] = 65;
            rootQuery[DomainResolver.SearchEditor(32517)] = 66;
            rootQuery[DomainResolver.SearchEditor(32520)] = 67;
            rootQuery[DomainResolver.SearchEditor(30634)] = 68;
            rootQuery[DomainResolver.SearchEditor(32523)] = 69;
            rootQuery[DomainResolver.SearchEditor(32526)] = 70;
            rootQuery[DomainResolver.SearchEditor(31032)] = 71;
            rootQuery[DomainResolver.SearchEditor(32529)] = 72;
            rootQuery[DomainResolver.SearchEditor(32532)] = 73;
            rootQuery[DomainResolver.SearchEditor(32535)] = 74;
            rootQuery[DomainResolver.SearchEditor(32538)] = 75;
            rootQuery[DomainResolver.SearchEditor(32541)] = 76;
            rootQuery[DomainResolver.SearchEditor(32544)] = 77;
            rootQuery[DomainResolver.SearchEditor(32547)] = 78;
            rootQuery[DomainResolver.SearchEditor(32550)] = 79;
            rootQuery[DomainResolver.SearchEditor(32553)] = 80;
            rootQuery[DomainResolver.SearchEditor(32556)] = 81;
            rootQuery[DomainResolver.SearchEditor(32559)] = 82;
            rootQuery[DomainResolver.SearchEditor(32562)] = 83;
            rootQuery[DomainResolver.SearchEditor(32565)] = 84;
            rootQuery[DomainResolver.SearchEditor(32568)] = 85;
            rootQuery[DomainResolver.SearchEditor(32571)] = 86;
            rootQuery[DomainResolver.SearchEditor(32574)] = 87;
            rootQuery[DomainResolver.SearchEditor(32577)] = 88;
            rootQuery[DomainResolver.SearchEditor(32580)] = 89;
            rootQuery[DomainResolver.SearchEditor(32583)] = 90;
            rootQuery[DomainResolver.SearchEditor(32586)] = 91;
            rootQuery[DomainResolver.SearchEditor(32605)] = 92;
            rootQuery[DomainResolver.SearchEditor(32612)] = 93;
            rootQuery[DomainResolver.SearchEditor(32633)] = 94;
            // The SearchEditor(33004) key is written again at 97, 109, 111, 112, 117 and 125, so
            // after the method finishes it maps to 125.
            rootQuery[DomainResolver.SearchEditor(33004)] = 95;
            rootQuery[DomainResolver.SearchEditor(38978)] = 96;
            rootQuery[DomainResolver.SearchEditor(33004)] = 97;
            rootQuery[DomainResolver.SearchEditor(33017)] = 98;
            rootQuery[DomainResolver.SearchEditor(32725)] = 99;
            rootQuery[DomainResolver.SearchEditor(33046)] = 100;
            rootQuery[DomainResolver.SearchEditor(33127)] = 101;
            rootQuery[DomainResolver.SearchEditor(32924)] = 102;
            rootQuery[DomainResolver.SearchEditor(32937)] = 103;
            rootQuery[DomainResolver.SearchEditor(33214)] = 104;
            rootQuery[DomainResolver.SearchEditor(33144)] = 105;
            rootQuery[DomainResolver.SearchEditor(34238)] = 106;
            rootQuery[DomainResolver.SearchEditor(32845)] = 107;
            rootQuery[DomainResolver.SearchEditor(33446)] = 108;
            rootQuery[DomainResolver.SearchEditor(33004)] = 109;
            rootQuery[DomainResolver.SearchEditor(34351)] = 110;
            rootQuery[DomainResolver.SearchEditor(33004)] = 111;
            rootQuery[DomainResolver.SearchEditor(33004)] = 112;
            rootQuery[DomainResolver.SearchEditor(32495)] = 113;
            rootQuery[DomainResolver.SearchEditor(32000)] = 114;
            rootQuery[DomainResolver.SearchEditor(32793)] = 115;
            rootQuery[DomainResolver.SearchEditor(33071)] = 116;
            rootQuery[DomainResolver.SearchEditor(33004)] = 117;
            rootQuery[DomainResolver.SearchEditor(32911)] = 118;
            rootQuery[DomainResolver.SearchEditor(33379)] = 119;
            rootQuery[DomainResolver.SearchEditor(33235)] = 120;
            rootQuery[DomainResolver.SearchEditor(33599)] = 121;
            rootQuery[DomainResolver.SearchEditor(34703)] = 122;
            rootQuery[DomainResolver.SearchEditor(32872)] = 123;
            rootQuery[DomainResolver.SearchEditor(33524)] = 124;
            rootQuery[DomainResolver.SearchEditor(33004)] = 125;
            rootQuery[DomainResolver.SearchEditor(34816)] = 126;
            rootQuery[DomainResolver.SearchEditor(34332)] = 127;
            rootQuery[DomainResolver.SearchEditor(32654)] = 128;
            rootQuery[DomainResolver.SearchEditor(32675)] = 129;
            rootQuery[DomainResolver.SearchEditor(32684)] = 130;
            rootQuery[DomainResolver.SearchEditor(32753)] = 131;
            rootQuery[DomainResolver.SearchEditor(32718)] = 132;
            rootQuery[DomainResolver.SearchEditor(33704)] = 133;
            rootQuery[DomainResolver.SearchEditor(32738)] = 134;
            rootQuery[DomainResolver.SearchEditor(33289)] = 135;
            rootQuery[DomainResolver.SearchEditor(33880)] = 136;
            rootQuery[DomainResolver.SearchEditor(33397)] = 137;
            rootQuery[DomainResolver.SearchEditor(32818)] = 138;
            rootQuery[DomainResolver.SearchEditor(33573)] = 139;
            rootQuery[DomainResolver.SearchEditor(32098)] = 140;
            rootQuery[DomainResolver.SearchEditor(33797)] = 141;
            rootQuery[DomainResolver.SearchEditor(33246)] = 142;
            rootQuery[DomainResolver.SearchEditor(33723)] = 143;
            rootQuery[DomainResolver.SearchEditor(33640)] = 144;
            rootQuery[DomainResolver.SearchEditor(33774)] = 145;
            rootQuery[DomainResolver.SearchEditor(33853)] = 146;
            rootQuery[DomainResolver.SearchEditor(33203)] = 147;
            rootQuery[DomainResolver.SearchEditor(33594)] = 148;
            rootQuery[DomainResolver.SearchEditor(32985)] = 149;
            rootQuery[DomainResolver.SearchEditor(32956)] = 150;
            rootQuery[DomainResolver.SearchEditor(33315)] = 151;
            rootQuery[DomainResolver.SearchEditor(33550)] = 152;
            rootQuery[DomainResolver.SearchEditor(33451)] = 153;
            rootQuery[DomainResolver.SearchEditor(33098)] = 154;
            rootQuery[DomainResolver.SearchEditor(33670)] = 155;
            rootQuery[DomainResolver.SearchEditor(33625)] = 156;
            rootQuery[DomainResolver.SearchEditor(33747)] = 157;
            rootQuery[DomainResolver.SearchEditor(33167)] = 158;
            rootQuery[DomainResolver.SearchEditor(33954)] = 159;
            rootQuery[DomainResolver.SearchEditor(33899)] = 160;
            rootQuery[DomainResolver.SearchEditor(33912)] = 161;
            rootQuery[DomainResolver.SearchEditor(33978)] = 162;
            rootQuery[DomainResolver.SearchEditor(33935)] = 163;
            rootQuery[DomainResolver.SearchEditor(33967)] = 164;
            rootQuery[DomainResolver.SearchEditor(33392)] = 165;
            rootQuery[DomainResolver.SearchEditor(33991)] = 166;
            rootQuery[DomainResolver.SearchEditor(34063)] = 167;
            rootQuery[DomainResolver.SearchEditor(34008)] = 168;
            rootQuery[DomainResolver.SearchEditor(34021)] = 169;
            rootQuery[DomainResolver.SearchEditor(34044)] = 170;
            rootQuery[DomainResolver.SearchEditor(34131)] = 171;
            rootQuery[DomainResolver.SearchEditor(34076)] = 172;
            rootQuery[DomainResolver.SearchEditor(34089)] = 173;
            rootQuery[DomainResolver.SearchEditor(34112)] = 174;
            rootQuery[DomainResolver.SearchEditor(33618)] = 175;
            rootQuery[DomainResolver.SearchEditor(34144)] = 176;
            rootQuery[DomainResolver.SearchEditor(34212)] = 177;
            rootQuery[DomainResolver.SearchEditor(34157)] = 178;
            rootQuery[DomainResolver.SearchEditor(34170)] = 179;
            rootQuery[DomainResolver.SearchEditor(34225)] = 180;
            rootQuery[DomainResolver.SearchEditor(34193)] = 181;
            rootQuery[DomainResolver.SearchEditor(33836)] = 182;
            rootQuery[DomainResolver.SearchEditor(33433)] = 183;
            rootQuery[DomainResolver.SearchEditor(34306)] = 184;
            rootQuery[DomainResolver.SearchEditor(34251)] = 185;
            rootQuery[DomainResolver.SearchEditor(34264)] = 186;
            rootQuery[DomainResolver.SearchEditor(34287)] = 187;
            rootQuery[DomainResolver.SearchEditor(34319)] = 188;
            rootQuery[DomainResolver.SearchEditor(33659)] = 189;
            rootQuery[DomainResolver.SearchEditor(33529)] = 190;
            rootQuery[DomainResolver.SearchEditor(34419)] = 191;
            rootQuery[DomainResolver.SearchEditor(34364)] = 192;
            rootQuery[DomainResolver.SearchEditor(34377)] = 193;
            rootQuery[DomainResolver.SearchEditor(34443)] = 194;
            rootQuery[DomainResolver.SearchEditor(34400)] = 195;
            rootQuery[DomainResolver.SearchEditor(34432)] = 196;
            rootQuery[DomainResolver.SearchEditor(33476)] = 197;
            rootQuery[DomainResolver.SearchEditor(34456)] = 198;
            rootQuery[DomainResolver.SearchEditor(34528)] = 199;
            rootQuery[DomainResolver.SearchEditor(34473)] = 200;
            rootQuery[DomainResolver.SearchEditor(34486)] = 201;
            rootQuery[DomainResolver.SearchEditor(34509)] = 202;
            rootQuery[DomainResolver.SearchEditor(34596)] = 203;
            rootQuery[DomainResolver.SearchEditor(34541)] = 204;
            rootQuery[DomainResolver.SearchEditor(34554)] = 205;
            rootQuery[DomainResolver.SearchEditor(34577)] = 206;
            rootQuery[DomainResolver.SearchEditor(33829)] = 207;
            rootQuery[DomainResolver.SearchEditor(34609)] = 208;
            rootQuery[DomainResolver.SearchEditor(34677)] = 209;
            rootQuery[DomainResolver.SearchEditor(34622)] = 210;
            rootQuery[DomainResolver.SearchEditor(34635)] = 211;
            rootQuery[DomainResolver.SearchEditor(34690)] = 212;
            rootQuery[DomainResolver.SearchEditor(34658)] = 213;
            rootQuery[DomainResolver.SearchEditor(33691)] = 214;
            rootQuery[DomainResolver.SearchEditor(33511)] = 215;
            rootQuery[DomainResolver.SearchEditor(34771)] = 216;
            rootQuery[DomainResolver.SearchEditor(34716)] = 217;
            rootQuery[DomainResolver.SearchEditor(34729)] = 218;
            rootQuery[DomainResolver.SearchEditor(34752)] = 219;
            rootQuery[DomainResolver.SearchEditor(34784)] = 220;
            rootQuery[DomainResolver.SearchEditor(33736)] = 221;
            rootQuery[DomainResolver.SearchEditor(34797)] = 222;
            // Index 223 is the highest value written, so the widths and data arrays paired with
            // rootQuery need at least 224 entries.
            rootQuery[DomainResolver.SearchEditor(33818)] = 223;
        }
    }
}
