/*
 * Resolves a font name to one of several built-in font tables and serves per-code data from the
 * selected table. Each name goes through SortRegistry, which maps it to the first entry of the
 * matching group in dataToken, or to a fixed default name. RemoveClient uses that name to pick a
 * name-to-index dictionary (rootData) and a matching per-index array (fontCount) for this
 * instance, and sets up a single encoding record. ViewMenu must run after RemoveClient: it goes
 * from a code to a name in timerCount, then through rootData to an entry of fontCount.
 * ChangeDeployment does the same static table selection to build a width list, and
 * DisconnectAspect fills optionsID, one of the dictionaries those selections can pick.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class TeltanexEditor : OptionsScope
    {
        /// <summary>
        /// Must run before optionsID is read, because RemoveClient and ChangeDeployment copy the
        /// optionsID reference when their matching branch is taken. Keys are decoded strings and
        /// values are dense indices from 0 to 222, used as positions into the array paired with
        /// this dictionary.
        /// </summary>
        private static void DisconnectAspect()
        {
            // A new dictionary is created on each call rather than cleared, so calling this again
            // rebuilds the map. Any reference taken earlier, such as rootData after RemoveClient
            // chose optionsID, still points at the old dictionary.
            optionsID = new Dictionary<string, int>();
            optionsID[AssistantSerializer.CopyClient(30922)] = 0;
            optionsID[AssistantSerializer.CopyClient(30933)] = 1;
            optionsID[AssistantSerializer.CopyClient(30946)] = 2;
            optionsID[AssistantSerializer.CopyClient(30963)] = 3;
            optionsID[AssistantSerializer.CopyClient(30984)] = 4;
            optionsID[AssistantSerializer.CopyClient(30997)] = 5;
            optionsID[AssistantSerializer.CopyClient(31012)] = 6;
            optionsID[AssistantSerializer.CopyClient(31807)] = 7;
            optionsID[AssistantSerializer.CopyClient(31052)] = 8;
            optionsID[AssistantSerializer.CopyClient(31071)] = 9;
            optionsID[AssistantSerializer.CopyClient(31092)] = 10;
            optionsID[AssistantSerializer.CopyClient(31109)] = 11;
            optionsID[AssistantSerializer.CopyClient(31118)] = 12;
            optionsID[AssistantSerializer.CopyClient(31129)] = 13;
            optionsID[AssistantSerializer.CopyClient(31142)] = 14;
            optionsID[AssistantSerializer.CopyClient(31155)] = 15;
            optionsID[AssistantSerializer.CopyClient(31166)] = 16;
            optionsID[AssistantSerializer.CopyClient(31175)] = 17;
            optionsID[AssistantSerializer.CopyClient(31182)] = 18;
            optionsID[AssistantSerializer.CopyClient(31189)] = 19;
            optionsID[AssistantSerializer.CopyClient(31200)] = 20;
            optionsID[AssistantSerializer.CopyClient(31209)] = 21;
            optionsID[AssistantSerializer.CopyClient(31218)] = 22;
            optionsID[AssistantSerializer.CopyClient(31225)] = 23;
            optionsID[AssistantSerializer.CopyClient(31236)] = 24;
            optionsID[AssistantSerializer.CopyClient(31247)] = 25;
            optionsID[AssistantSerializer.CopyClient(31256)] = 26;
            optionsID[AssistantSerializer.CopyClient(31267)] = 27;
            optionsID[AssistantSerializer.CopyClient(31286)] = 28;
            optionsID[AssistantSerializer.CopyClient(31295)] = 29;
            optionsID[AssistantSerializer.CopyClient(31306)] = 30;
            optionsID[AssistantSerializer.CopyClient(31321)] = 31;
            optionsID[AssistantSerializer.CopyClient(31338)] = 32;
            optionsID[AssistantSerializer.CopyClient(31343)] = 33;
            optionsID[AssistantSerializer.CopyClient(31346)] = 34;
            optionsID[AssistantSerializer.CopyClient(31349)] = 35;
            optionsID[AssistantSerializer.CopyClient(31352)] = 36;
            optionsID[AssistantSerializer.CopyClient(31355)] = 37;
            optionsID[AssistantSerializer.CopyClient(31358)] = 38;
            optionsID[AssistantSerializer.CopyClient(31361)] = 39;
            optionsID[AssistantSerializer.CopyClient(166)] = 40;
            optionsID[AssistantSerializer.CopyClient(31364)] = 41;
            optionsID[AssistantSerializer.CopyClient(31367)] = 42;
            optionsID[AssistantSerializer.CopyClient(31370)] = 43;
            optionsID[AssistantSerializer.CopyClient(31373)] = 44;
            optionsID[AssistantSerializer.CopyClient(31376)] = 45;
            optionsID[AssistantSerializer.CopyClient(31379)] = 46;
            optionsID[AssistantSerializer.CopyClient(31382)] = 47;
            optionsID[AssistantSerializer.CopyClient(31385)] = 48;
            optionsID[AssistantSerializer.CopyClient(31388)] = 49;
            optionsID[AssistantSerializer.CopyClient(31391)] = 50;
            optionsID[AssistantSerializer.CopyClient(31394)] = 51;
            optionsID[AssistantSerializer.CopyClient(31397)] = 52;
            optionsID[AssistantSerializer.CopyClient(31400)] = 53;
            optionsID[AssistantSerializer.CopyClient(163)] = 54;
            optionsID[AssistantSerializer.CopyClient(31403)] = 55;
            optionsID[AssistantSerializer.CopyClient(31406)] = 56;
            optionsID[AssistantSerializer.CopyClient(31409)] = 57;
            optionsID[AssistantSerializer.CopyClient(31412)] = 58;
            optionsID[AssistantSerializer.CopyClient(31415)] = 59;
            optionsID[AssistantSerializer.CopyClient(31438)] = 60;
            optionsID[AssistantSerializer.CopyClient(31457)] = 61;
            optionsID[AssistantSerializer.CopyClient(31482)] = 62;
            optionsID[AssistantSerializer.CopyClient(31505)] = 63;
            optionsID[AssistantSerializer.CopyClient(32229)] = 64;
            optionsID[AssistantSerializer.CopyClient(31545)] = 65;
            optionsID[AssistantSerializer.CopyClient(31548)] = 66;
            optionsID[AssistantSerializer.CopyClient(31551)] = 67;
            optionsID[AssistantSerializer.CopyClient(31554)] = 68;
            optionsID[AssistantSerializer.CopyClient(31557)] = 69;
            optionsID[AssistantSerializer.CopyClient(31560)] = 70;
            optionsID[AssistantSerializer.CopyClient(31563)] = 71;
            optionsID[AssistantSerializer.CopyClient(31566)] = 72;
            optionsID[AssistantSerializer.CopyClient(31569)] = 73;
            optionsID[AssistantSerializer.CopyClient(31572)] = 74;
            optionsID[AssistantSerializer.CopyClient(31575)] = 75;
            optionsID[AssistantSerializer.CopyClient(31578)] = 76;
            optionsID[AssistantSerializer.CopyClient(31581)] = 77;
            optionsID[AssistantSerializer.CopyClient(31584)] = 78;
            optionsID[AssistantSerializer.CopyClient(31587)] = 79;
            optionsID[AssistantSerializer.CopyClient(31590)] = 80;
            optionsID[AssistantSerializer.CopyClient(31593)] = 81;
            optionsID[AssistantSerializer.CopyClient(31596)] = 82;
            optionsID[AssistantSerializer.CopyClient(31599)] = 83;
            optionsID[AssistantSerializer.CopyClient(31602)] = 84;
            optionsID[AssistantSerializer.CopyClient(31605)] = 85;
            optionsID[AssistantSerializer.CopyClient(31608)] = 86;
            optionsID[AssistantSerializer.CopyClient(31611)] = 87;
            optionsID[AssistantSerializer.CopyClient(31614)] = 88;
            optionsID[AssistantSerializer.CopyClient(31617)] = 89;
            optionsID[AssistantSerializer.CopyClient(31620)] = 90;
            optionsID[AssistantSerializer.CopyClient(31623)] = 91;
            optionsID[AssistantSerializer.CopyClient(31642)] = 92;
            optionsID[AssistantSerializer.CopyClient(31649)] = 93;
            optionsID[AssistantSerializer.CopyClient(31670)] = 94;
            // This key is assigned several more times further down, and the indexer overwrites
            // silently rather than throwing. A lookup of it therefore returns 125, the value from
            // its last assignment. The same holds for the key written for index 13, which is
            // written again for 140 and ends as 140.
            optionsID[AssistantSerializer.CopyClient(32041)] = 95;
            optionsID[AssistantSerializer.CopyClient(38015)] = 96;
            optionsID[AssistantSerializer.CopyClient(32041)] = 97;
            optionsID[AssistantSerializer.CopyClient(32054)] = 98;
            optionsID[AssistantSerializer.CopyClient(31762)] = 99;
            optionsID[AssistantSerializer.CopyClient(32083)] = 100;
            optionsID[AssistantSerializer.CopyClient(32164)] = 101;
            optionsID[AssistantSerializer.CopyClient(31961)] = 102;
            optionsID[AssistantSerializer.CopyClient(31974)] = 103;
            optionsID[AssistantSerializer.CopyClient(32251)] = 104;
            optionsID[AssistantSerializer.CopyClient(32181)] = 105;
            optionsID[AssistantSerializer.CopyClient(33275)] = 106;
            optionsID[AssistantSerializer.CopyClient(31882)] = 107;
            optionsID[AssistantSerializer.CopyClient(32483)] = 108;
            optionsID[AssistantSerializer.CopyClient(32041)] = 109;
            optionsID[AssistantSerializer.CopyClient(33388)] = 110;
            optionsID[AssistantSerializer.CopyClient(32041)] = 111;
            optionsID[AssistantSerializer.CopyClient(32041)] = 112;
            optionsID[AssistantSerializer.CopyClient(31526)] = 113;
            optionsID[AssistantSerializer.CopyClient(31031)] = 114;
            optionsID[AssistantSerializer.CopyClient(31830)] = 115;
            optionsID[AssistantSerializer.CopyClient(32108)] = 116;
            optionsID[AssistantSerializer.CopyClient(32041)] = 117;
            optionsID[AssistantSerializer.CopyClient(31948)] = 118;
            optionsID[AssistantSerializer.CopyClient(32416)] = 119;
            optionsID[AssistantSerializer.CopyClient(32272)] = 120;
            optionsID[AssistantSerializer.CopyClient(32636)] = 121;
            optionsID[AssistantSerializer.CopyClient(33740)] = 122;
            optionsID[AssistantSerializer.CopyClient(31909)] = 123;
            optionsID[AssistantSerializer.CopyClient(32561)] = 124;
            optionsID[AssistantSerializer.CopyClient(32041)] = 125;
            optionsID[AssistantSerializer.CopyClient(33853)] = 126;
            optionsID[AssistantSerializer.CopyClient(33369)] = 127;
            optionsID[AssistantSerializer.CopyClient(31691)] = 128;
            optionsID[AssistantSerializer.CopyClient(31712)] = 129;
            optionsID[AssistantSerializer.CopyClient(31721)] = 130;
            optionsID[AssistantSerializer.CopyClient(31790)] = 131;
            optionsID[AssistantSerializer.CopyClient(31755)] = 132;
            optionsID[AssistantSerializer.CopyClient(32741)] = 133;
            optionsID[AssistantSerializer.CopyClient(31775)] = 134;
            optionsID[AssistantSerializer.CopyClient(32326)] = 135;
            optionsID[AssistantSerializer.CopyClient(32917)] = 136;
            optionsID[AssistantSerializer.CopyClient(32434)] = 137;
            optionsID[AssistantSerializer.CopyClient(31855)] = 138;
            optionsID[AssistantSerializer.CopyClient(32610)] = 139;
            optionsID[AssistantSerializer.CopyClient(31129)] = 140;
            optionsID[AssistantSerializer.CopyClient(32834)] = 141;
            optionsID[AssistantSerializer.CopyClient(32283)] = 142;
            optionsID[AssistantSerializer.CopyClient(32760)] = 143;
            optionsID[AssistantSerializer.CopyClient(32677)] = 144;
            optionsID[AssistantSerializer.CopyClient(32811)] = 145;
            optionsID[AssistantSerializer.CopyClient(32890)] = 146;
            optionsID[AssistantSerializer.CopyClient(32240)] = 147;
            optionsID[AssistantSerializer.CopyClient(32631)] = 148;
            optionsID[AssistantSerializer.CopyClient(32022)] = 149;
            optionsID[AssistantSerializer.CopyClient(31993)] = 150;
            optionsID[AssistantSerializer.CopyClient(32352)] = 151;
            optionsID[AssistantSerializer.CopyClient(32587)] = 152;
            optionsID[AssistantSerializer.CopyClient(32488)] = 153;
            optionsID[AssistantSerializer.CopyClient(32135)] = 154;
            optionsID[AssistantSerializer.CopyClient(32707)] = 155;
            optionsID[AssistantSerializer.CopyClient(32662)] = 156;
            optionsID[AssistantSerializer.CopyClient(32784)] = 157;
            optionsID[AssistantSerializer.CopyClient(32204)] = 158;
            optionsID[AssistantSerializer.CopyClient(32991)] = 159;
            optionsID[AssistantSerializer.CopyClient(32936)] = 160;
            optionsID[AssistantSerializer.CopyClient(32949)] = 161;
            optionsID[AssistantSerializer.CopyClient(33015)] = 162;
            optionsID[AssistantSerializer.CopyClient(32972)] = 163;
            optionsID[AssistantSerializer.CopyClient(33004)] = 164;
            optionsID[AssistantSerializer.CopyClient(32429)] = 165;
            optionsID[AssistantSerializer.CopyClient(33028)] = 166;
            optionsID[AssistantSerializer.CopyClient(33100)] = 167;
            optionsID[AssistantSerializer.CopyClient(33045)] = 168;
            optionsID[AssistantSerializer.CopyClient(33058)] = 169;
            optionsID[AssistantSerializer.CopyClient(33081)] = 170;
            optionsID[AssistantSerializer.CopyClient(33168)] = 171;
            optionsID[AssistantSerializer.CopyClient(33113)] = 172;
            optionsID[AssistantSerializer.CopyClient(33126)] = 173;
            optionsID[AssistantSerializer.CopyClient(33149)] = 174;
            optionsID[AssistantSerializer.CopyClient(32655)] = 175;
            optionsID[AssistantSerializer.CopyClient(33181)] = 176;
            optionsID[AssistantSerializer.CopyClient(33249)] = 177;
            optionsID[AssistantSerializer.CopyClient(33194)] = 178;
            optionsID[AssistantSerializer.CopyClient(33207)] = 179;
            optionsID[AssistantSerializer.CopyClient(33262)] = 180;
            optionsID[AssistantSerializer.CopyClient(33230)] = 181;
            optionsID[AssistantSerializer.CopyClient(32873)] = 182;
            optionsID[AssistantSerializer.CopyClient(32470)] = 183;
            optionsID[AssistantSerializer.CopyClient(33343)] = 184;
            optionsID[AssistantSerializer.CopyClient(33288)] = 185;
            optionsID[AssistantSerializer.CopyClient(33301)] = 186;
            optionsID[AssistantSerializer.CopyClient(33324)] = 187;
            optionsID[AssistantSerializer.CopyClient(33356)] = 188;
            optionsID[AssistantSerializer.CopyClient(32696)] = 189;
            optionsID[AssistantSerializer.CopyClient(32566)] = 190;
            optionsID[AssistantSerializer.CopyClient(33456)] = 191;
            optionsID[AssistantSerializer.CopyClient(33401)] = 192;
            optionsID[AssistantSerializer.CopyClient(33414)] = 193;
            optionsID[AssistantSerializer.CopyClient(33480)] = 194;
            optionsID[AssistantSerializer.CopyClient(33437)] = 195;
            optionsID[AssistantSerializer.CopyClient(33469)] = 196;
            optionsID[AssistantSerializer.CopyClient(32513)] = 197;
            optionsID[AssistantSerializer.CopyClient(33493)] = 198;
            optionsID[AssistantSerializer.CopyClient(33565)] = 199;
            optionsID[AssistantSerializer.CopyClient(33510)] = 200;
            optionsID[AssistantSerializer.CopyClient(33523)] = 201;
            optionsID[AssistantSerializer.CopyClient(33546)] = 202;
            optionsID[AssistantSerializer.CopyClient(33633)] = 203;
            optionsID[AssistantSerializer.CopyClient(33578)] = 204;
            optionsID[AssistantSerializer.CopyClient(33591)] = 205;
            optionsID[AssistantSerializer.CopyClient(33614)] = 206;
            optionsID[AssistantSerializer.CopyClient(32866)] = 207;
            optionsID[AssistantSerializer.CopyClient(33646)] = 208;
            optionsID[AssistantSerializer.CopyClient(33714)] = 209;
            optionsID[AssistantSerializer.CopyClient(33659)] = 210;
            optionsID[AssistantSerializer.CopyClient(33672)] = 211;
            optionsID[AssistantSerializer.CopyClient(33727)] = 212;
            optionsID[AssistantSerializer.CopyClient(33695)] = 213;
            optionsID[AssistantSerializer.CopyClient(32728)] = 214;
            optionsID[AssistantSerializer.CopyClient(32548)] = 215;
            optionsID[AssistantSerializer.CopyClient(33808)] = 216;
            optionsID[AssistantSerializer.CopyClient(33753)] = 217;
            optionsID[AssistantSerializer.CopyClient(33766)] = 218;
            optionsID[AssistantSerializer.CopyClient(33789)] = 219;
            optionsID[AssistantSerializer.CopyClient(33821)] = 220;
            optionsID[AssistantSerializer.CopyClient(32773)] = 221;
            // After this line the dictionary holds fewer than 223 keys, because repeated keys
            // collapse to one entry. The highest value stored is 222.
            optionsID[AssistantSerializer.CopyClient(33834)] = 222;
        }

        /// <summary>
        /// Exposes the encoding record array that RemoveClient builds. Before RemoveClient has run,
        /// this returns whatever handlerList held up to then.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] UncheckQueue
        {
            // Returns the field itself, not a copy, so a caller that writes into the array changes
            // the record this instance uses.
            get { return handlerList; }
        }

        /// <summary>
        /// The name's first character is dropped before the name is normalized. A null name throws,
        /// and an empty name throws ArgumentOutOfRangeException from Substring. After the branch
        /// chain, the method always replaces the bounding box and the encoding records, whichever
        /// branch matched.
        /// </summary>
        internal void RemoveClient(string containerToken)
        {
            // SortRegistry returns either a group's first name from dataToken or the default name
            // decoded from 42341. A name it does not recognize therefore falls through to the
            // first branch below, not past all of them.
            containerToken = SortRegistry(containerToken.Substring(1));
            // Each branch pairs a name-to-index dictionary (rootData) with the array it indexes
            // (fontCount); ViewMenu later uses the two together. If no branch matches, both fields
            // keep the values set by an earlier call.
            if (containerToken == AssistantSerializer.CopyClient(42341))
            {
                // The selected dictionary and array must belong together. An index taken from
                // rootData is used directly as a position in fontCount, so a mismatched pair gives
                // wrong entries or an IndexOutOfRangeException.
                rootData = valuesMap;
                fontCount = sessionList;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42360))
            {
                rootData = rootHandler;
                fontCount = nextMessage;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42389))
            {
                rootData = urlSet;
                fontCount = containerAvailable;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42432))
            {
                rootData = nextVariable;
                fontCount = generatorAvailable;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42467))
            {
                rootData = childTimer;
                fontCount = previousValues;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42482))
            {
                rootData = outputMap;
                fontCount = handlerInitialized;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42507))
            {
                rootData = dataPosition;
                fontCount = userDataAvailable;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42546))
            {
                rootData = optionsID;
                fontCount = wrapperList;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42577))
            {
                rootData = queryInstance;
                fontCount = filterID;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42600))
            {
                rootData = sessionEnabled;
                fontCount = valuesEnabled;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42621))
            {
                rootData = queryToken;
                fontCount = previousAddress;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42654))
            {
                rootData = containerInitialized;
                fontCount = nextTimer;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42102))
            {
                rootData = reason;
                fontCount = previousData;
                // Only this branch and the next one set JoinPartition and NavigateTextFile. For
                // every other name, those two members keep whatever values they held before this
                // call.
                JoinPartition = 4;
                NavigateTextFile = AssistantSerializer.CopyClient(42102);
            }
            else if (containerToken == AssistantSerializer.CopyClient(42115))
            {
                rootData = reasonCollection;
                fontCount = firstWindow;
                JoinPartition = 4;
                NavigateTextFile = AssistantSerializer.CopyClient(42115);
            }

            // Reset on every call to the fixed box from (0,0) to (1,1), independent of the
            // selected table.
            idID = new BoundingBox(0, 0, 1, 1);

            // A new one-element array is allocated on each call, replacing the previous encoding
            // list that UncheckQueue returns.
            handlerList = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingRecordTable = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 identifies the Windows platform's Unicode record in an
            // OpenType cmap table.
            encodingRecordTable.PlatformID = 3;
            encodingRecordTable.EncodingID = 1;
            // The record carries the symbol encoding, and this same setup is applied for every
            // font name.
            encodingRecordTable.Encoding = PdfFontEncoding.SymbolEncoding;
            handlerList[0] = encodingRecordTable;
            // propStoreCount receives the same record object as handlerList[0], so a change made
            // through either reference shows through the other.
            propStoreCount = encodingRecordTable;
        }

        /// <summary>
        /// Returns the character code in the encoding for the given character.
        /// If there is no mapping, returns the given character code.
        /// </summary>
        internal override int GenerateMenu(int containerToken)
        {
            // Only these five code points are remapped. For example, 8217 becomes 146 and 8220
            // becomes 147, while 65 matches no case and is returned unchanged as 65.
            switch (containerToken)
            {
                case 8211: // 8211 // endash
                    {
                        containerToken = 150;
                        break;
                    }
                case 8216: // 8216 // quoteleft
                    {
                        containerToken = 145;
                        break;
                    }
                case 8217: // 8217 // quoteright
                    {
                        containerToken = 146;
                        break;
                    }
                case 8220: // 8220 // quotedblleft
                    {
                        containerToken = 147;
                        break;
                    }
                case 8221: // 8221 // quotedblright
                    {
                        containerToken = 148;
                        break;
                    }
            }

            // Negative values and codes with no case pass through as they came in, as the summary
            // describes.
            return containerToken;
        }

        /// <summary>
        /// Get glyph path
        /// </summary>
        protected override GlyphDefinition ViewClient(int containerToken, double lastUserData, ExtensibleGraphicPath lockHeader)
        {
            // A new DeviceLoader is created on each call and given this instance, so the glyph it
            // builds reflects the tables this instance has currently selected.
            DeviceLoader glyphProvider = new DeviceLoader(this);
            // Only the code and the path are passed on. The returned definition comes straight
            // from the loader and may be whatever the loader produces for an unknown code.
            GlyphDefinition glyph = glyphProvider.CopyClient(containerToken, lockHeader);
            return glyph;
        }

        /// <summary>
        /// Goes from code to name through timerCount, from name to index through rootData, and from
        /// index to data through fontCount. RemoveClient must have set rootData and fontCount
        /// before this is called.
        /// </summary>
        internal byte[] ViewMenu(int containerToken)
        {
            // Stays null, and is returned as null, when the code is 256 or above, when no name is
            // stored for the code, or when the name is not in rootData.
            byte[] glyphName = null;
            // Only the upper bound is checked. A negative code, or a code past the end of
            // timerCount, throws IndexOutOfRangeException.
            if (containerToken < 256)
            {
                // A slot holding null means the code has no name and therefore no data.
                var xfaGlyphName = timerCount[containerToken];
                if (xfaGlyphName != null)
                {
                    int glyphIndex = 0;
                    // TryGetValue avoids a KeyNotFoundException when the name has no entry in the
                    // selected dictionary.
                    if (rootData.TryGetValue(xfaGlyphName, out glyphIndex))
                    {
                        // The result is the stored array itself, not a copy.
                        glyphName = fontCount[glyphIndex];
                    }
                }
            }
            // Example: code 65 with timerCount[65] naming a key that rootData maps to index 7
            // returns fontCount[7].
            return glyphName;
        }

        /// <summary>
        /// Reverse of the code-to-name lookup: a linear scan of timerCount that returns the first
        /// index holding exactly the given name.
        /// </summary>
        internal override int UnregisterDomain(string containerToken)
        {
            // Zero is returned both for a match at index 0 and for no match at all, so callers
            // cannot tell the two cases apart from the result.
            var charCode = 0;

            // The scan covers the whole table, so its cost grows with the table length.
            int length = timerCount.Length;

            for (int i = 0; i < length; i++)
            {
                // String equality here is ordinal and case-sensitive. A null argument matches the
                // first null slot in the table.
                if (timerCount[i] == containerToken)
                {
                    charCode = i;
                    break;
                }
            }

            // When a name appears more than once, the lowest index wins because the loop breaks on
            // the first match.
            return charCode;
        }

        /// <summary>
        /// Static counterpart of RemoveClient's selection. For the normalized name it picks a width
        /// table and its name-to-index dictionary, then builds widths for codes 0 to 255 using the
        /// per-code glyph names passed in lastUserData.
        /// </summary>
        internal static int[] ChangeDeployment(string containerToken, string[] lastUserData)
        {
            // These defaults are the same pair the first branch assigns, so the result is
            // unchanged when that branch matches.
            var widthInfo = lastWrapper;
            int[] widthArray = null;
            Dictionary<string, int> glyphNameToWidthIndexMap = valuesMap;

            // As in RemoveClient, the first character is dropped before normalizing, so a null or
            // empty name throws here.
            containerToken = SortRegistry(containerToken.Substring(1));

            if (containerToken == AssistantSerializer.CopyClient(42341))
            {
                widthInfo = lastWrapper;
                glyphNameToWidthIndexMap = valuesMap;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42360))
            {
                widthInfo = urlToken;
                glyphNameToWidthIndexMap = rootHandler;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42389))
            {
                widthInfo = outputList;
                glyphNameToWidthIndexMap = urlSet;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42432))
            {
                widthInfo = namesPosition;
                glyphNameToWidthIndexMap = nextVariable;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42467))
            {
                widthInfo = propStoreList;
                glyphNameToWidthIndexMap = childTimer;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42482))
            {
                widthInfo = generator;
                glyphNameToWidthIndexMap = outputMap;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42507))
            {
                widthInfo = previousVariable;
                glyphNameToWidthIndexMap = dataPosition;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42546))
            {
                widthInfo = messageSet;
                glyphNameToWidthIndexMap = optionsID;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42577))
            {
                widthInfo = lineSet;
                glyphNameToWidthIndexMap = queryInstance;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42600))
            {
                widthInfo = lastValues;
                glyphNameToWidthIndexMap = sessionEnabled;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42621))
            {
                widthInfo = addressDisposed;
                glyphNameToWidthIndexMap = queryToken;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42654))
            {
                widthInfo = lineID;
                glyphNameToWidthIndexMap = containerInitialized;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42102))
            {
                widthInfo = queryID;
                glyphNameToWidthIndexMap = reason;
            }
            else if (containerToken == AssistantSerializer.CopyClient(42115))
            {
                widthInfo = urlHeader;
                glyphNameToWidthIndexMap = reasonCollection;
            }

            // Kept as a double until it is stored, so the value read from the width table is
            // truncated only once, at the cast below.
            double width = 0.0;

            // If the selected width table is null, the method returns null and lastUserData is
            // never read.
            if (widthInfo != null)
            {
                // Holds three ints for each of the 256 codes: 3 × 256 = 768.
                widthArray = new int[768];

                // Exactly 256 entries of lastUserData are read, so the array must have at least
                // 256 elements or an IndexOutOfRangeException is thrown.
                for (int i = 0; i < 256; i++)
                {
                    width = 0.0;
                    // A null name, or a name missing from the dictionary, leaves the width at 0
                    // because width is reset at the top of each pass.
                    var xfaGlyphName = lastUserData[i];
                    if (xfaGlyphName != null)
                    {
                        int widthIndex = 0;
                        // The index from the dictionary is used directly as a position in the
                        // width table, so the two must be a matching pair.
                        if (glyphNameToWidthIndexMap.TryGetValue(xfaGlyphName, out widthIndex))
                        {
                            width = widthInfo[widthIndex];
                        }
                    }

                    // Each code is written as itself twice, followed by its width. Example: i = 65
                    // fills positions 195, 196 and 197 with 65, 65 and the width.
                    widthArray[3 * i] = i;
                    widthArray[3 * i + 1] = i;
                    // The cast drops any fractional part. A width of 722.6 is stored as 722.
                    widthArray[3 * i + 2] = (int)width;
                }
            }

            // The result is either null or a complete 768-element array. Unnamed codes still
            // appear in it, with width 0.
            return widthArray;
        }

        /// <summary>
        /// Reports whether a name belongs to any group in dataToken, using the same normalization
        /// as SortRegistry plus optional removal of the leading prefix.
        /// </summary>
        internal static bool TestPage(string containerToken)
        {
            // The check is for the decoded prefix, but Substring(1) removes exactly one character.
            if (containerToken.StartsWith(AssistantSerializer.CopyClient(1)))
            {
                containerToken = containerToken.Substring(1);
            }

            // Every occurrence of the decoded substring is removed, not only the first, before the
            // group lookup.
            containerToken = containerToken.Replace(AssistantSerializer.CopyClient(42679), "");

            // iterate through all standard fonts
            for (int i = 0; i < dataToken.Length; i++)
            {
                // Array.IndexOf compares with string equality, so the match is exact and
                // case-sensitive. Any entry of a group counts, not only its first.
                if (Array.IndexOf(dataToken[i], containerToken) != -1)
                {
                    return true;
                }
            }
            // A name found in no group gives false. SortRegistry maps the same name to the default
            // instead.
            return false;
        }

        /// <summary>
        /// Maps any name in a dataToken group to that group's first entry, which is the form the
        /// branch chains in RemoveClient and ChangeDeployment compare against. Unlike TestPage, it
        /// does not strip a leading prefix, so those callers remove the first character before
        /// calling.
        /// </summary>
        internal static string SortRegistry(string containerToken)
        {
            // The unmodified input is stored here, but both outcomes below overwrite it.
            string pfmName = containerToken;

            // The substring is removed before matching, so a name and the same name containing the
            // substring resolve to the same group.
            containerToken = containerToken.Replace(AssistantSerializer.CopyClient(42679), "");

            bool found = false;
            // iterate through all standard fonts
            for (int i = 0; i < dataToken.Length; i++)
            {
                // Groups are searched in order, and the first group containing the name wins when
                // a name appears in more than one group.
                if (Array.IndexOf(dataToken[i], containerToken) != -1)
                {
                    // The first element of a group is returned as its canonical name.
                    pfmName = dataToken[i][0];
                    found = true;
                    break;
                }
            }

            // Every unknown name, including an empty result after substring removal when no group
            // lists an empty string, resolves to the default name decoded from 42341.
            if (!found)
            {
                pfmName = AssistantSerializer.CopyClient(42341);
            }

            // Never returns null for a non-null input; a null input throws at the Replace call
            // above.
            return pfmName;
        }

    }
}
