/*
 * Maps single-byte character codes (0 to 255) to per-code names, table indexes, byte arrays and
 * integer widths for this converter. ViewActivator takes a selector string, reduces it to the
 * leading entry of its group in parentWrapper through UncheckAssembly, and installs a matching
 * pair: a name-to-index dictionary and an array of byte arrays. It also installs a single encoding
 * record. QuoteControl reads that pair, so ViewActivator has to run before it. UpdateSolution
 * repeats the same selection but pairs each dictionary with an integer array to build width
 * triples. SortEditor fills one of those dictionaries (variableToken).
 */
namespace MivaFen.Render.Xamarin.Mac
{
    #region Using directives

    using AppKit;
    using CoreGraphics;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using System;
    using System.Collections.Generic;
    using System.Text;
    #endregion

    internal partial class ViewConverter : PluginOptions
    {
        /// <summary>
        /// Replaces variableToken with a new dictionary, so anything held by the previous instance
        /// is dropped. Each key is whatever TemplateDesigner.AllocateStore returns for the given
        /// number, and each value is a position from 0 to 222. Those positions are used in two
        /// places: UpdateSolution indexes previousNames with them, and QuoteControl indexes
        /// outputToken with them after ViewActivator has selected this dictionary. Entries must
        /// therefore stay in step with those two arrays.
        /// </summary>
        private static void SortEditor()
        {
            variableToken = new Dictionary<string, int>();
            // The indexer replaces an existing value rather than throwing. If a key string comes
            // up again, the later line decides its index.
            variableToken[TemplateDesigner.AllocateStore(30922)] = 0;
            variableToken[TemplateDesigner.AllocateStore(30933)] = 1;
            variableToken[TemplateDesigner.AllocateStore(30946)] = 2;
            variableToken[TemplateDesigner.AllocateStore(30963)] = 3;
            variableToken[TemplateDesigner.AllocateStore(30984)] = 4;
            variableToken[TemplateDesigner.AllocateStore(30997)] = 5;
            variableToken[TemplateDesigner.AllocateStore(31012)] = 6;
            variableToken[TemplateDesigner.AllocateStore(31807)] = 7;
            variableToken[TemplateDesigner.AllocateStore(31052)] = 8;
            variableToken[TemplateDesigner.AllocateStore(31071)] = 9;
            variableToken[TemplateDesigner.AllocateStore(31092)] = 10;
            variableToken[TemplateDesigner.AllocateStore(31109)] = 11;
            variableToken[TemplateDesigner.AllocateStore(31118)] = 12;
            variableToken[TemplateDesigner.AllocateStore(31129)] = 13;
            variableToken[TemplateDesigner.AllocateStore(31142)] = 14;
            variableToken[TemplateDesigner.AllocateStore(31155)] = 15;
            variableToken[TemplateDesigner.AllocateStore(31166)] = 16;
            variableToken[TemplateDesigner.AllocateStore(31175)] = 17;
            variableToken[TemplateDesigner.AllocateStore(31182)] = 18;
            variableToken[TemplateDesigner.AllocateStore(31189)] = 19;
            variableToken[TemplateDesigner.AllocateStore(31200)] = 20;
            variableToken[TemplateDesigner.AllocateStore(31209)] = 21;
            variableToken[TemplateDesigner.AllocateStore(31218)] = 22;
            variableToken[TemplateDesigner.AllocateStore(31225)] = 23;
            variableToken[TemplateDesigner.AllocateStore(31236)] = 24;
            variableToken[TemplateDesigner.AllocateStore(31247)] = 25;
            variableToken[TemplateDesigner.AllocateStore(31256)] = 26;
            variableToken[TemplateDesigner.AllocateStore(31267)] = 27;
            variableToken[TemplateDesigner.AllocateStore(31286)] = 28;
            variableToken[TemplateDesigner.AllocateStore(31295)] = 29;
            variableToken[TemplateDesigner.AllocateStore(31306)] = 30;
            variableToken[TemplateDesigner.AllocateStore(31321)] = 31;
            variableToken[TemplateDesigner.AllocateStore(31338)] = 32;
            variableToken[TemplateDesigner.AllocateStore(31343)] = 33;
            variableToken[TemplateDesigner.AllocateStore(31346)] = 34;
            variableToken[TemplateDesigner.AllocateStore(31349)] = 35;
            variableToken[TemplateDesigner.AllocateStore(31352)] = 36;
            variableToken[TemplateDesigner.AllocateStore(31355)] = 37;
            variableToken[TemplateDesigner.AllocateStore(31358)] = 38;
            variableToken[TemplateDesigner.AllocateStore(31361)] = 39;
            variableToken[TemplateDesigner.AllocateStore(166)] = 40;
            variableToken[TemplateDesigner.AllocateStore(31364)] = 41;
            variableToken[TemplateDesigner.AllocateStore(31367)] = 42;
            variableToken[TemplateDesigner.AllocateStore(31370)] = 43;
            variableToken[TemplateDesigner.AllocateStore(31373)] = 44;
            variableToken[TemplateDesigner.AllocateStore(31376)] = 45;
            variableToken[TemplateDesigner.AllocateStore(31379)] = 46;
            variableToken[TemplateDesigner.AllocateStore(31382)] = 47;
            variableToken[TemplateDesigner.AllocateStore(31385)] = 48;
            variableToken[TemplateDesigner.AllocateStore(31388)] = 49;
            variableToken[TemplateDesigner.AllocateStore(31391)] = 50;
            variableToken[TemplateDesigner.AllocateStore(31394)] = 51;
            variableToken[TemplateDesigner.AllocateStore(31397)] = 52;
            variableToken[TemplateDesigner.AllocateStore(31400)] = 53;
            variableToken[TemplateDesigner.AllocateStore(163)] = 54;
            variableToken[TemplateDesigner.AllocateStore(31403)] = 55;
            variableToken[TemplateDesigner.AllocateStore(31406)] = 56;
            variableToken[TemplateDesigner.AllocateStore(31409)] = 57;
            variableToken[TemplateDesigner.AllocateStore(31412)] = 58;
            variableToken[TemplateDesigner.AllocateStore(31415)] = 59;
            variableToken[TemplateDesigner.AllocateStore(31438)] = 60;
            variableToken[TemplateDesigner.AllocateStore(31457)] = 61;
            variableToken[TemplateDesigner.AllocateStore(31482)] = 62;
            variableToken[TemplateDesigner.AllocateStore(31505)] = 63;
            variableToken[TemplateDesigner.AllocateStore(32229)] = 64;
            variableToken[TemplateDesigner.AllocateStore(31545)] = 65;
            variableToken[TemplateDesigner.AllocateStore(31548)] = 66;
            variableToken[TemplateDesigner.AllocateStore(31551)] = 67;
            variableToken[TemplateDesigner.AllocateStore(31554)] = 68;
            variableToken[TemplateDesigner.AllocateStore(31557)] = 69;
            variableToken[TemplateDesigner.AllocateStore(31560)] = 70;
            variableToken[TemplateDesigner.AllocateStore(31563)] = 71;
            variableToken[TemplateDesigner.AllocateStore(31566)] = 72;
            variableToken[TemplateDesigner.AllocateStore(31569)] = 73;
            variableToken[TemplateDesigner.AllocateStore(31572)] = 74;
            variableToken[TemplateDesigner.AllocateStore(31575)] = 75;
            variableToken[TemplateDesigner.AllocateStore(31578)] = 76;
            variableToken[TemplateDesigner.AllocateStore(31581)] = 77;
            variableToken[TemplateDesigner.AllocateStore(31584)] = 78;
            variableToken[TemplateDesigner.AllocateStore(31587)] = 79;
            variableToken[TemplateDesigner.AllocateStore(31590)] = 80;
            variableToken[TemplateDesigner.AllocateStore(31593)] = 81;
            variableToken[TemplateDesigner.AllocateStore(31596)] = 82;
            variableToken[TemplateDesigner.AllocateStore(31599)] = 83;
            variableToken[TemplateDesigner.AllocateStore(31602)] = 84;
            variableToken[TemplateDesigner.AllocateStore(31605)] = 85;
            variableToken[TemplateDesigner.AllocateStore(31608)] = 86;
            variableToken[TemplateDesigner.AllocateStore(31611)] = 87;
            variableToken[TemplateDesigner.AllocateStore(31614)] = 88;
            variableToken[TemplateDesigner.AllocateStore(31617)] = 89;
            variableToken[TemplateDesigner.AllocateStore(31620)] = 90;
            variableToken[TemplateDesigner.AllocateStore(31623)] = 91;
            variableToken[TemplateDesigner.AllocateStore(31642)] = 92;
            variableToken[TemplateDesigner.AllocateStore(31649)] = 93;
            variableToken[TemplateDesigner.AllocateStore(31670)] = 94;
            // When the same argument returns the same string, this key is assigned again at index
            // 97, 109, 111, 112, 117 and 125. Only the last assignment (125) stays in the
            // dictionary, so indexes 95, 97, 109, 111, 112 and 117 end with no key pointing at
            // them.
            variableToken[TemplateDesigner.AllocateStore(32041)] = 95;
            variableToken[TemplateDesigner.AllocateStore(38015)] = 96;
            variableToken[TemplateDesigner.AllocateStore(32041)] = 97;
            variableToken[TemplateDesigner.AllocateStore(32054)] = 98;
            variableToken[TemplateDesigner.AllocateStore(31762)] = 99;
            variableToken[TemplateDesigner.AllocateStore(32083)] = 100;
            variableToken[TemplateDesigner.AllocateStore(32164)] = 101;
            variableToken[TemplateDesigner.AllocateStore(31961)] = 102;
            variableToken[TemplateDesigner.AllocateStore(31974)] = 103;
            variableToken[TemplateDesigner.AllocateStore(32251)] = 104;
            variableToken[TemplateDesigner.AllocateStore(32181)] = 105;
            variableToken[TemplateDesigner.AllocateStore(33275)] = 106;
            variableToken[TemplateDesigner.AllocateStore(31882)] = 107;
            variableToken[TemplateDesigner.AllocateStore(32483)] = 108;
            variableToken[TemplateDesigner.AllocateStore(32041)] = 109;
            variableToken[TemplateDesigner.AllocateStore(33388)] = 110;
            variableToken[TemplateDesigner.AllocateStore(32041)] = 111;
            variableToken[TemplateDesigner.AllocateStore(32041)] = 112;
            variableToken[TemplateDesigner.AllocateStore(31526)] = 113;
            variableToken[TemplateDesigner.AllocateStore(31031)] = 114;
            variableToken[TemplateDesigner.AllocateStore(31830)] = 115;
            variableToken[TemplateDesigner.AllocateStore(32108)] = 116;
            variableToken[TemplateDesigner.AllocateStore(32041)] = 117;
            variableToken[TemplateDesigner.AllocateStore(31948)] = 118;
            variableToken[TemplateDesigner.AllocateStore(32416)] = 119;
            variableToken[TemplateDesigner.AllocateStore(32272)] = 120;
            variableToken[TemplateDesigner.AllocateStore(32636)] = 121;
            variableToken[TemplateDesigner.AllocateStore(33740)] = 122;
            variableToken[TemplateDesigner.AllocateStore(31909)] = 123;
            variableToken[TemplateDesigner.AllocateStore(32561)] = 124;
            variableToken[TemplateDesigner.AllocateStore(32041)] = 125;
            variableToken[TemplateDesigner.AllocateStore(33853)] = 126;
            variableToken[TemplateDesigner.AllocateStore(33369)] = 127;
            variableToken[TemplateDesigner.AllocateStore(31691)] = 128;
            variableToken[TemplateDesigner.AllocateStore(31712)] = 129;
            variableToken[TemplateDesigner.AllocateStore(31721)] = 130;
            variableToken[TemplateDesigner.AllocateStore(31790)] = 131;
            variableToken[TemplateDesigner.AllocateStore(31755)] = 132;
            variableToken[TemplateDesigner.AllocateStore(32741)] = 133;
            variableToken[TemplateDesigner.AllocateStore(31775)] = 134;
            variableToken[TemplateDesigner.AllocateStore(32326)] = 135;
            variableToken[TemplateDesigner.AllocateStore(32917)] = 136;
            variableToken[TemplateDesigner.AllocateStore(32434)] = 137;
            variableToken[TemplateDesigner.AllocateStore(31855)] = 138;
            variableToken[TemplateDesigner.AllocateStore(32610)] = 139;
            // This argument was also used at index 13. If it yields the same string, this line
            // moves that key to 140.
            variableToken[TemplateDesigner.AllocateStore(31129)] = 140;
            variableToken[TemplateDesigner.AllocateStore(32834)] = 141;
            variableToken[TemplateDesigner.AllocateStore(32283)] = 142;
            variableToken[TemplateDesigner.AllocateStore(32760)] = 143;
            variableToken[TemplateDesigner.AllocateStore(32677)] = 144;
            variableToken[TemplateDesigner.AllocateStore(32811)] = 145;
            variableToken[TemplateDesigner.AllocateStore(32890)] = 146;
            variableToken[TemplateDesigner.AllocateStore(32240)] = 147;
            variableToken[TemplateDesigner.AllocateStore(32631)] = 148;
            variableToken[TemplateDesigner.AllocateStore(32022)] = 149;
            variableToken[TemplateDesigner.AllocateStore(31993)] = 150;
            variableToken[TemplateDesigner.AllocateStore(32352)] = 151;
            variableToken[TemplateDesigner.AllocateStore(32587)] = 152;
            variableToken[TemplateDesigner.AllocateStore(32488)] = 153;
            variableToken[TemplateDesigner.AllocateStore(32135)] = 154;
            variableToken[TemplateDesigner.AllocateStore(32707)] = 155;
            variableToken[TemplateDesigner.AllocateStore(32662)] = 156;
            variableToken[TemplateDesigner.AllocateStore(32784)] = 157;
            variableToken[TemplateDesigner.AllocateStore(32204)] = 158;
            variableToken[TemplateDesigner.AllocateStore(32991)] = 159;
            variableToken[TemplateDesigner.AllocateStore(32936)] = 160;
            variableToken[TemplateDesigner.AllocateStore(32949)] = 161;
            variableToken[TemplateDesigner.AllocateStore(33015)] = 162;
            variableToken[TemplateDesigner.AllocateStore(32972)] = 163;
            variableToken[TemplateDesigner.AllocateStore(33004)] = 164;
            variableToken[TemplateDesigner.AllocateStore(32429)] = 165;
            variableToken[TemplateDesigner.AllocateStore(33028)] = 166;
            variableToken[TemplateDesigner.AllocateStore(33100)] = 167;
            variableToken[TemplateDesigner.AllocateStore(33045)] = 168;
            variableToken[TemplateDesigner.AllocateStore(33058)] = 169;
            variableToken[TemplateDesigner.AllocateStore(33081)] = 170;
            variableToken[TemplateDesigner.AllocateStore(33168)] = 171;
            variableToken[TemplateDesigner.AllocateStore(33113)] = 172;
            variableToken[TemplateDesigner.AllocateStore(33126)] = 173;
            variableToken[TemplateDesigner.AllocateStore(33149)] = 174;
            variableToken[TemplateDesigner.AllocateStore(32655)] = 175;
            variableToken[TemplateDesigner.AllocateStore(33181)] = 176;
            variableToken[TemplateDesigner.AllocateStore(33249)] = 177;
            variableToken[TemplateDesigner.AllocateStore(33194)] = 178;
            variableToken[TemplateDesigner.AllocateStore(33207)] = 179;
            variableToken[TemplateDesigner.AllocateStore(33262)] = 180;
            variableToken[TemplateDesigner.AllocateStore(33230)] = 181;
            variableToken[TemplateDesigner.AllocateStore(32873)] = 182;
            variableToken[TemplateDesigner.AllocateStore(32470)] = 183;
            variableToken[TemplateDesigner.AllocateStore(33343)] = 184;
            variableToken[TemplateDesigner.AllocateStore(33288)] = 185;
            variableToken[TemplateDesigner.AllocateStore(33301)] = 186;
            variableToken[TemplateDesigner.AllocateStore(33324)] = 187;
            variableToken[TemplateDesigner.AllocateStore(33356)] = 188;
            variableToken[TemplateDesigner.AllocateStore(32696)] = 189;
            variableToken[TemplateDesigner.AllocateStore(32566)] = 190;
            variableToken[TemplateDesigner.AllocateStore(33456)] = 191;
            variableToken[TemplateDesigner.AllocateStore(33401)] = 192;
            variableToken[TemplateDesigner.AllocateStore(33414)] = 193;
            variableToken[TemplateDesigner.AllocateStore(33480)] = 194;
            variableToken[TemplateDesigner.AllocateStore(33437)] = 195;
            variableToken[TemplateDesigner.AllocateStore(33469)] = 196;
            variableToken[TemplateDesigner.AllocateStore(32513)] = 197;
            variableToken[TemplateDesigner.AllocateStore(33493)] = 198;
            variableToken[TemplateDesigner.AllocateStore(33565)] = 199;
            variableToken[TemplateDesigner.AllocateStore(33510)] = 200;
            variableToken[TemplateDesigner.AllocateStore(33523)] = 201;
            variableToken[TemplateDesigner.AllocateStore(33546)] = 202;
            variableToken[TemplateDesigner.AllocateStore(33633)] = 203;
            variableToken[TemplateDesigner.AllocateStore(33578)] = 204;
            variableToken[TemplateDesigner.AllocateStore(33591)] = 205;
            variableToken[TemplateDesigner.AllocateStore(33614)] = 206;
            variableToken[TemplateDesigner.AllocateStore(32866)] = 207;
            variableToken[TemplateDesigner.AllocateStore(33646)] = 208;
            variableToken[TemplateDesigner.AllocateStore(33714)] = 209;
            variableToken[TemplateDesigner.AllocateStore(33659)] = 210;
            variableToken[TemplateDesigner.AllocateStore(33672)] = 211;
            variableToken[TemplateDesigner.AllocateStore(33727)] = 212;
            variableToken[TemplateDesigner.AllocateStore(33695)] = 213;
            variableToken[TemplateDesigner.AllocateStore(32728)] = 214;
            variableToken[TemplateDesigner.AllocateStore(32548)] = 215;
            variableToken[TemplateDesigner.AllocateStore(33808)] = 216;
            variableToken[TemplateDesigner.AllocateStore(33753)] = 217;
            variableToken[TemplateDesigner.AllocateStore(33766)] = 218;
            variableToken[TemplateDesigner.AllocateStore(33789)] = 219;
            variableToken[TemplateDesigner.AllocateStore(33821)] = 220;
            variableToken[TemplateDesigner.AllocateStore(32773)] = 221;
            variableToken[TemplateDesigner.AllocateStore(33834)] = 222;
        }
        /// <summary>
        /// Exposes whatever array urlList holds when it is read. Each ViewActivator call replaces
        /// that array with a new one-element array, so callers holding an older array do not see
        /// the change.
        /// </summary>
        internal override OtfEncodingRecordTable[] DeleteServer
        {
            get
            {
                return urlList;
            }
        }
        /// <summary>
        /// Selects the tables QuoteControl will read and resets the encoding setup. Substring(1)
        /// drops the first character without checking it. A null argument therefore throws
        /// NullReferenceException, and an empty one throws ArgumentOutOfRangeException.
        /// </summary>
        internal void ViewActivator(string firstFilter)
        {
            // UncheckAssembly returns either the first entry of the group containing the trimmed
            // text or the string for 42341. An unknown selector therefore lands on the first
            // branch below rather than on none.
            firstFilter = UncheckAssembly(firstFilter.Substring(1));
            // Each branch pairs a dictionary of name→index with an array read by that index. The
            // pairs must agree with those in UpdateSolution, where the same dictionaries are
            // paired with width arrays. If the normalized string matches no branch,
            // propStorePosition and syncObjectInitialized keep their previous values.
            if (firstFilter == TemplateDesigner.AllocateStore(42341))
            {
                propStorePosition = sessionMap;
                syncObjectInitialized = urlCount;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42360))
            {
                propStorePosition = currentFont;
                syncObjectInitialized = lastContainer;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42389))
            {
                propStorePosition = lastCategory;
                syncObjectInitialized = firstNames;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42432))
            {
                propStorePosition = wrapperToken;
                syncObjectInitialized = syncObjectMap;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42467))
            {
                propStorePosition = activeName;
                syncObjectInitialized = addressInstance;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42482))
            {
                propStorePosition = generatorCount;
                syncObjectInitialized = nodeHandle;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42507))
            {
                propStorePosition = propStoreInitialized;
                syncObjectInitialized = previousLock;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42546))
            {
                propStorePosition = variableToken;
                syncObjectInitialized = outputToken;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42577))
            {
                propStorePosition = nextLock;
                syncObjectInitialized = fontDisposed;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42600))
            {
                propStorePosition = firstCancel;
                syncObjectInitialized = firstPropStore;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42621))
            {
                propStorePosition = wrapperHandle;
                syncObjectInitialized = currentCaption;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42654))
            {
                propStorePosition = optionsCache;
                syncObjectInitialized = activeColor;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42102))
            {
                propStorePosition = reasonCollection;
                syncObjectInitialized = fontCount;
                // Only the 42102 and 42115 branches set NavigateResource to 4 and copy their own
                // selector string into ReduceBuilder. The other branches leave both members
                // untouched.
                NavigateResource = 4;
                ReduceBuilder = TemplateDesigner.AllocateStore(42102);
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42115))
            {
                propStorePosition = handlerAvailable;
                syncObjectInitialized = lineCollection;
                NavigateResource = 4;
                ReduceBuilder = TemplateDesigner.AllocateStore(42115);
            }
            // Runs whatever branch was taken, so the bounding box and the encoding record are
            // reset on every call.
            pathPosition = new BoundingBox(0, 0, 1, 1);
            // The encoding record list is always rebuilt with exactly one entry: platform 3,
            // encoding 1, using PdfFontEncoding.Identity_H.
            urlList = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable platformID_3_EncodingID_1 = new OtfEncodingRecordTable();
            platformID_3_EncodingID_1.PlatformID = (ushort)3;
            platformID_3_EncodingID_1.EncodingID = (ushort)1;
            platformID_3_EncodingID_1.Encoding = PdfFontEncoding.Identity_H;
            urlList[0] = platformID_3_EncodingID_1;
            // parentUrl and urlList[0] refer to the same object, so a later change to the record
            // through either one is seen through the other.
            parentUrl = platformID_3_EncodingID_1;
        }
        /// <summary>
        /// Remaps a few codes above 255 to single-byte positions and returns every other value
        /// unchanged. For example, 8216 becomes 145 and 8211 becomes 150. The cases 8218 and 8219
        /// only break, so they return 8218 and 8219 just like an unlisted code.
        /// </summary>
        internal override int EnableAssistant(int firstFilter)
        {
            switch (firstFilter)
            {
                case 8216:
                    firstFilter = 145;
                    break;
                case 8217:
                    firstFilter = 146;
                    break;
                case 8220:
                    firstFilter = 147;
                    break;
                case 8221:
                    firstFilter = 148;
                    break;
                case 8211:
                    firstFilter = 150;
                    break;
                case 8218:
                    break;
                case 8219:
                    break;
            }
            return firstFilter;
        }
        /// <summary>
        /// Creates a new AssemblyInvoker bound to this converter on each call and returns the
        /// GlyphDefinition it builds for the code and the path. Any state inside AssemblyInvoker
        /// does not carry over between calls.
        /// </summary>
        protected override GlyphDefinition CleanPlugin(int firstFilter, double activeUrl, ExtensibleGraphicPath variableSet)
        {
            AssemblyInvoker glyphBuilder = new AssemblyInvoker(this);
            return glyphBuilder.AllocateStore(firstFilter, variableSet);
        }
        /// <summary>
        /// Resolves a code in three steps: the code gives a name through parentFont, the name gives
        /// an index through propStorePosition, and the index gives bytes from
        /// syncObjectInitialized. For example, code 65 whose name maps to 7 returns
        /// syncObjectInitialized[7]. The two tables are the ones ViewActivator last installed.
        /// </summary>
        internal byte[] QuoteControl(int firstFilter)
        {
            byte[] encodingWorker = null;
            // Codes of 256 or more return null without touching the tables. Negative codes are not
            // filtered here and reach the array access directly.
            if (firstFilter < 256)
            {
                string wrapperName = null;
                wrapperName = parentFont[firstFilter];
                // A null slot in parentFont means the code has no name, and the method falls
                // through to return null.
                if (wrapperName != null)
                {
                    int index = 0;
                    // TryGetValue avoids an exception for a name missing from the dictionary. Such
                    // a name yields null, just like a null slot or an out-of-range code.
                    if (propStorePosition.TryGetValue(wrapperName, out index))
                    {
                        encodingWorker = syncObjectInitialized[index];
                    }
                }
            }
            return encodingWorker;
        }
        /// <summary>
        /// Linear search of parentFont for the first slot whose string equals the argument,
        /// returning that code. For example, if slot 65 holds the name, the result is 65.
        /// </summary>
        internal override int AllocateEmulator(string firstFilter)
        {
            int encodingWorkerIndex = 0;
            for (int i = 0; i < parentFont.Length; i++)
            {
                if (parentFont[i] == firstFilter)
                {
                    encodingWorkerIndex = i;
                    break;
                }
            }
            // A name not found also returns 0, so callers cannot tell it apart from a match in
            // slot 0.
            return encodingWorkerIndex;
        }
        /// <summary>
        /// Builds a flat array of 768 ints holding one triple per code from 0 to 255: the code, the
        /// code again, then its width. The per-code names come from activeUrl, which must hold at
        /// least 256 entries or the loop throws. The widths array and the dictionary are chosen by
        /// the same normalized selector used in ViewActivator.
        /// </summary>
        internal static int[] UpdateSolution(string firstFilter, string[] activeUrl)
        {
            // Both defaults equal the first branch, so a selector that normalizes to a string
            // matching no branch still uses namesID and sessionMap.
            int[] fontWidths = namesID;
            int[] result = null;
            Dictionary<string, int> indexDictionary = sessionMap;
            // As in ViewActivator, the first character is dropped unconditionally before
            // UncheckAssembly normalizes the rest. The same null and empty-string exceptions
            // apply.
            firstFilter = UncheckAssembly(firstFilter.Substring(1));
            if (firstFilter == TemplateDesigner.AllocateStore(42341))
            {
                fontWidths = namesID;
                indexDictionary = sessionMap;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42360))
            {
                fontWidths = namePosition;
                indexDictionary = currentFont;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42389))
            {
                fontWidths = lineList;
                indexDictionary = lastCategory;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42432))
            {
                fontWidths = nextData;
                indexDictionary = wrapperToken;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42467))
            {
                fontWidths = lineCache;
                indexDictionary = activeName;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42482))
            {
                fontWidths = previousQuery;
                indexDictionary = generatorCount;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42507))
            {
                fontWidths = timerEnabled;
                indexDictionary = propStoreInitialized;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42546))
            {
                fontWidths = previousNames;
                indexDictionary = variableToken;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42577))
            {
                fontWidths = queryAvailable;
                indexDictionary = nextLock;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42600))
            {
                fontWidths = colorInstance;
                indexDictionary = firstCancel;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42621))
            {
                fontWidths = generatorDisposed;
                indexDictionary = wrapperHandle;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42654))
            {
                fontWidths = reason;
                indexDictionary = optionsCache;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42102))
            {
                fontWidths = currentManager;
                indexDictionary = reasonCollection;
            }
            else if (firstFilter == TemplateDesigner.AllocateStore(42115))
            {
                fontWidths = namesCollection;
                indexDictionary = handlerAvailable;
            }
            // The width is held as a double and cast back with (int). Because every entry of
            // fontWidths is already an int, the value passes through unchanged.
            double fontDef = 0.0;
            // Only a null widths array makes the method return null. Otherwise all 256 triples are
            // written, even when every width ends up 0.
            if (fontWidths != null)
            {
                result = new int[768];
                for (int i = 0; i < 256; i++)
                {
                    // Resetting to 0.0 at the top of each pass keeps a previous code's width from
                    // leaking into a code whose name is null or unknown.
                    fontDef = 0.0;
                    string fontName = activeUrl[i];
                    if (fontName != null)
                    {
                        int widthIndex = 0;
                        // An index from the dictionary must be within fontWidths. Otherwise the
                        // array read throws instead of defaulting to 0.
                        if (indexDictionary.TryGetValue(fontName, out widthIndex))
                        {
                            fontDef = fontWidths[widthIndex];
                        }
                    }
                    // Code i occupies slots 3i, 3i+1 and 3i+2. For i = 65 that is 195 and 196
                    // (both set to 65) and 197 (the width).
                    result[3 * i] = i;
					result[3 * i + 1] = i;
                    result[3 * i + 2] = (int)fontDef;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns whether the argument, after the same clean-up UncheckAssembly uses, appears
        /// exactly in any group of parentWrapper. Unlike ViewActivator and UpdateSolution, it drops
        /// the first character only when that character matches the string for AllocateStore(1).
        /// </summary>
        internal static bool SortEmulator(string firstFilter)
        {
            if (firstFilter.StartsWith(TemplateDesigner.AllocateStore(1)))
            {
                firstFilter = firstFilter.Substring(1);
            }
            // Every occurrence of the 42679 string is removed, not only a leading or trailing one,
            // before the comparison.
            firstFilter = firstFilter.Replace(TemplateDesigner.AllocateStore(42679), "");
            for (int i = 0; i < parentWrapper.Length; i++)
            {
				// Array.IndexOf compares with string equality, so a match must be exact and case
				// matters. The first group that contains the string ends the search.
				if (Array.IndexOf(parentWrapper[i], firstFilter) != -1)
                {
                    return true;
                }
            }
            // Reached when no group holds the cleaned string. An empty parentWrapper therefore
            // also gives false.
            return false;
        }
        /// <summary>
        /// Normalizes a string to the first entry of the parentWrapper group that contains it, with
        /// every 42679 string removed first. For example, if a group is {A, B, C}, then B returns
        /// A. A string found in no group returns the string for 42341, so the result is never the
        /// input itself unless it heads a group.
        /// </summary>
        internal static string UncheckAssembly(string firstFilter)
        {
            string processFactory = firstFilter;
            firstFilter = firstFilter.Replace(TemplateDesigner.AllocateStore(42679), "");
            bool findName = false;
            // Groups are scanned in array order and the first hit wins. A string listed in two
            // groups resolves to the earlier group's first entry.
            for (int i = 0; i < parentWrapper.Length; i++)
            {
				if (Array.IndexOf(parentWrapper[i], firstFilter) != -1)
                {
                    // Element 0 of each group acts as the name returned for every member of that
                    // group. Each group therefore needs at least one entry, and that entry is what
                    // the branch chains in ViewActivator and UpdateSolution compare against.
                    processFactory = parentWrapper[i][0];
                    findName = true;
                    break;
                }
            }
            // The fallback is the same string that selects the first branch in ViewActivator and
            // UpdateSolution, so unknown input defaults to that table pair.
            if (!findName)
            {
                processFactory = TemplateDesigner.AllocateStore(42341);
            }
            return processFactory;
        }
    }
}
