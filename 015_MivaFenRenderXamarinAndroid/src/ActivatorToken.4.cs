/*
 * Maps a requested key string to one of fourteen pairs of lookup tables and serves per-code data
 * from the chosen pair. Incoming keys are first normalized by JoinDrive, which turns any alias
 * found in a rootUserData group into that group's first entry and falls back to the 12427 key
 * otherwise. RegisterFile stores the selected key-to-index dictionary and byte-table array on the
 * instance and installs one Unicode encoding record. PublishProject and DisconnectDatabase then
 * read queryCache together with those stored tables. HideCommand repeats the same key selection
 * statically to build a flat array of per-code values, and ClearDatabase rebuilds
 * propStoreInstance, one of the shared dictionaries.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ActivatorToken : TextFileQueue
    {
        /// <summary>
        /// Replaces propStoreInstance with a fresh dictionary that maps key strings from
        /// ComponentDictionary.IncreaseVector to the indices 0 through 222. RegisterFile and
        /// HideCommand select this dictionary for the 12632 key, and the index chooses an entry in
        /// timerCache or lastWindow. The indexer assigns rather than adds, so a repeated key
        /// overwrites its earlier index instead of throwing. The 2293 key is written seven times
        /// and ends at 125, and the 1375 key ends at 140. As a result, no lookup of those keys
        /// yields 13, 95, 97, 109, 111, 112 or 117.
        /// </summary>
        private static void ClearDatabase()
        {
            // A new object is built instead of clearing the old one, so an instance that stored
            // the previous dictionary in categoryCount keeps the previous contents.
            propStoreInstance = new Dictionary<string, int>();
            propStoreInstance[ComponentDictionary.IncreaseVector(1168)] = 0;
            propStoreInstance[ComponentDictionary.IncreaseVector(1179)] = 1;
            propStoreInstance[ComponentDictionary.IncreaseVector(1192)] = 2;
            propStoreInstance[ComponentDictionary.IncreaseVector(1209)] = 3;
            propStoreInstance[ComponentDictionary.IncreaseVector(1230)] = 4;
            propStoreInstance[ComponentDictionary.IncreaseVector(1243)] = 5;
            propStoreInstance[ComponentDictionary.IncreaseVector(1258)] = 6;
            propStoreInstance[ComponentDictionary.IncreaseVector(2059)] = 7;
            propStoreInstance[ComponentDictionary.IncreaseVector(1298)] = 8;
            propStoreInstance[ComponentDictionary.IncreaseVector(1317)] = 9;
            propStoreInstance[ComponentDictionary.IncreaseVector(1338)] = 10;
            propStoreInstance[ComponentDictionary.IncreaseVector(1355)] = 11;
            propStoreInstance[ComponentDictionary.IncreaseVector(1364)] = 12;
            propStoreInstance[ComponentDictionary.IncreaseVector(1375)] = 13;
            propStoreInstance[ComponentDictionary.IncreaseVector(1388)] = 14;
            propStoreInstance[ComponentDictionary.IncreaseVector(1401)] = 15;
            propStoreInstance[ComponentDictionary.IncreaseVector(1412)] = 16;
            propStoreInstance[ComponentDictionary.IncreaseVector(1421)] = 17;
            propStoreInstance[ComponentDictionary.IncreaseVector(1428)] = 18;
            propStoreInstance[ComponentDictionary.IncreaseVector(1435)] = 19;
            propStoreInstance[ComponentDictionary.IncreaseVector(1446)] = 20;
            propStoreInstance[ComponentDictionary.IncreaseVector(1455)] = 21;
            propStoreInstance[ComponentDictionary.IncreaseVector(1464)] = 22;
            propStoreInstance[ComponentDictionary.IncreaseVector(1471)] = 23;
            propStoreInstance[ComponentDictionary.IncreaseVector(1482)] = 24;
            propStoreInstance[ComponentDictionary.IncreaseVector(1493)] = 25;
            propStoreInstance[ComponentDictionary.IncreaseVector(1502)] = 26;
            propStoreInstance[ComponentDictionary.IncreaseVector(1513)] = 27;
            propStoreInstance[ComponentDictionary.IncreaseVector(1532)] = 28;
            propStoreInstance[ComponentDictionary.IncreaseVector(1541)] = 29;
            propStoreInstance[ComponentDictionary.IncreaseVector(1552)] = 30;
            propStoreInstance[ComponentDictionary.IncreaseVector(1567)] = 31;
            propStoreInstance[ComponentDictionary.IncreaseVector(1584)] = 32;
            propStoreInstance[ComponentDictionary.IncreaseVector(1589)] = 33;
            propStoreInstance[ComponentDictionary.IncreaseVector(1592)] = 34;
            propStoreInstance[ComponentDictionary.IncreaseVector(1595)] = 35;
            propStoreInstance[ComponentDictionary.IncreaseVector(1598)] = 36;
            propStoreInstance[ComponentDictionary.IncreaseVector(1601)] = 37;
            propStoreInstance[ComponentDictionary.IncreaseVector(1604)] = 38;
            propStoreInstance[ComponentDictionary.IncreaseVector(1607)] = 39;
            propStoreInstance[ComponentDictionary.IncreaseVector(1610)] = 40;
            propStoreInstance[ComponentDictionary.IncreaseVector(1613)] = 41;
            propStoreInstance[ComponentDictionary.IncreaseVector(1616)] = 42;
            propStoreInstance[ComponentDictionary.IncreaseVector(1619)] = 43;
            propStoreInstance[ComponentDictionary.IncreaseVector(1622)] = 44;
            propStoreInstance[ComponentDictionary.IncreaseVector(1625)] = 45;
            propStoreInstance[ComponentDictionary.IncreaseVector(1628)] = 46;
            propStoreInstance[ComponentDictionary.IncreaseVector(1631)] = 47;
            propStoreInstance[ComponentDictionary.IncreaseVector(1634)] = 48;
            propStoreInstance[ComponentDictionary.IncreaseVector(1637)] = 49;
            propStoreInstance[ComponentDictionary.IncreaseVector(1640)] = 50;
            propStoreInstance[ComponentDictionary.IncreaseVector(1643)] = 51;
            propStoreInstance[ComponentDictionary.IncreaseVector(1646)] = 52;
            propStoreInstance[ComponentDictionary.IncreaseVector(1649)] = 53;
            propStoreInstance[ComponentDictionary.IncreaseVector(1652)] = 54;
            propStoreInstance[ComponentDictionary.IncreaseVector(1655)] = 55;
            propStoreInstance[ComponentDictionary.IncreaseVector(1658)] = 56;
            propStoreInstance[ComponentDictionary.IncreaseVector(1661)] = 57;
            propStoreInstance[ComponentDictionary.IncreaseVector(1664)] = 58;
            propStoreInstance[ComponentDictionary.IncreaseVector(1667)] = 59;
            propStoreInstance[ComponentDictionary.IncreaseVector(1690)] = 60;
            propStoreInstance[ComponentDictionary.IncreaseVector(1709)] = 61;
            propStoreInstance[ComponentDictionary.IncreaseVector(1734)] = 62;
            propStoreInstance[ComponentDictionary.IncreaseVector(1757)] = 63;
            propStoreInstance[ComponentDictionary.IncreaseVector(2481)] = 64;
            propStoreInstance[ComponentDictionary.IncreaseVector(1797)] = 65;
            propStoreInstance[ComponentDictionary.IncreaseVector(1800)] = 66;
            propStoreInstance[ComponentDictionary.IncreaseVector(1803)] = 67;
            propStoreInstance[ComponentDictionary.IncreaseVector(1806)] = 68;
            propStoreInstance[ComponentDictionary.IncreaseVector(1809)] = 69;
            propStoreInstance[ComponentDictionary.IncreaseVector(1812)] = 70;
            propStoreInstance[ComponentDictionary.IncreaseVector(1815)] = 71;
            propStoreInstance[ComponentDictionary.IncreaseVector(1818)] = 72;
            propStoreInstance[ComponentDictionary.IncreaseVector(1821)] = 73;
            propStoreInstance[ComponentDictionary.IncreaseVector(1824)] = 74;
            propStoreInstance[ComponentDictionary.IncreaseVector(1827)] = 75;
            propStoreInstance[ComponentDictionary.IncreaseVector(1830)] = 76;
            propStoreInstance[ComponentDictionary.IncreaseVector(1833)] = 77;
            propStoreInstance[ComponentDictionary.IncreaseVector(1836)] = 78;
            propStoreInstance[ComponentDictionary.IncreaseVector(1839)] = 79;
            propStoreInstance[ComponentDictionary.IncreaseVector(1842)] = 80;
            propStoreInstance[ComponentDictionary.IncreaseVector(1845)] = 81;
            propStoreInstance[ComponentDictionary.IncreaseVector(1848)] = 82;
            propStoreInstance[ComponentDictionary.IncreaseVector(1851)] = 83;
            propStoreInstance[ComponentDictionary.IncreaseVector(1854)] = 84;
            propStoreInstance[ComponentDictionary.IncreaseVector(1857)] = 85;
            propStoreInstance[ComponentDictionary.IncreaseVector(1860)] = 86;
            propStoreInstance[ComponentDictionary.IncreaseVector(1863)] = 87;
            propStoreInstance[ComponentDictionary.IncreaseVector(1866)] = 88;
            propStoreInstance[ComponentDictionary.IncreaseVector(1869)] = 89;
            propStoreInstance[ComponentDictionary.IncreaseVector(1872)] = 90;
            propStoreInstance[ComponentDictionary.IncreaseVector(1875)] = 91;
            propStoreInstance[ComponentDictionary.IncreaseVector(1894)] = 92;
            propStoreInstance[ComponentDictionary.IncreaseVector(1901)] = 93;
            propStoreInstance[ComponentDictionary.IncreaseVector(1922)] = 94;
            propStoreInstance[ComponentDictionary.IncreaseVector(2293)] = 95;
            propStoreInstance[ComponentDictionary.IncreaseVector(7805)] = 96;
            propStoreInstance[ComponentDictionary.IncreaseVector(2293)] = 97;
            propStoreInstance[ComponentDictionary.IncreaseVector(2306)] = 98;
            propStoreInstance[ComponentDictionary.IncreaseVector(2014)] = 99;
            propStoreInstance[ComponentDictionary.IncreaseVector(2335)] = 100;
            propStoreInstance[ComponentDictionary.IncreaseVector(2416)] = 101;
            propStoreInstance[ComponentDictionary.IncreaseVector(2213)] = 102;
            propStoreInstance[ComponentDictionary.IncreaseVector(2226)] = 103;
            propStoreInstance[ComponentDictionary.IncreaseVector(2503)] = 104;
            propStoreInstance[ComponentDictionary.IncreaseVector(2433)] = 105;
            propStoreInstance[ComponentDictionary.IncreaseVector(3527)] = 106;
            propStoreInstance[ComponentDictionary.IncreaseVector(2134)] = 107;
            propStoreInstance[ComponentDictionary.IncreaseVector(2735)] = 108;
            propStoreInstance[ComponentDictionary.IncreaseVector(2293)] = 109;
            propStoreInstance[ComponentDictionary.IncreaseVector(3640)] = 110;
            propStoreInstance[ComponentDictionary.IncreaseVector(2293)] = 111;
            propStoreInstance[ComponentDictionary.IncreaseVector(2293)] = 112;
            propStoreInstance[ComponentDictionary.IncreaseVector(1778)] = 113;
            propStoreInstance[ComponentDictionary.IncreaseVector(1277)] = 114;
            propStoreInstance[ComponentDictionary.IncreaseVector(2082)] = 115;
            propStoreInstance[ComponentDictionary.IncreaseVector(2360)] = 116;
            propStoreInstance[ComponentDictionary.IncreaseVector(2293)] = 117;
            propStoreInstance[ComponentDictionary.IncreaseVector(2200)] = 118;
            propStoreInstance[ComponentDictionary.IncreaseVector(2668)] = 119;
            propStoreInstance[ComponentDictionary.IncreaseVector(2524)] = 120;
            propStoreInstance[ComponentDictionary.IncreaseVector(2888)] = 121;
            propStoreInstance[ComponentDictionary.IncreaseVector(3992)] = 122;
            propStoreInstance[ComponentDictionary.IncreaseVector(2161)] = 123;
            propStoreInstance[ComponentDictionary.IncreaseVector(2813)] = 124;
            propStoreInstance[ComponentDictionary.IncreaseVector(2293)] = 125;
            propStoreInstance[ComponentDictionary.IncreaseVector(4105)] = 126;
            propStoreInstance[ComponentDictionary.IncreaseVector(3621)] = 127;
            propStoreInstance[ComponentDictionary.IncreaseVector(1943)] = 128;
            propStoreInstance[ComponentDictionary.IncreaseVector(1964)] = 129;
            propStoreInstance[ComponentDictionary.IncreaseVector(1973)] = 130;
            propStoreInstance[ComponentDictionary.IncreaseVector(2042)] = 131;
            propStoreInstance[ComponentDictionary.IncreaseVector(2007)] = 132;
            propStoreInstance[ComponentDictionary.IncreaseVector(2993)] = 133;
            propStoreInstance[ComponentDictionary.IncreaseVector(2027)] = 134;
            propStoreInstance[ComponentDictionary.IncreaseVector(2578)] = 135;
            propStoreInstance[ComponentDictionary.IncreaseVector(3169)] = 136;
            propStoreInstance[ComponentDictionary.IncreaseVector(2686)] = 137;
            propStoreInstance[ComponentDictionary.IncreaseVector(2107)] = 138;
            propStoreInstance[ComponentDictionary.IncreaseVector(2862)] = 139;
            propStoreInstance[ComponentDictionary.IncreaseVector(1375)] = 140;
            propStoreInstance[ComponentDictionary.IncreaseVector(3086)] = 141;
            propStoreInstance[ComponentDictionary.IncreaseVector(2535)] = 142;
            propStoreInstance[ComponentDictionary.IncreaseVector(3012)] = 143;
            propStoreInstance[ComponentDictionary.IncreaseVector(2929)] = 144;
            propStoreInstance[ComponentDictionary.IncreaseVector(3063)] = 145;
            propStoreInstance[ComponentDictionary.IncreaseVector(3142)] = 146;
            propStoreInstance[ComponentDictionary.IncreaseVector(2492)] = 147;
            propStoreInstance[ComponentDictionary.IncreaseVector(2883)] = 148;
            propStoreInstance[ComponentDictionary.IncreaseVector(2274)] = 149;
            propStoreInstance[ComponentDictionary.IncreaseVector(2245)] = 150;
            propStoreInstance[ComponentDictionary.IncreaseVector(2604)] = 151;
            propStoreInstance[ComponentDictionary.IncreaseVector(2839)] = 152;
            propStoreInstance[ComponentDictionary.IncreaseVector(2740)] = 153;
            propStoreInstance[ComponentDictionary.IncreaseVector(2387)] = 154;
            propStoreInstance[ComponentDictionary.IncreaseVector(2959)] = 155;
            propStoreInstance[ComponentDictionary.IncreaseVector(2914)] = 156;
            propStoreInstance[ComponentDictionary.IncreaseVector(3036)] = 157;
            propStoreInstance[ComponentDictionary.IncreaseVector(2456)] = 158;
            propStoreInstance[ComponentDictionary.IncreaseVector(3243)] = 159;
            propStoreInstance[ComponentDictionary.IncreaseVector(3188)] = 160;
            propStoreInstance[ComponentDictionary.IncreaseVector(3201)] = 161;
            propStoreInstance[ComponentDictionary.IncreaseVector(3267)] = 162;
            propStoreInstance[ComponentDictionary.IncreaseVector(3224)] = 163;
            propStoreInstance[ComponentDictionary.IncreaseVector(3256)] = 164;
            propStoreInstance[ComponentDictionary.IncreaseVector(2681)] = 165;
            propStoreInstance[ComponentDictionary.IncreaseVector(3280)] = 166;
            propStoreInstance[ComponentDictionary.IncreaseVector(3352)] = 167;
            propStoreInstance[ComponentDictionary.IncreaseVector(3297)] = 168;
            propStoreInstance[ComponentDictionary.IncreaseVector(3310)] = 169;
            propStoreInstance[ComponentDictionary.IncreaseVector(3333)] = 170;
            propStoreInstance[ComponentDictionary.IncreaseVector(3420)] = 171;
            propStoreInstance[ComponentDictionary.IncreaseVector(3365)] = 172;
            propStoreInstance[ComponentDictionary.IncreaseVector(3378)] = 173;
            propStoreInstance[ComponentDictionary.IncreaseVector(3401)] = 174;
            propStoreInstance[ComponentDictionary.IncreaseVector(2907)] = 175;
            propStoreInstance[ComponentDictionary.IncreaseVector(3433)] = 176;
            propStoreInstance[ComponentDictionary.IncreaseVector(3501)] = 177;
            propStoreInstance[ComponentDictionary.IncreaseVector(3446)] = 178;
            propStoreInstance[ComponentDictionary.IncreaseVector(3459)] = 179;
            propStoreInstance[ComponentDictionary.IncreaseVector(3514)] = 180;
            propStoreInstance[ComponentDictionary.IncreaseVector(3482)] = 181;
            propStoreInstance[ComponentDictionary.IncreaseVector(3125)] = 182;
            propStoreInstance[ComponentDictionary.IncreaseVector(2722)] = 183;
            propStoreInstance[ComponentDictionary.IncreaseVector(3595)] = 184;
            propStoreInstance[ComponentDictionary.IncreaseVector(3540)] = 185;
            propStoreInstance[ComponentDictionary.IncreaseVector(3553)] = 186;
            propStoreInstance[ComponentDictionary.IncreaseVector(3576)] = 187;
            propStoreInstance[ComponentDictionary.IncreaseVector(3608)] = 188;
            propStoreInstance[ComponentDictionary.IncreaseVector(2948)] = 189;
            propStoreInstance[ComponentDictionary.IncreaseVector(2818)] = 190;
            propStoreInstance[ComponentDictionary.IncreaseVector(3708)] = 191;
            propStoreInstance[ComponentDictionary.IncreaseVector(3653)] = 192;
            propStoreInstance[ComponentDictionary.IncreaseVector(3666)] = 193;
            propStoreInstance[ComponentDictionary.IncreaseVector(3732)] = 194;
            propStoreInstance[ComponentDictionary.IncreaseVector(3689)] = 195;
            propStoreInstance[ComponentDictionary.IncreaseVector(3721)] = 196;
            propStoreInstance[ComponentDictionary.IncreaseVector(2765)] = 197;
            propStoreInstance[ComponentDictionary.IncreaseVector(3745)] = 198;
            propStoreInstance[ComponentDictionary.IncreaseVector(3817)] = 199;
            propStoreInstance[ComponentDictionary.IncreaseVector(3762)] = 200;
            propStoreInstance[ComponentDictionary.IncreaseVector(3775)] = 201;
            propStoreInstance[ComponentDictionary.IncreaseVector(3798)] = 202;
            propStoreInstance[ComponentDictionary.IncreaseVector(3885)] = 203;
            propStoreInstance[ComponentDictionary.IncreaseVector(3830)] = 204;
            propStoreInstance[ComponentDictionary.IncreaseVector(3843)] = 205;
            propStoreInstance[ComponentDictionary.IncreaseVector(3866)] = 206;
            propStoreInstance[ComponentDictionary.IncreaseVector(3118)] = 207;
            propStoreInstance[ComponentDictionary.IncreaseVector(3898)] = 208;
            propStoreInstance[ComponentDictionary.IncreaseVector(3966)] = 209;
            propStoreInstance[ComponentDictionary.IncreaseVector(3911)] = 210;
            propStoreInstance[ComponentDictionary.IncreaseVector(3924)] = 211;
            propStoreInstance[ComponentDictionary.IncreaseVector(3979)] = 212;
            propStoreInstance[ComponentDictionary.IncreaseVector(3947)] = 213;
            propStoreInstance[ComponentDictionary.IncreaseVector(2980)] = 214;
            propStoreInstance[ComponentDictionary.IncreaseVector(2800)] = 215;
            propStoreInstance[ComponentDictionary.IncreaseVector(4060)] = 216;
            propStoreInstance[ComponentDictionary.IncreaseVector(4005)] = 217;
            propStoreInstance[ComponentDictionary.IncreaseVector(4018)] = 218;
            propStoreInstance[ComponentDictionary.IncreaseVector(4041)] = 219;
            propStoreInstance[ComponentDictionary.IncreaseVector(4073)] = 220;
            propStoreInstance[ComponentDictionary.IncreaseVector(3025)] = 221;
            propStoreInstance[ComponentDictionary.IncreaseVector(4086)] = 222;
        }


        /// <summary>
        /// Returns the encoding record array that RegisterFile builds: a single entry pairing
        /// platform 3 and encoding 1 with the Unicode PdfFontEncoding.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.TrueType.EncodingRecord[] ChangeOptions
        {
            get
            {
                return this.nextLog;
            }
        }


        /// <summary>
        /// Selects the lookup tables for a font key and resets the instance's bounding box and
        /// encoding table. The first character of the argument is discarded before matching.
        /// </summary>
        internal void RegisterFile(string filterID)
        {
            // A null or empty argument throws here, at Substring. JoinDrive returns the 12427 key
            // for anything it does not recognize, so unrecognized input takes the first branch.
            filterID = JoinDrive(filterID.Substring(1));
            // Each branch stores a key-to-index dictionary in categoryCount and the matching array
            // of byte tables in parentNames. PublishProject uses an index from the dictionary to
            // pick a byte table from the array, so the two fields must come from the same branch.
            // A normalized key that matches no branch leaves both fields as they were.
            if (filterID == ComponentDictionary.IncreaseVector(12427))
            {
                this.categoryCount = nextContainer;
                this.parentNames = filterList;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12446))
            {
                this.categoryCount = firstMessage;
                this.parentNames = lineHandle;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12475))
            {
                this.categoryCount = parentData;
                this.parentNames = parentCategory;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12518))
            {
                this.categoryCount = messageLength;
                this.parentNames = pathInitialized;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12553))
            {
                this.categoryCount = filter;
                this.parentNames = nodeInstance;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12568))
            {
                this.categoryCount = sessionHandle;
                this.parentNames = variableAvailable;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12593))
            {
                this.categoryCount = managerEnabled;
                this.parentNames = firstAddress;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12632))
            {
                // The 12632 key uses propStoreInstance, the dictionary ClearDatabase rebuilds. An
                // instance registered before a rebuild keeps the old object.
                this.categoryCount = propStoreInstance;
                this.parentNames = timerCache;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12663))
            {
                this.categoryCount = keywordsInstance;
                this.parentNames = cancelInitialized;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12686))
            {
                this.categoryCount = currentHandler;
                this.parentNames = generatorMap;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12707))
            {
                this.categoryCount = queryHeader;
                this.parentNames = colorToken;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12740))
            {
                this.categoryCount = categorySet;
                this.parentNames = pathLength;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(11992))
            {
                this.categoryCount = fontMap;
                this.parentNames = firstOutput;
                // Only the 11992 and 12005 keys also set RegisterDatabase to 4 and record the key
                // in RemoveReference. The other branches leave those members untouched.
                this.RegisterDatabase = 4;
                this.RemoveReference = ComponentDictionary.IncreaseVector(11992);
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12005))
            {
                this.categoryCount = fontPosition;
                this.parentNames = lastId;
                this.RegisterDatabase = 4;
                this.RemoveReference = ComponentDictionary.IncreaseVector(12005);
            }
            // The following steps run whatever branch was taken: the bounding box becomes the unit
            // square from (0,0) to (1,1), and the encoding table is rebuilt with one entry.
            this.rootCaption = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            this.nextLog = new MivaFen.Graphics.Fonts.TrueType.EncodingRecord[1];

            MivaFen.Graphics.Fonts.TrueType.EncodingRecord drawingNode = new MivaFen.Graphics.Fonts.TrueType.EncodingRecord();
            // In the TrueType cmap scheme, platform 3 with encoding 1 is the Windows Unicode (BMP)
            // subtable, which matches the Unicode PdfFontEncoding assigned below.
            drawingNode.PlatformID = 3;
            drawingNode.EncodingID = 1;
            drawingNode.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.Unicode;

            this.nextLog[0] = drawingNode;
            // The same record object goes into both nextLog[0] and activeMessage, so a change made
            // through one is seen through the other.
            activeMessage = drawingNode;
        }

        /// <summary>
        /// Maps a character code to a glyph index one to one: code 65 yields glyph 65.
        /// </summary>
        internal override int SearchVector(int filterID)
        {
            return filterID;
        }

        /// <summary>
        /// Creates a new ImageHelper bound to this instance on every call and returns the glyph
        /// definition it produces for the code. No helper is kept between calls.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition FindDialog(int filterID)
        {
            ImageHelper drawTextHelper = new ImageHelper(this);
            MivaFen.Rendering.Core.Fonts.GlyphDefinition glyphDefinition = drawTextHelper.IncreaseVector(filterID);
            return glyphDefinition;
        }


        /// <summary>
        /// Returns the byte table for a character code in three steps. The code indexes queryCache
        /// to get a key string, categoryCount maps that key to an index, and parentNames at that
        /// index is the result. For example, if queryCache[65] holds a key mapped to 12, the method
        /// returns parentNames[12]. Codes of 256 and above, a null key, or a key absent from the
        /// dictionary all give null.
        /// </summary>
        internal byte[] PublishProject(int filterID)
        {
            byte[] indexTable = null;
            // Negative codes pass this test and index queryCache directly, which throws
            // IndexOutOfRangeException.
            if (filterID < 256)
            {
                string lookupCaption = null;
                lookupCaption = this.queryCache[filterID];
                if (lookupCaption != null)
                {
                    int indexNumber = 0;

                    // TryGetValue lets a missing key fall through to the null result instead of
                    // throwing. indexNumber is read only when the lookup succeeds.
                    if (this.categoryCount.TryGetValue(lookupCaption, out indexNumber))
                    {
                        indexTable = this.parentNames[indexNumber];
                    }
                }
            }
            return indexTable;
        }

        /// <summary>
        /// Searches queryCache from slot 0 upward for the first string equal by value to the
        /// argument and returns that slot's index. When nothing matches, the result is 0, the same
        /// as a match in slot 0, so callers cannot tell the two cases apart.
        /// </summary>
        internal override int DisconnectDatabase(string filterID)
        {
            int indexNumber = 0;
            for (int indexValue = 0; indexValue < this.queryCache.Length; indexValue++)
            {
                if (this.queryCache[indexValue] == filterID)
                {
                    indexNumber = indexValue;
                    // Stopping at the first hit means a string stored in several slots resolves to
                    // the lowest index.
                    break;
                }
            }
            return indexNumber;
        }
        /// <summary>
        /// Picks a ushort value table and its key-to-index dictionary for the normalized key, using
        /// the same fourteen-way choice as RegisterFile, and returns 768 values as 256 triples
        /// (code, code, value). Each value is found by taking the string firstContainer holds for
        /// that code, looking it up in the dictionary, and reading the table at the resulting
        /// index. The result is null only when the selected value table is null.
        /// </summary>
        internal static ushort[] HideCommand(string filterID, string[] firstContainer)
        {
            // These defaults equal the 12427 branch, which is also where JoinDrive sends
            // unrecognized keys.
            ushort[] sourcesAction = rootNames;
            ushort[] objDetails = null;
            Dictionary<string, int> nodeDetails = nextContainer;
            // Same normalization as RegisterFile: the first character is dropped, so null or empty
            // input throws, and then JoinDrive canonicalizes the rest.
            filterID = JoinDrive(filterID.Substring(1));
            if (filterID == ComponentDictionary.IncreaseVector(12427))
            {
                sourcesAction = rootNames;
                nodeDetails = nextContainer;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12446))
            {
                sourcesAction = handlerCount;
                nodeDetails = firstMessage;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12475))
            {
                sourcesAction = uriSet;
                nodeDetails = parentData;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12518))
            {
                sourcesAction = valuesHeader;
                nodeDetails = messageLength;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12553))
            {
                sourcesAction = lastHandler;
                nodeDetails = filter;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12568))
            {
                sourcesAction = generatorDisposed;
                nodeDetails = sessionHandle;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12593))
            {
                sourcesAction = variableID;
                nodeDetails = managerEnabled;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12632))
            {
                sourcesAction = lastWindow;
                nodeDetails = propStoreInstance;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12663))
            {
                sourcesAction = versionCache;
                nodeDetails = keywordsInstance;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12686))
            {
                sourcesAction = cancelMap;
                nodeDetails = currentHandler;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12707))
            {
                sourcesAction = valuesSet;
                nodeDetails = queryHeader;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12740))
            {
                sourcesAction = idID;
                nodeDetails = categorySet;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(11992))
            {
                sourcesAction = captionPosition;
                nodeDetails = fontMap;
            }
            else if (filterID == ComponentDictionary.IncreaseVector(12005))
            {
                sourcesAction = currentFont;
                nodeDetails = fontPosition;
            }
            // itemHandle is reset to 0 for every code. A code with no key string, or with a key
            // the dictionary lacks, therefore gets 0 rather than the previous code's value.
            double itemHandle = 0;
            if (sourcesAction != null)
            {
                // Three ushorts for each of the 256 codes gives 768 elements.
                objDetails = new ushort[768];

                for (int pathNumber = 0; pathNumber < 256; pathNumber++)
                {
                    itemHandle = 0;
                    // firstContainer is indexed directly from 0 to 255, so an array shorter than
                    // 256 throws IndexOutOfRangeException.
                    string eventInstance = firstContainer[pathNumber];
                    if (eventInstance != null)
                    {
                        int eventHandle = 0;
                        if (nodeDetails.TryGetValue(eventInstance, out eventHandle))
                        {
                            itemHandle = sourcesAction[eventHandle];
                        }
                    }
                    // Code n occupies slots 3n, 3n+1 and 3n+2. For code 65 whose key maps to index
                    // 5, with sourcesAction[5] equal to 600, slots 195, 196 and 197 receive 65, 65
                    // and 600.
                    objDetails[3 * pathNumber] = (ushort)pathNumber;
                    objDetails[3 * pathNumber + 1] = (ushort)pathNumber;
                    // The value passes through a double and is cast back to ushort. A number read
                    // from a ushort table comes back unchanged, and a code with no value stays 0.
                    objDetails[3 * pathNumber + 2] = (ushort)itemHandle;
                }
            }
            return objDetails;
        }
        /// <summary>
        /// Reports whether a cleaned key appears anywhere in any rootUserData group. Unlike
        /// RegisterFile, it drops one leading character only when the string starts with the 12765
        /// prefix. It also removes every occurrence of the 997 string before searching.
        /// </summary>
        internal static bool DeletePackage(string filterID)
        {
            if (filterID.StartsWith(ComponentDictionary.IncreaseVector(12765)))
            {
                filterID = filterID.Substring(1);
            }
            filterID = filterID.Replace(ComponentDictionary.IncreaseVector(997), "");
            // Array.IndexOf uses the default string comparer, which matches exactly and is
            // case-sensitive. The first group that contains the key ends the scan with true, and
            // an empty rootUserData gives false.
            for (int logNumber = 0; logNumber < rootUserData.Length; logNumber++)
            {
                if (System.Array.IndexOf<string>(rootUserData[logNumber], filterID) != -1)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Turns a key into its canonical form. It removes every occurrence of the 997 string,
        /// scans the rootUserData groups in order, and returns the first entry of the first group
        /// containing the cleaned key. When no group contains it, the result is the 12427 key. The
        /// result is therefore always either a group's first entry or that fallback, never the raw
        /// input as passed. A null argument throws at Replace.
        /// </summary>
        internal static string JoinDrive(string filterID)
        {
            string fileDetails = filterID;
            filterID = filterID.Replace(ComponentDictionary.IncreaseVector(997), "");
            bool collectSource = false;
            for (int objectPosition = 0; objectPosition < rootUserData.Length; objectPosition++)
            {
                // The whole group is searched, not just position 0, so every alias in a group maps
                // to the group's head. Given a group {A, B, C} and input B, the result is A.
                if (System.Array.IndexOf<string>(rootUserData[objectPosition], filterID) != -1)
                {
                    fileDetails = rootUserData[objectPosition][0];
                    collectSource = true;
                    break;
                }
            }
            // Fallback for unmatched keys. RegisterFile and HideCommand rely on it, because it
            // sends unknown input to their first branch.
            if (!collectSource)
            {
                fileDetails = ComponentDictionary.IncreaseVector(12427);
            }
            return fileDetails;
        }
    }
}
