/*
 * Maps a font name to one of several built-in pairs, each a name-to-index dictionary plus a
 * parallel data table, and then answers per-character lookups against the selected pair.
 * RebuildTreeNode canonicalizes the requested name through UnregisterPage, stores the chosen
 * dictionary in queryInstance and its table in uri, and resets the bounding box and the single
 * Unicode encoding record. HideXmlFile and AttachDockingPane read that shared state, so
 * RebuildTreeNode has to run before them. A character code reaches glyph data in two steps:
 * queryToken turns a code below 256 into a name, and the selected dictionary turns that name into
 * an index into the table. ExitView repeats the same name-to-pair selection statically to produce
 * code/code/value triples, PublishBitmap reports whether a name belongs to any group in
 * managerLength, and InsertLine fills one of the dictionaries, currentVariable, with indexes 0
 * through 222.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Win
{
    
    /// <summary>
    ///This class provides glyph outlines for built-in fonts.
    /// </summary>
    internal partial class OutlineProvider : DiskFactory
    {
        /// <summary>
        ///This method initializes class fields once only.
        /// </summary>
        private static void InsertLine()
        {
            // Creates a new dictionary on every call and replaces whatever currentVariable held
            // before. RebuildTreeNode pairs this dictionary with managerAvailable, and ExitView
            // pairs it with lastCaption, whenever the canonical font name selects it.
            currentVariable = new Dictionary<string, int>();
            // Each key gets the next index from 0 upward, and that index is the position read in
            // the paired tables. Inserting or reordering a line here therefore shifts what every
            // later name finds in uri and in the ExitView value array.
            currentVariable[ProjectOptions.HideConnection(30069)] = 0;
            currentVariable[ProjectOptions.HideConnection(30080)] = 1;
            currentVariable[ProjectOptions.HideConnection(30093)] = 2;
            currentVariable[ProjectOptions.HideConnection(30110)] = 3;
            currentVariable[ProjectOptions.HideConnection(30131)] = 4;
            currentVariable[ProjectOptions.HideConnection(30144)] = 5;
            currentVariable[ProjectOptions.HideConnection(30159)] = 6;
            currentVariable[ProjectOptions.HideConnection(30954)] = 7;
            currentVariable[ProjectOptions.HideConnection(30199)] = 8;
            currentVariable[ProjectOptions.HideConnection(30218)] = 9;
            currentVariable[ProjectOptions.HideConnection(30239)] = 10;
            currentVariable[ProjectOptions.HideConnection(30256)] = 11;
            currentVariable[ProjectOptions.HideConnection(30265)] = 12;
            currentVariable[ProjectOptions.HideConnection(30276)] = 13;
            currentVariable[ProjectOptions.HideConnection(30289)] = 14;
            currentVariable[ProjectOptions.HideConnection(30302)] = 15;
            currentVariable[ProjectOptions.HideConnection(30313)] = 16;
            currentVariable[ProjectOptions.HideConnection(30322)] = 17;
            currentVariable[ProjectOptions.HideConnection(30329)] = 18;
            currentVariable[ProjectOptions.HideConnection(30336)] = 19;
            currentVariable[ProjectOptions.HideConnection(30347)] = 20;
            currentVariable[ProjectOptions.HideConnection(30356)] = 21;
            currentVariable[ProjectOptions.HideConnection(30365)] = 22;
            currentVariable[ProjectOptions.HideConnection(30372)] = 23;
            currentVariable[ProjectOptions.HideConnection(30383)] = 24;
            currentVariable[ProjectOptions.HideConnection(30394)] = 25;
            currentVariable[ProjectOptions.HideConnection(30403)] = 26;
            currentVariable[ProjectOptions.HideConnection(30414)] = 27;
            currentVariable[ProjectOptions.HideConnection(30433)] = 28;
            currentVariable[ProjectOptions.HideConnection(30442)] = 29;
            currentVariable[ProjectOptions.HideConnection(30453)] = 30;
            currentVariable[ProjectOptions.HideConnection(30468)] = 31;
            currentVariable[ProjectOptions.HideConnection(30485)] = 32;
            currentVariable[ProjectOptions.HideConnection(30490)] = 33;
            currentVariable[ProjectOptions.HideConnection(30493)] = 34;
            currentVariable[ProjectOptions.HideConnection(30496)] = 35;
            currentVariable[ProjectOptions.HideConnection(30499)] = 36;
            currentVariable[ProjectOptions.HideConnection(30502)] = 37;
            currentVariable[ProjectOptions.HideConnection(30505)] = 38;
            currentVariable[ProjectOptions.HideConnection(30508)] = 39;
            currentVariable[ProjectOptions.HideConnection(30511)] = 40;
            currentVariable[ProjectOptions.HideConnection(30514)] = 41;
            currentVariable[ProjectOptions.HideConnection(30517)] = 42;
            currentVariable[ProjectOptions.HideConnection(30520)] = 43;
            currentVariable[ProjectOptions.HideConnection(30523)] = 44;
            currentVariable[ProjectOptions.HideConnection(30526)] = 45;
            currentVariable[ProjectOptions.HideConnection(30529)] = 46;
            currentVariable[ProjectOptions.HideConnection(30532)] = 47;
            currentVariable[ProjectOptions.HideConnection(30535)] = 48;
            currentVariable[ProjectOptions.HideConnection(30538)] = 49;
            currentVariable[ProjectOptions.HideConnection(30541)] = 50;
            currentVariable[ProjectOptions.HideConnection(30544)] = 51;
            currentVariable[ProjectOptions.HideConnection(30547)] = 52;
            currentVariable[ProjectOptions.HideConnection(30550)] = 53;
            currentVariable[ProjectOptions.HideConnection(30553)] = 54;
            currentVariable[ProjectOptions.HideConnection(30556)] = 55;
            currentVariable[ProjectOptions.HideConnection(30559)] = 56;
            currentVariable[ProjectOptions.HideConnection(30562)] = 57;
            currentVariable[ProjectOptions.HideConnection(30565)] = 58;
            currentVariable[ProjectOptions.HideConnection(30568)] = 59;
            currentVariable[ProjectOptions.HideConnection(30591)] = 60;
            currentVariable[ProjectOptions.HideConnection(30610)] = 61;
            currentVariable[ProjectOptions.HideConnection(30635)] = 62;
            currentVariable[ProjectOptions.HideConnection(30658)] = 63;
            currentVariable[ProjectOptions.HideConnection(31376)] = 64;
            currentVariable[ProjectOptions.HideConnection(30698)] = 65;
            currentVariable[ProjectOptions.HideConnection(30701)] = 66;
            currentVariable[ProjectOptions.HideConnection(30704)] = 67;
            currentVariable[ProjectOptions.HideConnection(28812)] = 68;
            currentVariable[ProjectOptions.HideConnection(30707)] = 69;
            currentVariable[ProjectOptions.HideConnection(30710)] = 70;
            currentVariable[ProjectOptions.HideConnection(29210)] = 71;
            currentVariable[ProjectOptions.HideConnection(30713)] = 72;
            currentVariable[ProjectOptions.HideConnection(30716)] = 73;
            currentVariable[ProjectOptions.HideConnection(30719)] = 74;
            currentVariable[ProjectOptions.HideConnection(30722)] = 75;
            currentVariable[ProjectOptions.HideConnection(30725)] = 76;
            currentVariable[ProjectOptions.HideConnection(30728)] = 77;
            currentVariable[ProjectOptions.HideConnection(30731)] = 78;
            currentVariable[ProjectOptions.HideConnection(30734)] = 79;
            currentVariable[ProjectOptions.HideConnection(30737)] = 80;
            currentVariable[ProjectOptions.HideConnection(30740)] = 81;
            currentVariable[ProjectOptions.HideConnection(30743)] = 82;
            currentVariable[ProjectOptions.HideConnection(30746)] = 83;
            currentVariable[ProjectOptions.HideConnection(30749)] = 84;
            currentVariable[ProjectOptions.HideConnection(30752)] = 85;
            currentVariable[ProjectOptions.HideConnection(30755)] = 86;
            currentVariable[ProjectOptions.HideConnection(30758)] = 87;
            currentVariable[ProjectOptions.HideConnection(30761)] = 88;
            currentVariable[ProjectOptions.HideConnection(30764)] = 89;
            currentVariable[ProjectOptions.HideConnection(30767)] = 90;
            currentVariable[ProjectOptions.HideConnection(30770)] = 91;
            currentVariable[ProjectOptions.HideConnection(30789)] = 92;
            currentVariable[ProjectOptions.HideConnection(30796)] = 93;
            currentVariable[ProjectOptions.HideConnection(30817)] = 94;
            currentVariable[ProjectOptions.HideConnection(31188)] = 95;
            currentVariable[ProjectOptions.HideConnection(37162)] = 96;
            currentVariable[ProjectOptions.HideConnection(31188)] = 97;
            currentVariable[ProjectOptions.HideConnection(31201)] = 98;
            currentVariable[ProjectOptions.HideConnection(30909)] = 99;
            currentVariable[ProjectOptions.HideConnection(31230)] = 100;
            currentVariable[ProjectOptions.HideConnection(31311)] = 101;
            currentVariable[ProjectOptions.HideConnection(31108)] = 102;
            currentVariable[ProjectOptions.HideConnection(31121)] = 103;
            currentVariable[ProjectOptions.HideConnection(31398)] = 104;
            currentVariable[ProjectOptions.HideConnection(31328)] = 105;
            currentVariable[ProjectOptions.HideConnection(32422)] = 106;
            currentVariable[ProjectOptions.HideConnection(31029)] = 107;
            currentVariable[ProjectOptions.HideConnection(31630)] = 108;
            currentVariable[ProjectOptions.HideConnection(31188)] = 109;
            currentVariable[ProjectOptions.HideConnection(32535)] = 110;
            currentVariable[ProjectOptions.HideConnection(31188)] = 111;
            currentVariable[ProjectOptions.HideConnection(31188)] = 112;
            currentVariable[ProjectOptions.HideConnection(30679)] = 113;
            currentVariable[ProjectOptions.HideConnection(30178)] = 114;
            currentVariable[ProjectOptions.HideConnection(30977)] = 115;
            currentVariable[ProjectOptions.HideConnection(31255)] = 116;
            currentVariable[ProjectOptions.HideConnection(31188)] = 117;
            currentVariable[ProjectOptions.HideConnection(31095)] = 118;
            currentVariable[ProjectOptions.HideConnection(31563)] = 119;
            currentVariable[ProjectOptions.HideConnection(31419)] = 120;
            currentVariable[ProjectOptions.HideConnection(31783)] = 121;
            currentVariable[ProjectOptions.HideConnection(32887)] = 122;
            currentVariable[ProjectOptions.HideConnection(31056)] = 123;
            currentVariable[ProjectOptions.HideConnection(31708)] = 124;
            currentVariable[ProjectOptions.HideConnection(31188)] = 125;
            currentVariable[ProjectOptions.HideConnection(33000)] = 126;
            currentVariable[ProjectOptions.HideConnection(32516)] = 127;
            currentVariable[ProjectOptions.HideConnection(30838)] = 128;
            currentVariable[ProjectOptions.HideConnection(30859)] = 129;
            currentVariable[ProjectOptions.HideConnection(30868)] = 130;
            currentVariable[ProjectOptions.HideConnection(30937)] = 131;
            currentVariable[ProjectOptions.HideConnection(30902)] = 132;
            currentVariable[ProjectOptions.HideConnection(31888)] = 133;
            currentVariable[ProjectOptions.HideConnection(30922)] = 134;
            currentVariable[ProjectOptions.HideConnection(31473)] = 135;
            currentVariable[ProjectOptions.HideConnection(32064)] = 136;
            currentVariable[ProjectOptions.HideConnection(31581)] = 137;
            currentVariable[ProjectOptions.HideConnection(31002)] = 138;
            currentVariable[ProjectOptions.HideConnection(31757)] = 139;
            currentVariable[ProjectOptions.HideConnection(30276)] = 140;
            currentVariable[ProjectOptions.HideConnection(31981)] = 141;
            currentVariable[ProjectOptions.HideConnection(31430)] = 142;
            currentVariable[ProjectOptions.HideConnection(31907)] = 143;
            currentVariable[ProjectOptions.HideConnection(31824)] = 144;
            currentVariable[ProjectOptions.HideConnection(31958)] = 145;
            currentVariable[ProjectOptions.HideConnection(32037)] = 146;
            currentVariable[ProjectOptions.HideConnection(31387)] = 147;
            currentVariable[ProjectOptions.HideConnection(31778)] = 148;
            currentVariable[ProjectOptions.HideConnection(31169)] = 149;
            currentVariable[ProjectOptions.HideConnection(31140)] = 150;
            currentVariable[ProjectOptions.HideConnection(31499)] = 151;
            currentVariable[ProjectOptions.HideConnection(31734)] = 152;
            currentVariable[ProjectOptions.HideConnection(31635)] = 153;
            currentVariable[ProjectOptions.HideConnection(31282)] = 154;
            currentVariable[ProjectOptions.HideConnection(31854)] = 155;
            currentVariable[ProjectOptions.HideConnection(31809)] = 156;
            currentVariable[ProjectOptions.HideConnection(31931)] = 157;
            currentVariable[ProjectOptions.HideConnection(31351)] = 158;
            currentVariable[ProjectOptions.HideConnection(32138)] = 159;
            currentVariable[ProjectOptions.HideConnection(32083)] = 160;
            currentVariable[ProjectOptions.HideConnection(32096)] = 161;
            currentVariable[ProjectOptions.HideConnection(32162)] = 162;
            currentVariable[ProjectOptions.HideConnection(32119)] = 163;
            currentVariable[ProjectOptions.HideConnection(32151)] = 164;
            currentVariable[ProjectOptions.HideConnection(31576)] = 165;
            currentVariable[ProjectOptions.HideConnection(32175)] = 166;
            currentVariable[ProjectOptions.HideConnection(32247)] = 167;
            currentVariable[ProjectOptions.HideConnection(32192)] = 168;
            currentVariable[ProjectOptions.HideConnection(32205)] = 169;
            currentVariable[ProjectOptions.HideConnection(32228)] = 170;
            currentVariable[ProjectOptions.HideConnection(32315)] = 171;
            currentVariable[ProjectOptions.HideConnection(32260)] = 172;
            currentVariable[ProjectOptions.HideConnection(32273)] = 173;
            currentVariable[ProjectOptions.HideConnection(32296)] = 174;
            currentVariable[ProjectOptions.HideConnection(31802)] = 175;
            currentVariable[ProjectOptions.HideConnection(32328)] = 176;
            currentVariable[ProjectOptions.HideConnection(32396)] = 177;
            currentVariable[ProjectOptions.HideConnection(32341)] = 178;
            currentVariable[ProjectOptions.HideConnection(32354)] = 179;
            currentVariable[ProjectOptions.HideConnection(32409)] = 180;
            currentVariable[ProjectOptions.HideConnection(32377)] = 181;
            currentVariable[ProjectOptions.HideConnection(32020)] = 182;
            currentVariable[ProjectOptions.HideConnection(31617)] = 183;
            currentVariable[ProjectOptions.HideConnection(32490)] = 184;
            currentVariable[ProjectOptions.HideConnection(32435)] = 185;
            currentVariable[ProjectOptions.HideConnection(32448)] = 186;
            currentVariable[ProjectOptions.HideConnection(32471)] = 187;
            currentVariable[ProjectOptions.HideConnection(32503)] = 188;
            currentVariable[ProjectOptions.HideConnection(31843)] = 189;
            currentVariable[ProjectOptions.HideConnection(31713)] = 190;
            currentVariable[ProjectOptions.HideConnection(32603)] = 191;
            currentVariable[ProjectOptions.HideConnection(32548)] = 192;
            currentVariable[ProjectOptions.HideConnection(32561)] = 193;
            currentVariable[ProjectOptions.HideConnection(32627)] = 194;
            currentVariable[ProjectOptions.HideConnection(32584)] = 195;
            currentVariable[ProjectOptions.HideConnection(32616)] = 196;
            currentVariable[ProjectOptions.HideConnection(31660)] = 197;
            currentVariable[ProjectOptions.HideConnection(32640)] = 198;
            currentVariable[ProjectOptions.HideConnection(32712)] = 199;
            currentVariable[ProjectOptions.HideConnection(32657)] = 200;
            currentVariable[ProjectOptions.HideConnection(32670)] = 201;
            // Index 222 is the highest value stored, so each paired table needs at least 223
            // entries for every lookup through this dictionary to stay in range.
            currentVariable[ProjectOptions.HideConnection(32693)] = 202;
            currentVariable[ProjectOptions.HideConnection(32780)] = 203;
            currentVariable[ProjectOptions.HideConnection(32725)] = 204;
            currentVariable[ProjectOptions.HideConnection(32738)] = 205;
            currentVariable[ProjectOptions.HideConnection(32761)] = 206;
            currentVariable[ProjectOptions.HideConnection(32013)] = 207;
            currentVariable[ProjectOptions.HideConnection(32793)] = 208;
            currentVariable[ProjectOptions.HideConnection(32861)] = 209;
            currentVariable[ProjectOptions.HideConnection(32806)] = 210;
            currentVariable[ProjectOptions.HideConnection(32819)] = 211;
            currentVariable[ProjectOptions.HideConnection(32874)] = 212;
            currentVariable[ProjectOptions.HideConnection(32842)] = 213;
            currentVariable[ProjectOptions.HideConnection(31875)] = 214;
            currentVariable[ProjectOptions.HideConnection(31695)] = 215;
            currentVariable[ProjectOptions.HideConnection(32955)] = 216;
            currentVariable[ProjectOptions.HideConnection(32900)] = 217;
            currentVariable[ProjectOptions.HideConnection(32913)] = 218;
            currentVariable[ProjectOptions.HideConnection(32936)] = 219;
            currentVariable[ProjectOptions.HideConnection(32968)] = 220;
            currentVariable[ProjectOptions.HideConnection(31920)] = 221;
            currentVariable[ProjectOptions.HideConnection(32981)] = 222;
        }

        /// <summary>
        ///Gets the encoding table.
        /// </summary>
        internal override OtfEncodingRecordTable[] AttachDockingPane
        {
            // Returns the one-record table assigned by the most recent RebuildTreeNode call. If
            // read before that call, it reflects whatever urlHandle held beforehand.
            get { return urlHandle; }
        }

        /// <summary>
        ///This method selects the font data for the specified font name.
        /// </summary>
        internal void RebuildTreeNode(string activeMessage)
        {
            // Drops the first character unconditionally, so an empty string throws
            // ArgumentOutOfRangeException. The rest is canonicalized through UnregisterPage, which
            // yields either the first name of a managerLength group or the default name, so the
            // comparisons below only need to test canonical names.
            activeMessage = UnregisterPage(activeMessage.Substring(1));
            // UnregisterPage's default name lands in this first branch, so an unrecognized font
            // falls back to the activeOutput/rootId pair.
            if (activeMessage == ProjectOptions.HideConnection(41684))
            {
                // queryInstance and uri must always be switched together. HideXmlFile uses an
                // index from the first to read the second, so mixing pairs would read another
                // entry or run past the table's end.
                queryInstance = activeOutput;
                uri = rootId;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41703))
            {
                queryInstance = colorInstance;
                uri = activeSession;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41732))
            {
                queryInstance = childPath;
                uri = idInstance;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41775))
            {
                queryInstance = outputPosition;
                uri = categoryEnabled;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41810))
            {
                queryInstance = nextCategory;
                uri = versionAvailable;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41825))
            {
                queryInstance = keywordsInstance;
                uri = logCollection;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41850))
            {
                queryInstance = filterAvailable;
                uri = sessionCount;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41889))
            {
                // Selects the dictionary that InsertLine fills. Its indexes 0 to 222 address
                // entries of managerAvailable.
                queryInstance = currentVariable;
                uri = managerAvailable;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41920))
            {
                queryInstance = childOutput;
                uri = currentId;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41943))
            {
                queryInstance = variableToken;
                uri = previousReason;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41964))
            {
                queryInstance = filterDisposed;
                uri = activeOptions;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41997))
            {
                queryInstance = pathID;
                uri = windowAvailable;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41249))
            {
                queryInstance = userDataSet;
                uri = activeManager;
                // Only these last two names also set UnregisterContext to 4 and record the
                // canonical name in JoinImage. For every other name those members keep their
                // earlier values.
                UnregisterContext = 4;
                JoinImage = ProjectOptions.HideConnection(41249);
            }
            else if (activeMessage == ProjectOptions.HideConnection(41262))
            {
                queryInstance = handlerSet;
                uri = reasonHeader;
                UnregisterContext = 4;
                JoinImage = ProjectOptions.HideConnection(41262);
            }

            // The bounding box and the encoding table are reset whichever branch ran. When no
            // branch matched, queryInstance and uri keep the values from the previous call.
            logMap = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            // A fresh one-element array is allocated on each call, so an array obtained earlier
            // through AttachDockingPane is not itself modified by this call.
            urlHandle = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable record = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode (BMP),
            // which matches the Unicode encoding assigned next.
            record.PlatformID = 3;
            record.EncodingID = 1;
            record.Encoding = Core.Encodings.PdfFontEncoding.Unicode;
            urlHandle[0] = record;
            // rootMessage is set to the same record that is stored as the table's only element.
            rootMessage = record;
        }

        /// <summary>
        ///This method gets original character used in this provider.
        /// </summary>
        internal override int ReduceFunction(int activeMessage)
        {
            // Replaces five specific code points with single-byte codes in the range 145 to 150
            // and returns every other value unchanged. For example, 8217 becomes 146, while 65
            // stays 65.
            if (activeMessage == 8211)
            {
                activeMessage = 150;
            }
            else if (activeMessage == 8216)
            {
                activeMessage = 145;
            }
            else if (activeMessage == 8217)
            {
                activeMessage = 146;
            }
            else if (activeMessage == 8220)
            {
                // The outputs do not follow input order: 8220 and 8221 give 147 and 148, while the
                // smallest input, 8211, gives the largest output, 150.
                activeMessage = 147;
            }
            else if (activeMessage == 8221)
            {
                activeMessage = 148;
            }

            // No output of the branches above is itself one of the five inputs, so calling this
            // twice gives the same result as calling it once.
            return activeMessage;
        }

        /// <summary>
        ///This method builds a specific glyph based on a given character code.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition BuildIcon(int activeMessage, double nextReason, MivaFen.Rendering.Core.ExtensibleGraphicPath activeLock)
        {
            // Creates a new BookmarkQueue bound to this provider for every glyph request and
            // passes it only the character code and the path. The glyph definition it produces is
            // returned directly.
            return new BookmarkQueue(this).HideConnection(activeMessage, activeLock);
        }

        /// <summary>
        ///This method gets the glyph data for the specified character code.
        /// </summary>
        internal byte[] HideXmlFile(int activeMessage)
        {
            // Starts as null, and that is also the result whenever any lookup below fails.
            byte[] data = null;

            // Codes of 256 and above return null without any lookup. A value such as 8217
            // therefore finds data only after ReduceFunction has turned it into 146.
            if (activeMessage < 256)
            {
                string fontName = null;
                // queryToken maps a byte code to a glyph name, and a slot without a name holds
                // null and ends the lookup.
                fontName = queryToken[activeMessage];
                if (fontName != null)
                {
                    int index = 0;
                    // A name missing from the selected dictionary leaves data null instead of
                    // throwing. When the name is found, for example at index 5, the result is the
                    // sixth entry of the table stored in uri.
                    if (queryInstance.TryGetValue(fontName, out index))
                    {
                        data = uri[index];
                    }
                }
            }

            return data;
        }

        /// <summary>
        ///This method gets the index of the specified glyph name.
        /// </summary>
        internal override int UncheckMenuItem(string activeMessage)
        {
            // Defaults to 0, so a name not present in queryToken returns the same value as a name
            // stored in slot 0.
            int index = 0;
            // Scans linearly and stops at the first match, so when a name appears in several slots
            // the lowest slot wins.
            for (int i = 0; i < queryToken.Length; i++)
            {
                if (queryToken[i] == activeMessage)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// This method builds the metrics array for the specified font and glyph names.
        /// </summary>
        internal static int[] ExitView(string activeMessage, string[] nextReason)
        {
            // Both locals start from the same pair as the default-name branch. A canonical name
            // that matches no branch therefore still gets reasonLength values looked up through
            // activeOutput.
            int[] attributes = reasonLength;
            int[] data = null;
            Dictionary<string, int> dict = activeOutput;
            // Uses the same normalization as RebuildTreeNode: the first character is dropped, and
            // an empty string throws before any lookup.
            activeMessage = UnregisterPage(activeMessage.Substring(1));
            // The branch names and order mirror RebuildTreeNode, but this static method picks a
            // value array instead of glyph data and changes no instance state. Keeping the two
            // chains in step keeps a font's dictionary indexes meaning the same thing in both.
            if (activeMessage == ProjectOptions.HideConnection(41684))
            {
                attributes = reasonLength;
                dict = activeOutput;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41703))
            {
                attributes = nextNode;
                dict = colorInstance;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41732))
            {
                attributes = parentVariable;
                dict = childPath;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41775))
            {
                attributes = activeAddress;
                dict = outputPosition;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41810))
            {
                attributes = lockToken;
                dict = nextCategory;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41825))
            {
                attributes = previousUrl;
                dict = keywordsInstance;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41850))
            {
                attributes = containerEnabled;
                dict = filterAvailable;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41889))
            {
                attributes = lastCaption;
                dict = currentVariable;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41920))
            {
                attributes = rootTimer;
                dict = childOutput;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41943))
            {
                attributes = messageLength;
                dict = variableToken;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41964))
            {
                attributes = log;
                dict = filterDisposed;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41997))
            {
                attributes = messageInstance;
                dict = pathID;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41249))
            {
                attributes = valuesEnabled;
                dict = userDataSet;
            }
            else if (activeMessage == ProjectOptions.HideConnection(41262))
            {
                attributes = currentReason;
                dict = handlerSet;
            }
            double value = 0;
            // data stays null only when the selected array is null. Otherwise every one of the 256
            // codes gets a triple, even when no value is found for it.
            if (attributes != null)
            {
                // Three ints per code for 256 codes gives 768 entries.
                data = new int[768];
                for (int i = 0; i < 256; i++)
                {
                    value = 0;
                    // nextReason must have at least 256 elements, because every index from 0 to
                    // 255 is read.
                    string name = nextReason[i];
                    if (name != null)
                    {
                        int index = 0;
                        if (dict.TryGetValue(name, out index))
                        {
                            // A null or unknown name leaves value at 0, because value is reset at
                            // the top of each iteration.
                            value = attributes[index];
                        }
                    }
                    // Each triple stores the code twice, followed by its value. For example, if
                    // code 65 names a glyph whose index holds 722, entries 195, 196 and 197 become
                    // 65, 65 and 722.
                    data[3 * i] = i;
                    data[3 * i + 1] = i;
                    // The value passes through a double and is truncated back to int. Since it was
                    // read from an int array, the stored number comes out unchanged.
                    data[3 * i + 2] = (int)value;
                }
            }

            return data;
        }

        /// <summary>
        /// This method determines if the specified font name is supported by this provider.
        /// </summary>
        internal static bool PublishBitmap(string activeMessage)
        {
            // Unlike RebuildTreeNode, this drops the first character only when the name starts
            // with this string, so a name given without it is still matched.
            if (activeMessage.StartsWith(ProjectOptions.HideConnection(42022)))
            {
                activeMessage = activeMessage.Substring(1);
            }
            // The same substring is removed here and in UnregisterPage, so both methods compare
            // the name in the same form against managerLength.
            activeMessage = activeMessage.Replace(ProjectOptions.HideConnection(42025), "");

            // managerLength holds groups of accepted names, and any entry of any group counts, not
            // only the first. Array.IndexOf uses string equality here, so the comparison is exact
            // and case-sensitive.
            for (int i = 0; i < managerLength.Length; i++)
            {
                if (Array.IndexOf<string>(managerLength[i], activeMessage) != -1)
                {
                    return true;
                }
            }

            // Reaching this point means no group holds the name. UnregisterPage would map the same
            // name to the default, so this method is the one that tells an unsupported name apart
            // from the default font.
            return false;
        }

        /// <summary>
        /// This method gets the original font name used to define the font family.
        /// </summary>
        internal static string UnregisterPage(string activeMessage)
        {
            // This initial value is replaced on every path below, either by a group's first entry
            // or by the default name.
            string name = activeMessage;
            // Unlike PublishBitmap, no leading character is stripped here; RebuildTreeNode and
            // ExitView drop it before they call this method.
            activeMessage = activeMessage.Replace(ProjectOptions.HideConnection(42025), "");

            bool found = false;
            for (int i = 0; i < managerLength.Length; i++)
            {
                // The first group containing the name wins, and its entry at position 0 is
                // returned as the canonical name. Every alias in a group therefore leads to the
                // same branch in RebuildTreeNode and ExitView.
                if (Array.IndexOf<string>(managerLength[i], activeMessage) != -1)
                {
                    name = managerLength[i][0];
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // An unrecognized name falls back to the default, which selects the first branch
                // of both RebuildTreeNode and ExitView.
                name = ProjectOptions.HideConnection(41684);
            }

            return name;
        }
    }

    
}
