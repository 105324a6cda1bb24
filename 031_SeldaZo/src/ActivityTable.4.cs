/*
 * Picks one of several paired lookup tables by a normalized name and uses that pair to answer
 * per-code queries. A name loses its first character and is normalized by ToggleMethod against the
 * rows of variablePosition. FindLine then stores the matching name-to-index dictionary and its
 * parallel array in instance fields, which PrintPane reads by going from a code below 256 through
 * childPropStore to a name, then to an index, then to a byte array. ProcessFile makes the same
 * choice statically against width arrays and returns a flat table of code, code and width triples.
 * SavePage fills urlHeader, the dictionary used by the first branch and the fallback of both
 * selections, so it has to run before they do.
 */
using System;
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ActivityTable:RegistryHelper
    {
        /// <summary>
        /// Chooses the dictionary and array pair that later PrintPane calls read, based on the
        /// argument after its first character is dropped. The argument needs at least one
        /// character, because Substring(1) throws ArgumentOutOfRangeException on an empty string.
        /// Apart from the pair, every call also resets rootCategory and the encoding record,
        /// whichever branch is taken.
        /// </summary>
        internal void FindLine(string rootUserData)
        {
            // ToggleMethod maps any spelling listed in a variablePosition row to that row's first
            // entry. A name it cannot find becomes the value tested in the first branch, so an
            // unknown name selects urlHeader with lastManager.
            rootUserData = ToggleMethod(rootUserData.Substring(1));
            // rootCaption gives name-to-index lookups and cancelDisposed gives the byte arrays at
            // those indices, so each branch must keep a dictionary together with the array built
            // for it. Mixing pairs would make PrintPane return data for the wrong entry. If a
            // normalized name matches no branch, both fields keep whatever an earlier call set.
            if(rootUserData == AspectStack.SelectPage(43304))
            {
                rootCaption = urlHeader;
                cancelDisposed = lastManager;
            }
            else if(rootUserData == AspectStack.SelectPage(43323))
            {
                rootCaption = uriPosition;
                cancelDisposed = lockToken;
            }
            else if(rootUserData == AspectStack.SelectPage(43352))
            {
                rootCaption = previousCancel;
                cancelDisposed = wrapperPosition;
            }
            else if(rootUserData == AspectStack.SelectPage(43395))
            {
                rootCaption = optionsPosition;
                cancelDisposed = currentCaption;
            }
            else if(rootUserData == AspectStack.SelectPage(43430))
            {
                rootCaption = urlCount;
                cancelDisposed = namePosition;
            }
            else if(rootUserData == AspectStack.SelectPage(43445))
            {
                rootCaption = childLock;
                cancelDisposed = parentColor;
            }
            else if(rootUserData == AspectStack.SelectPage(43470))
            {
                rootCaption = parentCategory;
                cancelDisposed = keywordsPosition;
            }
            else if(rootUserData == AspectStack.SelectPage(43509))
            {
                rootCaption = windowCache;
                cancelDisposed = firstLock;
            }
            else if(rootUserData == AspectStack.SelectPage(43540))
            {
                rootCaption = currentVariable;
                cancelDisposed = wrapperAvailable;
            }
            else if(rootUserData == AspectStack.SelectPage(43563))
            {
                rootCaption = keywordsID;
                cancelDisposed = pathInstance;
            }
            else if(rootUserData == AspectStack.SelectPage(43584))
            {
                rootCaption = query;
                cancelDisposed = cancelCache;
            }
            else if(rootUserData == AspectStack.SelectPage(43617))
            {
                rootCaption = colorMap;
                cancelDisposed = pathAvailable;
            }
            else if(rootUserData == AspectStack.SelectPage(43065))
            {
                rootCaption = childUserData;
                cancelDisposed = previousVariable;
                ToggleActivator = 4;
                NavigatePackage = AspectStack.SelectPage(43065);
            }
            else if(rootUserData == AspectStack.SelectPage(43078))
            {
                rootCaption = containerLength;
                cancelDisposed = nextContainer;
                ToggleActivator = 4;
                NavigatePackage = AspectStack.SelectPage(43078);
            }
            // These steps come after the branch chain, so they run on every call, including when
            // no branch matched.
            rootCategory = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            // A one-element table whose record has platform 3, encoding 1 and Unicode encoding.
            // The same instance goes into pathCollection[0] and logList, so a change made through
            // one is visible through the other.
            pathCollection = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable record = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            record.PlatformID = (ushort)3;
            record.EncodingID = (ushort)1;
            record.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.Unicode;
            pathCollection[0] = record;
            logList = record;
        }
        /// <summary>
        /// Remaps five specific input values to smaller ones and passes every other value through
        /// unchanged. For example, 8216 returns 145 and 8221 returns 148, while 65 returns 65. An
        /// input of 145 also returns 145, so two different inputs can give the same result.
        /// </summary>
        internal override int DisableAspect(int rootUserData)
        {
            switch(rootUserData)
            {
                case 8211:
                    rootUserData = 150;
                    break;
                case 8216:
                    rootUserData = 145;
                    break;
                case 8217:
                    rootUserData = 146;
                    break;
                case 8220:
                    rootUserData = 147;
                    break;
                case 8221:
                    rootUserData = 148;
                    break;
            }
            return rootUserData;
        }
        /// <summary>
        /// Builds a new StubOptions around this instance on every call and hands the code and path
        /// to its SelectPage. Nothing is kept here between calls.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition ExtractAddin(int rootUserData, double nodeCount, MivaFen.Rendering.Core.ExtensibleGraphicPath lastCaption)
        {
            StubOptions builder = new StubOptions(this);
            return builder.SelectPage(rootUserData, lastCaption);
        }
        /// <summary>
        /// Resolves a code to a byte array in three steps: childPropStore gives the name at that
        /// code, the dictionary chosen by the last FindLine gives its index, and cancelDisposed
        /// gives the array at that index. It returns null when the code is 256 or more, when the
        /// slot holds no name, or when the name is missing from the current dictionary. Example:
        /// for code 65, if childPropStore[65] names an entry mapped to 34, the result is
        /// cancelDisposed[34]. A negative code passes the range check and then throws when it
        /// indexes childPropStore.
        /// </summary>
        internal byte[] PrintPane(int rootUserData)
        {
            byte[] result = null;
            if(rootUserData < 256)
            {
                string key = null;
                // AddNetwork searches this same code-to-name table in reverse, so
                // AddNetwork(childPropStore[c]) returns c when c is the first slot holding that
                // name.
                key = childPropStore[rootUserData];
                if(key != null)
                {
                    int index = 0;
                    // TryGetValue leaves index at 0 on a miss, but index is only used inside the
                    // success branch, so a missing name never reads cancelDisposed[0].
                    if(rootCaption.TryGetValue(key, out index))
                    {
                        result = cancelDisposed[index];
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Searches childPropStore linearly for the first slot whose name equals the argument,
        /// using ordinal string equality. It returns that slot's position, or 0 when no slot
        /// matches, so a caller cannot tell a miss from a match at slot 0. A null argument matches
        /// the first slot that holds null.
        /// </summary>
        internal override int AddNetwork(string rootUserData)
        {
            int result = 0;
            for(int i = 0;i < childPropStore.Length;i++)
            {
                if(childPropStore[i] == rootUserData)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Static counterpart of FindLine's selection that pairs a width array with its dictionary
        /// and changes no instance fields. It expands the chosen pair into an array of 768 entries,
        /// three per code. nodeCount must hold at least 256 entries, because every index from 0 to
        /// 255 is read.
        /// </summary>
        internal static int[] ProcessFile(string rootUserData, string[] nodeCount)
        {
            // Starts with rootPath and urlHeader, the same pair the first branch and the
            // ToggleMethod fallback select. A normalized name that matches no branch keeps this
            // pair.
            int[] widths = rootPath;
            int[] tmpWidths = null;
            Dictionary<string, int> tmpResult = urlHeader;
            // As in FindLine, the first character is dropped unconditionally, so the argument must
            // be non-empty.
            rootUserData = ToggleMethod(rootUserData.Substring(1));
            if(rootUserData == AspectStack.SelectPage(43304))
            {
                widths = rootPath;
                tmpResult = urlHeader;
            }
            else if(rootUserData == AspectStack.SelectPage(43323))
            {
                widths = addressID;
                tmpResult = uriPosition;
            }
            else if(rootUserData == AspectStack.SelectPage(43352))
            {
                widths = addressCollection;
                tmpResult = previousCancel;
            }
            else if(rootUserData == AspectStack.SelectPage(43395))
            {
                widths = childSyncObject;
                tmpResult = optionsPosition;
            }
            else if(rootUserData == AspectStack.SelectPage(43430))
            {
                widths = firstLog;
                tmpResult = urlCount;
            }
            else if(rootUserData == AspectStack.SelectPage(43445))
            {
                widths = windowInstance;
                tmpResult = childLock;
            }
            else if(rootUserData == AspectStack.SelectPage(43470))
            {
                widths = keywordsList;
                tmpResult = parentCategory;
            }
            else if(rootUserData == AspectStack.SelectPage(43509))
            {
                widths = pathCache;
                tmpResult = windowCache;
            }
            else if(rootUserData == AspectStack.SelectPage(43540))
            {
                widths = windowCollection;
                tmpResult = currentVariable;
            }
            else if(rootUserData == AspectStack.SelectPage(43563))
            {
                widths = generatorMap;
                tmpResult = keywordsID;
            }
            else if(rootUserData == AspectStack.SelectPage(43584))
            {
                widths = childNames;
                tmpResult = query;
            }
            else if(rootUserData == AspectStack.SelectPage(43617))
            {
                widths = uriInstance;
                tmpResult = colorMap;
            }
            else if(rootUserData == AspectStack.SelectPage(43065))
            {
                widths = uriCollection;
                tmpResult = childUserData;
            }
            else if(rootUserData == AspectStack.SelectPage(43078))
            {
                widths = activeWrapper;
                tmpResult = containerLength;
            }
            double pathList = 0.0;
            // widths is null only when the chosen array field is null. In that case the method
            // returns null rather than a table of zero widths.
            if(widths != null)
            {
                tmpWidths = new int[256 * 3];
                // Each code yields three consecutive entries: the code twice, then its width. The
                // width is 0 when the name slot is null or the name is missing from the
                // dictionary. Example: if nodeCount[65] names an entry mapped to index 12 and
                // widths[12] is 600, entries 195, 196 and 197 become 65, 65 and 600.
                for(int i = 0;i < 256;i++)
                {
                    // Resetting for every code stops a width found for the previous code from
                    // carrying over to a code whose lookup fails.
                    pathList = 0;
                    string key = nodeCount[i];
                    if(key != null)
                    {
                        int index = 0;
                        if(tmpResult.TryGetValue(key, out index))
                        {
                            pathList = widths[index];
                        }
                    }
                    tmpWidths[3 * i] = i;
                    tmpWidths[3 * i + 1] = i;
                    // The cast truncates, but because the value came from an int array it is
                    // stored unchanged.
                    tmpWidths[3 * i + 2] = (int)pathList;
                }
            }
            return tmpWidths;
        }
        /// <summary>
        /// Reports whether a name, after normalization, is listed in any row of variablePosition.
        /// Unlike FindLine and ProcessFile, the leading character is removed only when the name
        /// starts with the prefix string. Every occurrence of the marker string is then deleted
        /// before the search. The search returns true at the first row that contains the name.
        /// </summary>
        internal static bool DetachMemory(string rootUserData)
        {
            if(rootUserData.StartsWith(AspectStack.SelectPage(1)))
            {
                rootUserData = rootUserData.Substring(1);
            }
            // Replace deletes every occurrence of the marker anywhere in the string, not only at
            // the ends.
            rootUserData = rootUserData.Replace(AspectStack.SelectPage(43642), "");
            for(int i = 0;i < variablePosition.Length;i++)
            {
                if(Array.IndexOf<string>(variablePosition[i], rootUserData) != -1)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Maps a name to the first entry of the first variablePosition row that lists it, so each
        /// row's first entry serves as the spelling all that row's variants resolve to. The marker
        /// string is deleted before the search, but the first character is not dropped, so callers
        /// must do that themselves. The result never comes from the argument itself: it is either a
        /// row's stored first entry or, when no row matches, the value FindLine and ProcessFile
        /// test in their first branch.
        /// </summary>
        internal static string ToggleMethod(string rootUserData)
        {
            // This starting value is replaced on both paths below: by the matching row's first
            // entry or by the fallback.
            string result = rootUserData;
            rootUserData = rootUserData.Replace(AspectStack.SelectPage(43642), "");
            bool found = false;
            for(int i = 0;i < variablePosition.Length;i++)
            {
                if(Array.IndexOf<string>(variablePosition[i], rootUserData) != -1)
                {
                    result = variablePosition[i][0];
                    found = true;
                    break;
                }
            }
            if(!found)
            {
                result = AspectStack.SelectPage(43304);
            }
            return result;
        }
        /// <summary>
        /// Replaces urlHeader with a fresh dictionary that maps names to indices 0 through 223.
        /// Those indices address the arrays paired with urlHeader, which are rootPath in
        /// ProcessFile and lastManager in FindLine. Assigning through the indexer overwrites, so a
        /// name set more than once keeps the last index given to it. Any earlier instance is
        /// discarded, so dictionaries handed out before this call keep their old contents.
        /// </summary>
        private static void SavePage()
        {
            urlHeader = new Dictionary<string, int>();
            urlHeader[AspectStack.SelectPage(31891)] = 0;
            urlHeader[AspectStack.SelectPage(31902)] = 1;
            urlHeader[AspectStack.SelectPage(31915)] = 2;
            urlHeader[AspectStack.SelectPage(31932)] = 3;
            urlHeader[AspectStack.SelectPage(31953)] = 4;
            urlHeader[AspectStack.SelectPage(31966)] = 5;
            urlHeader[AspectStack.SelectPage(31981)] = 6;
            urlHeader[AspectStack.SelectPage(32770)] = 7;
            urlHeader[AspectStack.SelectPage(32021)] = 8;
            urlHeader[AspectStack.SelectPage(32040)] = 9;
            urlHeader[AspectStack.SelectPage(32061)] = 10;
            urlHeader[AspectStack.SelectPage(32078)] = 11;
            urlHeader[AspectStack.SelectPage(32087)] = 12;
            urlHeader[AspectStack.SelectPage(32098)] = 13;
            urlHeader[AspectStack.SelectPage(32111)] = 14;
            urlHeader[AspectStack.SelectPage(32124)] = 15;
            urlHeader[AspectStack.SelectPage(32135)] = 16;
            urlHeader[AspectStack.SelectPage(32144)] = 17;
            urlHeader[AspectStack.SelectPage(32151)] = 18;
            urlHeader[AspectStack.SelectPage(32158)] = 19;
            urlHeader[AspectStack.SelectPage(32169)] = 20;
            urlHeader[AspectStack.SelectPage(32178)] = 21;
            urlHeader[AspectStack.SelectPage(32187)] = 22;
            urlHeader[AspectStack.SelectPage(32194)] = 23;
            urlHeader[AspectStack.SelectPage(32205)] = 24;
            urlHeader[AspectStack.SelectPage(32216)] = 25;
            urlHeader[AspectStack.SelectPage(32225)] = 26;
            urlHeader[AspectStack.SelectPage(32236)] = 27;
            urlHeader[AspectStack.SelectPage(32255)] = 28;
            urlHeader[AspectStack.SelectPage(32264)] = 29;
            urlHeader[AspectStack.SelectPage(32275)] = 30;
            urlHeader[AspectStack.SelectPage(32290)] = 31;
            urlHeader[AspectStack.SelectPage(32307)] = 32;
            urlHeader[AspectStack.SelectPage(32312)] = 33;
            urlHeader[AspectStack.SelectPage(32315)] = 34;
            urlHeader[AspectStack.SelectPage(32318)] = 35;
            urlHeader[AspectStack.SelectPage(32321)] = 36;
            urlHeader[AspectStack.SelectPage(32324)] = 37;
            urlHeader[AspectStack.SelectPage(32327)] = 38;
            urlHeader[AspectStack.SelectPage(32330)] = 39;
            // The order of the SelectPage arguments does not matter; only the value on the right
            // decides which array position a name refers to.
            urlHeader[AspectStack.SelectPage(166)] = 40;
            urlHeader[AspectStack.SelectPage(32333)] = 41;
            urlHeader[AspectStack.SelectPage(32336)] = 42;
            urlHeader[AspectStack.SelectPage(32339)] = 43;
            urlHeader[AspectStack.SelectPage(32342)] = 44;
            urlHeader[AspectStack.SelectPage(32345)] = 45;
            urlHeader[AspectStack.SelectPage(32348)] = 46;
            urlHeader[AspectStack.SelectPage(32351)] = 47;
            urlHeader[AspectStack.SelectPage(32354)] = 48;
            urlHeader[AspectStack.SelectPage(32357)] = 49;
            urlHeader[AspectStack.SelectPage(32360)] = 50;
            urlHeader[AspectStack.SelectPage(32363)] = 51;
            urlHeader[AspectStack.SelectPage(32366)] = 52;
            urlHeader[AspectStack.SelectPage(32369)] = 53;
            urlHeader[AspectStack.SelectPage(163)] = 54;
            urlHeader[AspectStack.SelectPage(32372)] = 55;
            urlHeader[AspectStack.SelectPage(32375)] = 56;
            urlHeader[AspectStack.SelectPage(32378)] = 57;
            urlHeader[AspectStack.SelectPage(32381)] = 58;
            urlHeader[AspectStack.SelectPage(32384)] = 59;
            urlHeader[AspectStack.SelectPage(32407)] = 60;
            urlHeader[AspectStack.SelectPage(32426)] = 61;
            urlHeader[AspectStack.SelectPage(32451)] = 62;
            urlHeader[AspectStack.SelectPage(32474)] = 63;
            urlHeader[AspectStack.SelectPage(33192)] = 64;
            urlHeader[AspectStack.SelectPage(32514)] = 65;
            urlHeader[AspectStack.SelectPage(32517)] = 66;
            urlHeader[AspectStack.SelectPage(32520)] = 67;
            urlHeader[AspectStack.SelectPage(30634)] = 68;
            urlHeader[AspectStack.SelectPage(32523)] = 69;
            urlHeader[AspectStack.SelectPage(32526)] = 70;
            urlHeader[AspectStack.SelectPage(31032)] = 71;
            urlHeader[AspectStack.SelectPage(32529)] = 72;
            urlHeader[AspectStack.SelectPage(32532)] = 73;
            urlHeader[AspectStack.SelectPage(32535)] = 74;
            urlHeader[AspectStack.SelectPage(32538)] = 75;
            urlHeader[AspectStack.SelectPage(32541)] = 76;
            urlHeader[AspectStack.SelectPage(32544)] = 77;
            urlHeader[AspectStack.SelectPage(32547)] = 78;
            urlHeader[AspectStack.SelectPage(32550)] = 79;
            urlHeader[AspectStack.SelectPage(32553)] = 80;
            urlHeader[AspectStack.SelectPage(32556)] = 81;
            urlHeader[AspectStack.SelectPage(32559)] = 82;
            urlHeader[AspectStack.SelectPage(32562)] = 83;
            urlHeader[AspectStack.SelectPage(32565)] = 84;
            urlHeader[AspectStack.SelectPage(32568)] = 85;
            urlHeader[AspectStack.SelectPage(32571)] = 86;
            urlHeader[AspectStack.SelectPage(32574)] = 87;
            urlHeader[AspectStack.SelectPage(32577)] = 88;
            urlHeader[AspectStack.SelectPage(32580)] = 89;
            urlHeader[AspectStack.SelectPage(32583)] = 90;
            urlHeader[AspectStack.SelectPage(32586)] = 91;
            urlHeader[AspectStack.SelectPage(32605)] = 92;
            urlHeader[AspectStack.SelectPage(32612)] = 93;
            urlHeader[AspectStack.SelectPage(32633)] = 94;
            urlHeader[AspectStack.SelectPage(33004)] = 95;
            urlHeader[AspectStack.SelectPage(38978)] = 96;
            urlHeader[AspectStack.SelectPage(33004)] = 97;
            urlHeader[AspectStack.SelectPage(33017)] = 98;
            urlHeader[AspectStack.SelectPage(32725)] = 99;
            urlHeader[AspectStack.SelectPage(33046)] = 100;
            urlHeader[AspectStack.SelectPage(33127)] = 101;
            urlHeader[AspectStack.SelectPage(32924)] = 102;
            urlHeader[AspectStack.SelectPage(32937)] = 103;
            urlHeader[AspectStack.SelectPage(33214)] = 104;
            urlHeader[AspectStack.SelectPage(33144)] = 105;
            urlHeader[AspectStack.SelectPage(34238)] = 106;
            urlHeader[AspectStack.SelectPage(32845)] = 107;
            urlHeader[AspectStack.SelectPage(33446)] = 108;
            urlHeader[AspectStack.SelectPage(33004)] = 109;
            urlHeader[AspectStack.SelectPage(34351)] = 110;
            urlHeader[AspectStack.SelectPage(33004)] = 111;
            urlHeader[AspectStack.SelectPage(33004)] = 112;
            urlHeader[AspectStack.SelectPage(32495)] = 113;
            urlHeader[AspectStack.SelectPage(32000)] = 114;
            urlHeader[AspectStack.SelectPage(32793)] = 115;
            urlHeader[AspectStack.SelectPage(33071)] = 116;
            urlHeader[AspectStack.SelectPage(33004)] = 117;
            urlHeader[AspectStack.SelectPage(32911)] = 118;
            urlHeader[AspectStack.SelectPage(33379)] = 119;
            urlHeader[AspectStack.SelectPage(33235)] = 120;
            urlHeader[AspectStack.SelectPage(33599)] = 121;
            urlHeader[AspectStack.SelectPage(34703)] = 122;
            urlHeader[AspectStack.SelectPage(32872)] = 123;
            urlHeader[AspectStack.SelectPage(33524)] = 124;
            urlHeader[AspectStack.SelectPage(33004)] = 125;
            urlHeader[AspectStack.SelectPage(34816)] = 126;
            urlHeader[AspectStack.SelectPage(34332)] = 127;
            // Indices keep rising by one up to the last entry, so positions between 0 and 223
            // follow the order of these lines, not the order of the keys.
            urlHeader[AspectStack.SelectPage(32654)] = 128;
            urlHeader[AspectStack.SelectPage(32675)] = 129;
            urlHeader[AspectStack.SelectPage(32684)] = 130;
            urlHeader[AspectStack.SelectPage(32753)] = 131;
            urlHeader[AspectStack.SelectPage(32718)] = 132;
            urlHeader[AspectStack.SelectPage(33704)] = 133;
            urlHeader[AspectStack.SelectPage(32738)] = 134;
            urlHeader[AspectStack.SelectPage(33289)] = 135;
            urlHeader[AspectStack.SelectPage(33880)] = 136;
            urlHeader[AspectStack.SelectPage(33397)] = 137;
            urlHeader[AspectStack.SelectPage(32818)] = 138;
            urlHeader[AspectStack.SelectPage(33573)] = 139;
            urlHeader[AspectStack.SelectPage(32098)] = 140;
            urlHeader[AspectStack.SelectPage(33797)] = 141;
            urlHeader[AspectStack.SelectPage(33246)] = 142;
            urlHeader[AspectStack.SelectPage(33723)] = 143;
            urlHeader[AspectStack.SelectPage(33640)] = 144;
            urlHeader[AspectStack.SelectPage(33774)] = 145;
            urlHeader[AspectStack.SelectPage(33853)] = 146;
            urlHeader[AspectStack.SelectPage(33203)] = 147;
            urlHeader[AspectStack.SelectPage(33594)] = 148;
            urlHeader[AspectStack.SelectPage(32985)] = 149;
            urlHeader[AspectStack.SelectPage(32956)] = 150;
            urlHeader[AspectStack.SelectPage(33315)] = 151;
            urlHeader[AspectStack.SelectPage(33550)] = 152;
            urlHeader[AspectStack.SelectPage(33451)] = 153;
            urlHeader[AspectStack.SelectPage(33098)] = 154;
            urlHeader[AspectStack.SelectPage(33670)] = 155;
            urlHeader[AspectStack.SelectPage(33625)] = 156;
            urlHeader[AspectStack.SelectPage(33747)] = 157;
            urlHeader[AspectStack.SelectPage(33167)] = 158;
            urlHeader[AspectStack.SelectPage(33954)] = 159;
            urlHeader[AspectStack.SelectPage(33899)] = 160;
            urlHeader[AspectStack.SelectPage(33912)] = 161;
            urlHeader[AspectStack.SelectPage(33978)] = 162;
            urlHeader[AspectStack.SelectPage(33935)] = 163;
            urlHeader[AspectStack.SelectPage(33967)] = 164;
            urlHeader[AspectStack.SelectPage(33392)] = 165;
            urlHeader[AspectStack.SelectPage(33991)] = 166;
            urlHeader[AspectStack.SelectPage(34063)] = 167;
            urlHeader[AspectStack.SelectPage(34008)] = 168;
            urlHeader[AspectStack.SelectPage(34021)] = 169;
            urlHeader[AspectStack.SelectPage(34044)] = 170;
            urlHeader[AspectStack.SelectPage(34131)] = 171;
            urlHeader[AspectStack.SelectPage(34076)] = 172;
            urlHeader[AspectStack.SelectPage(34089)] = 173;
            urlHeader[AspectStack.SelectPage(34112)] = 174;
            urlHeader[AspectStack.SelectPage(33618)] = 175;
            urlHeader[AspectStack.SelectPage(34144)] = 176;
            urlHeader[AspectStack.SelectPage(34212)] = 177;
            urlHeader[AspectStack.SelectPage(34157)] = 178;
            urlHeader[AspectStack.SelectPage(34170)] = 179;
            urlHeader[AspectStack.SelectPage(34225)] = 180;
            urlHeader[AspectStack.SelectPage(34193)] = 181;
            urlHeader[AspectStack.SelectPage(33836)] = 182;
            urlHeader[AspectStack.SelectPage(33433)] = 183;
            urlHeader[AspectStack.SelectPage(34306)] = 184;
            urlHeader[AspectStack.SelectPage(34251)] = 185;
            urlHeader[AspectStack.SelectPage(34264)] = 186;
            urlHeader[AspectStack.SelectPage(34287)] = 187;
            urlHeader[AspectStack.SelectPage(34319)] = 188;
            urlHeader[AspectStack.SelectPage(33659)] = 189;
            urlHeader[AspectStack.SelectPage(33529)] = 190;
            urlHeader[AspectStack.SelectPage(34419)] = 191;
            urlHeader[AspectStack.SelectPage(34364)] = 192;
            urlHeader[AspectStack.SelectPage(34377)] = 193;
            urlHeader[AspectStack.SelectPage(34443)] = 194;
            urlHeader[AspectStack.SelectPage(34400)] = 195;
            urlHeader[AspectStack.SelectPage(34432)] = 196;
            urlHeader[AspectStack.SelectPage(33476)] = 197;
            urlHeader[AspectStack.SelectPage(34456)] = 198;
            urlHeader[AspectStack.SelectPage(34528)] = 199;
            urlHeader[AspectStack.SelectPage(34473)] = 200;
            urlHeader[AspectStack.SelectPage(34486)] = 201;
            urlHeader[AspectStack.SelectPage(34509)] = 202;
            urlHeader[AspectStack.SelectPage(34596)] = 203;
            urlHeader[AspectStack.SelectPage(34541)] = 204;
            urlHeader[AspectStack.SelectPage(34554)] = 205;
            urlHeader[AspectStack.SelectPage(34577)] = 206;
            urlHeader[AspectStack.SelectPage(33829)] = 207;
            urlHeader[AspectStack.SelectPage(34609)] = 208;
            urlHeader[AspectStack.SelectPage(34677)] = 209;
            urlHeader[AspectStack.SelectPage(34622)] = 210;
            urlHeader[AspectStack.SelectPage(34635)] = 211;
            urlHeader[AspectStack.SelectPage(34690)] = 212;
            urlHeader[AspectStack.SelectPage(34658)] = 213;
            urlHeader[AspectStack.SelectPage(33691)] = 214;
            urlHeader[AspectStack.SelectPage(33511)] = 215;
            urlHeader[AspectStack.SelectPage(34771)] = 216;
            urlHeader[AspectStack.SelectPage(34716)] = 217;
            urlHeader[AspectStack.SelectPage(34729)] = 218;
            urlHeader[AspectStack.SelectPage(34752)] = 219;
            urlHeader[AspectStack.SelectPage(34784)] = 220;
            urlHeader[AspectStack.SelectPage(33736)] = 221;
            urlHeader[AspectStack.SelectPage(34797)] = 222;
            // 223 is the highest index stored, so the arrays paired with urlHeader need at least
            // 224 entries to cover every name here.
            urlHeader[AspectStack.SelectPage(33818)] = 223;
        }
    }
}
