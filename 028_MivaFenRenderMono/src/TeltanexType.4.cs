/*
 * Resolves a font name, usually a PDF name with a one-character prefix such as a slash, to one of
 * a fixed set of built-in families and styles, and selects the glyph-name dictionary and per-glyph
 * tables that belong to it. SaveAspect normalizes the name through EnableDisk, stores the chosen
 * dictionary in parentValues and the data table in lineHeader, and sets up a single Windows
 * encoding record. JoinView then reads those fields to turn a one-byte code into glyph data via
 * cancelHeader. HideStore makes the same family choice statically to build a code/index/width
 * table, and CopySelection fills the nextQuery dictionary that one style relies on; names
 * EnableDisk cannot match are treated as Arial.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class TeltanexType: MenuStack
    {
        /// <summary>
        /// Exposes the one-element encoding table built at the end of SaveAspect, so it reflects
        /// the most recent SaveAspect call.
        /// </summary>
        internal override Graphics.Fonts.Otf.OtfEncodingRecordTable[] ConnectClient { get { return keywordsToken; } }

        /// <summary>
        /// Fills nextQuery with glyph names mapped to table positions 0 to 222, in code order from
        /// space upward. Because indexer assignment overwrites, a name listed more than once keeps
        /// its last position: "bullet" ends at 125 and "hyphen" at 140, so positions such as 13,
        /// 95, 97 and 109 are never returned by a lookup. This must have run before SaveAspect or
        /// HideStore picks nextQuery for the Courier New BoldItalic style.
        /// </summary>
        static void CopySelection()
        {
            // A fresh dictionary replaces any previous one, so a repeated call discards entries
            // added to the old dictionary elsewhere.
            nextQuery = new Dictionary<string, int>();
            nextQuery["space"] = 0;
            nextQuery["exclam"] = 1;
            nextQuery["quotedbl"] = 2;
            nextQuery["numbersign"] = 3;
            nextQuery["dollar"] = 4;
            nextQuery["percent"] = 5;
            nextQuery["ampersand"] = 6;
            nextQuery["quotesingle"] = 7;
            nextQuery["parenleft"] = 8;
            nextQuery["parenright"] = 9;
            nextQuery["asterisk"] = 10;
            nextQuery["plus"] = 11;
            nextQuery["comma"] = 12;
            nextQuery["hyphen"] = 13;
            nextQuery["period"] = 14;
            nextQuery["slash"] = 15;
            nextQuery["zero"] = 16;
            nextQuery["one"] = 17;
            nextQuery["two"] = 18;
            nextQuery["three"] = 19;
            nextQuery["four"] = 20;
            nextQuery["five"] = 21;
            nextQuery["six"] = 22;
            nextQuery["seven"] = 23;
            nextQuery["eight"] = 24;
            nextQuery["nine"] = 25;
            nextQuery["colon"] = 26;
            nextQuery["semicolon"] = 27;
            nextQuery["less"] = 28;
            nextQuery["equal"] = 29;
            nextQuery["greater"] = 30;
            nextQuery["question"] = 31;
            nextQuery["at"] = 32;
            nextQuery["A"] = 33;
            nextQuery["B"] = 34;
            nextQuery["C"] = 35;
            nextQuery["D"] = 36;
            nextQuery["E"] = 37;
            nextQuery["F"] = 38;
            nextQuery["G"] = 39;
            nextQuery["H"] = 40;
            nextQuery["I"] = 41;
            nextQuery["J"] = 42;
            nextQuery["K"] = 43;
            nextQuery["L"] = 44;
            nextQuery["M"] = 45;
            nextQuery["N"] = 46;
            nextQuery["O"] = 47;
            nextQuery["P"] = 48;
            nextQuery["Q"] = 49;
            nextQuery["R"] = 50;
            nextQuery["S"] = 51;
            nextQuery["T"] = 52;
            nextQuery["U"] = 53;
            nextQuery["V"] = 54;
            nextQuery["W"] = 55;
            nextQuery["X"] = 56;
            nextQuery["Y"] = 57;
            nextQuery["Z"] = 58;
            nextQuery["bracketleft"] = 59;
            nextQuery["backslash"] = 60;
            nextQuery["bracketright"] = 61;
            nextQuery["asciicircum"] = 62;
            nextQuery["underscore"] = 63;
            nextQuery["grave"] = 64;
            nextQuery["a"] = 65;
            nextQuery["b"] = 66;
            nextQuery["c"] = 67;
            nextQuery["d"] = 68;
            nextQuery["e"] = 69;
            nextQuery["f"] = 70;
            nextQuery["g"] = 71;
            nextQuery["h"] = 72;
            nextQuery["i"] = 73;
            nextQuery["j"] = 74;
            nextQuery["k"] = 75;
            nextQuery["l"] = 76;
            nextQuery["m"] = 77;
            nextQuery["n"] = 78;
            nextQuery["o"] = 79;
            nextQuery["p"] = 80;
            nextQuery["q"] = 81;
            nextQuery["r"] = 82;
            nextQuery["s"] = 83;
            nextQuery["t"] = 84;
            nextQuery["u"] = 85;
            nextQuery["v"] = 86;
            nextQuery["w"] = 87;
            nextQuery["x"] = 88;
            nextQuery["y"] = 89;
            nextQuery["z"] = 90;
            nextQuery["braceleft"] = 91;
            nextQuery["bar"] = 92;
            nextQuery["braceright"] = 93;
            nextQuery["asciitilde"] = 94;
            nextQuery["bullet"] = 95;
            nextQuery["Euro"] = 96;
            nextQuery["bullet"] = 97;
            nextQuery["quotesinglbase"] = 98;
            nextQuery["florin"] = 99;
            nextQuery["quotedblbase"] = 100;
            nextQuery["ellipsis"] = 101;
            nextQuery["dagger"] = 102;
            nextQuery["daggerdbl"] = 103;
            nextQuery["circumflex"] = 104;
            nextQuery["perthousand"] = 105;
            nextQuery["Scaron"] = 106;
            nextQuery["guilsinglleft"] = 107;
            nextQuery["OE"] = 108;
            nextQuery["bullet"] = 109;
            nextQuery["Zcaron"] = 110;
            nextQuery["bullet"] = 111;
            nextQuery["bullet"] = 112;
            nextQuery["quoteleft"] = 113;
            nextQuery["quoteright"] = 114;
            nextQuery["quotedblleft"] = 115;
            nextQuery["quotedblright"] = 116;
            nextQuery["bullet"] = 117;
            nextQuery["endash"] = 118;
            nextQuery["emdash"] = 119;
            nextQuery["tilde"] = 120;
            nextQuery["trademark"] = 121;
            nextQuery["scaron"] = 122;
            nextQuery["guilsinglright"] = 123;
            nextQuery["oe"] = 124;
            nextQuery["bullet"] = 125;
            nextQuery["zcaron"] = 126;
            nextQuery["Ydieresis"] = 127;
            nextQuery["exclamdown"] = 128;
            nextQuery["cent"] = 129;
            nextQuery["sterling"] = 130;
            nextQuery["currency"] = 131;
            nextQuery["yen"] = 132;
            nextQuery["brokenbar"] = 133;
            nextQuery["section"] = 134;
            nextQuery["dieresis"] = 135;
            nextQuery["copyright"] = 136;
            nextQuery["ordfeminine"] = 137;
            nextQuery["guillemotleft"] = 138;
            nextQuery["logicalnot"] = 139;
            nextQuery["hyphen"] = 140;
            nextQuery["registered"] = 141;
            nextQuery["macron"] = 142;
            nextQuery["degree"] = 143;
            nextQuery["plusminus"] = 144;
            nextQuery["twosuperior"] = 145;
            nextQuery["threesuperior"] = 146;
            nextQuery["acute"] = 147;
            nextQuery["mu"] = 148;
            nextQuery["paragraph"] = 149;
            nextQuery["periodcentered"] = 150;
            nextQuery["cedilla"] = 151;
            nextQuery["onesuperior"] = 152;
            nextQuery["ordmasculine"] = 153;
            nextQuery["guillemotright"] = 154;
            nextQuery["onequarter"] = 155;
            nextQuery["onehalf"] = 156;
            nextQuery["threequarters"] = 157;
            nextQuery["questiondown"] = 158;
            nextQuery["Agrave"] = 159;
            nextQuery["Aacute"] = 160;
            nextQuery["Acircumflex"] = 161;
            nextQuery["Atilde"] = 162;
            nextQuery["Adieresis"] = 163;
            nextQuery["Aring"] = 164;
            nextQuery["AE"] = 165;
            nextQuery["Ccedilla"] = 166;
            nextQuery["Egrave"] = 167;
            nextQuery["Eacute"] = 168;
            nextQuery["Ecircumflex"] = 169;
            nextQuery["Edieresis"] = 170;
            nextQuery["Igrave"] = 171;
            nextQuery["Iacute"] = 172;
            nextQuery["Icircumflex"] = 173;
            nextQuery["Idieresis"] = 174;
            nextQuery["Eth"] = 175;
            nextQuery["Ntilde"] = 176;
            nextQuery["Ograve"] = 177;
            nextQuery["Oacute"] = 178;
            nextQuery["Ocircumflex"] = 179;
            nextQuery["Otilde"] = 180;
            nextQuery["Odieresis"] = 181;
            nextQuery["multiply"] = 182;
            nextQuery["Oslash"] = 183;
            nextQuery["Ugrave"] = 184;
            nextQuery["Uacute"] = 185;
            nextQuery["Ucircumflex"] = 186;
            nextQuery["Udieresis"] = 187;
            nextQuery["Yacute"] = 188;
            nextQuery["Thorn"] = 189;
            nextQuery["germandbls"] = 190;
            nextQuery["agrave"] = 191;
            nextQuery["aacute"] = 192;
            nextQuery["acircumflex"] = 193;
            nextQuery["atilde"] = 194;
            nextQuery["adieresis"] = 195;
            nextQuery["aring"] = 196;
            nextQuery["ae"] = 197;
            nextQuery["ccedilla"] = 198;
            nextQuery["egrave"] = 199;
            nextQuery["eacute"] = 200;
            nextQuery["ecircumflex"] = 201;
            nextQuery["edieresis"] = 202;
            nextQuery["igrave"] = 203;
            nextQuery["iacute"] = 204;
            nextQuery["icircumflex"] = 205;
            nextQuery["idieresis"] = 206;
            nextQuery["eth"] = 207;
            nextQuery["ntilde"] = 208;
            nextQuery["ograve"] = 209;
            nextQuery["oacute"] = 210;
            nextQuery["ocircumflex"] = 211;
            nextQuery["otilde"] = 212;
            nextQuery["odieresis"] = 213;
            nextQuery["divide"] = 214;
            nextQuery["oslash"] = 215;
            nextQuery["ugrave"] = 216;
            nextQuery["uacute"] = 217;
            nextQuery["ucircumflex"] = 218;
            nextQuery["udieresis"] = 219;
            nextQuery["yacute"] = 220;
            nextQuery["thorn"] = 221;
            nextQuery["ydieresis"] = 222;
        }

        /// <summary>
        /// Selects the tables for a font name and initializes the encoding state. The first
        /// character is always dropped before normalizing, so callers must pass a name with a
        /// one-character prefix such as "/Arial,Bold"; an empty string makes Substring throw. If
        /// the canonical name matches none of the branches, parentValues and lineHeader keep their
        /// previous values, while the encoding setup below still runs.
        /// </summary>
        internal void SaveAspect(string rootPath)
        {
            // EnableDisk maps aliases and a ",Regular" suffix to the canonical first name of a
            // colorPosition row, or to "Arial" when nothing matches, so the comparisons below only
            // need canonical spellings.
            rootPath = EnableDisk(rootPath.Substring(1));
            if (rootPath == "Arial")
            {
                // parentValues maps glyph names to positions and lineHeader holds the per-position
                // data; JoinView indexes lineHeader with a position taken from parentValues, so
                // each branch must set both from the same style.
                parentValues = versionAvailable;
                lineHeader = filterLength;
            }
            else if (rootPath == "Arial,Italic")
            {
                parentValues = rootSession;
                lineHeader = lastCategory;
            }
            else if (rootPath == "Arial,Bold")
            {
                parentValues = fontHeader;
                lineHeader = dataAvailable;
            }
            else if (rootPath == "Arial,BoldItalic")
            {
                parentValues = firstVariable;
                lineHeader = querySet;
            }

            else if (rootPath == "Courier New")
            {
                parentValues = currentContainer;
                lineHeader = namesAvailable;
            }
            else if (rootPath == "Courier New,Italic")
            {
                parentValues = firstPath;
                lineHeader = handlerLength;
            }
            else if (rootPath == "Courier New,Bold")
            {
                parentValues = parentQuery;
                lineHeader = versionID;
            }
            else if (rootPath == "Courier New,BoldItalic")
            {
                parentValues = nextQuery;
                lineHeader = firstManager;
            }
            else if (rootPath == "Times New Roman")
            {
                parentValues = propStoreHeader;
                lineHeader = addressLength;
            }
            else if (rootPath == "Times New Roman,Italic")
            {
                parentValues = activeAddress;
                lineHeader = handlerToken;
            }
            else if (rootPath == "Times New Roman,Bold")
            {
                parentValues = childOutput;
                lineHeader = versionCollection;
            }
            else if (rootPath == "Times New Roman,BoldItalic")
            {
                parentValues = parentName;
                lineHeader = fontLength;
            }
            else if (rootPath == "GovernmentFont")
            {
                // The two special fonts also set DeployServer to 4 and record their own name in
                // QuoteMemory; the standard families leave both fields as they were.
                parentValues = valuesPosition;
                lineHeader = windowEnabled;
                DeployServer = 4;
                QuoteMemory = "GovernmentFont";
            }
            else if (rootPath == "GFBarCode")
            {
                parentValues = reasonID;
                lineHeader = wrapperHeader;
                DeployServer = 4;
                QuoteMemory = "GFBarCode";
            }
            #region Initialize
            // Every font selected here gets the same unit bounding box and the same one-record
            // encoding table, whichever branch ran.
            activeCategory = new Rendering.Core.BoundingBox(0, 0, 1, 1);
            keywordsToken = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encodingRecord = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the Windows Unicode BMP pairing used by OpenType cmap
            // records; the record is also tagged with the WinAnsi encoding.
            encodingRecord.PlatformID = 3;
            encodingRecord.EncodingID = 1;
            encodingRecord.Encoding = Core.Encodings.PdfFontEncoding.WinAnsiEncoding;
            // The same record object is stored both in the array returned by ConnectClient and in
            // managerAvailable, so a change made through one is visible through the other.
            keywordsToken[0] = encodingRecord;
            managerAvailable = encodingRecord;
            #endregion
        }

        /// <summary>
        /// Remaps five specific code values to lower codes and passes every other value through
        /// unchanged; for example 8217 becomes 146 while 65 returns 65. Only results below 256 can
        /// be resolved by JoinView.
        /// </summary>
        internal override int LoadMemory(int rootPath)
        {
            if (rootPath == 8211)
                rootPath = 150;
            else if (rootPath == 8216)
                rootPath = 145;
            else if (rootPath == 8217)
                rootPath = 146;
            else if (rootPath == 8220)
                rootPath = 147;
            else if (rootPath == 8221)
                rootPath = 148;
            return rootPath;
        }

        /// <summary>
        /// Glyph building is delegated to a DeploymentAttribute created around this instance on
        /// each call, passing on the code and the target path.
        /// </summary>
        protected override Rendering.Core.Fonts.GlyphDefinition ShowBookmark(int rootPath, double captionCollection, Rendering.Core.ExtensibleGraphicPath addressHeader)
        {
            var filterDescriptor = new DeploymentAttribute(this);
            return filterDescriptor.FindBuilder(rootPath, addressHeader);
        }

        /// <summary>
        /// Resolves a one-byte code to glyph data in two steps: cancelHeader gives the glyph name
        /// for the code, and parentValues gives that name's position in lineHeader. For example, if
        /// cancelHeader[65] were "A" and the Courier New BoldItalic style were selected, nextQuery
        /// yields 33 and the result is lineHeader[33]. A negative code makes the array access
        /// throw. SaveAspect must have run first so parentValues and lineHeader are set.
        /// </summary>
        internal byte[] JoinView(int rootPath)
        {
            var contentAvailable = (byte[])null;
            // Codes of 256 or more, an empty slot, or a name the selected dictionary lacks all
            // leave the result null.
            if (rootPath < 256)
            {
                var dstPrefix = (string)null;
                dstPrefix = cancelHeader[rootPath];
                if (dstPrefix != null)
                {
                    var hasData = 0;
                    if (parentValues.TryGetValue(dstPrefix, out hasData))
                        contentAvailable = lineHeader[hasData];
                }
            }
            return contentAvailable;
        }

        /// <summary>
        /// Reverses the name step of JoinView by scanning cancelHeader from the start and returning
        /// the first code whose name equals the argument. An absent name also yields 0, which
        /// cannot be told apart from a match in slot 0.
        /// </summary>
        internal override int ChangeNode(string rootPath)
        {
            var deviceManager = 0;
            for (var sent = 0; sent < cancelHeader.Length; sent++)
            {
                if (cancelHeader[sent] == rootPath)
                {
                    deviceManager = sent;
                    break;
                }
            }
            return deviceManager;
        }

        /// <summary>
        /// Builds a width table for the font named by rootPath, taking captionCollection as the
        /// glyph name for each code 0 to 255, so that array must hold at least 256 entries. The
        /// family choice mirrors SaveAspect but picks a width array (sizeCollection) alongside the
        /// same name dictionaries, and no field is assigned.
        /// </summary>
        internal static int[] HideStore(string rootPath, string[] captionCollection)
        {
            // Starting from the Arial tables means a canonical name outside the branches below
            // falls back to Arial widths.
            var sizeCollection = urlID;
            var diff = (int[])null;
            var propName = versionAvailable;
            // Same normalization as SaveAspect, including dropping the first character
            // unconditionally.
            rootPath = EnableDisk(rootPath.Substring(1));
            if (rootPath == "Arial")
            {
                sizeCollection = urlID;
                propName = versionAvailable;
            }
            else if (rootPath == "Arial,Italic")
            {
                sizeCollection = rootOptions;
                propName = rootSession;
            }
            else if (rootPath == "Arial,Bold")
            {
                sizeCollection = syncObjectEnabled;
                propName = fontHeader;
            }
            else if (rootPath == "Arial,BoldItalic")
            {
                sizeCollection = variableHandle;
                propName = firstVariable;
            }
            else if (rootPath == "Courier New")
            {
                sizeCollection = rootMessage;
                propName = currentContainer;
            }
            else if (rootPath == "Courier New,Italic")
            {
                sizeCollection = uriHandle;
                propName = firstPath;
            }
            else if (rootPath == "Courier New,Bold")
            {
                sizeCollection = keywordsHandle;
                propName = parentQuery;
            }
            else if (rootPath == "Courier New,BoldItalic")
            {
                sizeCollection = messageAvailable;
                propName = nextQuery;
            }
            else if (rootPath == "Times New Roman")
            {
                sizeCollection = currentFont;
                propName = propStoreHeader;
            }
            else if (rootPath == "Times New Roman,Italic")
            {
                sizeCollection = idCache;
                propName = activeAddress;
            }
            else if (rootPath == "Times New Roman,Bold")
            {
                sizeCollection = windowHeader;
                propName = childOutput;
            }
            else if (rootPath == "Times New Roman,BoldItalic")
            {
                sizeCollection = generatorPosition;
                propName = parentName;
            }
            else if (rootPath == "GovernmentFont")
            {
                sizeCollection = wrapperToken;
                propName = valuesPosition;
            }
            else if (rootPath == "GFBarCode")
            {
                sizeCollection = userDataEnabled;
                propName = reasonID;
            }
            var dstPrefix = 0.0;
            // If the selected width array is null the method returns null instead of an all-zero
            // table.
            if (sizeCollection != null)
            {
                // Three ints per code, 768 in all: the code, the same value again as the font
                // index, and the width.
                diff = new int[256 * 3];
                for (var iPoint = 0; iPoint < 256; iPoint++)
                {
                    // The width is reset for each code so a missing or unknown name yields 0
                    // rather than the previous code's width.
                    dstPrefix = 0;
                    var fontDescription = captionCollection[iPoint];
                    if (fontDescription != null)
                    {
                        var contentSetting = 0;
                        if (propName.TryGetValue(fontDescription, out contentSetting))
                            dstPrefix = (double)sizeCollection[contentSetting];
                    }
                    diff[3 * iPoint] = iPoint;//unicode
                    diff[(3 * iPoint) + 1] = iPoint;//index font
                    // Example: if captionCollection[65] is "A", the dictionary maps "A" to 33 and
                    // sizeCollection[33] is 600, then entries 195, 196 and 197 hold 65, 65 and
                    // 600.
                    diff[(3 * iPoint) + 2] = (int)dstPrefix;//width
                }
            }
            return diff;
        }

        /// <summary>
        /// Reports whether a font name belongs to any row of colorPosition. Unlike the callers of
        /// EnableDisk, it strips the first character only when it is a slash, and it removes every
        /// ",Regular" before the lookup, so "/Arial,Regular" and "Arial" are both checked as
        /// "Arial". Matching uses default string equality, so it is exact and case-sensitive.
        /// </summary>
        internal static bool OrderOptions(string rootPath)
        {
            if (rootPath.StartsWith("/"))
                rootPath = rootPath.Substring(1);
            rootPath = rootPath.Replace(",Regular", "");
            for (var skin = 0; skin < colorPosition.Length; skin++)
            {                
                if (Array.IndexOf(colorPosition[skin], rootPath) != -1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Normalizes a font name to the first entry of the colorPosition row that contains it,
        /// after removing every ",Regular" occurrence. The unmodified argument is never returned:
        /// either a row's first entry or "Arial" comes back.
        /// </summary>
        internal static string EnableDisk(string rootPath)
        {
            var endBlock = rootPath;
            rootPath = rootPath.Replace(",Regular", "");
            // This local flag shares its name with the handlerLength member that SaveAspect reads
            // and hides it inside this method; here it only records whether a row matched.
            var handlerLength = false;
            for (var skin = 0; skin < colorPosition.Length; skin++)
            {
                if (Array.IndexOf(colorPosition[skin], rootPath) != -1)
                {
                    // Rows are searched in order and the first containing row wins, so a name
                    // listed in two rows maps to the earlier row's first entry.
                    endBlock = colorPosition[skin][0];
                    handlerLength = true;
                    break;
                }
            }
            if (!handlerLength)
                endBlock = "Arial"; //шрифт отсутствует, устанавливаем Arial
            return endBlock;
        }
    }
}
