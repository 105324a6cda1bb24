/*
 * Selects per-name lookup tables and turns integer codes below 256 into glyph data or widths for
 * this part of XmlFileService. ProcessFile reduces a name to the leading element of the firstData
 * group that contains it. DeletePackage and ClonePage then branch on that leader to pick a
 * dictionary that maps a glyph name to an index, paired with either a byte-array table or a width
 * table. DeletePackage stores its pair in firstKeywords and timerToken, which DisableBookmark
 * reads later, so DeletePackage has to run first. SplitImage builds filterMap, the dictionary used
 * by the first and default branch. CheckPane and AllocateLine convert between code values and
 * names.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class XmlFileService : MenuScope
    {
        /// <summary>
        /// Chooses the tables the instance uses from a name whose first character is dropped before
        /// normalization. ProcessFile returns the CheckConnection(42341) string for any name it
        /// can't find in firstData, so an unknown name takes the first branch and gets filterMap
        /// and nextCategory. A leader that matches no branch leaves firstKeywords and timerToken as
        /// they were. Every path ends by resetting rootId and the encoding record.
        /// </summary>
        internal void DeletePackage(string uriCollection)
        {
            // Substring(1) drops the first character. A one-character name becomes "" and an empty
            // name throws ArgumentOutOfRangeException before any table is chosen.
            uriCollection = ProcessFile(uriCollection.Substring(1));
            // String == compares by ordinal value, so the leader must equal the CheckConnection
            // string exactly, including case.
            if (uriCollection == PackageProvider.CheckConnection(42341))
            {
                // Each branch pairs a name-to-index dictionary with an array indexed by that
                // dictionary's values. DisableBookmark reads timerToken at the index found in
                // firstKeywords, so both must come from the same branch. ClonePage uses the same
                // dictionaries for each name.
                firstKeywords = filterMap;
                timerToken = nextCategory;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42360))
            {
                firstKeywords = optionsID;
                timerToken = activeVersion;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42389))
            {
                firstKeywords = fontList;
                timerToken = urlInstance;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42432))
            {
                firstKeywords = reasonHeader;
                timerToken = propStoreInstance;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42467))
            {
                firstKeywords = nameDisposed;
                timerToken = rootPath;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42482))
            {
                firstKeywords = valuesCollection;
                timerToken = managerMap;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42507))
            {
                firstKeywords = filterLength;
                timerToken = previousFont;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42546))
            {
                firstKeywords = handlerID;
                timerToken = rootVariable;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42577))
            {
                firstKeywords = syncObjectDisposed;
                timerToken = propStoreList;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42600))
            {
                firstKeywords = rootColor;
                timerToken = logHandle;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42621))
            {
                firstKeywords = logCollection;
                timerToken = pathEnabled;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42654))
            {
                firstKeywords = lastName;
                timerToken = nameEnabled;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42102))
            {
                firstKeywords = urlHeader;
                timerToken = childUri;
                // Only this branch and the next set ConnectDirectory to 4 and LoadBookmark to the
                // matched string. For every other name both keep whatever value they already held.
                ConnectDirectory = 4;
                LoadBookmark = PackageProvider.CheckConnection(42102);
            }
            else if (uriCollection == PackageProvider.CheckConnection(42115))
            {
                firstKeywords = firstCaption;
                timerToken = queryDisposed;
                ConnectDirectory = 4;
                LoadBookmark = PackageProvider.CheckConnection(42115);
            }
            // Runs whichever branch matched. It resets rootId to the unit box from (0,0) to (1,1)
            // and replaces versionCache with a new one-record array.
            rootId = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            versionCache = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encodingRecord = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            // In an OpenType cmap encoding record, platform 3 with encoding 1 is the Windows
            // platform with Unicode BMP encoding.
            encodingRecord.PlatformID = (ushort)3;
            encodingRecord.EncodingID = (ushort)1;
            encodingRecord.Encoding = (MivaFen.Core.Encodings.PdfFontEncoding)2;
            versionCache[0] = encodingRecord;
            // dataCache and versionCache[0] are both assigned from the same encodingRecord local.
            dataCache = encodingRecord;
        }
        /// <summary>
        /// Maps typographic punctuation to the single-byte codes the font uses. 8216 and 8217 are
        /// the single quotes and become 145 and 146. 8220 and 8221 are the double quotes and become
        /// 147 and 148. 8211 and 8212 are the en and em dashes and become 150 and 151. Any other
        /// value is returned unchanged.
        /// </summary>
        internal override int CheckPane(int uriCollection)
        {
            // The cases 8218 and 8219 are listed but leave the value as it is, the same as the
            // default. For example, 8217 returns 146 and 65 returns 65.
            switch (uriCollection)
            {
                case 8216:
                    uriCollection = 145;
                    break;
                case 8217:
                    uriCollection = 146;
                    break;
                case 8220:
                    uriCollection = 147;
                    break;
                case 8221:
                    uriCollection = 148;
                    break;
                case 8211:
                    uriCollection = 150;
                    break;
                case 8212:
                    uriCollection = 151;
                    break;
                case 8218:
                    break;
                case 8219:
                    break;
            }
            return uriCollection;
        }
        /// <summary>
        /// Builds a new EditorInvoker around this instance on every call. It returns the glyph
        /// definition that the invoker's CheckConnection produces for the code and the path.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition DisableSolution(int uriCollection, double containerCache, MivaFen.Rendering.Core.ExtensibleGraphicPath filterInitialized)
        {
            EditorInvoker invoker = new EditorInvoker(this);
            return invoker.CheckConnection(uriCollection, filterInitialized);
        }
        /// <summary>
        /// Turns a code into a byte array from timerToken in two lookups. namePosition gives the
        /// name stored at that code, and firstKeywords maps that name to an index into timerToken.
        /// It uses whichever pair DeletePackage chose last. Example: if namePosition[65] holds a
        /// name that firstKeywords maps to 33, the result is timerToken[33].
        /// </summary>
        internal byte[] DisableBookmark(int uriCollection)
        {
            // Stays null when the code is 256 or more, when namePosition has no name at that code,
            // or when firstKeywords doesn't hold the name.
            byte[] glyphData = null;
            if (uriCollection < 256)
            {
                string glyphName = null;
                glyphName = namePosition[uriCollection];
                if (glyphName != null)
                {
                    int index = 0;
                    if (firstKeywords.TryGetValue(glyphName, out index))
                    {
                        glyphData = timerToken[index];
                    }
                }
            }
            return glyphData;
        }
        /// <summary>
        /// Reverses the namePosition lookup with a linear scan and returns the first index whose
        /// entry equals the name. A name that isn't found also returns 0, the same result as a
        /// match at index 0, so the result alone doesn't tell the two apart. A null argument
        /// matches the first null entry.
        /// </summary>
        internal override int AllocateLine(string uriCollection)
        {
            int code = 0;
            for (int i = 0; i < namePosition.Length; i++)
            {
                if (namePosition[i] == uriCollection)
                {
                    code = i;
                    break;
                }
            }
            return code;
        }
        /// <summary>
        /// Static counterpart of DeletePackage. It picks a width array instead of glyph data and
        /// builds a table for codes 0 to 255 from the glyph names in containerCache. Each branch
        /// pairs the dictionary DeletePackage would choose for the same name with a width array. It
        /// returns null when the chosen width array is null.
        /// </summary>
        internal static int[] ClonePage(string uriCollection, string[] containerCache)
        {
            // These defaults are the same pair as the 42341 branch, so a leader that matches no
            // branch still uses managerAvailable and filterMap.
            int[] widths = managerAvailable;
            int[] result = null;
            Dictionary<string, int> indexMap = filterMap;
            // Drops the first character and normalizes in the same way as DeletePackage. An empty
            // name throws before any branch runs.
            uriCollection = ProcessFile(uriCollection.Substring(1));
            if (uriCollection == PackageProvider.CheckConnection(42341))
            {
                widths = managerAvailable;
                indexMap = filterMap;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42360))
            {
                widths = activeContainer;
                indexMap = optionsID;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42389))
            {
                widths = rootAddress;
                indexMap = fontList;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42432))
            {
                widths = uriToken;
                indexMap = reasonHeader;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42467))
            {
                widths = generatorPosition;
                indexMap = nameDisposed;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42482))
            {
                widths = generatorDisposed;
                indexMap = valuesCollection;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42507))
            {
                widths = nodeEnabled;
                indexMap = filterLength;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42546))
            {
                widths = childCategory;
                indexMap = handlerID;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42577))
            {
                widths = cancelCollection;
                indexMap = syncObjectDisposed;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42600))
            {
                widths = messageCollection;
                indexMap = rootColor;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42621))
            {
                widths = firstUri;
                indexMap = logCollection;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42654))
            {
                widths = handlerEnabled;
                indexMap = lastName;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42102))
            {
                widths = urlCount;
                indexMap = urlHeader;
            }
            else if (uriCollection == PackageProvider.CheckConnection(42115))
            {
                widths = generator;
                indexMap = firstCaption;
            }
            double width = 0d;
            if (widths != null)
            {
                // Three ints per code for 256 codes: code, code, width. Example: code 65 writes 65
                // to result[195] and result[196] and its width to result[197]. containerCache
                // needs at least 256 entries, or the loop throws IndexOutOfRangeException.
                result = new int[768];
                for (int code = 0; code < 256; code++)
                {
                    // Reset for each code, so a null name, or one missing from indexMap, records
                    // width 0 and not the previous code's width.
                    width = 0d;
                    string glyphName = containerCache[code];
                    if (glyphName != null)
                    {
                        int index = 0;
                        if (indexMap.TryGetValue(glyphName, out index))
                        {
                            width = widths[index];
                        }
                    }
                    result[3 * code] = code;
                    result[3 * code + 1] = code;
                    // The width was read from an int array, so casting it back from double returns
                    // the same value.
                    result[3 * code + 2] = (int)width;
                }
            }
            return result;
        }
        /// <summary>
        /// Reports whether a name, after two clean-up steps, appears anywhere in firstData. If the
        /// name starts with the CheckConnection(1) string, Substring(1) removes one leading
        /// character. Every occurrence of the CheckConnection(42679) string is then removed. Unlike
        /// ProcessFile it only answers yes or no and has no fallback. A null name throws at
        /// StartsWith.
        /// </summary>
        internal static bool UpdateCommand(string uriCollection)
        {
            if (uriCollection.StartsWith(PackageProvider.CheckConnection(1)))
            {
                uriCollection = uriCollection.Substring(1);
            }
            uriCollection = uriCollection.Replace(PackageProvider.CheckConnection(42679), "");
            for (int i = 0; i < firstData.Length; i++)
            {
                // Array.IndexOf uses default string equality, so a match is exact and
                // case-sensitive. Any element of a group counts, not just its first.
                if (Array.IndexOf<string>(firstData[i], uriCollection) != -1)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Normalizes a name to the first element of the first firstData group that contains it,
        /// after removing every occurrence of the CheckConnection(42679) string. Example: if a
        /// group holds {A, B, C}, an input of B or C returns A, and A returns itself. Groups are
        /// searched in order, so a name in two groups takes the earlier group's leader. It doesn't
        /// drop a leading character; its callers do that first.
        /// </summary>
        internal static string ProcessFile(string uriCollection)
        {
            // Starts as the original input, but both outcomes overwrite it: with the group leader
            // when the name is found, otherwise with the fallback below.
            string fontName = uriCollection;
            uriCollection = uriCollection.Replace(PackageProvider.CheckConnection(42679), "");
            bool found = false;
            for (int i = 0; i < firstData.Length; i++)
            {
                if (Array.IndexOf<string>(firstData[i], uriCollection) != -1)
                {
                    fontName = firstData[i][0];
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                // A name that isn't found gives the CheckConnection(42341) string, not the input
                // itself. That is why DeletePackage and ClonePage take their first branch for
                // unknown names.
                fontName = PackageProvider.CheckConnection(42341);
            }
            return fontName;
        }
        /// <summary>
        /// Creates a new filterMap and fills it with 224 assignments that map CheckConnection
        /// strings to indices 0 through 223. In ClonePage these indices select entries of
        /// managerAvailable; in DeletePackage they pair with nextCategory for DisableBookmark. Each
        /// call replaces the earlier dictionary instead of adding to it, so any table selected
        /// afterwards sees only these entries.
        /// </summary>
        private static void SplitImage()
        {
            filterMap = new Dictionary<string, int>();
            // Keys are strings from CheckConnection and values are consecutive indices in the
            // order written. A width or data array paired with filterMap must therefore have an
            // entry at every index that a surviving key maps to.
            filterMap[PackageProvider.CheckConnection(30922)] = 0;
            filterMap[PackageProvider.CheckConnection(30933)] = 1;
            filterMap[PackageProvider.CheckConnection(30946)] = 2;
            filterMap[PackageProvider.CheckConnection(30963)] = 3;
            filterMap[PackageProvider.CheckConnection(30984)] = 4;
            filterMap[PackageProvider.CheckConnection(30997)] = 5;
            filterMap[PackageProvider.CheckConnection(31012)] = 6;
            filterMap[PackageProvider.CheckConnection(31807)] = 7;
            filterMap[PackageProvider.CheckConnection(31052)] = 8;
            filterMap[PackageProvider.CheckConnection(31071)] = 9;
            filterMap[PackageProvider.CheckConnection(31092)] = 10;
            filterMap[PackageProvider.CheckConnection(31109)] = 11;
            filterMap[PackageProvider.CheckConnection(31118)] = 12;
            filterMap[PackageProvider.CheckConnection(31129)] = 13;
            filterMap[PackageProvider.CheckConnection(31142)] = 14;
            filterMap[PackageProvider.CheckConnection(31155)] = 15;
            filterMap[PackageProvider.CheckConnection(31166)] = 16;
            filterMap[PackageProvider.CheckConnection(31175)] = 17;
            filterMap[PackageProvider.CheckConnection(31182)] = 18;
            filterMap[PackageProvider.CheckConnection(31189)] = 19;
            filterMap[PackageProvider.CheckConnection(31200)] = 20;
            filterMap[PackageProvider.CheckConnection(31209)] = 21;
            filterMap[PackageProvider.CheckConnection(31218)] = 22;
            filterMap[PackageProvider.CheckConnection(31225)] = 23;
            filterMap[PackageProvider.CheckConnection(31236)] = 24;
            filterMap[PackageProvider.CheckConnection(31247)] = 25;
            filterMap[PackageProvider.CheckConnection(31256)] = 26;
            filterMap[PackageProvider.CheckConnection(31267)] = 27;
            filterMap[PackageProvider.CheckConnection(31286)] = 28;
            filterMap[PackageProvider.CheckConnection(31295)] = 29;
            filterMap[PackageProvider.CheckConnection(31306)] = 30;
            filterMap[PackageProvider.CheckConnection(31321)] = 31;
            filterMap[PackageProvider.CheckConnection(31338)] = 32;
            filterMap[PackageProvider.CheckConnection(31343)] = 33;
            filterMap[PackageProvider.CheckConnection(31346)] = 34;
            filterMap[PackageProvider.CheckConnection(31349)] = 35;
            filterMap[PackageProvider.CheckConnection(31352)] = 36;
            filterMap[PackageProvider.CheckConnection(31355)] = 37;
            filterMap[PackageProvider.CheckConnection(31358)] = 38;
            filterMap[PackageProvider.CheckConnection(31361)] = 39;
            filterMap[PackageProvider.CheckConnection(166)] = 40;
            filterMap[PackageProvider.CheckConnection(31364)] = 41;
            filterMap[PackageProvider.CheckConnection(31367)] = 42;
            filterMap[PackageProvider.CheckConnection(31370)] = 43;
            filterMap[PackageProvider.CheckConnection(31373)] = 44;
            filterMap[PackageProvider.CheckConnection(31376)] = 45;
            filterMap[PackageProvider.CheckConnection(31379)] = 46;
            filterMap[PackageProvider.CheckConnection(31382)] = 47;
            filterMap[PackageProvider.CheckConnection(31385)] = 48;
            filterMap[PackageProvider.CheckConnection(31388)] = 49;
            filterMap[PackageProvider.CheckConnection(31391)] = 50;
            filterMap[PackageProvider.CheckConnection(31394)] = 51;
            filterMap[PackageProvider.CheckConnection(31397)] = 52;
            filterMap[PackageProvider.CheckConnection(31400)] = 53;
            filterMap[PackageProvider.CheckConnection(163)] = 54;
            filterMap[PackageProvider.CheckConnection(31403)] = 55;
            filterMap[PackageProvider.CheckConnection(31406)] = 56;
            filterMap[PackageProvider.CheckConnection(31409)] = 57;
            filterMap[PackageProvider.CheckConnection(31412)] = 58;
            filterMap[PackageProvider.CheckConnection(31415)] = 59;
            filterMap[PackageProvider.CheckConnection(31438)] = 60;
            filterMap[PackageProvider.CheckConnection(31457)] = 61;
            filterMap[PackageProvider.CheckConnection(31482)] = 62;
            filterMap[PackageProvider.CheckConnection(31505)] = 63;
            filterMap[PackageProvider.CheckConnection(32229)] = 64;
            filterMap[PackageProvider.CheckConnection(31545)] = 65;
            filterMap[PackageProvider.CheckConnection(31548)] = 66;
            filterMap[PackageProvider.CheckConnection(31551)] = 67;
            filterMap[PackageProvider.CheckConnection(31554)] = 68;
            filterMap[PackageProvider.CheckConnection(31557)] = 69;
            filterMap[PackageProvider.CheckConnection(31560)] = 70;
            filterMap[PackageProvider.CheckConnection(31563)] = 71;
            filterMap[PackageProvider.CheckConnection(31566)] = 72;
            filterMap[PackageProvider.CheckConnection(31569)] = 73;
            filterMap[PackageProvider.CheckConnection(31572)] = 74;
            filterMap[PackageProvider.CheckConnection(31575)] = 75;
            filterMap[PackageProvider.CheckConnection(31578)] = 76;
            filterMap[PackageProvider.CheckConnection(31581)] = 77;
            filterMap[PackageProvider.CheckConnection(31584)] = 78;
            filterMap[PackageProvider.CheckConnection(31587)] = 79;
            filterMap[PackageProvider.CheckConnection(31590)] = 80;
            filterMap[PackageProvider.CheckConnection(31593)] = 81;
            filterMap[PackageProvider.CheckConnection(31596)] = 82;
            filterMap[PackageProvider.CheckConnection(31599)] = 83;
            filterMap[PackageProvider.CheckConnection(31602)] = 84;
            filterMap[PackageProvider.CheckConnection(31605)] = 85;
            filterMap[PackageProvider.CheckConnection(31608)] = 86;
            filterMap[PackageProvider.CheckConnection(31611)] = 87;
            filterMap[PackageProvider.CheckConnection(31614)] = 88;
            filterMap[PackageProvider.CheckConnection(31617)] = 89;
            filterMap[PackageProvider.CheckConnection(31620)] = 90;
            filterMap[PackageProvider.CheckConnection(31623)] = 91;
            filterMap[PackageProvider.CheckConnection(31642)] = 92;
            filterMap[PackageProvider.CheckConnection(31649)] = 93;
            filterMap[PackageProvider.CheckConnection(31670)] = 94;
            // The indexer replaces an existing key instead of throwing. If CheckConnection returns
            // the same string for the same argument, the 32041 key written here at 95, and again
            // at 97, 109, 111, 112 and 117, ends at 125, the last index assigned to it. Indices
            // whose key is later reassigned have no key left pointing to them.
            filterMap[PackageProvider.CheckConnection(32041)] = 95;
            filterMap[PackageProvider.CheckConnection(38015)] = 96;
            filterMap[PackageProvider.CheckConnection(32041)] = 97;
            filterMap[PackageProvider.CheckConnection(32054)] = 98;
            filterMap[PackageProvider.CheckConnection(31762)] = 99;
            filterMap[PackageProvider.CheckConnection(32083)] = 100;
            filterMap[PackageProvider.CheckConnection(32164)] = 101;
            filterMap[PackageProvider.CheckConnection(31961)] = 102;
            filterMap[PackageProvider.CheckConnection(31974)] = 103;
            filterMap[PackageProvider.CheckConnection(32251)] = 104;
            filterMap[PackageProvider.CheckConnection(32181)] = 105;
            filterMap[PackageProvider.CheckConnection(33275)] = 106;
            filterMap[PackageProvider.CheckConnection(31882)] = 107;
            filterMap[PackageProvider.CheckConnection(32483)] = 108;
            filterMap[PackageProvider.CheckConnection(32041)] = 109;
            filterMap[PackageProvider.CheckConnection(33388)] = 110;
            filterMap[PackageProvider.CheckConnection(32041)] = 111;
            filterMap[PackageProvider.CheckConnection(32041)] = 112;
            filterMap[PackageProvider.CheckConnection(31526)] = 113;
            filterMap[PackageProvider.CheckConnection(31031)] = 114;
            filterMap[PackageProvider.CheckConnection(31830)] = 115;
            filterMap[PackageProvider.CheckConnection(32108)] = 116;
            filterMap[PackageProvider.CheckConnection(32041)] = 117;
            filterMap[PackageProvider.CheckConnection(31948)] = 118;
            filterMap[PackageProvider.CheckConnection(32416)] = 119;
            filterMap[PackageProvider.CheckConnection(32272)] = 120;
            filterMap[PackageProvider.CheckConnection(32636)] = 121;
            filterMap[PackageProvider.CheckConnection(33740)] = 122;
            filterMap[PackageProvider.CheckConnection(31909)] = 123;
            filterMap[PackageProvider.CheckConnection(32561)] = 124;
            filterMap[PackageProvider.CheckConnection(32041)] = 125;
            filterMap[PackageProvider.CheckConnection(33853)] = 126;
            filterMap[PackageProvider.CheckConnection(33369)] = 127;
            filterMap[PackageProvider.CheckConnection(31691)] = 128;
            filterMap[PackageProvider.CheckConnection(31712)] = 129;
            filterMap[PackageProvider.CheckConnection(31721)] = 130;
            filterMap[PackageProvider.CheckConnection(31790)] = 131;
            filterMap[PackageProvider.CheckConnection(31755)] = 132;
            filterMap[PackageProvider.CheckConnection(32741)] = 133;
            filterMap[PackageProvider.CheckConnection(31775)] = 134;
            filterMap[PackageProvider.CheckConnection(32326)] = 135;
            filterMap[PackageProvider.CheckConnection(32917)] = 136;
            filterMap[PackageProvider.CheckConnection(32434)] = 137;
            filterMap[PackageProvider.CheckConnection(31855)] = 138;
            filterMap[PackageProvider.CheckConnection(32610)] = 139;
            // The argument 31129 was used earlier for index 13. Under the same last-write rule its
            // key now maps to 140 and no key maps to 13.
            filterMap[PackageProvider.CheckConnection(31129)] = 140;
            filterMap[PackageProvider.CheckConnection(32834)] = 141;
            filterMap[PackageProvider.CheckConnection(32283)] = 142;
            filterMap[PackageProvider.CheckConnection(32760)] = 143;
            filterMap[PackageProvider.CheckConnection(32677)] = 144;
            filterMap[PackageProvider.CheckConnection(32811)] = 145;
            filterMap[PackageProvider.CheckConnection(32890)] = 146;
            filterMap[PackageProvider.CheckConnection(32240)] = 147;
            filterMap[PackageProvider.CheckConnection(32631)] = 148;
            filterMap[PackageProvider.CheckConnection(32022)] = 149;
            filterMap[PackageProvider.CheckConnection(31993)] = 150;
            filterMap[PackageProvider.CheckConnection(32352)] = 151;
            filterMap[PackageProvider.CheckConnection(32587)] = 152;
            filterMap[PackageProvider.CheckConnection(32488)] = 153;
            filterMap[PackageProvider.CheckConnection(32135)] = 154;
            filterMap[PackageProvider.CheckConnection(32707)] = 155;
            filterMap[PackageProvider.CheckConnection(32662)] = 156;
            filterMap[PackageProvider.CheckConnection(32784)] = 157;
            filterMap[PackageProvider.CheckConnection(32204)] = 158;
            filterMap[PackageProvider.CheckConnection(32991)] = 159;
            filterMap[PackageProvider.CheckConnection(32936)] = 160;
            filterMap[PackageProvider.CheckConnection(32949)] = 161;
            filterMap[PackageProvider.CheckConnection(33015)] = 162;
            filterMap[PackageProvider.CheckConnection(32972)] = 163;
            filterMap[PackageProvider.CheckConnection(33004)] = 164;
            filterMap[PackageProvider.CheckConnection(32429)] = 165;
            filterMap[PackageProvider.CheckConnection(33028)] = 166;
            filterMap[PackageProvider.CheckConnection(33100)] = 167;
            filterMap[PackageProvider.CheckConnection(33045)] = 168;
            filterMap[PackageProvider.CheckConnection(33058)] = 169;
            filterMap[PackageProvider.CheckConnection(33081)] = 170;
            filterMap[PackageProvider.CheckConnection(33168)] = 171;
            filterMap[PackageProvider.CheckConnection(33113)] = 172;
            filterMap[PackageProvider.CheckConnection(33126)] = 173;
            filterMap[PackageProvider.CheckConnection(33149)] = 174;
            filterMap[PackageProvider.CheckConnection(32655)] = 175;
            filterMap[PackageProvider.CheckConnection(33181)] = 176;
            filterMap[PackageProvider.CheckConnection(33249)] = 177;
            filterMap[PackageProvider.CheckConnection(33194)] = 178;
            filterMap[PackageProvider.CheckConnection(33207)] = 179;
            filterMap[PackageProvider.CheckConnection(33262)] = 180;
            filterMap[PackageProvider.CheckConnection(33230)] = 181;
            filterMap[PackageProvider.CheckConnection(32873)] = 182;
            filterMap[PackageProvider.CheckConnection(32470)] = 183;
            filterMap[PackageProvider.CheckConnection(33343)] = 184;
            filterMap[PackageProvider.CheckConnection(33288)] = 185;
            filterMap[PackageProvider.CheckConnection(33301)] = 186;
            filterMap[PackageProvider.CheckConnection(33324)] = 187;
            filterMap[PackageProvider.CheckConnection(33356)] = 188;
            filterMap[PackageProvider.CheckConnection(32696)] = 189;
            filterMap[PackageProvider.CheckConnection(32566)] = 190;
            filterMap[PackageProvider.CheckConnection(33456)] = 191;
            filterMap[PackageProvider.CheckConnection(33401)] = 192;
            filterMap[PackageProvider.CheckConnection(33414)] = 193;
            filterMap[PackageProvider.CheckConnection(33480)] = 194;
            filterMap[PackageProvider.CheckConnection(33437)] = 195;
            filterMap[PackageProvider.CheckConnection(33469)] = 196;
            filterMap[PackageProvider.CheckConnection(32513)] = 197;
            filterMap[PackageProvider.CheckConnection(33493)] = 198;
            filterMap[PackageProvider.CheckConnection(33565)] = 199;
            filterMap[PackageProvider.CheckConnection(33510)] = 200;
            filterMap[PackageProvider.CheckConnection(33523)] = 201;
            filterMap[PackageProvider.CheckConnection(33546)] = 202;
            filterMap[PackageProvider.CheckConnection(33633)] = 203;
            filterMap[PackageProvider.CheckConnection(33578)] = 204;
            filterMap[PackageProvider.CheckConnection(33591)] = 205;
            filterMap[PackageProvider.CheckConnection(33614)] = 206;
            filterMap[PackageProvider.CheckConnection(32866)] = 207;
            filterMap[PackageProvider.CheckConnection(33646)] = 208;
            filterMap[PackageProvider.CheckConnection(33714)] = 209;
            filterMap[PackageProvider.CheckConnection(33659)] = 210;
            filterMap[PackageProvider.CheckConnection(33672)] = 211;
            filterMap[PackageProvider.CheckConnection(33727)] = 212;
            filterMap[PackageProvider.CheckConnection(33695)] = 213;
            filterMap[PackageProvider.CheckConnection(32728)] = 214;
            filterMap[PackageProvider.CheckConnection(32548)] = 215;
            filterMap[PackageProvider.CheckConnection(33808)] = 216;
            filterMap[PackageProvider.CheckConnection(33753)] = 217;
            filterMap[PackageProvider.CheckConnection(33766)] = 218;
            filterMap[PackageProvider.CheckConnection(33789)] = 219;
            filterMap[PackageProvider.CheckConnection(33821)] = 220;
            filterMap[PackageProvider.CheckConnection(32773)] = 221;
            filterMap[PackageProvider.CheckConnection(33834)] = 222;
            // Index 223 is the highest assigned, so lookups through filterMap never yield an index
            // above 223.
            filterMap[PackageProvider.CheckConnection(32855)] = 223;
        }
    }
}
