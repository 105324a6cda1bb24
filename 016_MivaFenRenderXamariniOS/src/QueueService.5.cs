/*
 * Chooses, from a name, one pair of static tables and uses that pair to turn character codes into
 * per-code byte arrays or widths. The pair is a dictionary from name to index, plus an array
 * indexed by that index. A name is first normalized by DeployReference, which maps any entry of a
 * managerID group to that group's first entry and maps unrecognized names to one fixed default.
 * PrintTextFile and FreeDialog then run the same chain of comparisons on that result.
 * PrintTextFile stores its choice in rootOptions and currentFilter and installs a single Windows
 * Unicode BMP encoding record, after which DisableView resolves code, then timerHeader name, then
 * index, then byte array. FreeDialog does the same lookup statically against a width array, and
 * CleanSymbol builds one of the name dictionaries.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal partial class QueueService : PaneService
    {
        /// <summary>
        /// Builds containerPosition, giving the strings returned by SymbolLoader.DisableDevice
        /// indices counting up from 0 to 222. Those indices address handlerToken when PrintTextFile
        /// takes its 42546 branch and lastPath when FreeDialog takes the same branch, so each
        /// position here must line up with the matching slot in both arrays. Keys are stored
        /// through the indexer, which adds a new key or replaces the value of an existing one
        /// without throwing.
        /// </summary>
        private static void CleanSymbol()
        {
            // A new dictionary object replaces the field, so a rootOptions reference captured
            // earlier by PrintTextFile keeps pointing at the previous dictionary until
            // PrintTextFile runs again.
            QueueService.containerPosition = new Dictionary<string, int>();
            QueueService.containerPosition[SymbolLoader.DisableDevice(30922)] = 0;
            QueueService.containerPosition[SymbolLoader.DisableDevice(30933)] = 1;
            QueueService.containerPosition[SymbolLoader.DisableDevice(30946)] = 2;
            QueueService.containerPosition[SymbolLoader.DisableDevice(30963)] = 3;
            QueueService.containerPosition[SymbolLoader.DisableDevice(30984)] = 4;
            QueueService.containerPosition[SymbolLoader.DisableDevice(30997)] = 5;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31012)] = 6;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31807)] = 7;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31052)] = 8;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31071)] = 9;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31092)] = 10;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31109)] = 11;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31118)] = 12;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31129)] = 13;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31142)] = 14;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31155)] = 15;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31166)] = 16;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31175)] = 17;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31182)] = 18;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31189)] = 19;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31200)] = 20;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31209)] = 21;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31218)] = 22;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31225)] = 23;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31236)] = 24;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31247)] = 25;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31256)] = 26;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31267)] = 27;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31286)] = 28;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31295)] = 29;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31306)] = 30;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31321)] = 31;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31338)] = 32;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31343)] = 33;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31346)] = 34;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31349)] = 35;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31352)] = 36;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31355)] = 37;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31358)] = 38;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31361)] = 39;
            QueueService.containerPosition[SymbolLoader.DisableDevice(166)] = 40;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31364)] = 41;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31367)] = 42;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31370)] = 43;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31373)] = 44;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31376)] = 45;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31379)] = 46;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31382)] = 47;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31385)] = 48;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31388)] = 49;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31391)] = 50;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31394)] = 51;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31397)] = 52;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31400)] = 53;
            QueueService.containerPosition[SymbolLoader.DisableDevice(163)] = 54;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31403)] = 55;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31406)] = 56;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31409)] = 57;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31412)] = 58;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31415)] = 59;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31438)] = 60;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31457)] = 61;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31482)] = 62;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31505)] = 63;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32229)] = 64;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31545)] = 65;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31548)] = 66;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31551)] = 67;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31554)] = 68;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31557)] = 69;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31560)] = 70;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31563)] = 71;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31566)] = 72;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31569)] = 73;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31572)] = 74;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31575)] = 75;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31578)] = 76;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31581)] = 77;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31584)] = 78;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31587)] = 79;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31590)] = 80;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31593)] = 81;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31596)] = 82;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31599)] = 83;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31602)] = 84;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31605)] = 85;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31608)] = 86;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31611)] = 87;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31614)] = 88;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31617)] = 89;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31620)] = 90;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31623)] = 91;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31642)] = 92;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31649)] = 93;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31670)] = 94;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32041)] = 95;
            QueueService.containerPosition[SymbolLoader.DisableDevice(38015)] = 96;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32041)] = 97;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32054)] = 98;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31762)] = 99;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32083)] = 100;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32164)] = 101;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31961)] = 102;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31974)] = 103;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32251)] = 104;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32181)] = 105;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33275)] = 106;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31882)] = 107;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32483)] = 108;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32041)] = 109;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33388)] = 110;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32041)] = 111;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32041)] = 112;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31526)] = 113;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31031)] = 114;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31830)] = 115;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32108)] = 116;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32041)] = 117;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31948)] = 118;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32416)] = 119;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32272)] = 120;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32636)] = 121;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33740)] = 122;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31909)] = 123;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32561)] = 124;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32041)] = 125;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33853)] = 126;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33369)] = 127;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31691)] = 128;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31712)] = 129;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31721)] = 130;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31790)] = 131;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31755)] = 132;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32741)] = 133;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31775)] = 134;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32326)] = 135;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32917)] = 136;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32434)] = 137;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31855)] = 138;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32610)] = 139;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31129)] = 140;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32834)] = 141;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32283)] = 142;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32760)] = 143;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32677)] = 144;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32811)] = 145;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32890)] = 146;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32240)] = 147;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32631)] = 148;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32022)] = 149;
            QueueService.containerPosition[SymbolLoader.DisableDevice(31993)] = 150;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32352)] = 151;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32587)] = 152;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32488)] = 153;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32135)] = 154;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32707)] = 155;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32662)] = 156;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32784)] = 157;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32204)] = 158;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32991)] = 159;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32936)] = 160;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32949)] = 161;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33015)] = 162;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32972)] = 163;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33004)] = 164;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32429)] = 165;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33028)] = 166;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33100)] = 167;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33045)] = 168;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33058)] = 169;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33081)] = 170;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33168)] = 171;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33113)] = 172;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33126)] = 173;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33149)] = 174;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32655)] = 175;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33181)] = 176;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33249)] = 177;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33194)] = 178;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33207)] = 179;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33262)] = 180;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33230)] = 181;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32873)] = 182;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32470)] = 183;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33343)] = 184;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33288)] = 185;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33301)] = 186;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33324)] = 187;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33356)] = 188;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32696)] = 189;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32566)] = 190;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33456)] = 191;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33401)] = 192;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33414)] = 193;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33480)] = 194;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33437)] = 195;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33469)] = 196;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32513)] = 197;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33493)] = 198;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33565)] = 199;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33510)] = 200;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33523)] = 201;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33546)] = 202;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33633)] = 203;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33578)] = 204;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33591)] = 205;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33614)] = 206;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32866)] = 207;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33646)] = 208;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33714)] = 209;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33659)] = 210;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33672)] = 211;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33727)] = 212;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33695)] = 213;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32728)] = 214;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32548)] = 215;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33808)] = 216;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33753)] = 217;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33766)] = 218;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33789)] = 219;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33821)] = 220;
            QueueService.containerPosition[SymbolLoader.DisableDevice(32773)] = 221;
            QueueService.containerPosition[SymbolLoader.DisableDevice(33834)] = 222;
        }

        /// <summary>
        /// Exposes the encoding-record array that PrintTextFile replaces on every call, so after
        /// any such call it holds exactly one record.
        /// </summary>
        internal override OtfEncodingRecordTable[] SelectComponent
        {
            get { return this.versionInstance; }
        }

        /// <summary>
        /// Configures this instance for a named table set. The first character is dropped
        /// unconditionally, so the argument must be non-null and at least one character long:
        /// Substring(1) throws on an empty string. Each branch pairs a name-to-index dictionary
        /// (rootOptions) with an index-addressed table (currentFilter), which DisableView later
        /// reads. The two members of a pair must stay in step, because an index taken from the
        /// dictionary is used directly into its partner.
        /// </summary>
        internal void PrintTextFile(string wrapperMap)
        {
            // DeployReference returns either the first entry of a managerID group or the 42341
            // string, so only canonical names reach the comparisons below. An unrecognized name
            // therefore lands in the first branch instead of leaving the tables unchanged.
            wrapperMap = DeployReference(wrapperMap.Substring(1));
            if (wrapperMap == SymbolLoader.DisableDevice(42341))
            {
                // Default pair, also reached by any name DeployReference could not resolve.
                this.rootOptions = QueueService.reasonID;
                this.currentFilter = QueueService.lockInstance;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42360))
            {
                this.rootOptions = QueueService.cancelCollection;
                this.currentFilter = QueueService.versionMap;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42389))
            {
                this.rootOptions = QueueService.outputPosition;
                this.currentFilter = QueueService.windowMap;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42432))
            {
                this.rootOptions = QueueService.optionsList;
                this.currentFilter = QueueService.fontHandle;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42467))
            {
                this.rootOptions = QueueService.nextPropStore;
                this.currentFilter = QueueService.lastOptions;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42482))
            {
                this.rootOptions = QueueService.keywordsToken;
                this.currentFilter = QueueService.firstCaption;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42507))
            {
                this.rootOptions = QueueService.nameEnabled;
                this.currentFilter = QueueService.activeVariable;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42546))
            {
                // Uses the dictionary built by CleanSymbol, whose indices must match the slots of
                // handlerToken.
                this.rootOptions = QueueService.containerPosition;
                this.currentFilter = QueueService.handlerToken;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42577))
            {
                this.rootOptions = QueueService.messageInstance;
                this.currentFilter = QueueService.keywordsSet;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42600))
            {
                this.rootOptions = QueueService.addressCollection;
                this.currentFilter = QueueService.urlMap;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42621))
            {
                this.rootOptions = QueueService.valuesCount;
                this.currentFilter = QueueService.categoryCount;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42654))
            {
                this.rootOptions = QueueService.versionHeader;
                this.currentFilter = QueueService.currentLine;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42102))
            {
                // Only this branch and the next set OrderPage to 4 and DisposePlugin to the
                // matched name. Every other branch leaves both untouched, so a later call with a
                // different name can keep the values from an earlier call here.
                this.rootOptions = QueueService.urlToken;
                this.currentFilter = QueueService.nameCount;
                OrderPage = 4;
                DisposePlugin = SymbolLoader.DisableDevice(42102);
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42115))
            {
                this.rootOptions = QueueService.nextColor;
                this.currentFilter = QueueService.idCollection;
                OrderPage = 4;
                DisposePlugin = SymbolLoader.DisableDevice(42115);
            }

            // From here on the steps run on every call, whichever branch matched or whether any
            // matched at all.
            this.currentVariable = new BoundingBox(0, 0, 1, 1);
            // A fresh one-element array, so SelectComponent reports exactly one encoding record
            // after this call, and any earlier array is dropped.
            this.versionInstance = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable record = new OtfEncodingRecordTable();
            // In the OpenType cmap encoding records, platform 3 with encoding 1 is the Windows
            // Unicode BMP pairing, which agrees with the UnicodeBmp encoding set two lines below.
            record.PlatformID = 3;
            record.EncodingID = 1;
            record.Encoding = PdfFontEncoding.UnicodeBmp;
            this.versionInstance[0] = record;
            // nextLog refers to the same record object as versionInstance[0], so a change made
            // through either reference is seen through the other.
            this.nextLog = record;
        }

        /// <summary>
        /// Maps six Unicode punctuation code points to single-byte codes and leaves every other
        /// value unchanged. U+2013 (8211) and U+2014 (8212) become 150 and 151, U+2018 and U+2019 become 145 and 146, and
        /// U+201C and U+201D become 147 and 148.
        /// </summary>
        internal override int SavePane(int wrapperMap)
        {
            switch (wrapperMap)
            {
                case 8211:
                    return 150;

                case 8212:
                    return 151;

                case 8216:
                    return 145;

                case 8217:
                    return 146;

                case 8220:
                    return 147;

                case 8221:
                    return 148;

                default:
                    return wrapperMap;
            }
        }

        /// <summary>
        /// Creates a new TextFileQueue wrapping this instance for each call and returns whatever
        /// its DisableDevice builds from the code and the path.
        /// </summary>
        protected override GlyphDefinition DisconnectForm(int wrapperMap, double rootLog, ExtensibleGraphicPath nextPath)
        {
            var queue = new TextFileQueue(this);
            return queue.DisableDevice(wrapperMap, nextPath);
        }

        /// <summary>
        /// Returns the table entry for a single-byte code. timerHeader turns the code into a name,
        /// rootOptions turns the name into an index, and currentFilter turns the index into a byte
        /// array. The result is null for codes of 256 or more, for codes whose timerHeader slot is
        /// null, and for names the active dictionary does not contain. The method relies on
        /// PrintTextFile having chosen rootOptions and currentFilter. A negative code, or one at or
        /// beyond timerHeader's length, throws IndexOutOfRangeException. Example: if
        /// timerHeader[65] holds a name that rootOptions maps to 12, code 65 yields
        /// currentFilter[12].
        /// </summary>
        internal byte[] DisableView(int wrapperMap)
        {
            byte[] result = null;

            if (wrapperMap < 256)
            {
                string name = null;
                name = this.timerHeader[wrapperMap];
                if (name != null)
                {
                    int index = 0;
                    // TryGetValue keeps a missing name from throwing. On a miss it leaves index at
                    // 0, but that value is never used because the branch is skipped.
                    if (this.rootOptions.TryGetValue(name, out index))
                    {
                        result = this.currentFilter[index];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Searches timerHeader linearly and returns the first slot whose string equals the
        /// argument; string == compares contents ordinally. It returns 0 when nothing matches,
        /// which looks the same as a match at slot 0. A null argument matches the first null slot,
        /// if there is one.
        /// </summary>
        internal override int NavigateConnection(string wrapperMap)
        {
            int result = 0;

            for (int i = 0; i < this.timerHeader.Length; i++)
            {
                if (this.timerHeader[i] == wrapperMap)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Static counterpart of PrintTextFile that builds a width list for codes 0 to 255 without
        /// touching instance state. The name goes through the same first-character drop and
        /// DeployReference step, and each branch picks a width array (mapLength) with its matching
        /// name-to-index dictionary. rootLog supplies the name for each code and needs at least 256
        /// entries, or the loop throws.
        /// </summary>
        internal static int[] FreeDialog(string wrapperMap, string[] rootLog)
        {
            // These defaults are the same pair as the first branch, so an unmatched canonical name
            // still gets a usable width array and dictionary.
            int[] mapLength = QueueService.urlCollection;
            int[] newMap = null;
            Dictionary<string, int> names = QueueService.reasonID;
            wrapperMap = DeployReference(wrapperMap.Substring(1));
            if (wrapperMap == SymbolLoader.DisableDevice(42341))
            {
                mapLength = QueueService.urlCollection;
                names = QueueService.reasonID;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42360))
            {
                mapLength = QueueService.colorInstance;
                names = QueueService.cancelCollection;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42389))
            {
                mapLength = QueueService.lockSet;
                names = QueueService.outputPosition;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42432))
            {
                mapLength = QueueService.namesAvailable;
                names = QueueService.optionsList;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42467))
            {
                mapLength = QueueService.uriLength;
                names = QueueService.nextPropStore;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42482))
            {
                mapLength = QueueService.urlInitialized;
                names = QueueService.keywordsToken;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42507))
            {
                mapLength = QueueService.valuesLength;
                names = QueueService.nameEnabled;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42546))
            {
                mapLength = QueueService.lastPath;
                names = QueueService.containerPosition;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42577))
            {
                mapLength = QueueService.queryToken;
                names = QueueService.messageInstance;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42600))
            {
                mapLength = QueueService.variableCache;
                names = QueueService.addressCollection;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42621))
            {
                mapLength = QueueService.reasonInitialized;
                names = QueueService.valuesCount;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42654))
            {
                mapLength = QueueService.dataID;
                names = QueueService.versionHeader;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42102))
            {
                mapLength = QueueService.valuesHandle;
                names = QueueService.urlToken;
            }
            else if (wrapperMap == SymbolLoader.DisableDevice(42115))
            {
                mapLength = QueueService.lockHandle;
                names = QueueService.nextColor;
            }

            double width = 0;
            // A null width array makes the method return null; otherwise the result always has 768
            // entries.
            if (mapLength != null)
            {
                // Three ints per code: the code twice, then its width. Example: for code 65, whose
                // name maps to index 7 with mapLength[7] = 600, slots 195, 196 and 197 hold 65, 65
                // and 600. Codes with a null or unknown name get width 0.
                newMap = new int[256 * 3];
                for (int i = 0; i < 256; i++)
                {
                    // Reset for each code so a lookup miss does not carry over the previous code's
                    // width.
                    width = 0;
                    string name = rootLog[i];
                    if (name != null)
                    {
                        int index = 0;
                        if (names.TryGetValue(name, out index))
                        {
                            // mapLength holds ints, so the trip through double and the cast back
                            // on the triple's last slot return the same value.
                            width = mapLength[index];
                        }
                    }

                    newMap[3 * i] = i;
                    newMap[(3 * i) + 1] = i;
                    newMap[(3 * i) + 2] = (int)width;
                }
            }

            return newMap;
        }

        /// <summary>
        /// Reports whether a name appears in any managerID group after light normalization. A
        /// leading prefix, the string from DisableDevice(1), is removed only when it is present;
        /// PrintTextFile and FreeDialog instead always drop the first character. Then every
        /// occurrence of the 42679 string is removed before the search. A null argument throws from
        /// StartsWith.
        /// </summary>
        internal static bool ListSymbol(string wrapperMap)
        {
            // StartsWith with a single string argument compares using the current culture, whereas
            // the later matching is ordinal.
            if (wrapperMap.StartsWith(SymbolLoader.DisableDevice(1)))
            {
                wrapperMap = wrapperMap.Substring(1);
            }

            // Replace removes every occurrence, wherever it sits in the name, not only at either
            // end.
            wrapperMap = wrapperMap.Replace(SymbolLoader.DisableDevice(42679), "");
            for (int j = 0; j < QueueService.managerID.Length; j++)
            {
                // Array.IndexOf on strings uses default string equality, so a match must be exact,
                // ordinal and case-sensitive.
                if (Array.IndexOf(QueueService.managerID[j], wrapperMap) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a name to its canonical form. After every occurrence of the 42679 string is
        /// removed, the first managerID group that contains the name supplies its first entry as
        /// the result. If no group matches, the result is the DisableDevice(42341) string, so the
        /// caller's own text is never returned. No leading character is removed here; both callers
        /// drop the first character before calling.
        /// </summary>
        internal static string DeployReference(string wrapperMap)
        {
            string result = wrapperMap;
            wrapperMap = wrapperMap.Replace(SymbolLoader.DisableDevice(42679), "");
            bool found = false;
            // Groups are scanned in order and the first hit wins, so a name present in two groups
            // resolves to the earlier group's first entry. Example: for a group {A, B, C} and
            // input C, the result is A; for input A it is A itself.
            for (int j = 0; j < QueueService.managerID.Length; j++)
            {
                if (Array.IndexOf(QueueService.managerID[j], wrapperMap) != -1)
                {
                    result = QueueService.managerID[j][0];
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // Unknown names fall back to the key that the first branch of PrintTextFile and
                // FreeDialog tests for, which is also their default pair.
                result = SymbolLoader.DisableDevice(42341);
            }

            return result;
        }
    }
}
