/*
 * Maps font names to lookup tables for a group of standard fonts and converts character codes
 * between Unicode and single-byte codes for rendering. GenerateBuilder strips the first character
 * of a font name, normalizes the rest through ConnectDevice, and picks a pair of static tables: a
 * dictionary from glyph name to index, and a table that the index selects into. It also installs a
 * single Windows encoding record. PrintBuilder and JoinFile then resolve character codes and glyph
 * names through the per-instance userData array and the pair chosen earlier. BuildDevice does the
 * same name lookup statically and returns a 256-entry triple array, while LoadPartition and
 * ConnectDevice test font names against the activeFont alias groups.
 */
namespace MivaFen.Render.Win
{
    using System.Collections.Generic;
    
    using MivaFen.Graphics.Fonts.Otf;
    
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal partial class ActionService : TreeNodeContext
    {

        /// <summary>
        /// Fills queryHeader, one of the static glyph-name-to-index dictionaries, with indices 0 to
        /// 222 in order. GenerateBuilder and BuildDevice select this dictionary in their
        /// ConnectActivity(41889) branch. GenerateBuilder pairs it with wrapperCollection and
        /// BuildDevice pairs it with uriPosition, so each index must stay a valid position in those
        /// tables. This must run before either method reaches that branch, or they receive whatever
        /// queryHeader held before.
        /// </summary>
        private static void ExtractView()
        {
            // Each call replaces the whole dictionary. Instances that already copied the old
            // reference into filterInitialized keep using the old one. Keys are compared with the
            // default string comparer, so lookups are case-sensitive and ordinal.
            ActionService.queryHeader = new System.Collections.Generic.Dictionary<string, int>();

            // The indexer is used rather than Add, so a key that appears twice does not throw. The
            // later assignment simply overwrites the earlier index.
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30069)] = 0;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30080)] = 1;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30093)] = 2;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30110)] = 3;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30131)] = 4;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30144)] = 5;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30159)] = 6;

            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30954)] = 7;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30199)] = 8;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30218)] = 9;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30239)] = 10;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30256)] = 11;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30265)] = 12;
            // The argument 30276 is passed again for index 140. If both calls return the same
            // string, this entry ends up holding 140, not 13.
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30276)] = 13;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30289)] = 14;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30302)] = 15;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30313)] = 16;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30322)] = 17;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30329)] = 18;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30336)] = 19;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30347)] = 20;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30356)] = 21;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30365)] = 22;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30372)] = 23;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30383)] = 24;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30394)] = 25;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30403)] = 26;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30414)] = 27;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30433)] = 28;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30442)] = 29;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30453)] = 30;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30468)] = 31;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30485)] = 32;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30490)] = 33;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30493)] = 34;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30496)] = 35;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30499)] = 36;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30502)] = 37;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30505)] = 38;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30508)] = 39;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30511)] = 40;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30514)] = 41;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30517)] = 42;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30520)] = 43;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30523)] = 44;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30526)] = 45;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30529)] = 46;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30532)] = 47;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30535)] = 48;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30538)] = 49;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30541)] = 50;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30544)] = 51;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30547)] = 52;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30550)] = 53;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30553)] = 54;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30556)] = 55;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30559)] = 56;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30562)] = 57;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30565)] = 58;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30568)] = 59;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30591)] = 60;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30610)] = 61;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30635)] = 62;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30658)] = 63;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31376)] = 64;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30698)] = 65;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30701)] = 66;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30704)] = 67;
            // The keys are not in ascending argument order, for example 28812 here and 37162
            // further down. Only the index on the right side matters to the lookup, not the order
            // of insertion.
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(28812)] = 68;

            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30707)] = 69;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30710)] = 70;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(29210)] = 71;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30713)] = 72;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30716)] = 73;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30719)] = 74;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30722)] = 75;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30725)] = 76;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30728)] = 77;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30731)] = 78;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30734)] = 79;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30737)] = 80;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30740)] = 81;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30743)] = 82;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30746)] = 83;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30749)] = 84;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30752)] = 85;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30755)] = 86;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30758)] = 87;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30761)] = 88;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30764)] = 89;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30767)] = 90;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30770)] = 91;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30789)] = 92;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30796)] = 93;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30817)] = 94;
            // The argument 31188 recurs for indices 95, 97, 109, 111, 112, 117 and 125. If these
            // calls yield equal strings, that key finally maps to 125, the last one assigned, and
            // the earlier indices have no key pointing to them.
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31188)] = 95;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(37162)] = 96;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31188)] = 97;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31201)] = 98;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30909)] = 99;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31230)] = 100;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31311)] = 101;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31108)] = 102;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31121)] = 103;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31398)] = 104;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31328)] = 105;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32422)] = 106;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31029)] = 107;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31630)] = 108;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31188)] = 109;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32535)] = 110;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31188)] = 111;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31188)] = 112;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30679)] = 113;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30178)] = 114;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30977)] = 115;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31255)] = 116;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31188)] = 117;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31095)] = 118;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31563)] = 119;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31419)] = 120;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31783)] = 121;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32887)] = 122;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31056)] = 123;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31708)] = 124;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31188)] = 125;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(33000)] = 126;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32516)] = 127;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30838)] = 128;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30859)] = 129;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30868)] = 130;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30937)] = 131;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30902)] = 132;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31888)] = 133;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30922)] = 134;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31473)] = 135;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32064)] = 136;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31581)] = 137;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31002)] = 138;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31757)] = 139;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(30276)] = 140;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31981)] = 141;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31430)] = 142;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31907)] = 143;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31824)] = 144;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31958)] = 145;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32037)] = 146;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31387)] = 147;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31778)] = 148;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31169)] = 149;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31140)] = 150;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31499)] = 151;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31734)] = 152;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31635)] = 153;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31282)] = 154;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31854)] = 155;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31809)] = 156;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31931)] = 157;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31351)] = 158;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32138)] = 159;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32083)] = 160;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32096)] = 161;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32162)] = 162;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32119)] = 163;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32151)] = 164;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31576)] = 165;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32175)] = 166;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32247)] = 167;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32192)] = 168;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32205)] = 169;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32228)] = 170;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32315)] = 171;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32260)] = 172;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32273)] = 173;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32296)] = 174;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31802)] = 175;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32328)] = 176;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32396)] = 177;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32341)] = 178;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32354)] = 179;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32409)] = 180;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32377)] = 181;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32020)] = 182;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31617)] = 183;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32490)] = 184;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32435)] = 185;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32448)] = 186;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32471)] = 187;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32503)] = 188;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31843)] = 189;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31713)] = 190;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32603)] = 191;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32548)] = 192;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32561)] = 193;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32627)] = 194;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32584)] = 195;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32616)] = 196;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31660)] = 197;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32640)] = 198;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32712)] = 199;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32657)] = 200;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32670)] = 201;
            // 222 is the highest index stored, so any table paired with queryHeader needs at least
            // 223 entries for every lookup to stay in range.
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32693)] = 202;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32780)] = 203;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32725)] = 204;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32738)] = 205;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32761)] = 206;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32013)] = 207;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32793)] = 208;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32861)] = 209;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32806)] = 210;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32819)] = 211;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32874)] = 212;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32842)] = 213;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31875)] = 214;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31695)] = 215;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32955)] = 216;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32900)] = 217;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32913)] = 218;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32936)] = 219;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32968)] = 220;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(31920)] = 221;
            ActionService.queryHeader[ProjectEventArgs.ConnectActivity(32981)] = 222;
        }

        /// <summary>
        /// Exposes the encoding record array that GenerateBuilder builds. Before GenerateBuilder
        /// has run, it returns whatever sessionPosition held at that point.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] UnregisterOutline
        {
            get
            {
                return this.sessionPosition;
            }
        }

        /// <summary>
        /// Sets up this instance for one font. It takes the font name without its first character,
        /// reduces it to a canonical alias through ConnectDevice, and stores the matching
        /// name-to-index dictionary in filterInitialized and the matching table in timerHeader for
        /// PrintBuilder. An empty name makes Substring(1) throw ArgumentOutOfRangeException, and a
        /// null name throws NullReferenceException.
        /// </summary>
        internal void GenerateBuilder(string lastFont)
        {
            // ConnectDevice returns either the first entry of the alias group that contains the
            // name or the ConnectActivity(41684) fallback. An unknown name therefore lands in the
            // first branch below.
            lastFont = ActionService.ConnectDevice(lastFont.Substring(1));

            // Each branch compares against a fixed canonical name. If ConnectDevice returns a
            // group head that none of these branches names, filterInitialized and timerHeader keep
            // their previous values.
            if (lastFont == ProjectEventArgs.ConnectActivity(41684))
            {
                this.filterInitialized = ActionService.versionDisposed;
                this.timerHeader = ActionService.previousOptions;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41703))
            {
                this.filterInitialized = ActionService.activeLock;
                this.timerHeader = ActionService.namesCache;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41732))
            {
                this.filterInitialized = ActionService.activeNames;
                this.timerHeader = ActionService.userDataAvailable;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41775))
            {
                this.filterInitialized = ActionService.categoryInstance;
                this.timerHeader = ActionService.rootVariable;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41810))
            {
                this.filterInitialized = ActionService.urlHeader;
                this.timerHeader = ActionService.previousContainer;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41825))
            {
                this.filterInitialized = ActionService.syncObjectCollection;
                this.timerHeader = ActionService.queryList;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41850))
            {
                this.filterInitialized = ActionService.addressInstance;
                this.timerHeader = ActionService.nextColor;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41889))
            {
                this.filterInitialized = ActionService.queryHeader;
                this.timerHeader = ActionService.wrapperCollection;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41920))
            {
                this.filterInitialized = ActionService.wrapper;
                this.timerHeader = ActionService.lockPosition;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41943))
            {
                this.filterInitialized = ActionService.containerToken;
                this.timerHeader = ActionService.pathAvailable;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41964))
            {
                this.filterInitialized = ActionService.colorCollection;
                this.timerHeader = ActionService.colorHandle;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41997))
            {
                this.filterInitialized = ActionService.messagePosition;
                this.timerHeader = ActionService.outputCache;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41249))
            {
                // Only this branch and the next one also set EnableBookmark to 4 and SplitControl
                // to the matched name. For every other font these base properties are left as they
                // were.
                this.filterInitialized = ActionService.fontHandle;
                this.timerHeader = ActionService.parentContainer;
                base.EnableBookmark = 4;
                base.SplitControl = ProjectEventArgs.ConnectActivity(41249);
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41262))
            {
                this.filterInitialized = ActionService.cancelSet;
                this.timerHeader = ActionService.userDataID;
                base.EnableBookmark = 4;
                base.SplitControl = ProjectEventArgs.ConnectActivity(41262);
            }

            // The bounding box and the encoding record are reset after the branches on every call,
            // whether or not a branch matched.
            base.outputAvailable = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            // The array always holds exactly one record, and the same object is also stored in
            // base.nextNames.
            this.sessionPosition = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encodingRecordTable = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            // In the OpenType cmap convention, platform 3 with encoding 1 denotes the Windows
            // platform with Unicode BMP encoding. This is paired here with the Windows-1252 byte
            // encoding used by ExitAction.
            encodingRecordTable.PlatformID = 3;
            encodingRecordTable.EncodingID = 1;
            encodingRecordTable.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.Windows1252;
            this.sessionPosition[0] = encodingRecordTable;
            base.nextNames = encodingRecordTable;        
        }

        /// <summary>
        /// Converts a Unicode code point to its Windows-1252 byte value for the curly quotes and
        /// the en dash. For example, 8220 (U+201C) becomes 147. Any other value, including 8218 and
        /// 8219, is returned unchanged.
        /// </summary>
        internal override int ExitAction(int lastFont)
        {
            // Values below 256 are never altered here, so PrintBuilder can index userData directly
            // with the result.
            switch (lastFont)
            {
                case 8216:
                    lastFont = 145;    // ‘
                    break;
                case 8217:
                    lastFont = 146;   // ’
                    break;
                case 8220:
                    lastFont = 147; //“
                    break;
                case 8221:
                    lastFont = 148; //”
                    break;
                // 8211 is U+2013, and 150 (0x96) is its position in Windows-1252.
                case 8211:
                    lastFont = 150; // –
                    break;
                case 8218:
                    
                    break;
                case 8219:
                    
                    break;
            }

            // A value that hits no case, such as 8364, comes back as is. Callers that need a byte
            // value must check the range themselves, as PrintBuilder does with its bound of 256.
            return lastFont;
        }

        /// <summary>
        /// Builds a glyph definition by creating a new VectorDictionary bound to this font for each
        /// call. It passes the character code and the path to that object's ConnectActivity and
        /// returns its result directly.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition FreeOptions(int lastFont, double lastPath, MivaFen.Rendering.Core.ExtensibleGraphicPath wrapperCount)
        {
            VectorDictionary glyph = new VectorDictionary(this);
            var g= glyph.ConnectActivity(lastFont, wrapperCount);
    
            return g;
        }

        /// <summary>
        /// Looks up the table entry for a single-byte character code. It goes from the code to a
        /// glyph name through userData, then from the name to an index through filterInitialized,
        /// then from the index to an entry in timerHeader. It returns null when the code is 256 or
        /// higher, when the slot holds no name, or when the name is not in the dictionary.
        /// GenerateBuilder must have run first so that both lookup fields are set.
        /// </summary>
        internal byte[] PrintBuilder(int lastFont)
        {
            byte[] result = null;
            
            // Only the upper bound is checked. A negative code still reaches the array access and
            // throws IndexOutOfRangeException.
            if (lastFont < 256)
            {
                string c = null;

                c = this.userData[lastFont];

                // The null check matters because TryGetValue throws ArgumentNullException for a
                // null key. An empty slot in userData therefore has to be skipped here.
                if (c != null)
                {
                    int codeIndex = 0;

                    // An index taken from the dictionary is used on timerHeader without a bounds
                    // check. The two fields must come from the same branch of GenerateBuilder so
                    // that every stored index fits the table.
                    if (this.filterInitialized.TryGetValue(c, out codeIndex))
                    {
                        result = this.timerHeader[codeIndex];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the character code whose glyph name in userData equals the given name, using a
        /// linear scan that stops at the first match. A name that appears in several slots yields
        /// the lowest code. A name that is missing returns 0, the same value as a match in slot 0.
        /// </summary>
        internal override int JoinFile(string lastFont)
        {
            int result = 0;
            
            for (int i = 0; i < this.userData.Length; i++)
            {
                if (this.userData[i] == lastFont)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a flat array of 256 triples for a font name without first looking up an instance.
        /// Each triple holds the code twice, followed by the table value of the glyph named in
        /// lastPath at that code, or 0 when there is none. For example, if lastPath[65] names a
        /// glyph at index k, then entries 195, 196 and 197 hold 65, 65 and activePage[k]. lastPath
        /// needs at least 256 slots, or the loop throws IndexOutOfRangeException.
        /// </summary>
        internal static int[] BuildDevice(string lastFont, string[] lastPath)
        {
            // The initial values match the first branch, so a canonical name that matches no
            // branch still gets the default table pair. The result is not left null in that case.
            int[] activePage = ActionService.containerEnabled;
            int[] result = null;
            System.Collections.Generic.Dictionary<string, int> collection = ActionService.versionDisposed;

            // The name is handled as in GenerateBuilder: its first character is removed and it is
            // resolved to the head of its alias group, falling back to ConnectActivity(41684).
            lastFont = ActionService.ConnectDevice(lastFont.Substring(1));

            if (lastFont == ProjectEventArgs.ConnectActivity(41684))
            {
                activePage = ActionService.containerEnabled;
                collection = ActionService.versionDisposed;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41703))
            {
                activePage = ActionService.versionID;
                collection = ActionService.activeLock;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41732))
            {
                activePage = ActionService.currentFilter;
                collection = ActionService.activeNames;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41775))
            {
                activePage = ActionService.idLength;
                collection = ActionService.categoryInstance;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41810))
            {
                activePage = ActionService.childKeywords;
                collection = ActionService.urlHeader;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41825))
            {
                activePage = ActionService.userDataPosition;
                collection = ActionService.syncObjectCollection;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41850))
            {
                activePage = ActionService.firstUrl;
                collection = ActionService.addressInstance;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41889))
            {
                activePage = ActionService.uriPosition;
                collection = ActionService.queryHeader;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41920))
            {
                activePage = ActionService.previousVariable;
                collection = ActionService.wrapper;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41943))
            {
                activePage = ActionService.uriAvailable;
                collection = ActionService.containerToken;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41964))
            {
                activePage = ActionService.currentWrapper;
                collection = ActionService.colorCollection;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41997))
            {
                activePage = ActionService.wrapperID;
                collection = ActionService.messagePosition;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41249))
            {
                activePage = ActionService.optionsDisposed;
                collection = ActionService.fontHandle;
            }
            else if (lastFont == ProjectEventArgs.ConnectActivity(41262))
            {
                activePage = ActionService.filterDisposed;
                collection = ActionService.cancelSet;
            }

            // The table values are read into a double and truncated by the int cast when each
            // triple is written.
            double defaultVal = 0;


            // A null activePage makes the method return null instead of an array. Callers have to
            // handle that case.
            if (activePage != null)
            {
                // The size 768 is 3 × 256, one triple for each single-byte code.
                result = new int[768];

                for (int i = 0; i < 256; i++)
                {                 
                    defaultVal = 0;

                    string gn = lastPath[i];

                    if (gn != null)
                    {
                        int codeIndex = 0;

                        // A null or unknown glyph name leaves defaultVal at 0, which was reset at
                        // the start of the iteration. A value from the previous code therefore
                        // never carries over.
                        if (collection.TryGetValue(gn, out codeIndex))
                        {
                            defaultVal = activePage[codeIndex];
                        }
                    }

                    // The first two slots of each triple are both i, so every triple covers one
                    // code on its own. Entry 3·i is its start, and entry 3·i+2 is its value.
                    result[3 * i] = i;
                    result[3 * i + 1] = i;
                    result[3 * i + 2] = (int)defaultVal;
                }
            }

            return result;
        }

        /// <summary>
        /// Reports whether a font name belongs to any alias group in activeFont. It removes the
        /// first character when the name starts with ConnectActivity(42022) and deletes every
        /// occurrence of ConnectActivity(42025). The remaining name must then equal an element of
        /// one of the groups exactly, with a case-sensitive comparison.
        /// </summary>
        internal static bool LoadPartition(string lastFont)
        {
            // Substring(1) removes one character, so this strips the whole prefix only if the
            // prefix is one character long.
            if (lastFont.StartsWith(ProjectEventArgs.ConnectActivity(42022)))
            {
                lastFont = lastFont.Substring(1);

            }
            lastFont = lastFont.Replace(ProjectEventArgs.ConnectActivity(42025), "");

            // Every element of each group is searched, not only its first entry. An alias anywhere
            // in a group counts as a match.
            for (int i = 0; i < ActionService.activeFont.Length; i++)
            {
                if (System.Array.IndexOf<string>(ActionService.activeFont[i], lastFont) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Resolves a font name to the canonical name of its alias group, which is element 0 of the
        /// first group in activeFont that contains it. An unmatched name resolves to
        /// ConnectActivity(41684), the key of the default branch in GenerateBuilder and
        /// BuildDevice. Unlike LoadPartition, it does not strip a leading prefix, so callers remove
        /// the first character themselves.
        /// </summary>
        internal static string ConnectDevice(string lastFont)
        {
            // result holds the caller's name but is overwritten on both paths, by the group head
            // when a match is found and by the fallback otherwise. The name is never returned
            // unchanged.
            string result = lastFont;

            // Occurrences of ConnectActivity(42025) are removed before comparing, so names that
            // differ only by that text resolve to the same group.
            lastFont = lastFont.Replace(ProjectEventArgs.ConnectActivity(42025), "");

            bool found = false;

            for (int i = 0; i < ActionService.activeFont.Length; i++)
            {
                if (System.Array.IndexOf<string>(ActionService.activeFont[i], lastFont) != -1)
                {
                    // The break keeps the first matching group. If an alias appeared in two
                    // groups, the earlier group in activeFont would decide the result.
                    result = ActionService.activeFont[i][0];
                    found = true;
                    break;
                }
            }

            // The fallback means this method never returns null for a non-null input. A null input
            // throws NullReferenceException at the Replace call.
            if (!found)
            {
                result = ProjectEventArgs.ConnectActivity(41684);
            }


            return result;
        }

    }
}
