/*
 * Selects and queries per-name lookup tables for a class that extends ActivityType. A name is
 * first reduced to a canonical group name by RebuildAssembly, using the string groups in uri. It
 * is then compared against fourteen fixed HideMenu strings, and each match picks a name-to-index
 * dictionary plus a table indexed in parallel with it. RegisterResource stores the chosen
 * dictionary and byte-array table in instance fields and builds the encoding record that
 * ToggleDomain exposes; ToggleCommand reads through that stored pair, so it depends on which name
 * RegisterResource saw last. SearchIcon makes the same choice statically with an integer table,
 * and GenerateIcon fills filterHeader, one of the dictionaries these lookups choose from.
 */
using System;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{

    partial class ProjectDictionary : ActivityType
    {
        /// <summary>
        /// Fills the static filterHeader dictionary so that each name maps to its place in this
        /// list, from 0 through 222. RegisterResource pairs this dictionary with windowInstance,
        /// and SearchIcon pairs it with nodeSet, so the stored numbers are indices into those
        /// tables: a name stored with 40 reads nodeSet[40] in SearchIcon. It has to run before
        /// either method selects filterHeader, because both read the field as it stands at that
        /// moment.
        /// </summary>
        static void GenerateIcon()
        {
            // A new dictionary replaces any earlier one, so calling this again rebuilds the map
            // from scratch rather than adding to the old entries.
            filterHeader = new System.Collections.Generic.Dictionary<string, int>();
            // The indexer is used rather than Add, so each line sets the value for its key without
            // throwing when that key is already present; the values follow the order of the lines.
            filterHeader[BuilderSettings.HideMenu(30922)] = 0;
            filterHeader[BuilderSettings.HideMenu(30933)] = 1;
            filterHeader[BuilderSettings.HideMenu(30946)] = 2;
            filterHeader[BuilderSettings.HideMenu(30963)] = 3;
            filterHeader[BuilderSettings.HideMenu(30984)] = 4;
            filterHeader[BuilderSettings.HideMenu(30997)] = 5;
            filterHeader[BuilderSettings.HideMenu(31012)] = 6;
            filterHeader[BuilderSettings.HideMenu(31807)] = 7;
            filterHeader[BuilderSettings.HideMenu(31052)] = 8;
            filterHeader[BuilderSettings.HideMenu(31071)] = 9;
            filterHeader[BuilderSettings.HideMenu(31092)] = 10;
            filterHeader[BuilderSettings.HideMenu(31109)] = 11;
            filterHeader[BuilderSettings.HideMenu(31118)] = 12;
            filterHeader[BuilderSettings.HideMenu(31129)] = 13;
            filterHeader[BuilderSettings.HideMenu(31142)] = 14;
            filterHeader[BuilderSettings.HideMenu(31155)] = 15;
            filterHeader[BuilderSettings.HideMenu(31166)] = 16;
            filterHeader[BuilderSettings.HideMenu(31175)] = 17;
            filterHeader[BuilderSettings.HideMenu(31182)] = 18;
            filterHeader[BuilderSettings.HideMenu(31189)] = 19;
            filterHeader[BuilderSettings.HideMenu(31200)] = 20;
            filterHeader[BuilderSettings.HideMenu(31209)] = 21;
            filterHeader[BuilderSettings.HideMenu(31218)] = 22;
            filterHeader[BuilderSettings.HideMenu(31225)] = 23;
            filterHeader[BuilderSettings.HideMenu(31236)] = 24;
            filterHeader[BuilderSettings.HideMenu(31247)] = 25;
            filterHeader[BuilderSettings.HideMenu(31256)] = 26;
            filterHeader[BuilderSettings.HideMenu(31267)] = 27;
            filterHeader[BuilderSettings.HideMenu(31286)] = 28;
            filterHeader[BuilderSettings.HideMenu(31295)] = 29;
            filterHeader[BuilderSettings.HideMenu(31306)] = 30;
            filterHeader[BuilderSettings.HideMenu(31321)] = 31;
            filterHeader[BuilderSettings.HideMenu(31338)] = 32;
            filterHeader[BuilderSettings.HideMenu(31343)] = 33;
            filterHeader[BuilderSettings.HideMenu(31346)] = 34;
            filterHeader[BuilderSettings.HideMenu(31349)] = 35;
            filterHeader[BuilderSettings.HideMenu(31352)] = 36;
            filterHeader[BuilderSettings.HideMenu(31355)] = 37;
            filterHeader[BuilderSettings.HideMenu(31358)] = 38;
            filterHeader[BuilderSettings.HideMenu(31361)] = 39;
            filterHeader[BuilderSettings.HideMenu(166)] = 40;
            filterHeader[BuilderSettings.HideMenu(31364)] = 41;
            filterHeader[BuilderSettings.HideMenu(31367)] = 42;
            filterHeader[BuilderSettings.HideMenu(31370)] = 43;
            filterHeader[BuilderSettings.HideMenu(31373)] = 44;
            filterHeader[BuilderSettings.HideMenu(31376)] = 45;
            filterHeader[BuilderSettings.HideMenu(31379)] = 46;
            filterHeader[BuilderSettings.HideMenu(31382)] = 47;
            filterHeader[BuilderSettings.HideMenu(31385)] = 48;
            filterHeader[BuilderSettings.HideMenu(31388)] = 49;
            filterHeader[BuilderSettings.HideMenu(31391)] = 50;
            filterHeader[BuilderSettings.HideMenu(31394)] = 51;
            filterHeader[BuilderSettings.HideMenu(31397)] = 52;
            filterHeader[BuilderSettings.HideMenu(31400)] = 53;
            filterHeader[BuilderSettings.HideMenu(163)] = 54;
            filterHeader[BuilderSettings.HideMenu(31403)] = 55;
            filterHeader[BuilderSettings.HideMenu(31406)] = 56;
            filterHeader[BuilderSettings.HideMenu(31409)] = 57;
            filterHeader[BuilderSettings.HideMenu(31412)] = 58;
            filterHeader[BuilderSettings.HideMenu(31415)] = 59;
            filterHeader[BuilderSettings.HideMenu(31438)] = 60;
            filterHeader[BuilderSettings.HideMenu(31457)] = 61;
            filterHeader[BuilderSettings.HideMenu(31482)] = 62;
            filterHeader[BuilderSettings.HideMenu(31505)] = 63;
            filterHeader[BuilderSettings.HideMenu(32229)] = 64;
            filterHeader[BuilderSettings.HideMenu(31545)] = 65;
            filterHeader[BuilderSettings.HideMenu(31548)] = 66;
            filterHeader[BuilderSettings.HideMenu(31551)] = 67;
            filterHeader[BuilderSettings.HideMenu(31554)] = 68;
            filterHeader[BuilderSettings.HideMenu(31557)] = 69;
            filterHeader[BuilderSettings.HideMenu(31560)] = 70;
            filterHeader[BuilderSettings.HideMenu(31563)] = 71;
            filterHeader[BuilderSettings.HideMenu(31566)] = 72;
            filterHeader[BuilderSettings.HideMenu(31569)] = 73;
            filterHeader[BuilderSettings.HideMenu(31572)] = 74;
            filterHeader[BuilderSettings.HideMenu(31575)] = 75;
            filterHeader[BuilderSettings.HideMenu(31578)] = 76;
            filterHeader[BuilderSettings.HideMenu(31581)] = 77;
            filterHeader[BuilderSettings.HideMenu(31584)] = 78;
            filterHeader[BuilderSettings.HideMenu(31587)] = 79;
            filterHeader[BuilderSettings.HideMenu(31590)] = 80;
            filterHeader[BuilderSettings.HideMenu(31593)] = 81;
            filterHeader[BuilderSettings.HideMenu(31596)] = 82;
            filterHeader[BuilderSettings.HideMenu(31599)] = 83;
            filterHeader[BuilderSettings.HideMenu(31602)] = 84;
            filterHeader[BuilderSettings.HideMenu(31605)] = 85;
            filterHeader[BuilderSettings.HideMenu(31608)] = 86;
            filterHeader[BuilderSettings.HideMenu(31611)] = 87;
            filterHeader[BuilderSettings.HideMenu(31614)] = 88;
            filterHeader[BuilderSettings.HideMenu(31617)] = 89;
            filterHeader[BuilderSettings.HideMenu(31620)] = 90;
            filterHeader[BuilderSettings.HideMenu(31623)] = 91;
            filterHeader[BuilderSettings.HideMenu(31642)] = 92;
            filterHeader[BuilderSettings.HideMenu(31649)] = 93;
            filterHeader[BuilderSettings.HideMenu(31670)] = 94;
            filterHeader[BuilderSettings.HideMenu(32041)] = 95;
            filterHeader[BuilderSettings.HideMenu(38015)] = 96;
            filterHeader[BuilderSettings.HideMenu(32041)] = 97;
            filterHeader[BuilderSettings.HideMenu(32054)] = 98;
            filterHeader[BuilderSettings.HideMenu(31762)] = 99;
            filterHeader[BuilderSettings.HideMenu(32083)] = 100;
            filterHeader[BuilderSettings.HideMenu(32164)] = 101;
            filterHeader[BuilderSettings.HideMenu(31961)] = 102;
            filterHeader[BuilderSettings.HideMenu(31974)] = 103;
            filterHeader[BuilderSettings.HideMenu(32251)] = 104;
            filterHeader[BuilderSettings.HideMenu(32181)] = 105;
            filterHeader[BuilderSettings.HideMenu(33275)] = 106;
            filterHeader[BuilderSettings.HideMenu(31882)] = 107;
            filterHeader[BuilderSettings.HideMenu(32483)] = 108;
            filterHeader[BuilderSettings.HideMenu(32041)] = 109;
            filterHeader[BuilderSettings.HideMenu(33388)] = 110;
            filterHeader[BuilderSettings.HideMenu(32041)] = 111;
            filterHeader[BuilderSettings.HideMenu(32041)] = 112;
            filterHeader[BuilderSettings.HideMenu(31526)] = 113;
            filterHeader[BuilderSettings.HideMenu(31031)] = 114;
            filterHeader[BuilderSettings.HideMenu(31830)] = 115;
            filterHeader[BuilderSettings.HideMenu(32108)] = 116;
            filterHeader[BuilderSettings.HideMenu(32041)] = 117;
            filterHeader[BuilderSettings.HideMenu(31948)] = 118;
            filterHeader[BuilderSettings.HideMenu(32416)] = 119;
            filterHeader[BuilderSettings.HideMenu(32272)] = 120;
            filterHeader[BuilderSettings.HideMenu(32636)] = 121;
            filterHeader[BuilderSettings.HideMenu(33740)] = 122;
            filterHeader[BuilderSettings.HideMenu(31909)] = 123;
            filterHeader[BuilderSettings.HideMenu(32561)] = 124;
            filterHeader[BuilderSettings.HideMenu(32041)] = 125;
            filterHeader[BuilderSettings.HideMenu(33853)] = 126;
            filterHeader[BuilderSettings.HideMenu(33369)] = 127;
            filterHeader[BuilderSettings.HideMenu(31691)] = 128;
            filterHeader[BuilderSettings.HideMenu(31712)] = 129;
            filterHeader[BuilderSettings.HideMenu(31721)] = 130;
            filterHeader[BuilderSettings.HideMenu(31790)] = 131;
            filterHeader[BuilderSettings.HideMenu(31755)] = 132;
            filterHeader[BuilderSettings.HideMenu(32741)] = 133;
            filterHeader[BuilderSettings.HideMenu(31775)] = 134;
            filterHeader[BuilderSettings.HideMenu(32326)] = 135;
            filterHeader[BuilderSettings.HideMenu(32917)] = 136;
            filterHeader[BuilderSettings.HideMenu(32434)] = 137;
            filterHeader[BuilderSettings.HideMenu(31855)] = 138;
            filterHeader[BuilderSettings.HideMenu(32610)] = 139;
            filterHeader[BuilderSettings.HideMenu(31129)] = 140;
            filterHeader[BuilderSettings.HideMenu(32834)] = 141;
            filterHeader[BuilderSettings.HideMenu(32283)] = 142;
            filterHeader[BuilderSettings.HideMenu(32760)] = 143;
            filterHeader[BuilderSettings.HideMenu(32677)] = 144;
            filterHeader[BuilderSettings.HideMenu(32811)] = 145;
            filterHeader[BuilderSettings.HideMenu(32890)] = 146;
            filterHeader[BuilderSettings.HideMenu(32240)] = 147;
            filterHeader[BuilderSettings.HideMenu(32631)] = 148;
            filterHeader[BuilderSettings.HideMenu(32022)] = 149;
            filterHeader[BuilderSettings.HideMenu(31993)] = 150;
            filterHeader[BuilderSettings.HideMenu(32352)] = 151;
            filterHeader[BuilderSettings.HideMenu(32587)] = 152;
            filterHeader[BuilderSettings.HideMenu(32488)] = 153;
            filterHeader[BuilderSettings.HideMenu(32135)] = 154;
            filterHeader[BuilderSettings.HideMenu(32707)] = 155;
            filterHeader[BuilderSettings.HideMenu(32662)] = 156;
            filterHeader[BuilderSettings.HideMenu(32784)] = 157;
            filterHeader[BuilderSettings.HideMenu(32204)] = 158;
            filterHeader[BuilderSettings.HideMenu(32991)] = 159;
            filterHeader[BuilderSettings.HideMenu(32936)] = 160;
            filterHeader[BuilderSettings.HideMenu(32949)] = 161;
            filterHeader[BuilderSettings.HideMenu(33015)] = 162;
            filterHeader[BuilderSettings.HideMenu(32972)] = 163;
            filterHeader[BuilderSettings.HideMenu(33004)] = 164;
            filterHeader[BuilderSettings.HideMenu(32429)] = 165;
            filterHeader[BuilderSettings.HideMenu(33028)] = 166;
            filterHeader[BuilderSettings.HideMenu(33100)] = 167;
            filterHeader[BuilderSettings.HideMenu(33045)] = 168;
            filterHeader[BuilderSettings.HideMenu(33058)] = 169;
            filterHeader[BuilderSettings.HideMenu(33081)] = 170;
            filterHeader[BuilderSettings.HideMenu(33168)] = 171;
            filterHeader[BuilderSettings.HideMenu(33113)] = 172;
            filterHeader[BuilderSettings.HideMenu(33126)] = 173;
            filterHeader[BuilderSettings.HideMenu(33149)] = 174;
            filterHeader[BuilderSettings.HideMenu(32655)] = 175;
            filterHeader[BuilderSettings.HideMenu(33181)] = 176;
            filterHeader[BuilderSettings.HideMenu(33249)] = 177;
            filterHeader[BuilderSettings.HideMenu(33194)] = 178;
            filterHeader[BuilderSettings.HideMenu(33207)] = 179;
            filterHeader[BuilderSettings.HideMenu(33262)] = 180;
            filterHeader[BuilderSettings.HideMenu(33230)] = 181;
            filterHeader[BuilderSettings.HideMenu(32873)] = 182;
            filterHeader[BuilderSettings.HideMenu(32470)] = 183;
            filterHeader[BuilderSettings.HideMenu(33343)] = 184;
            filterHeader[BuilderSettings.HideMenu(33288)] = 185;
            filterHeader[BuilderSettings.HideMenu(33301)] = 186;
            filterHeader[BuilderSettings.HideMenu(33324)] = 187;
            filterHeader[BuilderSettings.HideMenu(33356)] = 188;
            filterHeader[BuilderSettings.HideMenu(32696)] = 189;
            filterHeader[BuilderSettings.HideMenu(32566)] = 190;
            filterHeader[BuilderSettings.HideMenu(33456)] = 191;
            filterHeader[BuilderSettings.HideMenu(33401)] = 192;
            filterHeader[BuilderSettings.HideMenu(33414)] = 193;
            filterHeader[BuilderSettings.HideMenu(33480)] = 194;
            filterHeader[BuilderSettings.HideMenu(33437)] = 195;
            filterHeader[BuilderSettings.HideMenu(33469)] = 196;
            filterHeader[BuilderSettings.HideMenu(32513)] = 197;
            filterHeader[BuilderSettings.HideMenu(33493)] = 198;
            filterHeader[BuilderSettings.HideMenu(33565)] = 199;
            filterHeader[BuilderSettings.HideMenu(33510)] = 200;
            filterHeader[BuilderSettings.HideMenu(33523)] = 201;
            filterHeader[BuilderSettings.HideMenu(33546)] = 202;
            filterHeader[BuilderSettings.HideMenu(33633)] = 203;
            filterHeader[BuilderSettings.HideMenu(33578)] = 204;
            filterHeader[BuilderSettings.HideMenu(33591)] = 205;
            filterHeader[BuilderSettings.HideMenu(33614)] = 206;
            filterHeader[BuilderSettings.HideMenu(32866)] = 207;
            filterHeader[BuilderSettings.HideMenu(33646)] = 208;
            filterHeader[BuilderSettings.HideMenu(33714)] = 209;
            filterHeader[BuilderSettings.HideMenu(33659)] = 210;
            filterHeader[BuilderSettings.HideMenu(33672)] = 211;
            filterHeader[BuilderSettings.HideMenu(33727)] = 212;
            filterHeader[BuilderSettings.HideMenu(33695)] = 213;
            filterHeader[BuilderSettings.HideMenu(32728)] = 214;
            filterHeader[BuilderSettings.HideMenu(32548)] = 215;
            filterHeader[BuilderSettings.HideMenu(33808)] = 216;
            filterHeader[BuilderSettings.HideMenu(33753)] = 217;
            filterHeader[BuilderSettings.HideMenu(33766)] = 218;
            filterHeader[BuilderSettings.HideMenu(33789)] = 219;
            filterHeader[BuilderSettings.HideMenu(33821)] = 220;
            filterHeader[BuilderSettings.HideMenu(32773)] = 221;
            // The highest index stored is 222, so a table paired with this dictionary needs at
            // least 223 entries for every name to resolve without an index error.
            filterHeader[BuilderSettings.HideMenu(33834)] = 222;
        }

        /// <summary>
        /// Exposes the encoding records that RegisterResource builds; until RegisterResource has
        /// run, it returns whatever optionsToken already held.
        /// </summary>
        internal override OtfEncodingRecordTable[] ToggleDomain
        {
            get
            {
                // Returns the array reference itself, so a caller holding it keeps the old array
                // after RegisterResource assigns a new one.
                return optionsToken;
            }
        }

        /// <summary>
        /// Selects the active dictionary and table pair for a name. The first character is dropped
        /// before the name is made canonical, so the name must be at least one character long: an
        /// empty string makes Substring throw, and so does null. The matching branch stores a
        /// name-to-index dictionary in cancelAvailable and the parallel byte-array table in
        /// keywordsDisposed, which ToggleCommand later reads.
        /// </summary>
        internal void RegisterResource(String idToken)
        {
            // RebuildAssembly returns either the head of the group that contains the name or the
            // default HideMenu(42341) string, so a name found in no group selects the same pair as
            // the first branch.
            idToken = RebuildAssembly(idToken.Substring(1));
            if (idToken == BuilderSettings.HideMenu(42341))
            {
                cancelAvailable = lastData;
                keywordsDisposed = rootPropStore;
            }
            else if (idToken == BuilderSettings.HideMenu(42360))
            {
                cancelAvailable = containerID;
                keywordsDisposed = addressAvailable;
            }
            else if (idToken == BuilderSettings.HideMenu(42389))
            {
                cancelAvailable = lineToken;
                keywordsDisposed = namesList;
            }
            else if (idToken == BuilderSettings.HideMenu(42432))
            {
                cancelAvailable = dataID;
                keywordsDisposed = wrapperCollection;
            }
            else if (idToken == BuilderSettings.HideMenu(42467))
            {
                cancelAvailable = currentFilter;
                keywordsDisposed = syncObjectLength;
            }
            else if (idToken == BuilderSettings.HideMenu(42482))
            {
                cancelAvailable = activePath;
                keywordsDisposed = activeFilter;
            }
            else if (idToken == BuilderSettings.HideMenu(42507))
            {
                cancelAvailable = previousHandler;
                keywordsDisposed = pathCount;
            }
            else if (idToken == BuilderSettings.HideMenu(42546))
            {
                cancelAvailable = filterHeader;
                keywordsDisposed = windowInstance;
            }
            else if (idToken == BuilderSettings.HideMenu(42577))
            {
                cancelAvailable = rootMessage;
                keywordsDisposed = firstFilter;
            }
            else if (idToken == BuilderSettings.HideMenu(42600))
            {
                cancelAvailable = userDataInitialized;
                keywordsDisposed = cancelHandle;
            }
            else if (idToken == BuilderSettings.HideMenu(42621))
            {
                cancelAvailable = messageAvailable;
                keywordsDisposed = userDataMap;
            }
            else if (idToken == BuilderSettings.HideMenu(42654))
            {
                cancelAvailable = dataEnabled;
                keywordsDisposed = propStoreMap;
            }
            else if (idToken == BuilderSettings.HideMenu(42102))
            {
                // For this name and the next one, the method also sets LoadDialog to 4 and records
                // the name in PublishProcess; the other twelve branches leave both properties as
                // they were.
                cancelAvailable = nextData;
                keywordsDisposed = urlHeader;
                LoadDialog = 4;
                PublishProcess = BuilderSettings.HideMenu(42102);
            }
            else if (idToken == BuilderSettings.HideMenu(42115))
            {
                cancelAvailable = previousValues;
                keywordsDisposed = nodeToken;
                LoadDialog = 4;
                PublishProcess = BuilderSettings.HideMenu(42115);
            }


            // These steps run on every call, whether or not a branch matched. A canonical name
            // that matches none of the fourteen strings keeps the previous dictionary and table,
            // but still gets a fresh box and encoding record.
            generatorList = new BoundingBox(0, 0, 1, 1);
            // The array holds one record with platform 3, encoding 1 and Unicode encoding. The
            // same object is also stored in currentReason, so a change made through one reference
            // is seen through the other.
            optionsToken = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable record = new OtfEncodingRecordTable();
            record.PlatformID = 3;
            record.EncodingID = 1;
            record.Encoding = PdfFontEncoding.Unicode;
            optionsToken[0] = record;
            currentReason = record;
        }

        /// <summary>
        /// Maps five specific codes above 255 to values below 256 and returns every other code
        /// unchanged: 8211 gives 150, 8216 gives 145, 8217 gives 146, 8220 gives 147 and 8221 gives
        /// 148. Any other code above 255 comes back as it was, so it still fails the below-256
        /// check that ToggleCommand applies.
        /// </summary>
        internal override int ShowGroup(int keyCode)
        {
            switch (keyCode)
            {
                case 8211:
                    keyCode = 150;
                    break;
                case 8216:
                    keyCode = 145;
                    break;
                case 8217:
                    keyCode = 146;
                    break;
                case 8220:
                    keyCode = 147;
                    break;
                case 8221:
                    keyCode = 148;
                    break;
            }

            return keyCode;
        }

        /// <summary>
        /// Builds a fresh PackageService around this instance on each call, passes it the position
        /// and path, and returns the glyph it produces.
        /// </summary>
        protected override GlyphDefinition UncheckConnection(int positionVector, Double quaternionPacket, ExtensibleGraphicPath actionPath)
        {
            PackageService algorithm = new PackageService(this);
            return algorithm.HideMenu(positionVector, actionPath);
        }

        /// <summary>
        /// Looks up the byte array for a code through the pair chosen by the latest
        /// RegisterResource call. The code indexes queryPosition to get a name, the name gives an
        /// index in cancelAvailable, and that index reads keywordsDisposed. For example, if
        /// queryPosition[65] holds a name stored with index 7, the result is keywordsDisposed[7].
        /// The result stays null when the code is 256 or more, when the name slot is null, or when
        /// the dictionary lacks the name.
        /// </summary>
        internal byte[] ToggleCommand(int keyCode)
        {
            byte[] result = null;
            // The code must be non-negative, because only the upper bound is checked before
            // queryPosition is indexed.
            if (keyCode < 256)
            {
                string name = null;
                name = queryPosition[keyCode];
                if (name != null)
                {
                    Int32 index = 0;
                    // TryGetValue keeps a missing name from throwing; in that case result stays
                    // null instead of reading an entry of the table.
                    if (cancelAvailable.TryGetValue(name, out index))
                    {
                        result = keywordsDisposed[index];
                    }

                }
            }

            return result;
        }


        /// <summary>
        /// Returns the position of the first slot in queryPosition whose string equals the name. A
        /// name that is missing also yields 0, so a result of 0 can mean either the first slot or
        /// no match; a caller that needs to tell them apart has to compare queryPosition[0] itself.
        /// </summary>
        internal override int ReplaceResource(String idToken)
        {
            Int32 result = 0;
            for (int i = 0; i < queryPosition.Length; i++)
            {
                if (queryPosition[i] == idToken)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Static counterpart of RegisterResource that chooses an integer table instead of a
        /// byte-array one and returns a flat array of triples for codes 0 through 255.
        /// addressContent must hold at least 256 entries, because every index in that range is
        /// read. The result is null only when the chosen table is null.
        /// </summary>
        internal static Int32[] SearchIcon(String idToken, String[] addressContent)
        {
            // The defaults are the same pair as the first branch, so a canonical name that matches
            // none of the strings reads timer through lastData.
            Int32[] sourceData = timer;
            Int32[] result = null;
            System.Collections.Generic.Dictionary<String, Int32> dictionary = lastData;

            // As in RegisterResource, the first character is dropped unconditionally, so the name
            // must be non-null and non-empty.
            idToken = RebuildAssembly(idToken.Substring(1));
            if (idToken == BuilderSettings.HideMenu(42341))
            {
                sourceData = timer;
                dictionary = lastData;
            }
            else if (idToken == BuilderSettings.HideMenu(42360))
            {
                sourceData = activeSession;
                dictionary = containerID;
            }
            else if (idToken == BuilderSettings.HideMenu(42389))
            {
                sourceData = childLog;
                dictionary = lineToken;
            }
            else if (idToken == BuilderSettings.HideMenu(42432))
            {
                sourceData = handlerSet;
                dictionary = dataID;
            }
            else if (idToken == BuilderSettings.HideMenu(42467))
            {
                sourceData = firstPath;
                dictionary = currentFilter;
            }
            else if (idToken == BuilderSettings.HideMenu(42482))
            {
                sourceData = uriHeader;
                dictionary = activePath;
            }
            else if (idToken == BuilderSettings.HideMenu(42507))
            {
                sourceData = nameSet;
                dictionary = previousHandler;
            }
            else if (idToken == BuilderSettings.HideMenu(42546))
            {
                sourceData = nodeSet;
                dictionary = filterHeader;
            }
            else if (idToken == BuilderSettings.HideMenu(42577))
            {
                sourceData = firstVariable;
                dictionary = rootMessage;
            }
            else if (idToken == BuilderSettings.HideMenu(42600))
            {
                sourceData = windowHandle;
                dictionary = userDataInitialized;
            }
            else if (idToken == BuilderSettings.HideMenu(42621))
            {
                sourceData = urlSet;
                dictionary = messageAvailable;
            }
            else if (idToken == BuilderSettings.HideMenu(42654))
            {
                sourceData = lastLock;
                dictionary = dataEnabled;
            }
            else if (idToken == BuilderSettings.HideMenu(42102))
            {
                sourceData = nodeHeader;
                dictionary = nextData;
            }
            else if (idToken == BuilderSettings.HideMenu(42115))
            {
                sourceData = previousPath;
                dictionary = previousValues;
            }


            // value is reset for each code, so a name that is missing or unknown yields 0 rather
            // than the value found for the previous code.
            Double value = 0;
            if (sourceData != null)
            {
                // Each code takes three slots, and 256 × 3 gives 768. For i = 65, slots 195 and
                // 196 both hold 65, and slot 197 holds the looked-up table value, or 0 when
                // addressContent[65] is null or absent from the dictionary.
                result = new Int32[768];
                for (Int32 i = 0; i < 256; i++)
                {
                    value = 0;
                    String name = addressContent[i];
                    if (name != null)
                    {
                        Int32 index = 0;
                        if (dictionary.TryGetValue(name, out index))
                        {
                            // The table entry passes through a Double before being cast back to
                            // Int32, which leaves an integer entry unchanged.
                            value = sourceData[index];
                        }
                    }

                    result[3 * i] = i;
                    result[3 * i + 1] = i;
                    result[3 * i + 2] = (Int32)value;
                }
            }


            return result;
        }


        /// <summary>
        /// Reports whether a name belongs to any group in uri. Unlike RegisterResource and
        /// SearchIcon, which always drop the first character, this method drops it only when the
        /// name starts with HideMenu(1). Every occurrence of HideMenu(42679) is then removed before
        /// the groups are searched.
        /// </summary>
        internal static Boolean UpdateImage(String idToken)
        {
            if (idToken.StartsWith(BuilderSettings.HideMenu(1)))
            {
                idToken = idToken.Substring(1);
            }


            idToken = idToken.Replace(BuilderSettings.HideMenu(42679), "");
            for (int i = 0; i < uri.Length; i++)
            {
                // Array.IndexOf compares strings with ordinal, case-sensitive equality, so only an
                // exact match counts; the first group that contains the name ends the search.
                if (Array.IndexOf(uri[i], idToken) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Turns a name into the head of its group: the first member of the first group in uri that
        /// contains the name, found after every occurrence of HideMenu(42679) is removed. A name
        /// found in no group becomes HideMenu(42341), which RegisterResource and SearchIcon handle
        /// in their first branch.
        /// </summary>
        internal static String RebuildAssembly(String idToken)
        {

            String result = idToken;
            idToken = idToken.Replace(BuilderSettings.HideMenu(42679), "");

            bool found = false;

            // Groups are scanned in order and the loop stops at the first hit, so a name listed in
            // several groups takes the head of the earliest one.
            for (int i = 0; i < uri.Length; i++)
            {
                if (Array.IndexOf(uri[i], idToken) != -1)
                {
                    string[] group = uri[i];
                    result = group[0];
                    found = true;
                    break;
                }
            }

            if (found == false)
            {
                // This fallback means the method never returns a name outside the uri group heads
                // and the default, so callers can compare the result directly with their fixed
                // strings.
                result = BuilderSettings.HideMenu(42341);
            }

            return result;
        }
    }
}
