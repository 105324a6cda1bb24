/*
 * Resolves a font name to a set of per-font lookup tables and uses them to turn 8-bit character
 * codes into glyph data, width triples and a single Windows Unicode cmap record. DeleteTextFile
 * canonicalizes a name against the groups in fontList, falling back to one default name.
 * ReplaceDomain and OrderMenuItem then pick their tables from the same chain of canonical names.
 * ReplaceDomain stores its choice in the instance fields variableToken and currentId, which
 * CleanAddin reads later, so it has to run first. JoinAssembly fills keywordsCollection, one of
 * the name-to-index dictionaries those chains can select.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen;
using MivaFen.Core.Encodings;
using MivaFen.Rendering;

namespace SeldaZo
{
    internal partial class IconConverter : LineSettings
    {
        /// <summary>
        /// Returns the single-record array that ReplaceDomain builds. Before ReplaceDomain has run
        /// it holds whatever outputAvailable was set to elsewhere.
        /// </summary>
        internal override Graphics.Fonts.Otf.OtfEncodingRecordTable[] DeleteDirectory
        {
            get
            {
                return outputAvailable;
            }
        }

        /// <summary>
        /// Selects the tables for the named font and resets the cmap record and bounding box. The
        /// first character of urlList is always dropped, so an empty string makes Substring throw,
        /// and so does a null one. A canonical name that matches none of the branches leaves
        /// variableToken and currentId as they were, but the reset below still runs.
        /// </summary>
        internal void ReplaceDomain(string urlList)
        {
            // DeleteTextFile always returns either the first entry of a fontList group or the
            // default 43304 name. The comparisons below therefore only need to cover canonical
            // names.
            urlList = DeleteTextFile(urlList.Substring(1));

            // Each branch pairs a name-to-index dictionary (variableToken) with the matching glyph
            // data table (currentId). The indexes stored in one are positions in the other, so the
            // two must always change together. OrderMenuItem uses the same dictionaries for the
            // same names.
            if (urlList == (NodeResolver.TestPartition(43304)))
            {
                variableToken = generatorSet;
                currentId = propStoreSet;
            }
            else if (urlList == (NodeResolver.TestPartition(43323)))
            {
                variableToken = namesEnabled;
                currentId = firstSession;
            }
            else if (urlList == (NodeResolver.TestPartition(43352)))
            {
                variableToken = filterInstance;
                currentId = parentCategory;
            }
            else if (urlList == (NodeResolver.TestPartition(43395)))
            {
                variableToken = urlSet;
                currentId = queryHeader;
            }
            else if (urlList == (NodeResolver.TestPartition(43430)))
            {
                variableToken = rootOptions;
                currentId = outputCount;
            }
            else if (urlList == (NodeResolver.TestPartition(43445)))
            {
                variableToken = managerCollection;
                currentId = timerToken;
            }
            else if (urlList == (NodeResolver.TestPartition(43470)))
            {
                variableToken = namesHeader;
                currentId = nameLength;
            }
            else if (urlList == (NodeResolver.TestPartition(43509)))
            {
                variableToken = keywordsCollection;
                currentId = activePath;
            }
            else if (urlList == (NodeResolver.TestPartition(43540)))
            {
                variableToken = generatorToken;
                currentId = firstFilter;
            }
            else if (urlList == (NodeResolver.TestPartition(43563)))
            {
                variableToken = windowPosition;
                currentId = versionCache;
            }
            else if (urlList == (NodeResolver.TestPartition(43584)))
            {
                variableToken = firstPropStore;
                currentId = lastLock;
            }
            else if (urlList == (NodeResolver.TestPartition(43617)))
            {
                variableToken = lastLine;
                currentId = timerInitialized;
            }
            else if (urlList == (NodeResolver.TestPartition(43065)))
            {
                variableToken = activeColor;
                currentId = currentKeywords;
                // Only the last two names also set FindXmlFile and ProcessDirectory. For every
                // other name, both keep whatever value they already had.
                FindXmlFile = 4;
                ProcessDirectory = (NodeResolver.TestPartition(43065));
            }
            else if (urlList == (NodeResolver.TestPartition(43078)))
            {
                variableToken = propStoreHeader;
                currentId = idInstance;
                FindXmlFile = 4;
                ProcessDirectory = (NodeResolver.TestPartition(43078));
            }

            // This reset runs whichever branch was taken, including when none matched. The
            // bounding box becomes the unit square (0, 0, 1, 1).
            childQuery = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            // A new one-element array replaces any earlier record list. This array is what
            // DeleteDirectory returns.
            outputAvailable = new Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            Graphics.Fonts.Otf.OtfEncodingRecordTable urlList1 = new Graphics.Fonts.Otf.OtfEncodingRecordTable();
            // In the OpenType cmap scheme, platform 3 with encoding 1 is the Windows Unicode BMP
            // subtable.
            urlList1.PlatformID = (ushort)3;
            urlList1.EncodingID = (ushort)1;
            urlList1.Encoding = ((PdfFontEncoding)2);
            outputAvailable[0] = urlList1;

            // wrapperList refers to the same record object as outputAvailable[0], so a change made
            // through either one is visible through the other.
            wrapperList = urlList1;
        }


        /// <summary>
        /// Remaps five specific code points to single values between 145 and 150 and returns every
        /// other input unchanged. For example, 8217 gives 146, 8211 gives 150 and 65 stays 65.
        /// </summary>
        internal override int ClosePane(int urlList)
        {
            switch (urlList)
            {
                case 8211:
                    {
                        urlList = 150;
                        break;
                    }
                case 8216:
                    {
                        urlList = 145;
                        break;
                    }
                case 8217:
                    {
                        urlList = 146;
                        break;
                    }
                case 8220:
                    {
                        urlList = 147;
                        break;
                    }
                case 8221:
                    {
                        urlList = 148;
                        break;
                    }
            }

            return urlList;
        }

        /// <summary>
        /// Builds a new ImageConverter around this instance on every call and returns its
        /// TestPartition result for the code and path. No converter is cached between calls.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition Unregister(int urlList, double colorHeader, MivaFen.Rendering.Core.ExtensibleGraphicPath propStoreAvailable)
        {
            ImageConverter tabOperator = new ImageConverter(this);
            return tabOperator.TestPartition(urlList, propStoreAvailable);
        }

        /// <summary>
        /// Returns the glyph data for an 8-bit code. The code is first turned into a name through
        /// syncObjectHandle, the name into an index through variableToken, and the index into bytes
        /// through currentId. The result is null if the code is 256 or more, if syncObjectHandle
        /// has no name at that slot, or if the name is not in the current dictionary. Because it
        /// depends on the tables chosen by ReplaceDomain, ReplaceDomain must run first.
        /// </summary>
        internal byte[] CleanAddin(int urlList)
        {
            byte[] takenSpacing = null;

            // Only the upper bound is checked. A negative code reaches the array index and throws.
            if (urlList < 256)
            {
                string ambiguousAccessible;
                ambiguousAccessible = syncObjectHandle[urlList];
                if (ambiguousAccessible != null)
                {
                    int timerFilters;
                    // TryGetValue leaves takenSpacing at null on a miss, so an unknown name gives
                    // null rather than an error.
                    if (variableToken.TryGetValue(ambiguousAccessible, out timerFilters))
                    {
                        takenSpacing = currentId[timerFilters];
                    }
                }
            }

            return takenSpacing;
        }

        /// <summary>
        /// Finds the code at which a name sits in syncObjectHandle by a linear scan and returns the
        /// first match. The comparison is ordinal string equality.
        /// </summary>
        internal override int AllocateForm(string urlList)
        {
            int locationNotifierWorkers = 0;

            for (int frameworkGeneration = 0; frameworkGeneration < (syncObjectHandle.Length); frameworkGeneration++)
            {
                if (syncObjectHandle[frameworkGeneration] == urlList)
                {
                    locationNotifierWorkers = frameworkGeneration;
                    break;
                }
            }

            // The result starts at 0 and only changes on a match. A name that is missing therefore
            // also returns 0, the same as a name stored at index 0.
            return locationNotifierWorkers;
        }

        /// <summary>
        /// Builds a 768-entry array of (code, code, width) triples for codes 0 to 255. Each code's
        /// name is taken from colorHeader, and the width comes from the int table paired with the
        /// canonical font name. It uses the same name chain as ReplaceDomain but touches no
        /// instance state, so it can run without an instance.
        /// </summary>
        internal static int[] OrderMenuItem(string urlList, string[] colorHeader)
        {
            // The defaults are the same pair as the 43304 branch. A canonical name outside the
            // chain therefore still gets lineMap and generatorSet.
            int[] headerHandler = lineMap;
            int[] obj = null;
            Dictionary<string, int> managerOperator = generatorSet;

            // Like ReplaceDomain, this always drops the first character before canonicalizing, so
            // an empty or null urlList throws here.
            urlList = DeleteTextFile(urlList.Substring(1));

            if (urlList == (NodeResolver.TestPartition(43304)))
            {
                headerHandler = lineMap;
                managerOperator = generatorSet;
            }
            else if (urlList == (NodeResolver.TestPartition(43323)))
            {
                headerHandler = propStoreID;
                managerOperator = namesEnabled;
            }
            else if (urlList == (NodeResolver.TestPartition(43352)))
            {
                headerHandler = urlCount;
                managerOperator = filterInstance;
            }
            else if (urlList == (NodeResolver.TestPartition(43395)))
            {
                headerHandler = currentUri;
                managerOperator = urlSet;
            }
            else if (urlList == (NodeResolver.TestPartition(43430)))
            {
                headerHandler = currentCancel;
                managerOperator = rootOptions;
            }
            else if (urlList == (NodeResolver.TestPartition(43445)))
            {
                headerHandler = optionsHandle;
                managerOperator = managerCollection;
            }
            else if (urlList == (NodeResolver.TestPartition(43470)))
            {
                headerHandler = colorSet;
                managerOperator = namesHeader;
            }
            else if (urlList == (NodeResolver.TestPartition(43509)))
            {
                headerHandler = versionAvailable;
                managerOperator = keywordsCollection;
            }
            else if (urlList == (NodeResolver.TestPartition(43540)))
            {
                headerHandler = firstQuery;
                managerOperator = generatorToken;
            }
            else if (urlList == (NodeResolver.TestPartition(43563)))
            {
                headerHandler = fontLength;
                managerOperator = windowPosition;
            }
            else if (urlList == (NodeResolver.TestPartition(43584)))
            {
                headerHandler = nextContainer;
                managerOperator = firstPropStore;
            }
            else if (urlList == (NodeResolver.TestPartition(43617)))
            {
                headerHandler = namesPosition;
                managerOperator = lastLine;
            }
            else if (urlList == (NodeResolver.TestPartition(43065)))
            {
                headerHandler = containerCache;
                managerOperator = activeColor;
            }
            else if (urlList == (NodeResolver.TestPartition(43078)))
            {
                headerHandler = activeOutput;
                managerOperator = propStoreHeader;
            }

            double clientAfter = 0;

            // If the chosen width table is null, the method returns null and does not read
            // colorHeader at all.
            if (headerHandler != null)
            {
                // There are three ints per code, and 3 × 256 = 768.
                obj = new int[768];
                for (int offsetsCount = 0; offsetsCount < 256; offsetsCount++)
                {
                    clientAfter = 0;
                    // colorHeader must have at least 256 entries, or this index throws. A null
                    // entry, or a name missing from the dictionary, gets width 0.
                    String dimension = colorHeader[offsetsCount];
                    if (dimension != null)
                    {
                        int wobDataIndex = 0;
                        if (managerOperator.TryGetValue(dimension, out wobDataIndex))
                        {
                            clientAfter = headerHandler[wobDataIndex];
                        }
                    }

                    // For example, code 65 writes obj[195] = 65, obj[196] = 65 and obj[197] = its
                    // width. The first two slots always repeat the code itself.
                    obj[3 * offsetsCount] = offsetsCount;
                    obj[3 * offsetsCount + 1] = offsetsCount;
                    // The cast to int truncates toward zero, so a width of 556.9 is stored as 556.
                    obj[3 * offsetsCount + 2] = (int)clientAfter;
                }
            }

            return obj;
        }

        /// <summary>
        /// Reports whether a name, after light cleanup, appears in any fontList group. Unlike
        /// DeleteTextFile, it never falls back to the default name, so an unknown name returns
        /// false.
        /// </summary>
        internal static bool ClearAddin(string urlList)
        {
            // The first character is removed only when the name starts with this prefix, unlike
            // ReplaceDomain and OrderMenuItem, which always remove it. Substring(1) drops one
            // character whatever the prefix's length.
            if (urlList.StartsWith(NodeResolver.TestPartition(1)))
            {
                urlList = urlList.Substring(1);
            }

            // Every occurrence of this substring is removed, not just a leading or trailing one.
            // The same removal happens in DeleteTextFile, so both methods compare the same cleaned
            // form.
            urlList = urlList.Replace(NodeResolver.TestPartition(43642), "");

            // Array.IndexOf compares by string equality, which is case-sensitive and ordinal. A
            // name that differs only in case is not found.
            for (int angleDouble = 0; angleDouble < (fontList.Length); angleDouble++)
            {
                if (Array.IndexOf(fontList[angleDouble], urlList) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps any spelling in a fontList group to that group's first entry, which is the
        /// canonical name the selection chains compare against. For example, if a group were {"A",
        /// "B"}, both "A" and "B" would return "A". If no group contains the name, the default
        /// 43304 name is returned. The input itself is returned only when it is the first entry of
        /// a group.
        /// </summary>
        internal static string DeleteTextFile(string urlList)
        {
            string topicHandler = urlList;
            // The substring is removed before searching. Only the cleaned form is compared, but
            // the canonical entry is returned exactly as it is stored in fontList.
            urlList = urlList.Replace((NodeResolver.TestPartition(43642)), "");

            bool boundaryOwner = false;

            // The groups are scanned in order and the first one containing the name wins. If a
            // name appeared in two groups, the earlier group would decide the result.
            for (int locationAttributes = 0; locationAttributes < (fontList.Length); locationAttributes++)
            {
                if (Array.IndexOf(fontList[locationAttributes], urlList) != -1)
                {
                    topicHandler = ((fontList[locationAttributes])[0]);
                    boundaryOwner = true;
                    break;
                }
            }

            // This fallback overwrites the initial copy of the input, so an unknown name never
            // comes back unchanged.
            if (!boundaryOwner)
            {
                topicHandler = (NodeResolver.TestPartition(43304));
            }

            return topicHandler;
        }

        /// <summary>
        /// Replaces keywordsCollection with a new dictionary that maps glyph names to the indexes 0
        /// through 222. This is the dictionary the 43509 branch selects in ReplaceDomain and
        /// OrderMenuItem, and its values index versionAvailable there and activePath for
        /// CleanAddin.
        /// </summary>
        private static void JoinAssembly()
        {
            keywordsCollection = new System.Collections.Generic.Dictionary<string, int>();
            // Assignment through the indexer overwrites instead of throwing on a repeated key.
            // When a key appears more than once, the last assignment decides its index.
            keywordsCollection[NodeResolver.TestPartition(31891)] = 0;
            keywordsCollection[NodeResolver.TestPartition(31902)] = 1;
            keywordsCollection[NodeResolver.TestPartition(31915)] = 2;
            keywordsCollection[NodeResolver.TestPartition(31932)] = 3;
            keywordsCollection[NodeResolver.TestPartition(31953)] = 4;
            keywordsCollection[NodeResolver.TestPartition(31966)] = 5;
            keywordsCollection[NodeResolver.TestPartition(31981)] = 6;
            keywordsCollection[NodeResolver.TestPartition(32770)] = 7;
            keywordsCollection[NodeResolver.TestPartition(32021)] = 8;
            keywordsCollection[NodeResolver.TestPartition(32040)] = 9;
            keywordsCollection[NodeResolver.TestPartition(32061)] = 10;
            keywordsCollection[NodeResolver.TestPartition(32078)] = 11;
            keywordsCollection[NodeResolver.TestPartition(32087)] = 12;
            keywordsCollection[NodeResolver.TestPartition(32098)] = 13;
            keywordsCollection[NodeResolver.TestPartition(32111)] = 14;
            keywordsCollection[NodeResolver.TestPartition(32124)] = 15;
            keywordsCollection[NodeResolver.TestPartition(32135)] = 16;
            keywordsCollection[NodeResolver.TestPartition(32144)] = 17;
            keywordsCollection[NodeResolver.TestPartition(32151)] = 18;
            keywordsCollection[NodeResolver.TestPartition(32158)] = 19;
            keywordsCollection[NodeResolver.TestPartition(32169)] = 20;
            keywordsCollection[NodeResolver.TestPartition(32178)] = 21;
            keywordsCollection[NodeResolver.TestPartition(32187)] = 22;
            keywordsCollection[NodeResolver.TestPartition(32194)] = 23;
            keywordsCollection[NodeResolver.TestPartition(32205)] = 24;
            keywordsCollection[NodeResolver.TestPartition(32216)] = 25;
            keywordsCollection[NodeResolver.TestPartition(32225)] = 26;
            keywordsCollection[NodeResolver.TestPartition(32236)] = 27;
            keywordsCollection[NodeResolver.TestPartition(32255)] = 28;
            keywordsCollection[NodeResolver.TestPartition(32264)] = 29;
            keywordsCollection[NodeResolver.TestPartition(32275)] = 30;
            keywordsCollection[NodeResolver.TestPartition(32290)] = 31;
            keywordsCollection[NodeResolver.TestPartition(32307)] = 32;
            keywordsCollection[NodeResolver.TestPartition(32312)] = 33;
            keywordsCollection[NodeResolver.TestPartition(32315)] = 34;
            keywordsCollection[NodeResolver.TestPartition(32318)] = 35;
            keywordsCollection[NodeResolver.TestPartition(32321)] = 36;
            keywordsCollection[NodeResolver.TestPartition(32324)] = 37;
            keywordsCollection[NodeResolver.TestPartition(32327)] = 38;
            keywordsCollection[NodeResolver.TestPartition(32330)] = 39;
            keywordsCollection[NodeResolver.TestPartition(166)] = 40;
            keywordsCollection[NodeResolver.TestPartition(32333)] = 41;
            keywordsCollection[NodeResolver.TestPartition(32336)] = 42;
            keywordsCollection[NodeResolver.TestPartition(32339)] = 43;
            keywordsCollection[NodeResolver.TestPartition(32342)] = 44;
            keywordsCollection[NodeResolver.TestPartition(32345)] = 45;
            keywordsCollection[NodeResolver.TestPartition(32348)] = 46;
            keywordsCollection[NodeResolver.TestPartition(32351)] = 47;
            keywordsCollection[NodeResolver.TestPartition(32354)] = 48;
            keywordsCollection[NodeResolver.TestPartition(32357)] = 49;
            keywordsCollection[NodeResolver.TestPartition(32360)] = 50;
            keywordsCollection[NodeResolver.TestPartition(32363)] = 51;
            keywordsCollection[NodeResolver.TestPartition(32366)] = 52;
            keywordsCollection[NodeResolver.TestPartition(32369)] = 53;
            keywordsCollection[NodeResolver.TestPartition(163)] = 54;
            keywordsCollection[NodeResolver.TestPartition(32372)] = 55;
            keywordsCollection[NodeResolver.TestPartition(32375)] = 56;
            keywordsCollection[NodeResolver.TestPartition(32378)] = 57;
            keywordsCollection[NodeResolver.TestPartition(32381)] = 58;
            keywordsCollection[NodeResolver.TestPartition(32384)] = 59;
            keywordsCollection[NodeResolver.TestPartition(32407)] = 60;
            keywordsCollection[NodeResolver.TestPartition(32426)] = 61;
            keywordsCollection[NodeResolver.TestPartition(32451)] = 62;
            keywordsCollection[NodeResolver.TestPartition(32474)] = 63;
            keywordsCollection[NodeResolver.TestPartition(33192)] = 64;
            keywordsCollection[NodeResolver.TestPartition(32514)] = 65;
            keywordsCollection[NodeResolver.TestPartition(32517)] = 66;
            keywordsCollection[NodeResolver.TestPartition(32520)] = 67;
            keywordsCollection[NodeResolver.TestPartition(30634)] = 68;
            keywordsCollection[NodeResolver.TestPartition(32523)] = 69;
            keywordsCollection[NodeResolver.TestPartition(32526)] = 70;
            keywordsCollection[NodeResolver.TestPartition(31032)] = 71;
            keywordsCollection[NodeResolver.TestPartition(32529)] = 72;
            keywordsCollection[NodeResolver.TestPartition(32532)] = 73;
            keywordsCollection[NodeResolver.TestPartition(32535)] = 74;
            keywordsCollection[NodeResolver.TestPartition(32538)] = 75;
            keywordsCollection[NodeResolver.TestPartition(32541)] = 76;
            keywordsCollection[NodeResolver.TestPartition(32544)] = 77;
            keywordsCollection[NodeResolver.TestPartition(32547)] = 78;
            keywordsCollection[NodeResolver.TestPartition(32550)] = 79;
            keywordsCollection[NodeResolver.TestPartition(32553)] = 80;
            keywordsCollection[NodeResolver.TestPartition(32556)] = 81;
            keywordsCollection[NodeResolver.TestPartition(32559)] = 82;
            keywordsCollection[NodeResolver.TestPartition(32562)] = 83;
            keywordsCollection[NodeResolver.TestPartition(32565)] = 84;
            keywordsCollection[NodeResolver.TestPartition(32568)] = 85;
            keywordsCollection[NodeResolver.TestPartition(32571)] = 86;
            keywordsCollection[NodeResolver.TestPartition(32574)] = 87;
            keywordsCollection[NodeResolver.TestPartition(32577)] = 88;
            keywordsCollection[NodeResolver.TestPartition(32580)] = 89;
            keywordsCollection[NodeResolver.TestPartition(32583)] = 90;
            keywordsCollection[NodeResolver.TestPartition(32586)] = 91;
            keywordsCollection[NodeResolver.TestPartition(32605)] = 92;
            keywordsCollection[NodeResolver.TestPartition(32612)] = 93;
            keywordsCollection[NodeResolver.TestPartition(32633)] = 94;
            keywordsCollection[NodeResolver.TestPartition(33004)] = 95;
            keywordsCollection[NodeResolver.TestPartition(38978)] = 96;
            // This key was already given 95 two lines earlier, and it is assigned again at 109,
            // 111, 112, 117 and 125. It ends up mapped to 125, so no key maps to 95 or 97
            // afterwards.
            keywordsCollection[NodeResolver.TestPartition(33004)] = 97;
            keywordsCollection[NodeResolver.TestPartition(33017)] = 98;
            keywordsCollection[NodeResolver.TestPartition(32725)] = 99;
            keywordsCollection[NodeResolver.TestPartition(33046)] = 100;
            keywordsCollection[NodeResolver.TestPartition(33127)] = 101;
            keywordsCollection[NodeResolver.TestPartition(32924)] = 102;
            keywordsCollection[NodeResolver.TestPartition(32937)] = 103;
            keywordsCollection[NodeResolver.TestPartition(33214)] = 104;
            keywordsCollection[NodeResolver.TestPartition(33144)] = 105;
            keywordsCollection[NodeResolver.TestPartition(34238)] = 106;
            keywordsCollection[NodeResolver.TestPartition(32845)] = 107;
            keywordsCollection[NodeResolver.TestPartition(33446)] = 108;
            keywordsCollection[NodeResolver.TestPartition(33004)] = 109;
            keywordsCollection[NodeResolver.TestPartition(34351)] = 110;
            keywordsCollection[NodeResolver.TestPartition(33004)] = 111;
            keywordsCollection[NodeResolver.TestPartition(33004)] = 112;
            keywordsCollection[NodeResolver.TestPartition(32495)] = 113;
            keywordsCollection[NodeResolver.TestPartition(32000)] = 114;
            keywordsCollection[NodeResolver.TestPartition(32793)] = 115;
            keywordsCollection[NodeResolver.TestPartition(33071)] = 116;
            keywordsCollection[NodeResolver.TestPartition(33004)] = 117;
            keywordsCollection[NodeResolver.TestPartition(32911)] = 118;
            keywordsCollection[NodeResolver.TestPartition(33379)] = 119;
            keywordsCollection[NodeResolver.TestPartition(33235)] = 120;
            keywordsCollection[NodeResolver.TestPartition(33599)] = 121;
            keywordsCollection[NodeResolver.TestPartition(34703)] = 122;
            keywordsCollection[NodeResolver.TestPartition(32872)] = 123;
            keywordsCollection[NodeResolver.TestPartition(33524)] = 124;
            keywordsCollection[NodeResolver.TestPartition(33004)] = 125;
            keywordsCollection[NodeResolver.TestPartition(34816)] = 126;
            keywordsCollection[NodeResolver.TestPartition(34332)] = 127;
            keywordsCollection[NodeResolver.TestPartition(32654)] = 128;
            keywordsCollection[NodeResolver.TestPartition(32675)] = 129;
            keywordsCollection[NodeResolver.TestPartition(32684)] = 130;
            keywordsCollection[NodeResolver.TestPartition(32753)] = 131;
            keywordsCollection[NodeResolver.TestPartition(32718)] = 132;
            keywordsCollection[NodeResolver.TestPartition(33704)] = 133;
            keywordsCollection[NodeResolver.TestPartition(32738)] = 134;
            keywordsCollection[NodeResolver.TestPartition(33289)] = 135;
            keywordsCollection[NodeResolver.TestPartition(33880)] = 136;
            keywordsCollection[NodeResolver.TestPartition(33397)] = 137;
            keywordsCollection[NodeResolver.TestPartition(32818)] = 138;
            keywordsCollection[NodeResolver.TestPartition(33573)] = 139;
            // This key was first given 13 near the top of the method. It now maps to 140, which
            // leaves index 13 without any key.
            keywordsCollection[NodeResolver.TestPartition(32098)] = 140;
            keywordsCollection[NodeResolver.TestPartition(33797)] = 141;
            keywordsCollection[NodeResolver.TestPartition(33246)] = 142;
            keywordsCollection[NodeResolver.TestPartition(33723)] = 143;
            keywordsCollection[NodeResolver.TestPartition(33640)] = 144;
            keywordsCollection[NodeResolver.TestPartition(33774)] = 145;
            keywordsCollection[NodeResolver.TestPartition(33853)] = 146;
            keywordsCollection[NodeResolver.TestPartition(33203)] = 147;
            keywordsCollection[NodeResolver.TestPartition(33594)] = 148;
            keywordsCollection[NodeResolver.TestPartition(32985)] = 149;
            keywordsCollection[NodeResolver.TestPartition(32956)] = 150;
            keywordsCollection[NodeResolver.TestPartition(33315)] = 151;
            keywordsCollection[NodeResolver.TestPartition(33550)] = 152;
            keywordsCollection[NodeResolver.TestPartition(33451)] = 153;
            keywordsCollection[NodeResolver.TestPartition(33098)] = 154;
            keywordsCollection[NodeResolver.TestPartition(33670)] = 155;
            keywordsCollection[NodeResolver.TestPartition(33625)] = 156;
            keywordsCollection[NodeResolver.TestPartition(33747)] = 157;
            keywordsCollection[NodeResolver.TestPartition(33167)] = 158;
            keywordsCollection[NodeResolver.TestPartition(33954)] = 159;
            keywordsCollection[NodeResolver.TestPartition(33899)] = 160;
            keywordsCollection[NodeResolver.TestPartition(33912)] = 161;
            keywordsCollection[NodeResolver.TestPartition(33978)] = 162;
            keywordsCollection[NodeResolver.TestPartition(33935)] = 163;
            keywordsCollection[NodeResolver.TestPartition(33967)] = 164;
            keywordsCollection[NodeResolver.TestPartition(33392)] = 165;
            keywordsCollection[NodeResolver.TestPartition(33991)] = 166;
            keywordsCollection[NodeResolver.TestPartition(34063)] = 167;
            keywordsCollection[NodeResolver.TestPartition(34008)] = 168;
            keywordsCollection[NodeResolver.TestPartition(34021)] = 169;
            keywordsCollection[NodeResolver.TestPartition(34044)] = 170;
            keywordsCollection[NodeResolver.TestPartition(34131)] = 171;
            keywordsCollection[NodeResolver.TestPartition(34076)] = 172;
            keywordsCollection[NodeResolver.TestPartition(34089)] = 173;
            keywordsCollection[NodeResolver.TestPartition(34112)] = 174;
            keywordsCollection[NodeResolver.TestPartition(33618)] = 175;
            keywordsCollection[NodeResolver.TestPartition(34144)] = 176;
            keywordsCollection[NodeResolver.TestPartition(34212)] = 177;
            keywordsCollection[NodeResolver.TestPartition(34157)] = 178;
            keywordsCollection[NodeResolver.TestPartition(34170)] = 179;
            keywordsCollection[NodeResolver.TestPartition(34225)] = 180;
            keywordsCollection[NodeResolver.TestPartition(34193)] = 181;
            keywordsCollection[NodeResolver.TestPartition(33836)] = 182;
            keywordsCollection[NodeResolver.TestPartition(33433)] = 183;
            keywordsCollection[NodeResolver.TestPartition(34306)] = 184;
            keywordsCollection[NodeResolver.TestPartition(34251)] = 185;
            keywordsCollection[NodeResolver.TestPartition(34264)] = 186;
            keywordsCollection[NodeResolver.TestPartition(34287)] = 187;
            keywordsCollection[NodeResolver.TestPartition(34319)] = 188;
            keywordsCollection[NodeResolver.TestPartition(33659)] = 189;
            keywordsCollection[NodeResolver.TestPartition(33529)] = 190;
            keywordsCollection[NodeResolver.TestPartition(34419)] = 191;
            keywordsCollection[NodeResolver.TestPartition(34364)] = 192;
            keywordsCollection[NodeResolver.TestPartition(34377)] = 193;
            keywordsCollection[NodeResolver.TestPartition(34443)] = 194;
            keywordsCollection[NodeResolver.TestPartition(34400)] = 195;
            keywordsCollection[NodeResolver.TestPartition(34432)] = 196;
            keywordsCollection[NodeResolver.TestPartition(33476)] = 197;
            keywordsCollection[NodeResolver.TestPartition(34456)] = 198;
            keywordsCollection[NodeResolver.TestPartition(34528)] = 199;
            keywordsCollection[NodeResolver.TestPartition(34473)] = 200;
            keywordsCollection[NodeResolver.TestPartition(34486)] = 201;
            keywordsCollection[NodeResolver.TestPartition(34509)] = 202;
            keywordsCollection[NodeResolver.TestPartition(34596)] = 203;
            keywordsCollection[NodeResolver.TestPartition(34541)] = 204;
            keywordsCollection[NodeResolver.TestPartition(34554)] = 205;
            keywordsCollection[NodeResolver.TestPartition(34577)] = 206;
            keywordsCollection[NodeResolver.TestPartition(33829)] = 207;
            keywordsCollection[NodeResolver.TestPartition(34609)] = 208;
            keywordsCollection[NodeResolver.TestPartition(34677)] = 209;
            keywordsCollection[NodeResolver.TestPartition(34622)] = 210;
            keywordsCollection[NodeResolver.TestPartition(34635)] = 211;
            keywordsCollection[NodeResolver.TestPartition(34690)] = 212;
            keywordsCollection[NodeResolver.TestPartition(34658)] = 213;
            keywordsCollection[NodeResolver.TestPartition(33691)] = 214;
            keywordsCollection[NodeResolver.TestPartition(33511)] = 215;
            keywordsCollection[NodeResolver.TestPartition(34771)] = 216;
            keywordsCollection[NodeResolver.TestPartition(34716)] = 217;
            keywordsCollection[NodeResolver.TestPartition(34729)] = 218;
            keywordsCollection[NodeResolver.TestPartition(34752)] = 219;
            keywordsCollection[NodeResolver.TestPartition(34784)] = 220;
            keywordsCollection[NodeResolver.TestPartition(33736)] = 221;
            // This is the highest index, 222. A table indexed by these values needs at least 223
            // entries to avoid throwing for this key.
            keywordsCollection[NodeResolver.TestPartition(34797)] = 222;
        }
    }
}
