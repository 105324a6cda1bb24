/*
 * Resolves a table name to one of fourteen dictionary-and-table pairs, then answers lookups for
 * codes 0–255: lineSet turns a code into a name, the chosen dictionary turns the name into an
 * index, and a parallel table turns the index into data. AttachReference normalises every incoming
 * name through the previousNames rows first, so aliases and unknown names land on a canonical key.
 * ConnectGroup stores its chosen pair in colorID and activeLine, and GeneratePane reads those
 * fields, so ConnectGroup must run before GeneratePane. UnregisterActivator makes the same choice
 * of dictionary but pairs it with int tables and returns a new array. versionMap, filled by
 * RegisterServer, is one of the selectable dictionaries.
 */
namespace SeldaZo
{
    internal partial class CommanselneNoer : SolutionEditor
    {
        /// <summary>
        /// Fills the static versionMap with 223 string keys from EditorTable.CloneMenu, each mapped
        /// to its index 0–222. versionMap is chosen when a name resolves to CloneMenu(43509);
        /// ConnectGroup then pairs it with versionAvailable, and UnregisterActivator pairs it with
        /// handlerLength. The index a key gets is the slot used in those tables.
        /// </summary>
        private static void RegisterServer()
        {
            // A new dictionary replaces any earlier one, so calling this again rebuilds the map
            // instead of adding to it.
            versionMap = new System.Collections.Generic.Dictionary <string, int>();
            // The indices run in write order. A key's value is the position of its data in the
            // parallel tables, so changing one number here moves every lookup for that key.
            versionMap[EditorTable.CloneMenu(31891)] = 0;
            versionMap[EditorTable.CloneMenu(31902)] = 1;
            versionMap[EditorTable.CloneMenu(31915)] = 2;
            versionMap[EditorTable.CloneMenu(31932)] = 3;
            versionMap[EditorTable.CloneMenu(31953)] = 4;
            versionMap[EditorTable.CloneMenu(31966)] = 5;
            versionMap[EditorTable.CloneMenu(31981)] = 6;
            versionMap[EditorTable.CloneMenu(32770)] = 7;
            versionMap[EditorTable.CloneMenu(32021)] = 8;
            versionMap[EditorTable.CloneMenu(32040)] = 9;
            versionMap[EditorTable.CloneMenu(32061)] = 10;
            versionMap[EditorTable.CloneMenu(32078)] = 11;
            versionMap[EditorTable.CloneMenu(32087)] = 12;
            versionMap[EditorTable.CloneMenu(32098)] = 13;
            versionMap[EditorTable.CloneMenu(32111)] = 14;
            versionMap[EditorTable.CloneMenu(32124)] = 15;
            versionMap[EditorTable.CloneMenu(32135)] = 16;
            versionMap[EditorTable.CloneMenu(32144)] = 17;
            versionMap[EditorTable.CloneMenu(32151)] = 18;
            versionMap[EditorTable.CloneMenu(32158)] = 19;
            versionMap[EditorTable.CloneMenu(32169)] = 20;
            versionMap[EditorTable.CloneMenu(32178)] = 21;
            versionMap[EditorTable.CloneMenu(32187)] = 22;
            versionMap[EditorTable.CloneMenu(32194)] = 23;
            versionMap[EditorTable.CloneMenu(32205)] = 24;
            versionMap[EditorTable.CloneMenu(32216)] = 25;
            versionMap[EditorTable.CloneMenu(32225)] = 26;
            versionMap[EditorTable.CloneMenu(32236)] = 27;
            versionMap[EditorTable.CloneMenu(32255)] = 28;
            versionMap[EditorTable.CloneMenu(32264)] = 29;
            versionMap[EditorTable.CloneMenu(32275)] = 30;
            versionMap[EditorTable.CloneMenu(32290)] = 31;
            versionMap[EditorTable.CloneMenu(32307)] = 32;
            versionMap[EditorTable.CloneMenu(32312)] = 33;
            versionMap[EditorTable.CloneMenu(32315)] = 34;
            versionMap[EditorTable.CloneMenu(32318)] = 35;
            versionMap[EditorTable.CloneMenu(32321)] = 36;
            versionMap[EditorTable.CloneMenu(32324)] = 37;
            versionMap[EditorTable.CloneMenu(32327)] = 38;
            versionMap[EditorTable.CloneMenu(32330)] = 39;
            versionMap[EditorTable.CloneMenu(166)] = 40;
            versionMap[EditorTable.CloneMenu(32333)] = 41;
            versionMap[EditorTable.CloneMenu(32336)] = 42;
            versionMap[EditorTable.CloneMenu(32339)] = 43;
            versionMap[EditorTable.CloneMenu(32342)] = 44;
            versionMap[EditorTable.CloneMenu(32345)] = 45;
            versionMap[EditorTable.CloneMenu(32348)] = 46;
            versionMap[EditorTable.CloneMenu(32351)] = 47;
            versionMap[EditorTable.CloneMenu(32354)] = 48;
            versionMap[EditorTable.CloneMenu(32357)] = 49;
            versionMap[EditorTable.CloneMenu(32360)] = 50;
            versionMap[EditorTable.CloneMenu(32363)] = 51;
            versionMap[EditorTable.CloneMenu(32366)] = 52;
            versionMap[EditorTable.CloneMenu(32369)] = 53;
            versionMap[EditorTable.CloneMenu(163)] = 54;
            versionMap[EditorTable.CloneMenu(32372)] = 55;
            versionMap[EditorTable.CloneMenu(32375)] = 56;
            versionMap[EditorTable.CloneMenu(32378)] = 57;
            versionMap[EditorTable.CloneMenu(32381)] = 58;
            versionMap[EditorTable.CloneMenu(32384)] = 59;
            versionMap[EditorTable.CloneMenu(32407)] = 60;
            versionMap[EditorTable.CloneMenu(32426)] = 61;
            versionMap[EditorTable.CloneMenu(32451)] = 62;
            versionMap[EditorTable.CloneMenu(32474)] = 63;
            versionMap[EditorTable.CloneMenu(33192)] = 64;
            versionMap[EditorTable.CloneMenu(32514)] = 65;
            versionMap[EditorTable.CloneMenu(32517)] = 66;
            versionMap[EditorTable.CloneMenu(32520)] = 67;
            versionMap[EditorTable.CloneMenu(30634)] = 68;
            versionMap[EditorTable.CloneMenu(32523)] = 69;
            versionMap[EditorTable.CloneMenu(32526)] = 70;
            versionMap[EditorTable.CloneMenu(31032)] = 71;
            versionMap[EditorTable.CloneMenu(32529)] = 72;
            versionMap[EditorTable.CloneMenu(32532)] = 73;
            versionMap[EditorTable.CloneMenu(32535)] = 74;
            versionMap[EditorTable.CloneMenu(32538)] = 75;
            versionMap[EditorTable.CloneMenu(32541)] = 76;
            versionMap[EditorTable.CloneMenu(32544)] = 77;
            versionMap[EditorTable.CloneMenu(32547)] = 78;
            versionMap[EditorTable.CloneMenu(32550)] = 79;
            versionMap[EditorTable.CloneMenu(32553)] = 80;
            versionMap[EditorTable.CloneMenu(32556)] = 81;
            versionMap[EditorTable.CloneMenu(32559)] = 82;
            versionMap[EditorTable.CloneMenu(32562)] = 83;
            versionMap[EditorTable.CloneMenu(32565)] = 84;
            versionMap[EditorTable.CloneMenu(32568)] = 85;
            versionMap[EditorTable.CloneMenu(32571)] = 86;
            versionMap[EditorTable.CloneMenu(32574)] = 87;
            versionMap[EditorTable.CloneMenu(32577)] = 88;
            versionMap[EditorTable.CloneMenu(32580)] = 89;
            versionMap[EditorTable.CloneMenu(32583)] = 90;
            versionMap[EditorTable.CloneMenu(32586)] = 91;
            versionMap[EditorTable.CloneMenu(32605)] = 92;
            versionMap[EditorTable.CloneMenu(32612)] = 93;
            versionMap[EditorTable.CloneMenu(32633)] = 94;
            versionMap[EditorTable.CloneMenu(33004)] = 95;
            versionMap[EditorTable.CloneMenu(38978)] = 96;
            // The dictionary indexer overwrites a key that is already present. Argument 33004 is
            // written here and again for 109, 111, 112, 117 and 125. If CloneMenu returns equal
            // strings for equal arguments, that key ends up holding the last value written, 125.
            versionMap[EditorTable.CloneMenu(33004)] = 97;
            versionMap[EditorTable.CloneMenu(33017)] = 98;
            versionMap[EditorTable.CloneMenu(32725)] = 99;
            versionMap[EditorTable.CloneMenu(33046)] = 100;
            versionMap[EditorTable.CloneMenu(33127)] = 101;
            versionMap[EditorTable.CloneMenu(32924)] = 102;
            versionMap[EditorTable.CloneMenu(32937)] = 103;
            versionMap[EditorTable.CloneMenu(33214)] = 104;
            versionMap[EditorTable.CloneMenu(33144)] = 105;
            versionMap[EditorTable.CloneMenu(34238)] = 106;
            versionMap[EditorTable.CloneMenu(32845)] = 107;
            versionMap[EditorTable.CloneMenu(33446)] = 108;
            versionMap[EditorTable.CloneMenu(33004)] = 109;
            versionMap[EditorTable.CloneMenu(34351)] = 110;
            versionMap[EditorTable.CloneMenu(33004)] = 111;
            versionMap[EditorTable.CloneMenu(33004)] = 112;
            versionMap[EditorTable.CloneMenu(32495)] = 113;
            versionMap[EditorTable.CloneMenu(32000)] = 114;
            versionMap[EditorTable.CloneMenu(32793)] = 115;
            versionMap[EditorTable.CloneMenu(33071)] = 116;
            versionMap[EditorTable.CloneMenu(33004)] = 117;
            versionMap[EditorTable.CloneMenu(32911)] = 118;
            versionMap[EditorTable.CloneMenu(33379)] = 119;
            versionMap[EditorTable.CloneMenu(33235)] = 120;
            versionMap[EditorTable.CloneMenu(33599)] = 121;
            versionMap[EditorTable.CloneMenu(34703)] = 122;
            versionMap[EditorTable.CloneMenu(32872)] = 123;
            versionMap[EditorTable.CloneMenu(33524)] = 124;
            versionMap[EditorTable.CloneMenu(33004)] = 125;
            versionMap[EditorTable.CloneMenu(34816)] = 126;
            versionMap[EditorTable.CloneMenu(34332)] = 127;
            versionMap[EditorTable.CloneMenu(32654)] = 128;
            versionMap[EditorTable.CloneMenu(32675)] = 129;
            versionMap[EditorTable.CloneMenu(32684)] = 130;
            versionMap[EditorTable.CloneMenu(32753)] = 131;
            versionMap[EditorTable.CloneMenu(32718)] = 132;
            versionMap[EditorTable.CloneMenu(33704)] = 133;
            versionMap[EditorTable.CloneMenu(32738)] = 134;
            versionMap[EditorTable.CloneMenu(33289)] = 135;
            versionMap[EditorTable.CloneMenu(33880)] = 136;
            versionMap[EditorTable.CloneMenu(33397)] = 137;
            versionMap[EditorTable.CloneMenu(32818)] = 138;
            versionMap[EditorTable.CloneMenu(33573)] = 139;
            // Argument 32098 was already written as index 13. This later write replaces it, so the
            // key ends up holding 140.
            versionMap[EditorTable.CloneMenu(32098)] = 140;
            versionMap[EditorTable.CloneMenu(33797)] = 141;
            versionMap[EditorTable.CloneMenu(33246)] = 142;
            versionMap[EditorTable.CloneMenu(33723)] = 143;
            versionMap[EditorTable.CloneMenu(33640)] = 144;
            versionMap[EditorTable.CloneMenu(33774)] = 145;
            versionMap[EditorTable.CloneMenu(33853)] = 146;
            versionMap[EditorTable.CloneMenu(33203)] = 147;
            versionMap[EditorTable.CloneMenu(33594)] = 148;
            versionMap[EditorTable.CloneMenu(32985)] = 149;
            versionMap[EditorTable.CloneMenu(32956)] = 150;
            versionMap[EditorTable.CloneMenu(33315)] = 151;
            versionMap[EditorTable.CloneMenu(33550)] = 152;
            versionMap[EditorTable.CloneMenu(33451)] = 153;
            versionMap[EditorTable.CloneMenu(33098)] = 154;
            versionMap[EditorTable.CloneMenu(33670)] = 155;
            versionMap[EditorTable.CloneMenu(33625)] = 156;
            versionMap[EditorTable.CloneMenu(33747)] = 157;
            versionMap[EditorTable.CloneMenu(33167)] = 158;
            versionMap[EditorTable.CloneMenu(33954)] = 159;
            versionMap[EditorTable.CloneMenu(33899)] = 160;
            versionMap[EditorTable.CloneMenu(33912)] = 161;
            versionMap[EditorTable.CloneMenu(33978)] = 162;
            versionMap[EditorTable.CloneMenu(33935)] = 163;
            versionMap[EditorTable.CloneMenu(33967)] = 164;
            versionMap[EditorTable.CloneMenu(33392)] = 165;
            versionMap[EditorTable.CloneMenu(33991)] = 166;
            versionMap[EditorTable.CloneMenu(34063)] = 167;
            versionMap[EditorTable.CloneMenu(34008)] = 168;
            versionMap[EditorTable.CloneMenu(34021)] = 169;
            versionMap[EditorTable.CloneMenu(34044)] = 170;
            versionMap[EditorTable.CloneMenu(34131)] = 171;
            versionMap[EditorTable.CloneMenu(34076)] = 172;
            versionMap[EditorTable.CloneMenu(34089)] = 173;
            versionMap[EditorTable.CloneMenu(34112)] = 174;
            versionMap[EditorTable.CloneMenu(33618)] = 175;
            versionMap[EditorTable.CloneMenu(34144)] = 176;
            versionMap[EditorTable.CloneMenu(34212)] = 177;
            versionMap[EditorTable.CloneMenu(34157)] = 178;
            versionMap[EditorTable.CloneMenu(34170)] = 179;
            versionMap[EditorTable.CloneMenu(34225)] = 180;
            versionMap[EditorTable.CloneMenu(34193)] = 181;
            versionMap[EditorTable.CloneMenu(33836)] = 182;
            versionMap[EditorTable.CloneMenu(33433)] = 183;
            versionMap[EditorTable.CloneMenu(34306)] = 184;
            versionMap[EditorTable.CloneMenu(34251)] = 185;
            versionMap[EditorTable.CloneMenu(34264)] = 186;
            versionMap[EditorTable.CloneMenu(34287)] = 187;
            versionMap[EditorTable.CloneMenu(34319)] = 188;
            versionMap[EditorTable.CloneMenu(33659)] = 189;
            versionMap[EditorTable.CloneMenu(33529)] = 190;
            versionMap[EditorTable.CloneMenu(34419)] = 191;
            versionMap[EditorTable.CloneMenu(34364)] = 192;
            versionMap[EditorTable.CloneMenu(34377)] = 193;
            versionMap[EditorTable.CloneMenu(34443)] = 194;
            versionMap[EditorTable.CloneMenu(34400)] = 195;
            versionMap[EditorTable.CloneMenu(34432)] = 196;
            versionMap[EditorTable.CloneMenu(33476)] = 197;
            versionMap[EditorTable.CloneMenu(34456)] = 198;
            versionMap[EditorTable.CloneMenu(34528)] = 199;
            versionMap[EditorTable.CloneMenu(34473)] = 200;
            versionMap[EditorTable.CloneMenu(34486)] = 201;
            versionMap[EditorTable.CloneMenu(34509)] = 202;
            versionMap[EditorTable.CloneMenu(34596)] = 203;
            versionMap[EditorTable.CloneMenu(34541)] = 204;
            versionMap[EditorTable.CloneMenu(34554)] = 205;
            versionMap[EditorTable.CloneMenu(34577)] = 206;
            versionMap[EditorTable.CloneMenu(33829)] = 207;
            versionMap[EditorTable.CloneMenu(34609)] = 208;
            versionMap[EditorTable.CloneMenu(34677)] = 209;
            versionMap[EditorTable.CloneMenu(34622)] = 210;
            versionMap[EditorTable.CloneMenu(34635)] = 211;
            versionMap[EditorTable.CloneMenu(34690)] = 212;
            versionMap[EditorTable.CloneMenu(34658)] = 213;
            versionMap[EditorTable.CloneMenu(33691)] = 214;
            versionMap[EditorTable.CloneMenu(33511)] = 215;
            versionMap[EditorTable.CloneMenu(34771)] = 216;
            versionMap[EditorTable.CloneMenu(34716)] = 217;
            versionMap[EditorTable.CloneMenu(34729)] = 218;
            versionMap[EditorTable.CloneMenu(34752)] = 219;
            versionMap[EditorTable.CloneMenu(34784)] = 220;
            versionMap[EditorTable.CloneMenu(33736)] = 221;
            versionMap[EditorTable.CloneMenu(34797)] = 222;
        }

        /// <summary>
        /// Exposes the encoding-record array that ConnectGroup builds. Before ConnectGroup runs, it
        /// returns whatever activeName held before.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] NavigateStub
        {
            get
            {
                // Returns the stored array reference itself, so writes into it through this
                // property change the instance's record.
                return(activeName);
            }
        }

        /// <summary>
        /// Selects the name dictionary (colorID) and the byte-array table (activeLine) for a named
        /// table, then installs a single encoding record and a unit bounding box. GeneratePane
        /// depends on the pair chosen here.
        /// </summary>
        internal void ConnectGroup(string searchConditionValue)
        {
            // The first character is always dropped before normalising, so an empty string throws
            // from Substring and null throws before any branch is tried. AttachReference then
            // returns either a canonical name from previousNames or CloneMenu(43304), the key of
            // the first branch.
            searchConditionValue = AttachReference(searchConditionValue.Substring(1));
            // Each branch pairs a dictionary with the table it indexes. A name that matches none
            // of the fourteen keys leaves colorID and activeLine as they were before the call.
            if (searchConditionValue == EditorTable.CloneMenu(43304))
            {
                colorID    = parentCancel;
                activeLine = idCount;
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43323))
            {
                colorID    = rootOutput;
                activeLine = captionID;
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43352))
            {
                colorID    = syncObjectDisposed;
                activeLine = versionID;
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43395))
            {
                colorID    = variableMap;
                activeLine = dataToken;
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43430))
            {
                colorID    = nodeEnabled;
                activeLine = propStoreCount;
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43445))
            {
                colorID    = rootWrapper;
                activeLine = generator;
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43470))
            {
                colorID    = handlerMap;
                activeLine = generatorMap;
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43509))
            {
                colorID    = versionMap;
                activeLine = versionAvailable;
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43540))
            {
                colorID    = containerCache;
                activeLine = outputLength;
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43563))
            {
                colorID    = lastData;
                activeLine = messageCollection;
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43584))
            {
                colorID    = nameInstance;
                activeLine = managerSet;
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43617))
            {
                colorID    = containerCount;
                activeLine = urlAvailable;
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43065))
            {
                // Only the last two branches also set ResolveFunction to 4 and SearchCondition to
                // the matched key. The other branches leave those two fields unchanged.
                colorID         = parentWindow;
                activeLine      = urlInitialized;
                ResolveFunction = 4;
                SearchCondition = EditorTable.CloneMenu(43065);
            }
            else if (searchConditionValue == EditorTable.CloneMenu(43078))
            {
                colorID         = lastLine;
                activeLine      = lastValues;
                ResolveFunction = 4;
                SearchCondition = EditorTable.CloneMenu(43078);
            }
            // The bounding box is reset to (0, 0, 1, 1) on every call, whatever branch was taken.
            syncObjectCount = new MivaFen.Rendering.Core.BoundingBox(
                0, 0, 1, 1);
            // A one-element record array replaces activeName: platform 3, encoding 1, with the
            // Microsoft symbol encoding. The same record object is also stored in nodeList, so a
            // change to one is visible through the other.
            activeName = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[ 1];
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable tmp_popupOption_47  = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            tmp_popupOption_47.PlatformID = 3;
            tmp_popupOption_47.EncodingID = 1;
            tmp_popupOption_47.Encoding   = MivaFen.Core.Encodings.PdfFontEncoding._MsSymbolEncoding;
            activeName[ 0]  = tmp_popupOption_47;
            nodeList        = tmp_popupOption_47;
        }

        /// <summary>
        /// Remaps five specific input values to small codes and returns every other value
        /// unchanged. For example, 8216 returns 145, 8221 returns 148 and 8211 returns 150, while
        /// 65 returns 65.
        /// </summary>
        internal override int HideDevice(int schema)
        {
            if (schema != 8211)
            {
                switch (schema)
                {
                case 8216:
                    schema = 145;
                    break;

                case 8217:
                    schema = 146;
                    break;

                case 8220:
                    schema = 147;
                    break;

                case 8221:
                    schema = 148;
                    break;
                }
            }
            else
            {
                // 8211 is handled outside the switch, but the effect is the same as one more case.
                schema = 150;
            }
            return(schema);
        }

        /// <summary>
        /// Builds a glyph definition by delegating to a BookmarkHelper built over this instance.
        /// Only schema and arrayY are passed on.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition DisposeConfig(
            int               schema,
            double            source,
            MivaFen.Rendering.Core.ExtensibleGraphicPath arrayY)
        {
            // A new helper is created on every call; nothing is cached between calls.
            BookmarkHelper tmp_handle_0 = new BookmarkHelper(this);

            return(tmp_handle_0.CloneMenu(schema, arrayY));
        }

        /// <summary>
        /// Returns the byte array stored for a code, found in three steps: lineSet gives the code's
        /// name, colorID gives the name's index, and activeLine gives the data at that index.
        /// Returns null when the code is 256 or more, when lineSet has no name for it, or when the
        /// name is not in colorID.
        /// </summary>
        internal byte[] GeneratePane(int width)
        {
            byte[] memo = null;
            // Only the upper bound is checked, so callers must pass a value from 0 up to the
            // length of lineSet. A negative value passes this test and throws from the index.
            if (width < 256)
            {
                string name = null;
                name = lineSet[width];
                if (name != null)
                {
                    int dataA = 0;
                    // colorID and activeLine must already have been set by ConnectGroup; with no
                    // pair chosen, this lookup has nothing valid to read.
                    if (colorID.TryGetValue(name, out dataA))
                    {
                        // Example: if lineSet[65] holds a name that colorID maps to 12, the result
                        // is activeLine[12].
                        memo = activeLine[dataA];
                    }
                }
            }
            return(memo);
        }

        /// <summary>
        /// The reverse of the lineSet lookup: returns the first code whose name equals hoverHue
        /// under string equality.
        /// </summary>
        internal override int OrderComponent(string hoverHue)
        {
            int hoverState = 0;

            for (int i = 0; i < lineSet.Length; i++)
            {
                if (lineSet[i] == hoverHue)
                {
                    hoverState = i;
                    break;
                }
            }
            // 0 is returned both for a match at position 0 and for no match at all, so callers
            // cannot tell the two apart.
            return(hoverState);
        }

        /// <summary>
        /// Builds a flat list of 256 triples (code, code, width) from a per-code name array. The
        /// name is resolved the same way as in ConnectGroup, but the dictionary is paired with an
        /// int table instead of a byte-array table.
        /// </summary>
        internal static int[] UnregisterActivator(string sAddr, string[] path)
        {
            // Both defaults are the pair of the first branch, so a name matching no branch gives
            // the same result as CloneMenu(43304).
            int[] dataW = nextSyncObject;
            System.Collections.Generic.Dictionary <string, int> dataU = parentCancel;

            // Same normalisation as ConnectGroup: the first character is dropped, so sAddr must
            // hold at least one character.
            sAddr = AttachReference(sAddr.Substring(1));
            if (sAddr == EditorTable.CloneMenu(43304))
            {
                dataW = nextSyncObject;
                dataU = parentCancel;
            }
            else if (sAddr == EditorTable.CloneMenu(43323))
            {
                dataW = lastWindow;
                dataU = rootOutput;
            }
            else if (sAddr == EditorTable.CloneMenu(43352))
            {
                dataW = lineAvailable;
                dataU = syncObjectDisposed;
            }
            else if (sAddr == EditorTable.CloneMenu(43395))
            {
                dataW = timerMap;
                dataU = variableMap;
            }
            else if (sAddr == EditorTable.CloneMenu(43430))
            {
                dataW = childCancel;
                dataU = nodeEnabled;
            }
            else if (sAddr == EditorTable.CloneMenu(43445))
            {
                dataW = lastPropStore;
                dataU = rootWrapper;
            }
            else if (sAddr == EditorTable.CloneMenu(43470))
            {
                dataW = colorPosition;
                dataU = handlerMap;
            }
            else if (sAddr == EditorTable.CloneMenu(43509))
            {
                dataW = handlerLength;
                dataU = versionMap;
            }
            else if (sAddr == EditorTable.CloneMenu(43540))
            {
                dataW = currentCancel;
                dataU = containerCache;
            }
            else if (sAddr == EditorTable.CloneMenu(43563))
            {
                dataW = categoryList;
                dataU = lastData;
            }
            else if (sAddr == EditorTable.CloneMenu(43584))
            {
                dataW = valuesList;
                dataU = nameInstance;
            }
            else if (sAddr == EditorTable.CloneMenu(43617))
            {
                dataW = pathHandle;
                dataU = containerCount;
            }
            else if (sAddr == EditorTable.CloneMenu(43065))
            {
                dataW = lastOutput;
                dataU = parentWindow;
            }
            else if (sAddr == EditorTable.CloneMenu(43078))
            {
                dataW = timerInitialized;
                dataU = lastLine;
            }
            double programLength    = 0;
            int[]  processSymbols   = null;

            // When the selected int table is null, no array is built and null is returned.
            if (dataW != null)
            {
                // Each code 0–255 gets three slots, giving 768 ints. path must hold at least 256
                // entries, or the loop throws.
                processSymbols          = new int[768];
                for (int j       = 0; j < 256; j++)
                {
                    programLength  = 0;
                    // A null name, or a name missing from the dictionary, leaves that code's width
                    // at 0.
                    string origins = path[j];
                    if (origins != null)
                    {
                        int sizeY = 0;
                        if (dataU.TryGetValue(origins, out sizeY))
                        {
                            programLength = dataW[sizeY];
                        }
                    }
                    // Code j fills slots 3j, 3j+1 and 3j+2. For example, if path[65] maps to index
                    // 7 and dataW[7] is 500, slots 195, 196 and 197 hold 65, 65 and 500.
                    processSymbols[3 * j]    =
                        j;
                    processSymbols[3 * j + 1] = j;
                    processSymbols[3 * j + 2] =
                        (int)programLength;
                }
            }
            return(processSymbols);
        }

        /// <summary>
        /// Reports whether a name, after the same cleanup AttachReference applies, appears anywhere
        /// in any row of previousNames. Unlike AttachReference, it only answers yes or no.
        /// </summary>
        internal static bool UnregisterBitmap(string sAddr)
        {
            // The leading CloneMenu(1) prefix is removed only when present. ConnectGroup and
            // UnregisterActivator instead always drop the first character.
            if (sAddr.StartsWith(EditorTable.CloneMenu(1)))
            {
                sAddr = sAddr.Substring(1);
            }
            // Every occurrence of CloneMenu(43642) is removed, not just the first, before the
            // names are compared.
            sAddr = sAddr.Replace(EditorTable.CloneMenu(43642), "");
            for (int i = 0; i < previousNames.GetLength(0); i++)
            {
                // Array.IndexOf matches the whole string exactly, so a name found at any position
                // in a row counts.
                if (System.Array.IndexOf<string>(previousNames[ i], sAddr) != -1)
                {
                    return(true);
                }
            }
            return(false);
        }

        /// <summary>
        /// Maps a name to the canonical first entry of the previousNames row that contains it. If
        /// no row contains it, the result is CloneMenu(43304). The input itself is never returned
        /// unchanged.
        /// </summary>
        internal static string AttachReference(string sAddr)
        {
            // This starting value is always replaced below, either by a row's first entry or by
            // the fallback.
            string result = sAddr;

            // Only the copy used for matching has CloneMenu(43642) removed.
            sAddr = sAddr.Replace(EditorTable.CloneMenu(43642), "");
            bool flag = false;

            for (int i = 0; i < previousNames.GetLength(0); i++)
            {
                if (System.Array.IndexOf<string>(previousNames[ i], sAddr) != -1)
                {
                    // The first matching row wins, and its element 0 is taken as the canonical
                    // name even when the match was an alias further along the row.
                    result = previousNames[ i][ 0];
                    flag   = true;
                    break;
                }
            }
            // The fallback is also the key of the first branch in ConnectGroup and
            // UnregisterActivator, so an unknown name always selects that branch's tables.
            if (!flag)
            {
                result = EditorTable.CloneMenu(43304);
            }
            return(result);
        }
    }
}
