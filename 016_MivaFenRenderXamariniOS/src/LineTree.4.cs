/*
 * Looks up per-glyph data for one of fourteen single-byte font tables. A font name is first
 * reduced to a canonical key through the alias rows in currentAddress. The key then selects a
 * pair: a name-to-index dictionary plus arrays indexed by that index. ExitNode stores the
 * dictionary and a byte-array table on the instance, together with a one-record encoding array;
 * CloseActivator then goes from a byte code to a glyph name through propStoreLength and on to the
 * stored entry. The static ListProject uses the same dictionaries with width arrays to build a
 * 256-row width table. SavePath fills parentWrapper, the dictionary of the first and fallback key,
 * so it has to run before either lookup reaches that branch.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class LineTree : ControlEditor
    {
        /// <summary>
        /// Drops the first character of the name unconditionally before canonicalising, so the
        /// argument must be at least one character long: an empty string makes Substring throw, and
        /// null throws too. RebuildSymbol returns the first branch's key when no alias row holds
        /// the name, so unknown names land in the first branch. A canonical name that matches none
        /// of the fourteen keys leaves addressEnabled and nameMap as they were before the call.
        /// </summary>
        internal void ExitNode(string sessionCount)
        {
            sessionCount = RebuildSymbol(sessionCount.Substring(1));
            // Each branch replaces addressEnabled and nameMap together because CloseActivator
            // reads nameMap[addressEnabled[name]]; a dictionary paired with another font's array
            // would return entries for the wrong glyphs. ListProject pairs the same dictionaries
            // with width arrays, so the indices agree across both methods.
            if (sessionCount == ConfigStream.SplitClient(42341))
            {
                addressEnabled = parentWrapper;
                nameMap = idAvailable;
            }
            else if (sessionCount == ConfigStream.SplitClient(42360))
            {
                addressEnabled = userDataPosition;
                nameMap = firstVariable;
            }
            else if (sessionCount == ConfigStream.SplitClient(42389))
            {
                addressEnabled = windowEnabled;
                nameMap = nameCollection;
            }
            else if (sessionCount == ConfigStream.SplitClient(42432))
            {
                addressEnabled = parentUserData;
                nameMap = containerCount;
            }
            else if (sessionCount == ConfigStream.SplitClient(42467))
            {
                addressEnabled = address;
                nameMap = uriPosition;
            }
            else if (sessionCount == ConfigStream.SplitClient(42482))
            {
                addressEnabled = propStoreEnabled;
                nameMap = keywordsToken;
            }
            else if (sessionCount == ConfigStream.SplitClient(42507))
            {
                addressEnabled = syncObjectHandle;
                nameMap = keywordsHeader;
            }
            else if (sessionCount == ConfigStream.SplitClient(42546))
            {
                addressEnabled = versionList;
                nameMap = currentUrl;
            }
            else if (sessionCount == ConfigStream.SplitClient(42577))
            {
                addressEnabled = captionInstance;
                nameMap = handlerPosition;
            }
            else if (sessionCount == ConfigStream.SplitClient(42600))
            {
                addressEnabled = versionDisposed;
                nameMap = firstOptions;
            }
            else if (sessionCount == ConfigStream.SplitClient(42621))
            {
                addressEnabled = childOptions;
                nameMap = versionToken;
            }
            else if (sessionCount == ConfigStream.SplitClient(42654))
            {
                addressEnabled = manager;
                nameMap = activeContainer;
            }
            else if (sessionCount == ConfigStream.SplitClient(42102))
            {
                // Only the last two branches also set ExtractOutline to 4 and SelectReference to
                // their own key. The other twelve leave both fields at whatever they held before,
                // so a later call for one of those fonts does not reset them.
                addressEnabled = queryAvailable;
                nameMap = lastFont;
                ExtractOutline = 4;
                SelectReference = ConfigStream.SplitClient(42102);
            }
            else if (sessionCount == ConfigStream.SplitClient(42115))
            {
                addressEnabled = fontHeader;
                nameMap = queryLength;
                ExtractOutline = 4;
                SelectReference = ConfigStream.SplitClient(42115);
            }

            // These steps run whichever branch matched, or none: a unit bounding box from (0,0) to
            // (1,1), and a new one-element record array. Its single record is also kept in
            // reasonToken, so RemoveAssembly[0] and reasonToken refer to the same object.
            cancelLength = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            parentManager = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
            // The record carries platform 3, encoding 1 and the WinAnsi encoding value, cast from
            // the char-encoding enum to the font-encoding type the property takes.
            otfEncodingRecordTable.PlatformID = 3;
            otfEncodingRecordTable.EncodingID = 1;
            otfEncodingRecordTable.Encoding = (PdfFontEncoding)PdfCharEncoding.WinAnsiEncoding;
            parentManager[0] = otfEncodingRecordTable;
            reasonToken = otfEncodingRecordTable;
        }

        /// <summary>
        /// Remaps six Unicode code points to their single-byte positions and returns every other
        /// value unchanged. For example, 8216 becomes 145, 8221 becomes 148 and 8211 becomes 150 and 8212 becomes 151.
        /// Nothing here checks that the result fits in 0-255, so a code above 255 that is not one
        /// of these six is passed through as is.
        /// </summary>
        internal override int FormatCondition(int sessionCount)
        {
            switch (sessionCount)
            {
                case 8211:
                    sessionCount = 150;
                    break;

                case 8212:
                    sessionCount = 151;
                    break;

                case 8216:
                    sessionCount = 145;
                    break;

                case 8217:
                    sessionCount = 146;
                    break;

                case 8220:
                    sessionCount = 147;
                    break;

                case 8221:
                    sessionCount = 148;
                    break;
            }

            return sessionCount;
        }

        /// <summary>
        /// Builds a new DockingPaneStack over this instance on every call and returns whatever its
        /// SplitClient produces for the code and path; nothing is cached between calls.
        /// </summary>
        protected override GlyphDefinition ProcessContext(int sessionCount, double activePath, ExtensibleGraphicPath filterInitialized)
        {
            DockingPaneStack dockingPaneStack = new DockingPaneStack(this);
            return dockingPaneStack.SplitClient(sessionCount, filterInitialized);
        }

        /// <summary>
        /// Turns a byte code into an entry of the table chosen by ExitNode, so ExitNode must have
        /// run first. propStoreLength gives the glyph name at that code, addressEnabled turns the
        /// name into an index, and nameMap[index] is returned. For example, if propStoreLength[65]
        /// holds name N and addressEnabled[N] is 7, the result is nameMap[7].
        /// </summary>
        internal byte[] CloseActivator(int sessionCount)
        {
            byte[] result = null;
            // Codes of 256 or more return null without a lookup, matching a name array indexed by
            // single-byte codes; FormatCondition moves six larger values into this range. A
            // negative code passes this test and makes the array access throw.
            if (sessionCount < 256)
            {
                string glyphName = null;
                glyphName = propStoreLength[sessionCount];

                // A code with no glyph name, or a name missing from the dictionary, also returns
                // null, so callers must handle null for any unmapped code.
                if (glyphName != null)
                {
                    int index = 0;

                    // TryGetValue sets index to 0 when the name is absent, but nameMap is read
                    // only on success, so a miss never returns entry 0.
                    if (addressEnabled.TryGetValue(glyphName, out index))
                    {
                        result = nameMap[index];
                    }
                }
            }

            return result;
        }

        internal override int ChangeTreeNode(string sessionCount)
        {
            // sessionCount should return a representable code in [0,255] - if we found it,
            // we return that code. Otherwise, we return the default code 0.
            int iResult = 0;

            // Compares with ordinal string equality and stops at the first hit, so a name stored
            // at several codes gives the lowest code. A missing name and a name at code 0 both
            // give 0. A null argument matches the first null slot in propStoreLength.
            for (int i = 0; i < propStoreLength.Length; ++i)
            {
                if (propStoreLength[i] == sessionCount)
                {
                    iResult = i;
                    break;
                }
            }
            return iResult;
        }

        /// <summary>
        /// Builds a 768-entry array of (code, code, width) triples for codes 0 to 255. It takes
        /// names from activePath and widths from the table chosen by font name, which is
        /// canonicalised exactly as in ExitNode. Each branch uses the same dictionary that ExitNode
        /// stores in addressEnabled. activePath must hold at least 256 entries or the loop throws.
        /// </summary>
        internal static int[] ListProject(string sessionCount, string[] activePath)
        {
            // The defaults equal the first branch, so a canonical name that matches none of the
            // fourteen keys still gets the first font's widths rather than null.
            int[] bmpTable = containerCollection;
            int[] result = null;
            Dictionary<string, int> entryPinPoint = parentWrapper;

            // As in ExitNode, the first character is removed without checking what it is, unlike
            // SplitAddin, which removes it only when it equals SplitClient(1).
            sessionCount = RebuildSymbol(sessionCount.Substring(1));

            if (sessionCount == ConfigStream.SplitClient(42341))
            {
                bmpTable = containerCollection;
                entryPinPoint = parentWrapper;
            }
            else if (sessionCount == ConfigStream.SplitClient(42360))
            {
                bmpTable = categoryCollection;
                entryPinPoint = userDataPosition;
            }
            else if (sessionCount == ConfigStream.SplitClient(42389))
            {
                bmpTable = handlerInstance;
                entryPinPoint = windowEnabled;
            }
            else if (sessionCount == ConfigStream.SplitClient(42432))
            {
                bmpTable = captionID;
                entryPinPoint = parentUserData;
            }
            else if (sessionCount == ConfigStream.SplitClient(42467))
            {
                bmpTable = handlerEnabled;
                entryPinPoint = address;
            }
            else if (sessionCount == ConfigStream.SplitClient(42482))
            {
                bmpTable = outputPosition;
                entryPinPoint = propStoreEnabled;
            }
            else if (sessionCount == ConfigStream.SplitClient(42507))
            {
                bmpTable = rootVariable;
                entryPinPoint = syncObjectHandle;
            }
            else if (sessionCount == ConfigStream.SplitClient(42546))
            {
                bmpTable = previousQuery;
                entryPinPoint = versionList;
            }
            else if (sessionCount == ConfigStream.SplitClient(42577))
            {
                bmpTable = rootQuery;
                entryPinPoint = captionInstance;
            }
            else if (sessionCount == ConfigStream.SplitClient(42600))
            {
                bmpTable = windowInitialized;
                entryPinPoint = versionDisposed;
            }
            else if (sessionCount == ConfigStream.SplitClient(42621))
            {
                bmpTable = fontToken;
                entryPinPoint = childOptions;
            }
            else if (sessionCount == ConfigStream.SplitClient(42654))
            {
                bmpTable = timerMap;
                entryPinPoint = manager;
            }
            else if (sessionCount == ConfigStream.SplitClient(42102))
            {
                bmpTable = nextLock;
                entryPinPoint = queryAvailable;
            }
            else if (sessionCount == ConfigStream.SplitClient(42115))
            {
                bmpTable = cancelToken;
                entryPinPoint = fontHeader;
            }

            double pfValue = 0;

            // A null width table gives a null result; otherwise every code from 0 to 255 gets a
            // row, even when its width ends up 0.
            if (bmpTable != null)
            {
                result = new int[256 * 3];
                for (int i = 0; i < 256; ++i)
                {
                    // Resetting for each code makes a null name or a name absent from the
                    // dictionary give width 0 instead of the previous code's width.
                    pfValue = 0;

                    string glyphName = activePath[i];

                    if (glyphName != null)
                    {
                        int index = 0;

                        if (entryPinPoint.TryGetValue(glyphName, out index))
                        {
                            pfValue = bmpTable[index];
                        }
                    }

                    // For i = 65 the row fills result[195], result[196] and result[197]. The first
                    // two both hold 65 and the third holds the width looked up for activePath[65].
                    result[3 * i] = i; // replaceUnicode
                    result[3 * i + 1] = i; // char code in font
                    // The width comes from an int array and passes through a double, so the cast
                    // back returns the same table value.
                    result[3 * i + 2] = (int)pfValue; // width
                }
            }
            return result;
        }

        /// <summary>
        /// Reports whether a name appears anywhere in any alias row of currentAddress. The leading
        /// character is dropped only when the name starts with SplitClient(1), and a null name
        /// throws on StartsWith.
        /// </summary>
        internal static bool SplitAddin(string sessionCount)
        {
            if (sessionCount.StartsWith(ConfigStream.SplitClient(1)))
            {
                sessionCount = sessionCount.Substring(1);
            }
            // Every occurrence of this substring is removed before the search, the same cleanup
            // RebuildSymbol applies, so both methods agree on which names are known.
            sessionCount = sessionCount.Replace(ConfigStream.SplitClient(42679), "");

            for (int i = 0; i < currentAddress.Length; ++i)
            {
                // Array.IndexOf compares with Equals, so matching is exact and case-sensitive; a
                // hit at any position in a row counts.
                if (Array.IndexOf(currentAddress[i], sessionCount) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first element of the first alias row that contains the cleaned name, so
        /// every alias in a row maps to the same key. Rows are searched in order, so a name present
        /// in several rows takes the earliest row's key.
        /// </summary>
        internal static string RebuildSymbol(string sessionCount)
        {
            string result = sessionCount;
            sessionCount = sessionCount.Replace(ConfigStream.SplitClient(42679), "");

            bool found = false;

            // Callers compare the returned key with the fourteen branch keys, so a row's first
            // element has to be spelled exactly like one of them to select its tables.
            for (int i = 0; i < currentAddress.Length; ++i)
            {
                if (Array.IndexOf(currentAddress[i], sessionCount) != -1)
                {
                    result = currentAddress[i][0];
                    found = true;
                    break;
                }
            }

            // With no matching row, SplitClient(42341) is returned. That is the first branch key
            // in ExitNode and ListProject, so unknown names select the first font's tables. Both
            // paths overwrite result, so the input is never handed back as it came in.
            if (!found)
            {
                result = ConfigStream.SplitClient(42341);
            }            

            return result;
        }
        
        /// <summary>
        /// Returns the one-record array built by ExitNode. Each ExitNode call replaces the array,
        /// so a caller holding an earlier array keeps the earlier record.
        /// </summary>
        internal override OtfEncodingRecordTable[] RemoveAssembly
        {
            get
            {
                return parentManager;
            }
        }

        /// <summary>
        /// Builds parentWrapper, the name-to-index dictionary for the first and fallback key, with
        /// index values from 0 to 223. It assigns a new dictionary rather than clearing the old
        /// one, so an instance whose addressEnabled was taken from the old object keeps it. It must
        /// run before ExitNode or ListProject reach the first branch, since a null dictionary makes
        /// their lookups throw.
        /// </summary>
        static void SavePath()
        {
            parentWrapper = new Dictionary<string, int>();
            // Each index is a position in the arrays paired with this dictionary: idAvailable in
            // ExitNode and containerCollection in ListProject. Because the largest index is 223,
            // those arrays need at least 224 elements for every lookup to stay in range.
            parentWrapper[ConfigStream.SplitClient(30922)] = 0;
            parentWrapper[ConfigStream.SplitClient(30933)] = 1;
            parentWrapper[ConfigStream.SplitClient(30946)] = 2;
            parentWrapper[ConfigStream.SplitClient(30963)] = 3;
            parentWrapper[ConfigStream.SplitClient(30984)] = 4;
            parentWrapper[ConfigStream.SplitClient(30997)] = 5;
            parentWrapper[ConfigStream.SplitClient(31012)] = 6;
            parentWrapper[ConfigStream.SplitClient(31807)] = 7;
            parentWrapper[ConfigStream.SplitClient(31052)] = 8;
            parentWrapper[ConfigStream.SplitClient(31071)] = 9;
            parentWrapper[ConfigStream.SplitClient(31092)] = 10;
            parentWrapper[ConfigStream.SplitClient(31109)] = 11;
            parentWrapper[ConfigStream.SplitClient(31118)] = 12;
            parentWrapper[ConfigStream.SplitClient(31129)] = 13;
            parentWrapper[ConfigStream.SplitClient(31142)] = 14;
            parentWrapper[ConfigStream.SplitClient(31155)] = 15;
            parentWrapper[ConfigStream.SplitClient(31166)] = 16;
            parentWrapper[ConfigStream.SplitClient(31175)] = 17;
            parentWrapper[ConfigStream.SplitClient(31182)] = 18;
            parentWrapper[ConfigStream.SplitClient(31189)] = 19;
            parentWrapper[ConfigStream.SplitClient(31200)] = 20;
            parentWrapper[ConfigStream.SplitClient(31209)] = 21;
            parentWrapper[ConfigStream.SplitClient(31218)] = 22;
            parentWrapper[ConfigStream.SplitClient(31225)] = 23;
            parentWrapper[ConfigStream.SplitClient(31236)] = 24;
            parentWrapper[ConfigStream.SplitClient(31247)] = 25;
            parentWrapper[ConfigStream.SplitClient(31256)] = 26;
            parentWrapper[ConfigStream.SplitClient(31267)] = 27;
            parentWrapper[ConfigStream.SplitClient(31286)] = 28;
            parentWrapper[ConfigStream.SplitClient(31295)] = 29;
            parentWrapper[ConfigStream.SplitClient(31306)] = 30;
            parentWrapper[ConfigStream.SplitClient(31321)] = 31;
            parentWrapper[ConfigStream.SplitClient(31338)] = 32;
            parentWrapper[ConfigStream.SplitClient(31343)] = 33;
            parentWrapper[ConfigStream.SplitClient(31346)] = 34;
            parentWrapper[ConfigStream.SplitClient(31349)] = 35;
            parentWrapper[ConfigStream.SplitClient(31352)] = 36;
            parentWrapper[ConfigStream.SplitClient(31355)] = 37;
            parentWrapper[ConfigStream.SplitClient(31358)] = 38;
            parentWrapper[ConfigStream.SplitClient(31361)] = 39;
            // The small SplitClient arguments here and at index 54 only pick the key string; the
            // index still follows the running order.
            parentWrapper[ConfigStream.SplitClient(166)] = 40;
            parentWrapper[ConfigStream.SplitClient(31364)] = 41;
            parentWrapper[ConfigStream.SplitClient(31367)] = 42;
            parentWrapper[ConfigStream.SplitClient(31370)] = 43;
            parentWrapper[ConfigStream.SplitClient(31373)] = 44;
            parentWrapper[ConfigStream.SplitClient(31376)] = 45;
            parentWrapper[ConfigStream.SplitClient(31379)] = 46;
            parentWrapper[ConfigStream.SplitClient(31382)] = 47;
            parentWrapper[ConfigStream.SplitClient(31385)] = 48;
            parentWrapper[ConfigStream.SplitClient(31388)] = 49;
            parentWrapper[ConfigStream.SplitClient(31391)] = 50;
            parentWrapper[ConfigStream.SplitClient(31394)] = 51;
            parentWrapper[ConfigStream.SplitClient(31397)] = 52;
            parentWrapper[ConfigStream.SplitClient(31400)] = 53;
            parentWrapper[ConfigStream.SplitClient(163)] = 54;
            parentWrapper[ConfigStream.SplitClient(31403)] = 55;
            parentWrapper[ConfigStream.SplitClient(31406)] = 56;
            parentWrapper[ConfigStream.SplitClient(31409)] = 57;
            parentWrapper[ConfigStream.SplitClient(31412)] = 58;
            parentWrapper[ConfigStream.SplitClient(31415)] = 59;
            parentWrapper[ConfigStream.SplitClient(31438)] = 60;
            parentWrapper[ConfigStream.SplitClient(31457)] = 61;
            parentWrapper[ConfigStream.SplitClient(31482)] = 62;
            parentWrapper[ConfigStream.SplitClient(31505)] = 63;
            parentWrapper[ConfigStream.SplitClient(32229)] = 64;
            parentWrapper[ConfigStream.SplitClient(31545)] = 65;
            parentWrapper[ConfigStream.SplitClient(31548)] = 66;
            parentWrapper[ConfigStream.SplitClient(31551)] = 67;
            parentWrapper[ConfigStream.SplitClient(31554)] = 68;
            parentWrapper[ConfigStream.SplitClient(31557)] = 69;
            parentWrapper[ConfigStream.SplitClient(31560)] = 70;
            parentWrapper[ConfigStream.SplitClient(31563)] = 71;
            parentWrapper[ConfigStream.SplitClient(31566)] = 72;
            parentWrapper[ConfigStream.SplitClient(31569)] = 73;
            parentWrapper[ConfigStream.SplitClient(31572)] = 74;
            parentWrapper[ConfigStream.SplitClient(31575)] = 75;
            parentWrapper[ConfigStream.SplitClient(31578)] = 76;
            parentWrapper[ConfigStream.SplitClient(31581)] = 77;
            parentWrapper[ConfigStream.SplitClient(31584)] = 78;
            parentWrapper[ConfigStream.SplitClient(31587)] = 79;
            parentWrapper[ConfigStream.SplitClient(31590)] = 80;
            parentWrapper[ConfigStream.SplitClient(31593)] = 81;
            parentWrapper[ConfigStream.SplitClient(31596)] = 82;
            parentWrapper[ConfigStream.SplitClient(31599)] = 83;
            parentWrapper[ConfigStream.SplitClient(31602)] = 84;
            parentWrapper[ConfigStream.SplitClient(31605)] = 85;
            parentWrapper[ConfigStream.SplitClient(31608)] = 86;
            parentWrapper[ConfigStream.SplitClient(31611)] = 87;
            parentWrapper[ConfigStream.SplitClient(31614)] = 88;
            parentWrapper[ConfigStream.SplitClient(31617)] = 89;
            parentWrapper[ConfigStream.SplitClient(31620)] = 90;
            parentWrapper[ConfigStream.SplitClient(31623)] = 91;
            parentWrapper[ConfigStream.SplitClient(31642)] = 92;
            parentWrapper[ConfigStream.SplitClient(31649)] = 93;
            parentWrapper[ConfigStream.SplitClient(31670)] = 94;
            // The indexer overwrites a repeated key, so a key keeps its last index. This key is
            // set again for 97, 109, 111, 112, 117 and last for 125, so it maps to 125. The
            // indices 95, 97, 109, 111, 112 and 117 then have no key that reaches them.
            parentWrapper[ConfigStream.SplitClient(32041)] = 95;
            parentWrapper[ConfigStream.SplitClient(38015)] = 96;
            parentWrapper[ConfigStream.SplitClient(32041)] = 97;
            parentWrapper[ConfigStream.SplitClient(32054)] = 98;
            parentWrapper[ConfigStream.SplitClient(31762)] = 99;
            parentWrapper[ConfigStream.SplitClient(32083)] = 100;
            parentWrapper[ConfigStream.SplitClient(32164)] = 101;
            parentWrapper[ConfigStream.SplitClient(31961)] = 102;
            parentWrapper[ConfigStream.SplitClient(31974)] = 103;
            parentWrapper[ConfigStream.SplitClient(32251)] = 104;
            parentWrapper[ConfigStream.SplitClient(32181)] = 105;
            parentWrapper[ConfigStream.SplitClient(33275)] = 106;
            parentWrapper[ConfigStream.SplitClient(31882)] = 107;
            parentWrapper[ConfigStream.SplitClient(32483)] = 108;
            parentWrapper[ConfigStream.SplitClient(32041)] = 109;
            parentWrapper[ConfigStream.SplitClient(33388)] = 110;
            parentWrapper[ConfigStream.SplitClient(32041)] = 111;
            parentWrapper[ConfigStream.SplitClient(32041)] = 112;
            parentWrapper[ConfigStream.SplitClient(31526)] = 113;
            parentWrapper[ConfigStream.SplitClient(31031)] = 114;
            parentWrapper[ConfigStream.SplitClient(31830)] = 115;
            parentWrapper[ConfigStream.SplitClient(32108)] = 116;
            parentWrapper[ConfigStream.SplitClient(32041)] = 117;
            parentWrapper[ConfigStream.SplitClient(31948)] = 118;
            parentWrapper[ConfigStream.SplitClient(32416)] = 119;
            parentWrapper[ConfigStream.SplitClient(32272)] = 120;
            parentWrapper[ConfigStream.SplitClient(32636)] = 121;
            parentWrapper[ConfigStream.SplitClient(33740)] = 122;
            parentWrapper[ConfigStream.SplitClient(31909)] = 123;
            parentWrapper[ConfigStream.SplitClient(32561)] = 124;
            parentWrapper[ConfigStream.SplitClient(32041)] = 125;
            parentWrapper[ConfigStream.SplitClient(33853)] = 126;
            parentWrapper[ConfigStream.SplitClient(33369)] = 127;
            parentWrapper[ConfigStream.SplitClient(31691)] = 128;
            parentWrapper[ConfigStream.SplitClient(31712)] = 129;
            parentWrapper[ConfigStream.SplitClient(31721)] = 130;
            parentWrapper[ConfigStream.SplitClient(31790)] = 131;
            parentWrapper[ConfigStream.SplitClient(31755)] = 132;
            parentWrapper[ConfigStream.SplitClient(32741)] = 133;
            parentWrapper[ConfigStream.SplitClient(31775)] = 134;
            parentWrapper[ConfigStream.SplitClient(32326)] = 135;
            parentWrapper[ConfigStream.SplitClient(32917)] = 136;
            parentWrapper[ConfigStream.SplitClient(32434)] = 137;
            parentWrapper[ConfigStream.SplitClient(31855)] = 138;
            parentWrapper[ConfigStream.SplitClient(32610)] = 139;
            // This key was already given 13 near the top, so this assignment moves it to 140 and
            // leaves index 13 with no key in the dictionary.
            parentWrapper[ConfigStream.SplitClient(31129)] = 140;
            parentWrapper[ConfigStream.SplitClient(32834)] = 141;
            parentWrapper[ConfigStream.SplitClient(32283)] = 142;
            parentWrapper[ConfigStream.SplitClient(32760)] = 143;
            parentWrapper[ConfigStream.SplitClient(32677)] = 144;
            parentWrapper[ConfigStream.SplitClient(32811)] = 145;
            parentWrapper[ConfigStream.SplitClient(32890)] = 146;
            parentWrapper[ConfigStream.SplitClient(32240)] = 147;
            parentWrapper[ConfigStream.SplitClient(32631)] = 148;
            parentWrapper[ConfigStream.SplitClient(32022)] = 149;
            parentWrapper[ConfigStream.SplitClient(31993)] = 150;
            parentWrapper[ConfigStream.SplitClient(32352)] = 151;
            parentWrapper[ConfigStream.SplitClient(32587)] = 152;
            parentWrapper[ConfigStream.SplitClient(32488)] = 153;
            parentWrapper[ConfigStream.SplitClient(32135)] = 154;
            parentWrapper[ConfigStream.SplitClient(32707)] = 155;
            parentWrapper[ConfigStream.SplitClient(32662)] = 156;
            parentWrapper[ConfigStream.SplitClient(32784)] = 157;
            parentWrapper[ConfigStream.SplitClient(32204)] = 158;
            parentWrapper[ConfigStream.SplitClient(32991)] = 159;
            parentWrapper[ConfigStream.SplitClient(32936)] = 160;
            parentWrapper[ConfigStream.SplitClient(32949)] = 161;
            parentWrapper[ConfigStream.SplitClient(33015)] = 162;
            parentWrapper[ConfigStream.SplitClient(32972)] = 163;
            parentWrapper[ConfigStream.SplitClient(33004)] = 164;
            parentWrapper[ConfigStream.SplitClient(32429)] = 165;
            parentWrapper[ConfigStream.SplitClient(33028)] = 166;
            parentWrapper[ConfigStream.SplitClient(33100)] = 167;
            parentWrapper[ConfigStream.SplitClient(33045)] = 168;
            parentWrapper[ConfigStream.SplitClient(33058)] = 169;
            parentWrapper[ConfigStream.SplitClient(33081)] = 170;
            parentWrapper[ConfigStream.SplitClient(33168)] = 171;
            parentWrapper[ConfigStream.SplitClient(33113)] = 172;
            parentWrapper[ConfigStream.SplitClient(33126)] = 173;
            parentWrapper[ConfigStream.SplitClient(33149)] = 174;
            parentWrapper[ConfigStream.SplitClient(32655)] = 175;
            parentWrapper[ConfigStream.SplitClient(33181)] = 176;
            parentWrapper[ConfigStream.SplitClient(33249)] = 177;
            parentWrapper[ConfigStream.SplitClient(33194)] = 178;
            parentWrapper[ConfigStream.SplitClient(33207)] = 179;
            parentWrapper[ConfigStream.SplitClient(33262)] = 180;
            parentWrapper[ConfigStream.SplitClient(33230)] = 181;
            parentWrapper[ConfigStream.SplitClient(32873)] = 182;
            parentWrapper[ConfigStream.SplitClient(32470)] = 183;
            parentWrapper[ConfigStream.SplitClient(33343)] = 184;
            parentWrapper[ConfigStream.SplitClient(33288)] = 185;
            parentWrapper[ConfigStream.SplitClient(33301)] = 186;
            parentWrapper[ConfigStream.SplitClient(33324)] = 187;
            parentWrapper[ConfigStream.SplitClient(33356)] = 188;
            parentWrapper[ConfigStream.SplitClient(32696)] = 189;
            parentWrapper[ConfigStream.SplitClient(32566)] = 190;
            parentWrapper[ConfigStream.SplitClient(33456)] = 191;
            parentWrapper[ConfigStream.SplitClient(33401)] = 192;
            parentWrapper[ConfigStream.SplitClient(33414)] = 193;
            parentWrapper[ConfigStream.SplitClient(33480)] = 194;
            parentWrapper[ConfigStream.SplitClient(33437)] = 195;
            parentWrapper[ConfigStream.SplitClient(33469)] = 196;
            parentWrapper[ConfigStream.SplitClient(32513)] = 197;
            parentWrapper[ConfigStream.SplitClient(33493)] = 198;
            parentWrapper[ConfigStream.SplitClient(33565)] = 199;
            parentWrapper[ConfigStream.SplitClient(33510)] = 200;
            parentWrapper[ConfigStream.SplitClient(33523)] = 201;
            parentWrapper[ConfigStream.SplitClient(33546)] = 202;
            parentWrapper[ConfigStream.SplitClient(33633)] = 203;
            parentWrapper[ConfigStream.SplitClient(33578)] = 204;
            parentWrapper[ConfigStream.SplitClient(33591)] = 205;
            parentWrapper[ConfigStream.SplitClient(33614)] = 206;
            parentWrapper[ConfigStream.SplitClient(32866)] = 207;
            parentWrapper[ConfigStream.SplitClient(33646)] = 208;
            parentWrapper[ConfigStream.SplitClient(33714)] = 209;
            parentWrapper[ConfigStream.SplitClient(33659)] = 210;
            parentWrapper[ConfigStream.SplitClient(33672)] = 211;
            parentWrapper[ConfigStream.SplitClient(33727)] = 212;
            parentWrapper[ConfigStream.SplitClient(33695)] = 213;
            parentWrapper[ConfigStream.SplitClient(32728)] = 214;
            parentWrapper[ConfigStream.SplitClient(32548)] = 215;
            parentWrapper[ConfigStream.SplitClient(33808)] = 216;
            parentWrapper[ConfigStream.SplitClient(33753)] = 217;
            parentWrapper[ConfigStream.SplitClient(33766)] = 218;
            parentWrapper[ConfigStream.SplitClient(33789)] = 219;
            parentWrapper[ConfigStream.SplitClient(33821)] = 220;
            parentWrapper[ConfigStream.SplitClient(32773)] = 221;
            parentWrapper[ConfigStream.SplitClient(33834)] = 222;
            // Index 223 is the last one assigned. Entries past it in the paired arrays are never
            // reached through this dictionary, and a name missing here gives width 0 in
            // ListProject and null in CloseActivator.
            parentWrapper[ConfigStream.SplitClient(32855)] = 223;
        }
    }   
}
