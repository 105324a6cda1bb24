/*
 * Picks, by a standard font or encoding name, one shared name-to-index dictionary and its matching
 * parallel tables, then answers per-code queries against that choice. Names pass through
 * PrintDomain, which removes hyphens and maps any alias found in a reasonToken group to that
 * group's first entry, falling back to "WinAnsiEncoding". ReduceCommand and CloseDialog both drop
 * the name's first character before that step. ReduceCommand stores its choice in instance fields
 * that UncheckAssembly reads later, so it has to run first, while CloseDialog works statically and
 * turns a 256-entry glyph-name array into code/code/value triples. UnregisterDeployment rebuilds
 * one of the shared dictionaries.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;
using PdfCore = MivaFen.Core;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Mono
{
    internal partial class FunctionOptions : FileSite
    {
        /// <summary>
        /// Returns the array that ReduceCommand replaces on each call: one record describing
        /// platform 3, encoding 1, Unicode.
        /// </summary>
        internal override OtfEncodingRecordTable[] TestAddin
        {
            get { return wrapperEnabled; }
        }

        /// <summary>
        /// Drops the first character of the name whatever it is, canonicalizes the rest, and points
        /// userDataDisposed (glyph name to index) and keywordsEnabled (read at that index) at the
        /// shared pair for that font. An empty string throws from Substring. If the canonical name
        /// matches no branch, both fields keep their previous values, but the bounding box and
        /// encoding record below are still reset.
        /// </summary>
        internal void ReduceCommand(string fontMap)
        {
            fontMap = PrintDomain(fontMap.Substring(1));

            // Each branch sets both fields from the same pair, because keywordsEnabled is indexed
            // by values taken from userDataDisposed; a mixed pair would read the wrong entries or
            // run past the array's end.
            if (fontMap == "WinAnsiEncoding")
            {
                userDataDisposed = syncObjectCache;
                keywordsEnabled = parentCancel;
            }
            else if (fontMap == "MacRomanEncoding")
            {
                userDataDisposed = reason;
                keywordsEnabled = managerInstance;
            }
            else if (fontMap == "MacExpertEncoding")
            {
                userDataDisposed = managerCollection;
                keywordsEnabled = queryLength;
            }
            else if (fontMap == "PDFDocEncoding")
            {
                userDataDisposed = categoryList;
                keywordsEnabled = windowPosition;
            }
            else if (fontMap == "StandardEncoding")
            {
                userDataDisposed = activeCancel;
                keywordsEnabled = generatorEnabled;
            }
            else if (fontMap == "SymbolEncoding")
            {
                userDataDisposed = dataCount;
                keywordsEnabled = cancelLength;
            }
            else if (fontMap == "ZapfDingbatsEncoding")
            {
                userDataDisposed = filterPosition;
                keywordsEnabled = idToken;
            }
            else if (fontMap == "StandardNoCategoryUriompt")
            {
                userDataDisposed = parentMessage;
                keywordsEnabled = caption;
            }
            else if (fontMap == "TimesRoman")
            {
                userDataDisposed = nameInitialized;
                keywordsEnabled = queryCache;
            }
            else if (fontMap == "TimesBold")
            {
                userDataDisposed = rootName;
                keywordsEnabled = rootPath;
            }
            else if (fontMap == "TimesItalic")
            {
                userDataDisposed = activeVersion;
                keywordsEnabled = lastWindow;
            }
            else if (fontMap == "TimesBoldItalic")
            {
                userDataDisposed = windowCache;
                keywordsEnabled = lockEnabled;
            }
            else if (fontMap == "Courier")
            {
                userDataDisposed = parentGenerator;
                keywordsEnabled = variableSet;

                // Only the two Courier variants also set EditMenuItem to 4 and record their
                // canonical name in ChangeControl; every other name leaves both unchanged.
                EditMenuItem = 4;
                ChangeControl = "Courier";
            }
            else if (fontMap == "CourierBold")
            {
                userDataDisposed = cancelList;
                keywordsEnabled = nextNode;

                EditMenuItem = 4;
                ChangeControl = "CourierBold";
            }

            // This runs for every name, matched or not, and sets a box spanning 0 to 1 on both
            // axes.
            activeCategory = new BoundingBox(0, 0, 1, 1);

            // A fresh one-element array replaces the previous one, and the same record object is
            // also stored in nextData, so TestAddin and nextData refer to one instance.
            wrapperEnabled = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable recordTable = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pairing for Windows Unicode, which
            // agrees with the Unicode encoding set two lines below.
            recordTable.PlatformID = 3;
            recordTable.EncodingID = 1;
            recordTable.Encoding = PdfFontEncoding.Unicode;
            wrapperEnabled[0] = recordTable;
            nextData = recordTable;
        }

        /// <summary>
        /// Maps the typographic dash and quote code points to single-byte codes; every other value
        /// is returned unchanged. For example, 0x2019 (right single quote) becomes 146 and 0x2013
        /// (en dash) becomes 150. 0x2014 (em dash) becomes 151; 0x201A passes through as it is.
        /// </summary>
        internal override int RemoveServer(int fontMap)
        {
            switch(fontMap)
            {
                case 0x2013:
                    fontMap = 150;
                    break;
                case 0x2014:
                    fontMap = 151;
                    break;
                case 0x2018:
                    fontMap = 145;
                    break;
                case 0x2019:
                    fontMap = 146;
                    break;
                case 0x201C:
                    fontMap = 147;
                    break;
                case 0x201D:
                    fontMap = 148;
                    break;
            }

            // Any value outside the six cases, including every code below 256, is returned as
            // given. Applying the method twice therefore gives the same result as applying it
            // once, because 145 to 151 are not case labels.
            return fontMap;
        }

        /// <summary>
        /// Creates a new ToolbarFactory over this instance on each call and returns the glyph it
        /// builds for the code and path; no factory is kept between calls.
        /// </summary>
        protected override GlyphDefinition RegisterAddin(int fontMap, double logToken, ExtensibleGraphicPath sessionToken)
        {
            ToolbarFactory differenceBuilder = new ToolbarFactory(this);
            return differenceBuilder.DisposeToolbox(fontMap, sessionToken);
        }

        #region internal encoding implementation

        /// <summary>
        /// Resolves a character code in three steps: parentUri gives the glyph name, the dictionary
        /// chosen by ReduceCommand gives its index, and keywordsEnabled gives the byte array at
        /// that index. Returns null when the code is 256 or more, when parentUri has no name at
        /// that code, or when the name is not in the dictionary. A negative code throws from the
        /// array access.
        /// </summary>
        internal byte[] UncheckAssembly(int fontMap)
        {
            byte[] glyphMap = null;

            if (fontMap < 256)
            {
                string glyphName = null;
                glyphName = parentUri[fontMap];

                if (glyphName != null)
                {
                    int tokenIndex = 0;

                    // TryGetValue sets tokenIndex to 0 on a miss, but the array is read only on a
                    // hit, so an unknown name never returns entry 0.
                    if (userDataDisposed.TryGetValue(glyphName, out tokenIndex))
                    {
                        glyphMap = keywordsEnabled[tokenIndex];
                    }
                }
            }

            return glyphMap;
        }

        /// <summary>
        /// Inverse of the parentUri lookup. It scans linearly with exact, case-sensitive string
        /// equality and returns the first code whose name matches, so a name listed twice resolves
        /// to the lower code. A name that is not found returns 0, the same result as a match at
        /// code 0.
        /// </summary>
        internal override int ReplacePartition(string fontMap)
        {
            int map = 0;

            for (int i = 0; i < parentUri.Length; i++)
            {
                if (parentUri[i] == fontMap)
                {
                    map = i;
                    break;
                }
            }

            return map;
        }

        /// <summary>
        /// Static counterpart of ReduceCommand that leaves instance state alone. It selects an int
        /// array and a name-to-index dictionary for the named font, then fills a 768-entry array
        /// with 256 triples of code, code and value. logToken supplies one glyph name per code and
        /// needs at least 256 entries, or the loop throws. Returns null if the selected int array
        /// is null.
        /// </summary>
        internal static int[] CloseDialog(string fontMap, string[] logToken)
        {
            // Both defaults equal the WinAnsiEncoding pair, so a canonical name that matches no
            // branch below uses those tables.
            int[] indexEnabled = currentPath;
            int[] map = null;

            Dictionary<string, int> indexDiff = syncObjectCache;

            fontMap = PrintDomain(fontMap.Substring(1));

            if (fontMap == "WinAnsiEncoding")
            {
                indexEnabled = currentPath;
                indexDiff = syncObjectCache;
            }
            else if (fontMap == "MacRomanEncoding")
            {
                indexEnabled = lastData;
                indexDiff = reason;
            }
            else if (fontMap == "MacExpertEncoding")
            {
                indexEnabled = lastUrl;
                indexDiff = managerCollection;
            }
            else if (fontMap == "PDFDocEncoding")
            {
                indexEnabled = nextQuery;
                indexDiff = categoryList;
            }
            else if (fontMap == "StandardEncoding")
            {
                indexEnabled = sessionSet;
                indexDiff = activeCancel;
            }
            else if (fontMap == "SymbolEncoding")
            {
                indexEnabled = parentHandler;
                indexDiff = dataCount;
            }
            else if (fontMap == "ZapfDingbatsEncoding")
            {
                indexEnabled = currentHandler;
                indexDiff = filterPosition;
            }
            else if (fontMap == "StandardNoCategoryUriompt")
            {
                indexEnabled = previousOptions;
                indexDiff = parentMessage;
            }
            else if (fontMap == "TimesRoman")
            {
                indexEnabled = rootNames;
                indexDiff = nameInitialized;
            }
            else if (fontMap == "TimesBold")
            {
                indexEnabled = syncObjectSet;
                indexDiff = rootName;
            }
            else if (fontMap == "TimesItalic")
            {
                indexEnabled = pathSet;
                indexDiff = activeVersion;
            }
            else if (fontMap == "TimesBoldItalic")
            {
                indexEnabled = queryMap;
                indexDiff = windowCache;
            }
            else if (fontMap == "Courier")
            {
                indexEnabled = lastWrapper;
                indexDiff = parentGenerator;
            }
            else if (fontMap == "CourierBold")
            {
                indexEnabled = filterList;
                indexDiff = cancelList;
            }

            double difference = 0;

            if (indexEnabled != null)
            {
                map = new int[256 * 3];
                for (int i = 0; i < 256; i++)
                {
                    // Reset for each code, so a null or unknown name yields 0 instead of carrying
                    // over the previous code's value.
                    difference = 0;

                    string glyphName = logToken[i];

                    if (glyphName != null)
                    {
                        int glyphIndex = 0;

                        // The lookup uses only indexDiff, the dictionary paired with indexEnabled
                        // in the chosen branch; on a miss, difference stays 0.
                        if (indexDiff.TryGetValue(glyphName, out glyphIndex))
                        {
                            difference = indexEnabled[glyphIndex];
                        }
                    }

                    // Example: if i is 65, logToken[65] is "A" and indexDiff["A"] is 33, the loop
                    // writes map[195] = 65, map[196] = 65 and map[197] = indexEnabled[33].
                    map[3 * i] = i;
                    map[3 * i + 1] = i;
                    // The value passes through a double and is cast back to int; every int
                    // survives this unchanged.
                    map[3 * i + 2] = (int)difference;
                }
            }

            return map;
        }

        /// <summary>
        /// Reports whether a name appears in any reasonToken alias group after one optional leading
        /// slash and all hyphens are removed. Matching is exact and case-sensitive; for example,
        /// "/Times-Roman" is tested as "TimesRoman".
        /// </summary>
        internal static bool InsertSolution(string fontMap)
        {
            if (fontMap.StartsWith("/"))
            {
                fontMap = fontMap.Substring(1);
            }

            fontMap = fontMap.Replace("-", "");

            for (int i = 0; i < reasonToken.Length; i++)
            {
                if (Array.IndexOf(reasonToken[i], fontMap) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the canonical spelling of a name: the first element of the first reasonToken
        /// group that contains the name with its hyphens removed. Unlike InsertSolution it does not
        /// strip a slash, so callers strip the first character themselves. A name found in no
        /// group, including one that differs only in letter case, becomes "WinAnsiEncoding" instead
        /// of being returned as given.
        /// </summary>
        internal static string PrintDomain(string fontMap)
        {
            string encoding = fontMap;
            fontMap = fontMap.Replace("-", "");

            bool instructions = false;

            for (int i = 0; i < reasonToken.Length; i++)
            {
                if (Array.IndexOf(reasonToken[i], fontMap) != -1)
                {
                    // Element 0 of each group is the canonical name that the branches in
                    // ReduceCommand and CloseDialog compare against.
                    encoding = reasonToken[i][0];
                    instructions = true;
                    break;
                }
            }

            if (!instructions)
            {
                encoding = "WinAnsiEncoding";
            }

            return encoding;
        }

        /// <summary>
        /// Rebuilds the shared parentMessage dictionary, which maps glyph names to indices from 0
        /// through 222. ReduceCommand pairs it with caption, and CloseDialog with previousOptions,
        /// when the canonical name is "StandardNoCategoryUriompt". Assigning through the indexer
        /// replaces any earlier value for a key, so a repeated name keeps only its last index, and
        /// an index that was overwritten, such as 97, can be reached by no name.
        /// </summary>
        private static void UnregisterDeployment()
        {
            // A new dictionary replaces the old one rather than clearing it, so a field such as
            // userDataDisposed that already holds the old reference keeps the old contents.
            parentMessage = new Dictionary<string, int>();
            parentMessage["space"] = 0;
            parentMessage["exclam"] = 1;
            parentMessage["quotedbl"] = 2;
            parentMessage["numbersign"] = 3;
            parentMessage["dollar"] = 4;
            parentMessage["percent"] = 5;
            parentMessage["ampersand"] = 6;
            parentMessage["quotesingle"] = 7;
            parentMessage["parenleft"] = 8;
            parentMessage["parenright"] = 9;
            parentMessage["asterisk"] = 10;
            parentMessage["plus"] = 11;
            // "comma" and "hyphen" are assigned again at 131 and 140, so these first indices do
            // not survive.
            parentMessage["comma"] = 12;
            parentMessage["hyphen"] = 13;
            parentMessage["period"] = 14;
            parentMessage["slash"] = 15;
            parentMessage["zero"] = 16;
            parentMessage["one"] = 17;
            parentMessage["two"] = 18;
            parentMessage["three"] = 19;
            parentMessage["four"] = 20;
            parentMessage["five"] = 21;
            parentMessage["six"] = 22;
            parentMessage["seven"] = 23;
            parentMessage["eight"] = 24;
            parentMessage["nine"] = 25;
            parentMessage["colon"] = 26;
            parentMessage["semicolon"] = 27;
            parentMessage["less"] = 28;
            parentMessage["equal"] = 29;
            parentMessage["greater"] = 30;
            parentMessage["question"] = 31;
            parentMessage["at"] = 32;
            parentMessage["A"] = 33;
            parentMessage["B"] = 34;
            parentMessage["C"] = 35;
            parentMessage["D"] = 36;
            parentMessage["E"] = 37;
            parentMessage["F"] = 38;
            parentMessage["G"] = 39;
            parentMessage["H"] = 40;
            parentMessage["I"] = 41;
            parentMessage["J"] = 42;
            parentMessage["K"] = 43;
            parentMessage["L"] = 44;
            parentMessage["M"] = 45;
            parentMessage["N"] = 46;
            parentMessage["O"] = 47;
            parentMessage["P"] = 48;
            parentMessage["Q"] = 49;
            parentMessage["R"] = 50;
            parentMessage["S"] = 51;
            parentMessage["T"] = 52;
            parentMessage["U"] = 53;
            parentMessage["V"] = 54;
            parentMessage["W"] = 55;
            parentMessage["X"] = 56;
            parentMessage["Y"] = 57;
            // "Z" is reassigned at 139 and 167 and ends at 167.
            parentMessage["Z"] = 58;
            parentMessage["underscore"] = 59;
            parentMessage["grave"] = 60;
            parentMessage["a"] = 61;
            parentMessage["ae"] = 62;
            parentMessage["aacute"] = 63;
            parentMessage["dotlessi"] = 64;
            parentMessage["b"] = 65;
            parentMessage["c"] = 66;
            parentMessage["d"] = 67;
            parentMessage["e"] = 68;
            parentMessage["eacute"] = 69;
            parentMessage["ecircumflex"] = 70;
            parentMessage["f"] = 71;
            parentMessage["g"] = 72;
            parentMessage["h"] = 73;
            parentMessage["i"] = 74;
            parentMessage["j"] = 75;
            parentMessage["k"] = 76;
            parentMessage["l"] = 77;
            parentMessage["m"] = 78;
            parentMessage["n"] = 79;
            parentMessage["o"] = 80;
            parentMessage["oe"] = 81;
            parentMessage["oslash"] = 82;
            parentMessage["p"] = 83;
            parentMessage["q"] = 84;
            parentMessage["r"] = 85;
            parentMessage["s"] = 86;
            parentMessage["t"] = 87;
            parentMessage["u"] = 88;
            parentMessage["v"] = 89;
            parentMessage["w"] = 90;
            parentMessage["x"] = 91;
            parentMessage["y"] = 92;
            parentMessage["z"] = 93;
            parentMessage["braceleft"] = 94;
            parentMessage["bar"] = 95;
            parentMessage["Euro"] = 96;
            // "bar" is set here and again at 109, 111, 112, 117 and 125; only 125 remains.
            parentMessage["bar"] = 97;
            parentMessage["quotesinglbase"] = 98;
            parentMessage["florin"] = 99;
            parentMessage["quotedblbase"] = 100;
            parentMessage["ellipsis"] = 101;
            parentMessage["dagger"] = 102;
            parentMessage["daggerdbl"] = 103;
            parentMessage["circumflex"] = 104;
            parentMessage["perthousand"] = 105;
            parentMessage["Scaron"] = 106;
            parentMessage["guilsinglleft"] = 107;
            parentMessage["exclamdown"] = 108;
            parentMessage["bar"] = 109;
            parentMessage["guilsinglright"] = 110;
            parentMessage["bar"] = 111;
            parentMessage["bar"] = 112;
            // "AE" is assigned nineteen times in total, from 113 up to its final value of 218.
            parentMessage["AE"] = 113;
            parentMessage["AE"] = 114;
            parentMessage["AE"] = 115;
            parentMessage["ae"] = 116;
            parentMessage["bar"] = 117;
            parentMessage["acircumflex"] = 118;
            parentMessage["perthousand"] = 119;
            parentMessage["AE"] = 120;
            parentMessage["sterling"] = 121;
            parentMessage["aeacute"] = 122;
            parentMessage["Euro"] = 123;
            parentMessage["AE"] = 124;
            parentMessage["bar"] = 125;
            parentMessage["divide"] = 126;
            parentMessage["currency"] = 127;
            parentMessage["quoteleft"] = 128;
            // "quoteright" is reassigned at 147, which replaces this 129.
            parentMessage["quoteright"] = 129;
            parentMessage["universal"] = 130;
            parentMessage["comma"] = 131;
            parentMessage["emdash"] = 132;
            parentMessage["fraction"] = 133;
            parentMessage["quotedblleft"] = 134;
            parentMessage["existential"] = 135;
            parentMessage["Alpha"] = 136;
            parentMessage["quotedblright"] = 137;
            parentMessage["divide"] = 138;
            parentMessage["Z"] = 139;
            parentMessage["hyphen"] = 140;
            parentMessage["daggerdbl"] = 141;
            parentMessage["braceleft"] = 142;
            parentMessage["caron"] = 143;
            parentMessage["cent"] = 144;
            // "quotedblleft" ends at 194 and "quotedblright" at 150 after their later assignments,
            // so 145, 146 and 148 lose their names.
            parentMessage["quotedblleft"] = 145;
            parentMessage["quotedblright"] = 146;
            parentMessage["quoteright"] = 147;
            parentMessage["quotedblright"] = 148;
            parentMessage["uni00"] = 149;
            parentMessage["quotedblright"] = 150;
            parentMessage["endash"] = 151;
            parentMessage["cedilla"] = 152;
            parentMessage["emdash"] = 153;
            parentMessage["dagger"] = 154;
            parentMessage["ellipsis"] = 155;
            parentMessage["circumflex"] = 156;
            parentMessage["Omega"] = 157;
            parentMessage["agrave"] = 158;
            parentMessage["daggerdbl"] = 159;
            parentMessage["perthousand"] = 160;
            parentMessage["acute"] = 161;
            parentMessage["acircumflex"] = 162;
            parentMessage["Rfraktur"] = 163;
            parentMessage["Iota"] = 164;
            parentMessage["guillemotleft"] = 165;
            parentMessage["Upsilon1"] = 166;
            parentMessage["Z"] = 167;
            parentMessage["guilsinglleft"] = 168;
            parentMessage["Ifraktur"] = 169;
            parentMessage["Epsilon"] = 170;
            parentMessage["Upsilon"] = 171;
            parentMessage["periodcentered"] = 172;
            parentMessage["AE"] = 173;
            parentMessage["guilsinglright"] = 174;
            parentMessage["AE"] = 175;
            parentMessage["Lambda"] = 176;
            parentMessage["alpha"] = 177;
            // "circumflex" moves from 104 through 156 and 178 to its final 183, and "perthousand"
            // ends at 179.
            parentMessage["circumflex"] = 178;
            parentMessage["perthousand"] = 179;
            parentMessage["sterling"] = 180;
            parentMessage["Phi"] = 181;
            parentMessage["macron"] = 182;
            parentMessage["circumflex"] = 183;
            parentMessage["quotesinglbase"] = 184;
            parentMessage["beta"] = 185;
            parentMessage["Euro"] = 186;
            parentMessage["AE"] = 187;
            parentMessage["AE"] = 188;
            parentMessage["acutecomb"] = 189;
            parentMessage["exclamdown"] = 190;
            parentMessage["Phi1"] = 191;
            parentMessage["Psi"] = 192;
            parentMessage["AE"] = 193;
            parentMessage["quotedblleft"] = 194;
            parentMessage["AE"] = 195;
            parentMessage["guillemotright"] = 196;
            parentMessage["gamma"] = 197;
            parentMessage["AE"] = 198;
            parentMessage["AE"] = 199;
            parentMessage["quotedblbase"] = 200;
            parentMessage["grave"] = 201;
            parentMessage["grave"] = 202;
            parentMessage["Omega1"] = 203;
            parentMessage["questiondown"] = 204;
            parentMessage["AE"] = 205;
            parentMessage["AE"] = 206;
            parentMessage["delta"] = 207;
            parentMessage["trademark"] = 208;
            parentMessage["Omega"] = 209;
            parentMessage["dieresis"] = 210;
            parentMessage["AE"] = 211;
            parentMessage["AE"] = 212;
            parentMessage["ringabove"] = 213;
            parentMessage["degree"] = 214;
            parentMessage["epsilon1"] = 215;
            parentMessage["zeta"] = 216;
            parentMessage["AE"] = 217;
            parentMessage["AE"] = 218;
            parentMessage["tilde"] = 219;
            parentMessage["plusminus"] = 220;
            parentMessage["second"] = 221;
            // "nu" is the last assignment and holds the highest index, 222, which fixes the upper
            // bound of the range the paired tables must cover.
            parentMessage["nu"] = 222;
        }

        #endregion
    }
}
