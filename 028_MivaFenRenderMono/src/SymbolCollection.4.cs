/*
 * Picks one of several parallel pairs of static lookup tables by a normalized font name and
 * answers per-code queries against them; each pair is a map from name to index plus data stored
 * per index. ClearProcess and ShowRegistry both pass the incoming name through GenerateMenuItem,
 * which turns any alias listed in categoryList into its row's first entry, or into a fixed
 * default, and then branch on that result. ClearProcess keeps the chosen map and byte-array table
 * in instance fields and installs one Windows Unicode encoding record. DisconnectGroup then
 * resolves a code below 256 through rootFilter into that table. ShowRegistry is static and, for
 * the same name, builds a flat code/code/width array from the matching int table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal partial class SymbolCollection : BitmapFactory
    {
        #region Properties
        /// <summary>
        /// Returns whatever array urlID currently holds; ClearProcess replaces it with a
        /// one-element array holding the Windows Unicode record, so the value read here depends on
        /// whether ClearProcess has run.
        /// </summary>
        internal override OtfEncodingRecordTable[] EnableTextFile { get { return urlID; } }
        /// <summary>
        /// Builds the static name-to-index map that ClearProcess and ShowRegistry select for one
        /// canonical name (the 40867 branch), pairing it with dataEnabled and propStoreCollection
        /// respectively. Each key is the string ProcessDrive returns for the given number, and each
        /// value is the slot in those parallel tables, running from 0 to 222. Assigning through the
        /// indexer replaces the value for a key that is already present, so when a key recurs the
        /// last assignment in this list decides its index.
        /// </summary>
        private static void InsertClient()
        {
            // A new dictionary is created on every call, so calling this again discards any
            // entries added to the previous instance rather than merging with them.
            timer = new Dictionary<string, int>();
            timer[ConfigConverter.ProcessDrive(29062)] = 0;
            timer[ConfigConverter.ProcessDrive(29073)] = 1;
            timer[ConfigConverter.ProcessDrive(29086)] = 2;
            timer[ConfigConverter.ProcessDrive(29103)] = 3;
            timer[ConfigConverter.ProcessDrive(29124)] = 4;
            timer[ConfigConverter.ProcessDrive(29137)] = 5;
            timer[ConfigConverter.ProcessDrive(29152)] = 6;
            timer[ConfigConverter.ProcessDrive(29932)] = 7;
            timer[ConfigConverter.ProcessDrive(29192)] = 8;
            timer[ConfigConverter.ProcessDrive(29211)] = 9;
            timer[ConfigConverter.ProcessDrive(29232)] = 10;
            timer[ConfigConverter.ProcessDrive(29249)] = 11;
            timer[ConfigConverter.ProcessDrive(29258)] = 12;
            timer[ConfigConverter.ProcessDrive(29269)] = 13;
            timer[ConfigConverter.ProcessDrive(29282)] = 14;
            timer[ConfigConverter.ProcessDrive(29295)] = 15;
            timer[ConfigConverter.ProcessDrive(29306)] = 16;
            timer[ConfigConverter.ProcessDrive(29315)] = 17;
            timer[ConfigConverter.ProcessDrive(29322)] = 18;
            timer[ConfigConverter.ProcessDrive(29329)] = 19;
            timer[ConfigConverter.ProcessDrive(29340)] = 20;
            timer[ConfigConverter.ProcessDrive(29349)] = 21;
            timer[ConfigConverter.ProcessDrive(29358)] = 22;
            timer[ConfigConverter.ProcessDrive(29365)] = 23;
            timer[ConfigConverter.ProcessDrive(29376)] = 24;
            timer[ConfigConverter.ProcessDrive(29387)] = 25;
            timer[ConfigConverter.ProcessDrive(29396)] = 26;
            timer[ConfigConverter.ProcessDrive(29407)] = 27;
            timer[ConfigConverter.ProcessDrive(29426)] = 28;
            timer[ConfigConverter.ProcessDrive(29435)] = 29;
            timer[ConfigConverter.ProcessDrive(29446)] = 30;
            timer[ConfigConverter.ProcessDrive(29461)] = 31;
            timer[ConfigConverter.ProcessDrive(29478)] = 32;
            timer[ConfigConverter.ProcessDrive(29483)] = 33;
            timer[ConfigConverter.ProcessDrive(29486)] = 34;
            timer[ConfigConverter.ProcessDrive(29489)] = 35;
            timer[ConfigConverter.ProcessDrive(29492)] = 36;
            timer[ConfigConverter.ProcessDrive(29495)] = 37;
            timer[ConfigConverter.ProcessDrive(29498)] = 38;
            timer[ConfigConverter.ProcessDrive(29501)] = 39;
            timer[ConfigConverter.ProcessDrive(29504)] = 40;
            timer[ConfigConverter.ProcessDrive(29507)] = 41;
            timer[ConfigConverter.ProcessDrive(29510)] = 42;
            timer[ConfigConverter.ProcessDrive(29513)] = 43;
            timer[ConfigConverter.ProcessDrive(29516)] = 44;
            timer[ConfigConverter.ProcessDrive(29519)] = 45;
            timer[ConfigConverter.ProcessDrive(29522)] = 46;
            timer[ConfigConverter.ProcessDrive(29525)] = 47;
            timer[ConfigConverter.ProcessDrive(29528)] = 48;
            timer[ConfigConverter.ProcessDrive(29531)] = 49;
            timer[ConfigConverter.ProcessDrive(29534)] = 50;
            timer[ConfigConverter.ProcessDrive(29537)] = 51;
            timer[ConfigConverter.ProcessDrive(29540)] = 52;
            timer[ConfigConverter.ProcessDrive(29543)] = 53;
            timer[ConfigConverter.ProcessDrive(29546)] = 54;
            timer[ConfigConverter.ProcessDrive(29549)] = 55;
            timer[ConfigConverter.ProcessDrive(28992)] = 56;
            timer[ConfigConverter.ProcessDrive(29552)] = 57;
            timer[ConfigConverter.ProcessDrive(29555)] = 58;
            timer[ConfigConverter.ProcessDrive(29558)] = 59;
            timer[ConfigConverter.ProcessDrive(29581)] = 60;
            timer[ConfigConverter.ProcessDrive(29600)] = 61;
            timer[ConfigConverter.ProcessDrive(29625)] = 62;
            timer[ConfigConverter.ProcessDrive(29648)] = 63;
            timer[ConfigConverter.ProcessDrive(30354)] = 64;
            timer[ConfigConverter.ProcessDrive(29688)] = 65;
            timer[ConfigConverter.ProcessDrive(29691)] = 66;
            timer[ConfigConverter.ProcessDrive(29001)] = 67;
            timer[ConfigConverter.ProcessDrive(29694)] = 68;
            timer[ConfigConverter.ProcessDrive(29697)] = 69;
            timer[ConfigConverter.ProcessDrive(29700)] = 70;
            timer[ConfigConverter.ProcessDrive(29703)] = 71;
            timer[ConfigConverter.ProcessDrive(29010)] = 72;
            timer[ConfigConverter.ProcessDrive(29706)] = 73;
            timer[ConfigConverter.ProcessDrive(29709)] = 74;
            timer[ConfigConverter.ProcessDrive(29712)] = 75;
            timer[ConfigConverter.ProcessDrive(28998)] = 76;
            timer[ConfigConverter.ProcessDrive(28995)] = 77;
            timer[ConfigConverter.ProcessDrive(29715)] = 78;
            timer[ConfigConverter.ProcessDrive(29718)] = 79;
            timer[ConfigConverter.ProcessDrive(29721)] = 80;
            timer[ConfigConverter.ProcessDrive(29724)] = 81;
            timer[ConfigConverter.ProcessDrive(29727)] = 82;
            timer[ConfigConverter.ProcessDrive(29730)] = 83;
            timer[ConfigConverter.ProcessDrive(29733)] = 84;
            timer[ConfigConverter.ProcessDrive(29736)] = 85;
            timer[ConfigConverter.ProcessDrive(29004)] = 86;
            timer[ConfigConverter.ProcessDrive(29739)] = 87;
            timer[ConfigConverter.ProcessDrive(29742)] = 88;
            timer[ConfigConverter.ProcessDrive(29007)] = 89;
            timer[ConfigConverter.ProcessDrive(29745)] = 90;
            timer[ConfigConverter.ProcessDrive(29748)] = 91;
            timer[ConfigConverter.ProcessDrive(29767)] = 92;
            timer[ConfigConverter.ProcessDrive(29774)] = 93;
            timer[ConfigConverter.ProcessDrive(29795)] = 94;
            timer[ConfigConverter.ProcessDrive(30166)] = 95;
            timer[ConfigConverter.ProcessDrive(36140)] = 96;
            timer[ConfigConverter.ProcessDrive(30166)] = 97;
            timer[ConfigConverter.ProcessDrive(30179)] = 98;
            timer[ConfigConverter.ProcessDrive(29887)] = 99;
            timer[ConfigConverter.ProcessDrive(30208)] = 100;
            timer[ConfigConverter.ProcessDrive(30289)] = 101;
            timer[ConfigConverter.ProcessDrive(30086)] = 102;
            timer[ConfigConverter.ProcessDrive(30099)] = 103;
            timer[ConfigConverter.ProcessDrive(30376)] = 104;
            timer[ConfigConverter.ProcessDrive(30306)] = 105;
            timer[ConfigConverter.ProcessDrive(31400)] = 106;
            timer[ConfigConverter.ProcessDrive(30007)] = 107;
            timer[ConfigConverter.ProcessDrive(30608)] = 108;
            timer[ConfigConverter.ProcessDrive(30166)] = 109;
            timer[ConfigConverter.ProcessDrive(31513)] = 110;
            timer[ConfigConverter.ProcessDrive(30166)] = 111;
            timer[ConfigConverter.ProcessDrive(30166)] = 112;
            timer[ConfigConverter.ProcessDrive(29669)] = 113;
            timer[ConfigConverter.ProcessDrive(29171)] = 114;
            timer[ConfigConverter.ProcessDrive(29955)] = 115;
            timer[ConfigConverter.ProcessDrive(30233)] = 116;
            timer[ConfigConverter.ProcessDrive(30166)] = 117;
            timer[ConfigConverter.ProcessDrive(30073)] = 118;
            timer[ConfigConverter.ProcessDrive(30541)] = 119;
            timer[ConfigConverter.ProcessDrive(30397)] = 120;
            timer[ConfigConverter.ProcessDrive(30761)] = 121;
            timer[ConfigConverter.ProcessDrive(31865)] = 122;
            timer[ConfigConverter.ProcessDrive(30034)] = 123;
            timer[ConfigConverter.ProcessDrive(30686)] = 124;
            timer[ConfigConverter.ProcessDrive(30166)] = 125;
            timer[ConfigConverter.ProcessDrive(31978)] = 126;
            timer[ConfigConverter.ProcessDrive(31494)] = 127;
            timer[ConfigConverter.ProcessDrive(29816)] = 128;
            timer[ConfigConverter.ProcessDrive(29837)] = 129;
            timer[ConfigConverter.ProcessDrive(29846)] = 130;
            timer[ConfigConverter.ProcessDrive(29915)] = 131;
            timer[ConfigConverter.ProcessDrive(29880)] = 132;
            timer[ConfigConverter.ProcessDrive(30866)] = 133;
            timer[ConfigConverter.ProcessDrive(29900)] = 134;
            timer[ConfigConverter.ProcessDrive(30451)] = 135;
            timer[ConfigConverter.ProcessDrive(31042)] = 136;
            timer[ConfigConverter.ProcessDrive(30559)] = 137;
            timer[ConfigConverter.ProcessDrive(29980)] = 138;
            timer[ConfigConverter.ProcessDrive(30735)] = 139;
            timer[ConfigConverter.ProcessDrive(29269)] = 140;
            timer[ConfigConverter.ProcessDrive(30959)] = 141;
            timer[ConfigConverter.ProcessDrive(30408)] = 142;
            timer[ConfigConverter.ProcessDrive(30885)] = 143;
            timer[ConfigConverter.ProcessDrive(30802)] = 144;
            timer[ConfigConverter.ProcessDrive(30936)] = 145;
            timer[ConfigConverter.ProcessDrive(31015)] = 146;
            timer[ConfigConverter.ProcessDrive(30365)] = 147;
            timer[ConfigConverter.ProcessDrive(30756)] = 148;
            timer[ConfigConverter.ProcessDrive(30147)] = 149;
            timer[ConfigConverter.ProcessDrive(30118)] = 150;
            timer[ConfigConverter.ProcessDrive(30477)] = 151;
            timer[ConfigConverter.ProcessDrive(30712)] = 152;
            timer[ConfigConverter.ProcessDrive(30613)] = 153;
            timer[ConfigConverter.ProcessDrive(30260)] = 154;
            timer[ConfigConverter.ProcessDrive(30832)] = 155;
            timer[ConfigConverter.ProcessDrive(30787)] = 156;
            timer[ConfigConverter.ProcessDrive(30909)] = 157;
            timer[ConfigConverter.ProcessDrive(30329)] = 158;
            timer[ConfigConverter.ProcessDrive(31116)] = 159;
            timer[ConfigConverter.ProcessDrive(31061)] = 160;
            timer[ConfigConverter.ProcessDrive(31074)] = 161;
            timer[ConfigConverter.ProcessDrive(31140)] = 162;
            timer[ConfigConverter.ProcessDrive(31097)] = 163;
            timer[ConfigConverter.ProcessDrive(31129)] = 164;
            timer[ConfigConverter.ProcessDrive(30554)] = 165;
            timer[ConfigConverter.ProcessDrive(31153)] = 166;
            timer[ConfigConverter.ProcessDrive(31225)] = 167;
            timer[ConfigConverter.ProcessDrive(31170)] = 168;
            timer[ConfigConverter.ProcessDrive(31183)] = 169;
            timer[ConfigConverter.ProcessDrive(31206)] = 170;
            timer[ConfigConverter.ProcessDrive(31293)] = 171;
            timer[ConfigConverter.ProcessDrive(31238)] = 172;
            timer[ConfigConverter.ProcessDrive(31251)] = 173;
            timer[ConfigConverter.ProcessDrive(31274)] = 174;
            timer[ConfigConverter.ProcessDrive(30780)] = 175;
            timer[ConfigConverter.ProcessDrive(31306)] = 176;
            timer[ConfigConverter.ProcessDrive(31374)] = 177;
            timer[ConfigConverter.ProcessDrive(31319)] = 178;
            timer[ConfigConverter.ProcessDrive(31332)] = 179;
            timer[ConfigConverter.ProcessDrive(31387)] = 180;
            timer[ConfigConverter.ProcessDrive(31355)] = 181;
            timer[ConfigConverter.ProcessDrive(30998)] = 182;
            timer[ConfigConverter.ProcessDrive(30595)] = 183;
            timer[ConfigConverter.ProcessDrive(31468)] = 184;
            timer[ConfigConverter.ProcessDrive(31413)] = 185;
            timer[ConfigConverter.ProcessDrive(31426)] = 186;
            timer[ConfigConverter.ProcessDrive(31449)] = 187;
            timer[ConfigConverter.ProcessDrive(31481)] = 188;
            timer[ConfigConverter.ProcessDrive(30821)] = 189;
            timer[ConfigConverter.ProcessDrive(30691)] = 190;
            timer[ConfigConverter.ProcessDrive(31581)] = 191;
            timer[ConfigConverter.ProcessDrive(31526)] = 192;
            timer[ConfigConverter.ProcessDrive(31539)] = 193;
            timer[ConfigConverter.ProcessDrive(31605)] = 194;
            timer[ConfigConverter.ProcessDrive(31562)] = 195;
            timer[ConfigConverter.ProcessDrive(31594)] = 196;
            timer[ConfigConverter.ProcessDrive(30638)] = 197;
            timer[ConfigConverter.ProcessDrive(31618)] = 198;
            timer[ConfigConverter.ProcessDrive(31690)] = 199;
            timer[ConfigConverter.ProcessDrive(31635)] = 200;
            timer[ConfigConverter.ProcessDrive(31648)] = 201;
            timer[ConfigConverter.ProcessDrive(31671)] = 202;
            timer[ConfigConverter.ProcessDrive(31758)] = 203;
            timer[ConfigConverter.ProcessDrive(31703)] = 204;
            timer[ConfigConverter.ProcessDrive(31716)] = 205;
            timer[ConfigConverter.ProcessDrive(31739)] = 206;
            timer[ConfigConverter.ProcessDrive(30991)] = 207;
            timer[ConfigConverter.ProcessDrive(31771)] = 208;
            timer[ConfigConverter.ProcessDrive(31839)] = 209;
            timer[ConfigConverter.ProcessDrive(31784)] = 210;
            timer[ConfigConverter.ProcessDrive(31797)] = 211;
            timer[ConfigConverter.ProcessDrive(31852)] = 212;
            timer[ConfigConverter.ProcessDrive(31820)] = 213;
            timer[ConfigConverter.ProcessDrive(30853)] = 214;
            timer[ConfigConverter.ProcessDrive(30673)] = 215;
            timer[ConfigConverter.ProcessDrive(31933)] = 216;
            timer[ConfigConverter.ProcessDrive(31878)] = 217;
            timer[ConfigConverter.ProcessDrive(31891)] = 218;
            timer[ConfigConverter.ProcessDrive(31914)] = 219;
            timer[ConfigConverter.ProcessDrive(31946)] = 220;
            timer[ConfigConverter.ProcessDrive(30898)] = 221;
            timer[ConfigConverter.ProcessDrive(31959)] = 222;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Configures this instance for one font name: it chooses the name map (syncObjectInstance)
        /// and the per-index byte-array table (logPosition) that DisconnectGroup reads later. It
        /// also sets a unit bounding box and a single encoding record. Call it before
        /// DisconnectGroup so the two fields match the intended font.
        /// </summary>
        internal void ClearProcess(string logLength)
        {

            // Unconditionally drops the first character before normalizing, so an empty string
            // makes Substring throw and null throws before any lookup. GenerateMenuItem never
            // returns a name outside its fallback and the categoryList first entries, so unless
            // the name matches a later branch, the first branch below applies as the default.
            logLength = GenerateMenuItem(logLength.Substring(1));

            // Each branch pairs a map with the table that shares its indices; mixing a map from
            // one branch with a table from another would make DisconnectGroup return entries for
            // the wrong names. If no branch matches, both fields keep their previous values.
            if (logLength == ConfigConverter.ProcessDrive(40662))
            {
                syncObjectInstance = windowHandle;
                logPosition = optionsSet;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40681))
            {
                syncObjectInstance = lastFilter;
                logPosition = versionEnabled;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40710))
            {
                syncObjectInstance = activeContainer;
                logPosition = nameInstance;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40753))
            {
                syncObjectInstance = rootSession;
                logPosition = syncObjectList;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40788))
            {
                syncObjectInstance = queryCache;
                logPosition = filterPosition;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40803))
            {
                syncObjectInstance = valuesList;
                logPosition = containerMap;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40828))
            {
                syncObjectInstance = versionCache;
                logPosition = nameToken;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40867))
            {
                syncObjectInstance = timer;
                logPosition = dataEnabled;

            }
            else if (logLength == ConfigConverter.ProcessDrive(40898))
            {
                syncObjectInstance = lastTimer;
                logPosition = rootPropStore;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40921))
            {
                syncObjectInstance = urlDisposed;
                logPosition = sessionInstance;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40942))
            {
                syncObjectInstance = firstVariable;
                logPosition = generatorHeader;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40975))
            {
                syncObjectInstance = outputID;
                logPosition = dataList;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40227))
            {
                syncObjectInstance = filterInitialized;
                logPosition = lineSet;
                // Only this branch and the next one also set ExtractConfig to 4 and record the
                // matched canonical name in IncreaseMemory; every other branch leaves those two
                // members unchanged.
                ExtractConfig = 4;
                IncreaseMemory = ConfigConverter.ProcessDrive(40227);
            }
            else if (logLength == ConfigConverter.ProcessDrive(40240))
            {
                syncObjectInstance = parentTimer;
                logPosition = valuesPosition;
                ExtractConfig = 4;
                IncreaseMemory = ConfigConverter.ProcessDrive(40240);

            }

            // Whatever branch ran, the bounding box is reset to the unit square from (0,0) to
            // (1,1).
            syncObjectPosition = new BoundingBox(0, 0, 1, 1);

            // The record array always ends up with exactly one entry. In the OpenType cmap scheme,
            // platform 3 with encoding 1 is the Windows Unicode BMP pairing, and the same record
            // object is also kept in optionsList.
            urlID = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable enc = new OtfEncodingRecordTable();
            enc.PlatformID = (ushort)3;
            enc.EncodingID = (ushort)1;
            enc.Encoding = PdfFontEncoding.Unicode;
            urlID[0] = enc;
            optionsList = enc;
        }

        /// <summary>
        /// Maps five Unicode punctuation code points to their single-byte Windows-1252 codes: en
        /// dash U+2013 becomes 0x96, the curly single quotes U+2018 and U+2019 become 0x91 and
        /// 0x92, and the curly double quotes U+201C and U+201D become 0x93 and 0x94. Any other
        /// value is returned unchanged, so for example 0x41 gives 0x41.
        /// </summary>
        internal override int DeleteSelection(int logLength)
        {
            switch (logLength)
            {
                case 0x2013: logLength = 0x96; break;
                case 0x2018: logLength = 0x91; break;
                case 0x2019: logLength = 0x92; break;
                case 0x201C: logLength = 0x93; break;
                case 0x201D: logLength = 0x94; break;
            }
            return logLength;
        }


        /// <summary>
        /// Creates a new ActivatorFactory bound to this instance on every call and returns the
        /// glyph it produces for the given code; sessionHandle plays no part in the result.
        /// </summary>
        protected override GlyphDefinition DeployTextFile(int logLength, double sessionHandle)
        {
            ActivatorFactory font = new ActivatorFactory(this);


            return font.ProcessDrive(logLength);


        }

        /// <summary>
        /// Looks up the byte data for a single-byte code through two steps: rootFilter turns the
        /// code into a name, and the map chosen by ClearProcess turns that name into a slot in
        /// logPosition. The result is null when the code is 256 or more, when rootFilter has no
        /// name for it, or when the name is not in the current map. A negative code reaches
        /// rootFilter and throws because it is outside the array.
        /// </summary>
        internal byte[] DisconnectGroup(int logLength)
        {
            byte[] result = null;
            if (logLength < 256)
            {
                string name = null;

                // rootFilter is read as a code-indexed name table; the code must also lie within
                // its length, or the array access throws.
                name = rootFilter[logLength];

                if (name != null)
                {
                    int index = 0;
                    // TryGetValue leaves index at 0 on a miss, but result stays null because the
                    // table is read only on success.
                    if (syncObjectInstance.TryGetValue(name, out index))
                    {
                        result = logPosition[index];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the code whose rootFilter name equals the given string by a linear scan that stops
        /// at the first match. Because index starts at 0 and is returned unchanged on a miss, an
        /// unknown name gives the same result as a name stored at slot 0.
        /// </summary>
        internal override int UnregisterFunction(string logLength)
        {
            int index = 0;
            for (int i = 0; i < rootFilter.Length; i++)
            {
                if (rootFilter[i] == logLength)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Builds a width array for codes 0 through 255 for the given font name, without touching
        /// instance state. The name is normalized as in ClearProcess, and the same branch names
        /// pick a map here too. In each branch the map is paired with an int table rather than the
        /// byte-array table that ClearProcess uses. sessionHandle supplies the glyph name for each
        /// code and must have at least 256 entries, or the loop throws.
        /// </summary>
        internal static int[] ShowRegistry(string logLength, string[] sessionHandle)
        {

            // rootContainer and windowHandle are the defaults, so when no branch below matches,
            // the result uses the same pair as the first branch.
            int[] other = rootContainer;
            int[] charArray = null;

            Dictionary<string, int> indices = windowHandle;


            logLength = GenerateMenuItem(logLength.Substring(1));

            if (logLength == ConfigConverter.ProcessDrive(40662))
            {
                other = rootContainer;
                indices = windowHandle;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40681))
            {
                other = addressID;
                indices = lastFilter;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40710))
            {
                other = previousKeywords;
                indices = activeContainer;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40753))
            {
                other = firstContainer;
                indices = rootSession;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40788))
            {
                other = namesCount;
                indices = queryCache;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40803))
            {
                other = categoryDisposed;
                indices = valuesList;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40828))
            {
                other = nextVariable;
                indices = versionCache;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40867))
            {
                other = propStoreCollection;
                indices = timer;

            }
            else if (logLength == ConfigConverter.ProcessDrive(40898))
            {
                other = namesList;
                indices = lastTimer;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40921))
            {
                other = nameAvailable;
                indices = urlDisposed;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40942))
            {
                other = urlHandle;
                indices = firstVariable;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40975))
            {
                other = optionsCollection;
                indices = outputID;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40227))
            {
                other = rootUri;
                indices = filterInitialized;
            }
            else if (logLength == ConfigConverter.ProcessDrive(40240))
            {
                other = lockHandle;
                indices = parentTimer;

            }

            double percent = 0;

            // If the selected int table is null, no array is built and the method returns null;
            // callers must handle that case.
            if (other != null)
            {

                // There are three ints per code for 256 codes, so the array has 768 slots laid out
                // as (first code, last code, width) triples.
                charArray = new int[768];

                for (int i = 0; i < 256; i++)
                {
                    // percent is reset for each code, so a code with no name, or with a name
                    // missing from the map, gets width 0 instead of the previous code's width.
                    percent = 0;

                    string name = sessionHandle[i];

                    if (name != null)
                    {
                        int index = 0;
                        if (indices.TryGetValue(name, out index))
                        {
                            percent = other[index];
                        }
                    }


                    // Each triple covers a one-code range. For example, if code 65 is named by an
                    // entry that the map places at slot 3, and other[3] is 500, then slots 195,
                    // 196 and 197 hold 65, 65 and 500.
                    charArray[3 * i] = i;
                    charArray[3 * i + 1] = i;
                    charArray[3 * i + 2] = (int)percent;
                }



            }

            return charArray;
        }


        /// <summary>
        /// Reports whether a font name, once normalized, appears in any row of categoryList. It
        /// uses the same matching as GenerateMenuItem but has no fallback, so an unmatched name
        /// gives false instead of the default name.
        /// </summary>
        internal static bool ConnectFunction(string logLength)
        {

            // Unlike ClearProcess and ShowRegistry, the first character is removed only when the
            // name starts with the given prefix, so a name without it is kept whole and an empty
            // string does not throw here.
            if (logLength.StartsWith(ConfigConverter.ProcessDrive(41000)))
            {
                logLength = logLength.Substring(1);
            }

            // Every occurrence of the token is removed, not only a leading or trailing one, before
            // the exact, case-sensitive array search.
            logLength = logLength.Replace(ConfigConverter.ProcessDrive(28962), "");
            for (int i = 0; i < categoryList.Length; i++)
            {
                if (Array.IndexOf(categoryList[i], logLength) != -1)
                {
                    return true;
                }
            }

            return false;
        }



        /// <summary>
        /// Canonicalizes a font name: it removes every occurrence of one token, then scans the rows
        /// of categoryList in order. The first row that contains the result exactly returns its
        /// entry at position 0, so any alias in a row maps to that row's first name. When no row
        /// matches, the fixed default name is returned. The input itself is never returned, even
        /// unchanged, so callers comparing against branch names always receive either a row head or
        /// the default.
        /// </summary>
        internal static string GenerateMenuItem(string logLength)
        {
            string originalFace = logLength;

            logLength = logLength.Replace(ConfigConverter.ProcessDrive(28962), "");
            bool found = false;
            for (int i = 0; i < categoryList.Length; i++)
            {
                if (Array.IndexOf(categoryList[i], logLength) != -1)
                {
                    // The search stops at the first matching row, so if a name appears in more
                    // than one row, the earlier row decides the canonical name.
                    originalFace = categoryList[i][0];
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // This default is the same string that the first branch in ClearProcess and
                // ShowRegistry tests, so unknown names fall through to that branch's tables.
                originalFace = ConfigConverter.ProcessDrive(40662);
            }
            return originalFace;
        }
        #endregion
    }
}
