/*
 * Keeps static tables that turn a name string into an index, and selects, from a key string, which
 * table and which paired data array an instance or a width request uses. SplitEmulator makes the
 * key canonical: it removes one marker substring, looks the result up in the alias groups of
 * lastLock, and falls back to a default. RemoveActivity and PublishPartition then compare that
 * canonical key against the same list of selector strings. RemoveActivity stores the chosen
 * dictionary in parentVariable and its companion array in urlEnabled; ClosePlugin later reads
 * through logLength, parentVariable and urlEnabled to turn a code below 256 into a byte array.
 * PublishPartition pairs the same dictionaries with integer arrays and builds a flat table of
 * code, code, value triples. DisconnectNode fills one of those dictionaries, outputEnabled.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    partial class AssistantInfo
    {
        /// <summary>
        /// Rebuilds the static outputEnabled dictionary from scratch, mapping each string returned
        /// by StoreLoader.SelectSymbol to an index from 0 to 222 in the order written.
        /// RemoveActivity pairs this dictionary with variableCount, and PublishPartition pairs it
        /// with addressCollection, when the canonical key equals the SelectSymbol(42546) string.
        /// Those lookups assume the table has been built, and every value stored here is used as an
        /// array index there, so each index must stay inside the paired arrays.
        /// </summary>
        private static void DisconnectNode()
        {
            // A new instance replaces the old one rather than clearing it, so code still holding
            // the previous dictionary keeps seeing the previous contents.
            AssistantInfo.outputEnabled = new Dictionary<string, int>();
            // Entries go in through the indexer, not Add. A key that is already present is
            // overwritten instead of raising an exception, so when two lines yield the same
            // string, the later line's index wins.
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(30922)] = 0;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(30933)] = 1;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(30946)] = 2;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(30963)] = 3;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(30984)] = 4;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(30997)] = 5;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31012)] = 6;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31807)] = 7;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31052)] = 8;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31071)] = 9;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31092)] = 10;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31109)] = 11;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31118)] = 12;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31129)] = 13;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31142)] = 14;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31155)] = 15;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31166)] = 16;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31175)] = 17;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31182)] = 18;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31189)] = 19;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31200)] = 20;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31209)] = 21;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31218)] = 22;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31225)] = 23;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31236)] = 24;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31247)] = 25;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31256)] = 26;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31267)] = 27;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31286)] = 28;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31295)] = 29;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31306)] = 30;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31321)] = 31;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31338)] = 32;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31343)] = 33;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31346)] = 34;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31349)] = 35;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31352)] = 36;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31355)] = 37;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31358)] = 38;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31361)] = 39;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(166)] = 40;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31364)] = 41;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31367)] = 42;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31370)] = 43;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31373)] = 44;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31376)] = 45;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31379)] = 46;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31382)] = 47;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31385)] = 48;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31388)] = 49;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31391)] = 50;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31394)] = 51;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31397)] = 52;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31400)] = 53;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(163)] = 54;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31403)] = 55;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31406)] = 56;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31409)] = 57;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31412)] = 58;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31415)] = 59;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31438)] = 60;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31457)] = 61;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31482)] = 62;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31505)] = 63;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32229)] = 64;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31545)] = 65;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31548)] = 66;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31551)] = 67;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31554)] = 68;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31557)] = 69;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31560)] = 70;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31563)] = 71;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31566)] = 72;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31569)] = 73;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31572)] = 74;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31575)] = 75;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31578)] = 76;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31581)] = 77;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31584)] = 78;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31587)] = 79;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31590)] = 80;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31593)] = 81;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31596)] = 82;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31599)] = 83;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31602)] = 84;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31605)] = 85;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31608)] = 86;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31611)] = 87;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31614)] = 88;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31617)] = 89;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31620)] = 90;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31623)] = 91;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31642)] = 92;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31649)] = 93;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31670)] = 94;
            // SelectSymbol(32041) is written here and again at 97, 109, 111, 112, 117 and 125. If
            // it returns the same string each time, the key ends up mapped to 125, and no key maps
            // to 95, 97, 109, 111, 112 or 117 through it.
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32041)] = 95;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(38015)] = 96;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32041)] = 97;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32054)] = 98;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31762)] = 99;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32083)] = 100;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32164)] = 101;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31961)] = 102;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31974)] = 103;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32251)] = 104;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32181)] = 105;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33275)] = 106;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31882)] = 107;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32483)] = 108;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32041)] = 109;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33388)] = 110;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32041)] = 111;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32041)] = 112;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31526)] = 113;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31031)] = 114;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31830)] = 115;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32108)] = 116;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32041)] = 117;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31948)] = 118;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32416)] = 119;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32272)] = 120;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32636)] = 121;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33740)] = 122;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31909)] = 123;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32561)] = 124;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32041)] = 125;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33853)] = 126;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33369)] = 127;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31691)] = 128;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31712)] = 129;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31721)] = 130;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31790)] = 131;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31755)] = 132;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32741)] = 133;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31775)] = 134;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32326)] = 135;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32917)] = 136;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32434)] = 137;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31855)] = 138;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32610)] = 139;
            // SelectSymbol(31129) was already assigned 13 earlier. With the same string returned,
            // this line moves that key to 140 and no key is left pointing at 13 from this
            // selector.
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31129)] = 140;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32834)] = 141;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32283)] = 142;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32760)] = 143;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32677)] = 144;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32811)] = 145;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32890)] = 146;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32240)] = 147;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32631)] = 148;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32022)] = 149;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(31993)] = 150;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32352)] = 151;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32587)] = 152;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32488)] = 153;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32135)] = 154;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32707)] = 155;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32662)] = 156;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32784)] = 157;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32204)] = 158;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32991)] = 159;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32936)] = 160;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32949)] = 161;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33015)] = 162;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32972)] = 163;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33004)] = 164;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32429)] = 165;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33028)] = 166;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33100)] = 167;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33045)] = 168;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33058)] = 169;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33081)] = 170;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33168)] = 171;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33113)] = 172;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33126)] = 173;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33149)] = 174;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32655)] = 175;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33181)] = 176;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33249)] = 177;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33194)] = 178;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33207)] = 179;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33262)] = 180;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33230)] = 181;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32873)] = 182;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32470)] = 183;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33343)] = 184;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33288)] = 185;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33301)] = 186;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33324)] = 187;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33356)] = 188;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32696)] = 189;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32566)] = 190;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33456)] = 191;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33401)] = 192;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33414)] = 193;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33480)] = 194;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33437)] = 195;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33469)] = 196;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32513)] = 197;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33493)] = 198;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33565)] = 199;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33510)] = 200;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33523)] = 201;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33546)] = 202;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33633)] = 203;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33578)] = 204;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33591)] = 205;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33614)] = 206;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32866)] = 207;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33646)] = 208;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33714)] = 209;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33659)] = 210;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33672)] = 211;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33727)] = 212;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33695)] = 213;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32728)] = 214;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32548)] = 215;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33808)] = 216;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33753)] = 217;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33766)] = 218;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33789)] = 219;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33821)] = 220;
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(32773)] = 221;
            // The highest index is 222, so any array indexed by these values needs at least 223
            // entries.
            AssistantInfo.outputEnabled[StoreLoader.SelectSymbol(33834)] = 222;
        }

        #region Functions

        /// <summary>
        /// Returns the encoding record array that RemoveActivity rebuilds at the end of every call.
        /// Before RemoveActivity has run, it returns whatever logToken was set to elsewhere.
        /// </summary>
        internal override OtfEncodingRecordTable[] SelectConfig
        {
            get { return this.logToken; }
        }

        /// <summary>
        /// Configures this instance for one key. It picks the name-to-index dictionary
        /// (parentVariable) and the array it indexes (urlEnabled) that ClosePlugin later reads. It
        /// then resets the bounding box and replaces the single encoding record.
        /// </summary>
        internal void RemoveActivity(string currentWindow)
        {
            // The first character is always dropped before canonicalisation, unlike
            // GenerateVector, which drops it only when a specific prefix is present. An empty
            // string makes Substring(1) throw ArgumentOutOfRangeException, and null throws before
            // that.
            currentWindow = SplitEmulator(currentWindow.Substring(1));
            // SplitEmulator returns the SelectSymbol(42341) string for any key it cannot find in
            // lastLock, so unknown keys land in this first branch. A lastLock group whose first
            // entry matches none of these branches leaves both fields unchanged.
            if (currentWindow == StoreLoader.SelectSymbol(42341))
            {
                this.parentVariable = reasonHandle;
                this.urlEnabled = fontDisposed;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42360))
            {
                this.parentVariable = reasonList;
                this.urlEnabled = nodeInstance;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42389))
            {
                this.parentVariable = @lock;
                this.urlEnabled = firstVariable;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42432))
            {
                this.parentVariable = handlerHandle;
                this.urlEnabled = previousReason;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42467))
            {
                this.parentVariable = pathHandle;
                this.urlEnabled = nextReason;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42482))
            {
                this.parentVariable = rootKeywords;
                this.urlEnabled = reasonSet;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42507))
            {
                this.parentVariable = previousManager;
                this.urlEnabled = namesPosition;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42546))
            {
                this.parentVariable = outputEnabled;
                this.urlEnabled = variableCount;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42577))
            {
                this.parentVariable = lockLength;
                this.urlEnabled = reasonMap;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42600))
            {
                this.parentVariable = idToken;
                this.urlEnabled = propStoreList;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42621))
            {
                this.parentVariable = nextNode;
                this.urlEnabled = syncObjectDisposed;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42654))
            {
                this.parentVariable = urlSet;
                this.urlEnabled = lastCaption;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42102))
            {
                this.parentVariable = containerLength;
                this.urlEnabled = rootPath;
                base.DisableServer = 4;
                base.RemoveStream = StoreLoader.SelectSymbol(42102);
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42115))
            {
                this.parentVariable = variableID;
                this.urlEnabled = syncObjectCount;
                base.DisableServer = 4;
                base.RemoveStream = StoreLoader.SelectSymbol(42115);
            }

            // The following steps run after the branch chain for every key, matched or not, so the
            // bounding box and encoding record are always replaced.
            this.lockCollection = new BoundingBox(0, 0, 1, 1);

            // logToken is replaced with a new one-element array on each call, so SelectConfig
            // never returns records from an earlier call.
            this.logToken = new OtfEncodingRecordTable[1];

            // The record is set to PlatformID 3, EncodingID 1 with MacRomanEncoding, whatever
            // branch was taken above.
            var oserd = new OtfEncodingRecordTable();
            oserd.PlatformID = 3;
            oserd.EncodingID = 1;
            oserd.Encoding = PdfFontEncoding.MacRomanEncoding;
            this.logToken[0] = oserd;

            // previousFont is assigned the same variable as logToken[0], so both are set from one
            // record built in this call.
            this.previousFont = oserd;
        }

        /// <summary>
        /// Remaps five specific input codes to codes below 256 and returns every other value
        /// unchanged. For example, 8216 becomes 145 and 65 stays 65.
        /// </summary>
        internal override int UnregisterView(int currentWindow)
        {
            // The switch has no default case; a value that matches no case falls through to the
            // return with its original value.
            switch (currentWindow)
            {
                case 8211:
                    currentWindow = 150;
                    break;

                case 8216:
                    currentWindow = 145;
                    break;

                case 8217:
                    currentWindow = 146;
                    break;

                case 8220:
                    currentWindow = 147;
                    break;

                case 8221:
                    currentWindow = 148;
                    break;
            }
            // The parameter itself is overwritten inside the cases, so this returns either the
            // remapped code or the untouched input.
            return currentWindow;
        }

        /// <summary>
        /// Builds a glyph definition for one code by delegating to a DeploymentLoader bound to this
        /// instance. It returns whatever that loader's SelectSymbol produces for the code and the
        /// supplied path.
        /// </summary>
        protected override GlyphDefinition UpdateBuilder(int currentWindow, double managerLength, ExtensibleGraphicPath currentMessage)
        {
            // A new loader is created on every call, so nothing is cached between calls through
            // this method.
            DeploymentLoader nodr = new DeploymentLoader(this);
            var gdef = nodr.SelectSymbol(currentWindow, currentMessage);

            return gdef;
        }

        /// <summary>
        /// Turns a code into the byte array stored for it. The code indexes logLength to get a
        /// name, parentVariable gives that name's index, and urlEnabled at that index is returned.
        /// It relies on RemoveActivity having chosen parentVariable and urlEnabled.
        /// </summary>
        internal byte[] ClosePlugin(int currentWindow)
        {
            byte[] value = null;
            // Codes of 256 and above return null without touching the tables. A negative code
            // passes this check and makes the logLength access throw.
            if (currentWindow < 256)
            {
                string name = null;
                // A null entry means the code has no name, and the method returns null.
                name = logLength[currentWindow];
                if (name != null)
                {
                    int code = 0;
                    // A name missing from the selected dictionary also returns null. This is the
                    // same result as an out-of-range code, so callers cannot tell the two cases
                    // apart.
                    if (parentVariable.TryGetValue(name, out code))
                    {
                        value = this.urlEnabled[code];
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Reverse lookup: linear search of logLength for the first entry equal to the given
        /// string, using ordinal string equality. For example, if logLength[65] holds the string
        /// and no earlier slot does, 65 is returned. A null argument matches the first null slot.
        /// </summary>
        internal override int CloseCondition(string currentWindow)
        {
            int value = 0;
            // The loop stops at the first match, so if a string appears in several slots, the
            // lowest index is returned.
            for (int i = 0; i < logLength.Length; i++)
            {
                if (logLength[i] == currentWindow)
                {
                    value = i;
                    break;
                }
            }
            // A string that is not found returns 0, which is the same result as a match at index
            // 0.
            return value;
        }

        /// <summary>
        /// Builds a flat table of 256 triples from a key and an array of names indexed by code. The
        /// key picks an integer array and its name-to-index dictionary, mirroring the branch list
        /// in RemoveActivity, so both methods must be changed together when a key is added.
        /// </summary>
        internal static int[] PublishPartition(string currentWindow, string[] managerLength)
        {
            // Defaults match the SelectSymbol(42341) branch. They are also what SplitEmulator's
            // fallback selects, so an unknown key produces the same table as that default key.
            int[] glyphWidths = AssistantInfo.generatorList;
            int[] byteTable = null;

            Dictionary<string, int> nameCodes = AssistantInfo.reasonHandle;
            // Same canonicalisation as RemoveActivity: the first character is dropped
            // unconditionally, so an empty or null key throws here too.
            currentWindow = AssistantInfo.SplitEmulator(currentWindow.Substring(1));
            if (currentWindow == StoreLoader.SelectSymbol(42341))
            {
                glyphWidths = AssistantInfo.generatorList;
                nameCodes = AssistantInfo.reasonHandle;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42360))
            {
                glyphWidths = AssistantInfo.childVersion;
                nameCodes = AssistantInfo.reasonList;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42389))
            {
                glyphWidths = AssistantInfo.optionsHeader;
                nameCodes = AssistantInfo.@lock;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42432))
            {
                glyphWidths = AssistantInfo.parentName;
                nameCodes = AssistantInfo.handlerHandle;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42467))
            {
                glyphWidths = AssistantInfo.uriCount;
                nameCodes = AssistantInfo.pathHandle;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42482))
            {
                glyphWidths = AssistantInfo.lastOutput;
                nameCodes = AssistantInfo.rootKeywords;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42507))
            {
                glyphWidths = AssistantInfo.nameEnabled;
                nameCodes = AssistantInfo.previousManager;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42546))
            {
                glyphWidths = AssistantInfo.addressCollection;
                nameCodes = AssistantInfo.outputEnabled;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42577))
            {
                glyphWidths = AssistantInfo.captionCount;
                nameCodes = AssistantInfo.lockLength;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42600))
            {
                glyphWidths = AssistantInfo.uriCollection;
                nameCodes = AssistantInfo.idToken;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42621))
            {
                glyphWidths = AssistantInfo.nextOptions;
                nameCodes = AssistantInfo.nextNode;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42654))
            {
                glyphWidths = AssistantInfo.timerEnabled;
                nameCodes = AssistantInfo.urlSet;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42102))
            {
                glyphWidths = AssistantInfo.currentFilter;
                nameCodes = AssistantInfo.containerLength;
            }
            else if (currentWindow == StoreLoader.SelectSymbol(42115))
            {
                glyphWidths = AssistantInfo.cancelPosition;
                nameCodes = AssistantInfo.variableID;
            }
            double currentWidth = 0;

            // If the selected integer array is null, no table is built and the method returns null
            // rather than an empty array.
            if (glyphWidths != null)
            {
                // 768 entries hold three ints for each of the 256 codes.
                byteTable = new int[768];

                for (int i = 0; i < 256; i++)
                {
                    currentWidth = 0;

                    // managerLength must have at least 256 entries or this indexer throws. A null
                    // name leaves the value for that code at 0.
                    string name = managerLength[i];
                    if (name != null)
                    {
                        int code = 0;
                        // A name missing from the dictionary also leaves the value at 0. Every
                        // value taken from the dictionary must be a valid index into the selected
                        // integer array.
                        if (nameCodes.TryGetValue(name, out code))
                        {
                            currentWidth = glyphWidths[code];
                        }
                    }

                    // Each code is written twice and then followed by its value. For i = 65, slots
                    // 195 and 196 hold 65, and slot 197 holds the looked-up value or 0.
                    byteTable[(3 * i)] = i;
                    byteTable[(3 * i) + 1] = i;
                    byteTable[(3 * i) + 2] = (int)currentWidth;
                }
            }

            return byteTable;
        }

        /// <summary>
        /// Reports whether a key, once normalised, appears in any alias group of lastLock. This is
        /// the same lookup SplitEmulator uses, but it returns only whether a match exists.
        /// </summary>
        internal static bool GenerateVector(string currentWindow)
        {
            // One character is removed only when the key starts with the SelectSymbol(1) string. A
            // key without that prefix keeps its first character, unlike in RemoveActivity and
            // PublishPartition.
            if (currentWindow.StartsWith(StoreLoader.SelectSymbol(1)))
            {
                currentWindow = currentWindow.Substring(1);
            }

            // Every occurrence of the marker substring is removed, not just the first. A null key
            // throws here.
            currentWindow = currentWindow.Replace(StoreLoader.SelectSymbol(42679), "");

            // Array.IndexOf compares each group entry by equality, so the whole cleaned key must
            // equal an entry; a prefix match does not count.
            for (int i = 0; i < lastLock.Length; i++)
            {
                if (System.Array.IndexOf(lastLock[i], currentWindow) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a key to the first entry of the lastLock group that contains it, after removing the
        /// marker substring. If no group contains it, the SelectSymbol(42341) string is returned.
        /// The result is therefore always a group's first entry or that default, never the input as
        /// given.
        /// </summary>
        internal static string SplitEmulator(string currentWindow)
        {
            string value = currentWindow;
            // Only the copy used for matching is cleaned; the returned value always comes from
            // lastLock or the default.
            currentWindow = currentWindow.Replace(StoreLoader.SelectSymbol(42679), "");

            bool flag = false;

            // Groups are searched in order and the loop breaks on the first hit, so a key listed
            // in more than one group maps to the first of them.
            for (int i = 0; i < lastLock.Length; i++)
            {
                if (System.Array.IndexOf(lastLock[i], currentWindow) != -1)
                {
                    // Entry 0 of a group serves as its canonical key. These are the strings that
                    // RemoveActivity and PublishPartition compare against, so each group's first
                    // entry must match one of their branches.
                    value = lastLock[i][0];
                    flag = true;
                    break;
                }
            }

            // The flag distinguishes no match from a match, so an unknown key falls back to the
            // default instead of being passed through.
            if (!flag)
            {
                value = StoreLoader.SelectSymbol(42341);
            }

            return value;
        }

        #endregion
    }
}
