/*
 * Resolves a PDF base-font name to shared static tables and answers glyph-data and width queries
 * from them. QuoteServer reduces a name to the first entry of its alias row in lineInitialized, or
 * to Helvetica. UnregisterContext and GenerateOutline then match that result against fourteen
 * names to choose a glyph-name-to-index dictionary plus an index-keyed array. UnregisterContext
 * stores its choice on the instance for DetachAspect, which goes from character code to glyph name
 * through keywordsAvailable and then to a byte array. GenerateOutline builds a per-code width
 * table, and CheckReference and SaveActivator fill two of the dictionaries.
 */
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using System;
using System.Collections.Generic;

using System.Text;

namespace MivaFen.Render.Uwp    
{
    internal partial class MenuTable : StubSettings
    {
        /// <summary>
        /// Builds the glyph-name-to-index dictionary that UnregisterContext and GenerateOutline
        /// select for Courier-Oblique, pairing it with keywordsSet and nextUrl respectively. Each
        /// number is a position in those paired arrays, so changing one here changes which entry
        /// that name reads. It has to have run before either method selects Courier-Oblique.
        /// </summary>
        private static void CheckReference()
        {
            // A fresh dictionary replaces any earlier one, so running this again rebuilds the map
            // from scratch instead of adding to it.
            MenuTable.lockCache = new Dictionary<string, int>();
            // Indices 0 to 94 follow printable ASCII order shifted down by 32: space, ASCII 32, is
            // 0, and the letter A, ASCII 65, lands at 33.
            MenuTable.lockCache["space"] = 0;
            MenuTable.lockCache["exclam"] = 1;
            MenuTable.lockCache["quotedbl"] = 2;
            MenuTable.lockCache["numbersign"] = 3;
            MenuTable.lockCache["dollar"] = 4;
            MenuTable.lockCache["percent"] = 5;
            MenuTable.lockCache["ampersand"] = 6;
            MenuTable.lockCache["quotesingle"] = 7;
            MenuTable.lockCache["parenleft"] = 8;
            MenuTable.lockCache["parenright"] = 9;
            MenuTable.lockCache["asterisk"] = 10;
            MenuTable.lockCache["plus"] = 11;
            MenuTable.lockCache["comma"] = 12;
            MenuTable.lockCache["hyphen"] = 13;
            MenuTable.lockCache["period"] = 14;
            MenuTable.lockCache["slash"] = 15;
            MenuTable.lockCache["zero"] = 16;
            MenuTable.lockCache["one"] = 17;
            MenuTable.lockCache["two"] = 18;
            MenuTable.lockCache["three"] = 19;
            MenuTable.lockCache["four"] = 20;
            MenuTable.lockCache["five"] = 21;
            MenuTable.lockCache["six"] = 22;
            MenuTable.lockCache["seven"] = 23;
            MenuTable.lockCache["eight"] = 24;
            MenuTable.lockCache["nine"] = 25;
            MenuTable.lockCache["colon"] = 26;
            MenuTable.lockCache["semicolon"] = 27;
            MenuTable.lockCache["less"] = 28;
            MenuTable.lockCache["equal"] = 29;
            MenuTable.lockCache["greater"] = 30;
            MenuTable.lockCache["question"] = 31;
            MenuTable.lockCache["at"] = 32;
            MenuTable.lockCache["A"] = 33;
            MenuTable.lockCache["B"] = 34;
            MenuTable.lockCache["C"] = 35;
            MenuTable.lockCache["D"] = 36;
            MenuTable.lockCache["E"] = 37;
            MenuTable.lockCache["F"] = 38;
            MenuTable.lockCache["G"] = 39;
            MenuTable.lockCache["H"] = 40;
            MenuTable.lockCache["I"] = 41;
            MenuTable.lockCache["J"] = 42;
            MenuTable.lockCache["K"] = 43;
            MenuTable.lockCache["L"] = 44;
            MenuTable.lockCache["M"] = 45;
            MenuTable.lockCache["N"] = 46;
            MenuTable.lockCache["O"] = 47;
            MenuTable.lockCache["P"] = 48;
            MenuTable.lockCache["Q"] = 49;
            MenuTable.lockCache["R"] = 50;
            MenuTable.lockCache["S"] = 51;
            MenuTable.lockCache["T"] = 52;
            MenuTable.lockCache["U"] = 53;
            MenuTable.lockCache["V"] = 54;
            MenuTable.lockCache["W"] = 55;
            MenuTable.lockCache["X"] = 56;
            MenuTable.lockCache["Y"] = 57;
            MenuTable.lockCache["Z"] = 58;
            MenuTable.lockCache["bracketleft"] = 59;
            MenuTable.lockCache["backslash"] = 60;
            MenuTable.lockCache["bracketright"] = 61;
            MenuTable.lockCache["asciicircum"] = 62;
            MenuTable.lockCache["underscore"] = 63;
            MenuTable.lockCache["grave"] = 64;
            // Lowercase letters keep the same shift, so a, ASCII 97, lands at 65.
            MenuTable.lockCache["a"] = 65;
            MenuTable.lockCache["b"] = 66;
            MenuTable.lockCache["c"] = 67;
            MenuTable.lockCache["d"] = 68;
            MenuTable.lockCache["e"] = 69;
            MenuTable.lockCache["f"] = 70;
            MenuTable.lockCache["g"] = 71;
            MenuTable.lockCache["h"] = 72;
            MenuTable.lockCache["i"] = 73;
            MenuTable.lockCache["j"] = 74;
            MenuTable.lockCache["k"] = 75;
            MenuTable.lockCache["l"] = 76;
            MenuTable.lockCache["m"] = 77;
            MenuTable.lockCache["n"] = 78;
            MenuTable.lockCache["o"] = 79;
            MenuTable.lockCache["p"] = 80;
            MenuTable.lockCache["q"] = 81;
            MenuTable.lockCache["r"] = 82;
            MenuTable.lockCache["s"] = 83;
            MenuTable.lockCache["t"] = 84;
            MenuTable.lockCache["u"] = 85;
            MenuTable.lockCache["v"] = 86;
            MenuTable.lockCache["w"] = 87;
            MenuTable.lockCache["x"] = 88;
            MenuTable.lockCache["y"] = 89;
            MenuTable.lockCache["z"] = 90;
            MenuTable.lockCache["braceleft"] = 91;
            MenuTable.lockCache["bar"] = 92;
            MenuTable.lockCache["braceright"] = 93;
            MenuTable.lockCache["asciitilde"] = 94;
            // The dictionary indexer overwrites a repeated key, so bullet is assigned here and
            // again at 97, 109, 111, 112, 117 and 125. Only the last, 125, remains, and no name in
            // this map resolves to the earlier numbers.
            MenuTable.lockCache["bullet"] = 95;
            MenuTable.lockCache["Euro"] = 96;
            MenuTable.lockCache["bullet"] = 97;
            MenuTable.lockCache["quotesinglbase"] = 98;
            MenuTable.lockCache["florin"] = 99;
            MenuTable.lockCache["quotedblbase"] = 100;
            MenuTable.lockCache["ellipsis"] = 101;
            MenuTable.lockCache["dagger"] = 102;
            MenuTable.lockCache["daggerdbl"] = 103;
            MenuTable.lockCache["circumflex"] = 104;
            MenuTable.lockCache["perthousand"] = 105;
            MenuTable.lockCache["Scaron"] = 106;
            MenuTable.lockCache["guilsinglleft"] = 107;
            MenuTable.lockCache["OE"] = 108;
            MenuTable.lockCache["bullet"] = 109;
            MenuTable.lockCache["Zcaron"] = 110;
            MenuTable.lockCache["bullet"] = 111;
            MenuTable.lockCache["bullet"] = 112;
            MenuTable.lockCache["quoteleft"] = 113;
            MenuTable.lockCache["quoteright"] = 114;
            MenuTable.lockCache["quotedblleft"] = 115;
            MenuTable.lockCache["quotedblright"] = 116;
            MenuTable.lockCache["bullet"] = 117;
            MenuTable.lockCache["endash"] = 118;
            MenuTable.lockCache["emdash"] = 119;
            MenuTable.lockCache["tilde"] = 120;
            MenuTable.lockCache["trademark"] = 121;
            MenuTable.lockCache["scaron"] = 122;
            MenuTable.lockCache["guilsinglright"] = 123;
            MenuTable.lockCache["oe"] = 124;
            MenuTable.lockCache["bullet"] = 125;
            MenuTable.lockCache["zcaron"] = 126;
            MenuTable.lockCache["Ydieresis"] = 127;
            // From here on each index is the Latin-1 code minus 33. For example, exclamdown, 161,
            // is 128, and ydieresis, 255, is 222.
            MenuTable.lockCache["exclamdown"] = 128;
            MenuTable.lockCache["cent"] = 129;
            MenuTable.lockCache["sterling"] = 130;
            MenuTable.lockCache["currency"] = 131;
            MenuTable.lockCache["yen"] = 132;
            MenuTable.lockCache["brokenbar"] = 133;
            MenuTable.lockCache["section"] = 134;
            MenuTable.lockCache["dieresis"] = 135;
            MenuTable.lockCache["copyright"] = 136;
            MenuTable.lockCache["ordfeminine"] = 137;
            MenuTable.lockCache["guillemotleft"] = 138;
            MenuTable.lockCache["logicalnot"] = 139;
            // hyphen was already set to 13 above; this line overwrites it, so a hyphen lookup
            // gives 140 and no name maps to 13.
            MenuTable.lockCache["hyphen"] = 140;
            MenuTable.lockCache["registered"] = 141;
            MenuTable.lockCache["macron"] = 142;
            MenuTable.lockCache["degree"] = 143;
            MenuTable.lockCache["plusminus"] = 144;
            MenuTable.lockCache["twosuperior"] = 145;
            MenuTable.lockCache["threesuperior"] = 146;
            MenuTable.lockCache["acute"] = 147;
            MenuTable.lockCache["mu"] = 148;
            MenuTable.lockCache["paragraph"] = 149;
            MenuTable.lockCache["periodcentered"] = 150;
            MenuTable.lockCache["cedilla"] = 151;
            MenuTable.lockCache["onesuperior"] = 152;
            MenuTable.lockCache["ordmasculine"] = 153;
            MenuTable.lockCache["guillemotright"] = 154;
            MenuTable.lockCache["onequarter"] = 155;
            MenuTable.lockCache["onehalf"] = 156;
            MenuTable.lockCache["threequarters"] = 157;
            MenuTable.lockCache["questiondown"] = 158;
            // Accented capitals keep the code-minus-33 rule: Agrave, 192, is 159.
            MenuTable.lockCache["Agrave"] = 159;
            MenuTable.lockCache["Aacute"] = 160;
            MenuTable.lockCache["Acircumflex"] = 161;
            MenuTable.lockCache["Atilde"] = 162;
            MenuTable.lockCache["Adieresis"] = 163;
            MenuTable.lockCache["Aring"] = 164;
            MenuTable.lockCache["AE"] = 165;
            MenuTable.lockCache["Ccedilla"] = 166;
            MenuTable.lockCache["Egrave"] = 167;
            MenuTable.lockCache["Eacute"] = 168;
            MenuTable.lockCache["Ecircumflex"] = 169;
            MenuTable.lockCache["Edieresis"] = 170;
            MenuTable.lockCache["Igrave"] = 171;
            MenuTable.lockCache["Iacute"] = 172;
            MenuTable.lockCache["Icircumflex"] = 173;
            MenuTable.lockCache["Idieresis"] = 174;
            MenuTable.lockCache["Eth"] = 175;
            MenuTable.lockCache["Ntilde"] = 176;
            MenuTable.lockCache["Ograve"] = 177;
            MenuTable.lockCache["Oacute"] = 178;
            MenuTable.lockCache["Ocircumflex"] = 179;
            MenuTable.lockCache["Otilde"] = 180;
            MenuTable.lockCache["Odieresis"] = 181;
            MenuTable.lockCache["multiply"] = 182;
            MenuTable.lockCache["Oslash"] = 183;
            MenuTable.lockCache["Ugrave"] = 184;
            MenuTable.lockCache["Uacute"] = 185;
            MenuTable.lockCache["Ucircumflex"] = 186;
            MenuTable.lockCache["Udieresis"] = 187;
            MenuTable.lockCache["Yacute"] = 188;
            MenuTable.lockCache["Thorn"] = 189;
            MenuTable.lockCache["germandbls"] = 190;
            MenuTable.lockCache["agrave"] = 191;
            MenuTable.lockCache["aacute"] = 192;
            MenuTable.lockCache["acircumflex"] = 193;
            MenuTable.lockCache["atilde"] = 194;
            MenuTable.lockCache["adieresis"] = 195;
            MenuTable.lockCache["aring"] = 196;
            MenuTable.lockCache["ae"] = 197;
            MenuTable.lockCache["ccedilla"] = 198;
            MenuTable.lockCache["egrave"] = 199;
            MenuTable.lockCache["eacute"] = 200;
            MenuTable.lockCache["ecircumflex"] = 201;
            MenuTable.lockCache["edieresis"] = 202;
            MenuTable.lockCache["igrave"] = 203;
            MenuTable.lockCache["iacute"] = 204;
            MenuTable.lockCache["icircumflex"] = 205;
            MenuTable.lockCache["idieresis"] = 206;
            MenuTable.lockCache["eth"] = 207;
            MenuTable.lockCache["ntilde"] = 208;
            MenuTable.lockCache["ograve"] = 209;
            MenuTable.lockCache["oacute"] = 210;
            MenuTable.lockCache["ocircumflex"] = 211;
            MenuTable.lockCache["otilde"] = 212;
            MenuTable.lockCache["odieresis"] = 213;
            MenuTable.lockCache["divide"] = 214;
            MenuTable.lockCache["oslash"] = 215;
            MenuTable.lockCache["ugrave"] = 216;
            MenuTable.lockCache["uacute"] = 217;
            MenuTable.lockCache["ucircumflex"] = 218;
            MenuTable.lockCache["udieresis"] = 219;
            MenuTable.lockCache["yacute"] = 220;
            MenuTable.lockCache["thorn"] = 221;
            // ydieresis at 222 is the highest index here, so a paired array needs at least 223
            // entries for every name in this map to be readable.
            MenuTable.lockCache["ydieresis"] = 222;
        }

        /// <summary>
        /// Exposes the encoding-record array that UnregisterContext installs; after that call it
        /// holds one Windows Unicode record.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ListDirectory
        {
            get
            {
                // The stored array itself is returned, not a copy, so writing into it changes this
                // font's state.
                return this.namesAvailable;
            }
        }

        /// <summary>
        /// Configures this instance for a named base font. It normalizes the name, selects the
        /// static glyph-name dictionary and indexed array that DetachAspect reads, and resets the
        /// bounding box and encoding records. DetachAspect depends on messageList and variableToken
        /// being set here, so this call has to come first.
        /// </summary>
        internal void UnregisterContext(String valuesDisposed)
        {
            // The first character is dropped unconditionally, unlike HideTemplate, which drops
            // only a leading slash. The argument therefore needs at least one character or
            // Substring throws. For example, /Times Roman becomes Times Roman, and QuoteServer
            // then strips the space and looks up TimesRoman.
            valuesDisposed = QuoteServer(valuesDisposed.Substring(1));

            // These exact, case-sensitive comparisons decide the tables. A canonical name that
            // matches none of the fourteen branches leaves messageList and variableToken holding
            // whatever they held before the call.
            if (valuesDisposed == "Helvetica")
            {
                // messageList maps a glyph name to an index, and variableToken is indexed by that
                // number to give a byte array, which is how DetachAspect reads the pair.
                this.messageList = MenuTable.outputID;
                this.variableToken = MenuTable.optionsHeader;
            }
            else
                if (valuesDisposed == "Helvetica-Bold")
                {
                    this.messageList = MenuTable.addressCollection;
                    this.variableToken = MenuTable.firstMessage;
                }
                else
                    if (valuesDisposed == "Helvetica-BoldOblique")
                    {
                        this.messageList = MenuTable.captionCache;
                        this.variableToken = MenuTable.userDataID;
                    }
                    else
                        if (valuesDisposed == "Helvetica-Oblique")
                        {
                            this.messageList = MenuTable.currentNames;
                            this.variableToken = MenuTable.addressLength;
                        }
                        else
                            if (valuesDisposed == "Courier")
                            {
                                this.messageList = MenuTable.queryHeader;
                                this.variableToken = MenuTable.outputInstance;
                            }
                            else
                                if (valuesDisposed == "Courier-Bold")
                                {
                                    this.messageList = MenuTable.managerCache;
                                    this.variableToken = MenuTable.nextFont;
                                }
                                else
                                    if (valuesDisposed == "Courier-BoldOblique")
                                    {
                                        this.messageList = MenuTable.dataHandle;
                                        this.variableToken = MenuTable.generatorHeader;
                                    }
                                    else
                                        if (valuesDisposed == "Courier-Oblique")
                                        {
                                            this.messageList = MenuTable.lockCache;
                                            this.variableToken = MenuTable.keywordsSet;
                                        }
                                        else
                                            if (valuesDisposed == "Times-Roman")
                                            {
                                                this.messageList = MenuTable.variableInitialized;
                                                this.variableToken = MenuTable.reasonInitialized;
                                            }
                                            else
                                                if (valuesDisposed == "Times-Bold")
                                                {
                                                    this.messageList = MenuTable.firstLock;
                                                    this.variableToken = MenuTable.containerLength;
                                                }
                                                else
                                                    if (valuesDisposed == "Times-BoldItalic")
                                                    {
                                                        this.messageList = MenuTable.parentCategory;
                                                        this.variableToken = MenuTable.propStoreHeader;
                                                    }
                                                    else
                                                        if (valuesDisposed == "Times-Italic")
                                                        {
                                                            this.messageList = MenuTable.optionsInitialized;
                                                            this.variableToken = MenuTable.versionList;
                                                        }
                                                        else
                                                            if (valuesDisposed == "Symbol")
                                                            {
                                                                this.messageList = MenuTable.url;
                                                                this.variableToken = MenuTable.nameHandle;
                                                                // Only Symbol and ZapfDingbats also change the
                                                                // base-class settings; the other twelve branches
                                                                // leave EnableResource and AllocateCondition
                                                                // untouched.
                                                                base.EnableResource = 4;
                                                                base.AllocateCondition = "Symbol";
                                                            }
                                                            else
                                                                if (valuesDisposed == "ZapfDingbats")
                                                                {
                                                                    this.messageList = MenuTable.valuesInitialized;
                                                                    this.variableToken = MenuTable.lineHeader;
                                                                    base.EnableResource = 4;
                                                                    base.AllocateCondition = "ZapfDingbats";
                                                                }

            // Every call resets the bounding box to the one from (0, 0) to (1, 1), whichever font
            // was matched.
            this.nodeDisposed = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            // A new one-element array replaces the previous one, so ListDirectory hands out a
            // different array after each call.
            this.namesAvailable = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];

            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encodingRecordTable = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pairing for Windows with the Unicode
            // BMP, which is what readers of ListDirectory will see.
            encodingRecordTable.PlatformID = (UInt16)3;
            encodingRecordTable.EncodingID = (UInt16)1;
            // The record's byte encoding is WinAnsi whichever font was chosen, including Symbol
            // and ZapfDingbats.
            encodingRecordTable.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.WinAnsiEncoding;
            namesAvailable[0] = encodingRecordTable;

            // The same record is also kept in userDataInitialized, alongside the array slot.
            this.userDataInitialized = encodingRecordTable;
        }

        /// <summary>
        /// Converts the Unicode code points of the en and em dashes and the four curly quotes to their
        /// WinAnsi byte codes. For example, 8216 (U+2018) becomes 145 (0x91).
        /// </summary>
        internal override int InsertOutline(int valuesDisposed)
        {
            // Only these six code points are remapped. Every other value, including code points
            // above 255 outside this list such as 8226, comes back unchanged.
            switch (valuesDisposed)
            {
                case 8211:
                    valuesDisposed = 150; // endash
                    break;

                case 8212:
                    valuesDisposed = 151; // emdash
                    break;

                case 8216:
                    valuesDisposed = 145; // quoteleft
                    break;

                case 8217:
                    valuesDisposed = 146; // quoteright
                    break;

                case 8220:
                    valuesDisposed = 147; // quotedblleft
                    break;

                case 8221:
                    valuesDisposed = 148; // quotedblright
                    break;
            }

            // The argument variable doubles as the result, so values matching no case need no
            // default branch.
            return valuesDisposed;
        }

        /// <summary>
        /// Creates a fresh ContextInvoker around this font on each call and returns whatever its
        /// DetachMethod builds for the code and the target path.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition FormatBuilder(int valuesDisposed, double activeTimer, MivaFen.Rendering.Core.ExtensibleGraphicPath currentContainer)
        {
            ContextInvoker invoker = new ContextInvoker(this);
            return invoker.DetachMethod(valuesDisposed, currentContainer);
        }

        /// <summary>
        /// Returns the byte array stored for a single-byte character code. It goes from code to
        /// glyph name through keywordsAvailable, from name to index through messageList, then from
        /// index to an entry of variableToken. Null comes back when the code is 256 or more, when
        /// the slot has no name, or when the current font's dictionary lacks the name.
        /// </summary>
        internal Byte[] DetachAspect(int valuesDisposed)
        {
            Byte[] glyphArray = null;

            // Codes of 256 and above skip the lookup entirely. A negative code passes this test
            // and reaches the array index directly.
            if (valuesDisposed < 256)
            {
                String keywordSet = null;

                // keywordsAvailable turns the code into a glyph name; a null slot ends the lookup
                // with a null result.
                keywordSet = keywordsAvailable[valuesDisposed];

                if (keywordSet != null)
                {
                    Int32 index = 0;

                    // Worked case: if keywordsAvailable[65] is A and messageList is the Helvetica
                    // map outputID, TryGetValue yields 33 and the result is variableToken[33].
                    if (this.messageList.TryGetValue(keywordSet, out index))
                    {
                        // The array comes straight from a shared static table, not copied, so
                        // writing into it changes it for every instance using that font.
                        glyphArray = this.variableToken[index];
                    }
                }
            }

            return glyphArray;
        }

        /// <summary>
        /// Finds the first position in keywordsAvailable whose glyph name equals the argument,
        /// using case-sensitive ordinal string equality.
        /// </summary>
        internal override Int32 EditForm(String valuesDisposed)
        {
            // 0 is both the not-found result and a real position, so a caller cannot tell a
            // missing name from one stored at code 0.
            Int32 result = 0;

            // The linear scan stops at the first match, so a name listed at several codes always
            // reports the lowest one.
            for (Int32 i = 0; i < keywordsAvailable.Length; i++)
            {
                if (keywordsAvailable[i] == valuesDisposed)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a glyph-width table for a base font under a given encoding. The font name picks a
        /// static width array and dictionary, then each code's glyph name in activeTimer is looked
        /// up to find its width. The result holds 768 integers as consecutive triples and is null
        /// only when the selected width array is null.
        /// </summary>
        internal static Int32[] GenerateOutline(String valuesDisposed, String[] activeTimer)
        {
            // These defaults equal the Helvetica branch, so a canonical name that matches none of
            // the fourteen branches still gets Helvetica's widths and names.
            Int32[] widths = MenuTable.managerPosition;
            Int32[] result = null;
            Dictionary<String, Int32> nameMap = MenuTable.outputID;

            // As in UnregisterContext, the first character is always removed before QuoteServer
            // resolves the alias, so an empty string makes Substring throw.
            valuesDisposed = QuoteServer(valuesDisposed.Substring(1));

            // Each branch pairs the same dictionary that UnregisterContext uses for that font with
            // a width array. The two methods must stay in step when a font's tables change.
            if (valuesDisposed == "Helvetica")
            {
                // Helvetica's dictionary is outputID, the one SaveActivator fills.
                widths = MenuTable.managerPosition;
                nameMap = MenuTable.outputID;
            }
            else
                if (valuesDisposed == "Helvetica-Bold")
                {
                    widths = MenuTable.previousMessage;
                    nameMap = MenuTable.addressCollection;
                }
                else
                    if (valuesDisposed == "Helvetica-BoldOblique")
                    {
                        widths = MenuTable.lastCategory;
                        nameMap = MenuTable.captionCache;
                    }
                    else
                        if (valuesDisposed == "Helvetica-Oblique")
                        {
                            widths = MenuTable.wrapperDisposed;
                            nameMap = MenuTable.currentNames;
                        }
                        else
                            if (valuesDisposed == "Courier")
                            {
                                widths = MenuTable.firstFont;
                                nameMap = MenuTable.queryHeader;
                            }
                            else
                                if (valuesDisposed == "Courier-Bold")
                                {
                                    widths = MenuTable.activeVariable;
                                    nameMap = MenuTable.managerCache;
                                }
                                else
                                    if (valuesDisposed == "Courier-BoldOblique")
                                    {
                                        widths = MenuTable.previousUri;
                                        nameMap = MenuTable.dataHandle;
                                    }
                                    else
                                        if (valuesDisposed == "Courier-Oblique")
                                        {
                                            // Courier-Oblique reads lockCache, which
                                            // CheckReference fills.
                                            widths = MenuTable.nextUrl;
                                            nameMap = MenuTable.lockCache;
                                        }
                                        else
                                            if (valuesDisposed == "Times-Roman")
                                            {
                                                widths = MenuTable.sessionCache;
                                                nameMap = MenuTable.variableInitialized;
                                            }
                                            else
                                                if (valuesDisposed == "Times-Bold")
                                                {
                                                    widths = MenuTable.cancelHeader;
                                                    nameMap = MenuTable.firstLock;
                                                }
                                                else
                                                    if (valuesDisposed == "Times-BoldItalic")
                                                    {
                                                        widths = MenuTable.firstPath;
                                                        nameMap = MenuTable.parentCategory;
                                                    }
                                                    else
                                                        if (valuesDisposed == "Times-Italic")
                                                        {
                                                            widths = MenuTable.versionMap;
                                                            nameMap = MenuTable.optionsInitialized;
                                                        }
                                                        else
                                                            if (valuesDisposed == "Symbol")
                                                            {
                                                                // Symbol and ZapfDingbats get their own pairs here,
                                                                // but unlike UnregisterContext nothing else is set
                                                                // for them.
                                                                widths = MenuTable.dataHeader;
                                                                nameMap = MenuTable.url;
                                                            }
                                                            else
                                                                if (valuesDisposed == "ZapfDingbats")
                                                                {
                                                                    widths = MenuTable.previousContainer;
                                                                    nameMap = MenuTable.valuesInitialized;
                                                                }

            Double width = 0.0;

            // A null width array for the chosen font makes the method return null instead of a
            // table.
            if (widths != null)
            {
                // 256 codes times 3 slots gives 768 entries; code i occupies indices 3i, 3i+1 and
                // 3i+2.
                result = new Int32[256 * 3];

                for (Int32 i = 0; i < 256; i++)
                {
                    // The width resets on each pass, so a code with no glyph name, or a name
                    // missing from the dictionary, records 0 rather than the previous code's
                    // width.
                    width = 0.0;

                    // activeTimer is read at indices 0 to 255, so it must hold at least 256
                    // entries; a null entry means no glyph at that code.
                    String glyphName = activeTimer[i];

                    if (glyphName != null)
                    {
                        Int32 index = 0;

                        if (nameMap.TryGetValue(glyphName, out index))
                        {
                            width = widths[index];
                        }
                    }

                    // The first and second slots both carry the code itself. For code 32 named
                    // space under Helvetica, entries 96 to 98 are 32, 32 and managerPosition[0].
                    result[3 * i] = i;
                    result[3 * i + 1] = i;
                    // The width came from an Int32 array by way of a double, so the cast returns
                    // the stored integer unchanged.
                    result[3 * i + 2] = (Int32)width;
                }
            }

            return result;
        }

        /// <summary>
        /// Reports whether a font name appears anywhere in any alias row of lineInitialized, after
        /// dropping an optional leading slash and all spaces.
        /// </summary>
        internal static Boolean HideTemplate(String valuesDisposed)
        {
            if (valuesDisposed.StartsWith("/"))
            {
                valuesDisposed = valuesDisposed.Substring(1);
            }

            // Only plain space characters are removed; tabs and other whitespace stay in the
            // compared string.
            valuesDisposed = valuesDisposed.Replace(" ", "");

            for (Int32 i = 0; i < MenuTable.lineInitialized.Length; i++)
            {
                // Array.IndexOf uses default string equality, so matching is exact and
                // case-sensitive. For example, /Times Roman is tested as TimesRoman.
                if (Array.IndexOf(MenuTable.lineInitialized[i], valuesDisposed) != -1)
                {
                    return true;
                }
            }

            // A name found in no row gives false; the search changes no state.
            return false;
        }

        /// <summary>
        /// Maps a font name to the canonical name of its alias row. Spaces are removed, the rows of
        /// lineInitialized are searched in order, and the first entry of the first row containing
        /// the name is returned. A name found in no row yields Helvetica, so the result is always
        /// either a row's first entry or Helvetica.
        /// </summary>
        internal static String QuoteServer(String valuesDisposed)
        {
            // This initial value never survives: it is replaced below either by a row's first
            // entry or by Helvetica.
            String result = valuesDisposed;

            // Unlike HideTemplate, no leading slash is stripped here; both callers drop the first
            // character beforehand.
            valuesDisposed = valuesDisposed.Replace(" ", "");

            Boolean found = false;

            // Rows are checked in order and the loop breaks on the first hit, so if a name appears
            // in two rows the earlier row decides.
            for (Int32 i = 0; i < MenuTable.lineInitialized.Length; i++)
            {
                if (Array.IndexOf(MenuTable.lineInitialized[i], valuesDisposed) != -1)
                {
                    // Element 0 of the row is the canonical name. It is returned as stored,
                    // without the space removal applied to the input.
                    result = MenuTable.lineInitialized[i][0];
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // Unknown names fall back to Helvetica, which is also GenerateOutline's default
                // table choice.
                result = "Helvetica";
            }

            return result;
        }

        /// <summary>
        /// Builds outputID, the Helvetica glyph-name dictionary. It has the same name-to-index
        /// layout as CheckReference's map plus one extra name, minus, at 223. Every lookup that
        /// selects Helvetica, including the fallback for unknown names, reads this map, so it must
        /// be filled first.
        /// </summary>
        private static void SaveActivator()
        {
            // A new dictionary replaces any previous one, so repeated calls rebuild the map rather
            // than add to it.
            MenuTable.outputID = new Dictionary<string, int>();
            // As in CheckReference, space starts at 0 and ASCII characters sit 32 below their
            // codes.
            MenuTable.outputID["space"] = 0;
            MenuTable.outputID["exclam"] = 1;
            MenuTable.outputID["quotedbl"] = 2;
            MenuTable.outputID["numbersign"] = 3;
            MenuTable.outputID["dollar"] = 4;
            MenuTable.outputID["percent"] = 5;
            MenuTable.outputID["ampersand"] = 6;
            MenuTable.outputID["quotesingle"] = 7;
            MenuTable.outputID["parenleft"] = 8;
            MenuTable.outputID["parenright"] = 9;
            MenuTable.outputID["asterisk"] = 10;
            MenuTable.outputID["plus"] = 11;
            MenuTable.outputID["comma"] = 12;
            MenuTable.outputID["hyphen"] = 13;
            MenuTable.outputID["period"] = 14;
            MenuTable.outputID["slash"] = 15;
            MenuTable.outputID["zero"] = 16;
            MenuTable.outputID["one"] = 17;
            MenuTable.outputID["two"] = 18;
            MenuTable.outputID["three"] = 19;
            MenuTable.outputID["four"] = 20;
            MenuTable.outputID["five"] = 21;
            MenuTable.outputID["six"] = 22;
            MenuTable.outputID["seven"] = 23;
            MenuTable.outputID["eight"] = 24;
            MenuTable.outputID["nine"] = 25;
            MenuTable.outputID["colon"] = 26;
            MenuTable.outputID["semicolon"] = 27;
            MenuTable.outputID["less"] = 28;
            MenuTable.outputID["equal"] = 29;
            MenuTable.outputID["greater"] = 30;
            MenuTable.outputID["question"] = 31;
            MenuTable.outputID["at"] = 32;
            MenuTable.outputID["A"] = 33;
            MenuTable.outputID["B"] = 34;
            MenuTable.outputID["C"] = 35;
            MenuTable.outputID["D"] = 36;
            MenuTable.outputID["E"] = 37;
            MenuTable.outputID["F"] = 38;
            MenuTable.outputID["G"] = 39;
            MenuTable.outputID["H"] = 40;
            MenuTable.outputID["I"] = 41;
            MenuTable.outputID["J"] = 42;
            MenuTable.outputID["K"] = 43;
            MenuTable.outputID["L"] = 44;
            MenuTable.outputID["M"] = 45;
            MenuTable.outputID["N"] = 46;
            MenuTable.outputID["O"] = 47;
            MenuTable.outputID["P"] = 48;
            MenuTable.outputID["Q"] = 49;
            MenuTable.outputID["R"] = 50;
            MenuTable.outputID["S"] = 51;
            MenuTable.outputID["T"] = 52;
            MenuTable.outputID["U"] = 53;
            MenuTable.outputID["V"] = 54;
            MenuTable.outputID["W"] = 55;
            MenuTable.outputID["X"] = 56;
            MenuTable.outputID["Y"] = 57;
            MenuTable.outputID["Z"] = 58;
            MenuTable.outputID["bracketleft"] = 59;
            MenuTable.outputID["backslash"] = 60;
            MenuTable.outputID["bracketright"] = 61;
            MenuTable.outputID["asciicircum"] = 62;
            MenuTable.outputID["underscore"] = 63;
            MenuTable.outputID["grave"] = 64;
            MenuTable.outputID["a"] = 65;
            MenuTable.outputID["b"] = 66;
            MenuTable.outputID["c"] = 67;
            MenuTable.outputID["d"] = 68;
            MenuTable.outputID["e"] = 69;
            MenuTable.outputID["f"] = 70;
            MenuTable.outputID["g"] = 71;
            MenuTable.outputID["h"] = 72;
            MenuTable.outputID["i"] = 73;
            MenuTable.outputID["j"] = 74;
            MenuTable.outputID["k"] = 75;
            MenuTable.outputID["l"] = 76;
            MenuTable.outputID["m"] = 77;
            MenuTable.outputID["n"] = 78;
            MenuTable.outputID["o"] = 79;
            MenuTable.outputID["p"] = 80;
            MenuTable.outputID["q"] = 81;
            MenuTable.outputID["r"] = 82;
            MenuTable.outputID["s"] = 83;
            MenuTable.outputID["t"] = 84;
            MenuTable.outputID["u"] = 85;
            MenuTable.outputID["v"] = 86;
            MenuTable.outputID["w"] = 87;
            MenuTable.outputID["x"] = 88;
            MenuTable.outputID["y"] = 89;
            MenuTable.outputID["z"] = 90;
            MenuTable.outputID["braceleft"] = 91;
            MenuTable.outputID["bar"] = 92;
            MenuTable.outputID["braceright"] = 93;
            MenuTable.outputID["asciitilde"] = 94;
            // bullet is reassigned at 97, 109, 111, 112, 117 and 125, and the dictionary keeps
            // only 125.
            MenuTable.outputID["bullet"] = 95;
            MenuTable.outputID["Euro"] = 96;
            MenuTable.outputID["bullet"] = 97;
            MenuTable.outputID["quotesinglbase"] = 98;
            MenuTable.outputID["florin"] = 99;
            MenuTable.outputID["quotedblbase"] = 100;
            MenuTable.outputID["ellipsis"] = 101;
            MenuTable.outputID["dagger"] = 102;
            MenuTable.outputID["daggerdbl"] = 103;
            MenuTable.outputID["circumflex"] = 104;
            MenuTable.outputID["perthousand"] = 105;
            MenuTable.outputID["Scaron"] = 106;
            MenuTable.outputID["guilsinglleft"] = 107;
            MenuTable.outputID["OE"] = 108;
            MenuTable.outputID["bullet"] = 109;
            MenuTable.outputID["Zcaron"] = 110;
            MenuTable.outputID["bullet"] = 111;
            MenuTable.outputID["bullet"] = 112;
            MenuTable.outputID["quoteleft"] = 113;
            MenuTable.outputID["quoteright"] = 114;
            MenuTable.outputID["quotedblleft"] = 115;
            MenuTable.outputID["quotedblright"] = 116;
            MenuTable.outputID["bullet"] = 117;
            MenuTable.outputID["endash"] = 118;
            MenuTable.outputID["emdash"] = 119;
            MenuTable.outputID["tilde"] = 120;
            MenuTable.outputID["trademark"] = 121;
            MenuTable.outputID["scaron"] = 122;
            MenuTable.outputID["guilsinglright"] = 123;
            MenuTable.outputID["oe"] = 124;
            MenuTable.outputID["bullet"] = 125;
            MenuTable.outputID["zcaron"] = 126;
            MenuTable.outputID["Ydieresis"] = 127;
            MenuTable.outputID["exclamdown"] = 128;
            MenuTable.outputID["cent"] = 129;
            MenuTable.outputID["sterling"] = 130;
            MenuTable.outputID["currency"] = 131;
            MenuTable.outputID["yen"] = 132;
            MenuTable.outputID["brokenbar"] = 133;
            MenuTable.outputID["section"] = 134;
            MenuTable.outputID["dieresis"] = 135;
            MenuTable.outputID["copyright"] = 136;
            MenuTable.outputID["ordfeminine"] = 137;
            MenuTable.outputID["guillemotleft"] = 138;
            MenuTable.outputID["logicalnot"] = 139;
            // This overwrites hyphen's earlier 13, so a hyphen lookup returns 140.
            MenuTable.outputID["hyphen"] = 140;
            MenuTable.outputID["registered"] = 141;
            MenuTable.outputID["macron"] = 142;
            MenuTable.outputID["degree"] = 143;
            MenuTable.outputID["plusminus"] = 144;
            MenuTable.outputID["twosuperior"] = 145;
            MenuTable.outputID["threesuperior"] = 146;
            MenuTable.outputID["acute"] = 147;
            MenuTable.outputID["mu"] = 148;
            MenuTable.outputID["paragraph"] = 149;
            MenuTable.outputID["periodcentered"] = 150;
            MenuTable.outputID["cedilla"] = 151;
            MenuTable.outputID["onesuperior"] = 152;
            MenuTable.outputID["ordmasculine"] = 153;
            MenuTable.outputID["guillemotright"] = 154;
            MenuTable.outputID["onequarter"] = 155;
            MenuTable.outputID["onehalf"] = 156;
            MenuTable.outputID["threequarters"] = 157;
            MenuTable.outputID["questiondown"] = 158;
            MenuTable.outputID["Agrave"] = 159;
            MenuTable.outputID["Aacute"] = 160;
            MenuTable.outputID["Acircumflex"] = 161;
            MenuTable.outputID["Atilde"] = 162;
            MenuTable.outputID["Adieresis"] = 163;
            MenuTable.outputID["Aring"] = 164;
            MenuTable.outputID["AE"] = 165;
            MenuTable.outputID["Ccedilla"] = 166;
            MenuTable.outputID["Egrave"] = 167;
            MenuTable.outputID["Eacute"] = 168;
            MenuTable.outputID["Ecircumflex"] = 169;
            MenuTable.outputID["Edieresis"] = 170;
            MenuTable.outputID["Igrave"] = 171;
            MenuTable.outputID["Iacute"] = 172;
            MenuTable.outputID["Icircumflex"] = 173;
            MenuTable.outputID["Idieresis"] = 174;
            MenuTable.outputID["Eth"] = 175;
            MenuTable.outputID["Ntilde"] = 176;
            MenuTable.outputID["Ograve"] = 177;
            MenuTable.outputID["Oacute"] = 178;
            MenuTable.outputID["Ocircumflex"] = 179;
            MenuTable.outputID["Otilde"] = 180;
            MenuTable.outputID["Odieresis"] = 181;
            MenuTable.outputID["multiply"] = 182;
            MenuTable.outputID["Oslash"] = 183;
            MenuTable.outputID["Ugrave"] = 184;
            MenuTable.outputID["Uacute"] = 185;
            MenuTable.outputID["Ucircumflex"] = 186;
            MenuTable.outputID["Udieresis"] = 187;
            MenuTable.outputID["Yacute"] = 188;
            MenuTable.outputID["Thorn"] = 189;
            MenuTable.outputID["germandbls"] = 190;
            MenuTable.outputID["agrave"] = 191;
            MenuTable.outputID["aacute"] = 192;
            MenuTable.outputID["acircumflex"] = 193;
            MenuTable.outputID["atilde"] = 194;
            MenuTable.outputID["adieresis"] = 195;
            MenuTable.outputID["aring"] = 196;
            MenuTable.outputID["ae"] = 197;
            MenuTable.outputID["ccedilla"] = 198;
            MenuTable.outputID["egrave"] = 199;
            MenuTable.outputID["eacute"] = 200;
            MenuTable.outputID["ecircumflex"] = 201;
            MenuTable.outputID["edieresis"] = 202;
            MenuTable.outputID["igrave"] = 203;
            MenuTable.outputID["iacute"] = 204;
            MenuTable.outputID["icircumflex"] = 205;
            MenuTable.outputID["idieresis"] = 206;
            MenuTable.outputID["eth"] = 207;
            MenuTable.outputID["ntilde"] = 208;
            MenuTable.outputID["ograve"] = 209;
            MenuTable.outputID["oacute"] = 210;
            MenuTable.outputID["ocircumflex"] = 211;
            MenuTable.outputID["otilde"] = 212;
            MenuTable.outputID["odieresis"] = 213;
            MenuTable.outputID["divide"] = 214;
            MenuTable.outputID["oslash"] = 215;
            MenuTable.outputID["ugrave"] = 216;
            MenuTable.outputID["uacute"] = 217;
            MenuTable.outputID["ucircumflex"] = 218;
            MenuTable.outputID["udieresis"] = 219;
            MenuTable.outputID["yacute"] = 220;
            MenuTable.outputID["thorn"] = 221;
            MenuTable.outputID["ydieresis"] = 222;
            // minus at 223 is the one name this map has that CheckReference's map lacks, so a
            // paired array needs at least 224 entries to serve it.
            MenuTable.outputID["minus"] = 223;
        }
    }
}
